/*
 * Shared flag that drawing modes set while a stroke is active.
 */
using Velletra.Base.Settings;

public class DrawingStateHolder
{
    public ISetting<bool> IsDrawing = new Setting<bool>(false);
}
