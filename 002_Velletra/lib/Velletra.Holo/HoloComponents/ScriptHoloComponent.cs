namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The script data of its parent node.
    /// </summary>
    public class ScriptHoloComponent : DataHoloComponent<ScriptData>
    {
    }
}
