// Stand-in for UnityEngine.Camera: projection settings and the conversions between screen, viewport and world
// space are real; rendering is data (a render clears the camera's target to its background colour).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>A camera. Screen space is in pixels from the bottom-left corner; viewport space runs 0..1.</summary>
    public sealed class Camera : Behaviour
    {
        private float? customAspect;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        /// <summary>Draw order among cameras: lower depth renders first.</summary>
        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public RenderTexture targetTexture { get; set; }

        public bool forceIntoRenderTexture { get; set; }

        public bool clearStencilAfterLightingPass { get; set; }

        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

        /// <summary>The path actually used: the requested one, with player settings meaning Forward.</summary>
        public RenderingPath actualRenderingPath
        {
            get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; }
        }

        /// <summary>Width of the target in pixels: the target texture's, else the screen's.</summary>
        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        /// <summary>Width divided by height; follows the target unless set.</summary>
        public float aspect
        {
            get { return customAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { customAspect = value; }
        }

        /// <summary>What the camera renders into: its target texture, else the screen's back buffer.</summary>
        public RenderTexture activeTexture
        {
            get { return targetTexture != null ? targetTexture : RenderTexture.ScreenBuffer; }
        }

        /// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in allCameras)
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>The enabled cameras on active objects, in depth order.</summary>
        public static Camera[] allCameras
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                Array.Sort(cameras, (a, b) => a.depth.CompareTo(b.depth));
                return cameras;
            }
        }

        // ---- conversions ----------------------------------------------------------------------

        private float TanHalfFov
        {
            get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        /// <summary>A point in camera space (x right, y up, z forward) for a viewport point at depth z.</summary>
        private Vector3 ViewportToCameraSpace(Vector3 viewport)
        {
            float nx = viewport.x * 2f - 1f;
            float ny = viewport.y * 2f - 1f;
            if (orthographic)
            {
                return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, viewport.z);
            }
            float halfHeight = TanHalfFov * viewport.z;
            return new Vector3(nx * halfHeight * aspect, ny * halfHeight, viewport.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic)
            {
                return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
            }
            float halfHeight = TanHalfFov * local.z;
            if (Mathf.Approximately(halfHeight, 0f))
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        /// <summary>The ray from the near plane through a viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToCameraSpace(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? Vector3.forward : near.normalized;
            return new Ray(transform.position + transform.rotation * near, transform.rotation * direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        // ---- rendering ------------------------------------------------------------------------

        /// <summary>
        /// Renders once: the target is cleared to the background colour (nothing else is drawn), then
        /// RenderPipelineManager.endCameraRendering and the OnPostRender messages of the camera's object run.
        /// </summary>
        public void Render()
        {
            if (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox)
            {
                activeTexture.Clear(backgroundColor);
            }
            RenderPipelineManager.InvokeBeginCameraRendering(this);
            RenderPipelineManager.InvokeEndCameraRendering(this);
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null || !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                MethodInfo method = behaviour.GetType().GetMethod("OnPostRender", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                method?.Invoke(behaviour, null);
            }
        }

        /// <summary>Renders every enabled camera in depth order; the player loop calls this once per frame.</summary>
        internal static void RenderAll()
        {
            foreach (Camera camera in allCameras)
            {
                camera.Render();
            }
        }
    }
}
