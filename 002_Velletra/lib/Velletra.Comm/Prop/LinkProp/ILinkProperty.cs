
namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>A link (property id) property.</summary>
    public interface ILinkProperty : IProperty<PropertyId>
    {
    }
}
