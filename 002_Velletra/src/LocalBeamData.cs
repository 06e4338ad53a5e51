/*
 * Holds the observable settings that describe one pointer beam: its length, hit point, visibility,
 * cursor shape and rotation, width, acceleration and colours. Each field is a readonly setting
 * object, so consumers change a value through its Value and never replace the setting itself.
 */
using Velletra.Base.Settings;
using Velletra.UI.Content;
using UnityEngine;
using LegacyColors = Velletra.UI.Content.AssetsAccessor.LegacyColors;

public class LocalBeamData
{
    public readonly ISetting<float> BeamLength = new Setting<float>(0f);
    public readonly ISetting<Vector3> BeamHitPoint = new Setting<Vector3>(new Vector3(0f,0f,0f));
    public readonly ISetting<bool> BeamActive = new Setting<bool>(true);

    public readonly ISetting<bool> BeamCursorActive = new Setting<bool>(true);
    public readonly ISetting<BeamCursorType> BeamCursor = new Setting<BeamCursorType>(BeamCursorType.Dot);
    public readonly ISetting<float> BeamCursorRotation = new Setting<float>();

    public readonly ISetting<float> BeamWidth = new Setting<float>(0.002f);
    public readonly ISetting<Vector3> BeamAcceleration = new Setting<Vector3>(new Vector3(0f,0f,0f));
    public readonly ISetting<Color> BeamColor = new Setting<Color>(LegacyColors.GetColor("dark_blue_trans"));
    public readonly ISetting<Color> BeamPulseColor  = new Setting<Color>(LegacyColors.GetColor("dark_blue_trans"));

    public enum BeamCursorType
    {
        Circle,
        DirectionCircle,
        Dot
    }

    /// <summary>
    /// Restores only the cursor shape, width and both colours to their starting values; length, hit
    /// point, active flags, rotation and acceleration keep whatever they currently hold.
    /// </summary>
    public void ResetBeam()
    {
        BeamCursor.Value = BeamCursorType.Dot;
        BeamWidth.Value = 0.002f;
        BeamColor.Value = LegacyColors.GetColor("dark_blue_trans");
        BeamPulseColor.Value = LegacyColors.GetColor("dark_blue_trans");
    }
}
