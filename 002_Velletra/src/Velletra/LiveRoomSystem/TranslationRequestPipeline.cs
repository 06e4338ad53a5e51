using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;

namespace Velletra.LiveRoomSystem.Systems
{
    /// <summary>
    /// Translates the room's texts for the languages its users read. Each request runs the translator
    /// (the server's translation service) and posts the filled-in finalizing operation, so every user who
    /// reads that language gets the translation from the journal. One request per object, text and
    /// language is outstanding at a time.
    /// </summary>
    public class TranslationRequestPipeline
    {
        private readonly Func<string, string, Task<string>> translator;
        private readonly LiveOpsSystem liveOps;
        private readonly HashSet<string> pending = new HashSet<string>();
        private readonly Setting<int> remaining = new Setting<int>(0);

        /// <param name="translator">Translates a text into a language (text, language) and returns the translation.</param>
        public TranslationRequestPipeline(Func<string, string, Task<string>> translator, LiveOpsSystem liveOps)
        {
            this.translator = translator ?? throw new ArgumentNullException(nameof(translator));
            this.liveOps = liveOps;
            TranslationPipeline = new ProcessPipeline<bool>(2, false, "Translation Pipeline");
            TranslationPipeline.BeginIssuing();
        }

        public ProcessPipeline<bool> TranslationPipeline { get; }

        /// <summary>The requests not finished yet.</summary>
        public IReadonlySetting<int> RemainingRequests => remaining;

        public void Request(PropertyId forObjectId, string text, string toLanguage, ITranslationFinalizingOperation finalOp)
        {
            if (finalOp == null || string.IsNullOrWhiteSpace(text) || string.IsNullOrEmpty(toLanguage))
                return;
            var key = $"{forObjectId}|{toLanguage}|{text}";
            lock (pending)
            {
                if (!pending.Add(key))
                    return;
                remaining.Value = pending.Count;
            }

            var task = new ProcessTask<bool>($"Translate {forObjectId} to {toLanguage}");
            task.Setup(async () =>
            {
                try
                {
                    var translated = await translator(text, toLanguage);
                    if (translated == null)
                        return false;
                    finalOp.Text = translated;
                    finalOp.Language = toLanguage;
                    finalOp.TranslatedFromText = text;
                    if (finalOp is OpLive op)
                        liveOps.Create(op).PostAndComplete();
                    return true;
                }
                catch (Exception ex)
                {
                    DebugOutput.Warning($"Translation of {forObjectId} to {toLanguage} failed: {ex.Message}");
                    return false;
                }
                finally
                {
                    lock (pending)
                    {
                        pending.Remove(key);
                        remaining.Value = pending.Count;
                    }
                }
            }, new ProgressStep($"Translate to {toLanguage}", "Translating"));
            TranslationPipeline.Enqueue(task);
        }
    }
}
