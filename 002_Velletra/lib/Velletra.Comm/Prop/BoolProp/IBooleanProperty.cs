
namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>A true/false value property.</summary>
    public interface IBooleanProperty : IProperty<bool>
    {
    }
}
