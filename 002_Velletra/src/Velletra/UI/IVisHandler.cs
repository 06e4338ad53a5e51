using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI {
	public interface IVisHandler {
		IReadonlySetting<bool> VisSetting { get; }

		/// <summary>
		/// To be used by other UI elements that are setting this vis (dropdowns, inspector tabs, etc.) to prevent assigned from happening. For example, when a dropdown is opened you don't want an assigned to come in and close it.
		/// </summary>
		void BlockAssignment();
		/// <summary>
		/// Call this when the blocking element closes so assignments can resume.
		/// </summary>
		void ReallowAssignment();
	}

}
