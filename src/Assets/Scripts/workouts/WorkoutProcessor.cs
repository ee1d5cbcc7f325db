using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//
//	WorkoutProcessingState
//
//		Indicates the different states that the
// 		WorkoutProcessor can be in
//
public enum WorkoutProcessingState {
    idle,
    init,
    paused,
    inprocess,
    stopped
};

//
//	WorkoutProcessingSubState
//
//		Indicates the sub-states the WorkoutProcessor
//		can be within a processing context. e.g. preexercise,
//		in exercise or post exercise
//
public enum WorkoutProcessingSubState {
    begin,
    preexercise,
    inexercise,
    postexercise
};

//
//	WorkoutProcessor
//
//		Provides processing of a workout as a central time based
//		event system.	
//
//	Properties:
//		processingState - processing state
//
//	Inheritance:
//		MonoBehaviour - Need to inherit from MonoBehaviour since the
//						object needs to added to the game object hierarchy
//
public class WorkoutProcessor : MonoBehaviour {
    //	--- data available after instantiation ---
    private GameObject notificationTarget_;	// class that alerts about progress events
    private float elapsedStepTime_;
    private float elapsedExerciseTime_;
    private float totalElapsedTime_;
    private float exerciseDuration_;

    //	--- data available after workout has begun ---
    private WorkoutProcessingState state_;	// the processing state of the workout
    private WorkoutProcessingSubState subState_;	// the processing sub-state of the workout
    private int currentRep_;	// tracks the repetitions completed in the current exercise
    /// <summary>
    /// While positive, FixedUpdate only counts this down and returns. It is 0.5 s between steps and
    /// repetitions, otherwise the exercise's pre, post or pause duration.
    /// </summary>
    private float delayTimer_;	// used to hold ticks to create timed pauses between substates
    private bool activeStepWaitingToBegin_;	// used to signal that an exercise has just ended
    private bool exerciseWaitingToBeginNextRep_;	// used to signal that the current exercise is to repeat once more

    private Workout activeWorkout_;	// reference to the active workout
    private WorkoutExercise activeExercise_;/// reference to an active exercise
    private WorkoutStep activeStep_;	// reference to an active step in the active exercise
    private List<WorkoutStep>.Enumerator stepsEnumerator_;	// step enumeration for the active exercise
    private List<WorkoutExercise>.Enumerator exercisesEnumerator_;	// exercises enumeration for the active workout

    private ActivityProgressNotificationData progressNotificationData_;	// notification data container
    private int exerciseIndex_;	// index of the current active exercise
    public WorkoutProcessingState processingState { 
        get{ 
            return state_; 
        } 
    }

    public GameObject notificationTarget {
        get{ 
            return notificationTarget_; 
        }
        set { 
            notificationTarget_ = value; 
        }
    }
    public int exerciseIndex { 
        get{ 
            return exerciseIndex_; 
        }
        set { 
            exerciseIndex_ = value; 
        }
    }

    // Use this for initialization
    public void Awake() {
        state_ = WorkoutProcessingState.idle;
        subState_ = WorkoutProcessingSubState.begin;

        activeStep_ = null;
        activeExercise_ = null;
        activeWorkout_ = null;

        progressNotificationData_ = new ActivityProgressNotificationData();
        // Replaced with the active workout on the first progress update.
        progressNotificationData_.data = this;

        delayTimer_ = 0;
        activeStepWaitingToBegin_ = false;
        exerciseWaitingToBeginNextRep_ = false;
    }

    /// <summary>
    /// The exercise must have at least one step. Both elapsed times start at this tick's deltaTime
    /// so the current tick is counted. Elapsed exercise time restarts for every repetition.
    /// </summary>
    private void prepareFirstExerciseStep() {
        stepsEnumerator_ = activeExercise_.steps.GetEnumerator();
        stepsEnumerator_.MoveNext();
        activeStep_ = stepsEnumerator_.Current;
		
        activeStep_.stepWillBegin(notificationTarget_);
        activeStep_.stepDidBegin(notificationTarget_);

        elapsedExerciseTime_ = Time.deltaTime;
        elapsedStepTime_ = Time.deltaTime;
        exerciseDuration_ = activeExercise_.duration();
    }
	
    // Called once per fixed-rate frame
    public void FixedUpdate() {
        // While paused the timer is frozen, but the messages below are still sent every tick.
        if (delayTimer_ > 0) {

            if (state_ != WorkoutProcessingState.paused) {	
                delayTimer_ -= Time.deltaTime;
            }

            if (subState_ == WorkoutProcessingSubState.postexercise) {
                notificationTarget.BroadcastMessage ("nextExerciseWillStartIn", delayTimer_ , SendMessageOptions.DontRequireReceiver);
            }

            // No active step means the delay is the gap between exercises or the pre-phase.
            if (activeStep_ == null) {
                notificationTarget.BroadcastMessage ("pauseBetweenExerciseDidProgress", delayTimer_ , SendMessageOptions.DontRequireReceiver);
            }

          return;
        }
		

		
        if (state_ == WorkoutProcessingState.inprocess
            && activeWorkout_ != null 
            && activeExercise_ != null) {

            // check if in pre
            if (subState_ == WorkoutProcessingSubState.begin 
                && activeStep_ == null) {
                notificationTarget.BroadcastMessage("workoutExerciseDidBegin", activeExercise_, SendMessageOptions.DontRequireReceiver);
                notificationTarget.BroadcastMessage("workoutExercisePrePhaseDidBegin", activeExercise_, SendMessageOptions.DontRequireReceiver);
                subState_ = WorkoutProcessingSubState.preexercise;
                delayTimer_ = activeExercise_.preExerciseDuration;
                exerciseDuration_ = activeExercise_.duration();
            } else if (activeStepWaitingToBegin_ == true) {
                activeStepWaitingToBegin_ = false;	
                elapsedStepTime_ = Time.deltaTime;
                activeStep_.stepWillBegin(notificationTarget_);
                activeStep_.stepDidBegin(notificationTarget_);
            }
            // exercise phase
            else if (exerciseWaitingToBeginNextRep_ == true) {
                exerciseWaitingToBeginNextRep_ = false;
                notificationTarget.BroadcastMessage ("workoutExerciseRepetitionDidChange", currentRep_ + 1 , SendMessageOptions.DontRequireReceiver);
                prepareFirstExerciseStep();
            }
					
		
            //  ----- begin main processing in process -----

            if (delayTimer_ <= 0) {	// do not process within a pause timer

                if (subState_ == WorkoutProcessingSubState.preexercise) {	// beggining
                     subState_ = WorkoutProcessingSubState.inexercise;
                } else  if (subState_ == WorkoutProcessingSubState.postexercise) {	// completions
                     subState_ = WorkoutProcessingSubState.begin;
                }

                // repetitions
                if (currentRep_ < activeExercise_.repetitions) {

                    // increment worktime elapsed counters
                    totalElapsedTime_ += Time.deltaTime;
                    elapsedExerciseTime_ += Time.deltaTime;
					
                    progressNotificationData_.data = activeWorkout_;
                    progressNotificationData_.elapsedTime = totalElapsedTime_;
                    // Percent of one repetition: 15 of 30 seconds gives 0.5. Float division does
                    // not throw, so a zero-length exercise gives Infinity or NaN.
                    progressNotificationData_.percentExerciseComplete = elapsedExerciseTime_ / exerciseDuration_;
                    notificationTarget.BroadcastMessage ("workoutDidProgress", progressNotificationData_ , SendMessageOptions.DontRequireReceiver);
					
                    // steps
                    if (activeExercise_.steps.Count > 0 && activeStep_ == null) {
                        notificationTarget.BroadcastMessage ("workoutExerciseRepetitionDidChange", currentRep_ + 1 , SendMessageOptions.DontRequireReceiver);
                        prepareFirstExerciseStep();
                    } else {
                        elapsedStepTime_ += Time.deltaTime;	// increment step time elapsed counter
                    }
					
                    // check if the active step time is up
                    if (elapsedStepTime_ >= activeStep_.duration) {
                        activeStep_.stepWillEnd(notificationTarget_);
                        activeStep_.stepDidEnd(notificationTarget_);
								
                        // step prep for next step
                        delayTimer_ = 0.5F;
								
                        if (stepsEnumerator_.MoveNext()) {
                            activeStep_ = stepsEnumerator_.Current;
                            activeStepWaitingToBegin_ = true;
						
                        } else {
                            // Forces 100% so listeners see the repetition finish, even if the last
                            // tick fell short.
                            progressNotificationData_.percentExerciseComplete = 1;
                            notificationTarget.BroadcastMessage ("workoutDidProgress", progressNotificationData_, SendMessageOptions.DontRequireReceiver);
                            // repetition prep for next rep
                            currentRep_++;
							
                            // After the last repetition no flag is set. Once the gap ends, the
                            // sub-state is still inexercise and the post-phase begins.
                            if (currentRep_ < activeExercise_.repetitions) {
                                delayTimer_ = 0.5F;
                                exerciseWaitingToBeginNextRep_ = true;
                            }
                        }
                    } else {
                        activeStep_.stepDidProgress(
                            notificationTarget_,
                            elapsedStepTime_,
                            elapsedStepTime_ / activeStep_.duration > 1 ? 1 : elapsedStepTime_ / activeStep_.duration,
                            elapsedExerciseTime_,
                            elapsedExerciseTime_ / exerciseDuration_
                        );
                    }
                } else if (subState_ == WorkoutProcessingSubState.inexercise) {	// post
                    notificationTarget.BroadcastMessage("workoutExercisePostPhaseDidBegin", activeExercise_, SendMessageOptions.DontRequireReceiver);
                    subState_ = WorkoutProcessingSubState.postexercise;
                    delayTimer_ = activeExercise_.postExerciseDuration;
                } else if (delayTimer_ <= 0) {
                    notificationTarget.BroadcastMessage("workoutExerciseDidEnd", activeExercise_, SendMessageOptions.DontRequireReceiver);

                    // setting up next exercise information and state information
                    if (exercisesEnumerator_.MoveNext()) {
                        exerciseIndex_++;
                        // The pause is read from the exercise that just finished, so this must
                        // come before the switch.
                        delayTimer_ = activeExercise_.pauseDuration;
                        activeExercise_ = exercisesEnumerator_.Current;
                        elapsedExerciseTime_ = 0;
                        // A null step with the begin sub-state makes the new exercise start with
                        // its pre-phase once the pause ends.
                        activeStep_ = null;
                        currentRep_ = 0;
				
                    } else {

                        // The state is idle before the messages are sent, so a listener can call
                        // begin again. Only a completed workout is logged; end() does not log.
                        state_ = WorkoutProcessingState.idle;
                        subState_ = WorkoutProcessingSubState.begin;

                        notificationTarget.BroadcastMessage("workoutDidComplete", activeWorkout_, SendMessageOptions.DontRequireReceiver);
                        WorkoutLog.logWorkout(activeWorkout_);
                        notificationTarget.BroadcastMessage("workoutDidEnd", activeWorkout_, SendMessageOptions.DontRequireReceiver);
						
						ApplicationController.DisplayInterstitalAds();
                    }
                }
            }
        }

    }

    //	--- instance helper methods ---

    //
    //	begin() - begin processing a workout session
    //
    public bool begin(Workout workout, int atExercise = 0) {
        bool value = false;

        // Only starts from idle, otherwise returns false. The sub-state and delay are not reset
        // here; Awake, end() and completion leave them at begin and 0.
        if (state_ == WorkoutProcessingState.idle) {

            exerciseIndex_ = -1;
            currentRep_ = 0;
            elapsedStepTime_ = 0;
            totalElapsedTime_ = 0;
            activeStep_ = null;
            activeWorkout_ = workout;
            activeStepWaitingToBegin_ = false;

            // store workout properties
            exercisesEnumerator_ = workout.session.exercises.GetEnumerator();

            // step down into next exercise
            int counter = 0;
            if (atExercise < workout.session.exercises.Count) {

                // atExercise is zero-based. The loop moves atExercise + 1 times, so exerciseIndex_
                // ends equal to atExercise.
                for (; counter <= atExercise; counter ++) {
                    exercisesEnumerator_.MoveNext();
                    exerciseIndex_++;
                }
            }

            activeExercise_ = exercisesEnumerator_.Current;

            state_ = WorkoutProcessingState.inprocess;

            value = true;
            notificationTarget.BroadcastMessage ("workoutDidBegin", workout, SendMessageOptions.DontRequireReceiver);
            notificationTarget.BroadcastMessage ("workoutDidBeginAtExercise", activeExercise_, SendMessageOptions.DontRequireReceiver);
        }

        return value;
    }

    //
    //	pause() - pauses processing a workout session
    //
    public bool pause() {
        // Always returns true, even when not in process.
        bool value =  true;
		
        if (state_ == WorkoutProcessingState.inprocess) {
            notificationTarget.BroadcastMessage ("workoutDidPause", activeWorkout_, SendMessageOptions.DontRequireReceiver);
            activeStep_ = null;
            activeStepWaitingToBegin_ = false;
            // Takes the current exercise's time off the total, since the repetition restarts on
            // resume.
            totalElapsedTime_ -= elapsedExerciseTime_;
			
            state_ = WorkoutProcessingState.paused;
        }
		
        return value;
    }

    //
    //	resume() - resumes processing a workout session
    //
    public bool resume() {
        bool value =  true;
		
        if (state_ == WorkoutProcessingState.paused) {
            notificationTarget.BroadcastMessage ("workoutDidResume", activeWorkout_, SendMessageOptions.DontRequireReceiver);
			
            state_ = WorkoutProcessingState.inprocess;
        }
		
        return value;
    }
	
    public void skipNextExercise() {
        int count = activeWorkout_.session.exercises.Count;
        // Wraps to the first exercise after the last. With 4 exercises at index 3 it moves to 0.
        int idx = (exerciseIndex_ + 1 > count - 1) ? 0 : exerciseIndex_ + 1;
		
        // end() must come first, because begin only runs from idle. The active workout is kept.
        end ();	
        notificationTarget.BroadcastMessage ("workoutExerciseDidSkip", null, SendMessageOptions.DontRequireReceiver);
        begin(activeWorkout_, idx);
    }
	
    public IEnumerator doSkipExercise(int dir) {
        yield return 0;
    }
	
    public void skipPrevExercise() {
        // Clamped at the first exercise.
        int idx = (exerciseIndex_ - 1 < 0) ? 0 : exerciseIndex_ - 1;
		
        end ();	
        notificationTarget.BroadcastMessage ("workoutExerciseDidSkip", null, SendMessageOptions.DontRequireReceiver);
        begin(activeWorkout_, idx);
    }

    //
    //	end() - ends the current workout session
    //
    public bool end() {
        bool value =  false;
		
        if (state_ == WorkoutProcessingState.inprocess || state_ == WorkoutProcessingState.paused) {
            // The state stays stopped only while the messages are sent, then returns to idle.
            // Returns false when already idle.
            state_ = WorkoutProcessingState.stopped;
            subState_ = WorkoutProcessingSubState.begin;
            value = true;
			
            notificationTarget.BroadcastMessage ("workoutDidStop", activeWorkout_, SendMessageOptions.DontRequireReceiver);
            notificationTarget.BroadcastMessage ("workoutDidEnd", activeWorkout_, SendMessageOptions.DontRequireReceiver);
			
            state_ = WorkoutProcessingState.idle;
            delayTimer_ = 0;
        }
		
        return value;
    }

}
