/*
 * Stands in as an EventSystem input module that produces no input. Awake installs a plain
 * BaseInput as the input override without running the base Awake, and every processing, pointer
 * and event override either does nothing or returns null or false. The module always reports
 * itself as supported and ready to activate, so the EventSystem can select it while the UI
 * receives no events from it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputFaker : StandaloneInputModule
{
    protected override void Awake()
    {
        m_InputOverride = gameObject.AddComponent<BaseInput>();
    }

    public override void ActivateModule()
    {}

    public override void DeactivateModule()
    {}

    public override void Process()
    { }

    public override void UpdateModule()
    {}

    public override bool IsModuleSupported()
    {
        return true;
    }

    

    protected override AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
    {
        return null;
    }

    protected override BaseEventData GetBaseEventData()
    {
        return null;
    }

    public override bool IsPointerOverGameObject(int pointerId)
    {
        return false;
    }

    public override bool ShouldActivateModule()
    {
        return true;
    }

    protected override MouseState GetMousePointerEventData()
    {
        return null;
    }

    protected override MouseState GetMousePointerEventData(int id)
    {
        return null;
    }

    protected override void ProcessMove(PointerEventData pointerEvent)
    { }

    protected override void ProcessDrag(PointerEventData pointerEvent)
    { }
}
