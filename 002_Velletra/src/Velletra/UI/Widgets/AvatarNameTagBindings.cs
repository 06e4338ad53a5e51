/*
 * Exposes a name tag's user name and location strings and five volume-level flags to the menu
 * bindings.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Widgets
{
    public class AvatarNameTagBindings : MenuBindingsAttachment
    {
        public void Setup(IReadonlySetting<string> name, IReadonlySetting<string> loc, IReadonlySetting<float> volume)
        {
            strings["UserName"] = name;
            strings["UserLocation"] = loc;

            bools["AtVol0"] = volume.Translating(v => CompareVolumeToCutoff(v, 0.05f));
            bools["AtVol1"] = volume.Translating(v => CompareVolumeToCutoff(v, 0.20f));
            bools["AtVol2"] = volume.Translating(v => CompareVolumeToCutoff(v, 0.40f));
			bools["AtVol3"] = volume.Translating(v => CompareVolumeToCutoff(v, 0.60f));
			bools["AtVol4"] = volume.Translating(v => CompareVolumeToCutoff(v, 0.80f));
		}

		private static bool CompareVolumeToCutoff(float v, float cutoff)
		{
			// For v below 1, Sqrt(v) exceeds v, so this is v*50; e.g. v=0.01 gives 0.5, which
			// clears the 0.05, 0.20 and 0.40 cutoffs but not 0.60 or 0.80.
			return (Mathf.Min(Mathf.Sqrt(v), v) * 50) > cutoff;
		}
	}
}
