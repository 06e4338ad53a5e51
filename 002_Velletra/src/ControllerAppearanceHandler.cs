using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;

/// <summary>
/// Handles how the controller looks.  Can set the controller's color based on what the user's avatar color is.
/// Controller texture will be what it was for the device.
/// </summary>
public class ControllerAppearanceHandler : ControllerAttachment
{
    /// <summary>
    /// Child names that are looked up only as direct children, not deep children.
    /// </summary>
    private string[] controllerComponents = new[]
        { "button", "lgrip", "rgrip", "sys_button", "trackpad", "trigger" };

    private MeshRenderer bodyMR;
    private Material controllerMat;
    private Transform button;
    private Transform body;

    /// <summary>
    /// Sets up
    /// </summary>
    /// <param name="contMat">Should be a standard material, probably it's the controller material from the device.  
    /// Changing it here could impact other usages in the scene and may cause undesirable behavior.</param>
    public void Setup(Material contMat)
    {
        // The material is kept so the same one can be assigned on every avatar change.
        controllerMat = contMat;

        //Get the current user's avatar data so they can see their color on the bottoms of their controllers
        var userInfo = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.SubSettingReadonly(
            u => u?.AvatarData,
            null);

        // Subscribes to avatar changes, then applies the current value at once so the color is
        // correct before any change arrives.
        userInfo.ChangedEvent += UserInfoOnChangedEvent;
        

        UserInfoOnChangedEvent(userInfo.Value, null);
    }

    /// <summary>
    /// A null avatar falls back to the "darker_grey" legacy color.
    /// </summary>
    private void UserInfoOnChangedEvent(AvatarDataLive newvalue, AvatarDataLive oldvalue)
    {
        //Set the color on the bottoms of the controllers.  Rest of the device model is unchanged
        var avatarColor = newvalue != null 
            ? newvalue.PrimaryColor 
            : AssetsAccessor.LegacyColors.GetColor("darker_grey").ToColor4F();
        
        if (button == null)
        {
            // The "button" child is searched for only until it has been found once; without it, no
            // component is recolored.
            button = Velletra.EngineConnector.HelperFunctions.FindDeepChild(transform, "button");
        }
        
        if (button != null)
        {           
            for (int i = 0; i < controllerComponents.Length; i++)
            {
                var thisComponent = transform.Find(controllerComponents[i]);

                if (thisComponent != null)
                {
                    var mriTemp = thisComponent.GetComponent<MeshRenderer>();

                    //Preserve the texture that IS on the controller.  Just want to change the color.
                    var tempTex = mriTemp.material.mainTexture;
                    mriTemp.material = controllerMat;
                    mriTemp.material.mainTexture = tempTex;
                    
                    // Textured parts get white so the texture shows unchanged; untextured parts
                    // get a fixed grey.
                    if (mriTemp.material.mainTexture != null)
                    {
                        mriTemp.material.color = Color.white;
                    }
                    else
                    {
                        mriTemp.material.color = new Color(0.274509817f, 0.274509817f, 0.274509817f, 1);
                    }
                }
            }
        }
        
        if (body == null)
        {
            body = Velletra.EngineConnector.HelperFunctions.FindDeepChild(transform, "body");
        }

        if (body != null)
        {
            bodyMR = body.GetComponent<MeshRenderer>();
            bodyMR.material = controllerMat;
            // Only the body takes the avatar color.
            bodyMR.material.color = avatarColor.ToColor();
        }
    }
    
}
