using Velletra.Base.Math;

namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>A colour property.</summary>
    public interface IColorProperty : IProperty<Color4F>
    {
    }
}
