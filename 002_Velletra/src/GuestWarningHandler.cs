/*
 * Times a guest's session and logs the guest out after a fixed period, showing warnings along the
 * way. The countdown restarts whenever the connected user changes or a room is joined, and it
 * starts only for a guest with an open connection. With the values below, warnings appear with
 * 3600, 600, 300 and 60 seconds left, and logout comes at 7200 seconds. Each warning opens an OK
 * dialog per display space and starts a per-second coroutine that reformats the message text.
 */
using System;
using System.Collections;
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;

public class GuestWarningHandler : MonoBehaviour
{
    /// <summary>
    /// Seconds, measured in real time. Each later value is the time left when a warning shows, so
    /// they must decrease.
    /// </summary>
    private float totalDelay = 7200;
    private float firstMessageDelay = 3600;
    private float secondMessageDelay = 600;
    private float thirdMessageDelay = 300;
    private float forthMessageDelay = 60;
    private Coroutine coroutine;
    private WaitForSecondsRealtime waitSecond = new(1);
    private Coroutine countdownCoroutine;
    
    private string message = "Your access will expire in {0}. After this session expires, please click a valid guest link to return. If a valid guest link is not available, ask the space owner to supply a new valid link.";
    private string buttonText = "OK";
    
    void Start()
    {
        Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.ChangedEvent += OnConnectedUserChanged;
        // The user connects before any room connection exists: a guest's countdown starts when
        // they join the room.
        Singletons.SessionSelectionController().JoinedRoom += state => OnConnectedUserChanged(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value, null);
    }
    private void OnConnectedUserChanged(INotifyDataUser newValue, INotifyDataUser oldValue)
    {
        // Any running timeline is stopped so a reconnect or rejoin starts again from the full
        // period.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        CancelCountdown();
        
        SessionController session = Singletons.SessionController();
        
        if (newValue != null && newValue.IsGuest && session.conn != null)
        {
            coroutine = StartCoroutine(WarningCountdown());
        }
    }

    private string _countdown;
    private string msgText;
    
    private IEnumerator TimerCountdown(float delay)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(delay);
        // The h:mm:ss format turns 3600 into "1:00:00" and 60 into "0:01:00".
        _countdown = string.Format(message, timeSpan.ToString(@"h\:mm\:ss"));
        msgText = _countdown;
        
        
        while (timeSpan.TotalSeconds > 0)
        {
            yield return waitSecond;
            timeSpan = timeSpan.Subtract(TimeSpan.FromSeconds(1));
            _countdown = string.Format(message, timeSpan.ToString(@"h\:mm\:ss"));
            msgText = _countdown;
        }
    }
    
    private IEnumerator WarningCountdown()
    {
        // 7200 - 3600 = 3600 seconds pass before the first warning.
        yield return new WaitForSecondsRealtime(totalDelay - firstMessageDelay);
        DisplayMessage(firstMessageDelay);
        yield return new WaitForSecondsRealtime(firstMessageDelay - secondMessageDelay);
        DisplayMessage(secondMessageDelay);
        yield return new WaitForSecondsRealtime(secondMessageDelay - thirdMessageDelay);
        DisplayMessage(thirdMessageDelay);
        yield return new WaitForSecondsRealtime(thirdMessageDelay - forthMessageDelay);
        DisplayMessage(forthMessageDelay);
        // The final 60 seconds run out, then the session ends.
        yield return new WaitForSecondsRealtime(forthMessageDelay);
        SessionActions.ExitAndLogout();
    }
    
    private void DisplayMessage(float delay)
    {
        CancelCountdown();
        // StartCoroutine runs TimerCountdown up to its first yield right away, so msgText already
        // holds this warning's text when the dialogs are built.
        countdownCoroutine = StartCoroutine(TimerCountdown(delay));
        
        foreach (IContextAccessor iContext in Singletons.GetOneContextForEachDisplaySpace())
        {
            // Closing the dialog stops the per-second text updates.
            DialogHelper.Create.OkMessage(iContext, "guestMsg", "Guest access", msgText ?? "", null, CancelCountdown, 5);
        }
    }
    
    private void CancelCountdown()
    {
        if (countdownCoroutine != null)
        {
            StopCoroutine(countdownCoroutine);
            countdownCoroutine = null;
        }
    }
}
