/*
 * Exposes a streamState string property, empty by default, and passes each bound value to the
 * StreamDisplayComponent in this object's children as the broadcasting user.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;

public class StreamSurfaceProperties : APropertyBoundComponent
{
    public override void Setup(PropertySetManager container)
    {
        var str = container.DefineStringProperty("streamState", "", PropertyDefs.Objects_StreamState_Meta);
        Reg(str);
        
        var streamStateListen = container.GetStringProperty("streamState").Bind(s =>
        {
            GetComponentInChildren<StreamDisplayComponent>().UpdateBroadcastingUser(s);
        });
        
        Reg(streamStateListen);
    }
}
