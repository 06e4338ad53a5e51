/*
 * Replays a recorded co-presence file through a mock user for debugging, gated by
 * SHOW_RECORDED_COPRESENCE, which starts false. Start loads copresencePlayback.json from the
 * content path. Once a session connection exists, Update builds a mock user and an AvatarDisplay
 * one time. It then feeds the recorded entries to that user at their recorded spacing.
 */
using System;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Content;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveApi;
using System.IO;
using Assets.Scripts;
using Velletra.Base;
using Velletra.Base.Settings;
using UnityEngine;

public class CoPresenceDebugDisplayer : MonoBehaviour
{

    CoPresenceRecord record;
    SessionUserWrapper wrapper;
    bool sentApperance;
    int entryNumber = 0;

    DateTime lastSavedTimeStamp = new DateTime();
    double lastTime = 0;

    bool SHOW_RECORDED_COPRESENCE = false;
    bool recordFound = false;
    void Start()
    {
        if (SHOW_RECORDED_COPRESENCE)
        {
            var recordPath = Path.Combine(CollabPaths.ContentPath, "copresencePlayback.json");
            record = CoPresenceRecordSerializer.LoadFromFile(recordPath);

            // A null record makes Update log a reminder every frame instead of playing.
            recordFound = record != null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!SHOW_RECORDED_COPRESENCE)
            return;

        if (!recordFound)
        {
            Debug.Log("Missing copresencePlayback.json, make sure you've renamed recorded file to that!");
            return;
        }

        // The mock user is created only once a connection exists, and sentApperance limits this to
        // a single creation.
        if (!sentApperance && Singletons.SessionController().GetConn() != null)
        {
            var tmpUser = new UserProfileInfo() { AvatarData = new UserAvatarData(), ScreenName = "tmp" };
            var mock = new SessionUser("tmp", "notaconnectionid", tmpUser);
            var u = new MockSessionCommunicationUser();
            u.User.SetUserProfileInfo(mock.UserData.Value);
            wrapper = new SessionUserWrapper(u);

            var display = new GameObject(mock.UserData.Value.GetVisibleName()).AddComponent<AvatarDisplay>();
            // Uses the receiving volume for a remote user, otherwise the transmitting volume for a
            // local one, or null.
            var volume = (wrapper.User as ISessionCommunicationRemoteUser)?.Rtc?.CurrentReceivingVolume ?? (wrapper.User as ISessionCommunicationLocalUser)?.Rtc?.CurrentTransmittingVolume;
            display.Setup(wrapper, wrapper.User.LatestCoPresence, wrapper.User.User.UserData.Translating(ud => ud.AvatarSelection), wrapper.User.User.UserData.Translating(ud => ud.GetVisibleName()), wrapper.User.User.UserData.Translating(ud => ud.UserLocation), volume);

            
            sentApperance = true;
        }

        if (sentApperance && entryNumber < record.Entries.Count)
        {
            // The first entry plays at once because lastSavedTimeStamp still holds its default.
            // Each later entry waits its recorded gap: with entries 2 s apart and the last one
            // played at Time.time 10, the next plays once Time.time passes 12.
            if (lastSavedTimeStamp == new DateTime() || record.Entries[entryNumber].timeStamp.Subtract(lastSavedTimeStamp).TotalSeconds + lastTime < Time.time)
            {
                // The visualizer is set up lazily, before the first entry is pushed.
                if(wrapper.display == null)
                {
                    wrapper.SetupCoPresenceVisualizer();
                }

                (wrapper.User as MockSessionCommunicationUser).UpdateCopresence(CoPresenceLive.FromPb(record.Entries[entryNumber].data));
                lastSavedTimeStamp = record.Entries[entryNumber].timeStamp;
                lastTime = Time.time;
                entryNumber++;
            }
        }
    }
}
