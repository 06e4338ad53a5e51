/*
 * Marks a Unity component as prefab content whose surface component id is always "content".
 */
using Assets.ObjectControllers;

namespace Assets.Scripts.BoardType
{
	public class PrefabContentParent : UnityEngine.MonoBehaviour, IPrefabContentComponent
	{
		public string PrefabSurfaceComponentId
		{
			get { return "content"; }
		}
	}
}
