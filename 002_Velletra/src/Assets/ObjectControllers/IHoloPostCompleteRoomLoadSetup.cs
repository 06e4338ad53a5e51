namespace Assets.ObjectControllers
{
    /// <summary>
    /// A component of loaded content whose setup waits until the whole room has loaded.
    /// </summary>
    public interface IHoloPostCompleteRoomLoadSetup
    {
        void HoloPostCompleteRoomLoadSetup();
    }
}
