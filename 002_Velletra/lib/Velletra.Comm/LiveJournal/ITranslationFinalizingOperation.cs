// In the room system's namespace, where its callers look for it; kept here, next to the journal, because
// the text modification operations (Velletra.Comm.Comm.LocalTypes) implement it.
namespace Velletra.LiveRoomSystem.Systems
{
    /// <summary>
    /// The operation that records a translation once it is made: the translation pipeline fills it in
    /// (the translated text, its language, the text it was made from) and posts it.
    /// </summary>
    public interface ITranslationFinalizingOperation
    {
        string Text { get; set; }

        string Language { get; set; }

        string TranslatedFromText { get; set; }
    }
}
