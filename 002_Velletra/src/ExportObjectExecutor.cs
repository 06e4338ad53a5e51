/*
 * Exports a placed object as a .holo file that includes the live session edits made to it.
 * DoExportHoloToFile runs inside a ProcessTask. It finds the object's content id and downloads and
 * decrypts the original holo from the server. It then walks the holo's nodes and applies the
 * current session properties to each: visibility, transform, and behaviour components such as
 * grabbable, paint source, script, stream surface and solid surface. Finally it saves the result
 * through SaveItemToFileExecutor. Session properties are looked up by pushing "holoRoot" or a
 * node's component id onto the object's PropertyId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.EngineConnector.Objects;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using TransformProp = Velletra.Comm.Prop.TransformProp;

public static class ExportObjectExecutor
{
    /// <summary>
    /// Converts the id to its root id before exporting, then awaits the process task's result. That
    /// result is the saved file path, or null on failure.
    /// </summary>
    public static async Task<string> Export(PropertyId objId)
    {
        return await ExportHoloToFile(objId.ToRootId()).Task;
    }
    
    public static IProcessTaskHandle<string> ExportHoloToFile(PropertyId objId)
    {
        ProcessTask<string> newTask = new($"Export {objId} to Holo.");
        newTask.Setup(pf => DoExportHoloToFile(objId, pf), new ProgressStep("Export Holo", null));
        IProcessTaskHandle<string> ret = newTask.GenerateHandle();
        newTask.Execute();
        return ret;
    }

    /// <summary>
    /// Progress is split into download, update and save ranges. Any exception, including the
    /// ArgumentException from GetContentId, is logged through pf and turns into a null return.
    /// </summary>
    private static async Task<string> DoExportHoloToFile(PropertyId objId, IProcessFeedback pf = null)
    {
        try
        {
            var gameObj = Singletons.SessionObjectTracker().FindGameObjectWithId(objId); //incase they rename it before exporting, game engine has name, as opposed to savecontrol
            // objectName is null when no scene object is tracked for objId.
            string objectName = gameObj?.name;
            
            // The cache belongs to this single export and is cleared after saving.
            var cachedRoots = new Dictionary<string, HoloRoot>();
            
            HoloRoot root;
            using (pf?.Progress.Push(new ProgressStep("Downloading", "Fetching original holo from server", new Span(0.0f, 0.4f))))
            {
                root = await GetHoloRoot(GetContentId(objId), cachedRoots, pf);
            }
            
            string path;
            using (pf?.Progress.Push(new ProgressStep("Updating", "Updating Holo with live changes", new Span(0.4f, 0.9f))))
            {
                // NodesById is copied into a list before the loop. Components created or destroyed
                // while processing nodes therefore neither join this iteration nor change the
                // collection being enumerated.
                var pairs = new List<KeyValuePair<HoloComponentIdentifier, HoloNode>>(root.NodesById);
            
                //Process Root
                HandleObjectComponentMods(root.Roots.ToArray().ToList(), null, objId.Push("holoRoot"), root);
            
                for (int i = 0; i < pairs.Count; i++)
                {
                    var pair = pairs[i];
                    using (pf?.Progress?.Push(new ProgressStep("Processing", $"Node {i + 1} of {pairs.Count}", Span.IndOfSequence(i, pairs.Count))))
                    {
                        // Only transform and object nodes map to session property containers, so
                        // every other node type is skipped.
                        if (pair.Value.Component is TransformNodeHoloStreamComponent || 
                            pair.Value.Component is ObjectHoloStreamComponent)
                        {
                            HandleObjectComponentMods(pair.Value.Children.ToArray().ToList(), pair.Value, 
                                objId.Push(pair.Key.ComponentId.ToString()), root);
                        }
                    }
                }
            }

            using (pf?.Progress?.Push(new ProgressStep("Saving", "Saving Holo", new Span(0.8f, 1.0f))))
            {
                path = SaveItemToFileExecutor.SaveHoloToFile(root, objectName, false);
            }
            cachedRoots.Clear();

            return path;
        }
        catch (System.Exception e)
        {
            pf?.Messages?.Error("Failed to export object", e);
            return null;
        }
    }

    /// <summary>
    /// Reads the object type from the command that created the object. Throws when that type is not
    /// a ContentTypeId, since without a content id there is no holo to download.
    /// </summary>
    private static string GetContentId(PropertyId id)
    {
        var createCmd = Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(id);
        if (!(createCmd.ObjectType is ContentTypeId contentType))
        {
            throw new System.ArgumentException("Cannot export as Holo an object with no content source.");
        }

        return contentType.ContentId;
    }

    /// <summary>
    /// Each content id is fetched once per cache. A cached root is returned directly, and a freshly
    /// loaded root is added after loading.
    /// </summary>
    private static async Task<HoloRoot> GetHoloRoot(string contentId, Dictionary<string, HoloRoot> cache, IProcessFeedback pf = null)
    {
        if (cache.TryGetValue(contentId, out var found))
        {
            return found;
        }
        
        HoloRoot root = null;
        using (pf?.Progress.Push(new ProgressStep("Downloading", "Fetching original holo from server", new Span(0.0f, 0.5f))))
        {
            var newObj = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(contentId);

            // Returns null without caching when the object has no SimpleCanonical asset.
            if (!newObj.Assets.TryGetValue(ObjectAssetIdentifier.SimpleCanonical, out var objAsset))
                return null;

            root = await ServerContentSystem.Instance.ContentManager.GetAndDecryptObject<HoloRoot>(newObj.ToUoiDeprecateMe(), objAsset,
                async (objInfo, stream, len, pf2) =>
                {
                    // The holo stream is parsed on a worker thread through the scheduler, not on
                    // the calling thread.
                    return await Singletons.Scheduler()
                        .ExecInWorkerThreadTask(async () =>
                        {
                            return HoloIO.LoadHolo(stream, len);
                        }, "GetHoloRoot");
                }, pf);
        }
        
        cache.Add(contentId, root);
        return root;
    }

    /// <summary>
    /// myNodeId addresses the session properties for this node. children is a snapshot of the nodes
    /// under it, which is where existing behaviour components are searched for and removed. Each
    /// optional component is added when its property is set and removed otherwise, so the exported
    /// holo matches the live state.
    /// </summary>
    private static void HandleObjectComponentMods(List<HoloNode> children, HoloNode myNonRootNode, PropertyId myNodeId, HoloRoot myRoot)
    {
        //Handle IsActive change
        var propsObj = Singletons.SessionController().PropertiesSystem.SearchForContainer(myNodeId);

        if (myNonRootNode != null)
        {
            bool isVis = propsObj.GetBooleanProperty("vis").Current.Value.Value;

            if (myNonRootNode.Component is TransformNodeHoloStreamComponent tnc)
            {
                tnc.DefaultActive = isVis;
            }
            else if (myNonRootNode.Component is ObjectHoloStreamComponent oc)
            {
                oc.DefaultActive = isVis;
            }
        }

        //Handle Transform
        var transProp = propsObj.GetTransformProperty("transform");
        // Root level (a null node) never receives a transform, even when the property holds one.
        if (transProp.Current.Value.Value != null && myNonRootNode != null)
        {
            ApplyTransform(myNonRootNode, transProp.Current.Value.Value);
        }

        //Grabbable component
        var behaviourData = myNodeId.GetEnumProp<GrabbableData.MovementTypeEnum>("grabBehavior").Value;
        // The grabbable component is always present. Only its movement type comes from the
        // "grabBehavior" property.
        SafelyAddComponent<GrabbableBehaviourHoloComponent>(children, myNonRootNode, myRoot).Data = new GrabbableData
        {
            MoveType = behaviourData
        };
        
        //PaintSource Component
        if (propsObj.GetBooleanProperty("paintSource").Current.Value.Value)
        {
            SafelyAddComponent<PaintSourceBehaviourHoloComponent>(children, myNonRootNode, myRoot).Data = new PaintSourceData
            {
                PaintCategory = propsObj.GetStringProperty("paintSourceCategory").Current.Value.Value,
                PaintId = propsObj.GetStringProperty("paintSourceName").Current.Value.Value
            };
        }
        else
        {
            SafelyRemoveComponent<PaintSourceBehaviourHoloComponent>(children, myRoot);
        }

        //Scripting Component
        var scriptProp = propsObj.GetStringProperty("script");
        if (!string.IsNullOrWhiteSpace(scriptProp.Current.Value.Value))
        {
            SafelyAddComponent<ScriptHoloComponent>(children, myNonRootNode, myRoot).Data =
                new ScriptData
                {
                    Script = scriptProp.Current.Value.Value
                };
        }
        else
        {
            SafelyRemoveComponent<ScriptHoloComponent>(children, myRoot);
        }
        
        //Stream Component
        if (propsObj.GetBooleanProperty("streamSurface").Current.Value.Value)
        {
            SafelyAddComponent<UserStreamSurfaceHoloComponent>(children, myNonRootNode, myRoot).Data =
                new UserStreamSurfaceData
                {
                    UseExistingSurfaceMaterial = true
                };
        }
        else
        {
            SafelyRemoveComponent<UserStreamSurfaceHoloComponent>(children, myRoot);
        }
        
        //Solid Component
        var solidProp = propsObj.GetBooleanProperty("solidSurface");
        var teleportSurfaceProp = propsObj.GetBooleanProperty("teleportSurface");
        // The teleport flag and surface scale apply only while the solid surface is on. The scale
        // is narrowed to float.
        if (solidProp.Current.Value.Value)
        {
            SafelyAddComponent<SolidSurfaceHoloComponent>(children, myNonRootNode, myRoot).Data =
                new SolidSurfaceData
                {
                    TeleportingAllowed = teleportSurfaceProp.Current.Value.Value,
                    SurfaceScale = (float)propsObj.GetScalarProperty("teleportSurfaceScale").Current.Value.Value
                };
        }
        else
        {
            SafelyRemoveComponent<SolidSurfaceHoloComponent>(children, myRoot);
        }
    }

    /// <summary>
    /// Destroys every child whose component is of type T, not just the first. Because children is a
    /// separate list, destroying components does not change it mid-loop.
    /// </summary>
    private static void SafelyRemoveComponent<T>(List<HoloNode> children, HoloRoot myRoot)
    {
        foreach (var child in children)
        {
            if (child.Component is T)
            {
                myRoot.DestroyComponent(child);
            }
        }
    }

    /// <summary>
    /// Reuses the first child component of type T when one exists, so repeated exports update it
    /// instead of duplicating it. Otherwise it creates the component under the node, or as a root
    /// component when the node is null.
    /// </summary>
    private static T SafelyAddComponent<T>(List<HoloNode> children, HoloNode myNonRootNode, HoloRoot myRoot)
        where T : class, IHoloStreamComponent, new()
    {
        T newComponent = children.FirstOrDefault((n => n.Component is T))?.Component as T;
        if (newComponent == null)
        {
            if (myNonRootNode != null)
            {
                newComponent = myRoot.CreateNewComponent<T>(myNonRootNode);
            }
            else
            {
                newComponent = myRoot.CreateNewRootComponent<T>();
            }
        }

        return newComponent;
    }

    private static void ApplyTransform(HoloNode myNode, TransformProp.TransformComplete trans)
    {
        // The transform is resolved against an identity parent and reduced to a 3x4 matrix.
        var mat = UnityTransformResolver.ResolveIntoUnityMatrix(trans, Matrix4x4.identity).ToMatrix34();
        //Set transform on object
        if (myNode.Component is TransformNodeHoloStreamComponent tnc)
        {
            // Transform nodes take the matrix as their Transform, while objects take it as their
            // OffsetTransform. Nodes of any other type are left unchanged.
            tnc.Transform = mat;
        }
        else if (myNode.Component is ObjectHoloStreamComponent oc)
        {
            oc.OffsetTransform = mat;
        }
    }
}
