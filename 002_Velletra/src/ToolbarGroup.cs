/*
 * Runs a menu bar. Registered ToolbarItems report clicks, hovers and cancels, and the group keeps
 * one open flag and one active panel. A click toggles the open state, and while open, hovering
 * another item switches to its panel. Opening gives the panel its own top-sorted Canvas and lays a
 * clear full-screen blocker just beneath it, with clear copies of the items over the real ones.
 * Clicking the blocker, using a button or toggle in the panel, or cancelling closes the bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolbarGroup : MonoBehaviour
{
    [Serializable] public class UnityCanvasEvent : UnityEvent<Canvas> { }

    /// <summary>
    /// Dummies also land here while the blocker exists, because assigning their group registers
    /// them.
    /// </summary>
    private HashSet<ToolbarItem> registry = new();
    private List<ToolbarItem> dummies = new();
    private GameObject m_Blocker;
    /// <summary>
    /// Kept after Hide, so that a hover or Show can tell whether the panel changed.
    /// </summary>
    private GameObject validPanel;
    /// <summary>
    /// Only a hover sets this, and Show reads its panel, so an item has to be hovered before a
    /// click opens the bar.
    /// </summary>
    private ToolbarItem selected;
    private List<Selectable> panelElements = new();

    public UnityCanvasEvent onBlockerCreated = new();
    public UnityCanvasEvent onPanelCreated = new();

    public void RegisterItem(ToolbarItem item)
    {
        // Add returns false for an item already present, so handlers are attached once per item.
        if (registry.Add(item))
        {
            item.onClick += Item_onClick;
            item.onHover += Item_onSelect;
            item.onCancel += Item_onCancel;
        }
    }

    private void Item_onCancel(ToolbarItem arg1, BaseEventData arg2)
    {
        Hide();
    }

    [SerializeField] private bool m_IsOn;

    private void Item_onClick(ToolbarItem arg1, PointerEventData arg2)
    {
        m_IsOn = !m_IsOn;

        if (m_IsOn)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// The hovered item is always recorded, but the panel changes only while open and for a
    /// different panel. The old panel is hidden and its listeners removed before the new one is set
    /// up.
    /// </summary>
    private void Item_onSelect(ToolbarItem obj)
    {
        this.selected = obj;

        if (!m_IsOn) return;

        if (validPanel == obj.panel) return;

        validPanel?.SetActive(false);
        if (validPanel) SetPanelListening(false);
        SetupPanel(obj.panel);
        validPanel?.SetActive(true);
    }

    public void UnregisterItem(ToolbarItem item)
    {
        if (registry.Remove(item))
        {
            item.onClick -= Item_onClick;
            item.onHover -= Item_onSelect;
            item.onCancel -= Item_onCancel;
        }
    }

    /// <summary>
    /// Only Toggles and Buttons in the panel get the close-on-use listener.
    /// </summary>
    private void SetPanelListening( bool value)
    {
        for (int i = 0; i < panelElements.Count; i++)
        {
            if (panelElements[i] is Toggle toggle)
            {
                if (value) toggle.onValueChanged.AddListener(HideChange);
                else
                {
                    try
                    {
                        toggle.onValueChanged.RemoveListener(HideChange);
                    }
                    catch(Exception)
                    {

                    }
                }
            }
            else if (panelElements[i] is Button button)
            {
                if (value) button.onClick.AddListener(Hide);
                else
                {
                    try
                    {
                        button.onClick.RemoveListener(Hide);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
    }

    private void HideChange(bool value)
    {
        Hide();
    }

    public void Hide()
    {
        m_IsOn = false;

        if (validPanel) validPanel.SetActive(false);

        // Dummies share the real items' targetGraphic, so they are detached from those graphics
        // before the blocker holding them is destroyed.
        for (int i = 0; i < dummies.Count; i++)
        {
            dummies[i].targetGraphic = null;
        }

        if (m_Blocker != null)
        {
            DestroyBlocker(m_Blocker);
        }

        // Cleared so that the next Show builds a fresh blocker and fresh dummies.
        m_Blocker = null;
        dummies.Clear();
    }

    public void Show()
    {
        validPanel?.SetActive(false);
        SetupPanel(selected.panel);
        validPanel?.SetActive(true);
        // If no panel has ever been set up, the group closes again instead of opening.
        if (!validPanel)
        {
            Hide();
            return;
        }

        List<Canvas> canvases = FindObjectsOfType<Canvas>().ToList();
        selected.GetComponentsInParent(false, canvases);
        if (canvases.Count == 0)
            return;

        // The blocker goes on the first root canvas found, or on the last canvas when none is
        // root, so that it can span the screen.
        Canvas rootCanvas = canvases[canvases.Count - 1];
        for (int i = 0; i < canvases.Count; i++)
        {
            if (canvases[i].isRootCanvas)
            {
                rootCanvas = canvases[i];
                break;
            }
        }

        if (!m_Blocker)
        {
            m_Blocker = CreateBlocker(rootCanvas);

            // Dummies get their group in a second loop: the assignment adds each one to registry,
            // and changing the set while iterating it would throw.
            foreach (var item in registry)
            {
                dummies.Add(CreateDummyToolbar(item));
            }

            foreach(var dummy in dummies)
            {
                dummy.group = this;
            }
        }
    }

    private void SetupPanel(GameObject panel)
    {
        if (!panel) return;

        // A null panel returns above, leaving validPanel unchanged.
        panel.GetComponentsInChildren<Selectable>(false, panelElements);

        SetPanelListening(true);

        Canvas parentCanvas = null;
        Transform tmpParent;
        for (tmpParent = panel.transform.parent; tmpParent != null; tmpParent = tmpParent.parent)
        {
            parentCanvas = tmpParent.GetComponent<Canvas>();
            if (parentCanvas != null) break;
        }

        panel.SetActive(true);
        // Its own Canvas with overrideSorting lets order 30000 apply whatever the parent's order.
        // onPanelCreated fires only when this Canvas is newly added.
        Canvas validation = GetOrAddComponent<Canvas>(panel, out bool exists);
        validation.overrideSorting = true;
        validation.sortingOrder = 30000;

        if(!exists)
        {
            onPanelCreated.Invoke(validation);
        }

        // A nested Canvas needs its own raycaster to receive pointer events, so each raycaster
        // type on the parent canvas is copied once. Without a parent canvas, a GraphicRaycaster is
        // used.
        if (parentCanvas != null)
        {
            Component[] raycasters = parentCanvas.GetComponents<BaseRaycaster>();
            foreach (Component raycaster in raycasters)
            {
                System.Type raycasterType = raycaster.GetType();
                if (panel.GetComponent(raycasterType) == null)
                {
                    panel.AddComponent(raycasterType);
                }
            }
        }
        else
        {
            GetOrAddComponent<GraphicRaycaster>(panel);
        }

        GetOrAddComponent<CanvasGroup>(panel);

        validPanel = panel;
    }

    /// <summary>
    /// Reads validPanel's Canvas, so it has to run after SetupPanel. For example, a panel at order
    /// 30000 puts the blocker at 29999: above other UI but below the panel.
    /// </summary>
    protected virtual GameObject CreateBlocker(Canvas rootCanvas)
    {
        GameObject blocker = new GameObject("Toolbar Blocker");
        RectTransform blockerRect = blocker.AddComponent<RectTransform>();
        blockerRect.SetParent(rootCanvas.transform, false);
        blockerRect.anchorMin = Vector3.zero;
        blockerRect.anchorMax = Vector3.one;
        blockerRect.sizeDelta = Vector2.zero;

        Canvas blockerCanvas = blocker.AddComponent<Canvas>();
        blockerCanvas.overrideSorting = true;

        Canvas panelCanvas = validPanel.GetComponent<Canvas>();
        blocker.layer = validPanel.layer;
        blockerCanvas.sortingLayerID = panelCanvas.sortingLayerID;
        blockerCanvas.sortingOrder = panelCanvas.sortingOrder - 1;

        Canvas parentCanvas = null;
        Transform tmpParent;
        for (tmpParent = validPanel.transform.parent; tmpParent != null; tmpParent = tmpParent.parent)
        {
            parentCanvas = tmpParent.GetComponent<Canvas>();
            if (parentCanvas != null) break;
        }

        if (parentCanvas != null)
        {
            Component[] raycasters = parentCanvas.GetComponents<BaseRaycaster>();
            foreach (Component raycaster in raycasters)
            {
                System.Type raycasterType = raycaster.GetType();
                if (blocker.GetComponent(raycasterType) == null)
                {
                    blocker.AddComponent(raycasterType);
                }
            }
        }
        else
        {
            GetOrAddComponent<GraphicRaycaster>(blocker);
        }

        // Add and setup an Image
        Image blockingImage = blocker.AddComponent<Image>();
        // A transparent Image still receives raycasts, so the blocker catches clicks while staying
        // invisible.
        blockingImage.color = Color.clear;

        // Add a button and add a listener in
        Button blockerButton = blocker.AddComponent<Button>();
        blockerButton.onClick.AddListener(Hide);

        onBlockerCreated.Invoke(blockerCanvas);

        return blocker;
    }

    /// <summary>
    /// The dummy is first placed at the item's own position and pivot, then moved under the blocker
    /// keeping its world position, so it covers the item at the blocker's sort order. The copied
    /// panel and graphic make it behave and tint like the real item.
    /// </summary>
    private ToolbarItem CreateDummyToolbar(ToolbarItem item)
    {
        GameObject itemDummy = new GameObject(item.name + " Blocker");
        RectTransform itemRT = item.transform as RectTransform;
        RectTransform itemDummyRT = itemDummy.AddComponent<RectTransform>();
        itemDummyRT.SetParent(itemRT, false);
        itemDummyRT.sizeDelta = itemRT.sizeDelta;
        itemDummyRT.pivot = itemRT.pivot;
        itemDummyRT.localPosition = Vector3.zero;
        itemDummyRT.SetParent(m_Blocker.transform);
        itemDummy.layer = item.gameObject.layer;

        Image itemBlocker = itemDummy.AddComponent<Image>();
        itemBlocker.color = Color.clear;

        ToolbarItem itemImage = itemDummy.AddComponent<ToolbarItem>();
        itemImage.colors = item.colors;
        itemImage.panel = item.panel;
        itemImage.targetGraphic = item.targetGraphic;

        return itemImage;
    }

    protected virtual void DestroyBlocker(GameObject blocker)
    {
        Destroy(blocker);
    }

    private static T GetOrAddComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (!comp)
            comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>
    /// exists tells SetupPanel whether the component was newly added.
    /// </summary>
    private static T GetOrAddComponent<T>(GameObject go, out bool exists) where T : Component
    {
        exists = true;
        T comp = go.GetComponent<T>();
        if (!comp)
        {
            exists = false;
            comp = go.AddComponent<T>();
        }

        return comp;
    }

    // The default pointer input module is attempting to find a common root element when it processes clicks
    // so we need to click *under* that element with this method. 
    // We then need to hide the toolbar
    private void OnBlockerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        PointerEventData click = eventData;
        var hovered = eventData.pointerClick;

        raycastResults.Clear();
        EventSystem.current.RaycastAll(eventData, raycastResults);

        for (int i = 0; i < raycastResults.Count; i++)
        {
            if (raycastResults[i].gameObject == gameObject)
                continue;

            if (raycastResults[i].gameObject == m_Blocker)
                continue;

            if (RegistryContains(raycastResults[i].gameObject))
                continue;

            if (raycastResults[i].gameObject.TryGetComponent<IPointerClickHandler>(out var component))
            {
                if (ExecuteEvents.Execute(raycastResults[i].gameObject, eventData, ExecuteEvents.pointerClickHandler)) break;
                else break;
            }
        }

        Hide();
    }

    private bool RegistryContains(GameObject go)
    {
        foreach (var item in registry)
        {
            if (item.gameObject == go) return true;
        }
        return false;
    }

    public void AddHideListener(Toggle selectable)
    {
        selectable.onValueChanged.AddListener((b) =>
        {
            Hide();
        });
    }

    private List<RaycastResult> raycastResults = new();
}
