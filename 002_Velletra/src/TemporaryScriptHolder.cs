/*
 * Holds a single script string in TmpStoredScript, which starts null.
 */
using Assets.ObjectControllers;

public class TemporaryScriptHolder
{
	public string TmpStoredScript;
}
