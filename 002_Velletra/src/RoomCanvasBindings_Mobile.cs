/*
 * Mobile room canvas that switches the controls dropdown to first-person walking before the base
 * start-up runs, then logs a finish message.
 */
using Velletra.UI.Content.TopRibbon;
using UnityEngine;

using Velletra.UI.Content;

public class RoomCanvasBindings_Mobile : RoomCanvasBindings
{
    public ControlsDropdownBindings cdb; 
    public override void Start()
    {
        cdb.FpsWalk();
        base.Start();
        GameObject freeRoamControlObj = null;
        Debug.LogError("RoomCanvasBindings Finished: " + freeRoamControlObj?.name); 
    }
}
