/*
 * Runs the launch splash. Awake shows an alternate splash on screens narrower than 0.7
 * short-to-long side ratio and can run an optional genuineness check that quits the app. Start
 * then runs startApp only if the check passed. startApp downloads a promo image. FixedUpdate
 * enforces a 10 second limit on that download by counting time and disposing the request. The
 * image is shown for 4.5 seconds only if it arrived within 4 seconds and looks valid. startApp
 * then saves the run date, waits one second, and loads scene 1 or 2 depending on the aspect ratio.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using LitJson;

public class Bootstrap : MonoBehaviour {
	// ---------
	const string appName = "universal_yoga";
	// ---------
	public GameObject remoteMessaging;
	public GameObject otherRatioSplash;
	
	bool IS_FREE_VERSION = false;
	bool licenseCheck_ = false; //BOOL FOR LICENSE CHECK
	
	bool isGenuine_ = true;
	
	bool timeOutWWW = false;
	float timeSpentOnWWW =0;
	WWW www;
	
	// Use this for initialization
	void Awake() {
		float minSide = Mathf.Min(Screen.width,Screen.height);
		float maxSide = Mathf.Max(Screen.width,Screen.height);
		// Ratio of the short side to the long side. Example: 1280x720 gives 0.5625, below 0.7, so
		// the alternate splash is shown; 1024x768 gives 0.75, so it is not.
		float aspect = minSide / maxSide;
		if(aspect < 0.7f){
			otherRatioSplash.SetActive(true);
		} else {
			
		}
		
		
		IS_FREE_VERSION = ApplicationController.appFeatureMode_ == AppFeatureMode.free;
		
		if(licenseCheck_){
			isGenuine_ = false;
		    // Once a genuine check succeeds, app_ready is stored as 1 and later launches skip the
		    // check.
		    if(PlayerPrefs.GetInt("app_ready")==0) {
		        if (iPhoneUtils.isApplicationGenuineAvailable) {
		            if (iPhoneUtils.isApplicationGenuine) {
		                PlayerPrefs.SetInt("app_ready",1);
		                isGenuine_=true; 
		            }
		        }
		    } else {
		        isGenuine_ = true;
		    }
			if(!isGenuine_) {
				Application.Quit();    
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		remoteMessaging.SetActive(false);
		
		timeSpentOnWWW = 0;
		timeOutWWW = false;
		
		// When the check fails, startApp never runs and no scene is loaded.
		if(isGenuine_) {
			StartCoroutine(startApp());
		}
	}
	void FixedUpdate(){
		if( Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft ){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		if( Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight ){
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		
		// Counts time only while startApp is waiting on the download; at 10 seconds the request is
		// disposed and the flag cleared, which ends the waiting loop.
		if(timeOutWWW) {
			timeSpentOnWWW += Time.deltaTime;
			Debug.Log(timeSpentOnWWW);
			if(timeSpentOnWWW >= 10) {
				www.Dispose();
				timeOutWWW = false;
			}
		}
	}
	
	IEnumerator startApp() {
		string url = string.Empty;
		
		DateTime now = DateTime.UtcNow;
		DateTime last;
		// When the key is missing, a fixed past date is parsed instead; the invariant culture
		// matches the format used when the date is saved.
		DateTime.TryParse(PlayerPrefs.GetString("last_run_date_"+appName,"1/1/2011"), CultureInfo.InvariantCulture, DateTimeStyles.None, out last); 
		
		TimeSpan span = new TimeSpan( now.DayOfYear - last.DayOfYear,
                     							now.Hour - last.Hour,
                     							now.Minute - last.Minute,
                     							now.Second - last.Second);
		url = "http://www.seltadex.example/mobile/ads/coreyoga/android/androidlite.jpg?cacheBuster="+now.Ticks;
		if(url.Length > 0) {
			timeOutWWW = true;
			www = new WWW(url);
			while(timeOutWWW && !www.isDone) yield return null;
			timeOutWWW = false;
			// The image is shown only if it arrived in under 4 seconds without error, is not an
			// HTML page, and is not the placeholder texture.
			if(timeSpentOnWWW < 4 && www.error == null && !www.text.Contains("<html>") && !isErrorImage(www.texture)) {
				remoteMessaging.SetActive(true);
				remoteMessaging.GetComponent<Renderer>().material.mainTexture = www.texture;
				yield return new WaitForSeconds(4.5f);
				remoteMessaging.SetActive (false);
			}
			www.Dispose();
		}
		
		
		
		// record the date we ran the program
		PlayerPrefs.SetString("last_run_date_"+appName, DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
		yield return new WaitForSeconds(1.0f);
		float w = Mathf.Min(Screen.width,Screen.height);
		float h = Mathf.Max(Screen.width,Screen.height);
		float aspect = w / h;
		// This matches the Awake test: wider screens (ratio 0.7 or below) load level 2, and others
		// load level 1.
		if(aspect > 0.7f) {
			Application.LoadLevel(1); 
		}else{
			Application.LoadLevel(2); 
		}
		yield return 0;
	}
	
	public static bool isErrorImage(Texture tex){
		// A failed image download produces an unnamed 8 by 8 texture; this test treats that as no
		// image.
		return tex && tex.name == string.Empty && tex.height == 8 && tex.width == 8;
    }
	
	public void didSelectSplash()
	{
		// Opens a fixed external page when the splash is selected.
		Application.OpenURL("http://budurl.me/mlsg");
	}
}
