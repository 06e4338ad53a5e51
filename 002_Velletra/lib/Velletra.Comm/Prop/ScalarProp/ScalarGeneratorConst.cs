/*
 * A number generator built around one fixed value, which is handed to the constant base class.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>A constant number.</summary>
    public class ScalarGeneratorConst : AGeneratorConst<double>
    {
        public ScalarGeneratorConst(double value) : base(value)
        {
        }
    }
}
