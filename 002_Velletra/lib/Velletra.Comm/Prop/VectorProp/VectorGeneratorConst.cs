/*
 * A vector generator built around one fixed four-component value, which is handed to the constant
 * base class.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>A constant four-component vector.</summary>
    public class VectorGeneratorConst : AGeneratorConst<Float4>
    {
        public VectorGeneratorConst(Float4 value) : base(value)
        {
        }
    }
}
