// Stand-in for the Ready Player Me SDK's GLTFUtility importer: no glTF avatar importer is here, so
// an import fails with a model import error.
using System;
using UnityEngine;

namespace ReadyPlayerMe
{
    public class GltfUtilityAvatarImporter
    {
        public GameObject destinationRoot;
        public Action<GameObject> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public void Import(byte[] bytes)
        {
            OnFailed?.Invoke(FailureType.ModelImportError, $"Avatar model of {bytes?.Length ?? 0} bytes cannot be imported: no glTF avatar importer is available");
        }
    }
}
