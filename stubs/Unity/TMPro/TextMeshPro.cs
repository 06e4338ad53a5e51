// Stand-in for TextMesh Pro's TMPro.TextMeshPro: TMP text placed in the 3D world with a renderer.
using UnityEngine;

namespace TMPro
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(RectTransform))]
    public class TextMeshPro : TMP_Text
    {
    }
}
