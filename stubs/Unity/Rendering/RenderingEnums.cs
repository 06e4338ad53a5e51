// Stand-in for Unity's camera and renderer enums (UnityEngine core module), with Unity's values.
namespace UnityEngine
{
    /// <summary>What a camera clears its target to before drawing.</summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    /// <summary>Built-in render pipeline path of a camera.</summary>
    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        VertexLit = 0,
        Forward = 1,
        DeferredLighting = 2,
        DeferredShading = 3,
    }

    /// <summary>How a renderer writes motion vectors.</summary>
    public enum MotionVectorGenerationMode
    {
        Camera = 0,
        Object = 1,
        ForceNoMotion = 2,
    }

    /// <summary>Kind of a Light.</summary>
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
    }
}
