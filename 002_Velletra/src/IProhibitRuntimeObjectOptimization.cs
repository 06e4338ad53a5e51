/// <summary>
/// Marks a component whose object must not be merged or simplified by runtime optimization.
/// </summary>
public interface IProhibitRuntimeObjectOptimization
{
}
