/*
 * Drives the caption HUD through a pipeline of notify-list stages. Transcription entry contexts in
 * the room's properties are mapped to MessageEntryObjects, entries that predate joining the room
 * are dropped, and the rest are sorted newest first. A window sized by the desktop line count is
 * then taken and turned into menu options under "Options". Each option is given a callback that
 * fades out and hides its entry when its display time expires.
 */
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
	public class TranscriptionHud : MenuBindingsAttachment
	{
		/// <summary>
		/// Holds the start index and the desktop line count; because the list is sorted newest
		/// first, index 0 is always the newest caption.
		/// </summary>
		private Setting<Int2> displayRange = new Setting<Int2>();
		
		public void Awake()
		{
			// Each change to the line count rebuilds the window as (0, count); for example, a
			// count of 3 sets Int2(0, 3).
			UserSettings.Instance.TranscriptionLineCountDesktop.Bind(LineCountChanged).DisposeOnDestroy(this);
			
			NotifyDictionaryListMapper<string, PropertySetManager, MessageEntryObject> operationsMapper =
				new NotifyDictionaryListMapper<string, PropertySetManager, MessageEntryObject>(
					new PropertyContextsLookup<TranscriptionEntryContext>(Singletons.SessionController().RoomSystem.PropertiesRoot).AllContextContainers,
					(s, psm) => new MessageEntryObject(psm),
					(a, b) => System.DateTime.Compare(a.TimeCreated, b.TimeCreated));
			
			NotifyListFilterer<MessageEntryObject> duringConnectFilter = new NotifyListFilterer<MessageEntryObject>(operationsMapper.Result);
			
			// Keeps only entries whose PredatesRoomJoinTime is false.
			duringConnectFilter.AddFilter(meo => !meo.PredatesRoomJoinTime.Value);
			
			// The comparer compares other against me, which reverses chronological order so that
			// newer entries sort first.
			NotifyListSorter<MessageEntryObject> operationSortList =
				new NotifyListSorter<MessageEntryObject>(duringConnectFilter.Result,
					new OrderFunc<MessageEntryObject>((me, other) => System.Collections.Generic.Comparer<System.DateTime>.Default.Compare(other.TimeCreated, me.TimeCreated)));
			
			NotifyListRangeGrabberDelayed<MessageEntryObject> operationListGrab = new NotifyListRangeGrabberDelayed<MessageEntryObject>(operationSortList.Result, displayRange, Singletons.Scheduler().BaseScheduler);
			
			NotifyListTranslator<MessageEntryObject, TranscriptionMenuOption> operationsListToUiList = new NotifyListTranslator<MessageEntryObject, TranscriptionMenuOption>(operationListGrab.Result,
				teo => new TranscriptionMenuOption(teo, OnCaptionDisplayExpired));
			
			operationsMapper.DisposeOnDestroy(this);
			operationSortList.DisposeOnDestroy(this);
			operationListGrab.DisposeOnDestroy(this);
			operationsListToUiList.DisposeOnDestroy(this);
			
			elementLists["Options"] = operationsListToUiList.Result;
		}
		
		/// <summary>
		/// Entries without a ListItemAnimation stay visible. The destroyed check is repeated after
		/// the fade because the entry can be destroyed while it is fading.
		/// </summary>
		private void OnCaptionDisplayExpired(TranscriptionMenuEntry msg)
		{
			if (msg.NullOrDestroyed()) return;
			if (msg.TryGetComponent(out ListItemAnimation lia))
			{
				// Fade the entry out, then disable it
				lia.FadeAnimation(false, () =>
				{
					if(msg.NullOrDestroyed()) return;
					msg.gameObject.SetActive(false);
				});
			}
		}
		
		private void LineCountChanged(int newvalue, int oldvalue)
		{
			displayRange.Value = new Int2(0, newvalue);
		}
	}
}
