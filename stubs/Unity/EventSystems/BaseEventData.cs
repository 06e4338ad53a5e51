// Stand-in for UGUI's UnityEngine.EventSystems.AbstractEventData and BaseEventData (com.unity.ugui).
namespace UnityEngine.EventSystems
{
    /// <summary>Event data with a "used" flag that handlers set to stop further processing.</summary>
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used
        {
            get { return m_Used; }
        }

        public virtual void Reset()
        {
            m_Used = false;
        }
    }

    /// <summary>Event data tied to an EventSystem: the module that made it and the selection.</summary>
    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set
            {
                if (m_EventSystem != null)
                    m_EventSystem.SetSelectedGameObject(value, this);
            }
        }
    }
}
