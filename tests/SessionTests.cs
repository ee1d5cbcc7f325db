/*
 * Exercises WorkoutSessionLibrary.sharedManager and the Sessions page through the AppTest helpers.
 * Custom sessions are either seeded as JSON under the customSessions PlayerPrefs key before
 * launch() or created through the library. Each test then checks the pattern list, the editor
 * labels and pie colours, the stored exercise steps, and what a second launch reads back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SessionTests : AppTest {
    static WorkoutSessionLibrary library => WorkoutSessionLibrary.sharedManager;

    /// <summary>
    /// Reads one pixel of the pattern pie texture so a test can check which skin colour a region is
    /// drawn in; the cast requires the material's main texture to be a Texture2D.
    /// </summary>
    static Color pie(int x, int y) => ((Texture2D)get<Renderer>("patternPie").material.mainTexture).GetPixel(x, y);

    [Fact]
    public void SessionsListTheirPatternsAndAPressedPatternIsEditedInPlace() {
        // Morning holds two exercises (4-2-4 and 2-3) and Evening one, so the list shows 2 items,
        // then 1 after switching right. Items are labelled from 1 while GetItem counts from 0.
        PlayerPrefs.SetString("customSessions", "[{\"name\":\"Morning\",\"scratch_name\":\"Morning\",\"exercises\":[{\"inhale\":4,\"inhaleretain\":2,\"exhale\":4},{\"inhale\":2,\"exhale\":3}]},"
            + "{\"name\":\"Evening\",\"scratch_name\":\"Evening\",\"exercises\":[{\"inhale\":3,\"exhale\":6}]}]");
        launch();
        page("Sessions");
        UIScrollList patterns = get<UIScrollList>("patternScrollList");
        Assert.Equal(2, patterns.Count);
        Assert.Equal("Pattern 2", patterns.GetItem(1).Text);
        run("send sessionsPanel workoutDidSelectRightButton");
        Assert.Equal("Evening", text("workoutLabel"));
        Assert.Equal(1, patterns.Count);
        run("send sessionsPanel workoutDidSelectLeftButton", "tap patternScrollList 0");
        Assert.Equal("Morning", text("workoutLabel"));
        Assert.Equal("Morning - Exercise 1", text("sessionLabel"));
        Assert.Equal("4", text("inhaleCountLabel"));
        Assert.Equal("2", text("inhaleRetainCountLabel"));
        Assert.Equal("-", text("exhaleRetainCountLabel"));
        Assert.Equal(app.activeSkin.retainColor, pie(128, 40));
        // Starting from inhale 4, inhale-retain 2, exhale-retain - and exhale 4, these presses
        // should give 5, removed, 2 and 5, as the labels below check.
        run("send sessionEditor didSelectInhaleRight", "send sessionEditor didSelectInhaleRetainLeft", "send sessionEditor didSelectExhaleRetainRight",
            "send sessionEditor didSelectExhaleRight", "send sessionEditor didSelectDurationRight", "send sessionEditor didSelectPauseLeft");
        Assert.Equal("5", text("inhaleCountLabel"));
        Assert.Equal("-", text("inhaleRetainCountLabel"));
        Assert.Equal("5", text("exhaleCountLabel"));
        Assert.Equal("2", text("exhaleRetainCountLabel"));
        Assert.Equal("2 minutes", text("durationLabel"));
        Assert.Equal("120 seconds", text("pauseDurationLabel"));
        // The stored exercise is checked as well as the screen: ratios run inhale, exhale,
        // exhale-retain as 5,5,2, and a 6.25 duration for ratio 5 works out to 1.25 per count.
        WorkoutExercise ex = library.customSessions()[0].exercises[0];
        Assert.Equal("5,5,2", ratios(ex));
        Assert.IsType<ExhaleRetainActivity>(ex.steps[2]);
        Assert.Equal(6.25f, ex.steps[0].duration);
        Assert.Equal(app.activeSkin.inhaleColor, pie(200, 128));
        Assert.Equal(app.activeSkin.suspendColor, pie(60, 200));
    }

    [Fact]
    public void TheLibraryKeepsCustomSessionsAcrossARestart() {
        launch();
        WorkoutSession evening = library.createNewSession("Evening");
        Assert.False(evening.isStock);
        library.addExerciseToSession(evening);
        library.persistCustomSessions();
        library.createNewSession("Temp");
        // Temp is last, so index Count - 1 deletes it.
        library.deleteCustomSessionAtIndex(library.customSessions().Count - 1);
        launch();
        List<WorkoutSession> saved = library.customSessions();
        WorkoutSession back = saved[saved.Count - 1];
        Assert.Equal("Evening", back.name);
        Assert.Equal(2, back.exercises.Count);
        // A new session starts with one 2,3 exercise and addExerciseToSession appends a 2,2 one,
        // so the relaunched copy must hold both in that order.
        Assert.Equal("2,3", ratios(back.exercises[0]));
        Assert.Equal("2,2", ratios(back.exercises[1]));
        Assert.DoesNotContain(saved, s => s.name == "Temp");
        while (saved.Count > 0) library.deleteCustomSessionAtIndex(0);
        page("Sessions");
        Assert.Equal(0, get<UIScrollList>("patternScrollList").Count);
    }

    [Fact]
    public void TheLibraryHoldsTheThreeStockCourseLists() {
        launch();
        Assert.Equal(new[] { "1 : 2", "1 : 1 : 2" }, library.stockBeginnerSessions().ConvertAll(s => s.name));
        Assert.Equal(new[] { "1 : 2 : 2", "1 : 3 : 2", "1 : 4 : 2" }, library.stockIntermediateSessions().ConvertAll(s => s.name));
        Assert.Equal(new[] { "1 : 3 : 2 : 1", "1 : 4 : 2 : 1" }, library.stockAdvancedSessions().ConvertAll(s => s.name));
        Assert.Equal("1,4,2,1", ratios(library.stockAdvancedSessions()[1].exercises[0]));
        Assert.Equal("squat", library.stockYogaSession().exercises[0].name);
    }
}
