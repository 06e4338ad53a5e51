/*
 * Wraps a translation request pipeline. Requests pass straight through to it, and a listener on
 * its incomplete-task count opens a screen popup when work starts and closes it when work drains.
 * Shutdown detaches that listener.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.LiveRoomSystem.Systems;
using Velletra.UI.Content;
using Velletra.UI;

public class TranslationRequestor
{
    private TranslationRequestPipeline trp;

    public IReadonlySetting<int> RemainingRequests => trp.RemainingRequests;

    private ISetting<bool> msgDismissed = new Setting<bool>(false);

    public TranslationRequestor(TranslationRequestPipeline tp)
    {
        trp = tp;

        trp.TranslationPipeline.IncompleteTasks.ChangedEvent += IncompleteTasksOnChangedEvent;
    }

    /// <summary>
    /// Reacts only when the count crosses zero: 0 to 2 opens the popup, 2 to 3 does nothing, and 1
    /// to 0 closes it. The popup is skipped on devices without a screen or once msgDismissed is
    /// true, and msgDismissed is passed to the popup.
    /// </summary>
    private void IncompleteTasksOnChangedEvent(int newvalue, int oldvalue)
    {
        if (newvalue > 0 && oldvalue <= 0)
        {
            if (DeviceInfo.Info.HasScreen && !msgDismissed.Value)
                DialogHelper.CreateFor.Screen.PopupTranslating("translating", msgDismissed, RemainingRequests, CanvasContainers.ContainerEnum.TopLeft);
        }
        else if(newvalue == 0 && oldvalue > 0)
        {
            ScreenUi_Dialogs.Dialogs.CloseDialogById("translating");
        }
    }

    public void Shutdown()
    {
        trp.TranslationPipeline.IncompleteTasks.ChangedEvent -= IncompleteTasksOnChangedEvent;
        // After this, Request and RemainingRequests have no pipeline to use.
        trp = null;
    }

    public void Request(PropertyId forObjectId, string text, string toLanguage, ITranslationFinalizingOperation finalOp)
    {
        trp.Request(forObjectId, text, toLanguage, finalOp);
    }
}
