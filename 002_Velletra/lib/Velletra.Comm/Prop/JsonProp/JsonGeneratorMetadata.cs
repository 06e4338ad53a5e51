/*
 * Extends the shared generator metadata with one more setting, the JSON editing metadata held in
 * Edit.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.JsonProp
{
    public class JsonGeneratorMetadata : GeneratorMetadata
    {
        public JsonEditingMetadata Edit { get; set; }
    }
}
