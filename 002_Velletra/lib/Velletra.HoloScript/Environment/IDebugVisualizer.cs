using Velletra.Base.Math;
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Debug shapes a script can place in the scene; an id names a shape so a later call with the same id
    /// replaces it, and delete removes it.
    /// </summary>
    public interface IDebugVisualizer
    {
        void DebugSphere(Float3 point, string id, Color4F color, bool delete = true, float size = 0.3f);

        void DebugPlane(Float3 point, Float3 normal, Color4F color, string id = null, bool delete = false, float size = 0.3f);

        void DebugRay(Float3 fr, Float3 to, Color4F color, string id = null, bool delete = false, float size = 0.3f);

        /// <summary>Shows the texture of the asset at <paramref name="textureContext"/>.</summary>
        void DebugDrawTexture(PropertyId textureContext, Float3 position, string id = null, bool delete = false, float size = 0.3f);
    }
}
