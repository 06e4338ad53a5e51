/*
 * Tracks room loading progress and shows it on a loading screen. RoomLoadingData counts tracked
 * loads and adds the LOD controller's object counts to them, giving a total, a remaining count and
 * a completion fraction. RoomLoadingScreen binds those to its texts and fill image, marks the room
 * loader canvas open while it exists, and destroys itself once tracked loads have started and
 * nothing remains.
 */
using Velletra.Base;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.UI;
using UnityEngine;
using UnityEngine.UI;
using Velletra.UI.Content;
using static Velletra.UI.Content.ScreenUi_Dialogs;
using System;
using Velletra.EngineConnector;

public class RoomLoadingData
{
    /// <summary>
    /// Holds only loads still in progress, keyed by id; its count feeds the remaining total.
    /// </summary>
    private NotifyDictionary<string, IProgressStatusView> loadingTasks = new();

    private ISetting<bool> trackedLoadsStarted = new Setting<bool>(false);
    public IReadonlySetting<bool> TrackedLoadsStarted => trackedLoadsStarted;

    /// <summary>
    /// Counts every non-null load passed to TrackLoad, finished or not, and feeds the overall
    /// total.
    /// </summary>
    private ISetting<int> trackedTasksCount = new Setting<int>(0);
    public IReadonlySetting<int> TotalTasksCount => totalTasksAggregate;
    private IReadonlySetting<int> totalTasksAggregate;

    private IReadonlySetting<int> totalRemainingAggregate;
    public IReadonlySetting<int> CurrTasksCount => totalRemainingAggregate;

    public IReadonlySetting<float> CompletionPercent { get; private set; } 

    public RoomLoadingData()
    {
        totalTasksAggregate = new MultiTranslatingSetting<int, int, int>(trackedTasksCount, Singletons.LODController().TotalObjectCount, (a, b) => a + b);
        totalRemainingAggregate = new MultiTranslatingSetting<int, int, int>(loadingTasks.CountSetting, Singletons.LODController().InitialObjectLoadsRemaining, (a, b) => a + b);
        // With 3 tracked loads (one already complete), a LOD total of 10 and 4 LOD loads
        // remaining, total is 13, remaining is 2 + 4 = 6, and the fraction is (13 - 6) / 13 ≈
        // 0.54. A total of 0 gives 0f / 0, which is NaN.
        CompletionPercent = new MultiTranslatingSetting<int, int, float>(totalRemainingAggregate, totalTasksAggregate, 
            (tasksStillInProgress, totalTasksCount) =>
                (float) (totalTasksCount - tasksStillInProgress) / totalTasksCount
            );
    }

    public void TrackLoad(string id, IProgressStatusView load)
    {
        if (load == null) return;

        // Raised before the completion check, so an already finished load counts toward the total
        // but never toward remaining work.
        trackedTasksCount.Value = trackedTasksCount.Value + 1;

        if (load.IsComplete) return;

        // A repeated id replaces the earlier entry here, while the tracked count still rises.
        loadingTasks[id] = load;

        // Declared as null first so the lambda can refer to itself and unsubscribe after its
        // single run.
        EventHandler onFinished = null;
        onFinished = (sender, args) =>
        {
            loadingTasks.Remove(id);
            load.TaskFinishedEvent -= onFinished;
        };

        load.TaskFinishedEvent += onFinished;
    }

    public void ClearAllLoads()
    {
        // The progress dialog is only closed on devices that have a screen.
        if (DeviceInfo.Info.HasScreen)
        {
            Dialogs.CloseDialogById("envProgress");
        }
            
        loadingTasks.Clear();

        trackedTasksCount.Value = 0;

        trackedLoadsStarted.Value = false;
    }

    public void HandleInitialLoadsStarted()
    {
        trackedLoadsStarted.Value = true;
    }
}

public class RoomLoadingScreen : MenuBindingsAttachment
{
    [SerializeField] private Image fillImage;
    
    void Awake()
    {
        // Marks the loader canvas as open; the ExecOnDestroy call at the end of Awake sets the
        // flag back to false.
        Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>().RoomLoaderCanvasOpen.Value = true;
        
        var roomLoadingData = Singletons.GlobalDataContainer().Get<RoomLoadingData>();
        
        // Once loads have started and the remaining count is zero, destruction is queued on the
        // main thread; a zero count before HandleInitialLoadsStarted does not close the screen.
        // The binding is disposed together with this component.
        DisposableDestructionHelpers.DisposeOnDestroy(new MultiTranslatingSetting<bool, int, bool>(
            roomLoadingData.TrackedLoadsStarted, roomLoadingData.CurrTasksCount,
            (started, remaining) => started && remaining == 0).Bind(complete =>
        {
            if (complete)
            {
                Debug.Log("Loading Complete");
                Singletons.Scheduler().ExecInMainThread(() =>
                {
                    Destroy(gameObject);
                });
            }
        }), this);

        floats["CompletionPercent"] = roomLoadingData.CompletionPercent;

        fillImage.gameObject.SetActive(false);
        fillImage.fillAmount = 0f;

        // When TrackedLoadsStarted notifies, the fill is reset to empty and the image is shown.
        DisposableDestructionHelpers.DisposeOnDestroy(roomLoadingData.TrackedLoadsStarted.Bind(() =>
        {
            fillImage.fillAmount = 0;
            fillImage.gameObject.SetActive(true);
            
        }), this);


        // NaN or infinite fractions, as from a zero total, show as "Loading 0%"; 0.538 shows as
        // "Loading 54%".
        strings["CompletionPercent"] =
            roomLoadingData.CompletionPercent.Translating(s =>
                $"Loading {(float.IsInfinity(s) || float.IsNaN(s) ? 0 : s) * 100:F0}%");

        // Math.Max keeps the completed count at zero or above when remaining exceeds the total.
        strings["CompletionMessage"] = new MultiTranslatingSetting<int, int, string>(
                    roomLoadingData.CurrTasksCount, roomLoadingData.TotalTasksCount,
                    (currTasks, totalTasks) => $"Completed {Math.Max(0, totalTasks - currTasks)} of {totalTasks} object loads...");

        var roomImage = new Setting<Texture>();
        textures["Thumbnail"] = roomImage;
        textures["Spinner"] = AssetsAccessor.GetLoadingSpinner();

        var roomData = Singletons.GlobalDataContainer().Get<CurrentNotifyRoomDataContainer>().CurrentNotifyRoom;

        strings["RoomName"] = roomData.Translating(r => r?.Name?.Value ?? "");

        // A thumbnail is requested only when a current room exists; otherwise nothing is bound to
        // the Thumbnail texture.
        if (roomData?.Value != null)
        {
            Singletons.Scheduler().ExecInMainThread(() =>
            {
               var newThumb = HelperFunctions.GetRoomThumbnailAsync(roomData.Value, true);
               HelperFunctions.GetRoomThumbnailAsync(
                   Singletons.GlobalDataContainer().Get<CurrentNotifyRoomDataContainer>().CurrentNotifyRoom.Value, false);
               
               roomImage.BindTo(newThumb);
            });
        }
        
        this.ExecOnDestroy(() =>
        {
            Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>().RoomLoaderCanvasOpen.Value = false;
        });
    }

    /// <summary>
    /// Destroying the object also triggers the ExecOnDestroy callback that clears
    /// RoomLoaderCanvasOpen.
    /// </summary>
    public void Hide()
    {
        GameObject.Destroy(gameObject);
    }
}
