/*
 * Stream driver for loaded content: it registers once content loading finishes instead of at
 * Start, and deregisters on Shutdown or destruction.
 */
using Assets.ObjectControllers;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.RtcCommon;
using UnityEngine;
using Velletra.EngineConnector;

public class CameraStreamDriverContent : CameraStreamDriverImpl, IContentPostLoadSetup
{
	public void ContentPostLoadSetup()
	{
		Register();
	}

	public void Shutdown()
	{
		Deregister();
	}

	protected override void DoOnDestroy()
	{
		Deregister();
	}

	/// <summary>
	/// Uses the bare game object name unless the object is tracked. A tracked object follows its
	/// root object's dynamic name, e.g. "Table - CameraA".
	/// </summary>
	protected override IReadonlySetting<string> BuildNameSetting()
	{
		var objectId = Singletons.SessionObjectTracker().FindIdWithGameObject(gameObject);
		var rootId = objectId == null ? null : HelperFunctions.ToRootId(objectId);

		IReadonlySetting<string> name = new Setting<string>(gameObject.name);

		if (rootId != null)
		{
			name = HelperFunctions.GetDynamicObjectName(rootId).Translating(n => n + " - " + gameObject.name);
		}

		return name;
	}

	protected override string BuildId()
	{
		return HelperFunctions.ToRootId(Singletons.SessionObjectTracker().FindIdWithGameObject(gameObject)).ToString();
	}
}
