/*
 * Marks the global gizmo state open while this mode runs, setting it on setup and clearing it on
 * shutdown.
 */
using Velletra.Base.Settings;

public class GizmoMode : AMode
{
    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        Singletons.GlobalDataContainer().Get<GizmoStateData>().GizmoOpen.Value = true;
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        Singletons.GlobalDataContainer().Get<GizmoStateData>().GizmoOpen.Value = false;
    }   
}
