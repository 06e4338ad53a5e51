/// <summary>
/// A movement strategy that moves the manipulation point along the pointer ray.
/// </summary>
public interface IManipulatePointByRay : IMovementStrategy
{
}
