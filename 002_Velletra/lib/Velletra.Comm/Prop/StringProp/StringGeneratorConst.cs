/*
 * A text generator built around one fixed string, which is handed to the constant base class.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>A constant text.</summary>
    public class StringGeneratorConst : AGeneratorConst<string>
    {
        public StringGeneratorConst(string value) : base(value)
        {
        }
    }
}
