using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Creates an annotation in space, attached to an object.
    /// </summary>
    public abstract class OpCreate3dAnnotationLive : OpCreateNewThingLive
    {
        protected OpCreate3dAnnotationLive(PropertyId contextualId, PropertyId objectContextPath)
            : base(contextualId, objectContextPath)
        {
        }
    }
}
