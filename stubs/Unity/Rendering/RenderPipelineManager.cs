// Stand-in for UnityEngine.Rendering.RenderPipelineManager: the per-camera rendering events of the scriptable
// render pipeline, raised by Camera.Render.
using System;

namespace UnityEngine.Rendering
{
    /// <summary>Events raised around each camera's render.</summary>
    public static class RenderPipelineManager
    {
        public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;

        public static event Action<ScriptableRenderContext, Camera> endCameraRendering;

        internal static void InvokeBeginCameraRendering(Camera camera)
        {
            beginCameraRendering?.Invoke(new ScriptableRenderContext(), camera);
        }

        internal static void InvokeEndCameraRendering(Camera camera)
        {
            endCameraRendering?.Invoke(new ScriptableRenderContext(), camera);
        }
    }

    /// <summary>The render context handed to pipeline callbacks; it carries no state here.</summary>
    public struct ScriptableRenderContext
    {
    }
}
