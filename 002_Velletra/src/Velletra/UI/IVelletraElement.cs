using UnityEngine;

namespace Velletra.UI {
	/// <summary>
	/// Sent from SceneSetupManager when a given element is built, provides a hook for any needed custom functionality to be called after an element has been setup.
	/// </summary>
	public interface IVelletraElement {
		/// <summary>
		/// The argument is the built element's GameObject, so implementers need not look it up.
		/// </summary>
		void ElementBuilt(GameObject element);
	}

}
