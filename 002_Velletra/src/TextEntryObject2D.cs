/*
 * Keeps the display text and font style of one 2D text entry in step with the live journal and the
 * viewer's chosen language. The constructor finds the journal object at the creation op's context
 * path and watches its active modify ops. Any added or removed op, or a change of viewing
 * language, re-runs ResolveTextData. That method writes Text and TextFontStyle, and their change
 * events pass this instance to the caller's update callback. Shutdown detaches every handler.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using UnityEngine;
using LiveTypes = Velletra.Comm.Comm.LiveTypes;

public class TextEntryObject2D
{
    /// <summary>
    /// The language the text is shown in. A change to it re-runs ResolveTextData.
    /// </summary>
    private readonly IReadonlySetting<string> viewingLanguage;
    public OpInfo<OpText2dLive> CreationOp { get; set; }

    /// <summary>
    /// ResolveTextData casts Text and TextFontStyle to Setting, so anything assigned through these
    /// setters must be a Setting instance.
    /// </summary>
    public ISetting<string> Text { get; set; } = new Setting<string>("");
    public IReadonlySetting<FontStyle> TextFontStyle { get; set; } = new Setting<FontStyle>(FontStyle.Normal);

    LiveJournalObject textEntryObject;
    private LiveJournalObjectMultiEntryWatcher<OpText2dModifyLive> modificationWatcher;

    /// <summary>
    /// Called with this instance each time the resolved Text or TextFontStyle changes.
    /// </summary>
    System.Action<TextEntryObject2D> updateItemAction;

    public TextEntryObject2D(OpInfo<OpText2dLive> creation, LiveJournal journal, IReadonlySetting<string> viewingLanguage, System.Action<TextEntryObject2D> updateItem)
    {
        updateItemAction = updateItem;

        CreationOp = creation;
        this.viewingLanguage = viewingLanguage;

        // Modify ops are matched to this entry through the creation op's context path.
        textEntryObject = journal.GetMyJournalObject(CreationOp.Op.ObjectContextPath);
        modificationWatcher = textEntryObject.GetOriginalMultiEntryWatcher<OpText2dModifyLive>();
        modificationWatcher.ActiveOps.ItemAddedEvent += VisibleOpsOnItemAddedEvent;
        modificationWatcher.ActiveOps.ItemRemovingEvent += VisibleOpsOnItemRemovingEvent;
        this.viewingLanguage.ChangedEvent += ViewingLanguageOnChangedEvent;

        // Text is resolved before the Text and TextFontStyle handlers are attached, so the first
        // values do not fire updateItemAction. The callback only sees later changes.
        ResolveTextData();

        Text.ChangedEvent += TextOnChangedEvent;
        TextFontStyle.ChangedEvent += TextFontStyleOnChangedEvent;
    }

    private void TextFontStyleOnChangedEvent(UnityEngine.FontStyle newvalue, UnityEngine.FontStyle oldvalue) { updateItemAction(this); }
    private void TextOnChangedEvent(string newvalue, string oldvalue) { updateItemAction(this); }

    /// <summary>
    /// Call once when the entry goes away. Afterwards, journal and language changes no longer
    /// re-resolve the text and the callback is no longer invoked.
    /// </summary>
    public void Shutdown()
    {
        Text.ChangedEvent -= TextOnChangedEvent;
        TextFontStyle.ChangedEvent -= TextFontStyleOnChangedEvent;
        this.viewingLanguage.ChangedEvent -= ViewingLanguageOnChangedEvent;

        modificationWatcher.ActiveOps.ItemAddedEvent -= VisibleOpsOnItemAddedEvent;
        modificationWatcher.ActiveOps.ItemRemovingEvent -= VisibleOpsOnItemRemovingEvent;
        modificationWatcher.Shutdown();
    }

    private void ViewingLanguageOnChangedEvent(string newValue, string oldValue) { ResolveTextData(); }
    private void VisibleOpsOnItemRemovingEvent(IReadonlyNotifyList<OpInfo<OpText2dModifyLive>> list, OpInfo<OpText2dModifyLive> item, int index) { ResolveTextData(); }

    private void VisibleOpsOnItemAddedEvent(IReadonlyNotifyList<OpInfo<OpText2dModifyLive>> list, OpInfo<OpText2dModifyLive> item, int index) { ResolveTextData(); }

    /// <summary>
    /// The style comes out Normal when no translation was resolved or when the shown text equals
    /// the source. Otherwise it is Italic. Example: source "Hello" with a matching translation
    /// "Bonjour" gives Italic.
    /// </summary>
    public void ResolveTextData()
    {
        //compute an italic setting based on the output language and translated text source similarity checking
        var localText = CreationOp.Op.Text.Trim();
        // Every working value starts from the creation op's text. localText is what gets shown,
        // translatedFromText is the source a translation was made from, and myNameText is the
        // current source.
        var translatedFromText = CreationOp.Op.Text.Trim();
        // Stays empty unless an op in the viewing language is found.
        var resolvedLanguage = "";

        var myNameText = CreationOp.Op.Text.Trim();

        // For a transient entry, the last active op with an empty Language supplies the text. The
        // style is always Normal and no translation is requested.
        if(CreationOp.IsTransient)
        {
            //find the original text - no language
            foreach(var txt in modificationWatcher.ActiveOps)
            {
                var op = txt.Op;
                if(op.Language == "")
                {
                    localText = op.Text.Trim();
                    translatedFromText = op.TranslatedFromText.Trim();
                }
            }

            ((Setting<string>)Text).Value = localText;

            ((Setting<FontStyle>)TextFontStyle).Value = FontStyle.Normal;
        }
        else
        {
            // The loop does not break, so for each kind of op the last match wins. A source op
            // resets resolvedLanguage to empty, so a source op listed after a translation drops
            // that translation for this pass.
            foreach(var txt in modificationWatcher.ActiveOps)
            {
                var op = txt.Op;
                if(op.Language == "")
                {
                    //raw source text
                    myNameText = op.Text.Trim();
                    localText = op.Text.Trim();
                    translatedFromText = op.Text.Trim();
                    resolvedLanguage = "";
                }
                else if(op.Language == viewingLanguage.Value)
                {
                    localText = op.Text.Trim();
                    translatedFromText = op.TranslatedFromText.Trim();
                    resolvedLanguage = op.Language;
                }
            }

            // A request is made when no translation exists in the viewing language, or when the
            // translation came from older source text. Example: the source is edited to "Hi" but
            // the "fr" op still has TranslatedFromText "Hello", so the texts differ and a new
            // request goes out.
            if(resolvedLanguage != viewingLanguage.Value || myNameText != translatedFromText)
            {
                //no translation for it -- request one
                var translatedName = new OpText2dModifyLive(CreationOp.Op.ObjectContextPath)
                {
                    ExecMode = LiveTypes.Operation.Types.OperationExecutionModeEnum.Transient
                };

                // Passes the current source text, the target language and a fresh transient modify
                // op for the same context path.
                Singletons.SessionController().TranslationRequestor.Request(CreationOp.Op.ObjectContextPath, myNameText, viewingLanguage.Value, translatedName);
            }

            ((Setting<string>)Text).Value = localText;
            ((Setting<FontStyle>)TextFontStyle).Value = resolvedLanguage == "" || localText == myNameText ? FontStyle.Normal : FontStyle.Italic;
        }
    }
}
