namespace Velletra.EngineConnector
{
	/// <summary>
	/// Maps each GraphicSettings level to holoboard limits and a display label. Values not listed
	/// get the low-end answers.
	/// </summary>
	public static class GraphicsSettingsExtensions
	{
		/// <summary>
		/// Returns the allowable # of highres HoloBoards in the world, when operating at the given graphical setting
		/// </summary>
		public static int GetHighResBoardsCount(this GraphicSettings g)
		{
			switch (g)
			{
				case GraphicSettings.Fast: return 2;
				case GraphicSettings.Normal: return 4;
				case GraphicSettings.Quality: return 6;
				case GraphicSettings.Performance: return 2;
			}
			// Any unlisted level gets 2, the same as Fast and Performance.
			return 2;
		}

		/// <summary>
		/// Returns the division factor for render targets of holoboards when displayed in the world
		/// </summary>
		public static int GetRenderTargetSizeDivisor(this GraphicSettings g)
		{
			// A divisor of 2 halves each size, e.g. 2048 / 2 = 1024 under Fast and Performance.
			// Normal and Quality keep full size with 1.
			switch (g)
			{
				case GraphicSettings.Fast: return 2;
				case GraphicSettings.Normal: return 1;
				case GraphicSettings.Quality: return 1;
				case GraphicSettings.Performance: return 2;
			}
			return 2;
		}

		public static string GetDisplayName(this GraphicSettings g)
		{
			switch (g)
			{
				case GraphicSettings.Fast: return "Fast";
				case GraphicSettings.Normal: return "Normal (Default)";
				case GraphicSettings.Quality: return "High Quality";
				case GraphicSettings.Performance: return "Performance (Reduced Quality)";
			}
			return "Unknown";
		}
	}
}
