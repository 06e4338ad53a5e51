/*
 * Binds whether the user lacks the org:viewLobby client policy and exits the space accordingly.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;

namespace Velletra.UI.Widgets
{
    public class ExitSpaceBindings : MenuBindingsAttachment
    {
        IReadonlySetting<bool> isGuest;
        void Awake()
        {
            var exitCheck = RoleAndPermissionHelpers.EvaluateClientPolicy("org:viewLobby");
            // Ties the live policy evaluation's lifetime to this component.
            exitCheck.DisposeOnDestroy(this);
            bools["CannotViewLobby"] = exitCheck.LiveValue.Inverse(); 
        }

        public void Exit(VelletraPointerEvent pointerEvent)
        {
            var ctx = pointerEvent.Context;
            // Re-evaluates the policy at click time: users without it exit and log out as a guest,
            // others only leave the room model.
            if (!RoleAndPermissionHelpers.QuickEvaluateClientPolicy("org:viewLobby"))
            {
                SessionActions.ExitAndLogoutGuest(ctx);
            }
            else
                SessionActions.ExitRoomModel(ctx);

        }
    }
}
