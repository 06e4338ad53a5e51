/*
 * Shared flag for root-object selection, on by default.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;

public class SelectionModeState
{
    public ISetting<bool> SelectingRootObjects = new Setting<bool>(true);
}
