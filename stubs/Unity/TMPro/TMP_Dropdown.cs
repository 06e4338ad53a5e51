// Stand-in for TextMesh Pro's TMPro.TMP_Dropdown (com.unity.ugui 2.x): a caption showing the chosen
// option and, when clicked, a list built from the template with one toggle per option, above a
// full-canvas blocker that closes it. Choosing an item sets value and raises onValueChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        /// <summary>The component on each list item: its text, image and toggle.</summary>
        protected internal class DropdownItem : MonoBehaviour, IPointerEnterHandler, ICancelHandler
        {
            [SerializeField] private TMP_Text m_Text;
            [SerializeField] private Image m_Image;
            [SerializeField] private RectTransform m_RectTransform;
            [SerializeField] private Toggle m_Toggle;

            public TMP_Text text { get { return m_Text; } set { m_Text = value; } }

            public Image image { get { return m_Image; } set { m_Image = value; } }

            public RectTransform rectTransform { get { return m_RectTransform; } set { m_RectTransform = value; } }

            public Toggle toggle { get { return m_Toggle; } set { m_Toggle = value; } }

            public virtual void OnPointerEnter(PointerEventData eventData)
            {
                if (EventSystem.current != null)
                    EventSystem.current.SetSelectedGameObject(gameObject);
            }

            public virtual void OnCancel(BaseEventData eventData)
            {
                var dropdown = GetComponentInParent<TMP_Dropdown>();
                if (dropdown)
                    dropdown.Hide();
            }
        }

        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;
            public string text { get { return m_Text; } set { m_Text = value; } }

            public Sprite image { get { return m_Image; } set { m_Image = value; } }

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] private List<OptionData> m_Options = new List<OptionData>();

            public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private static readonly OptionData s_NoOptionData = new OptionData();

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private TMP_Text m_ItemText;
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [SerializeField] private float m_AlphaFadeSpeed = 0.15f;

        [NonSerialized] private GameObject m_Dropdown;
        [NonSerialized] private GameObject m_Blocker;
        [NonSerialized] private readonly List<DropdownItem> m_Items = new List<DropdownItem>();
        [NonSerialized] private bool validTemplate;
        [NonSerialized] private Coroutine m_Coroutine;

        public RectTransform template { get { return m_Template; } set { m_Template = value; RefreshShownValue(); } }

        public TMP_Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }

        public TMP_Text itemText { get { return m_ItemText; } set { m_ItemText = value; RefreshShownValue(); } }

        public List<OptionData> options
        {
            get { return m_Options.options; }
            set
            {
                m_Options.options = value;
                RefreshShownValue();
            }
        }

        /// <summary>The chosen option's index; -1 (only with a placeholder) means none.</summary>
        public int value
        {
            get { return m_Value; }
            set { SetValue(value); }
        }

        private void SetValue(int value, bool sendCallback = true)
        {
            if (Application.isPlaying && (value == m_Value || options.Count == 0))
                return;
            m_Value = Mathf.Clamp(value, m_Placeholder ? -1 : 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
                m_OnValueChanged.Invoke(m_Value);
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_CaptionImage)
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            if (m_Template)
                m_Template.gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            ImmediateDestroyDropdownList();
            if (m_Blocker != null)
                DestroyBlocker(m_Blocker);
            m_Blocker = null;
            base.OnDisable();
        }

        /// <summary>Shows the chosen option in the caption (and the placeholder when nothing is chosen).</summary>
        public void RefreshShownValue()
        {
            var data = s_NoOptionData;
            if (options.Count > 0 && m_Value >= 0)
                data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)];
            if (m_CaptionText)
                m_CaptionText.text = data.text ?? string.Empty;
            if (m_CaptionImage)
            {
                m_CaptionImage.sprite = data.image;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
            if (m_Placeholder)
                m_Placeholder.enabled = options.Count == 0 || m_Value == -1;
        }

        public void AddOptions(List<string> options)
        {
            foreach (var option in options)
                this.options.Add(new OptionData(option));
            RefreshShownValue();
        }

        /// <summary>Removes every option; nothing is chosen afterwards.</summary>
        public void ClearOptions()
        {
            options.Clear();
            m_Value = m_Placeholder ? -1 : 0;
            RefreshShownValue();
        }

        /// <summary>Prepares the template: its item toggle gets a DropdownItem; the list gets its own canvas and raycaster.</summary>
        private void SetupTemplate(Canvas rootCanvas)
        {
            validTemplate = false;
            if (!m_Template)
            {
                Debug.LogError("The dropdown template is not assigned. The template needs to be assigned and must have a child GameObject with a Toggle component serving as the item.", this);
                return;
            }

            var templateGo = m_Template.gameObject;
            templateGo.SetActive(true);
            var itemToggle = m_Template.GetComponentInChildren<Toggle>();
            validTemplate = true;
            if (!itemToggle || itemToggle.transform == template)
            {
                validTemplate = false;
                Debug.LogError("The dropdown template is not valid. The template must have a child GameObject with a Toggle component serving as the item.", template);
            }
            else if (!(itemToggle.transform.parent is RectTransform))
            {
                validTemplate = false;
                Debug.LogError("The dropdown template is not valid. The child GameObject with a Toggle component (the item) must have a RectTransform on its parent.", template);
            }
            else if (itemText != null && !itemText.transform.IsChildOf(itemToggle.transform))
            {
                validTemplate = false;
                Debug.LogError("The dropdown template is not valid. The Item Text must be on the item GameObject or children of it.", template);
            }
            else if (m_ItemImage != null && !m_ItemImage.transform.IsChildOf(itemToggle.transform))
            {
                validTemplate = false;
                Debug.LogError("The dropdown template is not valid. The Item Image must be on the item GameObject or children of it.", template);
            }
            if (!validTemplate)
            {
                templateGo.SetActive(false);
                return;
            }

            var item = itemToggle.GetComponent<DropdownItem>() ?? itemToggle.gameObject.AddComponent<DropdownItem>();
            item.text = m_ItemText;
            item.image = m_ItemImage;
            item.toggle = itemToggle;
            item.rectTransform = (RectTransform)itemToggle.transform;

            var popupCanvas = templateGo.GetComponent<Canvas>() ?? templateGo.AddComponent<Canvas>();
            popupCanvas.overrideSorting = true;
            popupCanvas.sortingOrder = 30000;
            if (templateGo.GetComponent<GraphicRaycaster>() == null)
                templateGo.AddComponent<GraphicRaycaster>();
            if (templateGo.GetComponent<CanvasGroup>() == null)
                templateGo.AddComponent<CanvasGroup>();
            templateGo.SetActive(false);
            validTemplate = true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Show();
        }

        public virtual void OnCancel(BaseEventData eventData)
        {
            Hide();
        }

        /// <summary>Opens the list: one item per option, the chosen one on, stacked top to bottom.</summary>
        public void Show()
        {
            if (m_Coroutine != null)
            {
                StopCoroutine(m_Coroutine);
                ImmediateDestroyDropdownList();
            }
            if (!IsActive() || !IsInteractable() || m_Dropdown != null)
                return;

            var canvases = GetComponentsInParent<Canvas>();
            if (canvases.Length == 0)
                return;
            var rootCanvas = canvases[canvases.Length - 1];
            foreach (var c in canvases)
            {
                if (c.isRootCanvas || c.overrideSorting)
                {
                    rootCanvas = c;
                    break;
                }
            }

            if (!validTemplate)
            {
                SetupTemplate(rootCanvas);
                if (!validTemplate)
                    return;
            }

            m_Template.gameObject.SetActive(true);
            m_Template.GetComponent<Canvas>().sortingLayerID = rootCanvas.sortingLayerID;

            m_Dropdown = CreateDropdownList(m_Template.gameObject);
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
            var dropdownRectTransform = (RectTransform)m_Dropdown.transform;
            dropdownRectTransform.SetParent(m_Template.transform.parent, false);

            var itemTemplate = m_Dropdown.GetComponentInChildren<DropdownItem>();
            var content = itemTemplate.rectTransform.parent.gameObject;
            var contentRectTransform = (RectTransform)content.transform;
            itemTemplate.rectTransform.gameObject.SetActive(true);

            var dropdownContentRect = contentRectTransform.rect;
            var itemTemplateRect = itemTemplate.rectTransform.rect;
            Vector2 offsetMin = itemTemplateRect.min - dropdownContentRect.min + (Vector2)itemTemplate.rectTransform.localPosition;
            Vector2 offsetMax = itemTemplateRect.max - dropdownContentRect.max + (Vector2)itemTemplate.rectTransform.localPosition;
            Vector2 itemSize = itemTemplateRect.size;

            m_Items.Clear();
            for (int i = 0; i < options.Count; ++i)
            {
                var item = AddItem(options[i], value == i, itemTemplate, m_Items);
                if (item == null)
                    continue;
                item.toggle.isOn = value == i;
                var toggle = item.toggle;
                toggle.onValueChanged.AddListener(x => OnSelectItem(toggle));
                if (toggle.isOn)
                    toggle.Select();
            }

            Vector2 sizeDelta = contentRectTransform.sizeDelta;
            sizeDelta.y = itemSize.y * m_Items.Count + offsetMin.y - offsetMax.y;
            contentRectTransform.sizeDelta = sizeDelta;

            float extraSpace = dropdownRectTransform.rect.height - contentRectTransform.rect.height;
            if (extraSpace > 0)
                dropdownRectTransform.sizeDelta = new Vector2(dropdownRectTransform.sizeDelta.x, dropdownRectTransform.sizeDelta.y - extraSpace);

            for (int i = 0; i < m_Items.Count; i++)
            {
                var itemRect = m_Items[i].rectTransform;
                itemRect.anchorMin = new Vector2(itemRect.anchorMin.x, 0);
                itemRect.anchorMax = new Vector2(itemRect.anchorMax.x, 0);
                itemRect.anchoredPosition = new Vector2(itemRect.anchoredPosition.x, offsetMin.y + itemSize.y * (m_Items.Count - 1 - i) + itemSize.y * itemRect.pivot.y);
                itemRect.sizeDelta = new Vector2(itemRect.sizeDelta.x, itemSize.y);
            }

            // In this stub the list becomes fully opaque at once. TextMesh Pro instead fades it in
            // from 0 to 1 over m_AlphaFadeSpeed. It also does two things this stub never does: it
            // flips the list's anchoring and position when the list would fall partly outside the
            // root canvas, and it wires explicit up and down navigation between the item toggles.
            SetListAlpha(1f);
            m_Template.gameObject.SetActive(false);
            itemTemplate.gameObject.SetActive(false);
            m_Blocker = CreateBlocker(rootCanvas);
        }

        /// <summary>A full-canvas button just below the list; clicking it closes the list.</summary>
        protected virtual GameObject CreateBlocker(Canvas rootCanvas)
        {
            var blocker = new GameObject("Blocker");
            blocker.layer = rootCanvas.gameObject.layer;
            var blockerRect = blocker.AddComponent<RectTransform>();
            blockerRect.SetParent(rootCanvas.transform, false);
            blockerRect.anchorMin = Vector3.zero;
            blockerRect.anchorMax = Vector3.one;
            blockerRect.sizeDelta = Vector2.zero;

            var blockerCanvas = blocker.AddComponent<Canvas>();
            blockerCanvas.overrideSorting = true;
            var dropdownCanvas = m_Dropdown.GetComponent<Canvas>();
            blockerCanvas.sortingLayerID = dropdownCanvas.sortingLayerID;
            blockerCanvas.sortingOrder = dropdownCanvas.sortingOrder - 1;
            blocker.AddComponent<GraphicRaycaster>();

            var blockerImage = blocker.AddComponent<Image>();
            blockerImage.color = Color.clear;
            var blockerButton = blocker.AddComponent<Button>();
            blockerButton.onClick.AddListener(Hide);
            return blocker;
        }

        protected virtual void DestroyBlocker(GameObject blocker)
        {
            Destroy(blocker);
        }

        protected virtual GameObject CreateDropdownList(GameObject template)
        {
            return Instantiate(template);
        }

        protected virtual void DestroyDropdownList(GameObject dropdownList)
        {
            Destroy(dropdownList);
        }

        protected virtual DropdownItem CreateItem(DropdownItem itemTemplate)
        {
            return Instantiate(itemTemplate);
        }

        protected virtual void DestroyItem(DropdownItem item)
        {
        }

        private DropdownItem AddItem(OptionData data, bool selected, DropdownItem itemTemplate, List<DropdownItem> items)
        {
            var item = CreateItem(itemTemplate);
            item.rectTransform.SetParent(itemTemplate.rectTransform.parent, false);
            item.gameObject.SetActive(true);
            item.gameObject.name = "Item " + items.Count + (data.text != null ? ": " + data.text : "");
            if (item.toggle != null)
                item.toggle.isOn = false;
            if (item.text)
                item.text.text = data.text;
            if (item.image)
            {
                item.image.sprite = data.image;
                item.image.enabled = item.image.sprite != null;
            }
            items.Add(item);
            return item;
        }

        private void SetListAlpha(float alpha)
        {
            if (m_Dropdown == null)
                return;
            var group = m_Dropdown.GetComponent<CanvasGroup>() ?? m_Dropdown.AddComponent<CanvasGroup>();
            group.alpha = alpha;
        }

        /// <summary>Closes the list (destroyed after the fade time) and the blocker, and reselects the dropdown.</summary>
        public void Hide()
        {
            if (m_Coroutine == null)
            {
                if (m_Dropdown != null)
                {
                    // In this stub the list turns fully transparent at once, and it is only
                    // destroyed after m_AlphaFadeSpeed seconds. TextMesh Pro instead fades the
                    // alpha down to 0 over that same time.
                    SetListAlpha(0f);
                    if (IsActive())
                        m_Coroutine = StartCoroutine(DelayedDestroyDropdownList(m_AlphaFadeSpeed));
                }
                if (m_Blocker != null)
                    DestroyBlocker(m_Blocker);
                m_Blocker = null;
                Select();
            }
        }

        private IEnumerator DelayedDestroyDropdownList(float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            ImmediateDestroyDropdownList();
        }

        private void ImmediateDestroyDropdownList()
        {
            foreach (var item in m_Items)
            {
                if (item != null)
                    DestroyItem(item);
            }
            m_Items.Clear();
            if (m_Dropdown != null)
                DestroyDropdownList(m_Dropdown);
            m_Dropdown = null;
            m_Coroutine = null;
        }

        /// <summary>An item turned on: its index among the list's children (after the template) becomes the value.</summary>
        private void OnSelectItem(Toggle toggle)
        {
            if (!toggle.isOn)
                toggle.isOn = true;
            int selectedIndex = -1;
            var tr = toggle.transform;
            var parent = tr.parent;
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i) == tr)
                {
                    selectedIndex = i - 1;
                    break;
                }
            }
            if (selectedIndex < 0)
                return;
            value = selectedIndex;
            Hide();
        }
    }
}
