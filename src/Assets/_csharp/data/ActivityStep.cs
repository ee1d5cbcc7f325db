/*
 * Base for workout steps whose lifecycle events go out as broadcasts. Each subclass supplies only
 * kind. Every lifecycle hook joins kind with a fixed suffix and broadcasts the result under the
 * given target with DontRequireReceiver, so steps of a kind nobody listens for cost nothing extra.
 * Progress reports reuse the inherited progressNotificationData object instead of sending the step
 * itself.
 */
using UnityEngine;

// What every step kind shares: each step event is broadcast as kind + event name (e.g. "inhaleStepDidBegin").
public abstract class ActivityStep : WorkoutStep {
    public ActivityStep(string name, float duration, int ratio) : base(name, duration, ratio) {
    }

    /// <summary>
    /// Prefix joined to each event name; it must match the method names receivers declare.
    /// </summary>
    protected abstract string kind { get; }

    public override void stepWillBegin(GameObject notificationTarget) {
        notify(notificationTarget, "StepWillBegin", this);
    }
    public override void stepDidBegin(GameObject notificationTarget) {
        notify(notificationTarget, "StepDidBegin", this);
    }
    public override void stepWillPause(GameObject notificationTarget) {
        notify(notificationTarget, "StepWillPause", this);
    }
    public override void stepDidPause(GameObject notificationTarget) {
        notify(notificationTarget, "StepDidPause", this);
    }
    public override void stepWillEnd(GameObject notificationTarget) {
        notify(notificationTarget, "StepWillEnd", this);
    }
    public override void stepDidEnd(GameObject notificationTarget) {
        notify(notificationTarget, "StepDidEnd", this);
    }
    public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage,
                                         float inProcessExerciseTime, float inProcessExercisePercentage) {
        // The same progressNotificationData object is refilled on each call, so a receiver that
        // keeps it sees later values.
        progressNotificationData.data = this;
        progressNotificationData.elapsedTime = inProcessTime;
        progressNotificationData.percentExerciseComplete = inProcessExercisePercentage;
        notify(notificationTarget, "StepDidProgress", progressNotificationData);
    }

    void notify(GameObject notificationTarget, string ev, object arg) {
        // Example: kind "inhale" with ev "StepDidEnd" calls inhaleStepDidEnd on every receiver
        // that has it.
        notificationTarget.BroadcastMessage(kind + ev, arg, SendMessageOptions.DontRequireReceiver);
    }
}
