using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An operation that changes something that already exists, named by its id.
    /// </summary>
    public abstract class OpModifyIdLive : OpLive
    {
        protected OpModifyIdLive(PropertyId modifiedId)
        {
            ModifiedId = modifiedId;
        }

        public PropertyId ModifiedId { get; set; }
    }
}
