/*
 * A link generator built around one fixed property id, which is handed to the constant base class.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>A constant link (property id).</summary>
    public class LinkGeneratorConst : AGeneratorConst<PropertyId>
    {
        public LinkGeneratorConst(PropertyId value) : base(value)
        {
        }
    }
}
