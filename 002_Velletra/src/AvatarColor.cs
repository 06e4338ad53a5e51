/*
 * A color swatch button: on Start it reads its Image color, rebinds its Button click to
 * OnColorChosen and finds an AvatarColorChanger if none is set; a click forwards that color and
 * the primary flag to the changer.
 */
using UnityEngine;
using UnityEngine.UI;


public class AvatarColor : MonoBehaviour
{
    [SerializeField] Color color;
    [SerializeField] bool isPrimaryColor;
    [SerializeField] AvatarColorChanger avatarColorChanger;

    
    void Start()
    {
        // The Image color replaces the serialized value, so the color sent is always the one the
        // swatch displays.
        color = GetComponent<Image>().color;

        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(OnColorChosen);

        gameObject.name += "_" + Time.deltaTime;

        if(avatarColorChanger == null)
        {
            avatarColorChanger = FindObjectOfType<AvatarColorChanger>();
        }
    }

    public void OnColorChosen()
    {
        Debug.Log(gameObject.name + " : " + (avatarColorChanger == null));
        avatarColorChanger.OnColorChanged(color, isPrimaryColor);
    }
}
