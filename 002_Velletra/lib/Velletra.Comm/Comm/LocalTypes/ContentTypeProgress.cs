/*
 * Wraps a ProgressObject as object content and writes its mode, fraction and message into the
 * progress case of ContentTypePb.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A placeholder shown while an object's content is uploaded, converted or downloaded.
    /// </summary>
    public class ContentTypeProgress : ContentTypeLive
    {
        public ContentTypeProgress(ProgressObject progress)
        {
            Progress = progress;
        }

        public ProgressObject Progress { get; set; }

        public override ContentTypePb ToPb()
        {
            // A null Progress still builds a valid message: Indeterminate mode, progress 0 and
            // empty text. The mode travels as its int value.
            return new ContentTypePb
            {
                Progress = new ContentTypePb.Types.ProgressInfo
                {
                    Mode = (int)(Progress?.Mode ?? ProgressObject.ProgressMode.Indeterminate),
                    Progress = Progress?.Progress ?? 0f,
                    Text = Progress?.Message ?? "",
                },
            };
        }
    }
}
