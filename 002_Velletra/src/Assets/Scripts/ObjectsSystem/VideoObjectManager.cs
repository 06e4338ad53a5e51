/*
 * Loads a video into a board object. Setup marks the object Loading, builds the video board if
 * none exists and tags the object type as video. It then fetches and decrypts the object's asset
 * on a worker thread and hands the stream to the board's stream receiver on the main thread.
 * Whatever happens, the status ends Complete and the progress tracker is shut down and released.
 */
using Velletra.Base;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
    public class VideoObjectManager : CommonBoardObjectManager
    {
        public ContentTypeId ContentType { get; private set; }

        INotifyDataObject ndo;

        /// <summary>
        /// Held only while Setup runs and cleared in the finally block.
        /// </summary>
        ProgressObjectManager initializationProgress;

        public VideoObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
            : base(oid, opid, ultraParent, propertyContainer)
        {
        }

        public async Task Setup(ContentTypeId cid, INotifyDataObject ndo, IProcessFeedback pf, ProgressObjectManager newInitializationProgress)
        {
            this.initializationProgress = newInitializationProgress;

            status.Value = ObjectLoadStatusEnum.Loading;

            if (BoardRoot == null)
                //Setup object board
                await DoCommonBoardSetup(BoardCreator.BoardType.VideoBoard, ObjectTypeIdentifier.MenuType.video, pf);

            ContentType = cid;

            //Load in content
            ObjectPropertiesContainer.GetStringProperty("objecttype")
                .UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new StringGeneratorConst("video"));
            
            // Cancellation and any other exception during the load are swallowed, so callers
            // awaiting Setup see no error, and the finally block still runs.
            try
            {
                pf?.CancelToken.ThrowIfCancellationRequested();

                await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
                {
                    // Only the asset under a default ObjectAssetIdentifier key is loaded. Without
                    // it nothing is fetched and Setup completes with no content.
                    if (ndo.Assets.TryGetValue(new ObjectAssetIdentifier(), out var val) == true)
                        await ServerContentSystem.Instance.ContentManager.GetAndDecryptObject<bool>(
                            ndo.ToUoiDeprecateMe(),
                            val,
                            async (uoi, stream, len, pf2) =>
                            {
                                initializationProgress?.Setup(pf2.Progress);
                                pf2?.CancelToken.ThrowIfCancellationRequested();

                                // The stream receiver is a scene component, so it is reached on
                                // the main thread, and it is skipped if the board has been
                                // destroyed in the meantime.
                                await Singletons.Scheduler().ExecInMainThreadTask(async () =>
                                {
                                    if (!HelperFunctions.NullOrDestroyed(BoardRoot))
                                        await BoardRoot.GetComponentInChildren<IStreamContentReciever>()
                                            .SetupContent(stream, len, pf);
                                },
                                nameof(Setup));

                                return true;
                            },
                            pf);
                },
                nameof(Setup));
            }
            catch (System.OperationCanceledException) { }
            catch (System.Exception) { }
            finally
            {
                status.Value = ObjectLoadStatusEnum.Complete;
                initializationProgress?.Shutdown();
                initializationProgress = null;
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
        }
    }
}
