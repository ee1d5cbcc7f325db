/*
 * Shows the pause button only during a workout. Start hides it instantly, disables it and parks it
 * at z -49. workoutDidBegin brings it forward and fades it to 0.6 alpha, pause and resume toggle
 * it, and workoutDidEnd fades it out and then parks it again.
 */
using UnityEngine;

/// <summary>
/// Responds to PauseButton events
/// </summary>
public class PauseButtonResponder : MonoBehaviour {

	void Start () {
		iTween.FadeTo(this.gameObject, 0.0f, 0.0f);
		((UIButton)this.GetComponent("UIButton")).controlIsEnabled = false;
		
		this.fadeOutDidComplete();
	}
	
	//
	// CUSTOM EVENTS
	//
	
	private void skinDidChange(AppSkin skin)
	{
		
	}
	
	/// <summary>
	/// Called from Start and as workoutDidEnd's fade callback, so the button moves back only after
	/// its fade finishes.
	/// </summary>
	private void fadeOutDidComplete()
	{
		Vector3 pos = this.transform.position;
		pos.z = -49;
		this.transform.position = pos;
	}
	
		
	
	private void workoutDidBegin(Workout ev)
	{
		Vector3 pos = this.transform.position;
		pos.z = -10.26679f;
		this.transform.position = pos;
		((UIButton)this.GetComponent("UIButton")).controlIsEnabled = true;
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0.6f, "time",0.75f));
	}

	private void workoutDidPause(Workout ev) {
		((UIButton)this.GetComponent("UIButton")).controlIsEnabled = false;
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0.0f, "time",0.35f));
	}	

	private void workoutDidResume(Workout ev) {
		((UIButton)this.GetComponent("UIButton")).controlIsEnabled = true;
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0.6f, "time",0.35f));
	}

	private void workoutDidEnd(Workout ev) {
		((UIButton)this.GetComponent("UIButton")).controlIsEnabled = false;
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time",0.6f, "oncomplete","fadeOutDidComplete","oncompletetarget",this.gameObject));
	}

}
