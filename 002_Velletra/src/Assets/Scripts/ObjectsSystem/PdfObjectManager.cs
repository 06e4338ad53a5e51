/*
 * Loads PDF content into a board object. Setup marks the object as loading, builds the common PDF
 * board on the first call only, and tags the object type as "pdf". It then fetches and decrypts
 * the canonical asset on a worker thread and hands the stream to the board's stream receiver on
 * the main thread. A ProgressObjectManager passed to Setup follows the download and is released
 * when Setup ends, or earlier by Shutdown.
 */
using Velletra;
using Velletra.Base;
using Velletra.Base.ProcessSys;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Objects;
using Velletra.Holo;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
	public class PdfObjectManager : CommonBoardObjectManager
	{
		public ContentTypeId ContentType { get; private set; }

		public PdfObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
				: base(oid, opid, ultraParent, propertyContainer)
		{
			// Empty
		}

		private INotifyDataObject ndo;
		private ProgressObjectManager initializationProgress;

		public async Task Setup(ContentTypeId cid, INotifyDataObject ndo, IProcessFeedback pf, ProgressObjectManager newInitializationProgress)
		{
			initializationProgress = newInitializationProgress;

			// Set before the first await, so the object already reads as loading while the board
			// is built and the asset downloads.
			status.Value = ObjectLoadStatusEnum.Loading;

			// A repeat Setup reuses the existing BoardRoot instead of building a second board.
			if (BoardRoot == null)
				await DoCommonBoardSetup(BoardCreator.BoardType.PdfBoard, Velletra.EngineConnector.ObjectTypeIdentifier.MenuType.pdf, pf);

			ContentType = cid;

			ObjectPropertiesContainer
					.GetStringProperty("objecttype")
					.UpdateValue(WellKnownAssignmentIds.ContentAssigned,
								 WellKnownAssignmentIds.ContentAssignedPriority,
								 new Velletra.Comm.Prop.StringProp.StringGeneratorConst("pdf"));
			
			try
			{
				// If the asset set has no SimpleCanonical entry, nothing is fetched, and Setup
				// still reaches the finally block and ends Complete with no content.
				await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
				{
					if (ndo.Assets.TryGetValue(ObjectAssetIdentifier.SimpleCanonical, out var assetInfo))
					{
						await ServerContentSystem.Instance.ContentManager.GetAndDecryptObject(ndo.ToUoiDeprecateMe(),
							assetInfo,
							async (uoi, stream, len, pf2) =>
							{
								// The progress display follows the decrypt call's own feedback
								// (pf2), not the outer pf.
								initializationProgress?.Setup(pf2.Progress);

								// Cancellation surfaces as OperationCanceledException, which the
								// catch below ignores.
								pf2?.CancelToken.ThrowIfCancellationRequested();

								// Unity components are touched only on the main thread, and
								// BoardRoot is checked again because the object may be destroyed
								// while the download runs.
								await Singletons.Scheduler().ExecInMainThreadTask(async () =>
								{
									if (!BoardRoot.NullOrDestroyed())
										await BoardRoot.GetComponentInChildren<IStreamContentReciever>().SetupContent(stream, len, pf);
								});

								return true;
							}, pf
						);
					}
				});
			}
			catch (System.OperationCanceledException)
			{
				// Do nothing.. expected.
			}
			catch (System.Exception e)
			{
				// Unknown error.
				pf?.Messages?.Error($"Failure while acquiring pdf {ndo.Id} for PdfObjectManager: {e.Message}", e);
			}
			finally
			{
				// Runs on success, cancellation and error alike, so status always ends Complete.
				status.Value = ObjectLoadStatusEnum.Complete;

				initializationProgress?.Shutdown();
				initializationProgress = null;
			}
		}

		public override void Shutdown()
		{
			// Nulling the field here means the finally block in a still-running Setup finds null
			// and does not shut the display down a second time.
			initializationProgress?.Shutdown();
			initializationProgress = null;

			base.Shutdown();
		}
	}
}
