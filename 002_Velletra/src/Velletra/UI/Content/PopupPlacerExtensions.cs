using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    /// <summary>
    /// The popup call that says where a popup belongs (the Controls Menu opened on joining a space).
    /// </summary>
    public static class PopupPlacerExtensions
    {
        /// <summary>
        /// Opens the popup as the placer's only one. The app has no mode but making, and both placers
        /// put their popups in front of the user (the screen's popup canvas, the headset's hero
        /// container), so the popup is shown in either case.
        /// </summary>
        public static void CreatePopup(this IPopupPlacer placer, GameObject popup, bool makerModeOnly, bool spawnInFrontOfUser, Action<GameObject> onCreate)
        {
            placer.CreatePopup(popup, onCreate: onCreate);
        }

        /// <summary>
        /// Opens the popup on the headset: in front of the user (the hero container), or where the
        /// placer's context is (the controller) when placeAtContextsTransform is set.
        /// </summary>
        public static void CreatePopup(this PopupPlacerSpatial placer, GameObject popup, bool placeAtContextsTransform)
        {
            placer.CreatePopup(popup, onCreate: placeAtContextsTransform ? go => go.transform.SetPositionAndRotation(placer.transform.position, placer.transform.rotation) : (Action<GameObject>)null);
        }
    }
}
