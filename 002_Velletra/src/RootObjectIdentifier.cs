/*
 * Unity component that exposes an object's lock state, looked up through PropertyShortcuts on each
 * read, and raises ObjectDestroyed when Shutdown is called.
 */
using System;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using UnityEngine;

public class RootObjectIdentifier : MonoBehaviour
{
	public event Action ObjectDestroyed;
	public IReadonlySetting<bool> IsLocked => PropertyShortcuts.ObjectLocked(this);

	public void Shutdown()
	{
		ObjectDestroyed?.Invoke();
	}
}
