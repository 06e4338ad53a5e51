/*
 * Wraps a single CountedBool, ScriptTriggerCount, created when the object is constructed.
 */
using Assets.ObjectControllers;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.LiveJournal;
using UnityEngine;

public class PartScriptTriggersCount
{
	public CountedBool ScriptTriggerCount = new CountedBool();
}
