/*
 * Looks up a character for an id string, from inspector-edited pairs whose character is written as
 * a hex code.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/ID Unicode")]
public class IDUnicodeData : ScriptableObject
{
    public string GetUnicode(string id)
    {
        for (int t = 0; t < ids.Count; t++)
        {
            // Linear search in which the first pair with an equal id wins. When nothing matches,
            // null is returned instead of the empty string that a bad hex code gives.
            if (ids[t].id == id) return ids[t].ToString();
        }
        return default;
    }

    [System.Serializable]
    public class IDUnicodePair
    {
        public string id;
        [SerializeField] private string _unicode;
        public override string ToString()
        {
            if (int.TryParse(_unicode, System.Globalization.NumberStyles.HexNumber, null, out int unicode))
            {
                return System.Convert.ToChar(unicode).ToString();
            }
            else return string.Empty;
        }
    }

    [SerializeField] List<IDUnicodePair> ids = new();
}
