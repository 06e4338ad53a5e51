/*
 * Builds the object explorer list: visible session objects other than content assets, kept when
 * their name contains the search text, wrapped as menu options, sorted by name and cut to a window
 * that grows as the user scrolls to the bottom. The cut list is published as "Objects", together
 * with a no-results flag and text. Changing the search resets the scroll position and the window
 * to the first 25 entries. The pointer context handed to each entry is the desktop pointer for
 * screen-canvas menus, otherwise a controller.
 */
using Velletra.Base.Math;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ObjectsListMenuBindings : MenuBindingsAttachment
    {
        [SerializeField]
        private ScrollRect entriesScroller;

        /// <summary>
        /// Window size after a reset; each scroll to the bottom adds 10 more.
        /// </summary>
        private const int StartingNumEntriesToDisplay = 25;
        /// <summary>
        /// X is the first index and Y the end; every assignment here keeps X at 0, so the window
        /// always starts at the first entry.
        /// </summary>
        readonly ISetting<Int2> displayRange = new Setting<Int2>(new Int2(0, StartingNumEntriesToDisplay));

        private IContextAccessor context;

        /// <summary>
        /// Replaced in Awake by an empty-string setting, so filtering and the no-results check
        /// begin from "".
        /// </summary>
        Setting<string> searchString = new Setting<string>();

        /// <summary>
        /// Full sorted list; the scroll code caps the window at its count.
        /// </summary>
        private IReadonlyNotifyList<ObjectListMenuOption> allDisplayableEntries;
        /// <summary>
        /// The slice of the sorted list selected by displayRange, which is what the menu shows.
        /// </summary>
        private IReadonlyNotifyList<ObjectListMenuOption> currentDisplayedEntries;

        private DesktopPersistentMenusData menusData;

        private NotifyDictionaryListMapper<PropertyId, ObjectListMenuOption, ObjectListMenuOption> mapper;

        private void Awake()
        {
            bool isDesktopUI = HelperFunctions.IsScreenParentCanvas(gameObject);

            // May be null when the desktop pointer context or its data is missing; Close on
            // desktop relies on it.
            menusData = Singletons.DesktopScenePointerContext()?.Get<DisplaySpaceDataContainer>()?.GetIfExists<DesktopPersistentMenusData>();

            //If we're from the global menu, use the context from the pointer we opened it at
            if (isDesktopUI)
                context = Singletons.DesktopScenePointerContext();
            else
                context = Singletons.LeftControllerContext() ?? Singletons.RightControllerContext();

            // An id is dropped only when its create command's object type is a ContentTypeAsset;
            // if any step of the lookup is null the id is kept.
            NotifyDictionaryFilterer<PropertyId, IReadonlySetting<string>> onlyVisibles = new NotifyDictionaryFilterer<PropertyId, IReadonlySetting<string>>(Singletons.GlobalDataContainer().Get<VisibleObjectsData>().VisibleObjectData, (id, s) =>
            {
                //Don't show content assets
                if (Singletons.SessionController()?.CreateObjectController?.GetCreateCommandOfId(id)?.ObjectType is ContentTypeAsset)
                    return false;

                return true;
            });
            onlyVisibles.DisposeOnDestroy(this);

            searchString = new Setting<string>("");
            // Re-filters whenever searchString changes, and each entry's name setting is hooked in
            // as well. Matching is a case-insensitive substring test with a null name treated as
            // "": the search "LAM" keeps "Floor lamp".
            NotifyDictionaryFiltererDynamicWrapper<PropertyId, IReadonlySetting<string>, string> filteredObjects = new NotifyDictionaryFiltererDynamicWrapper<PropertyId, IReadonlySetting<string>, string>(onlyVisibles.Result, (id, objName, hook) =>
            {
                return new[] { objName.Hook(hook) };
            }, searchString, (str) => (id, objName) => objName.Translating(s => s ?? "").Value.ToLowerInvariant().Contains(str.ToLowerInvariant()));
            filteredObjects.DisposeOnDestroy(this);

            //Build the option wrapper
            NotifyDictionaryTranslator<PropertyId, IReadonlySetting<string>, ObjectListMenuOption> names = new NotifyDictionaryTranslator<PropertyId, IReadonlySetting<string>, ObjectListMenuOption>(filteredObjects.Result, (id, str) => new ObjectListMenuOption(context, id));
            names.DisposeOnDestroy(this);

            //Sort the options
            mapper = new NotifyDictionaryListMapper<PropertyId, ObjectListMenuOption, ObjectListMenuOption>(names.Result, (option, live) => live, (a, b) =>
            {
                var aName = (HelperFunctions.GetDynamicObjectName(a.Id).Value ?? "");
                var bName = (HelperFunctions.GetDynamicObjectName(b.Id).Value ?? "");
                return string.Compare(aName.ToLowerInvariant(), bName.ToLowerInvariant());
            });
            mapper.DisposeOnDestroy(this);

            //Range grabber
            NotifyListRangeGrabberDelayed<ObjectListMenuOption> ranged = new NotifyListRangeGrabberDelayed<ObjectListMenuOption>(mapper.Result, displayRange, Singletons.Scheduler().BaseScheduler);
            ranged.DisposeOnDestroy(this);

            allDisplayableEntries = mapper.Result;
            currentDisplayedEntries = ranged.Result;

            //Trimmed entries
            elementLists["Objects"] = currentDisplayedEntries;

            // True only when search text is entered and the shown list is empty, so an empty scene
            // with no search shows no message.
            bools["NoSearchResults"] = HelperFunctions.AndSetting(searchString.Translating(s => s != ""), currentDisplayedEntries.CountSetting.Translating(c => c == 0));
            strings["NoSearchResults"] = new Setting<string>("0 objects found");
            // When the full count changes, the bottom-of-scroll check runs again so the window can
            // grow while the view is still at the bottom.
            allDisplayableEntries.CountSetting.Bind(NumEntriesChanges).DisposeOnDestroy(this); //Update the display when the entries count changes

            searchString.Bind(ResetWindow).DisposeOnDestroy(this);


            ResetWindow();
        }

        /// <summary>
        /// Desktop closes by clearing the persistent explorer flag; other contexts close all
        /// popups.
        /// </summary>
        public void Close(VelletraPointerEvent cpe)
        {
            if (cpe.Context.IsDesktop())
                menusData.ObjectExplorerOpen.Value = false;
            else
                cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
        }

        public void SearchUpdated(string val)
        {
            searchString.Value = val;
        }

        public void ScrollValueChanged(Vector2 val)
        {
            // A normalized y near 0 means the view is at the bottom. The end grows by 10 but never
            // past the full count: with 25 shown and 30 in total it becomes 30, with 100 in total
            // 35.
            if (val.y <= .001f)
            {
                displayRange.Value = new Int2(0, Mathf.Clamp(displayRange.Value.Y + 10, 0, allDisplayableEntries.Count));
            }
        }

        private void ResetWindow()
        {
            //Reset the scroll position to the top
            entriesScroller.normalizedPosition = new Vector2(0, 1);
            // Goes back to 25 even when fewer entries exist; the window is only capped when it
            // grows.
            displayRange.Value = new Int2(0, StartingNumEntriesToDisplay);
        }

        private void NumEntriesChanges()
        {
            ScrollValueChanged(entriesScroller.normalizedPosition);
        }

        //A menu entry, return that it'll be the attachment that represents the object
        private class ObjectListMenuOption : IVelletraElement
        {
            public readonly PropertyId Id;
            private readonly IContextAccessor context;

            public ObjectListMenuOption(IContextAccessor context, PropertyId id)
            {
                this.context = context;
                Id = id;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<ObjectListMenuEntry>().Setup(context, Id);
            }
        }
    }
}
