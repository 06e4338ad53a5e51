/*
 * Creates and positions an avatar's name-tag canvas. Initialize instantiates the prefab under this
 * object on the same layer and wires its name, location, volume and mute bindings. It then turns
 * the canvas to face backward and adds billboarding. SetVisible may run earlier, since its stored
 * flag is applied once the canvas exists.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.UI.Widgets;
using UnityEngine;

public class AvatarUiController : MonoBehaviour
{
    public GameObject TagMenu;
    
    protected readonly Vector2 menuSize = new(200, 30);
    
    private bool vis;
    
    /// <summary>
    /// Places the tag 0.1 above the given offset. Before Initialize creates the tag, this does
    /// nothing.
    /// </summary>
    public void SetHeight(float topOfAvatarOffset)
    {
        if (TagMenu != null)
        {
            TagMenu.transform.localPosition = new Vector3(0, topOfAvatarOffset + .1f, 0);
        }
    }

    public void SetVisible(bool vis)
    {
        this.vis = vis;
        
        if(TagMenu != null)
            TagMenu.gameObject.SetActive(vis);
        
    }

    public void Initialize(SessionUserWrapper user, IReadonlySetting<string> name, IReadonlySetting<string> loc,
        IReadonlySetting<float> volume)
    {
        TagMenu = Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Avatar Display Canvas"), transform);
        TagMenu.gameObject.layer = gameObject.layer;
        TagMenu.GetComponent<AvatarNameTagBindings>().Setup(name, loc, volume);
        
        var scriptToSetUp = TagMenu.GetComponentInChildren<MuteUserWidget>();
        scriptToSetUp.Setup(user);
        TagMenu.transform.SetParent(transform, false);

        TagMenu.transform.Rotate(Vector3.up, 180);

        TagMenu.gameObject.SetActive(vis);
        
        TagMenu.gameObject.AddComponent<BillboardBackFront>();
    }
}
