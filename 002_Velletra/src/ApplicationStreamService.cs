/*
 * Keeps a list of registered stream options and tracks which one is currently chosen for
 * application-mode video streaming. Registering an option returns a flag setting that reads true
 * while that option is the current one. Deregistering the current option, leaving the room, or
 * switching the local user's active video source to one whose name does not start with
 * "application" clears the choice. Start subscribes to session-state and local-user changes and
 * OnDestroy removes those handlers, so the subscriptions pair up across the component's life.
 */
using System;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.RtcCommon;
using UnityEngine;

public class ApplicationStreamService : MonoBehaviour
{
	public NotifyList<ApplicationStreamOption> StreamOptions { get; } = new NotifyList<ApplicationStreamOption>();
	/// <summary>
	/// Null means no option is selected; it is set by registration and SelectStreamByName and
	/// cleared by the handlers below.
	/// </summary>
	public ISetting<ApplicationStreamOption> CurrentApplicationStream { get; } = new Setting<ApplicationStreamOption>(null);

	public class ApplicationStreamOption
    {
        public readonly IReadonlySetting<string> Name;
        public readonly int Priority;
        public readonly string Id;
        public Camera StreamingFromCamera;

        public ApplicationStreamOption(string name, int priority, string id, Camera streamingFromCamera)
        {
            Name = new Setting<string>(name);
            Priority = priority;
            this.Id = id;
            StreamingFromCamera = streamingFromCamera;
        }

        public ApplicationStreamOption(IReadonlySetting<string> name, int priority, string id, Camera streamingFromCamera)
        {
            Name = name;
            Priority = priority;
            this.Id = id;
            StreamingFromCamera = streamingFromCamera;
        }
    }

    /// <summary>
    /// Auto-selects only when this is the first option and the local user's active source is
    /// already an application source. With two options registered, the second is never
    /// auto-selected. The returned setting is derived from CurrentApplicationStream by reference
    /// comparison, so it follows later selection changes.
    /// </summary>
    public IReadonlySetting<bool> RegisterApplicationStreamOption(ApplicationStreamOption aso)
    {
        StreamOptions.Add(aso);

        if (IsRtcInApplicationMode() && StreamOptions.Count == 1)
        {
            CurrentApplicationStream.Value = aso;
        }

        return new TranslatingSetting<ApplicationStreamOption, bool>(CurrentApplicationStream, (cur) => cur == aso);
    }

    public void DeregisterApplicationStreamOption(ApplicationStreamOption aso)
    {
        // Clearing before removal keeps CurrentApplicationStream from pointing at an option that
        // is no longer listed.
        if (CurrentApplicationStream.Value == aso)
        {
            CurrentApplicationStream.Value = null;
        }

        StreamOptions.Remove(aso);
    }

    public bool IsRtcInApplicationMode()
    {
		// Any missing link in the chain (no local user, no active source, no name) yields null,
		// which is not equal to true, so the result is false. The match is a case-insensitive
		// prefix, e.g. "Application-Main" matches.
		return Singletons.SessionController().LocalCommUser?.Value?.ActiveVideoSource?.Value?.Name?.ToLowerInvariant()?.StartsWith("application") == true;
	}

    public void SelectStreamByName(string extractedName)
    {
        // Matches on Id, not on the display name; with no match FirstOrDefault gives null, which
        // clears the selection.
        var option = StreamOptions.FirstOrDefault(so => so.Id == extractedName);
        CurrentApplicationStream.Value = option;
    }

    private SessionStateData ssd;

    private void Start()
    {
        ssd = Singletons.GlobalDataContainer().Get<SessionStateData>();

        ssd.SessionState.ChangedEvent += SessionStateOnChangedEvent;
        Singletons.SessionController().LocalCommUser.ChangedEvent += LocalCommUserOnChangedEvent;

        // Subscribes to the video source of the user already present at Start; with the same value
        // as old and new, it first unsubscribes and then subscribes, so the handler is not
        // attached twice.
        LocalCommUserOnChangedEvent(Singletons.SessionController().LocalCommUser.Value,
            Singletons.SessionController().LocalCommUser.Value);
    }

    private void SessionStateOnChangedEvent(SessionStateData.State newvalue, SessionStateData.State oldvalue)
    {
        // Any state other than InRoom drops the selection.
        if (newvalue != SessionStateData.State.InRoom)
        {
            CurrentApplicationStream.Value = null;
        }
    }

    private void OnDestroy()
    {
        CurrentApplicationStream.Value = null;

        ssd.SessionState.ChangedEvent -= SessionStateOnChangedEvent;
        Singletons.SessionController().LocalCommUser.ChangedEvent -= LocalCommUserOnChangedEvent;
        // Null as the new user only detaches the handler from the current user's video source.
        LocalCommUserOnChangedEvent(null, Singletons.SessionController().LocalCommUser.Value);
    }

    private void LocalCommUserOnChangedEvent(ISessionCommunicationLocalUser newvalue, ISessionCommunicationLocalUser oldvalue)
    {
        if (oldvalue != null)
        {
            oldvalue.ActiveVideoSource.ChangedEvent -= OnCurrentStreamSelectionChanged;
        }

        if (newvalue != null)
        {
            newvalue.ActiveVideoSource.ChangedEvent += OnCurrentStreamSelectionChanged;
        }
    }

    private void OnCurrentStreamSelectionChanged(RtcInputSource n, RtcInputSource o)
    {
        // Nullable result: it is null when the new source or its name is null.
        var isApplication = n?.Name?.ToLowerInvariant()?.StartsWith("application");

        // Only an explicit false clears the selection, so a null source leaves the current choice
        // in place.
        if (isApplication == false)
        {
            CurrentApplicationStream.Value = null;
        }
    }
}
