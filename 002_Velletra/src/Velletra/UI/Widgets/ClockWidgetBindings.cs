/*
 * Publishes the current local time as text such as "3:07 PM" under "DateTime", rewriting it every
 * frame in Update.
 */
using Velletra.Base.Settings;
using System;

namespace Velletra.UI.Widgets
{
    public class ClockWidgetBindings : MenuBindingsAttachment
    {
        private readonly Setting<string> dateTimeSetting = new Setting<string>(); 

        private void Awake()
        {
            strings["DateTime"] = dateTimeSetting; 
        }

        private void Update()
        {
            dateTimeSetting.Value = $"{DateTime.Now.ToLocalTime():h:mm tt}"; 
        }
    }
}
