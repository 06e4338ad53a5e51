namespace Assets.ObjectControllers
{
    /// <summary>
    /// A component of loaded content whose setup waits until the whole room has loaded.
    /// </summary>
    public interface IHoloPostCompleteRoomLoadSetup
    {
        void HoloPostCompleteRoomLoadSetup();

        /// <summary>Releases what the setup took, before the content is destroyed.</summary>
        void Shutdown();
    }
}
