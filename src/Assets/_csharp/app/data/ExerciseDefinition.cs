/*
 * Serializable component that holds one exercise definition loaded from XML. It stores animation
 * cue names with their direction values for the walk, pre, inhale, exhale and post phases. It also
 * stores a repetition count and four breath-phase ratios for each of three difficulty levels, plus
 * a set of position transforms.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ExerciseDefinition : MonoBehaviour {
    //data from the XML file - must be public for deserialize
	public string lookupName;
	public string sanskritName;
	public int preExerciseWalkCycles;
	public string preWalkAnimation;
    
	public string preExerciseAnim;
	public int preAnimDirection;
    
	/// <summary>
	/// When set, the first inhale of the exercise is skipped.
	/// </summary>
	public bool skipFirstInhale;  // clavicular breathing
    
	public string inhaleAnim;                //cue names, not file names
	public int inhaleAnimDirection;
	public string inhale2Anim;
	public int inhale2AnimDirection;
    
	public string exhaleAnim;
	public int exhaleAnimDirection;
	public string exhale2Anim;
	public int exhale2AnimDirection;
    
	public string postExerciseAnim;
	public int postAnimDirection;
	public int postExerciseWalkCycles;
	public string postWalkAnimation;

	//levels
	public int easy_reps;
    /// <summary>
    /// The easy, med and hard groups share one layout: repetitions, then inhale, retain, exhale and
    /// suspend ratios.
    /// </summary>
    public int easy_inhaleRatio;
	public int easy_retainRatio;
	public int easy_exhaleRatio;
	public int easy_suspendRatio;
    
	public int med_reps;
	public int med_inhaleRatio;
	public int med_retainRatio;
	public int med_exhaleRatio;
	public int med_suspendRatio;
    
	public int hard_reps;
	public int hard_inhaleRatio;
	public int hard_retainRatio;
	public int hard_exhaleRatio;
	public int hard_suspendRatio;
    
	/// <summary>
	/// Transforms supplied with the definition.
	/// </summary>
	public Transform[] positions;
}
