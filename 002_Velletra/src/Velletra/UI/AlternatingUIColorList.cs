/*
 * Stripes a list by enabling the tint graphic only on rows at even sibling positions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    public class AlternatingUIColorList : MonoBehaviour
    {
        [SerializeField] private Graphic tintGraphic;

        private void Start()
        {
            // Indices 0, 2, 4 get the tint and 1, 3, 5 do not; this is checked once at Start and
            // is not redone if rows are reordered later.
            tintGraphic.enabled = transform.GetSiblingIndex() % 2 == 0;
        }
    }
}
