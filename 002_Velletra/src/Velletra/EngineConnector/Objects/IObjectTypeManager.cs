namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// Builds and runs the engine side of one room object of one type (model, board, image, ...).
    /// </summary>
    public interface IObjectTypeManager : IObjectLoadStatus
    {
        void Activate();
        void Deactivate();
        void Shutdown();
    }
}
