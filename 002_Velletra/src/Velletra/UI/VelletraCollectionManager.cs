/*
 * Keeps one instantiated prefab child per element of a named list in SrcBindings.elementLists,
 * mirroring add, move, replace and remove events into sibling order and Children. New objects
 * start inactive, with IVisHandler assignment blocked if they have one. LateUpdate then releases
 * them, either reallowing the handler or activating the object. After any change, an attached
 * ContentSizeFitter is switched off and on again over the next two frames to rebuild the layout.
 * Start subscribes and throws if the key is missing; OnDestroy unsubscribes with the same key.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    public class VelletraCollectionManager : MonoBehaviour
    {
        /// <summary>
        /// Appended in creation order. Sibling order, not this list, follows the element order.
        /// </summary>
        public readonly NotifyList<GameObject> Children = new();
        public bool IsInitialized;

        public GameObject ElementPrefab;
        /// <summary>
        /// Maps each element to its object; moves and removals look objects up here.
        /// </summary>
        private readonly Dictionary<IVelletraElement, GameObject> listElements = new();
        public MenuBindingsAttachment SrcBindings;
        public string CollectionSetting;
        /// <summary>
        /// Objects created since the last LateUpdate, held inactive until then.
        /// </summary>
        private List<GameObject> newCreations = new();
        /// <summary>
        /// Set by every change and consumed by the next LateUpdate.
        /// </summary>
        private bool shouldRefresh;
        /// <summary>
        /// Checked by the delayed fitter callbacks, which can run after this object is destroyed.
        /// </summary>
        private bool destroyed;

        protected void Start()
        {
            if (!Application.isPlaying)
                return;

            if (!SrcBindings.elementLists.ContainsKey(CollectionSetting))
                throw new KeyNotFoundException($"Could not find key {CollectionSetting} in {SrcBindings}'s element lists");
            
            SrcBindings.elementLists[CollectionSetting].ItemAddedEvent += OnItemAddedEvent;
            SrcBindings.elementLists[CollectionSetting].ItemIndexChangedEvent += OnItemIndexChangedEvent;
            SrcBindings.elementLists[CollectionSetting].ItemRemovedEvent += OnItemRemovedEvent;
            SrcBindings.elementLists[CollectionSetting].ItemChangedEvent += OnItemChangedEvent;

            // Existing elements are replayed through the add handler, so they are built the same
            // way as later additions.
            for (var i = 0; i < SrcBindings.elementLists[CollectionSetting].Count; i++)
                OnItemAddedEvent(SrcBindings.elementLists[CollectionSetting], SrcBindings.elementLists[CollectionSetting][i], i);

            shouldRefresh = true;

            IsInitialized = true;
        }

        private void OnItemChangedEvent(IReadonlyNotifyList<IVelletraElement> list, int index)
        {
            //tear down current item
            var childTrans = transform.GetChild(index);
            
            // Destroy is deferred, so unparenting first removes the old object from the child
            // indexes at once and the replacement's SetSiblingIndex lands correctly.
            childTrans.transform.SetParent(null);
            var oldGo = childTrans.gameObject;
            Children.Remove(oldGo);
            // Reverse lookup by value over the whole dictionary.
            var oldKey = listElements.FirstOrDefault(kv => kv.Value == oldGo).Key;
            if (oldKey != null)
                listElements.Remove(oldKey);
            Destroy(oldGo);
            
            //build back up new item
            var item = list[index];
            // The replacement is added to Children in place of the destroyed child.
            listElements[item] = Instantiate(ElementPrefab, transform);
            Children.Add(listElements[item]);
            listElements[item].SetLayerRecursive(this.gameObject.layer);
            
            listElements[item].transform.SetSiblingIndex(index);
            item.ElementBuilt(listElements[item]);

            var visHandler = listElements[item].GetComponent<IVisHandler>();
            if (visHandler != null)
                visHandler.BlockAssignment();

            newCreations.Add(listElements[item]);
            listElements[item].SetActive(false);

            shouldRefresh = true;
        }

        private void OnItemAddedEvent(IReadonlyNotifyList<IVelletraElement> list, IVelletraElement item, int index)
        {
            var newItem = Instantiate(ElementPrefab, transform);
            Children.Add(newItem);
            listElements[item] = newItem;
            listElements[item].SetLayerRecursive(this.gameObject.layer);
            // Example: an element added at index 2 is instantiated as the last child and moved to
            // third place.
            listElements[item].transform.SetSiblingIndex(index);
            item.ElementBuilt(listElements[item]);

            var visHandler = listElements[item].GetComponent<IVisHandler>();
            if (visHandler != null)
                visHandler.BlockAssignment();

            newCreations.Add(listElements[item]);
            listElements[item].SetActive(false);

            shouldRefresh = true;
        }

        private void OnItemIndexChangedEvent(IReadonlyNotifyList<IVelletraElement> list, IVelletraElement item,
            int previndex, int index)
        {
            // Only the sibling position changes; the object is reused.
            listElements[item].transform.SetSiblingIndex(index);

            shouldRefresh = true;
        }

        private void OnItemRemovedEvent(IReadonlyNotifyList<IVelletraElement> list, IVelletraElement item)
        {
            var go = listElements[item];
            Children.Remove(go);
           
            // Unparented before the deferred Destroy, for the same index reason as in
            // OnItemChangedEvent.
            listElements[item].transform.SetParent(null);

            var gameObject = listElements[item];
            // Dropped from the pending list, so LateUpdate does not touch the removed object.
            if (newCreations.Contains(gameObject))
                newCreations.Remove(gameObject);

            listElements.Remove(item);
            
            Destroy(gameObject);

            shouldRefresh = true;
        }

        private void LateUpdate()
        {
            if (newCreations.Count > 0)
            {
                foreach (var newCreation in newCreations)
                {
                    // Skips objects that were replaced or removed before this LateUpdate.
                    if (newCreation.NullOrDestroyed())
                        continue;
                    
                    var visHandler = newCreation.GetComponent<IVisHandler>();

                    if (visHandler != null)
                    {
                        // Visibility is left to the handler instead of forcing the object active.
                        visHandler.ReallowAssignment();
                    }
                    else
                    {
                        newCreation.SetActive(true);
                    }
                }
                
                newCreations.Clear();
            }
            
            //Shitty fix, need to trigger a rebuild of the layout by toggling ContentSizeFitter like this, but want to wait an extra frame after adding the element for it to have been initialized
            if (shouldRefresh && GetComponent<ContentSizeFitter>() != null)
            {
                // Example: a change seen in one LateUpdate turns the fitter off one frame later
                // and back on a frame after that.
                Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
                {
                    if (destroyed) return;
                    GetComponent<ContentSizeFitter>().enabled = false;
                    Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
                    {
                        if (destroyed) return;
                        GetComponent<ContentSizeFitter>().enabled = true;
                    }, nameof(LateUpdate));
                }, nameof(LateUpdate));

                // Cleared at once, so several changes seen in one LateUpdate schedule a single
                // toggle.
                shouldRefresh = false;
            }
        }

        private void OnDestroy()
        {
            destroyed = true;
            SrcBindings.elementLists[CollectionSetting].ItemAddedEvent -= OnItemAddedEvent;
            SrcBindings.elementLists[CollectionSetting].ItemIndexChangedEvent -= OnItemIndexChangedEvent;
            SrcBindings.elementLists[CollectionSetting].ItemRemovedEvent -= OnItemRemovedEvent;
            SrcBindings.elementLists[CollectionSetting].ItemChangedEvent -= OnItemChangedEvent;
        }
    }
}
