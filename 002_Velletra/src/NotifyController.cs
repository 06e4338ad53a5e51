/*
 * Owns the app's notify connection and ties it to the login session. The constructor creates the
 * connection, derives two settings (policies-and-roles loaded, translation language) and
 * subscribes to session-state changes. Logging in starts an initialization that waits for the
 * version check, then connects and listens to objects, policies and roles, and finally publishes
 * the connection to NotifyDataContainer. Logging out shuts the connection down and clears that
 * source. When a connected user has no spoken language, a default one is written over REST.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using ZalmeRio.Scripts.Misc;

using Velletra;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;

using UnityEngine;

using Exception = System.Exception;

public class NotifyController
{
    public INotifyCommunicationData Notify => notify;

    private SessionStateData stateData;
    private readonly INotifyCommunication notify;
    private Task pendingInitialize;

    public Velletra.Comm.LivePolicyEvaluator PolicyEvaluator;

    /// <summary>
    /// Static and read at construction, so a replacement factory must be set before a
    /// NotifyController is created.
    /// </summary>
    public static Func<INotifyWebsocketRaw> WebSocketFactory = () => new NotifyWebsocket(Singletons.Scheduler().BaseScheduler);

    public IReadonlySetting<bool> NotifyPoliciesAndRolesFullyLoaded { get; }
    public IReadonlySetting<string> TranslationLanguage { get; private set; }

    public NotifyController()
    {
        notify = new NotifyCommunication(WebSocketFactory, Singletons.Scheduler().BaseScheduler);
        PolicyEvaluator = new(notify.PoliciesSystem.AllPolicies, notify.PoliciesSystem.IsActive);

        // True only when both the roles and the policies full requests report complete.
        NotifyPoliciesAndRolesFullyLoaded = new MultiTranslatingSetting<bool, bool, bool>(notify.RolesSystem.RequestAllIsComplete,
            notify.PoliciesSystem.RequestAllIsComplete, (a, b) => a && b);

        stateData = Singletons.GlobalDataContainer().Get<SessionStateData>();

        stateData.SessionState.ChangedEvent += SessionStateOnChangedEvent;
        // Runs the handler once for the current state, with LoggedOut as the assumed previous
        // state, so a session that is already logging in starts initialization.
        SessionStateOnChangedEvent(stateData.SessionState.Value, SessionStateData.State.LoggedOut);

        
        // Rebuilt per connected user; a null user passes null metadata into the dictionary
        // setting.
        TranslationLanguage = notify.UsersSystem.ConnectedUser.SubSettingReadonly(u => new NotifyDictionaryValueSetting<string, string>(u?.UserMetadata, TranscriptionHelper.TranslatedKey));
        
        
        

        notify.ServerConnectionStatus.ChangedEvent += (newValue, oldValue) =>
        {
            if (newValue == ConnectionStatusEnum.Connected)
            {
                // Runs on every transition to Connected, so user listening restarts after each
                // reconnect.
                notify.UsersSystem.StartListening(() => { }, err => { });
            }
        };


        new MultiTranslatingSetting<string, string, string>(UserSettings.Instance.ServerCustomerSubdomain, UserSettings.Instance.ServerHostname, (custSub, serv) => RestApiEndpoint.ToUserDomainString(custSub, serv) ?? "noserver");



        notify.UsersSystem.ConnectedUser.Bind(cu =>
        {
            if (cu is null) return;

            // Missing metadata, a missing key and an empty string all count as unset.
            if (cu.UserMetadata == null || !cu.UserMetadata.ContainsKey(TranscriptionHelper.SpokenKey) || cu.UserMetadata[TranscriptionHelper.SpokenKey] == "")
            {
                DebugOutput.Info($"User's spoken language is unset: Setting to: '{Velletra.Comm.Languages.LocalOrderedTranscriptionLanguages.FirstOrDefault()?.code}'");

                // The REST update runs on the thread pool so the setting callback doesn't wait on
                // the request.
                Task.Run(async () =>
                {
                    try
                    {
                        await RestCommunicationHelpers.UpdateUserMetaData(TranscriptionHelper.SpokenKey, Velletra.Comm.Languages.LocalOrderedTranscriptionLanguages.FirstOrDefault()?.code);
                    }
                    catch (Exception e)
                    {
                        // InvalidToken errors are dropped silently; any other failure is logged.
                        if (e is not ErrorInfo err || err.code != "InvalidToken")
                        {
                            DebugOutput.Info($"  Failed to assign user's spoken language metadata: {e}");
                        }
                    }
                });
            }
        });
    }

    private void SessionStateOnChangedEvent(SessionStateData.State newvalue, SessionStateData.State oldvalue)
    {
        // Shutdown is skipped when the connection is already Disconnected.
        if (newvalue == SessionStateData.State.LoggedOut && notify.ServerConnectionStatus.Value != ConnectionStatusEnum.Disconnected)
        {
            notify?.Shutdown();

            Singletons.GlobalDataContainer().Get<NotifyDataContainer>().UpdateNotifySource(null);
        }
        else if (newvalue is SessionStateData.State.LoggingIn or SessionStateData.State.LoggedIn)
        {
            // Starts only from Disconnected and with no start pending, so a LoggingIn then LoggedIn
            // pair doesn't initialize twice.
            if (notify.ServerConnectionStatus.Value == ConnectionStatusEnum.Disconnected && (pendingInitialize == null || pendingInitialize.IsCompleted))
            {
                pendingInitialize = DoInitializeNotifyIfValidVersion();
            }
        }
    }

    private async Task DoInitializeNotifyIfValidVersion()
    {
        SessionStateData ssd = Singletons.GlobalDataContainer().Get<SessionStateData>();

        await ssd.VersionNumberFetched.AwaitPredicate(fetched => fetched);
        
        // Rechecked after the wait, because the user may have logged out while the version number
        // was being fetched.
        if (ssd.SessionState.Value is not (SessionStateData.State.LoggedIn or SessionStateData.State.LoggingIn))
        {
            return;
        }

        if (ssd.InvalidVersionNumber.Value)
        {
            return;
        }
        
        notify.Initialize(UserSettings.Instance.ApiEndpoint);

        notify.ObjectsSystem.StartListeningAll(null, err => { DebugOutput.Error(err.ToString()); });
        notify.PoliciesSystem.StartListeningAll(null, err => { DebugOutput.Error(err.ToString()); });
        notify.RolesSystem.StartListeningAll(null, err => { DebugOutput.Error(err.ToString()); });

        // Published only after the three listeners are started, so consumers receive a connection
        // that is already listening.
        Singletons.GlobalDataContainer().Get<NotifyDataContainer>().UpdateNotifySource(notify);
    }

    private void OnApplicationQuit()
    {
        Shutdown();
    }

    public void Shutdown()
    {
        notify?.Shutdown();
    }
}
