/*
 * Bundles the touch, release and change callbacks for one touchpad menu button, each given the
 * context.
 */
using System;
using UnityEngine;

public class TouchPadMenuButtonModel
{
	public Action<IContextAccessor> touchAction;
	
	public Action<IContextAccessor> touchReleaseAction;
	
	public Action<IContextAccessor, Vector2, bool> changeAction;
}
