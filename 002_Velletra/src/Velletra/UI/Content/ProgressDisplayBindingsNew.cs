/*
 * Shows progress from two supplied settings once Setup has run; a fraction such as 0.756 displays
 * as a truncated 75%.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class ProgressDisplayBindingsNew : MenuBindingsAttachment
	{
		public void Setup(IReadonlySetting<string> mode, IReadonlySetting<float> percent)
		{
			strings["ProgressMode"] = mode;
			strings["ProgressString"] = percent.Translating(p => $"{(int)(p * 100)}%");
			floats["ProgressPercentage"] = percent;
		}
	}
}
