/*
 * Holds the pen's current mode for 2D drawing, 3D drawing and text as observable settings, plus
 * widths, colours and text settings with their starting values. The extension methods map each
 * mode to a display label, and a 2D mode also to a cursor and to whether it may draw on 3D
 * objects. Capped gets null from Text and Cursor, and any value outside an enum makes them throw
 * ArgumentOutOfRangeException.
 */
using Velletra.Base.Settings;
using UnityEngine;

public class PenStateData
{
    /// <summary>
    /// Capped is the last member of all three enums, and the extensions give it no label and no
    /// cursor.
    /// </summary>
    public enum PenModeTypes_Draw2D
    {
        Draw,
        Linear,
        Arrow,
        Rectangle,
        Oval,
        Grid,
        Diamond,
        Eraser,
        Capped
    }

    public enum PenModeTypes_Draw3D
    {
        Draw,
        Linear,
        Eraser,
        Capped
    }

    public enum PenModeTypes_Text
    {
        Dictation,
        Typing,
        Eraser,
        Capped
    }
    
    public ISetting<PenModeTypes_Draw2D> PenMode_Draw2D    = new Setting<PenModeTypes_Draw2D>(PenModeTypes_Draw2D.Draw);
    public ISetting<PenModeTypes_Draw3D> PenMode_Draw3D    = new Setting<PenModeTypes_Draw3D>(PenModeTypes_Draw3D.Draw);
    /// <summary>
    /// Text starts in Typing, while both drawing modes start in Draw.
    /// </summary>
    public ISetting<PenModeTypes_Text>   PenMode_Text      = new Setting<PenModeTypes_Text>(PenModeTypes_Text.Typing);

    /// <summary>
    /// These are separate instances, so changing the 3D marker colour or width leaves the 2D pen as
    /// it was.
    /// </summary>
    public PenStateDataPenData Draw3D                                   = new PenStateDataPenData();
    public PenStateDataPenData Draw2D                                   = new PenStateDataPenData();

    /// <summary>
    /// Unity's three-argument Color sets alpha to 1, so text starts opaque black.
    /// </summary>
    public ISetting<Color>     TextColor                                      = new Setting<Color>(new Color(0, 0, 0));
    public ISetting<float>     TextSize                                       = new Setting<float>(16f);
    public ISetting<float>     TextEraserWidth                                = new Setting<float>(50f);
}

public class PenStateDataPenData
{
    /// <summary>
    /// Each new instance starts with these values, so Draw2D and Draw3D begin identical.
    /// </summary>
    public ISetting<float>     MarkerWidth                                   = new Setting<float>(12f);
    public ISetting<Color>     MarkerColor                                   = new Setting<Color>(new Color(0,0,0));
    public ISetting<float>     EraserWidth                                   = new Setting<float>(50f);
}

public static class PenStateDataExtensions
{
    /// <summary>
    /// True only for Draw, Linear and Arrow. Shapes, Grid, Eraser, Capped and any cast value
    /// outside the enum return false rather than throwing.
    /// </summary>
    public static bool CanBeUsedOn3dObjects(this PenStateData.PenModeTypes_Draw2D type)
    {
        switch (type)
        {
            case PenStateData.PenModeTypes_Draw2D.Draw:
            case PenStateData.PenModeTypes_Draw2D.Linear:
            case PenStateData.PenModeTypes_Draw2D.Arrow:
                return true;
            default:
                return false;
        }
    }   
    
    /// <summary>
    /// Labels do not always follow member names: Oval shows as "Circle", Rectangle as "Square",
    /// Grid as "Tables", Draw as "Pen" and Linear as "Line". Callers must handle the null returned
    /// for Capped.
    /// </summary>
    public static string Text(this PenStateData.PenModeTypes_Draw2D type)
    {
        switch (type)
        {
            case PenStateData.PenModeTypes_Draw2D.Arrow:            return "Arrow";
            case PenStateData.PenModeTypes_Draw2D.Draw:             return "Pen";
            case PenStateData.PenModeTypes_Draw2D.Linear:           return "Line";
            case PenStateData.PenModeTypes_Draw2D.Oval:             return "Circle";
            case PenStateData.PenModeTypes_Draw2D.Rectangle:        return "Square";
            case PenStateData.PenModeTypes_Draw2D.Grid:             return "Tables";
            case PenStateData.PenModeTypes_Draw2D.Diamond:          return "Diamond";
            case PenStateData.PenModeTypes_Draw2D.Eraser:           return "Eraser";
            case PenStateData.PenModeTypes_Draw2D.Capped:           return null;
            default: throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
    
    /// <summary>
    /// Each drawing mode takes its crosshair from the shared WellKnownCursors instance, and Capped
    /// returns null, so callers must handle a missing cursor.
    /// </summary>
    public static CursorData Cursor(this PenStateData.PenModeTypes_Draw2D type)
    {
        switch(type)
        {
            case PenStateData.PenModeTypes_Draw2D.Draw:
                return WellKnownCursors.Instance.CrosshairDraw;
            case PenStateData.PenModeTypes_Draw2D.Linear:
                return WellKnownCursors.Instance.CrosshairLine;
            case PenStateData.PenModeTypes_Draw2D.Arrow:
                return WellKnownCursors.Instance.CrosshairArrow;
            case PenStateData.PenModeTypes_Draw2D.Rectangle:
                return WellKnownCursors.Instance.CrosshairRectangle;
            case PenStateData.PenModeTypes_Draw2D.Oval:
                return WellKnownCursors.Instance.CrosshairOval;
            case PenStateData.PenModeTypes_Draw2D.Grid:
                return WellKnownCursors.Instance.CrosshairTable;
            case PenStateData.PenModeTypes_Draw2D.Diamond:
                return WellKnownCursors.Instance.CrosshairDiamond;
            case PenStateData.PenModeTypes_Draw2D.Eraser:
                return WellKnownCursors.Instance.CrosshairEraser;
            case PenStateData.PenModeTypes_Draw2D.Capped:
                return null;
            default: throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// All four members are mapped, so the default branch is reached only by an integer cast
    /// outside the enum.
    /// </summary>
    public static string Text(this PenStateData.PenModeTypes_Draw3D type)
    {
        switch (type)
        {
            case PenStateData.PenModeTypes_Draw3D.Draw:             return "Pen";
            case PenStateData.PenModeTypes_Draw3D.Eraser:           return "Eraser";
            case PenStateData.PenModeTypes_Draw3D.Capped:           return null;
            case PenStateData.PenModeTypes_Draw3D.Linear:           return "Line";
            default: throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// Dictation shows as "Dictate" and Typing as "Type", and Capped returns null as in the other
    /// Text overloads.
    /// </summary>
    public static string Text(this PenStateData.PenModeTypes_Text type)
    {
        switch (type)
        {
            case PenStateData.PenModeTypes_Text.Eraser:             return "Eraser";
            case PenStateData.PenModeTypes_Text.Capped:             return null;
            case PenStateData.PenModeTypes_Text.Dictation:          return "Dictate";
            case PenStateData.PenModeTypes_Text.Typing:             return "Type";
            default: throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
}
