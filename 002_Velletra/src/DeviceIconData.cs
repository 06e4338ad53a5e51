/*
 * Maps device names to single characters through a list edited in the inspector, with each
 * character stored as a hex code string.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Device Icon")]
public class DeviceIconData : ScriptableObject
{
    public string GetUnicode(string dev)
    {
        for (int t = 0; t < devices.Count; t++)
        {
            // The first matching entry wins; with no match the result is null.
            if (devices[t].device == dev) return devices[t].ToString();
        }
        return default;
    }

    [System.Serializable]
    public class DeviceUnicodePair
    {
        public string device;
        [SerializeField] private string _unicode;
        public override string ToString()
        {
            // The string is parsed as hex: "41" gives 65, which becomes "A". A string that does
            // not parse gives an empty string.
            if (int.TryParse(_unicode, System.Globalization.NumberStyles.HexNumber, null, out int unicode))
            {
                return System.Convert.ToChar(unicode).ToString();
            }
            else return string.Empty;
        }
    }

    [SerializeField] List<DeviceUnicodePair> devices = new();
}
