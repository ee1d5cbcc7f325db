/*
 * Builds analytics page paths for app start and the workout begin, manual stop and end events,
 * logs each to the console, and sends it to Google.analytics.logPageView. Start must run first,
 * because it caches the ApplicationController on the "Application" object and its sound packs.
 * Every path begins with /yoga/, then the controller's guid, the fixed platform string and the
 * controller's version.
 */
using LitJson;
using UnityEngine;

public class AnalyticsResponder : MonoBehaviour {

	private SoundPack[] soundPacks_;

	private ApplicationController controller_;

	private string platform_;

	/// <summary>
	/// Returns the index of the first pack whose packName equals nm, or -1 when none matches; the
	/// loop stops as soon as idx is set, so later duplicates are ignored.
	/// </summary>
	private int soundPackIndexFromName(string nm) {
		int idx = -1;
		for (int i = 0; idx == -1 && i < soundPacks_.Length; i++) {
			if (soundPacks_[i].packName == nm) {
				idx = i;
			}
		}

		return idx;
	}

	public void Start () {
		platform_								= "android";

		controller_								= (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController");
		soundPacks_								= controller_.soundPacks;
	}

	public void appIsReady () {

		string path = "/yoga/"+controller_.guid+"/"+platform_+"/application/"+controller_.version+"/application-start";
		Debug.Log(path);

		Google.analytics.logPageView(path);
	}

	public void workoutDidBegin (Workout workout) {
		// The stored music style is resolved to a pack so that the path carries that pack's
		// packName.
		int soundPackIdx						= soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle);
		
		string musicSelection 					= soundPacks_[soundPackIdx].packName;
		string path = "/yoga/"+controller_.guid+"/"+platform_+"/application/"+controller_.version+"/workout-did-begin/"+workout.session.scratchName+"/"+musicSelection;
		Debug.Log(path);

		Google.analytics.logPageView(path);
	}

	private void workoutDidStop (Workout workout) {
		string path = "/yoga/"+controller_.guid+"/"+platform_+"/application/"+controller_.version+"/workout-did-stop-manually";
		Debug.Log(path);

		Google.analytics.logPageView(path);
	}

	public void workoutDidEnd (Workout workout) {
		string path = "/yoga/"+controller_.guid+"/"+platform_+"/application/"+controller_.version+"/workout-did-end/"+workout.session.scratchName;
		Debug.Log(path);

		Google.analytics.logPageView(path);
	}
}
