/// <summary>
/// A movement strategy that moves the manipulation point by a controller axis.
/// </summary>
public interface IManipulatePointByAxis : IMovementStrategy
{
}
