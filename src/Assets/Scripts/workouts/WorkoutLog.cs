/*
 * Counts completed workouts per day in a JSON object saved under the "log" player preference.
 */
using UnityEngine;
using System;
using LitJson;

public class WorkoutLog : MonoBehaviour {

    private static string defaultValues_ = "{ }";

    public WorkoutLog () {

    }

    public static void resetLog () {
        PlayerPrefs.SetString ("log", defaultValues_);
    }

    public static JsonData getLogData () {

        string log = PlayerPrefs.GetString ("log", defaultValues_);
        JsonData data = JsonMapper.ToObject (log);

        return data;
    }

    /// <summary>
    /// Any exception from reading the entry is swallowed, so the count falls back to 0 for a
    /// missing or unreadable value.
    /// </summary>
    public static int getCurrentCount (string date, JsonData log) {
        int count = 0;
        try {
            count = (int)log [date];
        } catch (Exception) {

        }

        return count;
    }

    public static void logWorkout (Workout workout) {

        JsonData log = getLogData ();
        // The key is the day padded to two digits, then the month without padding, then the year.
        string key = DateTime.Today.Day.ToString ("00") + DateTime.Today.Month.ToString () + DateTime.Today.Year.ToString ();
        log [key] = getCurrentCount (key, log) + 1;

        string json = JsonMapper.ToJson (log);
        Debug.Log (json);

        PlayerPrefs.SetString ("log", json);
    }
}
