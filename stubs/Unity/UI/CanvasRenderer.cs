// Stand-in for Unity's UnityEngine.CanvasRenderer (UIModule): the per-graphic render state, kept as
// data since nothing is drawn.
namespace UnityEngine
{
    [DisallowMultipleComponent]
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private Material[] m_Materials = new Material[0];

        /// <summary>Set by masks to hide the graphic; a culled graphic is not drawn or hit.</summary>
        public bool cull { get; set; }

        public Texture texture { get; private set; }

        /// <summary>The draw depth of the graphic on its canvas, or -1 when it is not drawn.</summary>
        public int absoluteDepth
        {
            get
            {
                var graphic = GetComponent<UI.Graphic>();
                return graphic != null ? graphic.depth : -1;
            }
        }

        public int materialCount
        {
            get { return m_Materials.Length; }
            set { System.Array.Resize(ref m_Materials, Mathf.Max(0, value)); }
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public float GetAlpha()
        {
            return m_Color.a;
        }

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }

        public Material GetMaterial(int index = 0)
        {
            return index >= 0 && index < m_Materials.Length ? m_Materials[index] : null;
        }

        public void SetMaterial(Material material, int index)
        {
            if (index >= m_Materials.Length)
                materialCount = index + 1;
            m_Materials[index] = material;
        }

        public void SetMaterial(Material material, Texture texture)
        {
            SetMaterial(material, 0);
            SetTexture(texture);
        }

        public void SetTexture(Texture texture)
        {
            this.texture = texture;
        }

        public void Clear()
        {
            texture = null;
            m_Materials = new Material[0];
        }
    }
}
