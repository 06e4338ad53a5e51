/*
 * Keeps CurrentNotifyRoom in step with the user's session id. Initialize subscribes to session id
 * changes and then applies the current id straight away. An empty id clears the room; any other id
 * awaits a room lookup from the notify rooms system, and an exception clears the room.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using System;
using Velletra.Comm.Comm.NotifyApi;

public class CurrentNotifyRoomDataContainer : IInitializedData
{
    public ISetting<INotifyDataRoom> CurrentNotifyRoom = new Setting<INotifyDataRoom>();
    
    public void Initialize()
    {
        UserSettings.Instance.SessionId.ChangedEvent += SessionIdOnChangedEvent;
        SessionIdOnChangedEvent(UserSettings.Instance.SessionId.Value, "");
    }

    private async void SessionIdOnChangedEvent(string newvalue, string oldvalue)
    {
        if (string.IsNullOrEmpty(newvalue))
        {
            CurrentNotifyRoom.Value = null;
            return;
        }

        try
        {
            var foundRoom = await Singletons.NotifyController().Notify.RoomsSystem.StartListeningSpecificAsync(newvalue);
            // The session id can change during the await, so a result is stored only if its id is
            // still current; a slower earlier lookup cannot overwrite a newer one.
            if (newvalue == UserSettings.Instance.SessionId.Value)
                CurrentNotifyRoom.Value = foundRoom;
        }
        catch (Exception)
        {
            CurrentNotifyRoom.Value = null;
        }
    }
}
