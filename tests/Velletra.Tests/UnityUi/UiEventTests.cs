using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;
using Xunit;

namespace Velletra.Tests.UnityUi
{
    /// <summary>The UI event path the menus rely on: pointer input to handlers, and toggle groups.</summary>
    [Collection("UnityEngine")]
    public class UiEventTests
    {
        public UiEventTests()
        {
            Player.Reset();
            Screen.SetResolution(1920, 1080, false);
        }

        static Canvas MakeCanvas()
        {
            var canvasGo = new GameObject("Canvas");
            var canvas = canvasGo.AddComponent<Canvas>();
            canvasGo.AddComponent<GraphicRaycaster>();
            return canvas;
        }

        static void Click(Vector2 position)
        {
            HostInput.SetMousePosition(position);
            Player.Frame(1f / 60f);
            HostInput.SetMouseButton(0, true);
            Player.Frame(1f / 60f);
            HostInput.SetMouseButton(0, false);
            Player.Frame(1f / 60f);
        }

        [Fact]
        public void PointerPressAndReleaseOverButtonInvokesOnClickOnlyInsideIt()
        {
            var eventSystemGo = new GameObject("EventSystem");
            eventSystemGo.AddComponent<EventSystem>();
            eventSystemGo.AddComponent<StandaloneInputModule>();
            var canvas = MakeCanvas();

            var buttonGo = new GameObject("Button");
            buttonGo.transform.SetParent(canvas.transform, false);
            buttonGo.AddComponent<Image>();
            var button = buttonGo.AddComponent<Button>();
            ((RectTransform)buttonGo.transform).sizeDelta = new Vector2(200, 100);
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);

            // The module activates on the first mouse movement; the button sits at the screen centre.
            HostInput.SetMousePosition(new Vector2(10, 10));
            Player.Frame(1f / 60f);
            Click(new Vector2(960, 540));
            Assert.Equal(1, clicks);
            Assert.Equal(buttonGo, EventSystem.current.currentSelectedGameObject);

            Click(new Vector2(960 + 150, 540));
            Assert.Equal(1, clicks);

            button.interactable = false;
            Click(new Vector2(960, 540));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ToggleGroupKeepsExactlyOneToggleOn()
        {
            var canvas = MakeCanvas();
            var group = canvas.gameObject.AddComponent<ToggleGroup>();
            var first = new GameObject("First").AddComponent<Toggle>();
            var second = new GameObject("Second").AddComponent<Toggle>();
            first.transform.SetParent(canvas.transform, false);
            second.transform.SetParent(canvas.transform, false);
            first.group = group;
            second.group = group;

            first.isOn = true;
            second.isOn = true;
            Assert.False(first.isOn);
            Assert.True(second.isOn);

            // The last toggle on cannot be switched off while the group forbids it.
            second.isOn = false;
            Assert.True(second.isOn);

            group.allowSwitchOff = true;
            second.isOn = false;
            Assert.False(group.AnyTogglesOn());
        }

        [Fact]
        public void SelectedInputFieldTakesTypedTextAndSubmitsOnEnter()
        {
            var eventSystemGo = new GameObject("EventSystem");
            eventSystemGo.AddComponent<EventSystem>();
            var canvas = MakeCanvas();
            var fieldGo = new GameObject("Field");
            fieldGo.transform.SetParent(canvas.transform, false);
            var label = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            label.transform.SetParent(fieldGo.transform, false);
            var field = fieldGo.AddComponent<TMP_InputField>();
            field.textComponent = label;
            field.contentType = TMP_InputField.ContentType.IntegerNumber;
            string submitted = null;
            field.onSubmit.AddListener(value => submitted = value);

            EventSystem.current.SetSelectedGameObject(fieldGo);
            Player.Frame(1f / 60f);
            Assert.True(field.isFocused);

            // Letters are rejected by the integer validation; Enter ends a single-line edit.
            HostInput.TypeText("4a2\n");
            Player.Frame(1f / 60f);
            Assert.Equal("42", field.text);
            Assert.Equal("42", label.text);
            Assert.Equal("42", submitted);
            Assert.False(field.isFocused);
        }
    }
}
