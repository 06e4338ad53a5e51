/*
 * Publishes an IsPhone flag from the device info when the menu awakens.
 */
using Velletra.Base.Settings;
using Velletra.UI;
using UnityEngine;

namespace Contexts
{
    public class ContextMenuMain : MenuBindingsAttachment
    {
        private void Awake()
        {
            bools["IsPhone"] = new Setting<bool>(DeviceInfo.Info.IsPhone);
        }
    }
}
