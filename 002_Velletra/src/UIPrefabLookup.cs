/*
 * Registry filled in the inspector. It returns color blocks and audio clips from serialized
 * content objects and finds UI and board prefabs by name. UI lookups first check the per-platform
 * entries for one whose device list contains the current device type. If none matches, they fall
 * back to the general UI list.
 */
using Velletra.EngineConnector;
using Velletra.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UiPrefabLookup : MonoBehaviour
{
    [SerializeField] SerializableColorContent Colors;
    [SerializeField] SerializableSoundContent Sounds;
    [SerializeField] private List<GameObject> UiPrefabs;

    [SerializeField] private List<UiPlatformLookup> UiPlatformPrefabs;

    [SerializeField] private List<GameObject> BoardPrefabs;

    public ColorBlock GetColors(ElementColorType colorType, ColorScheme scheme)
    {
        return Colors.GetColors(colorType, scheme);
    }

    public AudioClip GetSound(SerializableSoundContent.Sounds sound)
    {
        return Sounds.GetAudioClip(sound);
    }

    /// <summary>
    /// Names match exactly and case-sensitively. The first match in list order wins, and null comes
    /// back when nothing matches.
    /// </summary>
    public GameObject GetUiPrefabByName(string name)
    {
        var platformPrefab = GetPlatformUiPrefabByName(name);
        if (platformPrefab != null)
            return platformPrefab;

        return UiPrefabs.FirstOrDefault(prefab => prefab.name.Equals(name));
    }

    private GameObject GetPlatformUiPrefabByName(string name)
    {
        var platformPrefabs = UiPlatformPrefabs.FirstOrDefault(prefab => prefab.Name.Equals(name));
        if (platformPrefabs != null)
        {
            // Only the first entry with the requested name is searched. Within it, the first
            // prefab whose UiType list contains the current device type is chosen.
            var platformPrefab = platformPrefabs.Prefabs.FirstOrDefault(pf => pf.UiType.Contains(DeviceInfo.Info.DeviceType));

            if (platformPrefab != null)
                return platformPrefab.Prefab;
        }

        return null;
    }

    public GameObject GetBoardPrefabByName(string name)
    {
        return BoardPrefabs.FirstOrDefault(prefab => prefab.name.Equals(name));
    }

    /// <summary>
    /// One named UI slot with alternative prefabs per device type.
    /// </summary>
    [System.Serializable]
    private class UiPlatformLookup
    {
        public string Name;
        public List<UiPrefabType> Prefabs;
    }

    [System.Serializable]
    private class UiPrefabType
    {
        public GameObject Prefab;
        public List<ClientDeviceTypeEnum> UiType;
    }
}
