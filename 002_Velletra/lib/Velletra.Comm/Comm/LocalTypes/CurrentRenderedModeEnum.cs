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
        /// <summary>Drawn straight to the screen as an overlay (BoardRenderingController still renders it).</summary>
        ScreenSpaceOverlay = 3,
    }
}
