/*
 * Holds an empty assert hook whose calls are compiled only under UNITY_EDITOR.
 */
using System.Diagnostics;

public static class StateAsserts
{
	[Conditional("UNITY_EDITOR")]
	public static void AssertState()
	{
	}
}
