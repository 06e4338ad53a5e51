namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A behaviour component: applies its <see cref="ComponentData"/> to its parent node.
    /// </summary>
    public abstract class DataHoloComponent<T> : HoloStreamComponent where T : ComponentData
    {
        public T Data;
    }
}
