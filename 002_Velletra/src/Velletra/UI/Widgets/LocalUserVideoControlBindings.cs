/*
 * Binds whether the local user is presenting and whether a board stream has been chosen, and
 * toggles presentation. Starting without a chosen stream opens the streams menu instead; an
 * application stream additionally has its name extracted and selected in the application stream
 * service.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.UI.Widgets
{
    public class LocalUserVideoControlBindings : MenuBindingsAttachment
    {
        IReadonlySetting<bool> isPresenting;

        void Awake()
        {
            isPresenting = Singletons.SessionController().LocalCommUser.SubSettingReadonly(comm => comm?.PresentationStreamActive ?? new Setting<bool>(false), false);

            bools["PresentingOn"] = isPresenting;

            
            IReadonlySetting<bool> canPresent = Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Translating(bs => bs != null);
            bools["CanPresent"] = canPresent;

            // Text shows "Select Screen Source" when no stream is chosen, else a start or stop
            // label.
            strings["PresentingText"] = isPresenting.Translating(b => canPresent.Value ? (b ? "Stop Presenting" : "Present Screen") : "Select Screen Source");
        }

        public void TogglePresenting(VelletraPointerEvent pointerEvent)
        {
            
            if (isPresenting.Value)
            {
                var localCommUser = Singletons.SessionController().LocalCommUser.Value;

                localCommUser?.UpdateLocalUserPresentationState(false);
            }
            else
            {
                IContextAccessor ctx = pointerEvent.Context;
                RtcInputSource boardStream = Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value;
                if (boardStream == null)
                {
                    MenuOpeningHelpers.OpenStreamsMenu(ctx);
                }
                else
                {
                    var localCommUser = Singletons.SessionController().LocalCommUser.Value;

                    // Presentation is switched on before the name is parsed, so the early return
                    // below still leaves it on.
                    localCommUser?.UpdateLocalUserPresentationState(true);

                    if (boardStream.Id.ToLowerInvariant().StartsWith("application"))
                    {
                        var localMessage = boardStream.Name.ToLowerInvariant();
                        if (localMessage == "application")
                        {
                            Debug.Log("ApplicationStream incorrectly refers to top level application stream.");
                            return;
                        }
                        var indexOfStreamName = localMessage.IndexOf("'");
                        // Takes the text after the first quote minus the last character; e.g.
                        // "Application: 'Foo'", length 18 with the quote at 13, gives
                        // Substring(14, 3) = "Foo", matching the name format RequestAllToStream
                        // builds.
                        var streamName = boardStream.Name.Substring(indexOfStreamName + 1, boardStream.Name.Length - (indexOfStreamName + 2));
                        Singletons.ApplicationStreamService().SelectStreamByName(streamName);
                    }
                }
            }
        }
    }
}
