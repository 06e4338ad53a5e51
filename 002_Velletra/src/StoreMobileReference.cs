using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.UI.Content;
using ZalmeRio.Scripts.Misc;
using UnityEngine;

/// <summary>
/// Glue for the phone and tablet UI: the room the user joined, the selected object's name, the
/// room load count, the in-progress placeholders, the mobile canvas event system, and a
/// confirmation before content too large for the device is loaded.
/// </summary>
public class StoreMobileReference : MonoBehaviour
{
    /// <summary>
    /// The event system of the mobile canvas, switched off while a full-screen mobile menu has its
    /// own input.
    /// </summary>
    public GameObject CavEventSystem;

    public static ListableRoomData room;
    public static string _selectedObjName = string.Empty;
    public static int TotalObjectsToCalculate { get; private set; }
    public static readonly List<Renderer> InProgressDisplays = new List<Renderer>();

    private static StoreMobileReference instance;

    private void Awake()
    {
        instance = this;
    }

    public void StoreMyRoom(ListableRoomData joinedRoom)
    {
        room = joinedRoom;
    }

    public string GetRoomName() => room?.RoomName?.Value ?? string.Empty;

    /// <summary>
    /// Renames the stored room on the server; the name setting follows once the server confirms.
    /// </summary>
    public void UpdateRoomName(string newName)
    {
        if (room == null || string.IsNullOrWhiteSpace(newName) || newName == room.RoomName.Value)
            return;
        _ = RenameRoom(room.RoomId, newName);
    }

    private static async Task RenameRoom(string roomId, string newName)
    {
        try
        {
            await RestCommunicationHelpers.UpdateRoomMetadata(roomId, new RestRoomCommunication.CreateRoomRequest { name = newName });
        }
        catch (Exception e)
        {
            Debug.LogError($"Failed to update room name: {e}");
        }
    }

    public static void TurnOnCavEventSystem() => SetCavEventSystem(true);

    public static void TurnOffCavEventSystem() => SetCavEventSystem(false);

    private static void SetCavEventSystem(bool active)
    {
        if (instance != null && instance.CavEventSystem != null)
            instance.CavEventSystem.SetActive(active);
    }

    public static void GetTotalObjectsToCalculate(int count)
    {
        TotalObjectsToCalculate = count;
    }

    public static void GetSelectedObject(PropertyId selectedId)
    {
        _selectedObjName = selectedId?.ToString() ?? string.Empty;
    }

    /// <summary>The selection as its GameObject, stored by the object's name.</summary>
    public static void GetSelectedObject(GameObject selected)
    {
        _selectedObjName = selected != null ? selected.name : string.Empty;
    }

    public static void AddInProgressDisplay(Renderer display)
    {
        InProgressDisplays.RemoveAll(r => r == null);
        if (display != null && !InProgressDisplays.Contains(display))
            InProgressDisplays.Add(display);
    }

    /// <summary>
    /// Loads at once when the content fits the device's warning threshold; otherwise asks first
    /// and loads when the user confirms.
    /// </summary>
    public static void CheckIfCanBeLoaded(long length, string contentName, Func<Task> load)
    {
        if (length <= DeviceInfo.Info.LoDWarningThreshold)
        {
            _ = load();
            return;
        }

        var context = Singletons.GetOneContextForEachDisplaySpace().FirstOrDefault();
        if (context == null)
            return;
        DialogHelper.Create.OkMessage(context, "largeContent", "Large Content",
            $"'{contentName}' is {length / (1024 * 1024)} MB, which may be too large for this device.",
            "Load Anyway", () => _ = load());
    }
}
