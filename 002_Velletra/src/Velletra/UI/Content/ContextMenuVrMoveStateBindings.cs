/*
 * Binds a VR movement-mode menu to the user's stored movement state and to a room policy for each
 * mode. Each Using flag is true when the shared state equals its mode. Each button handler writes
 * its mode back into that same setting, so the flags follow whatever was last chosen. The
 * permission flags come from policy evaluations that live exactly as long as this component.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;

namespace Velletra.UI.Content
{
    public class ContextMenuVrMoveStateBindings : MenuBindingsAttachment
    {
        ISetting<VrMoveState> moveState;

        private void Awake()
        {
            // This is the user-settings instance, so a mode chosen here is the value every other
            // reader of VrMovementState sees.
            moveState = UserSettings.Instance.VrMovementState;
            bools["UsingTeleport"] = moveState.Translating(ms => ms == VrMoveState.Teleport);
            bools["UsingWalkHead"] = moveState.Translating(ms => ms == VrMoveState.WalkHead);
            bools["UsingWalkHands"] = moveState.Translating(ms => ms == VrMoveState.WalkHand);
            bools["UsingFlyHead"] = moveState.Translating(ms => ms == VrMoveState.FlyHead);
            bools["UsingFlyHands"] = moveState.Translating(ms => ms == VrMoveState.FlyHand);
            
            // Evaluate permissions:
            var teleport = RoleAndPermissionHelpers.EvaluateRoomPolicy( "scene:playerMovement:spatial:teleport");
            // Ties the evaluation's lifetime to this component, which disposes it when destroyed;
            // the same pattern repeats for every mode below.
            this.DisposeOnDestroy(teleport);
            // The evaluation's LiveValue itself is bound here, not a one-time read of it.
            bools["PermissionToTeleport"] = teleport.LiveValue;
            
            var walk = RoleAndPermissionHelpers.EvaluateRoomPolicy( "scene:playerMovement:spatial:walkHead");
            this.DisposeOnDestroy(walk);
            bools["PermissionToWalkHead"] = walk.LiveValue;
            var walkHand= RoleAndPermissionHelpers.EvaluateRoomPolicy( "scene:playerMovement:spatial:walkHand");
            this.DisposeOnDestroy(walkHand);
            bools["PermissionToWalkHand"] = walkHand.LiveValue;
            
            var fly = RoleAndPermissionHelpers.EvaluateRoomPolicy( "scene:playerMovement:spatial:flyHead");
            this.DisposeOnDestroy(fly);
            bools["PermissionToFlyHead"] = fly.LiveValue;
            var flyHand = RoleAndPermissionHelpers.EvaluateRoomPolicy( "scene:playerMovement:spatial:flyHand");
            this.DisposeOnDestroy(flyHand);
            bools["PermissionToFlyHand"] = flyHand.LiveValue;
        }

        public void Teleport(VelletraPointerEvent cpe) => moveState.Value = VrMoveState.Teleport;
        public void WalkHead(VelletraPointerEvent cpe) => moveState.Value = VrMoveState.WalkHead;
        public void WalkHand(VelletraPointerEvent cpe) => moveState.Value = VrMoveState.WalkHand;
        public void FlyHead(VelletraPointerEvent cpe) => moveState.Value = VrMoveState.FlyHead;
        public void FlyHand(VelletraPointerEvent cpe) => moveState.Value = VrMoveState.FlyHand;
        
        /// <summary>
        /// Sends the VR user back to the start point and leaves the chosen movement mode unchanged.
        /// </summary>
        public void ReturnToStart(VelletraPointerEvent cpe) => SessionActions.ReturnVrToStart();
    }
}
