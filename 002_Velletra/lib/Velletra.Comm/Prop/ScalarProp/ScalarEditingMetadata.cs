namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>Editor hints of a number property: how to read it and the range the editor offers.</summary>
    public class ScalarEditingMetadata
    {
        public ScalarEditingMetadata()
        {
        }

        public ScalarEditingMetadata(ScalarInterpretationEnum scalarType)
        {
            ScalarType = scalarType;
        }

        public ScalarInterpretationEnum ScalarType { get; set; } = ScalarInterpretationEnum.Float;

        /// <summary>With a maximum set the editor shows a slider instead of a number field.</summary>
        public double? UiRangeMin { get; set; }
        public double? UiRangeMax { get; set; }
        public double? UiIncrement { get; set; }

        /// <summary>Path (relative to the property's container) of the scalar holding the content length, for playback times.</summary>
        public string PlaybackLengthRef { get; set; }

        /// <summary>Free text describing what the value influences, shown as a hint.</summary>
        public string InfluenceDescriptor { get; set; }

        /// <summary>
        /// How a number is meant. Only Enum (a whole number picked from a list) and the normalised kinds
        /// change the editor; the generated shader descriptions name the plain kinds in many spellings,
        /// all of which are kept.
        /// </summary>
        public enum ScalarInterpretationEnum
        {
            Float = 0,
            Generic, Raw, Number, Normal, GenericFloat, Standard, Linear, None, NONE, Unknown, Decimal,
            ScalarInterpretationNormal, F0, Any, Basic, Real, Default, Slider, FullRange, FloatingPoint,
            Normal_0_to_1, Value, FLOAT, RegularScalar, Numeric, UnboundNumber, Unconstrained, EditableValue,
            Floating, Simple, ScalarGeneric, Scalar, ValueUnknown, GenericNumber, RealNumber_Linear,
            FreeFormRange, RealNumber, Independent, SignedReal, NoInterpretation, Flat, FreeFloat, General,
            UnnormalizedValue, Percent, AnyScalar, Simple_Number, FreeInput, LinearNotch, NormalizedDouble,
            Unitless, Enum,
        }
    }
}
