/// <summary>
/// Marks the frame of a board prefab; the id names that part's child object.
/// </summary>
public interface IPrefabFrameComponent
{
    string PrefabFrameComponentId { get; }
}
