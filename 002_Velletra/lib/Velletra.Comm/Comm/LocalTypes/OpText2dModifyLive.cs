using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A new text for an existing 2d text annotation: an edit when Language is empty, otherwise a
    /// translation into Language of TranslatedFromText.
    /// </summary>
    public class OpText2dModifyLive : OpModifyIdLive, Velletra.LiveRoomSystem.Systems.ITranslationFinalizingOperation
    {
        public OpText2dModifyLive(PropertyId modifiedId) : base(modifiedId)
        {
        }

        public string Text { get; set; } = "";

        public string Language { get; set; } = "";

        /// <summary>The source text a translation was made from.</summary>
        public string TranslatedFromText { get; set; } = "";

        public OpTextModify ToPb()
        {
            return new OpTextModify
            {
                ModifiedId = LiveIds.ToPb(ModifiedId),
                Text = Text ?? "",
                Language = Language ?? "",
                TranslatedFromText = TranslatedFromText ?? "",
            };
        }

        public static OpText2dModifyLive FromPb(OpTextModify pb)
        {
            return new OpText2dModifyLive(LiveIds.FromPb(pb.ModifiedId))
            {
                Text = pb.Text,
                Language = pb.Language,
                TranslatedFromText = pb.TranslatedFromText,
            };
        }

        protected override void WriteTo(Operation op) => op.Text2DModify = ToPb();
    }
}
