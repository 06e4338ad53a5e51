/// <summary>
/// Data kept in a DataContainer that is initialized when the container first creates it.
/// </summary>
public interface IInitializedData
{
    void Initialize();
}
