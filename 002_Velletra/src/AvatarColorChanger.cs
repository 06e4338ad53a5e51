/*
 * Recolors the primary and secondary parts of an avatar and enables saving. Setup must run first:
 * it collects the AvatarColorMaintainer of each object tagged "primaryColor" or "secondaryColor"
 * on the new avatar and records their current material colors. OnColorChanged, called by the
 * AvatarColor swatches, paints one group, keeps both colors current and sends them to
 * VelletraAvatarView. Cancel and Save start disabled, are enabled by a color change or an import,
 * and are disabled again by a save, which goes through ProfileMenuControllerBindings for whichever
 * avatar view is active.
 */
using System.Collections;
using System.Collections.Generic;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;


public class AvatarColorChanger : MonoBehaviour
{
    /// <summary>
    /// Static, so each Setup call replaces the lists used by every instance of this component.
    /// </summary>
    private static List<AvatarColorMaintainer> primaryColorMaintainer;
    private static List<AvatarColorMaintainer> secondaryColorMaintainer;

    /// <summary>
    /// The two colors are always sent together to SaveColor, so changing one group resends the
    /// other group's last known color.
    /// </summary>
    private Color primaryCol;
    private Color secondaryCol;

    [SerializeField] private VelletraAvatarView velletraAvatarView;
    [SerializeField] private Button CancelButton;
    [SerializeField] private Button saveChangesButton;
    [SerializeField] private Scrollbar scrollbar;
    private ProfileMenuControllerBindings profileMenuControllerBindings = null;
    
    [SerializeField] RpmAvatarView rpmAvatarView;

    IEnumerator Start()
    {
        // Waits one second before disabling the buttons and setting the scrollbar to 1, so these
        // run after the other Start-time setup.
        yield return new WaitForSeconds(1f);
        CancelButton.interactable = false;
        saveChangesButton.interactable = false;
        scrollbar.value = 1;
    }

    public void Setup(GameObject newOb)
    {
        primaryColorMaintainer = new List<AvatarColorMaintainer>();
        secondaryColorMaintainer = new List<AvatarColorMaintainer>();

        // Each tagged entry is cast to GameObject, and its maintainer is stored for later
        // recoloring.
        var primaryObjs = newOb.GetComponent<HoloComponentAccessor>().TaggedComponents.GetByKey("primaryColor");

        foreach (var obj in primaryObjs)
        {
            primaryColorMaintainer.Add((obj as GameObject).GetComponent<AvatarColorMaintainer>());

            // The read runs on every iteration, so primaryCol ends up holding the color of the
            // last tagged object.
            primaryCol = (obj as GameObject).GetComponent<SkinnedMeshRenderer>().sharedMaterial.GetMatColor();
        }

        var secondaryObjs = newOb.GetComponent<HoloComponentAccessor>().TaggedComponents.GetByKey("secondaryColor");

        foreach (var obj in secondaryObjs)
        {
            secondaryColorMaintainer.Add((obj as GameObject).GetComponent<AvatarColorMaintainer>());

            secondaryCol = (obj as GameObject).GetComponent<SkinnedMeshRenderer>().sharedMaterial.GetMatColor();

        }
    }

    public void OnColorChanged(Color color, bool isPrimary)
    {
        if (isPrimary)
        {
            foreach (var obj in primaryColorMaintainer)
            {
                if (obj.TryGetComponent<MeshRenderer>(out var meshRend))
                {
                    // The Color(r, g, b) constructor sets alpha to 1, so a pick of (1, 0, 0, 0.5)
                    // is applied as opaque red. Writing sharedMaterial changes every renderer that
                    // shares that material.
                    meshRend.sharedMaterial.SetMatColor(new Color(color.r, color.g, color.b));
                }

                // An object can have both renderer kinds, and each kind it has is updated.
                if (obj.TryGetComponent<SkinnedMeshRenderer>(out var skinMeshRend))
                {
                    skinMeshRend.sharedMaterial.SetMatColor(new Color(color.r, color.g, color.b));
                }

                // The stored color keeps the picked alpha, unlike the materials. It is set only
                // inside the loop, so an empty group leaves primaryCol unchanged.
                primaryCol = color;
            }
        }
        else
        {
            foreach (var obj in secondaryColorMaintainer)
            {
                if (obj.TryGetComponent<MeshRenderer>(out var meshRend))
                {
                    meshRend.sharedMaterial.SetMatColor(new Color(color.r, color.g, color.b));
                }

                if (obj.TryGetComponent<SkinnedMeshRenderer>(out var skinMeshRend))
                {
                    skinMeshRend.sharedMaterial.SetMatColor(new Color(color.r, color.g, color.b));
                }

                secondaryCol = color;
            }
        }

        // The view is looked up on first use when it is not assigned in the inspector.
        if (velletraAvatarView == null)
        {
            velletraAvatarView = FindObjectOfType<VelletraAvatarView>();
        }
        velletraAvatarView.SaveColor(primaryCol, secondaryCol);

        // Any color change makes the edit cancellable and savable.
        CancelButton.interactable = true;
        saveChangesButton.interactable = true;
    }

    public void OnSaveButtonClicked()
    {
        CancelButton.interactable = false;
        saveChangesButton.interactable = false;
        // The bindings are looked up once and then cached in the field.
        if(profileMenuControllerBindings == null)
        {
            profileMenuControllerBindings = FindObjectOfType<ProfileMenuControllerBindings>();
        }        
        // The Velletra view is checked first. If neither view is active, nothing is saved,
        // although both buttons are already disabled.
        if (velletraAvatarView.gameObject.activeSelf)
        {
            profileMenuControllerBindings.SaveProfileChanges_Mobile("cavview");
        }
        else if (rpmAvatarView.gameObject.activeSelf)
        {
            profileMenuControllerBindings.SaveProfileChanges_Mobile("rpmview");
        }
        
        
    }

    /// <summary>
    /// An import only re-enables the buttons; it applies no color.
    /// </summary>
    public void OnImportButtonClicked()
    {
        CancelButton.interactable = true;
        saveChangesButton.interactable = true;
    }
}
