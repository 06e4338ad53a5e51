namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// The level of detail a board is drawn at.
    /// </summary>
    public enum CurrentRenderedModeEnum
    {
        None = 0,
        LowRes = 1,
        FullRes = 2,
    }
}
