/*
 * Two enums naming gradient directions and a global-or-local gradient mode.
 */
namespace UnityEngine.UI.Extensions
{
	public enum GradientDir
	{
		Vertical,
		Horizontal,
		DiagonalLeftToRight,
		DiagonalRightToLeft,
	}

	public enum GradientMode
	{
		Global,
		Local
	}
}
