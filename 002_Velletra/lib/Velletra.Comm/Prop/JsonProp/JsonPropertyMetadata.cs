/*
 * Describes a JSON property and turns that description into generator metadata that carries its
 * editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.JsonProp
{
    public class JsonPropertyMetadata : PropertyMetadata
    {
        public JsonEditingMetadata Edit { get; set; } = new JsonEditingMetadata();

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new JsonGeneratorMetadata { Edit = Edit });
        }
    }
}
