/*
 * Mirrors the session's local and remote users into AllUsers as SessionUserWrapper objects, with
 * the local one also held in LocalUser. Initialize subscribes to the session's user and connection
 * events, then replays the current local user and the connected users so that existing state is
 * picked up. Users are matched by ConnectionId. A user who enters again replaces the old wrapper,
 * and every removed wrapper is shut down. Losing the local user, failed reconnect retries and
 * Shutdown all clear the whole list.
 */
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using UnityEngine;

namespace Assets.Scripts
{
    public class ConnectedUsersController
    {
        public NotifyList<SessionUserWrapper> AllUsers { get; private set; } = new NotifyList<SessionUserWrapper>();
        public Setting<SessionUserWrapper> LocalUser { get; private set; } = new Setting<SessionUserWrapper>();

        private ISessionCommunication sessionCommunication;
        /// <summary>
        /// Set after a RetriesFailed clear and reset on Connected, so repeated failure notices
        /// clear the users only once per loss of connection.
        /// </summary>
        private bool hasCleared;
        
        public void Initialize(ISessionCommunication sc)
        {
            sessionCommunication = sc;
            
            sessionCommunication.LocalCommUser.ChangedEvent += LocalUserChanged;

            sessionCommunication.ConnectedUsers.ItemAddedEvent += RecvUserEnter;
            sessionCommunication.ConnectedUsers.ItemRemovingEvent += RecvUserExit;
            
            sessionCommunication.ServerConnectionStatus.ChangedEvent += ServerConnectionStatusOnChangedEvent;
            // Passing null as the old value makes an already-present local user count as entering.
            LocalUserChanged(sessionCommunication.LocalCommUser.Value, null);

            for (int i = 0; i < sessionCommunication.ConnectedUsers.Count; ++i)
                RecvUserEnter(sessionCommunication.ConnectedUsers, sessionCommunication.ConnectedUsers[i], i);
            
            ObjectPickupLocker.Setup();
        }

        private void ServerConnectionStatusOnChangedEvent(ConnectionStatusEnum newValue, ConnectionStatusEnum oldValue)
        {
            switch (newValue)
            {
                case ConnectionStatusEnum.Connected:
                    hasCleared = false;
                    break;
                case ConnectionStatusEnum.RetriesFailed:
                    if (!hasCleared)
                        RemoveAllUsers();
                    hasCleared = true;
                    break;
            }
        }
        
        private void LocalUserChanged(ISessionCommunicationLocalUser newValue, ISessionCommunicationLocalUser oldValue)
        {
            // Only the change from null to a user and from a user to null act. A swap from one
            // non-null local user to another does nothing here.
            if (oldValue == null && newValue != null)
                RecvLocalUserEnter();
            if (oldValue != null && newValue == null)
                RecvLocalUserExit();
        }

        public void Shutdown()
        {
            // Shutdown uses the session passed to Initialize, so Initialize must have run first.
            sessionCommunication.LocalCommUser.ChangedEvent -= LocalUserChanged;
            sessionCommunication.ConnectedUsers.ItemAddedEvent -= RecvUserEnter;
            sessionCommunication.ConnectedUsers.ItemRemovingEvent -= RecvUserExit;
            sessionCommunication.ServerConnectionStatus.ChangedEvent -= ServerConnectionStatusOnChangedEvent;
            ObjectPickupLocker.Shutdown();
            
            RemoveAllUsers();
        }
        
        private void RecvLocalUserEnter()
        {
            // A leftover local wrapper is removed and shut down before the new one is built, so
            // AllUsers never holds two local wrappers.
            if (LocalUser.Value != null)
            {
                AllUsers.Remove(LocalUser.Value);
                LocalUser.Value.Shutdown();
            }

            var luser = sessionCommunication.LocalCommUser;
            
            SessionUserWrapper lcuw = new SessionUserWrapper(luser.Value);
            lcuw.Initialize();
            
            // The callback returns true only once a non-null co-presence value has arrived and the
            // visualizer is set up. It returns false for null values.
            lcuw.User.LatestCoPresence.BindUntilTrue(cp => //we don't need the dynamic state, just the inactive point.
            {
                if (cp != null)
                {
                    //nobody else will set up our own coPresence. Do it ourself
                    lcuw.SetupCoPresenceVisualizer();
                    return true;
                }
                return false;
            });
            
            LocalUser.Value = lcuw;
            AllUsers.Add(lcuw);
            
        }

        private void RecvLocalUserExit()
        {
            // Losing the local user clears the remote users as well, not only the local one.
            RemoveAllUsers();
        }
        
        private void RecvUserEnter(IReadonlyNotifyList<ISessionCommunicationRemoteUser> list, ISessionCommunicationRemoteUser user, int index)
        {
            // A user who enters again with a known ConnectionId replaces the old wrapper, which is
            // shut down, so each ConnectionId has one entry.
            var existing = AllUsers.FirstOrDefault(u => u.User.ConnectionId == user.ConnectionId);
            if (existing != null)
            {
                AllUsers.Remove(existing);
                existing.Shutdown();
            }
            
            SessionUserWrapper rcuw = new SessionUserWrapper(user);
            rcuw.Initialize();

            AllUsers.Add(rcuw);
            
            rcuw.User.LatestCoPresence.BindUntilTrue(cp => //we don't need the dynamic state, just the inactive point.
            {
                if (cp != null)
                {
                    rcuw.SetupCoPresenceVisualizer();
                    return true;
                }
                return false;
            });
        }
        
        private void RecvUserExit(IReadonlyNotifyList<ISessionCommunicationRemoteUser> list, ISessionCommunicationRemoteUser user, int index)
        { 
            var existing = AllUsers.FirstOrDefault(u => u.User.ConnectionId == user.ConnectionId);
            if (existing != null)
            {
                AllUsers.Remove(existing);
                existing.Shutdown();
            }
        }

        private void RemoveAllUsers()
        {
            if (LocalUser.Value != null)
            {
                AllUsers.Remove(LocalUser.Value);
                LocalUser.Value.Shutdown();

                LocalUser.Value = null;
            }

            // Iterates over a copy, because AllUsers is changed inside the loop.
            foreach (var cu in AllUsers.ToList())
            {
                AllUsers.Remove(cu);
                cu.Shutdown();
            }
        }

        public SessionUserWrapper FindUserByConnectionId(string connectionId)
        {
            // Returns the first match, or null when no user has that id.
            return AllUsers.FirstOrDefault(u => u.User.ConnectionId == connectionId);
        }

        public SessionUserWrapper FindUserBuUserId(string userId)
        {
            return AllUsers.FirstOrDefault(u => u.User.Id == userId);
        }
        public IReadonlySetting<SessionUserWrapper> FindUserByUserIdDynamic(string userId)
        {
            // Matches on User.User.Id, unlike the lookup above. It returns the setting built by
            // GetFirstSetting instead of a single lookup result.
            return AllUsers.GetFirstSetting(su => su.User.User.Id == userId);
        }
    }
}
