/*
 * Holds references to a divider, a back button, a header and some components; OpenSkyboxMenu has
 * an empty body.
 */
using TMPro;
using UnityEngine;

public class LibraryMenuMobile : MonoBehaviour
{
    [SerializeField] GameObject divider;

    [SerializeField] GameObject BackButton;

    [SerializeField] TextMeshProUGUI header;

    [SerializeField] GameObject[] components;
    
    public void OpenSkyboxMenu()
    {
        
    }
}
