namespace Velletra.Holo
{
    /// <summary>
    /// The data of a behaviour component (grabbable, solid surface, eye, ...), as stored in a .holo
    /// and held by the app's HoloComponent&lt;T&gt;.
    /// </summary>
    public abstract class ComponentData
    {
        /// <summary>A copy that shares no mutable state with this one.</summary>
        public virtual ComponentData Clone() => (ComponentData)MemberwiseClone();
    }
}
