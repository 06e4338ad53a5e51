/*
 * Binds each notify topic to the live record type its clients use. Every class here gives the base
 * a topic name, the send callback, a factory that builds a live record from the first payload, and
 * an updater that folds later payloads into that same record. Each class then exposes the
 * inherited dictionary under its own name. The rooms and objects classes take lookup functions at
 * construction and pass them to every record their factory builds.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>Users; the logged-in user is always sent first, as "self".</summary>
    public class NotifyUsersSystem : NotifyTopicSystem<RestUserProfile, INotifyDataUser>
    {
        /// <summary>
        /// Never written by this class; readers see it only through ConnectedUser, as a read-only
        /// setting.
        /// </summary>
        internal readonly Setting<INotifyDataUser> connectedUser = new Setting<INotifyDataUser>();

        public NotifyUsersSystem(Action<NotifyMessage> send)
            : base("users", send, (id, d) => new NotifyDataUser(id, d), (l, d) => ((NotifyDataUser)l).Update(d))
        {
        }

        public IReadonlySetting<INotifyDataUser> ConnectedUser => connectedUser;
        public IReadonlyNotifyDictionary<string, INotifyDataUser> UsersInfo => Info;

        /// <summary>The user with this id as it becomes known; asks the server for it if needed.</summary>
        public IReadonlySetting<INotifyDataUser> LookupUser(string id)
        {
            // Only an unknown, non-empty id triggers a request. The task is discarded, and the
            // OnlyOnFaulted continuation reads its exception so a refused lookup is not left
            // unobserved. The returned setting follows the dictionary entry, which stays null
            // until the user arrives.
            if (GetIfExists(id) == null && !string.IsNullOrEmpty(id))
                _ = StartListeningSpecificAsync(id).ContinueWith(t => t.Exception, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            return new NotifyDictionaryValueSetting<string, INotifyDataUser>(Info, id, null);
        }

        public void StartListening(Action ok, Action<ErrorInfo> err) => StartListeningAll(ok, err);
    }

    public class NotifyRoomsSystem : NotifyTopicSystem<NotifyRoomData, INotifyDataRoom>
    {
        /// <summary>
        /// The user lookup and the local user id are passed to every NotifyDataRoom the factory
        /// builds.
        /// </summary>
        public NotifyRoomsSystem(Action<NotifyMessage> send, Func<string, IReadonlySetting<INotifyDataUser>> lookupUser, Func<string> localUserId)
            : base("rooms", send, (id, d) => new NotifyDataRoom(id, d, lookupUser, localUserId), (l, d) => ((NotifyDataRoom)l).Update(d))
        {
        }

        public IReadonlyNotifyDictionary<string, INotifyDataRoom> RoomsInfo => Info;

        public System.Threading.Tasks.Task StartListeningAsync() => StartListeningAllAsync();
    }

    public class NotifyObjectsSystem : NotifyTopicSystem<NotifyObjectData, INotifyDataObject>
    {
        public NotifyObjectsSystem(Action<NotifyMessage> send, Func<string> localUserId, Func<string> localCustomerId)
            : base("objects", send, (id, d) => new NotifyDataObject(id, d, localUserId, localCustomerId), (l, d) => ((NotifyDataObject)l).Update(d))
        {
        }

        public IReadonlyNotifyDictionary<string, INotifyDataObject> ObjectsInfo => Info;

        public INotifyDataObject GetNdoIfExists(string id) => GetIfExists(id);
    }

    public class NotifyRolesSystem : NotifyTopicSystem<NotifyRoleData, Role>
    {
        public NotifyRolesSystem(Action<NotifyMessage> send)
            : base("roles", send, (id, d) => d.ToPb(), (l, d) =>
            {
                // Applications and Tags are cleared first because protobuf MergeFrom appends
                // repeated fields, so each push would otherwise duplicate them. The same Role
                // instance is kept, so anyone holding it sees the change.
                l.Applications.Clear();
                l.Tags.Clear();
                l.MergeFrom(d.ToPb());
            })
        {
        }

        public IReadonlyNotifyDictionary<string, Role> AllRoles => Info;
    }

    public class NotifyPoliciesSystem : NotifyTopicSystem<NotifyPolicyData, NotifyPolicyData>
    {
        /// <summary>
        /// Starts true, so policies count as enforced until something in this assembly sets it to
        /// false.
        /// </summary>
        internal readonly Setting<bool> isActive = new Setting<bool>(true);

        public NotifyPoliciesSystem(Action<NotifyMessage> send)
            : base("policies", send, (id, d) => d, (l, d) => { l.action = d.action; l.roles = d.roles; l.owner = d.owner; l.enabled = d.enabled; })
        {
        }

        public IReadonlyNotifyDictionary<string, NotifyPolicyData> AllPolicies => Info;

        /// <summary>Whether the customer enforces policies; when not, every action is allowed.</summary>
        public IReadonlySetting<bool> IsActive => isActive;
    }
}
