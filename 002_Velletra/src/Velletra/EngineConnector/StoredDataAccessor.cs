/*
 * Wraps Unity PlayerPrefs with typed getters and setters whose keys get AppInfo.PreferencesKey
 * appended, storing bools as 1 or 0 and colors as hex strings.
 */
using UnityEngine;

namespace Velletra.EngineConnector
{
	public class StoredDataAccessor
	{
		private string AsKey(string key) => key + AppInfo.PreferencesKey;

		public void SetBool(string key, bool state) { PlayerPrefs.SetInt(AsKey(key), state ? 1 : 0); }
		/// <summary>
		/// A missing key reads as 0 and so returns false.
		/// </summary>
		public bool GetBool(string key) => PlayerPrefs.GetInt(AsKey(key)) == 1;
		/// <summary>
		/// HasKey is checked first, so an absent key yields defaultValue rather than false.
		/// </summary>
		public bool GetBool(string key, bool defaultValue) => PlayerPrefs.HasKey(AsKey(key)) ? GetBool(key) : defaultValue;

		public void SetString(string key, string value) => PlayerPrefs.SetString(AsKey(key), value);
		public string GetString(string key) => PlayerPrefs.GetString(AsKey(key));
		public string GetString(string key, string defaultVal) => PlayerPrefs.GetString(AsKey(key), defaultVal);

		public void SetFloat(string key, float value) => PlayerPrefs.SetFloat(AsKey(key), value);
		public float GetFloat(string key) => PlayerPrefs.GetFloat(AsKey(key));
		public float GetFloat(string key, float defaultVal) => PlayerPrefs.GetFloat(AsKey(key), defaultVal);

		public int GetInt(string key, int defaultVal) => PlayerPrefs.GetInt(AsKey(key), defaultVal);
		public void SetInt(string key, int value) => PlayerPrefs.SetInt(AsKey(key), value);

		/// <summary>
		/// Colors are written as '#RRGGBBAA' under the key exactly as given, matching GetColor,
		/// which reads that same key.
		/// </summary>
		public void SetColor(string key, Color value) => PlayerPrefs.SetString(key, "#" + ColorUtility.ToHtmlStringRGBA(value));
		/// <summary>
		/// An absent or unparsable string falls back to defaultVal.
		/// </summary>
		public Color GetColor(string key, Color defaultVal) => ColorUtility.TryParseHtmlString(PlayerPrefs.GetString(key), out Color color) ? color : defaultVal;

		public void Save() => PlayerPrefs.Save();
	}
}
