/// <summary>
/// A material property whose link to the shader is handled by the description's own code rather
/// than by a standard shader property.
/// </summary>
public class CustomMatPropInfo : MatPropInfo
{
    public CustomMatPropInfo(string propName, string shaderKey) : base(propName, shaderKey)
    {
    }
}
