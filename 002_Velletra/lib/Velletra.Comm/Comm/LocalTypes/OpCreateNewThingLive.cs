using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An operation that creates something: an object, or an annotation inside an object.
    /// </summary>
    public abstract class OpCreateNewThingLive : OpLive
    {
        protected OpCreateNewThingLive(PropertyId contextualId, PropertyId objectContextPath)
        {
            ContextualId = contextualId;
            ObjectContextPath = objectContextPath;
        }

        /// <summary>The object the new thing belongs to; null for objects at room level.</summary>
        public PropertyId ContextualId { get; set; }

        /// <summary>The id of the thing created.</summary>
        public PropertyId ObjectContextPath { get; set; }
    }
}
