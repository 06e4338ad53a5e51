/*
 * Resolves the shown text, the source text and the font style of one 3D text entry from its
 * journal modify ops and the viewing language. The constructor finds the journal object at the
 * creation op's context path and watches its active modify ops. Added or removed ops and language
 * changes all re-run ResolveTextData. Changes to Text or TextFontStyle pass this instance to the
 * update callback.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using UnityEngine;
using LiveTypes = Velletra.Comm.Comm.LiveTypes;

public class TextEntryObject3D
{
    private readonly IReadonlySetting<string> viewingLanguage;
    public OpInfo<OpText3dLive> CreationOp { get; set; }

    public ISetting<string> Text { get; set; } = new Setting<string>("");
    /// <summary>
    /// The untranslated source text. It is only written for non-transient entries.
    /// </summary>
    public IReadonlySetting<string> OriginalText { get; set; } = new Setting<string>();
    public IReadonlySetting<FontStyle> TextFontStyle { get; set; } = new Setting<FontStyle>(FontStyle.Normal);

    LiveJournalObject textEntryObject;
    private LiveJournalObjectMultiEntryWatcher<OpText3dModifyLive> modificationWatcher;
    System.Action<TextEntryObject3D> updateItemAction;

    /// <summary>
    /// The Text and TextFontStyle setters must hold Setting instances, since ResolveTextData casts
    /// them.
    /// </summary>
    public TextEntryObject3D(OpInfo<OpText3dLive> creation, LiveJournal journal, IReadonlySetting<string> viewingLanguage, System.Action<TextEntryObject3D> updateItem)
    {
        updateItemAction = updateItem;

        CreationOp = creation;
        this.viewingLanguage = viewingLanguage;

        textEntryObject = journal.GetMyJournalObject(CreationOp.Op.ObjectContextPath);
        modificationWatcher = textEntryObject.GetOriginalMultiEntryWatcher<OpText3dModifyLive>();
        modificationWatcher.ActiveOps.ItemAddedEvent += VisibleOpsOnItemAddedEvent;
        modificationWatcher.ActiveOps.ItemRemovingEvent += VisibleOpsOnItemRemovingEvent;
        this.viewingLanguage.ChangedEvent += ViewingLanguageOnChangedEvent;

        // Runs before the change handlers are attached, so building the entry does not invoke
        // updateItemAction.
        ResolveTextData();

        Text.ChangedEvent += TextOnChangedEvent;
        TextFontStyle.ChangedEvent += TextFontStyleOnChangedEvent;
    }

    private void TextFontStyleOnChangedEvent(UnityEngine.FontStyle newvalue, UnityEngine.FontStyle oldvalue) { updateItemAction(this); }
    private void TextOnChangedEvent(string newvalue, string oldvalue) { updateItemAction(this); }

    /// <summary>
    /// Detaches the setting and language handlers, then shuts down the watcher.
    /// </summary>
    public void Shutdown()
    {
        Text.ChangedEvent -= TextOnChangedEvent;
        TextFontStyle.ChangedEvent -= TextFontStyleOnChangedEvent;
        this.viewingLanguage.ChangedEvent -= ViewingLanguageOnChangedEvent;

        modificationWatcher.Shutdown();
    }

    private void ViewingLanguageOnChangedEvent(string newValue, string oldValue) { ResolveTextData(); }
    private void VisibleOpsOnItemRemovingEvent(IReadonlyNotifyList<OpInfo<OpText3dModifyLive>> list, OpInfo<OpText3dModifyLive> item, int index) { ResolveTextData(); }

    private void VisibleOpsOnItemAddedEvent(IReadonlyNotifyList<OpInfo<OpText3dModifyLive>> list, OpInfo<OpText3dModifyLive> item, int index) { ResolveTextData(); }

    /// <summary>
    /// The style comes out Italic only when a translation in the viewing language was resolved and
    /// differs from the source. Example: source "Hello" shown as "Hallo" in "de" is Italic. If no
    /// translation is found, the style is Normal.
    /// </summary>
    public void ResolveTextData()
    {
        //compute an italic setting based on the output language and translated text source similarity checking
        var localText = CreationOp.Op.Text.Trim();
        // localText holds the source and displayText what gets shown. Both start from the creation
        // op's text.
        var displayText = CreationOp.Op.Text.Trim();
        var resolvedLanguage = "";

        // For a transient entry, only the last empty-language op replaces displayText. localText
        // keeps the creation text and resolvedLanguage stays empty, so the style is Normal.
        if(CreationOp.IsTransient)
        {
            //find the original text - no language
            foreach(var txt in modificationWatcher.ActiveOps)
            {
                var op = txt.Op;
                if(op.Language == "")
                {
                    displayText = op.Text.Trim();
                }
            }
        }else{
            // The last matching op of each kind wins. A source op after a translation resets
            // displayText and resolvedLanguage, so that translation is dropped.
            foreach(var txt in modificationWatcher.ActiveOps)
            {
                var op = txt.Op;
                if(op.Language == "")
                {
                    //raw source text
                    localText = op.Text.Trim();
                    displayText = op.Text.Trim();
                    resolvedLanguage = "";
                }
                else if(op.Language == viewingLanguage.Value)
                {
                    displayText = op.Text.Trim();
                    resolvedLanguage = op.Language;
                }
            }

            ((Setting<string>)OriginalText).Value = localText;

            // A request goes out only when no op in the viewing language was found. An existing
            // translation is kept whatever source text it was made from.
            if(resolvedLanguage != viewingLanguage.Value)
            {
                //no translation for it -- request one
                var translatedName = new OpText3dModifyLive(CreationOp.Op.ObjectContextPath)
                {
                    ExecMode = LiveTypes.Operation.Types.OperationExecutionModeEnum.Transient
                };

                // Sends the source text, the target language and a fresh transient modify op for
                // the same path.
                Singletons.SessionController().TranslationRequestor.Request(CreationOp.Op.ObjectContextPath, localText, viewingLanguage.Value, translatedName);
            }
        }

        ((Setting<string>)Text).Value = displayText;
        ((Setting<FontStyle>)TextFontStyle).Value = resolvedLanguage == "" || displayText == localText ? FontStyle.Normal : FontStyle.Italic;
    }
}
