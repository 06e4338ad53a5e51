/*
 * Pushes a chosen color scheme from a serialized theme container to every UiColorSchemeHandler
 * under this object, in the editor as well as in play mode. With liveChanges on, Update re-applies
 * the serialized scheme every frame, so it overwrites a ToggleDark or ToggleLight choice on the
 * next frame.
 */
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI
{
    [ExecuteInEditMode]
    public class VelletraColorThemePreviewer : MonoBehaviour
    {
        [SerializeField]
        SerializableColorContent themeContainer;

        [SerializeField]
        bool liveChanges = true;

        [SerializeField]
        ColorScheme scheme = ColorScheme.Dark;

        [SerializeField]
        bool executeDuringPlay;

        void Awake()
        {
            // In play mode the component disables itself unless executeDuringPlay is set, which
            // stops Update from re-applying the scheme.
            if (Application.isPlaying && !executeDuringPlay)
            {
                enabled = false;
            }
        }

        void Update()
        {
            if (!liveChanges)
            {
                return;
            }

            SetScheme(scheme);
        }

        [ContextMenu("ToggleDark")]
        public void ToggleDark()
        {
            SetScheme(ColorScheme.Dark);
        }

        [ContextMenu("ToggleLight")]
        public void ToggleLight()
        {
            SetScheme(ColorScheme.Light);
        }

        void SetScheme(ColorScheme scheme)
        {
            print("Switching to " + scheme + " theme");

            var allColorHandlers = GetComponentsInChildren<UiColorSchemeHandler>();
            foreach (var ch in allColorHandlers)
            {
                ch.SetScheme(themeContainer, scheme);
            }
        }
    }
}
