/*
 * Builds a single-choice list of toggles at run time from a list of strings. AddOptions stores the
 * strings in cache, and RefreshShownValue prepares the template on first use, destroys the
 * previous items and clones one item per string under content. Each clone's toggle calls
 * OnSelectItem, which keeps only the chosen toggle on and writes its index to value. SetValue
 * clamps that index, rebuilds the items and raises m_OnValueChanged. While the object is disabled,
 * new options only mark the list dirty; OnEnable then rebuilds it and raises onRefreshed.
 */
using TMPro;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Velletra.EngineConnector;

/// <summary>
/// Meant to be an extensible dropdown implementation that can be directly
/// created at RunTime.
/// </summary>
public class DynamicToggleList : MonoBehaviour
{
    public Transform content = default;

    /// <summary>
    /// When not -1, clone i is moved to sibling index order + i, so the items start at that
    /// position among content's children.
    /// </summary>
    [Min(-1)]
    public int order = -1;

    [SerializeField]
    private RectTransform m_Template;

    [SerializeField]
    private TMP_Text m_ItemText;

    /// <summary>
    /// Starts true so the first OnEnable raises onRefreshed. It is set again when options arrive
    /// while the object is disabled.
    /// </summary>
    bool isDirty = true;

    [SerializeField]
    private int m_Value;

    [Serializable]
    public class UnityToggleEvent : UnityEvent<Toggle> { }

    public RectTransform template { get { return m_Template; } set { m_Template = value; RefreshShownValue(); } }

    public TMP_Text itemText { get { return m_ItemText; } set { m_ItemText = value; RefreshShownValue(); } }

    [SerializeField]
    private MenuBindings.UnityIntEvent m_OnValueChanged;

    public UnityToggleEvent onItemAdded = new UnityToggleEvent();

    public UnityEvent onRefreshed = new UnityEvent();

    public int value { get { return m_Value; } set { SetValue(value); } }

    /// <summary>
    /// Spawned item clones, matching cache index for index; they are destroyed and rebuilt on each
    /// refresh.
    /// </summary>
    private List<ToggleItem> options = new List<ToggleItem>();

    private List<string> cache = new List<string>();

    /// <summary>
    /// Set only by SetupTemplate. While no template is assigned it stays false, so every refresh
    /// retries setup and then stops.
    /// </summary>
    bool validTemplate = false;

    private void Awake()
    {
        if (m_Template)
        {
            m_Template.gameObject.SetActive(false);
        }
    }

    public void AddOptions(List<string> opts)
    {
        // Skips the rebuild when the new list has the same count and every cached string appears
        // in it. Order is not compared, so ["b","a"] after ["a","b"] changes nothing.
        if (cache.Count == opts.Count
            && cache.Intersect(opts).Count() == cache.Count)
        {
            return;
        }
        // Keeps a copy of the caller's list, so later edits to it are compared on the next call.
        cache = new List<string>(opts);

        // While disabled, only the flag is set and OnEnable does the rebuild.
        if (!isActiveAndEnabled)
        {
            isDirty = true;
            return;
        }

        RefreshShownValue();

        onRefreshed.Invoke();
    }

    /// <summary>
    /// Rebuilds from cache on every enable, but raises onRefreshed only on first enable or when
    /// options changed while disabled.
    /// </summary>
    private void OnEnable()
    {
        RefreshShownValue();

        if (isDirty)
        {
            isDirty = false;
            onRefreshed.Invoke();
        }
    }

    /// <summary>
    /// Briefly activates the template and adds a ToggleItem that points at the template's own
    /// Toggle, m_ItemText and rect. It then hides the template again, and later clones carry this
    /// ToggleItem.
    /// </summary>
    private void SetupTemplate()
    {
        validTemplate = false;

        if (m_Template == null)
        {
            Debug.LogError("The dropdown template is not assigned. The template needs to be assigned and must have a child GameObject with a Toggle component serving as the item.", this);
            return;
        }

        var templateGameObject = m_Template.gameObject;
        templateGameObject.SetActive(true);

        Toggle itemToggle = m_Template.GetComponent<Toggle>();

        validTemplate = true;

        if (!validTemplate)
        {
            templateGameObject.SetActive(false);
            return;
        }

        ToggleItem item = itemToggle.gameObject.AddComponent<ToggleItem>();
        item.text = m_ItemText;
        item.toggle = itemToggle;
        item.rectTransform = (RectTransform)itemToggle.transform;

        templateGameObject.SetActive(false);
    }

    public void SetValueWithoutNotify(int input)
    {
        SetValue(input, false);
    }

    /// <summary>
    /// While playing, an unchanged index or an empty cache returns without a callback. Otherwise
    /// the index is clamped into 0..cache.Count-1, so 7 with three options becomes 2 and -1 becomes
    /// 0. All items are then rebuilt so the toggle states match.
    /// </summary>
    private void SetValue(int value, bool sendCallback = true)
    {
        if (Application.isPlaying)
        {
            // Do nothing if nothing has changed.
            if (value == m_Value || cache.Count == 0)
                return;
        }

        m_Value = Mathf.Clamp(value, 0, cache.Count - 1);
        RefreshShownValue();
        if (sendCallback)
            m_OnValueChanged.Invoke(m_Value);
    }

    /// <summary>
    /// Clones the template item under content, activates it and names it after the title. The label
    /// passes through the helper before assignment.
    /// </summary>
    private ToggleItem CreateOption(string title, ToggleItem template)
    {
        ToggleItem item = Instantiate(template, content);

        item.gameObject.SetActive(true);
        item.gameObject.name = title;
        item.text.text = HelperFunctions.CleanupStupidTMPTextInfiniteLoopText(title); // for some reason, text.text = title is the only way to ensure the text mesh gets updated properly, textComponent.SetText does not content

        return item;
    }

    public void RefreshShownValue()
    {
        // Nothing is built while disabled; OnEnable calls back in.
        if (!isActiveAndEnabled) return;
        if (!validTemplate)
        {
            SetupTemplate();
            if (!validTemplate)
                return;
        }

        // Destroy old options
        for (int i = 0; i < options.Count; i++)
            Destroy(options[i].gameObject);
        options.Clear();

        ToggleItem toggleItemTemplate = m_Template.GetComponent<ToggleItem>();

        for (int i = 0; i < cache.Count; i++)
        {
            ToggleItem item = CreateOption(cache[i], toggleItemTemplate);
            if (order != -1)
                item.transform.SetSiblingIndex(order + i);
            // Automatically set the displayed options' selection status based on dropdown's current value
            item.toggle.isOn = value == i;
            // The listener ignores the new bool and passes the clone's own toggle, so switching a
            // toggle off is undone in OnSelectItem.
            item.toggle.onValueChanged.AddListener(x => OnSelectItem(item.toggle));
            options.Add(item);
            onItemAdded.Invoke(item.toggle);
        }
    }

    /// <summary>
    /// Forces the clicked toggle back on and clears the others without firing their listeners. It
    /// then assigns the found index through value, which rebuilds the list and raises
    /// m_OnValueChanged.
    /// </summary>
    private void OnSelectItem(Toggle toggle)
    {
        if (toggle.isOn == false)
            toggle.isOn = true;

        int selectedIndex = -1;
        for (int i = 0; i < options.Count; ++i)
        {
            if (options[i].toggle == toggle)
                selectedIndex = i;
            else if (options[i].toggle.isOn)
                options[i].toggle.SetIsOnWithoutNotify(false);
        }

        value = selectedIndex;
    }

    /// <summary>
    /// Per-item references to label, image, rect and toggle. SetupTemplate fills text, toggle and
    /// rectTransform but not image.
    /// </summary>
    protected internal class ToggleItem : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text m_Text;
        public TMP_Text text { get { return m_Text; } set { m_Text = value; } }

        [SerializeField]
        private Image m_Image;
        public Image image { get { return m_Image; } set { m_Image = value; } }

        [SerializeField]
        private RectTransform m_RectTransform;
        public RectTransform rectTransform { get { return m_RectTransform; } set { m_RectTransform = value; } }

        [SerializeField]
        private Toggle m_Toggle;
        public Toggle toggle { get { return m_Toggle; } set { m_Toggle = value; } }
    }
}
