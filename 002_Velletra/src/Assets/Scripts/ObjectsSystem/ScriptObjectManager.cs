/*
 * Loads a script object's content into a Unity scene. Setup creates a hidden root GameObject
 * holding a ScriptObjectController. It then finds the object's data-source asset and has the
 * content manager fetch and decrypt it on a worker thread. The decrypted stream goes to the
 * controller on the main thread. Activate and Deactivate show or hide the root and pass the call
 * on to the controller. Shutdown destroys the root. The status moves from Ready to Complete, and
 * then to Destroyed.
 */
using System.Threading.Tasks;
using Velletra.Base;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using StringProp = Velletra.Comm.Prop.StringProp;

namespace Assets.Scripts.ObjectsSystem
{
    public class ScriptObjectManager : AObjectTypeManager
    {
        public ScriptObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) : base(oid, opid, ultraParent, propertyContainer)
        {
        }

        public ContentTypeId ContentType { get; private set; }
        public GameObject ScriptObjectRoot { get; private set; }

        INotifyDataObject ndo;
        public async Task Setup(ContentTypeId cid, INotifyDataObject ndo, IProcessFeedback pf)
        {
            this.ndo = ndo;
            
            // Status is Ready before the load starts and Complete after it ends, including when
            // the load was cancelled or no data-source asset exists.
            status.Value = ObjectLoadStatusEnum.Ready;

            ContentType = cid;

            // The root is built only once, so a repeated Setup reuses the same controller; after
            // Shutdown the root is null and a new one is built.
            if (ScriptObjectRoot == null)
            {
                DoRootObjectSetup();
            }

            // This assigns the value under the "init" id at priority -10, not under the
            // content-assigned id and priority that the board managers use.
            ObjectPropertiesContainer.GetStringProperty("objecttype").UpdateValue("init", -10, new StringProp.StringGeneratorConst("script"));

            try
            {
                // The fetch and decrypt are awaited inside a worker-thread task; a cancellation
                // from either is swallowed by the catch below.
                await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
                {
                    // This is the callback given to GetAndDecryptObject, and it receives the
                    // decrypted stream and its length. It checks for cancellation first, then
                    // moves to the main thread because it touches Unity objects.
                    async Task<bool> LoadParams(UploadObjectInfo uoi, System.IO.Stream stream, long len, IProcessFeedback pf2)
                    {
                        pf2?.CancelToken.ThrowIfCancellationRequested();

                        await Singletons.Scheduler().ExecInMainThreadTask(async () =>
                            {
                                // Skips the content setup if Shutdown destroyed the root while the
                                // download was still running.
                                if (HelperFunctions.NullOrDestroyed(ScriptObjectRoot)) return;

                                // includeInactive is true because the root is created inactive.
                                // When the object has no script metadata, the module name falls
                                // back to the object id and the version to "1.0.0".
                                await ScriptObjectRoot.GetComponentInChildren<ScriptObjectController>(true).SetupContent(stream, len, ndo,
                                    ndo.ScriptMetadata.Value ?? new NotifyScriptMetadata()
                                    {
                                        ModuleName = ndo.Id,
                                        ModuleVersion = "1.0.0",
                                    }, ObjectPropertiesContainer, pf);
                            },
                            nameof(Setup)
                        );

                        return true;
                    }

                    // Without an AssetDataSource asset nothing is loaded, and Setup still ends at
                    // Complete.
                    if (ndo.Assets.TryGetValue(new ObjectAssetIdentifier(ObjectAssetCategoryEnum.AssetDataSource), out var ai))
                    {
                        await ServerContentSystem.Instance.ContentManager.GetAndDecryptObject(ndo.ToUoiDeprecateMe(), ai, LoadParams, pf);
                    }
                }, nameof(Setup));
            }
            catch (System.OperationCanceledException)
            {
            }

            status.Value = ObjectLoadStatusEnum.Complete;
        }

        /// <summary>
        /// The root is created inactive under UltraParent, keeping its local transform
        /// (worldPositionStays false), so its content stays hidden until Activate.
        /// </summary>
        private void DoRootObjectSetup()
        {
            ScriptObjectRoot = new GameObject("Script Content");
            ScriptObjectRoot.SetActive(false);
            ScriptObjectRoot.transform.SetParent(UltraParent.transform, false);

            ScriptObjectRoot.AddComponent<ScriptObjectController>();
        }

        public override void Activate()
        {
            if (HelperFunctions.NullOrDestroyed(ScriptObjectRoot)) return;

            // The root is switched on before the controller's Activate runs; Deactivate switches
            // it off before calling the controller.
            ScriptObjectRoot.SetActive(true);

            var soc = ScriptObjectRoot.GetComponent<ScriptObjectController>();
            if (soc != null)
            {
                soc.Activate();
            }
        }

        public override void Deactivate()
        {
            if (HelperFunctions.NullOrDestroyed(ScriptObjectRoot)) return;

            ScriptObjectRoot.SetActive(false);

            var soc = ScriptObjectRoot.GetComponent<ScriptObjectController>();
            if (soc != null)
            {
                soc.Deactivate();
            }
        }

        /// <summary>
        /// Deactivates the controller before destroying the root, then clears the reference so
        /// later Activate and Deactivate calls return early.
        /// </summary>
        public override void Shutdown()
        {
            if (!HelperFunctions.NullOrDestroyed(ScriptObjectRoot))
            {
                var soc = ScriptObjectRoot.GetComponent<ScriptObjectController>();
                if (soc != null)
                {
                    soc.Deactivate();
                }

                UnityEngine.Object.Destroy(ScriptObjectRoot);
            }


            status.Value = ObjectLoadStatusEnum.Destroyed;
            ScriptObjectRoot = null;
        }
    }
}
