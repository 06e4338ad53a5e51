using System.Text.Json.Nodes;

namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>A JSON object property.</summary>
    public interface IJsonProperty : IProperty<JsonObject>
    {
    }
}
