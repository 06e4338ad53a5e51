// Stand-in for TextMesh Pro's TMPro.TMP_InputField (com.unity.ugui 2.x). Editing is real: while
// focused it takes typed text from UnityEngine.Input (and key events through ProcessEvent), applies
// the content type's character validation, the character limit and the line type, and raises
// onValueChanged, onSubmit, onEndEdit, onSelect and onDeselect as TMP does. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler,
        IPointerClickHandler, ISubmitHandler, ICancelHandler, ICanvasElement, IScrollHandler
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public enum InputType
        {
            Standard,
            AutoCorrect,
            Password
        }

        public enum CharacterValidation
        {
            None,
            Digit,
            Integer,
            Decimal,
            Alphanumeric,
            Name,
            Regex,
            EmailAddress,
            CustomValidator
        }

        public enum LineType
        {
            SingleLine,
            MultiLineSubmit,
            MultiLineNewline
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        private enum EditState
        {
            Continue,
            Finish
        }

        private const string kEmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected Scrollbar m_VerticalScrollbar;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] protected bool m_ReadOnly;
        [SerializeField] protected bool m_OnFocusSelectAll = true;
        [SerializeField] protected bool m_ResetOnDeActivation = true;
        [SerializeField] private bool m_RestoreOriginalTextOnEscape = true;
        [SerializeField] private bool m_HideMobileInput;
        [SerializeField] private bool m_HideSoftKeyboard;

        [NonSerialized] protected int m_StringPosition;
        [NonSerialized] protected int m_StringSelectPosition;
        [NonSerialized] private bool m_AllowInput;
        [NonSerialized] private bool m_ShouldActivateNextUpdate;
        [NonSerialized] private bool m_WasCanceled;
        [NonSerialized] private string m_OriginalText = string.Empty;

        public TMP_Text textComponent
        {
            get { return m_TextComponent; }
            set
            {
                m_TextComponent = value;
                UpdateLabel();
            }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set
            {
                m_Placeholder = value;
                UpdateLabel();
            }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }

        /// <summary>
        /// Only stored in this stub: no touch-screen keyboard is ever opened, whereas TMP reads
        /// this flag when it opens the mobile keyboard on activation.
        /// </summary>
        public bool shouldHideMobileInput
        {
            get { return m_HideMobileInput; }
            set { m_HideMobileInput = value; }
        }

        /// <summary>
        /// Only stored in this stub: no soft keyboard is shown or hidden, whereas TMP uses this
        /// flag to decide whether to open the on-screen keyboard when editing starts.
        /// </summary>
        public bool shouldHideSoftKeyboard
        {
            get { return m_HideSoftKeyboard; }
            set { m_HideSoftKeyboard = value; }
        }

        /// <summary>Setting it replaces the text, keeps the caret in range and raises onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set { SetText(value); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        protected void SetText(string value, bool sendCallback = true)
        {
            if (value == null)
                value = string.Empty;
            value = value.Replace("\0", string.Empty);
            if (m_Text == value)
                return;
            m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            m_StringPosition = Mathf.Min(m_StringPosition, m_Text.Length);
            m_StringSelectPosition = Mathf.Min(m_StringSelectPosition, m_Text.Length);
            UpdateLabel();
            if (sendCallback)
                SendOnValueChanged();
        }

        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public int caretPosition
        {
            get { return m_StringSelectPosition; }
            set { m_StringPosition = m_StringSelectPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public SubmitEvent onSubmit { get { return m_OnSubmit; } set { m_OnSubmit = value; } }

        public SelectionEvent onSelect { get { return m_OnSelect; } set { m_OnSelect = value; } }

        public SelectionEvent onDeselect { get { return m_OnDeselect; } set { m_OnDeselect = value; } }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                    SetText(m_Text.Substring(0, m_CharacterLimit));
            }
        }

        /// <summary>Setting a content type also sets the line type, input type and validation it implies.</summary>
        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                EnforceContentType();
            }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set
            {
                m_LineType = value;
                if (m_LineType != LineType.SingleLine && m_ContentType != ContentType.Standard && m_ContentType != ContentType.Autocorrected)
                    m_ContentType = ContentType.Custom;
            }
        }

        public CharacterValidation characterValidation
        {
            get { return m_CharacterValidation; }
            set
            {
                m_CharacterValidation = value;
                m_ContentType = ContentType.Custom;
            }
        }

        public bool readOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        public bool multiLine
        {
            get { return m_LineType == LineType.MultiLineNewline || m_LineType == LineType.MultiLineSubmit; }
        }

        private void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard:
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.Autocorrected:
                    m_InputType = InputType.AutoCorrect;
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.IntegerNumber:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Integer;
                    break;
                case ContentType.DecimalNumber:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Decimal;
                    break;
                case ContentType.Alphanumeric:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Alphanumeric;
                    break;
                case ContentType.Name:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Name;
                    break;
                case ContentType.EmailAddress:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.EmailAddress;
                    break;
                case ContentType.Password:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Password;
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.Pin:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Password;
                    m_CharacterValidation = CharacterValidation.Digit;
                    break;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EnforceContentType();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        /// <summary>Shows the text (or asterisks for passwords) in the text component and the placeholder when empty.</summary>
        public void ForceLabelUpdate()
        {
            UpdateLabel();
        }

        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_InputType == InputType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void MoveTextEnd(bool shift)
        {
            m_StringSelectPosition = m_Text.Length;
            if (!shift)
                m_StringPosition = m_StringSelectPosition;
        }

        private void MoveTextStart(bool shift)
        {
            m_StringSelectPosition = 0;
            if (!shift)
                m_StringPosition = m_StringSelectPosition;
        }

        public void SelectAll()
        {
            m_StringPosition = 0;
            m_StringSelectPosition = m_Text.Length;
        }

        private bool hasSelection
        {
            get { return m_StringPosition != m_StringSelectPosition; }
        }

        private string SelectedText()
        {
            int start = Mathf.Min(m_StringPosition, m_StringSelectPosition);
            return m_Text.Substring(start, Mathf.Abs(m_StringSelectPosition - m_StringPosition));
        }

        /// <summary>Focuses the field on the next LateUpdate (as TMP does), selecting it in the EventSystem.</summary>
        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable())
                return;
            if (isFocused)
                return;
            m_ShouldActivateNextUpdate = true;
        }

        private void ActivateInputFieldInternal()
        {
            if (EventSystem.current == null)
                return;
            if (EventSystem.current.currentSelectedGameObject != gameObject)
                EventSystem.current.SetSelectedGameObject(gameObject);
            m_AllowInput = true;
            m_OriginalText = m_Text;
            m_WasCanceled = false;
            if (m_OnFocusSelectAll)
                SelectAll();
            else
                MoveTextEnd(false);
            UpdateLabel();
        }

        /// <summary>Ends editing: restores the original text if cancelled, then raises onEndEdit.</summary>
        public void DeactivateInputField(bool clearSelection = false)
        {
            m_ShouldActivateNextUpdate = false;
            if (!m_AllowInput)
                return;
            m_AllowInput = false;
            if (m_WasCanceled && m_RestoreOriginalTextOnEscape)
                text = m_OriginalText;
            if (m_ResetOnDeActivation || clearSelection)
                m_StringPosition = m_StringSelectPosition = 0;
            SendOnEndEdit();
            UpdateLabel();
        }

        protected virtual void LateUpdate()
        {
            if (m_ShouldActivateNextUpdate)
            {
                m_ShouldActivateNextUpdate = false;
                if (!isFocused)
                {
                    ActivateInputFieldInternal();
                    return;
                }
            }
            if (!isFocused || m_ReadOnly)
                return;
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
            {
                DeactivateInputField();
                return;
            }
            ProcessFrameInput();
        }

        /// <summary>This frame's typed characters and editing keys from UnityEngine.Input.</summary>
        private void ProcessFrameInput()
        {
            bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            bool ctrl = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)
                || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
            foreach (var key in new[] { KeyCode.Delete, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Home, KeyCode.End, KeyCode.Escape, KeyCode.A, KeyCode.C, KeyCode.V, KeyCode.X })
            {
                if (!Input.GetKeyDown(key))
                    continue;
                bool letter = key == KeyCode.A || key == KeyCode.C || key == KeyCode.V || key == KeyCode.X;
                if (letter && !ctrl)
                    continue;
                var evt = new UnityEngine.Event { type = EventType.KeyDown, keyCode = key, shift = shift, control = ctrl };
                if (KeyPressed(evt) == EditState.Finish)
                {
                    DeactivateInputField();
                    return;
                }
            }
            foreach (char c in Input.inputString)
            {
                if (ctrl)
                    break;
                var evt = new UnityEngine.Event { type = EventType.KeyDown, shift = shift, character = c };
                if (c == '\b')
                    evt.keyCode = KeyCode.Backspace;
                else if (c == '\n' || c == '\r')
                    evt.keyCode = KeyCode.Return;
                if (KeyPressed(evt) == EditState.Finish)
                {
                    if (!m_WasCanceled)
                        SendOnSubmit();
                    DeactivateInputField();
                    return;
                }
            }
        }

        /// <summary>
        /// Applies one key event to the text. An Enter that would end editing is left to the caller
        /// (it submits), as in TMP.
        /// </summary>
        public void ProcessEvent(UnityEngine.Event e)
        {
            if (e == null || e.type != EventType.KeyDown)
                return;
            KeyPressed(e);
        }

        private EditState KeyPressed(UnityEngine.Event evt)
        {
            bool ctrl = evt.control || evt.command;
            // Only these keys are handled here: up, down, page keys and ctrl+arrow word jumps
            // leave the caret unchanged, whereas TMP moves the caret by line or by word for them.
            switch (evt.keyCode)
            {
                case KeyCode.Backspace:
                    Backspace();
                    return EditState.Continue;
                case KeyCode.Delete:
                    ForwardSpace();
                    return EditState.Continue;
                case KeyCode.Home:
                    MoveTextStart(evt.shift);
                    return EditState.Continue;
                case KeyCode.End:
                    MoveTextEnd(evt.shift);
                    return EditState.Continue;
                case KeyCode.LeftArrow:
                    m_StringSelectPosition = Mathf.Max(0, m_StringSelectPosition - 1);
                    if (!evt.shift)
                        m_StringPosition = m_StringSelectPosition;
                    return EditState.Continue;
                case KeyCode.RightArrow:
                    m_StringSelectPosition = Mathf.Min(m_Text.Length, m_StringSelectPosition + 1);
                    if (!evt.shift)
                        m_StringPosition = m_StringSelectPosition;
                    return EditState.Continue;
                case KeyCode.A:
                    if (ctrl)
                    {
                        SelectAll();
                        return EditState.Continue;
                    }
                    break;
                case KeyCode.C:
                    if (ctrl)
                    {
                        if (m_InputType != InputType.Password && hasSelection)
                            GUIUtility.systemCopyBuffer = SelectedText();
                        return EditState.Continue;
                    }
                    break;
                case KeyCode.V:
                    if (ctrl)
                    {
                        Append(GUIUtility.systemCopyBuffer);
                        return EditState.Continue;
                    }
                    break;
                case KeyCode.X:
                    if (ctrl)
                    {
                        if (m_InputType != InputType.Password && hasSelection)
                            GUIUtility.systemCopyBuffer = SelectedText();
                        Delete();
                        UpdateTextAfterEdit();
                        return EditState.Continue;
                    }
                    break;
                case KeyCode.Escape:
                    m_WasCanceled = true;
                    return EditState.Finish;
                case KeyCode.Return:
                case KeyCode.KeypadEnter:
                    return Enter(evt.shift);
            }

            char c = evt.character;
            if (c == '\r' || c == '\n' || c == (char)3)
                return Enter(evt.shift);
            if (c == '\t' && m_LineType == LineType.SingleLine)
                return EditState.Continue;
            if (c != 0)
                Append(c);
            return EditState.Continue;
        }

        /// <summary>Enter adds a newline in a multi-line field (shift+enter in a submit field); otherwise it ends editing.</summary>
        private EditState Enter(bool shift)
        {
            if (m_LineType == LineType.MultiLineNewline || (m_LineType == LineType.MultiLineSubmit && shift))
            {
                Append('\n');
                return EditState.Continue;
            }
            return EditState.Finish;
        }

        private void Delete()
        {
            if (m_ReadOnly || !hasSelection)
                return;
            int start = Mathf.Min(m_StringPosition, m_StringSelectPosition);
            int length = Mathf.Abs(m_StringSelectPosition - m_StringPosition);
            m_Text = m_Text.Remove(start, length);
            m_StringPosition = m_StringSelectPosition = start;
        }

        private void Backspace()
        {
            if (m_ReadOnly)
                return;
            if (hasSelection)
            {
                Delete();
            }
            else if (m_StringSelectPosition > 0)
            {
                m_Text = m_Text.Remove(m_StringSelectPosition - 1, 1);
                m_StringPosition = m_StringSelectPosition = m_StringSelectPosition - 1;
            }
            else
            {
                return;
            }
            UpdateTextAfterEdit();
        }

        private void ForwardSpace()
        {
            if (m_ReadOnly)
                return;
            if (hasSelection)
                Delete();
            else if (m_StringSelectPosition < m_Text.Length)
                m_Text = m_Text.Remove(m_StringSelectPosition, 1);
            else
                return;
            UpdateTextAfterEdit();
        }

        /// <summary>Inserts text at the caret, character by character, through validation.</summary>
        public virtual void Append(string input)
        {
            if (m_ReadOnly || string.IsNullOrEmpty(input))
                return;
            foreach (char c in input)
            {
                if (c >= ' ' || c == '\t' || c == '\n' || c == '\r')
                    Append(c);
            }
        }

        protected virtual void Append(char input)
        {
            if (m_ReadOnly || char.IsSurrogate(input))
                return;
            if ((input == '\n' || input == '\r') && m_LineType == LineType.SingleLine)
                return;
            int insertAt = Mathf.Min(m_StringPosition, m_StringSelectPosition);
            string withoutSelection = hasSelection ? m_Text.Remove(insertAt, Mathf.Abs(m_StringSelectPosition - m_StringPosition)) : m_Text;
            char validated = Validate(withoutSelection, insertAt, input);
            if (validated == 0)
                return;
            if (m_CharacterLimit > 0 && withoutSelection.Length >= m_CharacterLimit)
                return;
            m_Text = withoutSelection.Insert(insertAt, validated.ToString());
            m_StringPosition = m_StringSelectPosition = insertAt + 1;
            UpdateTextAfterEdit();
        }

        private void UpdateTextAfterEdit()
        {
            UpdateLabel();
            SendOnValueChanged();
        }

        /// <summary>The character to insert at pos for the field's validation, or 0 to reject it.</summary>
        protected char Validate(string text, int pos, char ch)
        {
            if (m_CharacterValidation == CharacterValidation.None || !enabled)
                return ch;
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Digit:
                    return ch >= '0' && ch <= '9' ? ch : (char)0;
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                {
                    bool cursorBeforeDash = pos == 0 && text.Length > 0 && text[0] == '-';
                    bool selectionAtStart = m_StringPosition == 0 || m_StringSelectPosition == 0;
                    if (!cursorBeforeDash)
                    {
                        if (ch >= '0' && ch <= '9')
                            return ch;
                        if (ch == '-' && (pos == 0 || selectionAtStart) && text.IndexOf('-') < 0)
                            return ch;
                        if ((ch == '.' || ch == ',') && m_CharacterValidation == CharacterValidation.Decimal
                            && text.IndexOf('.') < 0 && text.IndexOf(',') < 0)
                            return ch;
                    }
                    return (char)0;
                }
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                case CharacterValidation.Name:
                {
                    if (char.IsLetter(ch))
                    {
                        if (char.IsLower(ch) && (pos == 0 || text[pos - 1] == ' '))
                            return char.ToUpper(ch);
                        if (char.IsUpper(ch) && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'')
                            return char.ToLower(ch);
                        return ch;
                    }
                    if (ch == '\'' && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'' && text.IndexOf('\'') < 0)
                        return ch;
                    if (ch == ' ' && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'')
                        return ch;
                    return (char)0;
                }
                case CharacterValidation.EmailAddress:
                {
                    if (char.IsLetterOrDigit(ch) && ch < 128)
                        return ch;
                    if (ch == '@' && text.IndexOf('@') == -1)
                        return ch;
                    if (kEmailSpecialCharacters.IndexOf(ch) != -1)
                        return ch;
                    if (ch == '.')
                    {
                        char lastChar = text.Length > 0 ? text[Mathf.Clamp(pos, 0, text.Length - 1)] : ' ';
                        char nextChar = text.Length > 0 ? text[Mathf.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
                        if (lastChar != '.' && nextChar != '.')
                            return ch;
                    }
                    return (char)0;
                }
            }
            return ch;
        }

        protected void SendOnValueChanged()
        {
            m_OnValueChanged.Invoke(m_Text);
        }

        protected void SendOnEndEdit()
        {
            m_OnEndEdit.Invoke(m_Text);
        }

        protected void SendOnSubmit()
        {
            m_OnSubmit.Invoke(m_Text);
        }

        protected void SendOnFocus()
        {
            m_OnSelect.Invoke(m_Text);
        }

        protected void SendOnFocusLost()
        {
            m_OnDeselect.Invoke(m_Text);
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            // In this stub the late pre-render pass only refreshes the label text, whereas TMP
            // also rebuilds the caret and selection geometry here.
            if (update == CanvasUpdate.LatePreRender)
                UpdateLabel();
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left && m_TextComponent != null;
        }

        /// <summary>
        /// The drag handlers are empty in this stub, so dragging never changes the selection,
        /// whereas TMP extends the selection to the character under the pointer.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// The caret is not moved to the clicked character here; only selection and focus change,
        /// whereas TMP places the caret at the pointer position on press.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
                return;
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            base.OnPointerDown(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            ActivateInputField();
        }

        /// <summary>
        /// Empty in this stub, which polls UnityEngine.Input in LateUpdate instead, whereas TMP
        /// reads queued key events here while the field is selected.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
        }

        public virtual void OnScroll(PointerEventData eventData)
        {
            // Uses a fixed 0.1 step per scroll unit on the scrollbar and never moves the text
            // itself, whereas TMP scales the step by its scroll sensitivity and line count and
            // scrolls the text.
            if (m_VerticalScrollbar != null && multiLine)
                m_VerticalScrollbar.value = Mathf.Clamp01(m_VerticalScrollbar.value + eventData.scrollDelta.y * 0.1f);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            SendOnFocus();
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            SendOnFocusLost();
        }

        /// <summary>Submit while not editing starts editing next frame; onSubmit is raised either way.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            if (!isFocused)
                m_ShouldActivateNextUpdate = true;
            SendOnSubmit();
        }

        public virtual void OnCancel(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || !isFocused)
                return;
            m_WasCanceled = true;
            DeactivateInputField();
        }
    }
}
