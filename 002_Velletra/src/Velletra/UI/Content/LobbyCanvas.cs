/*
 * Exposes a RectTransform set in the Inspector as a read-only Parent.
 */
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LobbyCanvas : MonoBehaviour
    {
        [SerializeField] private RectTransform parent;
        public RectTransform Parent => parent;
    }
}
