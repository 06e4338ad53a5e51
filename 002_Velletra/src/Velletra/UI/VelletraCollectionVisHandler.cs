/*
 * Makes a collection object's visibility follow its children. It is visible if any child
 * IVisHandler reports visible or if any child without a handler exists. It tracks children through
 * VelletraCollectionManager.Children, listens to each child handler's setting, and recomputes on
 * every add, remove or child change. As an IVisHandler itself, it publishes the result through
 * VisSetting and can be told to hold off applying it to its GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI
{
    [RequireComponent(typeof(VelletraCollectionManager))]
    public class VelletraCollectionVisHandler : MenuBindingsAttachment, IVisHandler
    {
        private bool visSetUp;
        private readonly ISetting<bool> visSetting = new Setting<bool>();
        private readonly List<IVisHandler> foundVisHandlers = new List<IVisHandler>();
        /// <summary>
        /// Set once per added child without a handler and unset once per removed one.
        /// </summary>
        private readonly CountedBool nonVisHandledChildren = new CountedBool();
        private bool blockAssignment;

        public IReadonlySetting<bool> VisSetting => visSetting;

        private void Start()
        {
            // The binding is disposed together with this component.
            GetComponent<VelletraCollectionManager>().Children.BindAll(ItemAdded, ItemRemoved).DisposeOnDestroy(this);

            // ItemAdded and ItemRemoved skip recomputing until this point, so one VisChanged here
            // covers everything bound so far.
            visSetUp = true;
            VisChanged();
        }

        private void ItemAdded(GameObject item)
        {
            var handler = item.GetComponent<IVisHandler>();
            if (handler != null)
            {
                foundVisHandlers.Add(handler);
                handler.VisSetting.ChangedEvent += VisChanged;
            }
            else
            {
                nonVisHandledChildren.Set();
            }

            if (visSetUp)
                VisChanged();
        }

        private void ItemRemoved(GameObject item)
        {
            var handler = item.GetComponent<IVisHandler>();
            if (handler != null)
            {
                handler.VisSetting.ChangedEvent -= VisChanged;
                foundVisHandlers.Remove(handler);
            }
            else
            {
                nonVisHandledChildren.Unset();
            }

            if (visSetUp)
                VisChanged();
        }

        private void VisChanged(bool newValue, bool oldValue) => VisChanged();

        private void VisChanged()
        {
            if (this.NullOrDestroyed())
                return;

            // Example: two handlers reporting false plus one plain child still gives true.
            var foundActiveHandler = foundVisHandlers.Any((v) => v.VisSetting.Value);
            visSetting.Value = foundActiveHandler || nonVisHandledChildren.IsSet;
            
            // While blocked, VisSetting still updates but the active state is left alone.
            if (!blockAssignment)
                gameObject.SetActive(VisSetting.Value);
        }

        public void BlockAssignment()
        {
            blockAssignment = true;
        }

        public void ReallowAssignment()
        {
            blockAssignment = false;
            
            if (gameObject.NullOrDestroyed())
                return;
            
            // If released before Start has run, the object is shown unconditionally because no
            // result exists yet.
            if (!visSetUp)
            {
                gameObject.SetActive(true);
                return;
            }
                
            gameObject.SetActive(VisSetting.Value);
        }
    }
}
