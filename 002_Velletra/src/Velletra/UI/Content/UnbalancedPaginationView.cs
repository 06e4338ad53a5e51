/*
 * Extends PaginationView with fixed first and last entries plus a run of nearby page entries on
 * one side. The side is chosen by comparing the target page with viewThreshold. Ellipsis buttons
 * reveal an input field by toggling bool settings exposed in bools. Submitting a page number calls
 * onSelect, and submit or deselect hides both fields again. Dispose resets those flags and removes
 * the input listeners.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class UnbalancedPaginationView : PaginationView
    {
        [SerializeField] private int viewThreshold;

        [Space]
        [SerializeField] private RectTransform minOptionsParent;

        [SerializeField] private RectTransform maxOptionsParent;

        [Space]
        [SerializeField] private RectTransform leftOptionsParent;

        [SerializeField] private RectTransform rightOptionsParent;
        [Space]
        [SerializeField] private TMP_InputField leftInputField;

        [SerializeField] private TMP_InputField rightInputField;
        private readonly Setting<bool> isLeft = new Setting<bool>();
        private readonly Setting<bool> leftEllipsisActive = new Setting<bool>();
        private readonly Setting<bool> rightEllipsisActive = new Setting<bool>();
        private Action<int> onSelect;

        /// <summary>
        /// The settings are exposed in the inherited bools dictionary under these keys.
        /// </summary>
        private void Awake()
        {
            bools["ShowMinUnbalanced"] = isLeft;
            bools["LeftEllipsisActive"] = leftEllipsisActive;
            bools["RightEllipsisActive"] = rightEllipsisActive;
        }

        public override void Setup(PaginationEntry prefab, int targetPage, int maxPages, Action<int> onSelect)
        {
            base.Setup(prefab, targetPage, maxPages, onSelect);
            this.onSelect = onSelect;

            var leftMostEntry = Instantiate(prefab, minOptionsParent);
            var rightMostEntry = Instantiate(prefab, maxOptionsParent);

            leftMostEntry.GetComponent<PaginationEntry>().Setup(1, onSelect);
            // The right-most entry carries maxPages + 1, so with maxPages 10 it is labelled 11.
            rightMostEntry.GetComponent<PaginationEntry>().Setup(maxPages + 1, onSelect);

            selectorEntries.Add(leftMostEntry);
            selectorEntries.Add(rightMostEntry);

            leftInputField.onSubmit.AddListener(InputFieldsSubmitted);
            rightInputField.onSubmit.AddListener(InputFieldsSubmitted);
            leftInputField.onDeselect.AddListener(Deselect);
            rightInputField.onDeselect.AddListener(Deselect);

            // Example: with viewThreshold 5 and targetPage 3, the left side is used and entries 2
            // to 5 are made. With targetPage 8 and maxPages 10, the right loop makes 10, 9, 8 and
            // 7, which is viewThreshold - 1 entries.
            isLeft.Value = targetPage <= viewThreshold;

            if (isLeft)
                for (var i = 2; i <= viewThreshold; i++)
                {
                    var newEntry = Instantiate(prefab, leftOptionsParent);
                    newEntry.GetComponent<PaginationEntry>().Setup(i, onSelect);
                    selectorEntries.Add(newEntry);
                }
            else
                for (var i = maxPages; i > maxPages - viewThreshold + 1; i--)
                {
                    var newEntry = Instantiate(prefab, rightOptionsParent);
                    newEntry.GetComponent<PaginationEntry>().Setup(i, onSelect);
                    selectorEntries.Add(newEntry);
                }
        }


        /// <summary>
        /// Empty or non-numeric text fails TryParse and only logs. The fields are cleared either
        /// way.
        /// </summary>
        private void InputFieldsSubmitted(string value)
        {
            if (int.TryParse(value, out var newPage))
                onSelect?.Invoke(newPage);
            else
                Debug.Log("Could not parse " + value + " to an int!");

            Deselect(value);
        }

        /// <summary>
        /// The value is ignored; the same handler serves both submit and deselect.
        /// </summary>
        private void Deselect(string value)
        {
            rightEllipsisActive.Value = false;
            leftEllipsisActive.Value = false;
            leftInputField.text = "";
            rightInputField.text = "";
        }

        /// <summary>
        /// Only one ellipsis input is active at a time.
        /// </summary>
        public void LeftEllipsisPressed()
        {
            leftEllipsisActive.Value = true;
            rightEllipsisActive.Value = false;
            leftInputField.Select();
        }

        public void RightEllipsisPressed()
        {
            rightEllipsisActive.Value = true;
            leftEllipsisActive.Value = false;
            rightInputField.Select();
        }

        /// <summary>
        /// Marks only the first entry whose PageValue matches; other entries are left as they are,
        /// and no match does nothing.
        /// </summary>
        public override void SelectPage(int targetPage)
        {
            selectorEntries.FirstOrDefault(entry => entry.PageValue == targetPage)?.SetSelectionState(true);
        }

        public override void Dispose()
        {
            base.Dispose();
            leftEllipsisActive.Value = false;
            rightEllipsisActive.Value = false;
            leftInputField.onSubmit.RemoveListener(InputFieldsSubmitted);
            rightInputField.onSubmit.RemoveListener(InputFieldsSubmitted);
            leftInputField.onDeselect.RemoveListener(Deselect);
            rightInputField.onDeselect.RemoveListener(Deselect);
        }
    }
}
