/*
 * Keeps one subscription per connection id to that user's latest copresence setting. Each change
 * is turned into constant transform assignments on the user's part properties. Users present at
 * construction are picked up directly, and later ones arrive through the list and local-user
 * events. Leaving removes the subscription and this writer's assignment from every part. Shutdown
 * must be called to detach from the session events.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.LiveRoomSystem
{
    /// <summary>
    /// Writes where every user in the room is (the local user included) into the property tree:
    /// /users/{connection}/{head, view, body, leftCtrl, rightCtrl}/transform, so properties can refer to
    /// a user (an object held in a user's hand follows /users/{connection}/rightCtrl/transform). The values
    /// are this client's own (a local assignment); a user who leaves has them taken off.
    /// </summary>
    public class CopresencePropertiesWriter
    {
        /// <summary>
        /// Every value is written and later removed under this one id, so it never clashes with
        /// other assignments on the same properties.
        /// </summary>
        public const string AssignmentId = WellKnownAssignmentIds.LocalPrefix + "copresence";
        /// <summary>
        /// The same part names Write uses, so Unwatch clears exactly what was written.
        /// </summary>
        private static readonly string[] Parts = { "head", "view", "body", "leftCtrl", "rightCtrl" };

        private readonly PropertySetManager root;
        private readonly SessionCommunication comm;
        /// <summary>
        /// watched holds the handler needed to unsubscribe, and sources holds the setting it was
        /// added to. Both are keyed by connection id and always added and removed together.
        /// </summary>
        private readonly Dictionary<string, SettingChangeEvent<CoPresenceLive>> watched = new Dictionary<string, SettingChangeEvent<CoPresenceLive>>();
        private readonly Dictionary<string, IReadonlySetting<CoPresenceLive>> sources = new Dictionary<string, IReadonlySetting<CoPresenceLive>>();

        public CopresencePropertiesWriter(PropertySetManager root, SessionCommunication comm)
        {
            this.root = root;
            this.comm = comm;
            comm.ConnectedUsers.ItemAddedEvent += OnUserAdded;
            comm.ConnectedUsers.ItemRemovedEvent += OnUserRemoved;
            comm.LocalCommUser.ChangedEvent += OnLocalUserChanged;
            // The events only report later changes, so users already connected are watched here.
            foreach (var u in comm.ConnectedUsers)
                Watch(u.ConnectionId, u.LatestCoPresence);
            if (comm.LocalCommUser.Value != null)
                Watch(comm.LocalCommUser.Value.ConnectionId, comm.LocalCommUser.Value.LatestCoPresence);
        }

        public void Shutdown()
        {
            comm.ConnectedUsers.ItemAddedEvent -= OnUserAdded;
            comm.ConnectedUsers.ItemRemovedEvent -= OnUserRemoved;
            comm.LocalCommUser.ChangedEvent -= OnLocalUserChanged;
            // Keys are copied because Unwatch removes entries while looping.
            foreach (var conn in new List<string>(watched.Keys))
                Unwatch(conn);
        }

        private void OnUserAdded(IReadonlyNotifyList<ISessionCommunicationRemoteUser> list, ISessionCommunicationRemoteUser user, int index)
        {
            Watch(user.ConnectionId, user.LatestCoPresence);
        }

        private void OnUserRemoved(IReadonlyNotifyList<ISessionCommunicationRemoteUser> list, ISessionCommunicationRemoteUser user)
        {
            Unwatch(user.ConnectionId);
        }

        private void OnLocalUserChanged(ISessionCommunicationLocalUser user, ISessionCommunicationLocalUser old)
        {
            // The old id is unwatched first, so a local user whose connection id changes moves its
            // values instead of keeping both.
            if (old != null)
                Unwatch(old.ConnectionId);
            if (user != null)
                Watch(user.ConnectionId, user.LatestCoPresence);
        }

        private void Watch(string conn, IReadonlySetting<CoPresenceLive> copresence)
        {
            // A second Watch for an id already watched is a no-op and keeps the first source.
            // Empty ids and null settings are skipped.
            if (string.IsNullOrEmpty(conn) || copresence == null || watched.ContainsKey(conn))
                return;
            // The lambda captures the connection id and ignores the old value.
            SettingChangeEvent<CoPresenceLive> handler = (n, o) => Write(conn, n);
            watched.Add(conn, handler);
            sources.Add(conn, copresence);
            copresence.ChangedEvent += handler;
            // Writes the current value at once instead of waiting for the first change.
            Write(conn, copresence.Value);
        }

        private void Unwatch(string conn)
        {
            if (!watched.TryGetValue(conn, out var handler))
                return;
            sources[conn].ChangedEvent -= handler;
            watched.Remove(conn);
            sources.Remove(conn);
            foreach (var part in Parts)
                root.FindProperty(PartId(conn, part))?.RemoveAssignment(AssignmentId);
        }

        private void Write(string conn, CoPresenceLive cp)
        {
            // A null snapshot or a null part leaves the last written value in place.
            if (cp == null)
                return;
            Set(conn, "head", cp.Head);
            Set(conn, "view", cp.View);
            Set(conn, "body", cp.BodyRoot?.transform);
            Set(conn, "leftCtrl", cp.LeftCtrl?.transform);
            Set(conn, "rightCtrl", cp.RightCtrl?.transform);
        }

        private void Set(string conn, string part, AvatarTransformLive t)
        {
            if (t == null)
                return;
            // Only position and rotation come from the avatar; scale is fixed at one.
            var value = new TransformComplete { startData = new TransformDataSRT(t.Position, t.Rotation, Float3.Ones) };
            // Updating the same assignment id replaces this writer's previous value instead of
            // adding another at user priority.
            root.SearchForTransformProperty(PartId(conn, part)).UpdateValue(AssignmentId, WellKnownAssignmentIds.UserPriority,
                TransformSetGeneratorTranslator.ToConstGenerator(value));
        }

        private static PropertyId PartId(string conn, string part)
        {
            return PropertyDefs.UserProperty(conn, part).Push("transform");
        }
    }
}
