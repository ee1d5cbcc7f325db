/*
 * Runs the stock yoga workout through the WorkoutProcessor on the Application object. It checks
 * the model clip, lungs and anatomical sprites, pause button, camera and log output as the workout
 * begins, pauses, resumes, skips, moves the camera and stops. The static properties are
 * re-evaluated on every access, so each read sees the current scene. Completion is checked both in
 * the output log and in today's count on the Log page.
 */
using System;
using UnityEngine;
using Xunit;

public class WorkoutTests : AppTest {
    static WorkoutProcessor processor => get<WorkoutProcessor>("Application");
    static string clip => get<Animation>("model").playingClip;
    static string todayCount => day("DayCounts", DateTime.Today).Text;

    [Fact]
    public void AWorkoutPlaysEveryPoseAndIsLoggedOnceWhenItCompletes() {
        launch();
        page("Log");
        // Three seconds after begin the squat should play its inhale clip, and five seconds later
        // its exhale clip, with the lungs sprite reversed only for the exhale.
        run("send MenuBar didSelectMenuTitle", "wait 2", "send Application beginButtonWasSelected", "wait 3");
        Assert.Equal("squat_inhale", clip);
        Assert.Equal("inhale", get<SuperSprite>("AnatomicalIndicator").playingAnim);
        Assert.False(get<PackedSprite>("lungs").reversed);
        Assert.True(get<UIButton>("PauseButton").controlIsEnabled);
        Assert.Equal(0.6f, get<Renderer>("PauseButton").material.color.a, 2);
        Assert.True(get<Transform>("MainCamera").position.z > -5.99f);
        run("wait 5");
        Assert.Equal("squat_exhale", clip);
        Assert.Equal("exhale", get<SuperSprite>("AnatomicalIndicator").playingAnim);
        Assert.True(get<PackedSprite>("lungs").reversed);
        for (int i = 1; i < 7; i++) {
            while (processor.exerciseIndex < i) run("wait 1");
            run("wait 20");
            Assert.StartsWith(Scenes.poses[i] + "_", clip);
        }
        while (processor.processingState != WorkoutProcessingState.idle) run("wait 1");
        run("wait 1.5");
        Assert.Equal("Bow", clip);
        string log = output.ToString();
        Assert.Contains("/workout-did-begin/Stock Yoga/ambient", log);
        Assert.Contains("/workout-did-end/Stock Yoga", log);
        Assert.DoesNotContain("workout-did-stop-manually", log);
        run("wait 5");
        Assert.Equal("idle", clip);
        page("Log");
        Assert.Equal("1", todayCount);
    }

    [Fact]
    public void PauseStopsTimeResumeGoesOnAndStopEndsWithoutLogging() {
        launch();
        run("send Application beginButtonWasSelected", "wait 3", "send Application pauseButtonWasSelected", "wait 60");
        Assert.Equal(WorkoutProcessingState.paused, processor.processingState);
        Assert.Equal(0, processor.exerciseIndex);
        // After a minute paused, the clip is null, the index is still 0 and the pause button is
        // disabled; resuming restarts squat_inhale.
        Assert.Null(clip);
        Assert.False(get<UIButton>("PauseButton").controlIsEnabled);
        Assert.True(get<PackedSprite>("lungs").paused);
        run("send Application resumeButtonWasSelected", "wait 1");
        Assert.Equal(WorkoutProcessingState.inprocess, processor.processingState);
        Assert.Equal("squat_inhale", clip);
        Assert.True(get<UIButton>("PauseButton").controlIsEnabled);
        run("wait 5", "send Application stopButtonWasSelected", "wait 60");
        Assert.Equal(WorkoutProcessingState.idle, processor.processingState);
        Assert.Equal("idle", clip);
        Assert.Contains("/workout-did-stop-manually", output.ToString());
        page("Log");
        // A manual stop is logged as workout-did-stop-manually and leaves today's count label
        // blank.
        Assert.Equal("", todayCount);
    }

    [Fact]
    public void SkipRestartsAtTheNextOrPreviousPose() {
        launch();
        run("send Application beginButtonWasSelected", "wait 3", "send Application skipNextButtonWasSelected", "wait 9");
        // Skip next lands on pose 1 and skip previous returns to pose 0, each restarting at its
        // inhale clip while the workout stays in progress.
        Assert.Equal(1, processor.exerciseIndex);
        Assert.Equal("leg_lift_inhale", clip);
        run("send Application skipPrevButtonWasSelected", "wait 3");
        Assert.Equal(0, processor.exerciseIndex);
        Assert.Equal("squat_inhale", clip);
        Assert.Equal(WorkoutProcessingState.inprocess, processor.processingState);
    }

    [Fact]
    public void TheCameraGoesToThePosesPreviousNextAndFirstPosition() {
        launch();
        Transform camera = get<Transform>("MainCamera");
        ExerciseDefinition squat = get<ExerciseDefinition>("squat");
        // Positions are compared as strings, so only the digits Vector3.ToString prints must
        // match.
        Action<int> at = i => Assert.Equal(squat.positions[i].position.ToString(), camera.position.ToString());
        run("send Application beginButtonWasSelected", "wait 1", "send Application didSelectCameraLeft", "wait 23");
        at(0);
        run("send Application didSelectCameraRight", "wait 23");
        at(2);
        Assert.Equal(squat.positions[2].rotation.eulerAngles.y, camera.rotation.eulerAngles.y, 2);
        run("send Application didSelectCameraReset", "wait 5");
        // Reset is checked against a range rather than an exact position: x between -0.5 and 0.9,
        // z below -4.1.
        Assert.InRange(camera.position.x, -0.5f, 0.9f);
        Assert.True(camera.position.z < -4.1f);
    }
}
