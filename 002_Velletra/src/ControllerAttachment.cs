using UnityEngine;

//A basic controller attachment to allow context setup handling
public class ControllerAttachment : MonoBehaviour
{
    /// <summary>
    /// Set by SetContext; it stays null until that call.
    /// </summary>
    protected IContextAccessor Context;

    public void SetContext(IContextAccessor context)
    {
        Context = context;
    }

    public IContextAccessor GetContext()
    {
        return Context;
    }
}
