/*
 * Switches a mobile access panel between a member-access view, an add-member view and a role box.
 * Start opens the access view. ShowAccessUI first calls RemoveUser on every
 * InviteMemberSelectedUserEntry in the scene, then shows the access content and hides the other
 * two. ShowAddMemberUI swaps the two views and titles the header with the current room's name.
 */
using Velletra.SystemProxy;
using Velletra.UI.Content;
using TMPro;
using UnityEngine;

public class ManageSpaceAccessMobileUI : MonoBehaviour
{
    #region Variables

    [SerializeField] private GameObject ManageAccessContent;
    [SerializeField] private GameObject AddMemberContent;
    [SerializeField] private TextMeshProUGUI addMemberHeader;
    [SerializeField] private GameObject RoleBox;

    #endregion

    #region Engine Functions

    void Start()
    {
        ShowAccessUI();
    }

    #endregion

    #region Custom Functions

    public void ShowAccessUI() 
    {
        foreach (var item in FindObjectsOfType<InviteMemberSelectedUserEntry>())
        {
            item.RemoveUser();
        }
        ManageAccessContent.SetActive(true);
        AddMemberContent.SetActive(false);
        RoleBox.SetActive(false);
    }

    public void ShowAddMemberUI() 
    {
        ManageAccessContent.SetActive(false);
        AddMemberContent.SetActive(true);
        // Reads the room from StoreMobileReference.room, so a room must be set before this view is
        // opened.
        addMemberHeader.text = "Add Member to " + StoreMobileReference.room.RoomName.Value;
    }

    public void EnableRoleBox()
    {
        Debug.Log("EnableRoleBox called");
        RoleBox.SetActive(true);
        Debug.Log("EnableRoleBox ended");
    }

    #endregion
}
