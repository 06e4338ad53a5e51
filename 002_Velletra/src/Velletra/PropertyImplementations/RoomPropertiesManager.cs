/*
 * On Awake, attaches the global-properties updater and the room property component, bound to the
 * "room" container. Dispose shuts down every property-bound component on this object, including
 * those two.
 */
using Velletra.Base.Collections;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using System;
using UnityEngine;
using Velletra.LiveRoomSystem;

namespace Velletra.PropertyImplementations
{

    public class RoomPropertiesManager : MonoBehaviour, IDisposable
    {
        void Awake()
        {
            gameObject.AddComponent<GlobalPropertiesUpdateBehavior>().Setup(Singletons.SessionController().RoomSystem);
            gameObject.AddComponent<RoomProperties>().Setup(Singletons.SessionController().PropertiesSystem.GetContainer("room"));
        }

        public void Dispose()
        {
            GetComponents<IPropertyBoundComponent>().ForEach(c => { c.Shutdown(); });
        }
    }
}
