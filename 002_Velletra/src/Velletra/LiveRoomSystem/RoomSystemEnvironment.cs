using Velletra.Base.Scheduler;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.LiveRoomSystem
{
    /// <summary>What the host gives a room system: its thread, the engine's side of scripting, and the client's services.</summary>
    public class RoomSystemEnvironment
    {
        /// <summary>The thread the room system's events and scripts run on (the main thread).</summary>
        public IScheduler Scheduler { get; set; }

        public ITriggerFactory TriggerFactory { get; set; }
        public IRayTesting RayTest { get; set; }
        public ILinkFollower LinkFollower { get; set; }
        public IUiConnector UiConnector { get; set; }
        public ILoadingStatus LoadingStatus { get; set; }
        public IDebugVisualizer DebugVisualizer { get; set; }

        public INotifyCommunicationData NotifySystem { get; set; }
        public INetworkRequestImplementation NetworkRequestImpl { get; set; }

        /// <summary>Decides the role policies (such as "space:annotate") of the local user's operations.</summary>
        public LivePolicyEvaluator PolicyEvaluator { get; set; }

        public ContextualRoles RolesMaintainer { get; set; }
        public ServerContentCacheManager ServerContentManager { get; set; }
    }
}
