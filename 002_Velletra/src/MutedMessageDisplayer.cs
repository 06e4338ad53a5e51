/*
 * Decides when to show a muted-microphone alert and what it says. It follows the session's local
 * comm user and hooks that user's RTC muted flag and transmitting volume. Speaking while muted
 * with the remote-mute user setting on, or being muted by another user, raises the alert until it
 * is dismissed; unmuting clears every flag. ShowingMutedAlert and MutedAlertMessage are derived
 * settings built in Start, so they are null before Start runs.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.EngineConnector;
using UnityEngine;

public class MutedMessageDisplayer : MonoBehaviour
{
    public IReadonlySetting<bool> ShowingMutedAlert;
    public IReadonlySetting<string> MutedAlertMessage;

    private ISetting<bool> spokeWithinLastTime = new Setting<bool>();
    private ISetting<bool> messageDismissed = new Setting<bool>();
    private ISetting<bool> mutedByUserWithinTimeout = new Setting<bool>();

    private string mutedByUserName = "";

    public void DismissMutedAlert()
    {
        messageDismissed.Value = true;
        mutedByUserWithinTimeout.Value = false;
    }

    public void AlertMutedByUser(string userName)
    {
        // The name is stored before the flag flips, so the message translation, which reads this
        // field, picks up the new name.
        mutedByUserName = userName;
        mutedByUserWithinTimeout.Value = true;
    }

    private void Start()
    {
        MutedAlertMessage = mutedByUserWithinTimeout.Translating(mutedByUser => mutedByUser ? $"You were muted by {mutedByUserName}" : "You are currently muted.");
        ShowingMutedAlert = spokeWithinLastTime.OrSetting(mutedByUserWithinTimeout).AndSetting(messageDismissed.Inverse());
        
        Singletons.SessionController().LocalCommUser.ChangedEvent += OnRecievedLocalUser;
        // Called once with the current user so that a user present before Start is hooked; later
        // changes pass the previous user so it can be unsubscribed.
        OnRecievedLocalUser(Singletons.SessionController().LocalCommUser.Value);
    }

    private void OnDestroy()
    {
        Singletons.SessionController().LocalCommUser.ChangedEvent -= OnRecievedLocalUser;
    }

    //NOTE: we're handling this incorrectly (we want to be listening for a "spoke" event on the local user in RTC (but we don't currently
    //propogate send events)
    private void OnRecievedLocalUser(ISessionCommunicationLocalUser localUser, ISessionCommunicationLocalUser oldUser = null)
    {
        if (oldUser != null)
        {
            oldUser.Rtc.Muted.ChangedEvent -= LocalUserMutedChanged;
            oldUser.Rtc.CurrentTransmittingVolume.ChangedEvent -= LocalUserVolumeChanged;
        }

        if (localUser != null)
        {
            localUser.Rtc.Muted.ChangedEvent += LocalUserMutedChanged;
            localUser.Rtc.CurrentTransmittingVolume.ChangedEvent += LocalUserVolumeChanged;

            LocalUserMutedChanged(localUser.Rtc.Muted.Value);
            LocalUserVolumeChanged(localUser.Rtc.CurrentTransmittingVolume.Value);
        }
        else
        {
            // With no local user, calling the handlers with false and 0 resets all alert flags.
            LocalUserMutedChanged(false);
            LocalUserVolumeChanged(0f);
        }
    }

    private void LocalUserMutedChanged(bool newValue, bool oldValue = false)
    {
        if (!newValue)
        {
            messageDismissed.Value = false;
            spokeWithinLastTime.Value = false;
            mutedByUserWithinTimeout.Value = false;
        }
    }

    private void LocalUserVolumeChanged(float newValue, float oldValue = 0f)
    {
        var muted = Singletons.SessionController().LocalCommUser.Value?.Rtc?.Muted?.Value ?? false;
        //ACtive if we are muted, we are meant to be muted, the message isnt dismissed
        if (!messageDismissed.Value && muted && UserSettings.Instance.RemotelyMutedSetting.Value && newValue > 0.01f)
        {
            // Stays true until unmuting clears it; the 0.01 threshold ignores near-silent input.
            spokeWithinLastTime.Value = true;
        }
    }
}
