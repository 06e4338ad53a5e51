/*
 * Fills a menu's inherited string, bool and element-list bindings for one selected property
 * container, several containers, or none. For a single container, Setup creates one
 * PartGroupedPropertiesManager for the container and, if allowed, one for each child. Each manager
 * filters properties and groups them by PropertyGroupKey. The grouped dictionaries are merged,
 * turned into a list sorted by category order, and translated into group options whose
 * ElementBuilt sets up the UI group. The managers are disposed in OnDestroy, while the later
 * pipeline stages are registered with DisposeOnDestroy. Back navigation pops the VR or desktop
 * menu stack and reopens the entry below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class PropertiesMenu : MenuBindingsAttachment
    {
        /// <summary>
        /// Holds every manager Setup creates; OnDestroy disposes them, because they are not
        /// registered with DisposeOnDestroy like the combiner, mapper and translator.
        /// </summary>
        private List<PartGroupedPropertiesManager> AllGroupedPartDicts = new List<PartGroupedPropertiesManager>();

        private class PropertyMenuGroupOption : IVelletraElement
        {
            private readonly PropertiesMenu propsMenu;
            private readonly IReadonlyNotifyDictionary<string, IProperty> properties;
            private readonly PropertyGroupKey groupKey;
            /// <summary>
            /// True when the group's key has an obId, meaning its properties come from a child part
            /// rather than the root container.
            /// </summary>
            private bool isSubPart;

            public PropertyMenuGroupOption(PropertiesMenu propsMenu, IReadonlyNotifyDictionary<string, IProperty> properties, PropertyGroupKey groupKey, bool isSubPart)
            {
                this.propsMenu = propsMenu;
                this.properties = properties;
                this.groupKey = groupKey;
                this.isSubPart = isSubPart;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<PropertyMenuGroup>().Setup(propsMenu, properties, groupKey, isSubPart);
            }
        }

        /// <summary>
        /// Properties of one container, category and part share a key, so they form one group.
        /// obId is null for the root container and holds the part's id for child parts.
        /// </summary>
        public class PropertyGroupKey
        {
            public readonly PropertySetManager InContainer;
            public readonly PropertyCategory Category;
            public readonly PropertyId obId;

            public PropertyGroupKey(PropertySetManager InContainer, PropertyCategory Category, PropertyId obId)
            {
                this.InContainer = InContainer;
                this.Category = Category;
                this.obId = obId;
            }

            /// <summary>
            /// Container is compared by reference, category by its Id only, and the part id with
            /// Equals, so two keys with distinct category objects that share an Id count as equal.
            /// </summary>
            public override bool Equals(object obj) => obj is PropertyGroupKey k && k.InContainer == InContainer && k.Category?.Id == Category?.Id && Equals(k.obId, obId);

            /// <summary>
            /// XORs the same three parts that Equals compares, so equal keys hash alike; a null
            /// part contributes 0.
            /// </summary>
            public override int GetHashCode() => (InContainer?.GetHashCode() ?? 0) ^ (Category?.Id?.GetHashCode() ?? 0) ^ (obId?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// Runs a two-stage live pipeline: a dynamic filter over the container's properties, then a
        /// grouper over the filter's result, exposed as Res.
        /// </summary>
        private class PartGroupedPropertiesManager : IDisposable
        {
            public IReadonlyNotifyDictionary<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>> Res;

            private NotifyDictionaryFiltererDynamic<string, IProperty> definedPropsFilterer;
            private NotifyDictionaryGrouper<string, IProperty, PropertyGroupKey> grouper;

            public PartGroupedPropertiesManager(PropertySetManager container, PropertyId partId = null, List<string> propsToInclude = null)
            {
                // A property stays only if the content policy allows it, its BaseMeta is set, it
                // is ShowOnRoot when a partId is given, it is not Hidden-category or readonly
                // unless ShowReadonlyPropertyValues is on, and its identifier is in propsToInclude
                // when that list is given. The hooks re-run the check when the property's BaseMeta
                // or that setting changes.
                definedPropsFilterer = new NotifyDictionaryFiltererDynamic<string, IProperty>(container.AllProperties, (s, p) => RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:properties:" + p.Identifier, container) && p.BaseMeta.Value != null && (partId == null || p.BaseMeta.Value.ShowOnRoot) && (p.BaseMeta.Value.Category.Id != WellKnownPropertyCategories.Hidden.Id || UserSettings.Instance.ShowReadonlyPropertyValues.Value) && (!p.BaseMeta.Value.Readonly || UserSettings.Instance.ShowReadonlyPropertyValues.Value) && (propsToInclude == null || propsToInclude.Contains(p.Identifier)),
                    (id, p, hook) => new IDisposable[]
                    {
                        p.BaseMeta.Hook(hook),
                        UserSettings.Instance.ShowReadonlyPropertyValues.Hook(hook),
                    });
                // The key uses the property's own Container, not the constructor argument, and
                // falls back to the Hidden category when BaseMeta has no value.
                grouper = new NotifyDictionaryGrouper<string, IProperty, PropertyGroupKey>(definedPropsFilterer.Result, (s, property) => new PropertyGroupKey(property.Container, property.BaseMeta.Value?.Category ?? WellKnownPropertyCategories.Hidden, partId));
                Res = grouper.Result;
            }

            public void Dispose()
            {
                // The grouper is disposed before the filterer whose result it reads.
                grouper.Dispose();
                definedPropsFilterer.Dispose();
            }
        }
        /// <summary>
        /// Shared by all three setup methods and flipped by ToggleShowHide.
        /// </summary>
        private Setting<bool> visible = new Setting<bool>(true);

        public void Setup(PropertySetManager container, bool isVr, bool showChildProps = false, List<string> propsToInclude = null)
        {
            // The room globals container gets the title "Properties: Environment"; any other
            // container gets "Properties: " followed by its live name value.
            strings["Title"] = container.GetStringProperty("name").Current.Translating((n) => "Properties: " + (container.AbsoluteId == PropertyDefs.RoomGlobals ? "Environment" : n.Value));
            bools["IsVr"] = new Setting<bool>(isVr);

            // The root manager has no part id, so its keys have a null obId and the ShowOnRoot
            // check does not apply; propsToInclude limits only this root manager.
            AllGroupedPartDicts.Add(new PartGroupedPropertiesManager(container, propsToInclude: propsToInclude));

            bool canExpandChildProps = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:expandChildProperties", container);
            // Child managers are added only when the caller asks for them and the
            // expandChildProperties policy allows it; each child's absolute id becomes its partId.
            if (showChildProps && canExpandChildProps)
                container.AllChildren.ForEach(c =>
                {
                    AllGroupedPartDicts.Add(new PartGroupedPropertiesManager(c.Value, c.Value.AbsoluteId));
                });

            // Collects each manager's grouped dictionary, root first, so the combiner can merge
            // them into one key space.
            IReadonlyNotifyDictionary<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>>[] allDicts = new IReadonlyNotifyDictionary<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>>[AllGroupedPartDicts.Count];
            for(int i = 0; i < AllGroupedPartDicts.Count; ++i)
            {
                allDicts[i] = AllGroupedPartDicts[i].Res;
            }
            NotifyDictionaryCombiner<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>> groupCombiner = new NotifyDictionaryCombiner<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>>(allDicts);
            groupCombiner.DisposeOnDestroy(this);

            NotifyDictionaryListMapper<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>, Tuple<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>>> listWithKey =
                new NotifyDictionaryListMapper<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>, Tuple<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>>>
                (groupCombiner.Result, (s, p) => Tuple.Create(s, p), (propertyGroupA, propertyGroupB) => (int)(1000 * (propertyGroupA.Item1.Category.Order - propertyGroupB.Item1.Category.Order)));
            listWithKey.DisposeOnDestroy(this);

            var elements = new NotifyListTranslator<Tuple<PropertyGroupKey, IReadonlyNotifyDictionary<string, IProperty>>, PropertyMenuGroupOption>(
                listWithKey.Result,
                (e) => new PropertyMenuGroupOption(this, e.Item2, e.Item1, e.Item1.obId != null));
            elements.DisposeOnDestroy(this);

            bools["Visible"] = visible;

            bools["ShowMessageConsole"] = UserSettings.Instance.ShowPropertiesConsole;
            changeableBools["ShowMessageConsole"] = UserSettings.Instance.ShowPropertiesConsole;

            // A live policy value, so the advanced-options permission below follows policy changes
            // while the menu exists.
            var canEditJournal= RoleAndPermissionHelpers.EvaluateContentPolicy("space:changePropertyGenerators", container);
            canEditJournal.DisposeOnDestroy(this);

            elementLists["PropertyGroups"] = elements.Result;
            // Both the shown flag and the changeable flag bind to the same user setting, so
            // toggling one updates the other.
            bools["ShowAdvancedProperties"] = UserSettings.Instance.ShowAdvancedPropertyOptions; //Same toggle for both
            changeableBools["ShowingAdvancedOptions"] = UserSettings.Instance.ShowAdvancedPropertyOptions;
            bools["CanShowAdvancedProperties"] = canEditJournal.LiveValue;

            // Back is offered only when the stack for the current mode holds more than one entry,
            // matching the guard in BackToPrevPropsMenu.
            bools["HasBack"] = (isVr ? RoomMenuInitializer.SpatialDesktopPropertiesMenuController.PropsMenuStack.CountSetting : RoomMenuInitializer.DesktopPropertiesMenuController.PropsMenuStack.CountSetting).Translating((c) => c > 1);
        }

        /// <summary>
        /// For several containers, only the count goes into the title; no groups are listed and
        /// advanced options stay off.
        /// </summary>
        public void SetupMulti(PropertySetManager[] containers, bool isVr, bool showChildProps = false, List<string> propsToInclude = null)
        {
            strings["Title"] = new Setting<string>($"{containers.Length} Selections");
            bools["IsVr"] = new Setting<bool>(isVr);

            bools["Visible"] = visible;

            bools["ShowMessageConsole"] = UserSettings.Instance.ShowPropertiesConsole;
            changeableBools["ShowMessageConsole"] = UserSettings.Instance.ShowPropertiesConsole;

            elementLists["PropertyGroups"] = new NotifyList<IVelletraElement>();
            bools["ShowAdvancedProperties"] = UserSettings.Instance.ShowAdvancedPropertyOptions; //Same toggle for both
            changeableBools["ShowingAdvancedOptions"] = UserSettings.Instance.ShowAdvancedPropertyOptions;
            bools["CanShowAdvancedProperties"] = new Setting<bool>(false);

            bools["HasBack"] = (isVr ? RoomMenuInitializer.SpatialDesktopPropertiesMenuController.PropsMenuStack.CountSetting : RoomMenuInitializer.DesktopPropertiesMenuController.PropsMenuStack.CountSetting).Translating((c) => c > 1);
        }

        /// <summary>
        /// Same bindings as SetupMulti, with a fixed title and no groups.
        /// </summary>
        public void SetupEmpty(bool isVr)
        {
            strings["Title"] = new Setting<string>($"No Selection");
            bools["IsVr"] = new Setting<bool>(isVr);

            bools["Visible"] = visible;

            bools["ShowMessageConsole"] = UserSettings.Instance.ShowPropertiesConsole;
            changeableBools["ShowMessageConsole"] = UserSettings.Instance.ShowPropertiesConsole;

            elementLists["PropertyGroups"] = new NotifyList<IVelletraElement>();
            bools["ShowAdvancedProperties"] = UserSettings.Instance.ShowAdvancedPropertyOptions; //Same toggle for both
            changeableBools["ShowingAdvancedOptions"] = UserSettings.Instance.ShowAdvancedPropertyOptions;
            bools["CanShowAdvancedProperties"] = new Setting<bool>(false);

            bools["HasBack"] = (isVr ? RoomMenuInitializer.SpatialDesktopPropertiesMenuController.PropsMenuStack.CountSetting : RoomMenuInitializer.DesktopPropertiesMenuController.PropsMenuStack.CountSetting).Translating((c) => c > 1);
        }

        public void BackToPrevPropsMenu(VelletraPointerEvent ev)
        {
            NotifyList<PropertyMenuStackEntry> propsMenuStack;
            if (ev.Context.IsVr())
                propsMenuStack = RoomMenuInitializer.SpatialDesktopPropertiesMenuController.PropsMenuStack;
            else
                propsMenuStack = RoomMenuInitializer.DesktopPropertiesMenuController.PropsMenuStack;

            Debug.Log(propsMenuStack.Count);

            // With one entry there is nothing to go back to; with three, the third is removed and
            // the second is reopened.
            if (propsMenuStack.Count < 2)
                return;

            propsMenuStack.RemoveAt(propsMenuStack.Count-1);

            PropertyMenuStackEntry entry = propsMenuStack[propsMenuStack.Count-1];

            if(ev.Context.IsVr())
                RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(ev.Context, true, entry.Selection, StackAction.Ignore, entry.PropFilter);
            else
                RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(true, entry.Selection, StackAction.Ignore, entry.PropFilter);
        }

        public void CloseVrMenu(VelletraPointerEvent ev)
        {
            // Outside VR this does nothing.
            if (ev.Context.IsVr()) ev.Context.Get<IPopupPlacer>().CloseAllPopups();
        }

        public void ToggleShowHide()
        {
            visible.Toggle();
        }

        private void OnDestroy()
        {
            // Runs the base cleanup and then disposes each manager Setup created; the methods that
            // show several or no containers add none, so for them the loop is empty.
            base.OnDestroy();
            foreach (var partDispoables in AllGroupedPartDicts)
            {
                partDispoables.Dispose();
            }
        }
    }
}
