/*
 * Holds the app-wide state for the workout screen and connects the interface to the workout
 * engine. Start runs the setup in a fixed order: the persisted instance id, then skin, language,
 * delay and saved settings, then a WorkoutProcessor, a workout built from the last performed
 * session, and the saved scene. It waits one frame, shows the first-run popup if needed, and
 * broadcasts appIsReady. Interface events arrive as public method calls. Settings events are
 * written to UserOptionsManager and rebroadcast under notificationTarget. Workout button events
 * are passed to workoutProcessor_, which must exist before activeWorkout is assigned because the
 * setter reads its processingState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ApplicationController : MonoBehaviour {
    // ---
    public static AppFeatureMode appFeatureMode_ = AppFeatureMode.free;
    public static string version_ = "1.0.0";

    // ---
    public GameObject notificationTarget;
    // ---
    public AppSkin[] skins;
    public int defaultSkinIndex;
    public GameObject dojoPrefab;
    public GameObject beachPrefab;

    // ---
    public LanguagePack[] languages;
    public int defaultLanguageIndex;
    /// <summary>
    /// Start sets this twice: first from defaultLanguageIndex, then from the saved language name
    /// inside initApplicationSettings.
    /// </summary>
    LanguagePack activeLanguage_;



    AppSkin activeSkin_;

    public SoundPack[] soundPacks;
    public GameObject warningPopupMessage;
    
    //----
    public TextAsset strings;

    SoundPack activeSoundPack_;

    /// <summary>
    /// Added as a component in Start; every workout button handler and the activeWorkout setter go
    /// through it.
    /// </summary>
    WorkoutProcessor workoutProcessor_;
    Workout activeWorkout_;

    GameObject activeScene_;
    /// <summary>
    /// Filled once in Start from getAppUniqueId and only read after that.
    /// </summary>
    string guid_;
    int exerciseDelay_;

    #region properties

    public AppFeatureMode appFeatureMode
    {
        get { return appFeatureMode_; }
    }

    public string version
    {
        get
        {
            return version_;
        }
    }

    public int exerciseDelay
    {
        get { return exerciseDelay_; }
        set
        {
            exerciseDelay_ = value;
        }
    }

    public string guid
    {
        get { return guid_; }
    }
    //------------
    public AppSkin activeSkin {
        get { return activeSkin_; }
        set { 
            activeSkin_ = value;
            // Every receiver under notificationTarget gets skinDidChange; objects without that
            // method are skipped silently because of DontRequireReceiver.
            notificationTarget.BroadcastMessage("skinDidChange", activeSkin_, SendMessageOptions.DontRequireReceiver);
        }
    }

    public AppSkin[] availableSkins
    {
        get { return skins; }
    }
    //------------
    public LanguagePack activeLanguage {
        get { return activeLanguage_; }
        set { activeLanguage_ = value; }
    }
    //------------
    
    public Workout activeWorkout {
        get { return activeWorkout_; }
        set {
			Debug.Log("aw:" + value);
            // A run that is in process or paused is ended before the workout is replaced, so the
            // processor never keeps running the previous workout.
            if (activeWorkout_ != null && workoutProcessor_.processingState == WorkoutProcessingState.inprocess || workoutProcessor_.processingState == WorkoutProcessingState.paused) {
                workoutProcessor_.end();
            }

            activeWorkout_ = value;
            // The change is broadcast only when the new session has at least one exercise; an
            // empty session is stored but not announced.
            if (activeWorkout_.session.exercises.Count > 0) {
                notificationTarget.BroadcastMessage("workoutDidChange", activeWorkout_, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    //------------
    public WorkoutSession activeSession {
        get { return activeWorkout_.session; }
        // Replaces the session inside the current workout rather than building a new Workout.
        set {
            if (activeWorkout_ != null) {
                activeWorkout_.session = value;
            }
            // Assigning the workout back to itself runs the setter again, which ends any running
            // processor and rebroadcasts workoutDidChange for the new session.
            activeWorkout = activeWorkout_;
        }
    }
    #endregion

    /// <summary>
    /// The session is applied at once, then the coroutine yields for one frame.
    /// </summary>
    public IEnumerator activateSession(WorkoutSession s) {
        activeSession = s;
        yield return 0;
    }

    //------------
    private void Awake() {
        // Stops the screen from dimming during a workout that has no touch input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void FixedUpdate() {
        // Only the two physical landscape orientations are followed; portrait, face-up and unknown
        // readings leave the screen orientation as it is.
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft) {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight) {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }
	private void Update() {
    	// On Android the back key reports as Escape, so back quits the app.
    	if(Input.GetKeyDown(KeyCode.Escape)){
        	Application.Quit();
		}
	}
    void didCloseWarningPopupMessage()
    {
        // Called by the popup when it closes; the popup object is destroyed, not just hidden.
        Destroy(warningPopupMessage); 
    }
    WorkoutOptions workoutOptionsFromUserOptions() {
        UserOptionsManager m = UserOptionsManager.sharedManager;

        WorkoutOptions options = new WorkoutOptions();
        options.primaryVisualCue = m.primaryVisualCue;
        options.audioTheme = m.audioTheme;

        return options;
    }

    string getAppUniqueId() {
        // A new Guid is used only when the key is missing; writing the value back makes the same
        // id come back on every later launch.
        string retVal = PlayerPrefs.GetString("instanceid", Guid.NewGuid().ToString());    //an Android device could have a "null" for the getDeviceId()
        PlayerPrefs.SetString("instanceid", retVal);
        return retVal;
    }

    // Use this for initialization
    public IEnumerator Start() {
        //instance id
        guid_ = getAppUniqueId();

        activeSkin = skins[defaultSkinIndex];
        activeLanguage = languages[defaultLanguageIndex];

        //delay change when a new exercise start - set some new value
        exerciseDelay_ = UserOptionsManager.sharedManager.delay;

        // Overrides activeLanguage_ with the saved language, so the default index matters only
        // when the saved name matches nothing.
        initApplicationSettings();

        // Must run before activeWorkout is assigned, because the setter reads
        // workoutProcessor_.processingState.
        workoutProcessor_ = (WorkoutProcessor)gameObject.AddComponent("WorkoutProcessor");
        workoutProcessor_.notificationTarget = notificationTarget;

        //kernel
        WorkoutOptions options = workoutOptionsFromUserOptions();
        WorkoutSession session = WorkoutSessionLibrary.sharedManager.getLastPerformedSession();

        // Assigning through the property broadcasts workoutDidChange if the last session has
        // exercises.
        activeWorkout = WorkoutManager.sharedManager.createWorkout(session, options);

        // Saved scene 0 creates the beach prefab and 1 creates the dojo prefab; any other value
        // creates no scene.
        if (UserOptionsManager.sharedManager.scene == 0) {
            activeScene_ = (GameObject)Instantiate(beachPrefab);     //create scene
        } else if (UserOptionsManager.sharedManager.scene == 1) {
            activeScene_ = (GameObject)Instantiate(dojoPrefab);     //create scene
        }

        // Waits one frame so that objects created above finish their own Start before the popup
        // and appIsReady follow.
        yield return 1;

        // A missing key defaults to 1, so the first launch shows the warning; the flag is cleared
        // before the popup is shown.
        if (PlayerPrefs.GetInt("first_time_run", 1) == 1)
        {
            PlayerPrefs.SetInt("first_time_run", 0);
            warningPopupMessage.SetActive(true);
        }
        
        notificationTarget.BroadcastMessage("appIsReady", null, SendMessageOptions.DontRequireReceiver);


        yield return 0;
    }

    /// <summary>
    /// Finds the sound pack and language whose names match the saved musicStyle and language, then
    /// broadcasts both saved volumes and the sound pack so panels show the stored values.
    /// </summary>
    public void initApplicationSettings() {
        //initialize music based on saved user options
        activeSoundPack_ = soundPacks[soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle)];

        //initialize languages support
        activeLanguage_ = languages[languageIndexFromName(UserOptionsManager.sharedManager.language)];

        //update all panels which might want to know about volume, such as the music panel
        notificationTarget.BroadcastMessage("foregroundVolumeDidChange",
                                            UserOptionsManager.sharedManager.foregroundVolume, SendMessageOptions.DontRequireReceiver);
        // Panels receive the saved background volume as a float.
        notificationTarget.BroadcastMessage("backgroundVolumeDidChange",
                                            UserOptionsManager.sharedManager.backgroundVolume, SendMessageOptions.DontRequireReceiver);
        notificationTarget.BroadcastMessage("musicStyleDidChange",
                                            activeSoundPack_, SendMessageOptions.DontRequireReceiver);
    }

    public void workoutDidEnd(Workout workout) {
		Debug.Log("-->" + workout.session.scratchName);
        Debug.Log("Workout ended");
    }
    #region Camera Control notifications

    void didSelectCameraLeft() {
        notificationTarget.BroadcastMessage("cameraAngleWasDecremented", null, SendMessageOptions.DontRequireReceiver);
    }
    void didSelectCameraRight() {
        notificationTarget.BroadcastMessage("cameraAngleWasIncremented", null, SendMessageOptions.DontRequireReceiver);
    }
    void didSelectCameraReset() {
        notificationTarget.BroadcastMessage("cameraAngleWasReset", null, SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    #region Skip notifications

    void skipPrevButtonWasSelected() {
        workoutProcessor_.skipPrevExercise();
    }
    void skipNextButtonWasSelected() {
        workoutProcessor_.skipNextExercise();
    }

    #endregion

    #region Language setting notifications

    /// <summary>
    /// Linear search that returns the first index whose packName equals nm, or -1 when none
    /// matches; the loop condition stops at the first hit.
    /// </summary>
    private int soundPackIndexFromName(string nm) {
        int retVal = -1;
        for (int i = 0; retVal == -1 && i < soundPacks.Length; i++) {
            if (soundPacks[i].packName == nm) {
                retVal = i;
            }
        }
        return retVal;
    }
    /// <summary>
    /// Same first-match search as soundPackIndexFromName, over languageName.
    /// </summary>
    private int languageIndexFromName(string nm) {
        int retVal = -1;
        for (int i = 0; retVal == -1 && i < languages.Length; i++) {
            if (languages[i].languageName == nm) {
                retVal = i;
            }
        }
        return retVal;
    }
    #endregion
	public void sceneDidChange(string scene, int idx) {
		
        // The old scene is destroyed before its replacement is created, so only one scene exists
        // at a time.
        Destroy(activeScene_);
        if (idx == 0) {
            activeScene_ = (GameObject)Instantiate(beachPrefab);     //create scene
        } else if (idx == 1) {
            activeScene_ = (GameObject)Instantiate(dojoPrefab);     //create scene
        }
        

        // The index is saved even when it is neither 0 nor 1.
        UserOptionsManager.sharedManager.scene = idx;
    }
    public void languageDidChange(string lang) {
        int idx = languageIndexFromName(lang);
        // An unknown language name is ignored: nothing is saved and nothing is broadcast.
        if (idx != -1) {
            activeLanguage = languages[idx];
            UserOptionsManager.sharedManager.language = lang;

            notificationTarget.BroadcastMessage("languageDidChange",
                                                activeLanguage_, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void RequestInterstitalAds()
    {
        AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");
    }

    public static void DisplayInterstitalAds()
    {
        // Only logs the readiness flag; the display call runs whether or not an ad is loaded.
        bool ready = AdMobAndroid.isInterstitalReady();
        Debug.Log("is interstitial ready? " + ready);

        AdMobAndroid.displayInterstital();
    }

    #region Workout action notifications

    /// <summary>
    /// Begin and resume request an interstitial; pause and stop display one.
    /// </summary>
    public void beginButtonWasSelected()
    {
        RequestInterstitalAds();
        if (activeWorkout != null) {
            // Every begin starts from exercise index 0.
            workoutProcessor_.begin(activeWorkout, 0);
        }
    }
    public void pauseButtonWasSelected() {
        DisplayInterstitalAds();     
        // Pausing requires an in-process run, and resuming requires a paused one; in any other
        // state the processor is not touched.
        if (activeWorkout != null && workoutProcessor_.processingState == WorkoutProcessingState.inprocess) {
            workoutProcessor_.pause();
        }
    }
    public void resumeButtonWasSelected()
    {
        RequestInterstitalAds();
        if (activeWorkout != null && workoutProcessor_.processingState == WorkoutProcessingState.paused) {
            workoutProcessor_.resume();
        }
    }
    public void stopButtonWasSelected() {
        DisplayInterstitalAds();
        if (activeWorkout != null) {
            workoutProcessor_.end();
        }
    }


    #endregion

    #region Settings action notifications
    /// <summary>
    /// Each setting handler saves the value first and then rebroadcasts it to notificationTarget's
    /// hierarchy.
    /// </summary>
    public void foregroundVolumeDidChange(float level) {
        UserOptionsManager.sharedManager.foregroundVolume = level;
        notificationTarget.BroadcastMessage("foregroundVolumeDidChange", level, SendMessageOptions.DontRequireReceiver);
    }
    public void backgroundVolumeDidChange(float level) {
        UserOptionsManager.sharedManager.backgroundVolume = level;
        notificationTarget.BroadcastMessage("backgroundVolumeDidChange", level, SendMessageOptions.DontRequireReceiver);
    }
    public void chimeAtEndOfWorkoutDidChange(bool shouldChime) {
        // The saved option is an int, so true becomes 1 and false becomes 0.
        UserOptionsManager.sharedManager.chimeAtEndOfWorkout = shouldChime ? 1 : 0;
        notificationTarget.BroadcastMessage("chimeAtEndOfWorkoutDidChange", shouldChime, SendMessageOptions.DontRequireReceiver);
    }
    public void chimeBetweenExerciseDidChange(bool shouldChime) {
        UserOptionsManager.sharedManager.chimeBetweenExercise = shouldChime ? 1 : 0;
        notificationTarget.BroadcastMessage("chimeBetweenExerciseDidChange", shouldChime, SendMessageOptions.DontRequireReceiver);
    }
    public void musicStyleDidChange(string style) {
        UserOptionsManager.sharedManager.musicStyle = style;
        // The sound pack is looked up again by the newly saved name before it is broadcast.
        activeSoundPack_ = soundPacks[soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle)];
        notificationTarget.BroadcastMessage("musicStyleDidChange", activeSoundPack_, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region Session change notifications
    public void poseModeDidChangeForExerciseAtIndex(WorkoutExercise ex, int index, int mode) {
        // The modes array is changed in place at index, then assigned back through the property
        // setter. Example: modes {0,0,0}, index 1, mode 2 gives {0,2,0}.
        int[] modes = UserOptionsManager.sharedManager.exerciseModes;
        modes[index] = mode;
        UserOptionsManager.sharedManager.exerciseModes = modes;
        // Builds a new session from the saved breathing difficulty and the updated modes.
        // Assigning it reruns the activeWorkout setter, which ends any running workout.
        activeSession =
            WorkoutSessionLibrary.sharedManager.sessionWithDifficultyAndExerciseMode(UserOptionsManager.sharedManager.breathingDifficulty,
                                                                                     UserOptionsManager.sharedManager.exerciseModes);
        
    }
    public void breathingDifficultyDidChange(int level) {
        // The session is rebuilt from the new level and the saved exercise modes.
        UserOptionsManager.sharedManager.breathingDifficulty = level;
        activeSession =
            WorkoutSessionLibrary.sharedManager.sessionWithDifficultyAndExerciseMode(level, UserOptionsManager.sharedManager.exerciseModes);
    }

    // don't change the activeSession if selecting a different difficulty of workout
    public void workoutLevelDidChange(int level) {
        UserOptionsManager.sharedManager.workoutLevel = level;
    }

    public void workoutPattern_CourseDidChange(int pattern) {
        UserOptionsManager.sharedManager.workoutPattern_course = pattern;
    }

    public void workoutTiming_CourseDidChange(int timing) {
        UserOptionsManager.sharedManager.workoutTiming_course = timing;
    }
    public void workoutDuration_CourseDidChange(int duration) {
        UserOptionsManager.sharedManager.workoutDuration_course = duration;
    }

    #endregion
    //-------------------------------
    public void anatomicalOpacityDidChange(float opacity) {
        UserOptionsManager.sharedManager.anatomicalOpacity = opacity;
    }

    #region Internal Metrics notifications
    public void poseInfoWillAppear() {
        notificationTarget.BroadcastMessage("poseInfoWillAppear", SendMessageOptions.DontRequireReceiver);
        // Opening pose info stops the workout, and that includes the stop path's ad display.
        stopButtonWasSelected();
    }
    public void poseInfoDidAppear(int index) {
        notificationTarget.BroadcastMessage("poseInfoDidAppear", index, SendMessageOptions.DontRequireReceiver);
        // Both messages carry the same pose index.
        notificationTarget.BroadcastMessage("poseInfoWillShowPose", index, SendMessageOptions.DontRequireReceiver);
    }
    public void poseInfoWillDisappear() {
        // The workout is stopped before receivers learn that pose info is closing.
        stopButtonWasSelected();
        notificationTarget.BroadcastMessage("poseInfoWillDisappear", SendMessageOptions.DontRequireReceiver);
    }
    public void poseInfoDidDisappear() {
        notificationTarget.BroadcastMessage("poseInfoDidDisappear", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region Course detail notifications
    public void detailDifficultyWasChange(int index) {
        notificationTarget.BroadcastMessage("detailDifficultyWasChanged", index, SendMessageOptions.DontRequireReceiver);
    }
    public void delayDidChange(int index)
    {
        // Rebuilding the session from the saved difficulty and modes reruns the activeWorkout
        // setter after the delay changes.
        exerciseDelay = index;
        activeSession = WorkoutSessionLibrary.sharedManager.sessionWithDifficultyAndExerciseMode(UserOptionsManager.sharedManager.breathingDifficulty,
                                                                                     UserOptionsManager.sharedManager.exerciseModes);   
    }
    #endregion
}
