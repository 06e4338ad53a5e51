/*
 * Adds one property, "streamSurface", defaulting to true, to the object's container.
 */
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;

namespace Velletra.PropertyImplementations
{   
    public class StreamBoardProperties : APropertyBoundComponent
    {
        public override void Setup(PropertySetManager container)
        {
            Reg(container.DefineBooleanProperty("streamSurface", true, PropertyDefs.Objects_StreamSurface_Meta));
        }
    }
}
