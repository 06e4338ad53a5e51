/// <summary>
/// A movement strategy that moves the whole object along the pointer ray.
/// </summary>
public interface IManipulateObjectByRay : IMovementStrategy
{
}
