/*
 * Stores, for a grabbable object, the offset from its transform to the centre of its hierarchy
 * bounds, and looks up its session object id when first needed. Start and ContentPostLoadSetup
 * both call TrySetup, and setupComplete makes the later of the two do nothing.
 */
using Assets.ObjectControllers;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;
using HelperFunctions = Velletra.EngineConnector.HelperFunctions;

public class GrabbableObject : MonoBehaviour, IContentPostLoadSetup
{
	private PropertyId myObjectId;
	public PropertyId IdToMove
	{
		get
		{
			// A null lookup result is not cached, so the lookup runs again on the next access.
			if (myObjectId == null)
			{
				myObjectId = Singletons.SessionObjectTracker().FindIdWithGameObject(gameObject);
			}

			return myObjectId;
		}
	}

	public GrabbableData.MovementTypeEnum GrabBehavior = GrabbableData.MovementTypeEnum.None;

	public Vector3 CenterPointLocalOffset { get; set; }

	bool setupComplete = false;
	public void ContentPostLoadSetup()
	{
		TrySetup();
	}

	public void Shutdown()
	{
	}

	private void Start()
	{
		TrySetup();
	}

	private void TrySetup()
	{
		if (!setupComplete)
		{
			var localBounds = HelperFunctions.GetHierarchyBounds(gameObject);
			Vector3 localCenter = localBounds.center;
			// InverseTransformPoint turns the bounds centre into this transform's local
			// coordinates.
			CenterPointLocalOffset = transform.InverseTransformPoint(localCenter);

			setupComplete = true;
		}
	}
}
