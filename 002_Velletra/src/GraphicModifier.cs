using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modifies a Graphic Component in place.
///
/// Example uses include plugging a UnityColorEvent into SetColorNoAlpha.
///
/// Note: This modifies the graphic on this GameObject!
/// </summary>
[RequireComponent(typeof(Graphic))]
public class GraphicModifier : MonoBehaviour
{
    private Graphic _graphic;

    /// <summary>
    /// Sets the value of the Image but makes the alpha whatever the existing was.
    /// This is unfortunately different from UnityEngine.UI.Image.color because that sets the alpha too
    /// </summary>
    /// <param name="value"></param>
    public void SetColorNoAlpha(Color value)
    {
        // Looked up lazily on first use; RequireComponent keeps a Graphic on this object.
        if (!_graphic)
        {
            TryGetComponent(out _graphic);
        }

        value.a = _graphic.color.a;

        _graphic.color = value;
    }
}
