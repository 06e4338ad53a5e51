/*
 * Sets the system cursor from a priority chain of reactive cursor sources. Setup builds the chain
 * once: a blank base cursor, then the scene mode's cursor, the scene UI cursor, the UI context
 * cursor, and last a text cursor, with each later non-null source overriding the earlier ones. The
 * three allowed flags gate their sources and are refreshed every frame in Update by asking each
 * mode whether a left-mouse press would be accepted at the last pointing state. Setup must run
 * before Update or OnDestroy, since both use the contexts and the chain it stores.
 */
using Velletra.Base.Settings;
using UnityEngine;

public class CursorSetter : MonoBehaviour
{
    private IContextAccessor sceneContext;
    private IContextAccessor uiContext;
    /// <summary>
    /// Public so other code can flag when the pointer is over a text field; true puts the text
    /// cursor above every other source.
    /// </summary>
    public ISetting<bool> overTextInput= new Setting<bool>(false);
    private ISetting<bool> sceneInteractionAllowed = new Setting<bool>(false);
    private ISetting<bool> sceneUiInteractionAllowed = new Setting<bool>(false);
    private ISetting<bool> uiInteractionAllowed = new Setting<bool>(false);

    private IReadonlySetting<CursorData> cursor;
    
    public void Setup(IContextAccessor uiContext, IContextAccessor sceneContext)
    {
        this.sceneContext = sceneContext;
        this.uiContext = uiContext;

        var baseCursor = new Setting<CursorData>(WellKnownCursors.Instance.CursorBlank);
        var sceneInteraction = sceneContext.Get<ModeController>().Mode.SubSettingReadonly(m =>
        {
            return m.CurrentCursor;
        }, null);

        // Yields null while the scene flag is false, so the chain below falls back to the base
        // cursor.
        var sceneInteractionFilter = new MultiTranslatingSetting<CursorData, bool, CursorData>(sceneInteraction,
            sceneInteractionAllowed, (currCursor, allowed) => (!allowed) ? null : currCursor);

        var sceneUiInteraction = new MultiTranslatingSetting<CursorData, bool, CursorData>(sceneContext.Get<ModeInteractor>().GetUiInteractionMode()
            .CurrentCursor, sceneUiInteractionAllowed, (currCursor, allowed) => (!allowed) ? null : currCursor);

        var uiInteraction = new MultiTranslatingSetting<CursorData, bool, CursorData>(uiContext.Get<ModeInteractor>().GetUiInteractionMode()
            .CurrentCursor, uiInteractionAllowed, (currCursor, allowed) => (!allowed) ? null : currCursor);

        var typingInteraction = new TranslatingSetting<bool, CursorData>(overTextInput, text => text ? WellKnownCursors.Instance.TextCursor : null);
        
        // Each AndTranslating step prefers its new source when it is non-null. Example: a scene
        // cursor with a null UI cursor gives the scene cursor, but if overTextInput is true the
        // text cursor wins whatever the others hold.
        cursor = baseCursor
            .AndTranslating(sceneInteractionFilter, (bc, mode) => mode ?? bc)
            .AndTranslating(sceneUiInteraction, (mode, sceneUi) => sceneUi ?? mode)
            .AndTranslating(uiInteraction, (scene, ui) => ui ?? scene)
            .AndTranslating(typingInteraction, (ui, typing) => typing ?? ui);
        
        cursor.ChangedEvent += CursorOnChangedEvent;
        // Applies the current value at once rather than waiting for the first change event.
        CursorOnChangedEvent(cursor.Value, null);
    }
    
    private void CursorOnChangedEvent(CursorData newValue, CursorData oldValue)
    {
        // A null CursorData passes a null texture with a zero hotspot, which Unity treats as the
        // system default cursor.
        Cursor.SetCursor(newValue?.Texture, newValue?.Hotspot ?? Vector2.zero, CursorMode.Auto);
    }

    private void OnDestroy() {
        cursor.ChangedEvent -= CursorOnChangedEvent;
    }

    void Update()
    {
        // A synthetic left-mouse press, used only as the probe for whether each mode would accept
        // interaction.
        var checkedState = new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.LeftMouse, ButtonIdentifier.ButtonCategory.Execute),
            ButtonState.CurrButtonState.Pressed, null);

        sceneInteractionAllowed.Value = sceneContext.Get<ModeController>().CurrentMode
            .ReceiveInteractionAllowed(sceneContext, checkedState, sceneContext.Get<ModeInteractor>().LastPointingState);

        // The "as" cast gives null if the UI mode is not a VelletraUiMode, and the call then
        // throws.
        sceneUiInteractionAllowed.Value = (sceneContext.Get<ModeInteractor>().GetUiInteractionMode() as VelletraUiMode)
            .CheckInteractionAllowed(sceneContext, checkedState, sceneContext.Get<ModeInteractor>().LastPointingState);

        uiInteractionAllowed.Value = (uiContext.Get<ModeInteractor>().GetUiInteractionMode() as VelletraUiMode)
            .CheckInteractionAllowed(uiContext, checkedState, uiContext.Get<ModeInteractor>().LastPointingState);
    }
}
