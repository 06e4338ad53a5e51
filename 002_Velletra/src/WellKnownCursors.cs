using UnityEngine;

/// <summary>
/// The pointer cursors of the modes and tools, each a texture under Resources/Cursors/ named
/// after the cursor. Crosshairs and the text cursor are centred on the pointer; the other cursors
/// point with their top-left corner. A missing texture gives the system cursor.
/// </summary>
public class WellKnownCursors
{
    private static WellKnownCursors instance;
    public static WellKnownCursors Instance => instance ??= new WellKnownCursors();

    public readonly CursorData CrosshairArrow = Load("CrosshairArrow", true);
    public readonly CursorData CrosshairDiamond = Load("CrosshairDiamond", true);
    public readonly CursorData CrosshairDictate = Load("CrosshairDictate", true);
    public readonly CursorData CrosshairDraw = Load("CrosshairDraw", true);
    public readonly CursorData CrosshairEraser = Load("CrosshairEraser", true);
    public readonly CursorData CrosshairEyedropper = Load("CrosshairEyedropper", true);
    public readonly CursorData CrosshairFile = Load("CrosshairFile", true);
    public readonly CursorData CrosshairLine = Load("CrosshairLine", true);
    public readonly CursorData CrosshairOval = Load("CrosshairOval", true);
    public readonly CursorData CrosshairRectangle = Load("CrosshairRectangle", true);
    public readonly CursorData CrosshairTable = Load("CrosshairTable", true);
    public readonly CursorData CrosshairType = Load("CrosshairType", true);
    public readonly CursorData TextCursor = Load("TextCursor", true);
    public readonly CursorData CursorBlank = Load("CursorBlank", false);
    public readonly CursorData CursorNoGrab = Load("CursorNoGrab", false);
    public readonly CursorData CursorPaint = Load("CursorPaint", false);
    public readonly CursorData CursorParallelMovePlaneDown = Load("CursorParallelMovePlaneDown", false);
    public readonly CursorData CursorParallelMovePlaneForward = Load("CursorParallelMovePlaneForward", false);

    private static CursorData Load(string name, bool centred)
    {
        var texture = Resources.Load<Texture2D>("Cursors/" + name);
        if (texture == null)
            return new CursorData(null);
        return centred
            ? new CursorData(texture, new Vector2(texture.width / 2f, texture.height / 2f))
            : new CursorData(texture, Vector2.zero);
    }
}
