/*
 * Forwards alert requests to the screen alert manager in ScreenUi_Alerts.Alerts, which must be
 * constructed before these calls.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class AlertPlacerScreen : MonoBehaviour, IAlertPlacer
    {
        public bool AlertsOpen { get; }

        public void CreateAlert()
        {
            ScreenUi_Alerts.Alerts.OpenAlertMenu();
        }

        public void CloseAllAlerts()
        {
            ScreenUi_Alerts.Alerts.CloseAllAlerts();
        }
    }
}
