using UnityEngine;

/// <summary>
/// Responds to scene events
/// </summary>
public class MainCameraResponder : MonoBehaviour {

	public GameObject instructor;
	public GameObject detailTextureRenderer;

	private int initialCullingMask;

	void Start()
	{
		// Read before menuWillDisappear in Start, because that call restores this mask.
		this.initialCullingMask = this.gameObject.GetComponent<Camera>().cullingMask;

		// disabled by default
		this.detailTextureRenderer.GetComponent<Camera>().enabled = false;

		// reset to remove model if for some reason a menu is open
		this.menuWillDisappear();
	}

	//
	// VECTROSITY EVENTS
	//
	void onCompleteFadeIn()
	{
		// when the main camera is done fading in, show the overlay controls
		this.gameObject.transform.FindChild("FadePlane").gameObject.SetActiveRecursively(false);
		((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).notificationTarget.BroadcastMessage("mainCameraFadeDidComplete",SendMessageOptions.DontRequireReceiver);
	}

	//
	// CUSTOM EVENTS
	//
	private bool firstTime = true;


	private void poseInfoWillDisappear()
	{
	}
	
	private void menuWillAppear()
	{
		// hide the model, but show texts and ui
		this.gameObject.GetComponent<Camera>().cullingMask = 0;
	}
	
	private void menuWillDisappear()
	{
		// bring back the model
		this.gameObject.GetComponent<Camera>().cullingMask = this.initialCullingMask;
	}
}
