/*
 * Holds the button, text and icon text for one view item.
 */
using TMPro;
using UnityEngine.UI;

public class NotifyViewItem : UnityEngine.MonoBehaviour
{
    public Button button;
    public TMP_Text text;
    public TMP_Text iconText;
}
