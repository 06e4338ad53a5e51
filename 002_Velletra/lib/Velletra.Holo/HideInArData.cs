namespace Velletra.Holo
{
    /// <summary>
    /// Marks a node as hidden on AR devices.
    /// </summary>
    public class HideInArData : ComponentData
    {
        public bool HideInAr = true;
    }
}
