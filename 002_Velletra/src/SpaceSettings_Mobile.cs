/*
 * Mobile space settings panel that loads the room name into the field each time it is enabled and
 * writes edits back. The skybox menu opens 0.1 s after the button is clicked.
 */
using UnityEngine;

public class SpaceSettings_Mobile : MonoBehaviour
{

    [SerializeField] private VelletraInputField inputField;

    void OnEnable()
    {
        inputField.text = FindObjectOfType<StoreMobileReference>().GetRoomName();
    }

    public void OnSpaceNameEdited()
    {
        FindObjectOfType<StoreMobileReference>().UpdateRoomName(inputField.text);
    }

    public void OnChangeSkyboxClicked()
    {
        // Invoke finds the method by its name string, so renaming OnChangeSkyboxCalledDelayed
        // breaks this call.
        Invoke("OnChangeSkyboxCalledDelayed", 0.1f);
    }

    private void OnChangeSkyboxCalledDelayed()
    {
        FindObjectOfType<LibraryMenuMobile>().OpenSkyboxMenu();
    }



}
