/*
 * Drives the chat panel. Awake builds a chain of notifying lists: the room's chat contexts are
 * wrapped as MessageEntryObject, sorted newest first, cut to a display range and turned into
 * ChatOptions. Whenever the sorted list changes, each entry's NextChatEntry is pointed at its
 * neighbour, which the rows use to decide which headers to show. Unread state lives in
 * HasNewEntries and in each entry's IsNew, and is cleared when the panel is disabled. Submitting
 * text posts a live create-object operation holding a chat entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ChatMenu : MenuBindingsAttachment
    {
		/// <summary>
		/// Size of the initial display window, and also the count at or below which scrolling never
		/// grows the window.
		/// </summary>
		private const int startingNumEntriesToDisplay = 40;
		
		// because things can be opened without pinning the window, we track "new" entries here.
		public ISetting<bool> HasNewEntries;
		
        /// <summary>
        /// Holds every chat entry in newest-first order, not only the displayed ones; unread
        /// clearing and neighbour linking walk this list.
        /// </summary>
        private IReadonlyNotifyList<MessageEntryObject> allDisplayableEntries;
        /// <summary>
        /// X stays 0 and Y is the upper bound that ScrollValueChanged grows and ResetWindow
        /// restores.
        /// </summary>
        private Setting<Int2> displayRange = new Setting<Int2>(new Int2(0, startingNumEntriesToDisplay));
        private Setting<bool> dictating = new Setting<bool>(false);

        [SerializeField] private ScrollRect entriesScroller;

        [SerializeField] private TMPro.TMP_InputField chatInput;

        void Awake()
        {
            // Falls back to a local setting when there is no desktop pointer context or no
            // persistent menu data, so in that case unread state is not shared.
            HasNewEntries = Singletons.DesktopScenePointerContext()?.Get<DisplaySpaceDataContainer>()
                                ?.GetIfExists<DesktopPersistentMenusData>()?.ChatHasNew ?? new Setting<bool>(false);
            
            // Maps each chat context container to a MessageEntryObject, with the mapper's comparer
            // ordering by creation time, oldest first.
            var messageEntryList = new NotifyDictionaryListMapper<string, Velletra.Comm.Prop.PropertySetManager, MessageEntryObject>(new PropertyContextsLookup<ChatEntryContext>(Singletons.SessionController().RoomSystem.PropertiesRoot).AllContextContainers,
                (s, psm) => new MessageEntryObject(psm), (a, b) => DateTime.Compare(a.TimeCreated, b.TimeCreated));
            DisposableDestructionHelpers.DisposeOnDestroy(messageEntryList,this);
            
            // The comparison swaps its arguments (other before me), which gives newest first, so
            // index 0 is the latest message.
            var sorted = new NotifyListSorter<MessageEntryObject>(messageEntryList.Result, new OrderFunc<MessageEntryObject>((me, other) => Comparer<DateTime>.Default.Compare(other.TimeCreated, me.TimeCreated)));
            DisposableDestructionHelpers.DisposeOnDestroy(sorted,this);
            allDisplayableEntries = sorted.Result;
            allDisplayableEntries.ItemAddedEvent += AllDisplayableEntriesOnItemAddedEvent;
            allDisplayableEntries.ItemRemovedEvent+=AllDisplayableEntriesOnItemRemovedEvent;
            allDisplayableEntries.ItemIndexChangedEvent+=AllDisplayableEntriesOnItemIndexChangedEvent;
            
            // Applies range changes through the base scheduler rather than immediately.
            var range = new NotifyListRangeGrabberDelayed<MessageEntryObject>(allDisplayableEntries, displayRange, Singletons.Scheduler().BaseScheduler);
            DisposableDestructionHelpers.DisposeOnDestroy(range,this);
            
            // Each displayed entry becomes a ChatMenuOption holding ClearAllNews, so a row can
            // clear every unread flag.
            var optionsList = new NotifyListTranslator<MessageEntryObject, ChatMenuOption>(range.Result, e => new ChatMenuOption(e, ClearAllNews));
            DisposableDestructionHelpers.DisposeOnDestroy(optionsList,this);
            
            elementLists["ChatOptions"] = optionsList.Result;
            bools["CanDictate"] = new Setting<bool>(Singletons.WrappedDictationHandler().DictationAllowed());
            bools["Dictating"] = dictating;
            strings["DictatingTooltip"] = dictating.Translating(b => b ? "Stop Dictating" : "Start Dictating");
            
            // Pressing submit in the input field sends the chat.
            chatInput.onSubmit.AddListener(s => SubmitChat());
            
            allDisplayableEntries.ItemAddedEvent += AllDisplayableEntriesOnItemAddedEvent;
            allDisplayableEntries.ItemRemovedEvent+=AllDisplayableEntriesOnItemRemovedEvent;
            allDisplayableEntries.ItemIndexChangedEvent+=AllDisplayableEntriesOnItemIndexChangedEvent;
            // Links the entries already present, since the handlers only react to later changes.
            UpdatePrevEntryTrackers();

            // Unread marking reacts only to additions, not to removals or reordering.
            allDisplayableEntries.ItemAddedEvent += UpdateNewEntries;
            
            ResetWindow();
        }

		private void UpdateNewEntries(IReadonlyNotifyList<MessageEntryObject> list, MessageEntryObject item, int index)
		{
			// Entries created before the last room join are history that arrived with the join,
			// not new messages.
			var isBeforeCurRoomEntered = HelperFunctions.IsBefore(item.CreationOp.Time.ToDateTime(), Singletons.SessionController().LastRoomJoinTime);
			var wasClosed = !gameObject.activeInHierarchy && !isBeforeCurRoomEntered;//Any entry that shows up while the window is closed counts as new but any entry that comes through because we just joined the room doesnt count
			// Once anything is unread, every later addition is also marked new, even while the
			// panel is open, until ClearAllNews resets the flag.
			if (wasClosed || HasNewEntries.Value)
			{
				item.IsNew.Value = true;
				HasNewEntries.Value = true;
			}
		}

		/// <summary>
		/// Disabling the panel counts as reading everything.
		/// </summary>
		private void OnDisable()
		{
			ClearAllNews();
		}
		
		/// <summary>
		/// Clears IsNew on every entry, including those outside the displayed range, then the
		/// shared flag.
		/// </summary>
		public void ClearAllNews()
		{
			foreach (var entryObject in allDisplayableEntries)
			{
				entryObject.IsNew.Value = false;
			}
			HasNewEntries.Value = false;
		}

		/// <summary>
		/// Detaches the list handlers added in Awake before the base cleanup.
		/// </summary>
		private void OnDestroy()
		{
			allDisplayableEntries.ItemAddedEvent -= AllDisplayableEntriesOnItemAddedEvent;
			allDisplayableEntries.ItemRemovedEvent-=AllDisplayableEntriesOnItemRemovedEvent;
			allDisplayableEntries.ItemIndexChangedEvent-=AllDisplayableEntriesOnItemIndexChangedEvent;
			allDisplayableEntries.ItemAddedEvent -= UpdateNewEntries;
			
			base.OnDestroy();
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
        /// Raises HasNewEntries if any entry is still flagged. Then points each entry at the one
        /// after it, which is the next older message; the oldest gets null. Example: [C, B, A]
        /// newest first gives C→B, B→A, A→null.
        /// </summary>
        private void UpdatePrevEntryTrackers()
        {
            if (allDisplayableEntries.Any(e => e.IsNew.Value)) HasNewEntries.Value = true;
            for (int i = 0; i < allDisplayableEntries.Count; i++)
            {
                MessageEntryObject next = null;
                if (i < allDisplayableEntries.Count - 1) next = allDisplayableEntries[i + 1];
                (allDisplayableEntries[i].NextChatEntry as Setting<MessageEntryObject>).Value=next;
            }
        }

        /// <summary>
        /// Scrolls back to the origin and shrinks the window to its initial size.
        /// </summary>
        private void ResetWindow()
        {
            entriesScroller.content.anchoredPosition = Vector2.zero;
            displayRange.Value = new Int2(0, startingNumEntriesToDisplay);
        }
        
        public void ScrollValueChanged(Vector2 val)
        {
            // Grows the window by 10 when the vertical scroll value passes 0.99, clamped to the
            // entry count. Example: with 45 entries, Y goes from 40 to 45 and stays there on later
            // calls.
            if (val.y > 0.99f && allDisplayableEntries.Count>startingNumEntriesToDisplay)
            {
                displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + 10, 0, allDisplayableEntries.Count));   
            }             
        }

        public void SubmitChat()
        {
            var chatText = chatInput.text;
            // "/dance" is special only when easter eggs are allowed; otherwise it is sent as
            // ordinary text.
            if (AppInfo.EasterEggsAllowed && chatText == "/dance")
            {
                //Do the dance
                DoTheDance();
            }
            else if (!string.IsNullOrWhiteSpace(chatText) && !string.IsNullOrEmpty(chatText))
            {
                // Stamps the entry with the cached UTC time and the local user, marked as sent by
                // a user.
                var ct = new ContentTypeChatEntry(chatText, DateTimeCache.UtcNow, Singletons.SessionController().LocalUserId,
                    Velletra.Comm.Comm.LiveTypes.ChatMessageSourceTypeEnum.ChatMessageSourceUser);

                // The new object's id goes under the chat container path.
                var objId = PropertyDefs.ChatContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

                var op = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(
                    new OpCreateObjectLive(null, objId, Singletons.NotifyController().Notify
                            .LocalUserId.Value, ct));
                op.OpData.CreatorId = Singletons.SessionController().LocalUserId;
                // Live-only execution, unlike the batched mode DoTheDance uses.
                op.OpData.ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.OpExecutionLiveOnly;
                op.PostAndComplete();
            }

            // Runs after every submit, even an empty one: the scroll position resets and focus
            // leaves the input.
            entriesScroller.content.anchoredPosition = Vector2.zero;
            EventSystem.current.SetSelectedGameObject(null);
            
            // One frame later, clears the input and, except on touch devices, gives the field
            // focus again.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                chatInput.text = "";
                if(DeviceInfo.Info.HasTouch) return;
                EventSystem.current.SetSelectedGameObject(chatInput.gameObject);

                   // On the NotInSpectator layer the field also gets an explicit OnSelect with a
                   // pointer event from the spatial context.
                   if(gameObject.layer == Layers.NotInSpectator)
                       chatInput.OnSelect(new VelletraPointerEvent(Singletons.GetOneSpatialContext(), null));

            },"SubmitChat");
        }

        /// <summary>
        /// Dictation results replace the whole input text rather than adding to it.
        /// </summary>
        public void ToggleDictation()
        {
            if(dictating.Value)
                Singletons.WrappedDictationHandler().StopListeningForDictation();
            else
                Singletons.WrappedDictationHandler().ListenForDictation(s=>{chatInput.text=s;}, null);
            
            // The flag flips after the call whichever branch ran.
            dictating.Value = !dictating.Value;
        }

        private void DoTheDance()
        {
	        var smile1 = "　彡 ⌒ ミ\\n　（\\´･ω･\\｀） ))\\n(( (　つ　ヽ、\\n　　〉 とノ　)))\\n　（__ノ^(＿)";
	        var smile2 = "　 彡 ⌒ ミ\\n　（\\´･ω･\\｀）\\n　γ　 と )　))\\n((( ヽつ 〈\\n　（＿)^(__)";
	        
	        // A shared batch id and the create-batched mode on both operations tie the object
	        // creation to the later update of its text property.
	        var bId = Guid.NewGuid().ToString();
	        var x = new ContentTypeChatEntry("/dance", DateTimeCache.UtcNow, Singletons.SessionController().LocalUserId, Velletra.Comm.Comm.LiveTypes.ChatMessageSourceTypeEnum.ChatMessageSourceUser);
	        var objId = PropertyDefs.ChatContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

	        var op = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(new OpCreateObjectLive(null, objId, Singletons.NotifyController().Notify.LocalUserId.Value, x));
	        op.OpData.CreatorId = Singletons.SessionController().LocalUserId;
	        op.OpData.ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.OpExecutionCreateBatched;
	        op.OpData.ExecBatch = bId;
	        
	        op.PostAndComplete();
	               
	        // Assigns the new object's "text" property a generator expression that picks one of
	        // the two strings above instead of a fixed value.
	        var op2 = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(new OpPropertyUpdateLive()
	        {
		        Assignment = new StringPropertyAssignmentLive()
		        {
			        AssignmentId = "-",
			        GeneratorPb = new Velletra.Comm.Comm.LiveTypes.StringPropertyValue()
			        {
				        Expr = @$"(((ref ('t')*2) % 2) < 1) ? '{smile1}' : '{smile2}'"
			        },
			        Priority = 0
		        },
		        Property = objId.Push("text")
	        });
	        op2.OpData.ExecBatch = bId;
	        op2.OpData.ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.OpExecutionCreateBatched;
	        op2.PostAndComplete();
        }
    }
}
