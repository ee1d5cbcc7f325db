/*
 * A Unity component that holds one language's interface text in serialized public fields. The
 * fields are filled in the inspector and read by whatever screen shows the strings. They cover
 * pose names and their details, level names, breathing phases, settings labels and messages.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LanguagePack : MonoBehaviour {

	public string languageName;
	
	public string info_pranayama;
	public string info_breathing;
	public string info_exercise;
	public string info_music;
	public string info_animation;
	
	public string beginner;
	public string intermediate;
	public string advanced;
	
	public string addCustomSession;
	
	public string breathsPerMin;
	
	public string inhale;
	public string retain;
	public string exhale;
	public string sustain;
	
	public string create;
	public string newSessionName;
	
	
	public string paused;
	public string counts;
	public string reset;
	public string timeSpent;
	public string atLevel;
	
	public string style;
	public string foregroundVolume;
	public string backgroundVolume;
	public string chimeBetweenExercises;
	public string chimeAtEndOfWorkout;
	
	public string buyFullVersion;
	
	public string squat;
	public string bridge;
	public string downwardDog;
	public string floorTwist;
	public string forwardBend;
	public string legLift;
	public string triangle;
	
	/// <summary>
	/// Each pose gets an array of detail lines rather than one string, so a pose's description can
	/// run over any number of entries.
	/// </summary>
	public string[] squatDetail;
	public string[] bridgeDetail;
	public string[] downwardDogDetail;
	public string[] floorTwistDetail;
	public string[] forwardBendDetail;
	public string[] legLiftDetail;
	public string[] triangleDetail;
	
	/// <summary>
	/// Beginner-variant pose names, parallel to the plain ones above; WorkoutSessionLibrary marks
	/// beginner exercises with a "beg_" name prefix.
	/// </summary>
	public string begSquat;
	public string begBridge;
	public string begDownwardDog;
	public string begFloorTwist;
	public string begForwardBend;
	public string begLegLift;
	public string begTriangle;
	
	public string language;
	
	public string blogError;
	
	public string easy;
	public string normal;
}
