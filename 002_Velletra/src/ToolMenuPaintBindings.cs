/*
 * Drives the paint tool menu around the PaintStateData material selection in the current display
 * context. Awake binds a label, the apply-as-copy toggle and a preview to that selection; Start,
 * which Unity runs after Awake so context is already set, instantiates the fill selector and hands
 * it SelectMaterial as its callback. Choosing an asset-based material opens its properties menu,
 * on desktop or spatially depending on the context.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Misc;
using Velletra.Comm.Comm;
using UnityEngine;
using Velletra.UI;
using Velletra.UI.Content;
using Velletra.Comm;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;

public class ToolMenuPaintBindings : MenuBindingsAttachment
{
    [SerializeField] private Transform linkSelectorContainer = null;
    private ISetting<PaintStateData.MaterialSource> selectedPaintMat;
    private IContextAccessor context;

    void Awake()
    {
        var mc = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
        context = mc.GetContext();

        selectedPaintMat = context.Get<DisplaySpaceDataContainer>().Get<PaintStateData>().MaterialToPaintWith;

        // Current selection
        strings["CurrentSelection"] = selectedPaintMat.SubSettingReadonly(i =>
        {
            if (i == null)
                return new Setting<string>("None");

            if (i.FromAsset != null)
            {
                var contx = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(i.FromAsset);
                return new MultiTranslatingSetting<int, string, string>(
                    contx.ContainerContexts.CountSetting,
                    contx.GetStringProperty("name").Current.Translating(c => c.Value),
                    (ctxtCount, currName) => ctxtCount > 0 && !string.IsNullOrEmpty(currName) ? currName : "Missing"
                );
            }
            else if (i.FromLibrary != null)
            {
                // ndo is null when no object exists for this id, and the returned setting is then
                // null as well.
                var ndo = Singletons.NotifyController().Notify.ObjectsSystem.GetNdoIfExists(i.FromLibrary);

                return ndo?.Name;
            }

            return new Setting<string>("None");
        });

        var applyAsCopySetting = context.Get<DisplaySpaceDataContainer>().Get<PaintStateData>().ApplyAsCopy;

        // The PaintStateData setting itself is bound rather than a translated copy, so menu
        // changes reach the paint state.
        changeableBools["ApplyAsCopy"] = applyAsCopySetting;

        var preview = HelperFunctions.GetPreviewOfContainer(this, selectedPaintMat, null);

        // A missing preview maps to a null texture, which makes HasPreview false.
        var thumbnail = preview.Translating(tuv => (Texture) tuv?.Texture);
        textures["Preview"] = thumbnail;
        bools["HasPreview"] = thumbnail.Translating(t => t != null);
    }

    void Start()
    {
        // Set up fill selector
        var materialContentType = new MaterialContentType { Usage = MaterialContentType.MaterialType.Fill };
        var linkSelectorObj = Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Paint Fill Selector"),
            linkSelectorContainer);
        // SelectMaterial becomes the selector's callback, so picks made there update the shared
        // selection.
        linkSelectorObj.GetComponentInChildren<LinkSelectorMenuBindings>()
            .Setup(context, materialContentType, SelectMaterial, AssetsAccessor.Images.Instance.StringToTexture("skybox_default"));
    }

    private void SelectMaterial(PaintStateData.MaterialSource newValue)
    {
        // The selection is stored first, so a library choice or a cleared selection still reaches
        // PaintStateData even though no properties menu opens.
        selectedPaintMat.Value = newValue;

        // Go to prims props w/hist
        if (newValue == null || newValue.FromAsset == null) return;

        if ((context.IsDesktop()))
        {
            RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(new NodeSelection(selectedPaintMat.Value.FromAsset));
        }
        else
        {
            RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(context, selectedPaintMat.Value.FromAsset);
        }
    }

    public void GoToLinkProps(VelletraPointerEvent ev)
    {
        // Go to prims props w/hist
        var propSystem = Singletons.SessionController().RoomSystem.PropertiesRoot;

        // Returns without navigating when nothing is selected, the asset id is empty, or the
        // container has no contexts, the same no-contexts case in which the label shows "Missing".
        if (selectedPaintMat.Value == null || selectedPaintMat.Value.FromAsset == PropertyId.Empty ||
            propSystem.SearchForContainer(selectedPaintMat.Value.FromAsset).ContainerContexts.Count <= 0)
            return;

        // Unlike SelectMaterial, this uses the event's own context and passes true to the menu
        // controllers.
        if ((ev.Context.IsDesktop()))
        {
            RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(true, new NodeSelection(selectedPaintMat.Value.FromAsset));
        }
        else
        {
            RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(ev.Context, true, new NodeSelection(selectedPaintMat.Value.FromAsset));
        }
    }
}
