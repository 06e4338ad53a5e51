using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Prop.VectorProp
{
    public static class VectorGeneratorBuilder
    {
        /// <summary>
        /// The operation form of a vector value: a uniform scalar when all components are equal (so it stays
        /// uniform when edited, as a uniform scale), else a constant.
        /// </summary>
        public static VectorPropertyValue VectorOrUniformValue(Base.Math.Float4 value)
        {
            if (value.x == value.y && value.y == value.z && value.z == value.w)
                return new VectorPropertyValue { Uniform = new ScalarPropertyValue { Constant = value.x } };
            return new VectorPropertyValue { Constant = value.ToPb() };
        }
    }
}
