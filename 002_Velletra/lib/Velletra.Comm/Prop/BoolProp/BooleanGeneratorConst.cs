/*
 * Supplies a fixed bool as a generator; all of its behaviour comes from AGeneratorConst.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>A constant true/false value.</summary>
    public class BooleanGeneratorConst : AGeneratorConst<bool>
    {
        public BooleanGeneratorConst(bool value) : base(value)
        {
        }
    }
}
