// Stand-in for UGUI's UnityEngine.EventSystems.BaseInput (com.unity.ugui).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// What input modules read: by default UnityEngine.Input, whose state the host sets each frame.
    /// A module's m_InputOverride can put another BaseInput in its place.
    /// </summary>
    public class BaseInput : UIBehaviour
    {
        public virtual bool mousePresent
        {
            get { return Input.mousePresent; }
        }

        public virtual bool GetMouseButtonDown(int button)
        {
            return Input.GetMouseButtonDown(button);
        }

        public virtual bool GetMouseButtonUp(int button)
        {
            return Input.GetMouseButtonUp(button);
        }

        public virtual Vector2 mousePosition
        {
            get { return Input.mousePosition; }
        }

        public virtual Vector2 mouseScrollDelta
        {
            get { return Input.mouseScrollDelta; }
        }

        public virtual bool touchSupported
        {
            get { return Input.touchSupported; }
        }

        public virtual int touchCount
        {
            get { return Input.touchCount; }
        }

        public virtual Touch GetTouch(int index)
        {
            return Input.GetTouch(index);
        }

        public virtual float GetAxisRaw(string axisName)
        {
            return Input.GetAxisRaw(axisName);
        }

        public virtual bool GetButtonDown(string buttonName)
        {
            return Input.GetButtonDown(buttonName);
        }
    }
}
