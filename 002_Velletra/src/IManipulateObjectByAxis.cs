/// <summary>
/// A movement strategy that moves the whole object by a controller axis (scroll, thumbstick).
/// </summary>
public interface IManipulateObjectByAxis : IMovementStrategy
{
}
