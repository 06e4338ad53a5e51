
namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>A text property.</summary>
    public interface IStringProperty : IProperty<string>
    {
    }
}
