/*
 * Builds the ancestor list for an object's context menu. Setup collects every object in the parent
 * chain that has a type identifier. It publishes their tracked ids as list elements, and each
 * element passes its id to the row it is built into.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ContextMenuHierarchyBindings : MenuBindingsAttachment
    {
        public Setting<bool> ShouldShowHierarchy = new Setting<bool>(false);

        public void Setup(PropertyId id)
        {
            var list = Singletons.SessionObjectTracker().FindGameObjectWithId(id).GetComponentsInAllParents<ObjectTypeIdentifier>();
            // Reverses the order returned by the ancestor search before the ids are added.
            list.Reverse();

            var res = new NotifyList<PropertyId>();
            // The hierarchy is only shown when more than one typed object is in the chain. A lone
            // object yields an empty list.
            ShouldShowHierarchy = new Setting<bool>(list.Count > 1);

            if (ShouldShowHierarchy.Value)
            {
                foreach (var item in list)
                {
                    res.Add(Singletons.SessionObjectTracker().FindIdWithGameObject(item.gameObject));
                }
            }


            var translated = new NotifyListTranslator<PropertyId, HierarchyOption>(res, liveId => new HierarchyOption(liveId));
            elementLists["HierarchyResults"] = translated.Result;
        }

        private class HierarchyOption : IVelletraElement
        {
            public readonly PropertyId Id;

            public HierarchyOption(PropertyId id)
            {
                Id = id;
            }

            public void ElementBuilt(GameObject element)
            {
                // Each built row needs a ContextMenuHierarchyOption component, which receives the
                // id.
                element.GetComponent<ContextMenuHierarchyOption>().Setup(Id);
            }
        }
    }
}
