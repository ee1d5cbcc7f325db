/*
 * Tests the workout rules below the menus, mostly without launching. It covers the processor's
 * order and timing of broadcasts, each step kind's message, and sessions built per difficulty and
 * pose mode. It also covers the calendar's neighbour-month cells, the day log, saving options and
 * custom sessions, the RSS utility, the bar and dial renderers, and the barycentric point tests.
 * Recorder turns each broadcast it receives into a string and stores the simulated time beside it.
 * Tests then compare the order as one joined string and check the gaps between times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// records the broadcasts it receives, with the simulated time
public class Recorder : MonoBehaviour {
    /// <summary>
    /// events and times stay index-aligned, because add appends to both lists together.
    /// </summary>
    public List<string> events = new List<string>();
    public List<double> times = new List<double>();
    void add(string e) { events.Add(e); times.Add(Runtime.time); }
    /// <summary>
    /// These methods are reached by message name, so each name has to match the broadcast it
    /// records.
    /// </summary>
    void workoutDidBeginAtExercise(WorkoutExercise e) { add("at " + e.name); }
    void workoutExerciseDidBegin(WorkoutExercise e) { add("ex " + e.name); }
    void workoutExercisePrePhaseDidBegin(object o) { add("pre"); }
    void workoutExerciseRepetitionDidChange(int rep) { add("rep " + rep); }
    void inhaleStepDidBegin(InhaleActivity s) { add(s.name); }
    void inhaleRetainStepDidBegin(InhaleRetainActivity s) { add(s.name); }
    void exhaleStepDidBegin(ExhaleActivity s) { add(s.name); }
    void exhaleRetainStepDidEnd(ExhaleRetainActivity s) { add("end " + s.name); }
    void workoutExercisePostPhaseDidBegin(object o) { add("post"); }
    void workoutExerciseDidEnd(object o) { add("end"); }
    void workoutDidComplete(object o) { add("complete"); }
}

public class RuleTests : AppTest {
    static WorkoutSessionLibrary library => WorkoutSessionLibrary.sharedManager;

    /// <summary>
    /// Each exercise has two repetitions, a 1 second pre and post phase and a 2 second pause, which
    /// the timing asserts below rely on.
    /// </summary>
    static WorkoutExercise exercise(string name, params WorkoutStep[] steps) {
        WorkoutExercise ex = new WorkoutExercise { name = name, repetitions = 2, preExerciseDuration = 1, postExerciseDuration = 1, pauseDuration = 2 };
        ex.steps.AddRange(steps);
        return ex;
    }

    [Fact]
    public void TheProcessorRunsPhasesRepetitionsAndStepsAndSkipsWrap() {
        Runtime.reset();
        Recorder r = new GameObject("target").AddComponent<Recorder>();
        WorkoutProcessor p = new GameObject("processor").AddComponent<WorkoutProcessor>();
        p.notificationTarget = r.gameObject;
        Workout w = new Workout { session = new WorkoutSession() };
        // Steps take a name, a duration and a ratio; here each step lasts 0.4 seconds.
        foreach (string n in new[] { "a", "b" }) w.session.exercises.Add(exercise(n, new InhaleActivity("inhale1", 0.4f, 1), new ExhaleActivity("exhale1", 0.4f, 1)));
        p.begin(w, 0);
        // Twenty simulated seconds are enough for both exercises to finish.
        Runtime.run(20);
        string rep = "rep 1,inhale1,exhale1,rep 2,inhale1,exhale1,post,end";
        Assert.Equal("at a,ex a,pre," + rep + ",ex b,pre," + rep + ",complete", string.Join(",", r.events));
        // Index 2 is pre and index 3 is rep 1, so this gap is the 1 second pre phase.
        Assert.Equal(1.0, r.times[3] - r.times[2], 1);
        // Indices 4 and 5 are inhale1 and exhale1 of the first repetition.
        Assert.Equal(0.9, r.times[5] - r.times[4], 1);
        // IndexOf finds exercise a's end, so this gap is the 2 second pause before b.
        Assert.Equal(2.0, r.times[r.events.IndexOf("ex b")] - r.times[r.events.IndexOf("end")], 1);
        Assert.Equal(WorkoutProcessingState.idle, p.processingState);
        // The completed workout is logged under a single day key.
        Assert.Equal(1, WorkoutLog.getLogData().Count);
        r.events.Clear();
        // Starting at the last exercise, skipping forward goes to index 0. Skipping back at 0
        // stays at 0 but still restarts exercise a, which gives the second "at a".
        p.begin(w, 1);
        p.skipNextExercise();
        Assert.Equal(0, p.exerciseIndex);
        p.skipPrevExercise();
        Assert.Equal(0, p.exerciseIndex);
        p.skipNextExercise();
        Assert.Equal(1, p.exerciseIndex);
        Assert.Equal("at b,at a,at a,at b", string.Join(",", r.events));
    }

    [Fact]
    public void EachStepKindBroadcastsItsNamedEventToTheTargetsChildren() {
        Runtime.reset();
        GameObject target = new GameObject("target");
        Recorder r = new GameObject("child").AddComponent<Recorder>();
        r.transform.parent = target.transform;
        // Only the child has a Recorder, so passing means each message reaches the target's
        // children.
        new InhaleActivity("in", 1f, 1).stepDidBegin(target);
        new InhaleRetainActivity("hold", 1f, 1).stepDidBegin(target);
        new ExhaleActivity("out", 1f, 1).stepDidBegin(target);
        // The exhale-retain step announces its end, not its start.
        new ExhaleRetainActivity("rest", 1f, 1).stepDidEnd(target);
        Assert.Equal("in,hold,out,end rest", string.Join(",", r.events));
    }

    [Fact]
    public void SessionsAreBuiltPerDifficultyWithBeginnerPoses() {
        launch();
        // Mode 0 is the beginner form, chosen here for the first and the last pose.
        int[] modes = { 0, 1, 1, 1, 1, 1, 0 };
        string[][] expected = {
            new[] { "3,3", "3,3", "3,4,3,4", "4,4", "4,4", "4,4", "3,4,3,4" },
            new[] { "4,2,4", "4,2,5", "4,3,6,4,3,6", "4,2,4", "4,3,5", "4,2,6", "4,2,4,4,2,4" },
            new[] { "4,2,4,2", "4,2,5,2", "4,3,6,2,4,3,6,2", "4,2,4,2", "4,3,5,2", "4,2,6,2", "4,2,4,2,4,2,4,2" } };
        for (int d = 0; d < 3; d++) {
            WorkoutSession s = library.sessionWithDifficultyAndExerciseMode(d, modes);
            Assert.Equal(expected[d], s.exercises.Select(ratios).ToArray());
            // Hard difficulty gives 7 repetitions; the other difficulties give 6.
            Assert.Equal(d == 2 ? 7 : 6, s.exercises[0].repetitions);
            Assert.Equal(new[] { "beg_squat", "leg_lift", "triangle", "downward_dog", "bridge", "forward_bend", "beg_floor_twist" }, s.exercises.Select(e => e.name).ToArray());
            // Every step lasts 1.25 seconds per ratio unit, so ratio 4 gives 5 seconds.
            Assert.All(s.exercises.SelectMany(e => e.steps), st => Assert.Equal(1.25f * st.ratio, st.duration));
        }
        // Steps are numbered per breath, so a 3,4,3,4 pose has two inhales and two exhales.
        Assert.Equal("inhale1,exhale1,inhale2,exhale2", string.Join(",", library.sessionWithDifficultyAndExerciseMode(0, modes).exercises[2].steps.Select(st => st.name)));
    }

    [Fact]
    public void TheCalendarFillsTheNeighbourMonthsDaysWithTheirCounts() {
        int back = 0;
        DateTime first = DateTime.Today.AddDays(1 - DateTime.Today.Day);
        // In a month that starts on a Sunday, day 1 is in cell 0, which leaves no cell for the
        // previous month's last day. The loop therefore steps back to a month that does not start
        // on a Sunday, counting the steps in back.
        for (; first.DayOfWeek == DayOfWeek.Sunday; back++) first = first.AddMonths(-1);
        DateTime next = first.AddMonths(1);
        // Puts counts on the previous month's last day, this month's first day and the next
        // month's first day.
        PlayerPrefs.SetString("log", "{\"" + key(first.AddDays(-1)) + "\": 2, \"" + key(first) + "\": 1, \"" + key(next) + "\": 4}");
        launch();
        page("Log");
        for (int i = 0; i < back; i++) run("send logPanel didSelectMonthLeft");
        // w is the cell of day 1 and last is the month's length. For a 30-day month starting on a
        // Tuesday, day 30 is cell 31, the next month's 1st is cell 32, and cell 41 shows 42 - 2 -
        // 30 = 10.
        int w = (int)first.DayOfWeek, last = next.AddDays(-1).Day;
        Assert.Equal(first.AddDays(-1).Day.ToString(), cell("DayNumbers", w - 1).Text);
        // Days of a neighbouring month are drawn at alpha 0.2.
        Assert.Equal(0.2f, cell("DayNumbers", w - 1).renderer.material.color.a, 3);
        Assert.Equal("2", cell("DayCounts", w - 1).Text);
        Assert.Equal("1", cell("DayNumbers", w).Text);
        Assert.Equal("1", cell("DayCounts", w).Text);
        // A day with no entry shows an empty count.
        Assert.Equal("", cell("DayCounts", w + 1).Text);
        Assert.Equal(last.ToString(), cell("DayNumbers", w + last - 1).Text);
        Assert.Equal("1", cell("DayNumbers", w + last).Text);
        Assert.Equal(0.2f, cell("DayNumbers", w + last).renderer.material.color.a, 3);
        Assert.Equal("4", cell("DayCounts", w + last).Text);
        Assert.Equal((42 - w - last).ToString(), cell("DayNumbers", 41).Text);
    }

    [Fact]
    public void TheLogCountsEachWorkoutOfTheDayAndResets() {
        // 1112025 is 11 January 2025 in the key format, and this entry must keep its count of 5
        // while today's grows.
        PlayerPrefs.SetString("log", "{\"1112025\": 5}");
        string today = key(DateTime.Today);
        // Each call adds one to today's count, starting from no entry.
        WorkoutLog.logWorkout(null);
        WorkoutLog.logWorkout(null);
        Assert.Equal(2, WorkoutLog.getCurrentCount(today, WorkoutLog.getLogData()));
        Assert.Equal(5, WorkoutLog.getCurrentCount("1112025", WorkoutLog.getLogData()));
        // A key with no entry counts as 0.
        Assert.Equal(0, WorkoutLog.getCurrentCount("2212025", WorkoutLog.getLogData()));
        WorkoutLog.resetLog();
        Assert.Equal(0, WorkoutLog.getCurrentCount(today, WorkoutLog.getLogData()));
        Assert.Equal(0, WorkoutLog.getLogData().Count);
    }

    [Fact]
    public void OptionsAndCustomSessionsAreReadBackFromTheSavedFile() {
        launch();
        UserOptionsManager o = UserOptionsManager.sharedManager;
        // Each option gets a distinct value, so a field saved or read in the wrong place would not
        // match.
        o.delay = 30; o.scene = 1; o.musicStyle = "silence"; o.language = "italiano";
        o.foregroundVolume = 0.25f; o.backgroundVolume = 0.75f; o.chimeAtEndOfWorkout = 0; o.chimeBetweenExercise = 0;
        o.exerciseModes = new[] { 1, 0, 1, 1, 0, 1, 1 }; o.breathingDifficulty = 2; o.workoutLevel = 1;
        o.workoutPattern_course = 2; o.workoutTiming_course = 3; o.workoutDuration_course = 4; o.anatomicalOpacity = 0.5f; o.primaryVisualCue = "bar";
        List<WorkoutSession> list = library.customSessions();
        // The list is cleared so the saved list holds exactly the one session added next.
        list.Clear();
        // The hash gives the ratios 2, 4, 3 and 1 to the four step kinds in order.
        WorkoutSession s = library.sessionWithHash(iTween.Hash("name", "Full", "scratch_name", "Full", "inhale", 2, "inhaleretain", 4, "exhale", 3, "exhaleretain", 1));
        s.exercises[0].selectedDuration = 5;
        s.exercises[0].pauseDuration = 10;
        list.Add(s);
        library.persistCustomSessions();
        // The music style silence is also expected as the audio theme's name.
        Assert.Equal(new object[] { "1,0,1,1,0,1,1", 30, 1, "silence", 0.25f, 0.75f, 0, 0, 2, 1, 2, 3, 4, 0.5f, "bar", "silence" },
            new object[] { string.Join(",", o.exerciseModes), o.delay, o.scene, o.musicStyle, o.foregroundVolume, o.backgroundVolume, o.chimeAtEndOfWorkout, o.chimeBetweenExercise,
                o.breathingDifficulty, o.workoutLevel, o.workoutPattern_course, o.workoutTiming_course, o.workoutDuration_course, o.anatomicalOpacity, o.primaryVisualCue, o.audioTheme.themeName });
        // The prefs file is JSON, and its customSessions property holds the same string the
        // options manager returns.
        Assert.Equal(o.customSessions, JsonDocument.Parse(File.ReadAllText(prefs)).RootElement.GetProperty("customSessions").GetString());
        // Reloading from the saved string must rebuild exactly one session with one exercise.
        library.initCustomSessions();
        WorkoutSession back = Assert.Single(library.customSessions());
        WorkoutExercise ex = Assert.Single(back.exercises);
        Assert.Equal("Full", back.name);
        Assert.Equal("Pattern 1", ex.name);
        Assert.Equal("2,4,3,1", ratios(ex));
        Assert.Equal(new[] { typeof(InhaleActivity), typeof(InhaleRetainActivity), typeof(ExhaleActivity), typeof(ExhaleRetainActivity) }, ex.steps.Select(st => st.GetType()));
        // Each duration is 1.25 times its ratio: 2.5, 5, 3.75 and 1.25.
        Assert.Equal(new[] { 2.5f, 5f, 3.75f, 1.25f }, ex.steps.Select(st => st.duration));
        // The edited selected and pause durations survive the round trip.
        Assert.Equal(5f, ex.selectedDuration);
        Assert.Equal(10f, ex.pauseDuration);
    }

    [Fact]
    public void TheFeedUtilityHandsOnItemsOrTheError() {
        Runtime.reset();
        InteractiveRSSUtility rss = new GameObject("rss").AddComponent<InteractiveRSSUtility>();
        List<Dictionary<string, string>> items = null;
        string error = null;
        // Each fetch clears both results, then runs up to 500 frames until one of the callbacks
        // sets a result.
        Action<int> fetch = max => {
            items = null;
            error = null;
            rss.getRSSUpdates("http://www.seltadex.com/blog?format=feed&type=rss", max, f => items = f, e => error = e);
            for (int i = 0; i < 500 && items == null && error == null; i++) Runtime.frame();
        };
        serve(200, "<rss><channel><item><title>One</title><link>http://b.example/1</link></item>"
            + "<item><title>Two</title><link>http://b.example/2</link></item><item><title>Three</title><link>http://b.example/3</link></item></channel></rss>");
        // Max 0 gives all items, in feed order.
        fetch(0);
        Assert.Equal(new[] { "One", "Two", "Three" }, items.Select(i => i["title"]));
        Assert.Equal("http://b.example/3", items[2]["link"]);
        // Max 2 keeps only the first two items.
        fetch(2);
        Assert.Equal(2, items.Count);
        serve(404, "missing");
        // A 404 calls only the error callback, with the status code in its message.
        fetch(0);
        Assert.Null(items);
        Assert.Contains("404", error);
        // Pointing back at the unused port makes the connection fail, which also ends in the error
        // callback.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        fetch(0);
        Assert.NotNull(error);
    }

    /// <summary>
    /// Four distinct colours, so each step kind can be told apart in the pixels.
    /// </summary>
    static AppSkin skin() {
        AppSkin s = new GameObject("skin").AddComponent<AppSkin>();
        s.inhaleColor = new Color(0f, 0f, 1f, 1f);
        s.retainColor = new Color(1f, 1f, 0f, 1f);
        s.exhaleColor = new Color(0f, 1f, 0f, 1f);
        s.suspendColor = new Color(1f, 0f, 1f, 1f);
        return s;
    }

    /// <summary>
    /// Ratios 2, 1, 3 and 2 out of 8, with 1.25 seconds per ratio unit, make 10 seconds in all.
    /// </summary>
    static WorkoutExercise breath() => exercise("x", new InhaleActivity("i", 2.5f, 2), new InhaleRetainActivity("r", 1.25f, 1), new ExhaleActivity("e", 3.75f, 3), new ExhaleRetainActivity("s", 2.5f, 2));

    [Fact]
    public void TheBarDrawsEachStepInItsColourAndAStepsProgressSegment() {
        Runtime.reset();
        // Split 2:1:3:2 across 100 pixels, inhale covers 0-25, retain 25-37.5, exhale 37.5-75 and
        // suspend 75-100, so x 10, 30, 50 and 90 land in each in turn.
        BarRenderer bar = new BarRenderer(100, 2) { skin = skin(), exercise = breath() };
        bar.render();
        Assert.Equal(bar.skin.inhaleColor, bar.texture.GetPixel(10, 2));
        Assert.Equal(bar.skin.retainColor, bar.texture.GetPixel(30, 2));
        Assert.Equal(bar.skin.exhaleColor, bar.texture.GetPixel(50, 2));
        Assert.Equal(bar.skin.suspendColor, bar.texture.GetPixel(90, 2));
        // A point at y 50 lies outside the drawn bar and stays transparent.
        Assert.Equal(0f, bar.texture.GetPixel(50, 50).a);
        bar.updateWithExcercise(bar.exercise);
        // Draws a quarter of the first step's time in red; afterwards, the count of pixels still
        // in the inhale colour must be 24 to 28.
        bar.render(bar.exercise.steps[0].guid, 0.25f, new Color(1f, 0f, 0f, 1f));
        int drawn = Enumerable.Range(0, 100).Count(x => bar.texture.GetPixel(x, 2).Equals(bar.skin.inhaleColor));
        Assert.InRange(drawn, 24, 28);
    }

    [Fact]
    public void TheDialDrawsEachStepsShareClockwiseFromTheTop() {
        Runtime.reset();
        // A 64-pixel dial centred near 32,32 with y up, measured clockwise from the top: inhale
        // covers 0-90 degrees, retain 90-135, exhale 135-270 and suspend 270-360.
        DialRenderer dial = new DialRenderer(64, true, 1) { skin = skin(), exercise = breath() };
        dial.render();
        // 40,60 is up and slightly right, about 16 degrees. 60,24 is right and slightly down,
        // about 106. 20,10 is down-left, about 209, and 10,40 is left and slightly up, about 290.
        Assert.Equal(dial.skin.inhaleColor, dial.texture.GetPixel(40, 60));
        Assert.Equal(dial.skin.retainColor, dial.texture.GetPixel(60, 24));
        Assert.Equal(dial.skin.exhaleColor, dial.texture.GetPixel(20, 10));
        Assert.Equal(dial.skin.suspendColor, dial.texture.GetPixel(10, 40));
        // The corner lies outside the circle and stays transparent.
        Assert.Equal(0f, dial.texture.GetPixel(0, 0).a);
    }

    [Fact]
    public void PointsAreFoundInTrianglesAndPolygons() {
        // A 100 by 100 square whose top edge is replaced by a notch reaching down to 50,50. The
        // point 50,80 falls in the notch and 150,20 lies beyond the right side.
        float[] xs = { 0, 100, 100, 50, 0 }, ys = { 0, 0, 100, 50, 100 };
        Assert.True(Barycentric.pointInPolygon(5, xs, ys, 50, 20));
        Assert.False(Barycentric.pointInPolygon(5, xs, ys, 50, 80));
        Assert.False(Barycentric.pointInPolygon(5, xs, ys, 150, 20));
        BarycentricUVW uvw = new BarycentricUVW();
        // The triangle 10,10 / 10,90 / 90,80 contains the point 30,50, and its three weights sum
        // to 1.
        Assert.True(Barycentric.isPointInTriangle(10, 10, 10, 90, 90, 80, 30, 50, uvw));
        Assert.Equal(1f, uvw.u + uvw.v + uvw.w, 3);
        // 95,80 lies right of the far corner and 200,200 far off. 5,50 lies left of the x = 10
        // edge. 80,20 lies below the edge from 10,10 to 90,80, which is at y 71.25 when x is 80.
        foreach (float[] p in new[] { new float[] { 95, 80 }, new float[] { 200, 200 }, new float[] { 5, 50 }, new float[] { 80, 20 } }) {
            Assert.False(Barycentric.isPointInTriangle(10, 10, 10, 90, 90, 80, p[0], p[1], uvw), p[0] + "," + p[1] + " is outside");
        }
    }
}
