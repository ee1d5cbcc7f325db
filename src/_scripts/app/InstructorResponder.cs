/*
 * Drives the instructor character and the main camera through a workout, reacting to workout,
 * exercise, breathing-step and pose-detail messages that reach these private handlers by name.
 * workoutExerciseDidBegin looks up the ExerciseDefinition by name and starts a camera sweep
 * through its positions, with each move's completion chaining to the next. The pre and post phases
 * run walking and settling clips as coroutines, and each inhale or exhale step plays a clip
 * stretched to that step's duration. Pause, skip, complete and end freeze, stop or return the
 * tweens and restore stored positions. The pose-detail handlers loop breathing clips in
 * self-restarting coroutines until StopAllCoroutines ends them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InstructorResponder : MonoBehaviour {
	/// <summary>
	/// Holds the Animation component that plays every clip named here, so each clip name in the
	/// definitions, plus "idle" and "Bow", must exist on it.
	/// </summary>
	public GameObject characterModel;
	/// <summary>
	/// Searched by lookupName during workouts, but indexed directly by the pose-detail handlers, so
	/// any index passed to those must be in range.
	/// </summary>
	public ExerciseDefinition[] exercises;
	
	/// <summary>
	/// Placed at one of an exercise's camera positions for the pose-detail view; this class only
	/// repositions it.
	/// </summary>
	public Camera textureRenderCamera;

	//
	// PRIVATE Members
	//
	
	// the workout dijects
	private bool workoutInProcess_;
	/// <summary>
	/// Set at each exercise start and cleared at its end; updateCameraAngle reads its duration and
	/// repetitions.
	/// </summary>
	private WorkoutExercise currentExercise_;
	/// <summary>
	/// Stays set after the exercise ends, so workoutDidComplete and workoutDidEnd can still reach
	/// the last exercise's camera positions.
	/// </summary>
	private ExerciseDefinition currentExerciseDef_;
	/// <summary>
	/// Reset to 0 at each exercise start and then updated by workoutExerciseRepetitionDidChange; it
	/// gates the skipped first inhale.
	/// </summary>
	private int currentRep_;
	/// <summary>
	/// Index into currentExerciseDef_.positions for the camera's current target.
	/// </summary>
	private int currentCameraAngle_;
	/// <summary>
	/// Captured in Start; skip and end put the instructor back here after the walk tweens have
	/// moved it along z.
	/// </summary>
	private Vector3 initialPositon_;
	/// <summary>
	/// True while the model sits 1 unit forward for a pose detail, so that move is undone exactly
	/// once.
	/// </summary>
	private bool movedInPoseDetail;
	
	/// <summary>
	/// Main camera pose captured in Start and restored instantly when an exercise is skipped.
	/// </summary>
	private Vector3 cameraInitialPosition_;
	private Quaternion cameraInitialRotation_;

	/// <summary>
	/// Set on pause and cleared on resume; while it is true, nextExerciseWillStartIn will not start
	/// idle.
	/// </summary>
	private bool paused_;

	void Start()
	{
		this.initialPositon_ = this.transform.position;
		this.currentExercise_ = null;
		this.movedInPoseDetail = false;
		this.paused_ = false;
		
		// Must be read before any tween moves the camera, because these values are the restore
		// point for a skipped exercise.
		this.cameraInitialPosition_ = Camera.mainCamera.transform.position;
		this.cameraInitialRotation_ = Camera.mainCamera.transform.rotation;
	}
	
	/// <summary>
	/// Only raises the flag; the camera stays still until an exercise begins, since
	/// updateCameraAngle does nothing while the flag is false.
	/// </summary>
	private void workoutDidBegin(Workout w)
	{
		this.workoutInProcess_ = true;
		this.currentExercise_ = null;
	}
	
	/// <summary>
	/// Tweens the main camera to positions[currentCameraAngle_], and does nothing outside a
	/// workout. Both currentExercise_ and currentExerciseDef_ must already be set.
	/// </summary>
	private void updateCameraAngle() {
		if(this.workoutInProcess_)
		{
			// Each move lasts the exercise's total time divided by Length-1. Starting from index 1
			// there are exactly Length-1 moves, so the sweep spans the whole exercise: a duration
			// of 4, 5 repetitions and 5 positions give 20/4 = 5 per move.
			iTween.MoveTo(Camera.mainCamera.gameObject, iTween.Hash("time", ((this.currentExercise_.duration() * this.currentExercise_.repetitions) / (this.currentExerciseDef_.positions.Length - 1)), "position",this.currentExerciseDef_.positions[this.currentCameraAngle_].position, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "onCameraMoveComplete"));
			// Only the move carries the oncomplete callback; the rotation uses the same time, so
			// it finishes together with the move.
			iTween.RotateTo(Camera.mainCamera.gameObject, iTween.Hash("time", ((this.currentExercise_.duration() * this.currentExercise_.repetitions) / (this.currentExerciseDef_.positions.Length - 1)), "rotation",this.currentExerciseDef_.positions[this.currentCameraAngle_].rotation.eulerAngles, "easetype", iTween.EaseType.easeInOutSine));
		}
	}
	
	/// <summary>
	/// Runs when a move tween finishes and advances only while a next position exists, so the sweep
	/// stops at the last position instead of wrapping. With 4 positions, index 3 fails 3+1 &lt; 4
	/// and the camera stays there.
	/// </summary>
	private void onCameraMoveComplete() {
		if(this.currentCameraAngle_+1 < this.currentExerciseDef_.positions.Length)
		{
			this.currentCameraAngle_ = (this.currentCameraAngle_+1) > (this.currentExerciseDef_.positions.Length - 1) ? 0 : (this.currentCameraAngle_ + 1);
			this.updateCameraAngle();
		}
	}
	
	/// <summary>
	/// Steps forward with wrap-around: with 4 positions, index 3 becomes 0. The new move still uses
	/// updateCameraAngle's full per-move time.
	/// </summary>
	private void cameraAngleWasIncremented() {
		Debug.Log("1");
		this.currentCameraAngle_ = (this.currentCameraAngle_+1) > (this.currentExerciseDef_.positions.Length - 1) ? 0 : (this.currentCameraAngle_ + 1);
		this.updateCameraAngle();
	}
	
	/// <summary>
	/// Steps back with wrap-around: index 0 becomes the last index, Length-1.
	/// </summary>
	private void cameraAngleWasDecremented() {
		this.currentCameraAngle_ = (this.currentCameraAngle_-1) < 0 ? (this.currentExerciseDef_.positions.Length - 1) : (this.currentCameraAngle_ - 1);
		this.updateCameraAngle();
	}
	
	/// <summary>
	/// Returns to position 0 with a normal per-move tween rather than an instant jump.
	/// </summary>
	private void cameraAngleWasReset() {
		this.currentCameraAngle_ = 0;
		this.updateCameraAngle();
	}
	
	/// <summary>
	/// Scans the definitions in order and returns the first whose lookupName equals name exactly (a
	/// case-sensitive comparison), or null when none match.
	/// </summary>
	private ExerciseDefinition getExerciseByName(string name)
	{
		ExerciseDefinition ret = null;
		foreach(ExerciseDefinition e in this.exercises)
		{
			if(e.lookupName == name)
			{
				ret = e;
				break;
			}
		}
		return ret;
	}
	
	
	/// <summary>
	/// Undoes whatever an exercise in progress may have started. The instructor jumps back to its
	/// start position, and tweens on the camera and on this object (the walk) stop.
	/// StopAllCoroutines then ends the pre, post, bow and pose-loop coroutines, and the camera
	/// snaps back to its stored pose.
	/// </summary>
	private void workoutExerciseDidSkip()
	{
		this.transform.position = this.initialPositon_;
		this.characterModel.animation.Play("idle");
		
		iTween.Stop(Camera.main.gameObject);
		iTween.Stop(this.gameObject);
		
		StopAllCoroutines();
		
		Camera.mainCamera.transform.position = this.cameraInitialPosition_;
		Camera.mainCamera.transform.rotation = this.cameraInitialRotation_;
	}
	
	/// <summary>
	/// Starting at index 1 makes the sweep run from positions[1] to the last position; position 0
	/// is where workoutDidComplete and workoutDidEnd send the camera. Both exercise fields are set
	/// before updateCameraAngle reads them.
	/// </summary>
	private void workoutExerciseDidBegin(WorkoutExercise ex) {
		this.currentRep_ = 0;
		this.currentExercise_ = ex;
		this.currentCameraAngle_ = 1;
		this.currentExerciseDef_ = this.getExerciseByName(ex.name);		
		
		this.updateCameraAngle();
	}
	
	/// <summary>
	/// If a walk clip and walk cycles are set, loops the walk clip while tweening the instructor
	/// 0.9 along z over one second, then waits 1.25 s. The pre-exercise clip then loops so that one
	/// pass takes half of preExerciseDuration: a 2 s clip with preExerciseDuration 6 gets speed
	/// 2/3, which makes a 3 s pass.
	/// </summary>
	private IEnumerator playPreExerciseAnimations(WorkoutExercise ex)
	{
		float walkDuration = 1.0f;
		if(this.currentExerciseDef_ != null)
		{
			if((this.currentExerciseDef_.preWalkAnimation != null) && (this.currentExerciseDef_.preExerciseWalkCycles > 0))
			{
				string animName = this.currentExerciseDef_.preWalkAnimation;
				// Setting speed to length / walkDuration makes one pass of the clip span the 1 s
				// walk, whatever the clip's own length.
				this.characterModel.animation[animName].speed = (this.characterModel.animation[animName].length / walkDuration);
				this.characterModel.animation[animName].wrapMode = WrapMode.Loop;
				this.characterModel.animation[animName].time = 0.0f;
				this.characterModel.animation.Play(animName);
				
				iTween.MoveBy(this.gameObject, iTween.Hash("z", 0.9f , "time",walkDuration, "easeType", iTween.EaseType.linear));
			
				yield return new WaitForSeconds(1.25f);
			}
			
			if(this.currentExerciseDef_.preExerciseAnim != string.Empty)
			{
				this.characterModel.animation[this.currentExerciseDef_.preExerciseAnim].speed = 1.0f * (this.characterModel.animation[this.currentExerciseDef_.preExerciseAnim].length / (ex.preExerciseDuration / 2.0f));
				this.characterModel.animation[this.currentExerciseDef_.preExerciseAnim].wrapMode = WrapMode.Loop;
				this.characterModel.animation[this.currentExerciseDef_.preExerciseAnim].time = 0.0f;
				this.characterModel.animation.Play(this.currentExerciseDef_.preExerciseAnim);
			}			
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// For definitions that skip the first inhale, replays the last exhale clip (exhale2 if set) in
	/// the opposite direction over 2.5 s. Then the post clip plays. If a walk-out is set, after
	/// another 4.5 s the walk clip loops while the instructor tweens back by -0.9 on z, which
	/// undoes the walk-in.
	/// </summary>
	private IEnumerator playPostExerciseAnimations(WorkoutExercise ex)
	{	
		float reverseDuration = 2.5f;
		float walkDuration = 1.0f;
		
		if(this.currentExerciseDef_ != null)
		{
			if(this.currentExerciseDef_.skipFirstInhale)
			{
				if(this.currentExerciseDef_.exhaleAnim != string.Empty)
				{		
					// Negating the exhale direction reverses the clip. With a negative speed the
					// clip starts at its end, set on the time line below, and plays back to its
					// start.
					int dir = (this.currentExerciseDef_.exhale2Anim != string.Empty ? this.currentExerciseDef_.exhale2AnimDirection : this.currentExerciseDef_.exhaleAnimDirection) * -1;
					string animName = (this.currentExerciseDef_.exhale2Anim != string.Empty ? this.currentExerciseDef_.exhale2Anim : this.currentExerciseDef_.exhaleAnim);
					this.characterModel.animation[animName].speed = dir * ((this.characterModel.animation[animName].length) / reverseDuration);
					this.characterModel.animation[animName].wrapMode = WrapMode.Loop;	
					this.characterModel.animation[animName].time = (dir == 1 ? 0.0f : this.characterModel.animation[animName].length);
					this.characterModel.animation.Play(animName);
				}
				yield return new WaitForSeconds(reverseDuration);
			}
			
			if(this.currentExerciseDef_.postExerciseAnim != string.Empty)
			{
				int dir = this.currentExerciseDef_.postAnimDirection;
				Debug.Log("post exercise anim");
				// As with the pre clip, one pass takes half of preExerciseDuration, and
				// postAnimDirection sets the sign of the speed.
				this.characterModel.animation[this.currentExerciseDef_.postExerciseAnim].speed = dir * (this.characterModel.animation[this.currentExerciseDef_.postExerciseAnim].length / (ex.preExerciseDuration / 2.0f));
				this.characterModel.animation[this.currentExerciseDef_.postExerciseAnim].wrapMode = WrapMode.Loop;
				this.characterModel.animation[this.currentExerciseDef_.postExerciseAnim].time = (dir == 1 ? 0.0f : this.characterModel.animation[this.currentExerciseDef_.postExerciseAnim].length);
				this.characterModel.animation.Play(this.currentExerciseDef_.postExerciseAnim);
			}			

			if((this.currentExerciseDef_.postWalkAnimation != null) && (this.currentExerciseDef_.postExerciseWalkCycles > 0))
			{
				// Waits reverseDuration + 2 = 4.5 s before the walk-out starts.
				yield return new WaitForSeconds(reverseDuration + 2.0f);				
				
				string animName = this.currentExerciseDef_.postWalkAnimation;
				this.characterModel.animation[animName].speed = (this.characterModel.animation[animName].length / walkDuration);
				this.characterModel.animation[animName].wrapMode = WrapMode.Loop;
				this.characterModel.animation[animName].time = 0.0f;
				this.characterModel.animation.Play(animName);
				
				iTween.MoveBy(this.gameObject, iTween.Hash("z", -0.9f , "time",walkDuration, "easeType", iTween.EaseType.linear));
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Runs as a coroutine so its waits do not block; skip or closing a pose detail ends it through
	/// StopAllCoroutines.
	/// </summary>
	private void workoutExercisePrePhaseDidBegin(WorkoutExercise ex) {
		StartCoroutine(this.playPreExerciseAnimations(ex));
	}
	
	private void workoutExercisePostPhaseDidBegin(WorkoutExercise ex) {
		StartCoroutine(this.playPostExerciseAnimations(ex));
	}
	
	/// <summary>
	/// Clears only the WorkoutExercise; currentExerciseDef_ keeps the last definition.
	/// </summary>
	private void workoutExerciseDidEnd(WorkoutExercise ex) {
		
		
		
		this.currentExercise_ = null;
	}
	
	private void workoutExerciseRepetitionDidChange(int rep) {
		this.currentRep_ = rep;
	}
	/// <summary>
	/// Maps "inhale1" to the first inhale clip and any other name to the second. The speed is
	/// direction × length / step duration, so the clip covers exactly one step: a 2 s clip in a 4 s
	/// step plays at 0.5, or at -0.5 from its end when the direction is -1.
	/// </summary>
	private void inhaleStepDidBegin(InhaleActivity ev) {
		
		string anim = (ev.name == "inhale1") ? this.currentExerciseDef_.inhaleAnim : this.currentExerciseDef_.inhale2Anim;
		int dir = (ev.name == "inhale1") ? this.currentExerciseDef_.inhaleAnimDirection : this.currentExerciseDef_.inhale2AnimDirection;
		
		if(anim != string.Empty)
		{
			// With skipFirstInhale set, inhale1 plays only from rep 2 onward and inhale2 always
			// plays; without the flag, every inhale with a clip plays.
			if((ev.name == "inhale2") || ((this.currentExerciseDef_.skipFirstInhale && (this.currentRep_ > 1)) || (!this.currentExerciseDef_.skipFirstInhale)))
			{
			this.characterModel.animation[anim].speed = dir*((this.characterModel.animation[anim].length) / ev.duration);
			this.characterModel.animation[anim].wrapMode = WrapMode.Loop;
			this.characterModel.animation[anim].time = (dir == 1 ? 0.0f : this.characterModel.animation[anim].length);
			this.characterModel.animation.Play(anim);
			}
		}
	}
	
	/// <summary>
	/// Uses the same mapping and speed rule as inhaleStepDidBegin, but without rep gating, so every
	/// exhale step that has a clip plays it.
	/// </summary>
	private void exhaleStepDidBegin(ExhaleActivity ev) {
		string anim = (ev.name == "exhale1") ? this.currentExerciseDef_.exhaleAnim : this.currentExerciseDef_.exhale2Anim;
		int dir = (ev.name == "exhale1") ? this.currentExerciseDef_.exhaleAnimDirection : this.currentExerciseDef_.exhale2AnimDirection;
		
		if(anim != string.Empty)
		{
			this.characterModel.animation[anim].speed = dir*((this.characterModel.animation[anim].length) / ev.duration);
			this.characterModel.animation[anim].wrapMode = WrapMode.Loop;
			this.characterModel.animation[anim].time = (dir == 1 ? 0.0f : this.characterModel.animation[anim].length);
			this.characterModel.animation.Play(anim);
		}
	}
	
	/// <summary>
	/// Freezes the camera tween and stops the character's clip; paused_ keeps
	/// nextExerciseWillStartIn from starting idle meanwhile.
	/// </summary>
	private void workoutDidPause(Workout ev) {
		
				
		iTween.Pause(Camera.main.gameObject);
		this.characterModel.animation.Stop();
		this.paused_ = true;
	}
	
	/// <summary>
	/// Resumes only the camera tween; nothing here restarts the character's stopped animation.
	/// </summary>
	private void workoutDidResume(Workout ev) {			
		
		iTween.Resume(Camera.main.gameObject);
		this.paused_ = false;
	}
	
	/// <summary>
	/// Brings the camera to the last exercise's position 0 over 1.5 s while the bow plays.
	/// </summary>
	private void workoutDidComplete(Workout ev) {
		iTween.MoveTo(Camera.mainCamera.gameObject, iTween.Hash("time", 1.5f, "position",this.currentExerciseDef_.positions[0].position, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "onCameraMoveComplete"));
		iTween.RotateTo(Camera.mainCamera.gameObject, iTween.Hash("time", 1.5f, "rotation",this.currentExerciseDef_.positions[0].rotation.eulerAngles, "easetype", iTween.EaseType.easeInOutSine));
	
		
		StartCoroutine(this.doBow());
	}
	
	/// <summary>
	/// Half a second in, Bow loops forward for 2.5 s. It then plays backward from its end at speed
	/// -1 for 2.5 s to return to the start pose, and finally idle plays.
	/// </summary>
	private IEnumerator doBow()
	{
		yield return new WaitForSeconds(0.5f);
		this.characterModel.animation["Bow"].wrapMode = WrapMode.Loop;
		this.characterModel.animation.Play("Bow");
		
		yield return new WaitForSeconds(2.5f);
		
		this.characterModel.animation["Bow"].speed = -1.0f;
		this.characterModel.animation["Bow"].time = this.characterModel.animation["Bow"].length;
		this.characterModel.animation.Play("Bow");
		
		yield return new WaitForSeconds(2.5f);
		
		this.characterModel.animation.Play("idle");
	}
	
	/// <summary>
	/// Clearing workoutInProcess_ first turns updateCameraAngle into a no-op, so this return
	/// tween's onCameraMoveComplete callback cannot start a new sweep. Stopping the camera's tweens
	/// cancels any sweep still running before the 1.5 s move to position 0.
	/// </summary>
	private void workoutDidEnd(Workout ev) {
		this.workoutInProcess_ = false;
		this.transform.position = this.initialPositon_;
		this.characterModel.animation.Stop();
		this.characterModel.animation.Play("idle");
		
		iTween.Stop(Camera.main.gameObject);
		iTween.MoveTo(Camera.mainCamera.gameObject, iTween.Hash("time", 1.5f, "position",this.currentExerciseDef_.positions[0].position, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "onCameraMoveComplete"));
		iTween.RotateTo(Camera.mainCamera.gameObject, iTween.Hash("time", 1.5f, "rotation",this.currentExerciseDef_.positions[0].rotation.eulerAngles, "easetype", iTween.EaseType.easeInOutSine));
	}

	/// <summary>
	/// Ends any pose loop before moving the model back, so no loop keeps driving clips afterward;
	/// the flag ensures the 1-unit move is undone only once.
	/// </summary>
	private void poseInfoDidDisappear() {
		StopAllCoroutines();
		
		if(this.movedInPoseDetail)
		{
			this.movedInPoseDetail = false;			
			this.characterModel.transform.Translate(0.0f,0.0f,-1.0f, Space.Self);
		}
		this.characterModel.animation.Stop();
		this.characterModel.animation.Play("idle");
	}
	
	/// <summary>
	/// Tears down the current detail first, so the old loop stops and the model is back in place.
	/// Otherwise the forward move would apply twice and two loops would run at once.
	/// </summary>
	private void detailDifficultyWasChanged(int index)
	{
		this.poseInfoDidDisappear();
		this.poseInfoWillShowPose(index);
	}
	
	/// <summary>
	/// Puts the detail camera at positions[2] for names containing "leg_lift" and at positions[1]
	/// for the other listed names. Substrings are tested in order, so the first match wins, and
	/// names matching none leave the camera where it was.
	/// </summary>
	private void poseInfoDidAppear(int index)
	{		
		if(this.exercises[index].lookupName.Contains("squat")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[1].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[1].rotation;
		}
		else if(this.exercises[index].lookupName.Contains("leg_lift")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[2].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[2].rotation;
		}
		else if(this.exercises[index].lookupName.Contains("bridge")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[1].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[1].rotation;
		}
		else if(this.exercises[index].lookupName.Contains("downward_dog")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[1].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[1].rotation;
		}
		else if(this.exercises[index].lookupName.Contains("floor_twist")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[1].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[1].rotation;
		}
		else if(this.exercises[index].lookupName.Contains("forward_bend")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[1].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[1].rotation;
		}
		else if(this.exercises[index].lookupName.Contains("triangle")) {
			this.textureRenderCamera.transform.position = this.exercises[index].positions[1].position;
			this.textureRenderCamera.transform.rotation = this.exercises[index].positions[1].rotation;
		}
	}
	
	/// <summary>
	/// Sets up looping breathing clips for the pose at index and starts the matching
	/// self-restarting loop. Speeds come from the exhale clip's length / 3, so one pass lasts 3 s:
	/// a 1.5 s clip plays at 0.5, negated when the direction is -1. The inhale states are only
	/// configured here, because the loops animate by running the exhale clips forward and backward.
	/// </summary>
	private void poseInfoWillShowPose(int index) {
		
		// move the guy closer to the camera for leg_lift, floor_twist and bridge
		
		string inhale = this.exercises[index].inhaleAnim;
		string exhale = this.exercises[index].exhaleAnim;
		int dir = this.exercises[index].exhaleAnimDirection;
		


		// Moves the model 1 unit along its own forward axis for these poses, and movedInPoseDetail
		// lets poseInfoDidDisappear move it back.
		if(this.exercises[index].lookupName.Contains("leg_lift") || this.exercises[index].lookupName.Contains("floor_twist") || this.exercises[index].lookupName.Contains("bridge"))
		{
			this.characterModel.transform.Translate(0.0f,0.0f,1.0f, Space.Self);
			this.movedInPoseDetail = true;
		}
		
		if(this.exercises[index].lookupName.Contains("squat") || this.exercises[index].lookupName.Contains("leg_lift") ||  this.exercises[index].lookupName.Contains("downward_dog") ||  this.exercises[index].lookupName.Contains("bridge") || this.exercises[index].lookupName.Contains("forward_bend")) 
		{
			this.characterModel.animation.Stop();
			
			
			this.characterModel.animation[exhale].speed = dir*((this.characterModel.animation[exhale].length) / 3.0f);
			this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
			this.characterModel.animation[exhale].time = (dir == 1 ? 0.0f : this.characterModel.animation[exhale].length);
			
			this.characterModel.animation[inhale].speed = dir*((this.characterModel.animation[exhale].length) / 3.0f);
			this.characterModel.animation[inhale].wrapMode = WrapMode.PingPong;
			this.characterModel.animation[inhale].time = (dir == 1 ? 0.0f : this.characterModel.animation[exhale].length);
		
			// squat, forward_bend and leg_lift start with the exhale half, while downward_dog and
			// bridge start with the inhale half.
			if(this.exercises[index].lookupName.Contains("squat") || this.exercises[index].lookupName.Contains("forward_bend") || this.exercises[index].lookupName.Contains("leg_lift"))
			{
				StartCoroutine(this.exhaleFirst(exhale, this.characterModel.animation[exhale].speed));
			}
			else if(this.exercises[index].lookupName.Contains("downward_dog") || this.exercises[index].lookupName.Contains("bridge"))
			{
				StartCoroutine(this.inhaleFirst(exhale, this.characterModel.animation[exhale].speed));
			}
		}
		else if(this.exercises[index].lookupName.Contains("floor_twist") || this.exercises[index].lookupName.Contains("triangle")) 
		{
			// These two-sided poses use the exhale direction for exhale and exhale2, and the
			// inhale direction, set below, for inhale and inhale2. All speeds derive from the
			// first exhale clip's length.
			string inhale2 = this.exercises[index].inhale2Anim;
			string exhale2 = this.exercises[index].exhale2Anim;
			this.characterModel.animation.Stop();
			
			
			this.characterModel.animation[exhale].speed = dir*((this.characterModel.animation[exhale].length) / 3.0f);
			this.characterModel.animation[exhale].wrapMode = WrapMode.PingPong;
			this.characterModel.animation[exhale].time = (dir == 1 ? 0.0f : this.characterModel.animation[exhale].length);
			
			this.characterModel.animation[exhale2].speed = dir*((this.characterModel.animation[exhale].length) / 3.0f);
			this.characterModel.animation[exhale2].wrapMode = WrapMode.PingPong;
			this.characterModel.animation[exhale2].time = (dir == 1 ? 0.0f : this.characterModel.animation[exhale].length);
		
			dir = this.exercises[index].inhaleAnimDirection;
			
			this.characterModel.animation[inhale].speed = dir*((this.characterModel.animation[exhale].length) / 3.0f);
			this.characterModel.animation[inhale].wrapMode = WrapMode.PingPong;
			this.characterModel.animation[inhale].time = (dir == 1 ? 0.0f : this.characterModel.animation[exhale].length);
	
			this.characterModel.animation[inhale2].speed = dir*((this.characterModel.animation[exhale].length) / 3.0f);
			this.characterModel.animation[inhale2].wrapMode = WrapMode.PingPong;
			this.characterModel.animation[inhale2].time = (dir == 1 ? 0.0f : this.characterModel.animation[exhale].length);
		
			if(this.exercises[index].lookupName.Contains("triangle"))
			{
				StartCoroutine(this.trianglePingPong(inhale,inhale2,exhale,exhale2, this.characterModel.animation[exhale2].speed));
			}
			else if(this.exercises[index].lookupName.Contains("floor_twist"))
			{
				StartCoroutine(this.twistPingPong(inhale,inhale2,exhale,exhale2, this.characterModel.animation[exhale2].speed));
			}
			
		}
	}
	
	/// <summary>
	/// Endless four-step loop with 3.2 s per step. The first exhale clip runs at -speed from its
	/// start under the exhale label, then at speed from its end under the inhale label, and exhale2
	/// repeats the pair. The last step starts a fresh copy, so only StopAllCoroutines ends the
	/// loop; the labels come from the active language.
	/// </summary>
	private IEnumerator trianglePingPong(string inhale, string inhale2, string exhale, string exhale2, float speed)
	{
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.exhale;
		
												  
		this.characterModel.animation[exhale].speed = -speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale].time = 0.0f;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.inhale;
		
		this.characterModel.animation[exhale].speed = speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		
		this.characterModel.animation[exhale].time = this.characterModel.animation[exhale].length;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.exhale;
		
		
		this.characterModel.animation[exhale2].speed = -speed;
		this.characterModel.animation[exhale2].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale2].time = 0.0f;
	    this.characterModel.animation.Play(exhale2);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.inhale;
		
		this.characterModel.animation[exhale2].speed = speed;
		this.characterModel.animation[exhale2].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale2].time = this.characterModel.animation[exhale2].length;
		this.characterModel.animation.Play(exhale2);
		yield return new WaitForSeconds(3.2f);
		
		
		StartCoroutine(this.trianglePingPong(inhale,inhale2,exhale,exhale2, speed));
		yield return 0;
	}
	
	/// <summary>
	/// Runs the same four steps with the same timings as trianglePingPong.
	/// </summary>
	private IEnumerator twistPingPong(string inhale, string inhale2, string exhale, string exhale2, float speed)
	{
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.exhale;
		
		this.characterModel.animation[exhale].speed = -speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale].time = 0.0f;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.inhale;
		
		this.characterModel.animation[exhale].speed = speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale].time = this.characterModel.animation[exhale].length;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.exhale;
		
		
		this.characterModel.animation[exhale2].speed = -speed;
		this.characterModel.animation[exhale2].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale2].time = 0.0f;
	    this.characterModel.animation.Play(exhale2);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.inhale;
		
		this.characterModel.animation[exhale2].speed = speed;
		this.characterModel.animation[exhale2].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale2].time = this.characterModel.animation[exhale2].length;
		this.characterModel.animation.Play(exhale2);
		yield return new WaitForSeconds(3.2f);
		
		
		StartCoroutine(this.twistPingPong(inhale,inhale2,exhale,exhale2, speed));
		yield return 0;
	}
	
	/// <summary>
	/// Two-step 3.2 s loop on one clip: it plays at speed from its start under the exhale label,
	/// then at -speed from its end under the inhale label, then a fresh copy starts.
	/// </summary>
	private IEnumerator exhaleFirst(string exhale, float speed)
	{
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.exhale;
		
												  
		this.characterModel.animation[exhale].speed = speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale].time = 0.0f;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.inhale;
		
		this.characterModel.animation[exhale].speed = -speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		
		this.characterModel.animation[exhale].time = this.characterModel.animation[exhale].length;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		StartCoroutine(this.exhaleFirst(exhale, speed));
		yield return 0;
	}
	
	/// <summary>
	/// Mirrors exhaleFirst, with the inhale label and -speed first and the exhale label and speed
	/// second.
	/// </summary>
	private IEnumerator inhaleFirst(string exhale, float speed)
	{
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.inhale;
		
		
		this.characterModel.animation[exhale].speed = -speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		this.characterModel.animation[exhale].time = 0.0f;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		GameObject.Find("detailPhaseLabel").GetComponent<SpriteText>().Text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.exhale;
		
		
		this.characterModel.animation[exhale].speed = speed;
		this.characterModel.animation[exhale].wrapMode = WrapMode.Loop;
		
		this.characterModel.animation[exhale].time = this.characterModel.animation[exhale].length;
	    this.characterModel.animation.Play(exhale);
		yield return new WaitForSeconds(3.2f);
		
		StartCoroutine(this.inhaleFirst(exhale, speed));
		yield return 0;
	}
	
	/// <summary>
	/// Falls back to idle between exercises only when no clip is playing and the workout is not
	/// paused.
	/// </summary>
	private void nextExerciseWillStartIn(float delayTimer)
	{
		if(!this.characterModel.animation.isPlaying && !this.paused_)
		{
			this.characterModel.animation.Play("idle");
		}
	}
	
}
