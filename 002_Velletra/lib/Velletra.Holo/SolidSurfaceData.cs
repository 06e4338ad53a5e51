namespace Velletra.Holo
{
    /// <summary>
    /// A surface users collide with and, when allowed, teleport onto.
    /// </summary>
    public class SolidSurfaceData : ComponentData
    {
        public bool TeleportingAllowed;
        public float SurfaceScale = 1f;
    }
}
