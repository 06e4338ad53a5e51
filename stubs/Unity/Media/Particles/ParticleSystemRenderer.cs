// Stand-in for UnityEngine.ParticleSystemRenderer: the renderer of a particle system (its materials), as data.
namespace UnityEngine
{
    /// <summary>Renders a ParticleSystem's particles with its materials.</summary>
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
