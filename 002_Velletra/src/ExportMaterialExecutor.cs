/*
 * Exports a material property container as a standalone .holomat file. The export runs as a
 * ProcessTask. The worker builds a new HoloRoot holding three roots: a metadata root that marks
 * the holo as a material and records its shader, a procedural sphere of radius 0.25, and an object
 * that binds the sphere to a material component converted from the container.
 * SaveItemToFileExecutor then writes the holo and returns the saved path.
 */
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

public static class ExportMaterialExecutor
{
    
    /// <summary>
    /// The handle is generated before Execute starts the work. Callers can follow progress or await
    /// the resulting path through it, and that path is null when the export fails.
    /// </summary>
    public static IProcessTaskHandle<string> ExportMaterialToFile(PropertyId id)
    {
        ProcessTask<string> newTask = new($"Export {id} to Material.");
        newTask.Setup(pf => DoExportMaterialToFile(id, pf), new ProgressStep("Export Material", null));
        IProcessTaskHandle<string> ret = newTask.GenerateHandle();
        newTask.Execute();
        return ret;
    }

    /// <summary>
    /// Returns null in two cases: when no container exists for id, and when any exception is
    /// thrown. Exceptions are logged through pf when a feedback object is supplied.
    /// </summary>
    private static async Task<string> DoExportMaterialToFile(PropertyId id, IProcessFeedback pf = null)
    {
        try
        {
            var container = Singletons.SessionController().RoomSystem.PropertiesRoot
                .SearchForContainer(id);
            if (container == null)
            {
                return null;
            }

            string objectName = container.GetStringProperty("name").Current.Value.Value;
            HoloRoot holo = new HoloRoot();
            RootMetadataHoloStreamComponent root = holo.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            root.ObjectName = objectName;
            // The metadata also declares the holo left-handed.
            root.LeftHanded = true;
            root.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.IsMaterial, "true"));
            string shaderType = container.GetStringProperty("shader").Current.Value.Value;
            root.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.MaterialShader, shaderType));
            
            //make root object that has a material and a sphere geo
            var meshNode = holo.CreateNewRootComponent<ProceduralGeometryAssetHoloStreamComponent>();
            meshNode.MeshType = ProceduralGeometryAssetHoloStreamComponent.ProceduralMeshType.Sphere;
            meshNode.Mesh = new ProceduralMeshSphere()
            {
                Radius = 0.25f
            };
            // The material is converted from the container's properties and attached relative to
            // the first root in holo.Roots.
            var matNode = await new MaterialPropsToHolo().ToHoloComponent(holo, holo.Roots[0], container, objectName);
            
            var rootObj = holo.CreateNewRootComponent<ObjectHoloStreamComponent>();
            // The object root refers to its geometry and material by ComponentId rather than
            // holding them directly.
            rootObj.Geometry = meshNode.ComponentId;
            rootObj.Materials = new() { matNode.ComponentId };
            rootObj.DefaultActive = true;
            rootObj.Name = objectName;
            // The offset is one unit up along Y, with no rotation and unit scale, so the preview
            // sphere sits above the origin.
            rootObj.OffsetTransform = TransformMatrixConversion.UnityToMatrix(UnityEngine.Vector3.up, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
            
            
            // Passing true makes the file extension .holomat.
            return SaveItemToFileExecutor.SaveHoloToFile(holo, objectName, true);
        }
        catch (System.Exception e)
        {
            pf?.Messages?.Error("Failed to export object", e);
            return null;
        }
    }
}
