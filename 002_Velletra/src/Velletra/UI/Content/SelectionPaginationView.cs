/*
 * Paging layout with three fixed entries for the first, current and last page plus two ellipsis
 * buttons that open input fields. A submitted number is parsed and sent to the same callback the
 * entries use, which clamps and rebuilds. Listeners added in Setup are removed in Dispose, which
 * the base Setup calls first, so repeat Setups do not stack handlers.
 */
using System;
using Velletra.Base.Settings;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class SelectionPaginationView : PaginationView
    {
        private readonly Setting<bool> leftEllipsisActive = new();
        private readonly Setting<bool> rightEllipsisActive = new();

        [SerializeField] private PaginationEntry leftEntry;
        [SerializeField] private PaginationEntry middleEntry;
        [SerializeField] private PaginationEntry rightEntry;

        [SerializeField] private TMP_InputField leftInputField;
        [SerializeField] private TMP_InputField rightInputField;

        private int threshold;

        private Action<int> onSelect;

        /// <summary>
        /// Binds the ellipsis flags once in Awake, so they exist before any Setup.
        /// </summary>
        private void Awake()
        {
            bools["LeftEllipsisActive"] = leftEllipsisActive;
            bools["RightEllipsisActive"] = rightEllipsisActive;
        }

        public override void Setup(PaginationEntry prefab, int targetPage, int maxPages, Action<int> onSelect)
        {
            // The base call runs Dispose here, removing the previous Setup's listeners before new
            // ones are added.
            base.Setup(prefab, targetPage, maxPages, onSelect);

            this.onSelect = onSelect;

            // The left entry always stands for page 1, the middle for the target page and the
            // right for maxPages.
            leftEntry.Setup(1, onSelect);
            middleEntry.Setup(targetPage, onSelect);
            rightEntry.Setup(maxPages, onSelect);

            middleEntry.SetSelectionState(true);

            // Fresh settings each Setup, so the input fields start hidden.
            bools["ShowingLeftInputField"] = new Setting<bool>();
            bools["ShowingRightInputField"] = new Setting<bool>();
            
            leftInputField.onSubmit.AddListener(InputFieldsSubmitted);
            rightInputField.onSubmit.AddListener(InputFieldsSubmitted);
            
            leftInputField.onDeselect.AddListener(Deselect);
            rightInputField.onDeselect.AddListener(Deselect);


            // Submit listeners are also removed on destroy, covering the case where no later Setup
            // runs.
            this.ExecOnDestroy(() =>
            {
                leftInputField.onSubmit.RemoveListener(InputFieldsSubmitted);
                rightInputField.onSubmit.RemoveListener(InputFieldsSubmitted);
            });
        }

        /// <summary>
        /// Only one ellipsis is active at a time; pressing the left one turns the right one off and
        /// focuses the left field.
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
        /// Losing focus clears both flags and both fields, closing whichever input was open.
        /// </summary>
        private void Deselect(string value)
        {
            rightEllipsisActive.Value = false;
            leftEllipsisActive.Value = false;
            leftInputField.text = "";
            rightInputField.text = ""; 
        }

        /// <summary>
        /// Changes the middle entry's number instead of the selected state; Setup already marked it
        /// selected.
        /// </summary>
        public override void SelectPage(int targetPage)
        {
            middleEntry.UpdateValue(targetPage);
        }

        private void InputFieldsSubmitted(string value)
        {
            // Parsed values go out unclamped; "abc" only logs, and both fields are cleared either
            // way.
            if (int.TryParse(value, out var result))
            {
                onSelect?.Invoke(result);
            }
            else
            {
                Debug.Log($"Could not parse {value} to an int!");
            }

            leftInputField.text = "";
            rightInputField.text = "";
        }

        /// <summary>
        /// Resets the ellipsis flags and removes every listener added in Setup after the base
        /// clears the entry list.
        /// </summary>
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
