namespace Assets.ObjectControllers
{
    /// <summary>
    /// Marks the part of a prefab that holds its content; the id names that part's child object.
    /// </summary>
    public interface IPrefabContentComponent
    {
        string PrefabSurfaceComponentId { get; }
    }
}
