/*
 * Attaches baked lightmaps stored on this component to its renderers. AssignLightmaps does its
 * work once, from Start or ContentPostLoadSetup, whichever runs first. It gives each renderer its
 * own material copies, switching the shader on qualifying lit materials. It then appends the
 * stored maps after the scene's existing ones and shifts each renderer's lightmap index by the
 * existing count.
 */
using Assets.Scripts.ObjectsSystem;
using Velletra.EngineConnector.Content;
using Velletra.Qonvert.Type;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Assets.Scripts.ComponentProxies
{
    public class ObjectLightmapData : MonoBehaviour, Assets.ObjectControllers.IContentPostLoadSetup
    {
        /// <summary>
        /// Pairs each renderer with its lightmap index (counted within StoredLightmaps) and its
        /// scale and offset in that map.
        /// </summary>
        [SerializeField]
        private List<LightmapRendererInfo> m_RendererInfo = new List<LightmapRendererInfo>();

        public List<LightmapRendererInfo> StoredRendererInfo {
            get { return m_RendererInfo; }

            set {
                m_RendererInfo = value;
            }
        }

        [SerializeField]
        private List<Texture2D> m_Lightmaps = new List<Texture2D>();
        
        public List<Texture2D> StoredLightmaps {
            get { return m_Lightmaps; }

            set {
                m_Lightmaps = value;
            }
        }

        /// <summary>
        /// Set before any work, so a later call from Start or ContentPostLoadSetup returns at once
        /// and the maps are not appended twice.
        /// </summary>
        private bool assigned = false;
        public void AssignLightmaps()
        {
            if (assigned == true)
                return;

            assigned = true;

            Material skyboxMaterial = new Material(Shader.Find("Custom/TransparentShadowCollector"));
            //Some models come with flags that wreck the collection of shadows on transparent surfaces, so we need to edit the flags from the top level and on, materially. 
            //This used to be done in Blender but then files became large.
            foreach (var info in StoredRendererInfo)
            {
                // Renderers that are missing or have no materials keep what they have.
                if (info.renderer?.sharedMaterials == null || info.renderer?.sharedMaterials.Length == 0)
                    continue;

                List<Material> newMaterials = new List<Material>();
                for (int i = 0; i < info.renderer.sharedMaterials.Length; i++)
                {
                    if (info.renderer.sharedMaterials[i] == null)
                        continue;

                    // Copying lets the shader switch touch only this renderer and not the shared
                    // asset. Null slots are left out of the new array.
                    Material mat = new Material(info.renderer.sharedMaterials[i]);
                    // Only Velletra/Lit materials whose _Mode is 0 are switched to the internal lit
                    // shader.
                    if (mat.shader.name == "Velletra/Lit" && ((int)mat.GetFloat("_Mode")) == 0)
                        mat.shader = InternalShaderAccess.LitShader;

                    newMaterials.Add(mat);
                }
                info.renderer.sharedMaterials = newMaterials.ToArray();
            }

            m_Lightmaps = StoredLightmaps;
            m_RendererInfo = StoredRendererInfo;

            // With no renderer info nothing points at the stored maps, so the scene's lightmap
            // list is left alone.
            if (m_RendererInfo == null || m_RendererInfo.Count == 0)
                return;

            var origLightmaps = LightmapSettings.lightmaps;
            // Existing maps keep their indices and the stored ones follow. With 3 scene maps and 2
            // stored, the array has 5 entries and the stored maps sit at 3 and 4.
            var combinedLightmaps = new LightmapData[origLightmaps.Length + m_Lightmaps.Count];

            origLightmaps.CopyTo(combinedLightmaps, 0);

            for (int i = 0; i < m_Lightmaps.Count; ++i)
            {
                combinedLightmaps[i + origLightmaps.Length] = new LightmapData();
                combinedLightmaps[i + origLightmaps.Length].lightmapColor = m_Lightmaps[i];
            }

            ApplyRendererInfo(m_RendererInfo, origLightmaps.Length);
            LightmapSettings.lightmaps = combinedLightmaps;
        }

        public void ContentPostLoadSetup() {
            AssignLightmaps();
        }

        void ApplyRendererInfo(List<LightmapRendererInfo> infos, int lightmapOffsetIndex)
        {
            for (int i = 0; i < infos.Count; ++i)
            {
                var info = infos[i];
                
                // Stored indices count from the first appended map, so with 3 scene maps a stored
                // index of 1 becomes 4.
                info.renderer.lightmapIndex = info.lightmapIndex + lightmapOffsetIndex;
                
                info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
            }
        }

        private void Start()
        {
            AssignLightmaps();
        }

        public void Shutdown()
        {
           
        }
    }
}
