/*
 * Holds the desired board and camera stream selections and wires them into whichever local session
 * user is current, re-attaching when that user changes. A UI helper derives per-stream selected
 * flags from the same board setting. That helper reads DesiredStreamStateData from the global data
 * container, so it must be registered there first.
 */
using System;
using XRHandler;
using UnityEngine;
using TMPro;

public class DesiredStreamStateData : IDisposable
{
    public Velletra.Base.Settings.ISetting<Velletra.RtcCommon.RtcInputSource> DesiredBoardStream = new Velletra.Base.Settings.Setting<Velletra.RtcCommon.RtcInputSource>();

    /// <summary>
    /// The camera selection is stored in user settings as a string and translated into an
    /// RtcInputSource through FromJson.
    /// </summary>
    private Velletra.Base.Settings.TranslatingSetting<string, Velletra.RtcCommon.RtcInputSource> desiredCameraStream = new(Velletra.EngineConnector.UserSettings.Instance.VideoCameraInputDeviceSelection, Velletra.RtcCommon.RtcInputSource.FromJson);

    public DesiredStreamStateData()
    {
        var lcu = Singletons.SessionController().LocalCommUser;
        lcu.ChangedEvent += HandleReceiveLocalUser;
        // Called once by hand with no old user, so the user present at construction is set up
        // straight away.
        HandleReceiveLocalUser(lcu.Value, null);
    }

    public void Dispose()
    {
        if (Singletons.SessionController().LocalCommUser.Value is Velletra.Comm.Comm.LiveApi.SessionCommunicationLocalUser scl)
            scl.StreamStoppedExternallyEvent -= HandleStreamStoppedExternallyEvent;

        Singletons.SessionController().LocalCommUser.ChangedEvent -= HandleReceiveLocalUser;
    }

    private void HandleReceiveLocalUser(
        Velletra.Comm.Comm.LiveApi.ISessionCommunicationLocalUser localUser,
        Velletra.Comm.Comm.LiveApi.ISessionCommunicationLocalUser oldLocalUser)
    {
        //Swap over stream stopped event and then prep again
        if (oldLocalUser != null)
            (oldLocalUser as Velletra.Comm.Comm.LiveApi.SessionCommunicationLocalUser).StreamStoppedExternallyEvent -= HandleStreamStoppedExternallyEvent;

        if (localUser != null)
        {
            (localUser as Velletra.Comm.Comm.LiveApi.SessionCommunicationLocalUser).StreamStoppedExternallyEvent += HandleStreamStoppedExternallyEvent;

            localUser.SetupVideoSources(DesiredBoardStream, desiredCameraStream);
        }
    }


    private void HandleStreamStoppedExternallyEvent()
    {
        // A stream stopped externally clears the desired board stream, so selection flags built on
        // it turn false.
        DesiredBoardStream.Value = null;
    }
}

public class LocalUiStreamStateData : IDisposable
{
    public Velletra.Base.Settings.IReadonlySetting<bool> PresentationStreamSelectedSetting(Velletra.RtcCommon.RtcInputSource stream)
    {
        // True only while the desired board stream equals the given stream; a null current stream
        // yields false.
        return
            new Velletra.Base.Settings.TranslatingSetting<Velletra.RtcCommon.RtcInputSource, bool>(
                Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream,
                currStream => currStream?.Equals(stream) ?? false);
    }
    public void Dispose()
    {
    }
}
