/*
 * Draws a line from this object to its first child in world space, with the color and thickness
 * from the inspector.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class DrawLineToChildScript : MonoBehaviour
    {
        public Color color = Color.green;
        public float lineThickness = 1f;

        private void Start()
        {
            // The renderer starts disabled and is enabled only once a child exists.
            LineRenderer lr = gameObject.AddComponent<LineRenderer>();
            lr.useWorldSpace = true;
            lr.startColor = color;
            lr.endColor = color;
            lr.startWidth = lineThickness;
            lr.endWidth = lineThickness;
            lr.enabled = false;
            lr.material = Singletons.WellKnownAssets().tooltipLineMaterial;
        }

        private void Update()
        {
            Transform child = transform.childCount > 0 ? transform.GetChild(0) : null;
            if (child != null)
            {
                // Color, width and both ends are applied again every frame, so inspector edits and
                // movement of either end show at once.
                LineRenderer lr = gameObject.GetComponent<LineRenderer>();
                lr.enabled = true;
                lr.startColor = color;
                lr.endColor = color;
                lr.startWidth = lineThickness;
                lr.endWidth = lineThickness;
                lr.SetPositions(new Vector3[] { transform.position, child.position });
            }
        }
    }
}
