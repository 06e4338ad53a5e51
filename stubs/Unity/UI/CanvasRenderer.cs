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

        public void SetMaterial(Material material, int index)
        {
            if (index >= m_Materials.Length)
                materialCount = index + 1;
            m_Materials[index] = material;
        }

        public void SetTexture(Texture texture)
        {
            this.texture = texture;
        }
    }
}
