/*
 * Holds shared gizmo state as observable settings: open or closed, which mode is shown, and local
 * space. These start closed, in Position mode, with local space off.
 */
using Velletra.Base.Settings;

public class GizmoStateData
{
	public enum GizmoVisMode
	{
		Position,
		Rotation,
		Scale
	}

	public ISetting<bool> GizmoOpen = new Setting<bool>(false);

	public ISetting<GizmoVisMode> VisibleOptions = new Setting<GizmoVisMode>(GizmoVisMode.Position);

	public ISetting<bool> LocalSpace = new Setting<bool>(false);
}
