/*
 * Supplies a fixed Color4F as a generator; all of its behaviour comes from AGeneratorConst.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>A constant colour.</summary>
    public class ColorGeneratorConst : AGeneratorConst<Color4F>
    {
        public ColorGeneratorConst(Color4F value) : base(value)
        {
        }
    }
}
