using VectorInterpretationEnum = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>Editor hints of a four-component vector: what the components mean (UV tiling/offset, a direction...).</summary>
    public class VectorEditingMetadata
    {
        public VectorEditingMetadata()
        {
        }

        public VectorEditingMetadata(VectorInterpretationEnum usage)
        {
            Usage = usage;
        }

        public VectorInterpretationEnum Usage { get; set; }

        /// <summary>The editor hints carried by the wire message of the same name (the shader descriptions build that one).</summary>
        public static implicit operator VectorEditingMetadata(Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata pb)
        {
            return pb == null ? null : new VectorEditingMetadata(pb.Usage);
        }
    }
}
