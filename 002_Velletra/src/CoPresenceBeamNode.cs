/*
 * Draws a beam from this object toward a target point and keeps it current. Setup stores the
 * colors, subscribes to their change events and starts PollBeamActive. That loop re-creates the
 * beam if it is gone and refreshes it every half second until OnDestroy clears pollingBeam.
 * UpdateBeam(Float3?) sets a new target and refreshes at once. The beam is a separate object, so
 * OnDestroy destroys it too.
 */
using Assets.Scripts;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class CoPresenceBeamNode : MonoBehaviour {

	private GameObject instantiatedBeam;
	private const float beamWidth = 0.02f;

	private bool isLocalUser;
	private IReadonlySetting<Color> primaryColor;
	private IReadonlySetting<Color> secondaryColor;
	
    public void Setup(IReadonlySetting<Color> primaryColor, IReadonlySetting<Color> secondaryColor, bool isLocalUser)
    {
	    this.isLocalUser = isLocalUser;

	    this.primaryColor = primaryColor;
	    this.secondaryColor = secondaryColor;
	    
	    // Both handlers are removed again in OnDestroy.
	    primaryColor.ChangedEvent += PrimaryColorOnChangedEvent;
	    secondaryColor.ChangedEvent += SecondaryColorOnChangedEvent;
	    
	    gameObject.SetActive(true);

	    pollingBeam = true;
	    PollBeamActive();
	}

	private void PollBeamActive()
	{
		if (!pollingBeam)
			return;
		
		ConfirmBeamExists();
		UpdateBeam();
		// Reschedules itself, so the single call in Setup keeps the loop running.
		Singletons.Scheduler().ExecInMainThreadAfterDelay(.5f, PollBeamActive, nameof(PollBeamActive));
	}
	
	private void OnDestroy()
	{
		pollingBeam = false;
		
		primaryColor.ChangedEvent -= PrimaryColorOnChangedEvent;
		secondaryColor.ChangedEvent -= SecondaryColorOnChangedEvent;

		if(instantiatedBeam != null)
			Destroy(instantiatedBeam);
	}

	public void UpdateBeam(Float3? beamTarget)
	{
		this.beamTarget = beamTarget;
		ConfirmBeamExists();
		UpdateBeam();
	}
    
    private void ConfirmBeamExists()
    {
        if (instantiatedBeam != null)
            return;

        // The instance is created without a parent and gets a TransformCopierScript sourced from
        // this object.
        instantiatedBeam = Instantiate(Singletons.WellKnownAssets().CoPresenceBeam);

        var meshRend = instantiatedBeam.GetComponentInChildren<MeshRenderer>();
        // Copying the shared material gives this beam its own colors.
        var newMat = new Material(meshRend.sharedMaterial);
        newMat.color = primaryColor.Value;
        newMat.SetColor("_PulseColor", secondaryColor.Value);
        meshRend.material = newMat;

        instantiatedBeam.SetLayerRecursive(gameObject.layer);
        
        instantiatedBeam.AddComponent<TransformCopierScript>()
            .SetupSources(gameObject, 
                false, 
                true
                , false);
    }
    
    /// <summary>
    /// Hides the beam for the local user in desktop view, when there is no target, or when the
    /// target is within 0.01 of the beam's position.
    /// </summary>
    private void UpdateBeam()
	    {
		    if (isLocalUser && Singletons.ActiveCameraTracker().DesktopViewActive.Value)
		    {
			    instantiatedBeam.SetActive(false);
			    return;
		    }

		    if (!beamTarget.HasValue)
		    {
			    instantiatedBeam.SetActive(false);
			    return;
		    }

		    var camPos = instantiatedBeam.transform.position;
		    var diff = beamTarget.Value.ToVec3() - camPos;
		    if (diff.magnitude < 0.01f)
		    {
			    instantiatedBeam.SetActive(false);
			    return;
		    }

		    instantiatedBeam.SetActive(true);
		    instantiatedBeam.transform.forward = diff.normalized;
		    // Length along the forward axis equals the distance to the target, capped at 100. A
		    // target 250 away yields a z scale of 100, and the width stays 0.02.
		    instantiatedBeam.transform.localScale = new Vector3(beamWidth, beamWidth, Mathf.Min(diff.magnitude, 100));
	    }
	    
	    private void PrimaryColorOnChangedEvent(Color newValue, Color oldValue)
		{
			if (instantiatedBeam == null)
				return;
			
			var meshR = instantiatedBeam.GetComponentInChildren<MeshRenderer>();
			meshR.sharedMaterial.color = newValue;
		}

		private void SecondaryColorOnChangedEvent(Color newvalue, Color oldvalue)
		{
			if (instantiatedBeam == null)
				return;
			
			var meshR = instantiatedBeam.GetComponentInChildren<MeshRenderer>();
			meshR.sharedMaterial.SetColor("_PulseColor", newvalue);
		}

    
    private bool pollingBeam;
    
    private Float3? beamTarget;
}
