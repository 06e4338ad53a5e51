namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Where an object of the room is in its life: loading its content, ready, completely shown,
    /// failed to load, or removed.
    /// </summary>
    public enum ObjectLoadStatusEnum
    {
        Loading = 0,
        Ready = 1,
        Complete = 2,
        FailedLoad = 3,
        Destroyed = 4,
    }
}
