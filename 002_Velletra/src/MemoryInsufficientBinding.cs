/*
 * Exits the current session when the button is clicked, then destroys this object's whole root
 * hierarchy.
 */
using Velletra.SystemProxy;
using UnityEngine;


public class MemoryInsufficientBinding : MonoBehaviour
{

    public void OnExitSpaceButtonClicked() 
    {
        Singletons.SessionSelectionController().ExitSession();
        Destroy(transform.root.gameObject);
    }

}
