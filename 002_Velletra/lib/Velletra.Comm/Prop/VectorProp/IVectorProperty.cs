using Velletra.Base.Math;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>A four-component vector property.</summary>
    public interface IVectorProperty : IProperty<Float4>
    {
    }
}
