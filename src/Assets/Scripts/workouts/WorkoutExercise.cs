/*
 * Holds one exercise: its text, its ordered steps, a repetition count and the phase times around
 * it, in seconds. The workout processor walks the steps in list order for each repetition. It uses
 * the pre, post and pause values as delay timers.
 */
using UnityEngine;
using System.Collections.Generic;

public enum WorkoutExerciseSubState {
    Prephase,
    Active,
    Postphase
};

public class WorkoutExercise {
    private string name_;
    private string description_;
    private List <WorkoutStep> steps_;
    private int repetitions_;
    private float preExerciseDuration_;	// seconds
    private float postExerciseDuration_;	// seconds
    private float pauseDuration_;	// seconds
    private float selectedDuration_;

    /// <summary>
    /// Steps start as an empty list, so the property is never null and duration returns 0 until
    /// steps are added; repetitions and durations start at 0.
    /// </summary>
    public WorkoutExercise () {
        this.name_ = string.Empty;
        this.description_ = string.Empty;
        this.steps_ = new List<WorkoutStep> ();
    }

    // getters and setters

    public string name {
        get {
            return this.name_;
        }
        set {
            this.name_ = value;
        }
    }

    public string description {
        get {
            return this.description_;
        }
        set {
            this.description_ = value;
        }
    }

    /// <summary>
    /// There is no setter, so callers add or reorder steps on the returned list itself.
    /// </summary>
    public List<WorkoutStep> steps {
        get {
            return this.steps_;
        }
    }

    public int repetitions {
        get {
            return this.repetitions_;
        }
        set {
            this.repetitions_ = value;
        }
    }

    public float preExerciseDuration {
        get {
            return this.preExerciseDuration_;
        }
        set {
            this.preExerciseDuration_ = value;
        }
    }

    public float postExerciseDuration {
        get {
            return this.postExerciseDuration_;
        }
        set {
            this.postExerciseDuration_ = value;
        }
    }

    public float pauseDuration {
        get {
            return this.pauseDuration_;
        }
        set {
            this.pauseDuration_ = value;
        }
    }

    public float selectedDuration {
        get {
            return this.selectedDuration_;
        }
        set {
            this.selectedDuration_ = value;
        }
    }

    /// <summary>
    /// Covers one repetition only: steps of 10, 20 and 15 seconds give 45, leaving out repetitions
    /// and pre, post and pause times.
    /// </summary>
    public float duration () {
        float duration = 0;

        foreach (WorkoutStep step in this.steps_) {
            duration += step.duration;
        }

        return duration;
    }

}
