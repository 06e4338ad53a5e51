
namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>A number property.</summary>
    public interface IScalarProperty : IProperty<double>
    {
    }
}
