/*
 * Creates the properties menu controllers that match the device's capabilities and keeps them in
 * static fields.
 */
using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class RoomMenuInitializer : IDisposable
    {
        readonly GameObject roomCanvas;

        /// <summary>
        /// Static, so each new initializer replaces the previous controller.
        /// </summary>
        public static DesktopPropertiesMenuController DesktopPropertiesMenuController;
        public static SpatialPropertiesMenuController SpatialDesktopPropertiesMenuController;

        public RoomMenuInitializer()
        {
            var desktopAccessor = Singletons.DesktopScenePointerContext();
            // A device with both a screen and spatial support gets both controllers.
            if (DeviceInfo.Info.HasScreen)
            {
                DesktopPropertiesMenuController = new(desktopAccessor);
            }
            
            if (DeviceInfo.Info.HasSpatial)
            {
                SpatialDesktopPropertiesMenuController = new();
            }
        }
        
        /// <summary>
        /// Disposes only the desktop controller; the spatial one is left as is.
        /// </summary>
        public void Dispose()
        {
            DesktopPropertiesMenuController?.Dispose();
        }
    }
}
