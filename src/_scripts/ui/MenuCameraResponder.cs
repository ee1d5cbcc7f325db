using UnityEngine;

/// <summary>
/// Responds to scene events
/// </summary>
public class MenuCameraResponder : MonoBehaviour {
	
	public GameObject instructor;
	
	void Start()
	{
	    // Always renders. Hiding the model is done through the main camera's culling mask.
	    this.gameObject.GetComponent<Camera>().enabled = true;
	}
	
	//
	// CUSTOM EVENTS
	//


	private void mainCameraFadeDidComplete()
	{

	}

}
