/*
 * Looks up dialog prefabs by name in the UI prefab lookup and shows them, pairing each with a
 * caller-chosen id and usually a callback. The callback gets the instantiated GameObject and calls
 * Setup on the dialog's component with the method's captured arguments, so all per-dialog data
 * travels through that closure. CreateFor.Screen adds to the screen dialog list with an explicit
 * canvas container, and CreateFor.Spatial adds to the spatial list or to the context's placer.
 * Most Create methods go through the IDialogPlacer the context supplies, and some branch on
 * whether the context is desktop.
 */
using System;
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using UnityEngine;

namespace Velletra.UI.Content
{
    public static class DialogHelper
    {
        /// <summary>
        /// Closing needs only the id a Create method was given; it acts on whichever dialog list
        /// the context's placer wraps.
        /// </summary>
        public static class Close
        {
            public static void CloseById(IContextAccessor context, string id)
            {
                // Removal goes through the placer, not a fixed list, so a dialog added straight to
                // the screen list is found here only when the context holds the screen placer.
                context.Get<IDialogPlacer>().RemoveDialogById(id);
            }
        }

        public static class CreateFor
        {
            /// <summary>
            /// Every method here calls ScreenUi_Dialogs.Dialogs directly, ignoring the context, so
            /// these dialogs land on the screen list even where the context would place dialogs
            /// spatially.
            /// </summary>
            public static class Screen
            {
                /// <summary>
                /// The search dialog receives onConfirm, which takes a string, and is shown
                /// centered without a scrim.
                /// </summary>
                public static void PropertiesNavEditor(string id, Action<string> onConfirm)
                {
                    // The final argument is the scrim flag, the slot DialogPlacerScreen fills with
                    // useScrim, so false here leaves the UI behind the dialog uncovered.
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Property Path Search"),
                        id, go => { go.GetComponent<DialogPropertyPathSearch>().Setup(onConfirm); },
                        CanvasContainers.ContainerEnum.MiddleCenter,
                        false);
                }

                /// <summary>
                /// Same prefab and Setup signature as Spatial.Failure, so one dialog component
                /// serves both hosts.
                /// </summary>
                public static void Failure(string id, string title, string message, string buttonText,
                    Action onConfirm)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Failure"),
                        id,
                        go => { go.GetComponent<DialogFailure>().Setup(title, message, buttonText, onConfirm); },
                        CanvasContainers.ContainerEnum.MiddleCenter,
                        false);
                }

                /// <summary>
                /// Passes a timeout of 0, the same value the Create overloads use by default; only
                /// the container can be changed, through layout.
                /// </summary>
                public static void OkMessage(string id, string title, string message,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.MiddleCenter)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Ok Message"),
                        id,
                        go => { go.GetComponent<DialogOkMessage>().Setup(title, message, 0); },
                        layout,
                        false);
                }

                /// <summary>
                /// The dialog receives the settings themselves rather than their current values, so
                /// its bindings can follow mode and percent as they change while it stays open.
                /// </summary>
                public static void EnvironmentLoadProgress(string id, IReadonlySetting<string> mode,
                    IReadonlySetting<float> percent,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopLeft)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Environment Loading Progress Display"),
                        id,
                        go => { go.GetComponent<ProgressDisplayBindingsNew>().Setup(mode, percent); },
                        layout,
                        false);
                }

                /// <summary>
                /// msgDismissed is a writable setting, so the dialog can write dismissal back to
                /// the caller, while remainingCount is only read.
                /// </summary>
                public static void PopupTranslating(string id, ISetting<bool> msgDismissed,
                    IReadonlySetting<int> remainingCount,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopLeft)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Translating"),
                        id,
                        go => { go.GetComponent<DialogTranslating>().Setup(msgDismissed, remainingCount); },
                        layout,
                        false);
                }

                /// <summary>
                /// The calibration dialog receives the whole context accessor and resolves what it
                /// needs itself; by default it sits top left.
                /// </summary>
                public static void AutomaticFloorCalibration(IContextAccessor context, string id,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopLeft)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(Singletons.UiPrefabLookup()
                            .GetUiPrefabByName("Dialog Calibrate AR Automatically"),
                        id,
                        go => { go.GetComponent<DialogAutomaticallyCalibrateFloor>().Setup(context); },
                        layout,
                        false);
                }

                public static void ManualFloorCalibration(IContextAccessor context, string id,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopLeft)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Calibrate AR Manually"),
                        id,
                        go => { go.GetComponent<DialogManuallyCalibrateFloor>().Setup(context); },
                        layout,
                        false);
                }

                /// <summary>
                /// No setup callback is passed, so the prefab is shown exactly as built, at top
                /// center by default.
                /// </summary>
                public static void ReturnToAr(string id,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopCenter)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Return To Ar"),
                        id,
                        null,
                        layout,
                        false);
                }

                /// <summary>
                /// GetComponentInChildren also searches below the prefab root; if no
                /// ObjectSelectionViewBindings exists anywhere in the prefab it returns null and
                /// the Setup call throws.
                /// </summary>
                public static void ObjectSelectionView(string id, ISelection sel,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopLeft)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Object Selection View"),
                        id,
                        go => { go.GetComponentInChildren<ObjectSelectionViewBindings>().Setup(sel); },
                        layout,
                        false);
                }

                /// <summary>
                /// Four live settings go to the bindings, so the display can track state, reconnect
                /// count, pending operations and seconds left without being reopened.
                /// </summary>
                public static void ReconnectionDisplay(string id,
                    IReadonlySetting<ReconnectionHandler.ReconnectState> reconnectionState,
                    IReadonlySetting<int> numOfReconnects,
                    IReadonlySetting<int> pendingOps,
                    IReadonlySetting<int> secondsToReconnect,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopCenter)
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Reconnection Display"),
                        id,
                        go => go.GetComponentInChildren<DialogReconnectionDisplayBindings>().Setup(reconnectionState,
                            numOfReconnects, pendingOps, secondsToReconnect),
                        layout,
                        false);
                }

                /// <summary>
                /// The only Screen method that passes true for the scrim flag, so the rest of the
                /// UI is covered while the cancel or discard choice is pending.
                /// </summary>
                public static void DiscardUnsavedChanges(string id, Action cancel, Action discard,
                    string title = "Discard unsaved changes?", string message = "")
                {
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Discard Unsaved Changes"),
                        id,
                        go => go.GetComponentInChildren<DialogDiscardUnsavedChanges>().Setup(cancel, discard, title,
                            message),
                        CanvasContainers.ContainerEnum.MiddleCenter,
                        true);
                }
            }

            /// <summary>
            /// Failure and OkMessage add to SpatialUi_Dialogs directly, while the two calibration
            /// methods go through the context's placer and therefore end up on whichever list that
            /// placer wraps.
            /// </summary>
            public static class Spatial
            {
                public static void Failure(string id, string title, string message, string buttonText,
                    Action onConfirm)
                {
                    SpatialUi_Dialogs.Dialogs.AddSpatialDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Failure"),
                        id,
                        go => { go.GetComponent<DialogFailure>().Setup(title, message, buttonText, onConfirm); });
                }

                /// <summary>
                /// The placer's AddDialog has no container parameter, so layout does not affect
                /// where this dialog goes; the scrim flag is false.
                /// </summary>
                public static void AutomaticFloorCalibration(IContextAccessor context, string id,
                    CanvasContainers.ContainerEnum layout = CanvasContainers.ContainerEnum.TopLeft)
                {
                    context.Get<IDialogPlacer>().AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Calibrate AR Automatically"),
                        id,
                        false,
                        go => { go.GetComponent<DialogAutomaticallyCalibrateFloor>().Setup(context); }
                    );
                }

                public static void ManualFloorCalibration(IContextAccessor context, string id)
                {
                    context.Get<IDialogPlacer>().AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Calibrate AR Manually"),
                        id,
                        false,
                        go => { go.GetComponent<DialogManuallyCalibrateFloor>().Setup(context); }
                    );
                }

                /// <summary>
                /// Like Screen.OkMessage this fixes the timeout at 0.
                /// </summary>
                public static void OkMessage(string id, string title, string message)
                {
                    SpatialUi_Dialogs.Dialogs.AddSpatialDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Ok Message"),
                        id,
                        go => { go.GetComponent<DialogOkMessage>().Setup(title, message, 0); }
                    );
                }
            }
        }

        /// <summary>
        /// Most methods here resolve IDialogPlacer from the context, so one call yields a centered
        /// screen dialog under DialogPlacerScreen or a spatial one under DialogPlacerSpatial, with
        /// the scrim flag true unless noted.
        /// </summary>
        public static class Create
        {
            /// <summary>
            /// The picker gets the color setting itself to edit; onProgress and onClose default to
            /// null and are passed to Setup as given.
            /// </summary>
            public static void ColorPicker(IContextAccessor context, string id, ISetting<Color> color, bool hasAlpha, Action<Color> onProgress = null, Action<Color> onClose = null)
            {
                context.Get<IDialogPlacer>().AddDialog(Singletons.UiPrefabLookup().GetUiPrefabByName("Color Picker"), 
                    id, 
                    true,
                    go => go.GetComponentInChildren<DialogColorPicker>().Setup(color, hasAlpha, onProgress, onClose));
            }
            
            /// <summary>
            /// onDecline defaults to null and is forwarded unchanged, so the dialog's Setup
            /// receives null when no decline action is given.
            /// </summary>
            public static void YesOrNo(IContextAccessor context, string id, string title, string message,
                string confirm, string decline, Action onConfirm, Action onDecline = null)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Yes Or No"),
                    id,
                    true,
                    go => go.GetComponent<DialogYesOrNo>().Setup(title, message, confirm, decline, onConfirm,
                        onDecline)
                );
            }

            /// <summary>
            /// Unlike the CreateFor variants, the fourth and fifth arguments here are two message
            /// strings, placed in the slots the other Failure methods fill with message and button
            /// text.
            /// </summary>
            public static void Failure(IContextAccessor context, string id, string title, string primaryMessage,
                string secondaryMessage, Action onConfirm)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Failure"),
                    id,
                    true,
                    go => go.GetComponent<DialogFailure>().Setup(title, primaryMessage, secondaryMessage, onConfirm)
                );
            }

            /// <summary>
            /// The three OkMessage overloads share one prefab and scrim setting; they differ only
            /// in whether button text and an action reach DialogOkMessage.Setup, and each forwards
            /// timeout, which defaults to 0.
            /// </summary>
            public static void OkMessage(IContextAccessor context, string id, string title, string message,
                float timeout = 0)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Ok Message"),
                    id,
                    true,
                    go => go.GetComponent<DialogOkMessage>().Setup(title, message, timeout)
                );
            }

            public static void OkMessage(IContextAccessor context, string id, string title, string message,
                string buttonText, float timeout = 0)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Ok Message"),
                    id,
                    true,
                    go => go.GetComponent<DialogOkMessage>().Setup(title, message, buttonText, timeout)
                );
            }

            // You can use buttonText to override Ok with a custom label
            public static void OkMessage(IContextAccessor context, string id, string title, string message,
                string buttonText, Action onAction = null, float timeout = 0)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Ok Message"),
                    id,
                    true,
                    go => go.GetComponent<DialogOkMessage>().Setup(title, message, buttonText, onAction, timeout)
                );
            }

            /// <summary>
            /// Acts only in a desktop context; elsewhere the call returns without showing anything.
            /// </summary>
            public static void Splat(IContextAccessor context, string id, int remainingSplatCount,
                int totalSplatCount, bool tagMode)
            {
                if (context.IsDesktop())
                {
                    // No scrim argument is given, so the screen list's own default for that
                    // parameter applies; the dialog sits top left.
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Splat"),
                        id,
                        go => go.GetComponent<DialogSplat>().Setup(remainingSplatCount, totalSplatCount, tagMode),
                        CanvasContainers.ContainerEnum.TopLeft);
                }
            }

            /// <summary>
            /// All three callbacks go to the dialog unchanged; which one runs is decided inside the
            /// dialog.
            /// </summary>
            public static void DiscardUnsavedChangesWithSave(IContextAccessor context, string id,
                Action onCloseAnyways, Action onSaveAndClose, Action onGoBack)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Unsaved Changes With Save"),
                    id,
                    true,
                    go => go.GetComponentInChildren<DialogDiscardUnsavedChangesWithSave>().Setup(onCloseAnyways,
                        onSaveAndClose, onGoBack)
                );
            }

            /// <summary>
            /// Same prefab and Setup as CreateFor.Screen.DiscardUnsavedChanges, but placed through
            /// the context's placer so it also works in spatial contexts.
            /// </summary>
            public static void DiscardUnsavedChanges(IContextAccessor context, string id, Action cancel,
                Action discard, string title = "Discard unsaved changes?", string message = "")
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Discard Unsaved Changes"),
                    id,
                    true,
                    go => go.GetComponentInChildren<DialogDiscardUnsavedChanges>().Setup(cancel, discard, title,
                        message)
                );
            }

            /// <summary>
            /// Setup receives both lists, so the dialog can act on the selected entries and the
            /// recent uploads the caller tracks.
            /// </summary>
            public static void LibraryDelete(IContextAccessor context, string id,
                NotifyList<ILibraryEntry> selectedLibraryEntries,
                NotifyList<ILibraryEntry> recentUploads)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Library Delete"),
                    id,
                    true,
                    go => go.GetComponentInChildren<DialogLibraryDelete>().Setup(selectedLibraryEntries,
                        recentUploads)
                );
            }

            /// <summary>
            /// The prefab is looked up once and shared by both branches, and neither branch passes
            /// a setup callback.
            /// </summary>
            public static void CharacterControllerStuck(IContextAccessor context, string id)
            {
                var prefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Stuck Prompt");

                if (context.IsDesktop())
                {
                    // Desktop shows the prompt at top center on the screen list; any other context
                    // uses the placer with that placer's default scrim and callback.
                    ScreenUi_Dialogs.Dialogs.AddDialog(prefab, id, null, CanvasContainers.ContainerEnum.TopCenter);
                }
                else
                {
                    context.Get<IDialogPlacer>().AddDialog(prefab, id);
                }
            }

            /// <summary>
            /// Desktop only; in any other context nothing is shown.
            /// </summary>
            public static void StopFollowing(IContextAccessor context, string id)
            {
                if (context.IsDesktop())
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Stop Following"),
                        id, null, CanvasContainers.ContainerEnum.TopCenter);
            }

            /// <summary>
            /// Both branches hand Setup identical arguments, so submit, updated and cancelled
            /// behave the same whichever host shows the dialog.
            /// </summary>
            public static void TypeText(IContextAccessor context, string id, string startingText, bool multiLine,
                Action<string> submit, Action<string> updated, Action cancelled)
            {
                // On desktop the text dialog is docked at bottom center without a scrim argument;
                // other contexts use the placer with scrim true.
                if (context.IsDesktop())
                    ScreenUi_Dialogs.Dialogs.AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Type Text"),
                        id,
                        go => go.GetComponent<DialogTypeTextBindings>().Setup(startingText, multiLine, submit, updated,
                            cancelled),
                        CanvasContainers.ContainerEnum.BottomCenter);
                else
                    context.Get<IDialogPlacer>().AddDialog(
                        Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Type Text"),
                        id,
                        true,
                        go => go.GetComponent<DialogTypeTextBindings>().Setup(startingText, multiLine, submit, updated,
                            cancelled));
            }

            /// <summary>
            /// Uses the placer with the scrim flag false; the list of duplicate trackers goes
            /// straight to Setup.
            /// </summary>
            public static void DuplicateArTracker(IContextAccessor context, string id,
                System.Collections.Generic.List<ArTrackerComponent> dupTrackers)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Duplicate AR Tracker"),
                    id,
                    false,
                    go => go.GetComponent<DialogDuplicateArTracker>().Setup(dupTrackers)
                );
            }

            /// <summary>
            /// The email and password are handed to the dialog with both callbacks, so any call to
            /// onLogin or onError comes from the dialog, not from this helper.
            /// </summary>
            public static void MfaToken(IContextAccessor context, string id, string email, string password,
                string errorAdditionalData,
                Action<TokenResult> onLogin, Action<ErrorInfo> onError)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Mfa Token"),
                    id,
                    true,
                    go => go.GetComponent<DialogMfaToken>().Setup(email, password, errorAdditionalData, onLogin,
                        onError)
                );
            }

            /// <summary>
            /// Only the extra error data is passed; the dialog needs no callback from the caller.
            /// </summary>
            public static void MfaSetup(IContextAccessor context, string id, string errorAdditionalData)
            {
                context.Get<IDialogPlacer>().AddDialog(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Mfa Setup"),
                    id,
                    true,
                    go => go.GetComponent<DialogMfaSetup>().Setup(errorAdditionalData)
                );
            }

        }
    }
}
