/*
 * Two ISplatterVisualizer implementations. The VR one instantiates the well-known splatter UI
 * prefab in Display, places it through UpdatePosition and destroys it in Shutdown. The desktop one
 * leaves every method empty. On the VR type, Display must run before UpdatePosition, because
 * splatterUI is only set there.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.EngineConnector;
using UnityEngine;

public class SplatterVisualizerVR : MonoBehaviour, ISplatterVisualizer
{
    GameObject splatterUI;
    ISplatProcessData splatPreviewData;
    IContextAccessor context;

    public void Display(IContextAccessor context, ISplatProcessData splatPreviewData, ISplatObjectProcessData splatObjectPreview)
    {
        this.context = context;
        this.splatPreviewData = splatPreviewData;

        splatterUI = Instantiate(Singletons.WellKnownAssets().SplatterUIPrefab);
    }

    public void UpdatePosition(Vector3 pos, Vector3 rot, Vector3 scl)
    {
        splatterUI.transform.position = pos;
        // Rotation is set as world Euler angles, while the scale is local to any parent.
        splatterUI.transform.eulerAngles = rot;
        splatterUI.transform.localScale = scl;
    }

    public void Shutdown()
    {
        splatPreviewData = null;

        Destroy(splatterUI);
    }
}

public class SplatterVisualizerDesktop : MonoBehaviour, ISplatterVisualizer
{
    public void Display(IContextAccessor context, ISplatProcessData splatData, ISplatObjectProcessData splatPreviewData)
    {
    }

    public void UpdatePosition(Vector3 pos, Vector3 rot, Vector3 scl)
    {
    }

    public void Shutdown()
    {
    }
}
