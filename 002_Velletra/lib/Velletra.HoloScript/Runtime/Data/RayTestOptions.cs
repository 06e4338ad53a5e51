namespace Velletra.HoloScript.Runtime.Data
{
    /// <summary>
    /// How a script's ray test picks its hits.
    /// </summary>
    public class RayTestOptions
    {
        /// <summary>Only flat solid surfaces (floors a user can stand on) count as hits.</summary>
        public bool onlySolidSurfaces;
    }
}
