using System;

namespace Velletra.Holo
{
    /// <summary>
    /// A HoloScript attached to a node.
    /// </summary>
    public class ScriptData : ComponentData
    {
        public string Script;
        public Version ScriptVersion;
    }
}
