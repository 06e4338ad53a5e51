namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>Editor hints of a transform.</summary>
    public class TransformEditingMetadata
    {
        /// <summary>The editor offers to take the value from the user's own position.</summary>
        public bool AllowSetFromUserTransform { get; set; }
    }
}
