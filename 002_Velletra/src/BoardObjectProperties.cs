/*
 * Property-bound component whose Setup override leaves the given PropertySetManager untouched.
 */
using Velletra.Comm.Prop;

public class BoardObjectProperties : APropertyBoundComponent
{
    public override void Setup(PropertySetManager container)
    {

    }
}
