namespace Velletra.Holo.ImportProxy
{
    /// <summary>
    /// How the importer turns a model into a .holo; handed to the importer program as JSON.
    /// </summary>
    public class ImportSettings
    {
        public bool VertexWelding;
        public bool OptimizeModel;
        public bool RebuildNormals;
        public bool CollapsePivotNodes;
        public bool GenerateMissingTextureCoordinates;
        public bool HighlightScriptedActions;
        public bool NormalizeMeshes;
        public bool RecenterMeshes;
        public bool UnifyIdenticalMaterials;

        /// <summary>Convert right-handed source coordinates to Unity's left-handed space.</summary>
        public bool ToLeftHanded = true;

        /// <summary>The source's up axis is Y (else Z).</summary>
        public bool YUp = true;

        /// <summary>Written into the metadata so the app does not resize the object on placing.</summary>
        public bool PreventAppResize;

        /// <summary>Written into the metadata so the app does not drop the object onto the floor.</summary>
        public bool PreventAppPlaceOnFloor;

        public HoloPreprocessOptions.HoloBehaviours HoloBehaviour = HoloPreprocessOptions.HoloBehaviours.Grabbable;
    }
}
