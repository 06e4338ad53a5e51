namespace Velletra.Holo
{
    /// <summary>
    /// A surface that shows a user's video stream.
    /// </summary>
    public class UserStreamSurfaceData : ComponentData
    {
        /// <summary>Keep the surface's own material and only swap its texture.</summary>
        public bool UseExistingSurfaceMaterial;
    }
}
