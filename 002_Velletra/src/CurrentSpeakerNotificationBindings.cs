/*
 * Publishes the current speaker to menu bindings: a presence flag, a "Speaking: " label and three
 * volume icon names passed to Gifify with a 0.2 interval.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.UI;
using UnityEngine;

public class CurrentSpeakerNotificationBindings : MenuBindingsAttachment
{
    private void Awake()
    {
        var currUser = MenuBindingHelpers.CurrentlyTalkingUser;
        
        bools["HasTalkingUser"] = currUser.Translating(user => user != null);
        // A null link anywhere in the user chain leaves just "Speaking: ".
        strings["CurrentTalkingUser"] = currUser.Translating(user => user == null ? "" : "Speaking: " + user.User?.User?.UserData?.Value?.GetVisibleName());
        textures["CurrentTalkingUserVolume"] = MenuBindingHelpers.Gifify(0.2f,
            "icn_volume0",
            "icn_volume1",
            "icn_volume2");
    }
}
