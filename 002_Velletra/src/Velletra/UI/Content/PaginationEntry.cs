/*
 * One page button that shows its number, tracks a selected flag for the UI and reports its page to
 * the callback given in Setup.
 */
using System;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class PaginationEntry : MenuBindingsAttachment
    {
        private readonly Setting<bool> selected = new(false);

        private readonly Setting<bool> showingInputField = new(false);
        private readonly Setting<string> pageValueSetting = new();

        public int PageValue { get; private set; }
        private Action<int> onSelect;

        /// <summary>
        /// Binds the "PageValue" and "Selected" UI keys and stores the callback that SelectPage
        /// reports to.
        /// </summary>
        public void Setup(int pageValue, Action<int> onSelect)
        {
            this.PageValue = pageValue;
            this.onSelect = onSelect;
            
            strings["PageValue"] = pageValueSetting;
            
            bools["Selected"] = selected;
            
            pageValueSetting.Value = pageValue.ToString();
        }

        /// <summary>
        /// Changes the shown number without rebinding, letting a fixed entry stand for different
        /// pages.
        /// </summary>
        public void UpdateValue(int value)
        {
            PageValue = value;
            pageValueSetting.Value = value.ToString();
        }

        public void SelectEllipsis()
        {
            showingInputField.Value = true;
        }

        /// <summary>
        /// Marks this entry selected before the callback runs, since the callback may rebuild the
        /// view.
        /// </summary>
        public void SelectPage()
        {
            SetSelectionState(true);
            onSelect?.Invoke(PageValue);
        }

        public void SetSelectionState(bool state)
        {
            selected.Value = state;
        }
    }
}
