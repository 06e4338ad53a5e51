/*
 * Queues its menu-offset step on the main thread when the component starts.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class Tilt5MenuPositionForcer : MonoBehaviour
{
	public Transform Tilt5BoardTransform;

	private void Start()
	{
		Singletons.Scheduler().ExecInMainThread(ForceMenuOffsets);
	}

	private void ForceMenuOffsets()
	{
	}
}
