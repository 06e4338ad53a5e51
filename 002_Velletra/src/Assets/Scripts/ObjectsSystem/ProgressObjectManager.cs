/*
 * Shows a progress display in the scene for one of three sources: a fixed snapshot, a content-type
 * progress, or a live status view. Each Setup overload creates the display once, drops any earlier
 * live binding, and writes into progressPercent and progressText. The display was bound to these
 * two settings at creation, so later value changes show without touching the display again. Bounds
 * may arrive before or after the display exists; they are stored and applied in both cases.
 * Shutdown unhooks the live view and destroys the display object.
 */
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.UI.Content;
using System;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
	public class ProgressObjectManager : AObjectTypeManager
	{
		private Velletra.UI.Content.ProgressDisplay _display;
		/// <summary>
		/// These two settings are handed to the display once in Create and are the only way values
		/// reach it afterwards.
		/// </summary>
		private Setting<float> progressPercent = new Setting<float>(0);
		private Setting<string> progressText = new Setting<string>("");

		private IReadonlySetting<ProgressSnapshot> progSnapshotSetting;
		/// <summary>
		/// Subscription to the live snapshot setting, disposed by UnhookView so that a later Setup
		/// or Shutdown stops stale updates.
		/// </summary>
		private IDisposable progSnapshotHook;
		/// <summary>
		/// Stored so that a display created later by Create still gets bounds set earlier by
		/// UpdateBounds.
		/// </summary>
		private Velletra.Base.Math.AxisAlignedBoundingBox progressBounds;
		private ContentTypeProgress curContentTypeProgress;
		private IProgressStatusView curProgressStatusView;
		
		public GameObject ProgressOb { get; private set; }

		public ProgressObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
				: base(oid, opid, ultraParent, propertyContainer)
		{
			// Empty
		}

		public void Setup(ProgressSnapshot singularProg)
		{
			Create();

			UnhookView();

			curContentTypeProgress = null;
			curProgressStatusView = null;

			progressPercent.Value = singularProg.overallProgress;
			progressText.Value = singularProg.currentTask;

			// Example: an overallProgress of 0.4 gives Loading, and 1.0 or more gives Complete.
			status.Value = progressPercent.Value < 1 ? ObjectLoadStatusEnum.Loading : ObjectLoadStatusEnum.Complete;
		}

		public void Setup(ContentTypeProgress ctp)
		{
			Create();

			UnhookView();

			curContentTypeProgress = ctp;
			progressPercent.Value = curContentTypeProgress.Progress.Progress;
			// The text shows the name of the progress mode rather than a task description.
			progressText.Value = curContentTypeProgress.Progress.Mode.ToString();

			ObjectTypeIdentifier.ObjectType.Value = Velletra.EngineConnector.ObjectTypeIdentifier.MenuType.downloading;
			// Status is Complete at once, even when the progress value is below 1.
			status.Value = ObjectLoadStatusEnum.Complete;
		}

		public void Setup(IProgressStatusView psv)
		{
			Create();

			UnhookView();

			curContentTypeProgress = null;
			curProgressStatusView = psv;

			progSnapshotSetting = curProgressStatusView.ProgressSnapshotSetting(0.01f, " > ");

			// BindMainThread delivers each snapshot to Handle_ProgressUpdated on the main thread,
			// where the display reads the settings.
			progSnapshotHook = progSnapshotSetting.BindMainThread(Handle_ProgressUpdated);

			status.Value = ObjectLoadStatusEnum.Complete;
		}

		private void Handle_ProgressUpdated(ProgressSnapshot obj)
		{
			progressPercent.Value = obj.overallProgress;
			progressText.Value = obj.currentTask;
		}

		public void UpdateBounds(Velletra.Base.Math.AxisAlignedBoundingBox bounds)
		{
			this.progressBounds = bounds;

			if (_display != null)
				_display.SetBounds(bounds);
		}

		private void Create()
		{
			// The ProgressOb check makes repeated Setup calls reuse a single display instance.
			if (ProgressOb == null)
			{
				_display = GameObject.Instantiate(Singletons.WellKnownAssets().progressDisplay);

				ProgressOb = _display.gameObject;

				// Passing false keeps the prefab's local transform relative to UltraParent rather
				// than its world placement.
				_display.transform.SetParent(UltraParent.transform, false);

				_display.Setup(progressPercent, progressText);

				// Applies bounds stored before creation; if UpdateBounds never ran, this is the
				// type's default value.
				_display.SetBounds(this.progressBounds);

				_display.gameObject.AddComponent<ObjectCenterPointTracker>();
			}
		}

		private void UnhookView()
		{
			// The hook is disposed first so no callback arrives after the references are cleared.
			progSnapshotHook?.Dispose();
			progSnapshotHook = null;

			progSnapshotSetting = null;

			curProgressStatusView = null;
		}

		public override void Activate()
		{

		}

		public override void Deactivate()
		{

		}

		public override void Shutdown()
		{
			// CommonShutdown gets the display object before it is destroyed below.
			CommonShutdown(ProgressOb);

			// Clean up anything related to the progress view..
			UnhookView();

			// The null check lets Shutdown run more than once; later calls only unhook.
			if (ProgressOb != null)
			{
				GameObject.Destroy(ProgressOb);
				ProgressOb = null;
				_display = null;
			}
		}
	}
}
