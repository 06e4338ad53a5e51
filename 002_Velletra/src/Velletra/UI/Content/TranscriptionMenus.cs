/*
 * ListItemAnimation fades a CanvasGroup in on Start and fades it out on request, using a coroutine
 * run by the shared scheduler. TranscriptionMenu is the full caption history view. It maps and
 * sorts entries newest first like the HUD but without the room-join filter, and it starts with a
 * 40-entry window. The window grows by 10 whenever the view is scrolled to the top. After any add,
 * remove or reorder, each entry's NextChatEntry is pointed at the next-older entry.
 */
using System.Collections;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
	public class ListItemAnimation : MonoBehaviour
	{
		[SerializeField] private CanvasGroup cg;
		
		/// <summary>
		/// Fade length in seconds.
		/// </summary>
		[SerializeField] private float animDuration = 0.35f;
		
		/// <summary>
		/// The coroutine runs on the scheduler rather than on this component, so it checks this
		/// flag at each step and stops touching the CanvasGroup once the component is destroyed.
		/// </summary>
		private bool isDestroyed;
		
		private void Start()
		{
			// Alpha is set to zero before the first frame, so the item does not appear at full
			// opacity before the fade-in starts.
			cg.alpha = 0;
			
			FadeAnimation(true);
		}
		
		public void FadeAnimation(bool fadeIn, System.Action onComplete = null)
		{
			Singletons.Scheduler().ExecCoRoutine(DoFadeAnimation(fadeIn, onComplete));
		}
		
		private IEnumerator DoFadeAnimation(bool fadeIn, System.Action onComplete = null)
		{
			if (isDestroyed) yield break;
			
			float elapsedTime = 0;
			
			int start = fadeIn ? 0 : 1;
			int target = fadeIn ? 1 : 0;
			
			cg.alpha = start;
			
			// Lerp
			while (elapsedTime < animDuration)
			{
				if (isDestroyed) yield break;
				
				// For example, with a duration of 0.35 and 0.175 seconds elapsed, a fade-in gives
				// an alpha of 0.5.
				cg.alpha = Mathf.Lerp(start, target, elapsedTime / animDuration);
				
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			
			if (isDestroyed) yield break;
			
			// The last loop step stays short of the target, so the alpha is snapped to it here;
			// onComplete runs only if the component survived the fade.
			cg.alpha = target;
			
			onComplete?.Invoke();
		}
		
		private void OnDestroy()
		{
			isDestroyed = true;
		}
	}
	
	public class TranscriptionMenu : MenuBindingsAttachment
	{
		[SerializeField] private ScrollRect entriesScroller;
		
		/// <summary>
		/// The window starts at index 0 and spans the initial 40 newest entries; using the const
		/// before its declaration is valid in C#.
		/// </summary>
		private ISetting<Int2> displayRange = new Setting<Int2>(new Int2(0, startingNumEntriesToDisplay));
		
		/// <summary>
		/// Newest-first list shared by the range grabber, the scroll handler and the NextChatEntry
		/// updater.
		/// </summary>
		private IReadonlyNotifyList<MessageEntryObject> allDisplayableEntries = null;
		
		private const int startingNumEntriesToDisplay = 40;
		
		public void Awake()
		{
			NotifyDictionaryListMapper<string, PropertySetManager, MessageEntryObject> operationsMapper =
				new NotifyDictionaryListMapper<string, PropertySetManager, MessageEntryObject>(
					new PropertyContextsLookup<TranscriptionEntryContext>(Singletons.SessionController().RoomSystem.PropertiesRoot).AllContextContainers,
					(s, psm) => new MessageEntryObject(psm),
					(a, b) => System.DateTime.Compare(a.TimeCreated, b.TimeCreated));
			
			NotifyListSorter<MessageEntryObject> operationSortList =
				new NotifyListSorter<MessageEntryObject>(operationsMapper.Result,
					new OrderFunc<MessageEntryObject>((me, other) => System.Collections.Generic.Comparer<System.DateTime>.Default.Compare(other.TimeCreated, me.TimeCreated)));
			
			allDisplayableEntries = operationSortList.Result;
			
			NotifyListRangeGrabberDelayed<MessageEntryObject> operationListGrab = new NotifyListRangeGrabberDelayed<MessageEntryObject>(allDisplayableEntries, displayRange, Singletons.Scheduler().BaseScheduler);
			
			NotifyListTranslator<MessageEntryObject, TranscriptionMenuOption> operationsListToUiList = new NotifyListTranslator<MessageEntryObject, TranscriptionMenuOption>(operationListGrab.Result,
				o => new TranscriptionMenuOption(o, null));
			
			operationsMapper.DisposeOnDestroy(this);
			operationSortList.DisposeOnDestroy(this);
			operationListGrab.DisposeOnDestroy(this);
			operationsListToUiList.DisposeOnDestroy(this);
			
			elementLists["Options"] = operationsListToUiList.Result;
			
			allDisplayableEntries.ItemAddedEvent += AllDisplayableEntriesOnItemAddedEvent;
			allDisplayableEntries.ItemRemovedEvent += AllDisplayableEntriesOnItemRemovedEvent;
			allDisplayableEntries.ItemIndexChangedEvent += AllDisplayableEntriesOnItemIndexChangedEvent;
			
			// The links are set up before the window is reset, so entries are already linked when
			// they are first displayed.
			UpdatePrevEntryTrackers();
			ResetWindow();
		}
		
		private void ResetWindow()
		{
			// Reset scroll so that bottom of scroll is at bottom and initial entries are anchored to bottom of window
			entriesScroller.content.anchoredPosition = Vector2.zero;
			
			displayRange.Value = new Int2(0, startingNumEntriesToDisplay);
		}
		
		/// <summary>
		/// A normalised y above 0.99 means the view is at the top. For example, with 55 entries the
		/// window end goes from 40 to 50 and then to 55, where the clamp holds it.
		/// </summary>
		public void ScrollValueChanged(Vector2 val)
		{
			// Scrolled up
			if (val.y > 0.99f)
			{
				if (allDisplayableEntries.Count > startingNumEntriesToDisplay)
					displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + 10, 0, allDisplayableEntries.Count));
			}
		}
		
		private void AllDisplayableEntriesOnItemIndexChangedEvent(IReadonlyNotifyList<MessageEntryObject> list, MessageEntryObject item, int previndex, int index)
		{
			UpdatePrevEntryTrackers();
		}
		
		private void AllDisplayableEntriesOnItemRemovedEvent(IReadonlyNotifyList<MessageEntryObject> list, MessageEntryObject item)
		{
			UpdatePrevEntryTrackers();
		}
		
		private void AllDisplayableEntriesOnItemAddedEvent(IReadonlyNotifyList<MessageEntryObject> list, MessageEntryObject item, int index)
		{
			UpdatePrevEntryTrackers();
		}
		
		/// <summary>
		/// Because the list is newest first, index i + 1 is the next-older entry, and the oldest
		/// entry gets null. Every list event rewalks the whole list.
		/// </summary>
		private void UpdatePrevEntryTrackers()
		{
			for (int i = 0;  i < allDisplayableEntries.Count; i++)
			{
				MessageEntryObject prevEntry = null;
				
				if (i < allDisplayableEntries.Count - 1)
					prevEntry = allDisplayableEntries[i + 1];
				
				((Setting<MessageEntryObject>)allDisplayableEntries[i].NextChatEntry).Value = prevEntry;
			}
		}
		
		/// <summary>
		/// The list handlers are detached before the base class runs its own destroy cleanup.
		/// </summary>
		private void OnDestroy()
		{
			allDisplayableEntries.ItemAddedEvent -= AllDisplayableEntriesOnItemAddedEvent;
			allDisplayableEntries.ItemRemovedEvent -= AllDisplayableEntriesOnItemRemovedEvent;
			allDisplayableEntries.ItemIndexChangedEvent -= AllDisplayableEntriesOnItemIndexChangedEvent;
			
			base.OnDestroy();
		}
	}
}
