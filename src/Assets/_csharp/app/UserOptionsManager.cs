/*
 * One shared instance groups the app's saved options, and every property goes straight to its own
 * PlayerPrefs key on each access, so a value set from anywhere is seen by the next read. No option
 * value is held in fields here. When nothing has been saved, each getter returns its own default.
 * audioTheme has no key of its own and is looked up from musicStyle.
 */
using System;
using UnityEngine;

// Saved user options: each getter reads PlayerPrefs, each setter writes it (key = option name).
public class UserOptionsManager {
    /// <summary>
    /// Created once when the class loads; because every property reads and writes PlayerPrefs
    /// directly, any instance would see the same values.
    /// </summary>
    private static readonly UserOptionsManager sharedInstance_ = new UserOptionsManager();

    public static UserOptionsManager sharedManager {
        get { return sharedInstance_; }
    }

    /// <summary>
    /// The integer options default to 0 when never saved, except the two chime flags, which default
    /// to 1.
    /// </summary>
    public int delay {
        get { return PlayerPrefs.GetInt("delay", 0); }
        set { PlayerPrefs.SetInt("delay", value); }
    }
    public int scene {
        get { return PlayerPrefs.GetInt("scene", 0); }
        set { PlayerPrefs.SetInt("scene", value); }
    }
    public string musicStyle {
        get { return PlayerPrefs.GetString("musicStyle", "ambient"); }
        set { PlayerPrefs.SetString("musicStyle", value); }
    }
    public string language {
        get { return PlayerPrefs.GetString("language", "english"); }
        set { PlayerPrefs.SetString("language", value); }
    }
    public float foregroundVolume {
        get { return PlayerPrefs.GetFloat("foregroundVolume", 1f); }
        set { PlayerPrefs.SetFloat("foregroundVolume", value); }
    }
    public float backgroundVolume {
        get { return PlayerPrefs.GetFloat("backgroundVolume", 0.5f); }
        set { PlayerPrefs.SetFloat("backgroundVolume", value); }
    }
    public int chimeAtEndOfWorkout {
        get { return PlayerPrefs.GetInt("chimeAtEndOfWorkout", 1); }
        set { PlayerPrefs.SetInt("chimeAtEndOfWorkout", value); }
    }
    public int chimeBetweenExercise {
        get { return PlayerPrefs.GetInt("chimeBetweenExercise", 1); }
        set { PlayerPrefs.SetInt("chimeBetweenExercise", value); }
    }
    // one mode a pose (1 = normal, 0 = beginner), saved as "1,1,1,1,1,1,1"
    public int[] exerciseModes {
        // Each comma-separated entry goes through int.Parse, so the saved string must hold only
        // integers: the default "1,1,1,1,1,1,1" gives seven modes, all 1.
        get { return Array.ConvertAll(PlayerPrefs.GetString("exerciseModes", "1,1,1,1,1,1,1").Split(','), int.Parse); }
        // string.Join writes {1,0,1} as "1,0,1". The getter builds a new array on every read, so
        // changing its elements saves nothing until the array is assigned back.
        set { PlayerPrefs.SetString("exerciseModes", string.Join(",", value)); }
    }
    public int breathingDifficulty {
        get { return PlayerPrefs.GetInt("breathingDifficulty", 0); }
        set { PlayerPrefs.SetInt("breathingDifficulty", value); }
    }
    public int workoutLevel {
        get { return PlayerPrefs.GetInt("workoutLevel", 0); }
        set { PlayerPrefs.SetInt("workoutLevel", value); }
    }
    public int workoutPattern_course {
        get { return PlayerPrefs.GetInt("workoutPattern_course", 0); }
        set { PlayerPrefs.SetInt("workoutPattern_course", value); }
    }
    public int workoutTiming_course {
        get { return PlayerPrefs.GetInt("workoutTiming_course", 0); }
        set { PlayerPrefs.SetInt("workoutTiming_course", value); }
    }
    public int workoutDuration_course {
        get { return PlayerPrefs.GetInt("workoutDuration_course", 0); }
        set { PlayerPrefs.SetInt("workoutDuration_course", value); }
    }
    public float anatomicalOpacity {
        get { return PlayerPrefs.GetFloat("anatomicalOpacity", 1f); }
        set { PlayerPrefs.SetFloat("anatomicalOpacity", value); }
    }
    public string primaryVisualCue {
        get { return PlayerPrefs.GetString("primaryVisualCue", "dial"); }
        set { PlayerPrefs.SetString("primaryVisualCue", value); }
    }
    public AudioTheme audioTheme {
        // Read-only; to change the theme, set musicStyle, whose value is looked up by name on
        // every read.
        get { return AudioTheme.themeFromName(musicStyle); }
    }
    public string customSessions {
        // Empty when no sessions have been saved.
        get { return PlayerPrefs.GetString("customSessions", string.Empty); }
        set { PlayerPrefs.SetString("customSessions", value); }
    }
}
