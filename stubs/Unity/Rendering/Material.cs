// Stand-in for UnityEngine.Material: a property bag (floats, ints, colours, vectors, textures with offset/scale),
// shader keywords and a render queue. Nothing is drawn; what is set can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader plus the values it is drawn with.</summary>
    public class Material : Object
    {
        /// <summary>
        /// These names are always used here. Unity uses the shader property marked [MainColor] or
        /// [MainTexture] when there is one, and falls back to _Color and _MainTex only when there
        /// is not.
        /// </summary>
        private const string MainColorName = "_Color";
        private const string MainTextureName = "_MainTex";

        private readonly Dictionary<int, object> values = new Dictionary<int, object>();
        private readonly Dictionary<int, Vector4> textureScaleOffsets = new Dictionary<int, Vector4>();
        private readonly List<string> keywords = new List<string>();
        private Shader materialShader;
        private int customRenderQueue = -1;

        public Material(Shader shader)
        {
            if (shader == null)
            {
                throw new ArgumentNullException(nameof(shader));
            }
            materialShader = shader;
            name = string.Empty;
        }

        /// <summary>A copy of <paramref name="source"/>: same shader, values, keywords and queue.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            name = source.name;
            materialShader = source.materialShader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader
        {
            get { return materialShader; }
            set
            {
                if (value != null)
                {
                    materialShader = value;
                }
            }
        }

        /// <summary>The render queue: the material's own value, or the shader's when it has none (-1).</summary>
        public int renderQueue
        {
            get { return customRenderQueue >= 0 || materialShader == null ? customRenderQueue : materialShader.renderQueue; }
            set { customRenderQueue = value; }
        }

        public Color color
        {
            get { return GetColor(MainColorName); }
            set { SetColor(MainColorName, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MainTextureName); }
            set { SetTexture(MainTextureName, value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTextureName); }
            set { SetTextureOffset(MainTextureName, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MainTextureName); }
            set { SetTextureScale(MainTextureName, value); }
        }

        /// <summary>The enabled keywords.</summary>
        public string[] shaderKeywords
        {
            get { return keywords.ToArray(); }
            set
            {
                keywords.Clear();
                if (value != null)
                {
                    foreach (string keyword in value)
                    {
                        EnableKeyword(keyword);
                    }
                }
            }
        }

        public void EnableKeyword(string keyword)
        {
            if (!string.IsNullOrEmpty(keyword) && !keywords.Contains(keyword))
            {
                keywords.Add(keyword);
            }
        }

        public void DisableKeyword(string keyword)
        {
            keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return keywords.Contains(keyword);
        }

        /// <summary>Whether the material holds a value for the property.</summary>
        public bool HasProperty(string name)
        {
            return HasProperty(Shader.PropertyToID(name));
        }

        /// <summary>
        /// Unity answers from the properties the shader declares, whether or not a value was ever
        /// set. Here the answer is true only once a value, a texture, or a texture offset or scale
        /// has been set on this material, so a fresh material reports false for every name.
        /// </summary>
        public bool HasProperty(int nameID)
        {
            return values.ContainsKey(nameID) || textureScaleOffsets.ContainsKey(nameID);
        }

        private T Get<T>(int nameID, T fallback)
        {
            object value;
            return values.TryGetValue(nameID, out value) && value is T typed ? typed : fallback;
        }

        public void SetFloat(string name, float value)
        {
            values[Shader.PropertyToID(name)] = value;
        }

        public void SetFloat(int nameID, float value)
        {
            values[nameID] = value;
        }

        /// <summary>The float value; ints stored on the same property read back as floats, as in Unity.</summary>
        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public float GetFloat(int nameID)
        {
            object value;
            if (values.TryGetValue(nameID, out value))
            {
                if (value is float f)
                {
                    return f;
                }
                if (value is int i)
                {
                    return i;
                }
            }
            return 0f;
        }

        /// <summary>Legacy int setter: Unity stores it as a float property.</summary>
        public void SetInt(string name, int value)
        {
            SetFloat(name, value);
        }

        public void SetColor(string name, Color value)
        {
            values[Shader.PropertyToID(name)] = value;
        }

        /// <summary>The colour value; a vector stored on the property reads back as a colour, as in Unity.</summary>
        public Color GetColor(string name)
        {
            return GetColor(Shader.PropertyToID(name));
        }

        public Color GetColor(int nameID)
        {
            object value;
            if (values.TryGetValue(nameID, out value))
            {
                if (value is Color c)
                {
                    return c;
                }
                if (value is Vector4 v)
                {
                    return new Color(v.x, v.y, v.z, v.w);
                }
            }
            return new Color(0f, 0f, 0f, 0f);
        }

        public void SetVector(string name, Vector4 value)
        {
            values[Shader.PropertyToID(name)] = value;
        }

        public Vector4 GetVector(string name)
        {
            return GetVector(Shader.PropertyToID(name));
        }

        public Vector4 GetVector(int nameID)
        {
            object value;
            if (values.TryGetValue(nameID, out value))
            {
                if (value is Vector4 v)
                {
                    return v;
                }
                if (value is Color c)
                {
                    return new Vector4(c.r, c.g, c.b, c.a);
                }
            }
            return new Vector4(0f, 0f, 0f, 0f);
        }

        public void SetTexture(string name, Texture value)
        {
            SetTexture(Shader.PropertyToID(name), value);
        }

        public void SetTexture(int nameID, Texture value)
        {
            values[nameID] = new TextureSlot(value);
        }

        public Texture GetTexture(string name)
        {
            return GetTexture(Shader.PropertyToID(name));
        }

        public Texture GetTexture(int nameID)
        {
            TextureSlot slot = Get<TextureSlot>(nameID, null);
            return slot == null ? null : slot.Texture;
        }

        private Vector4 ScaleOffset(string name)
        {
            Vector4 so;
            return textureScaleOffsets.TryGetValue(Shader.PropertyToID(name), out so) ? so : new Vector4(1f, 1f, 0f, 0f);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Vector4 so = ScaleOffset(name);
            textureScaleOffsets[Shader.PropertyToID(name)] = new Vector4(so.x, so.y, value.x, value.y);
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector4 so = ScaleOffset(name);
            return new Vector2(so.z, so.w);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            Vector4 so = ScaleOffset(name);
            textureScaleOffsets[Shader.PropertyToID(name)] = new Vector4(value.x, value.y, so.z, so.w);
        }

        public Vector2 GetTextureScale(string name)
        {
            Vector4 so = ScaleOffset(name);
            return new Vector2(so.x, so.y);
        }

        /// <summary>Copies every value, texture transform, keyword and the render queue of <paramref name="mat"/>.</summary>
        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null)
            {
                throw new ArgumentNullException(nameof(mat));
            }
            values.Clear();
            foreach (KeyValuePair<int, object> pair in mat.values)
            {
                values[pair.Key] = pair.Value;
            }
            textureScaleOffsets.Clear();
            foreach (KeyValuePair<int, Vector4> pair in mat.textureScaleOffsets)
            {
                textureScaleOffsets[pair.Key] = pair.Value;
            }
            keywords.Clear();
            keywords.AddRange(mat.keywords);
            customRenderQueue = mat.customRenderQueue;
        }

        /// <summary>Holds a texture reference, so that a null texture still counts as a set property.</summary>
        private sealed class TextureSlot
        {
            public TextureSlot(Texture texture)
            {
                Texture = texture;
            }

            public Texture Texture { get; }
        }
    }
}
