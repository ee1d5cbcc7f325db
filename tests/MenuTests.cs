/*
 * Checks the main menu through Player commands. Opening the menu sets the main camera's culling
 * mask to 0, which hides the model, and closing it sets -1. Reopening after Log shows Courses.
 * Each page is shown alone, with only its own button's indicator on. On the Courses page, poses
 * cycle with wrap-around and a pose can switch to its beginner form. The session difficulty can
 * change, and a pose detail opens whose wrapped text, labels and animation clip follow the chosen
 * form.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : AppTest {
    /// <summary>
    /// Page names are lower-case: tests add "Panel" or "Button" to find objects, and capitalise the
    /// first letter for the didSelect message, as in didSelectMusic.
    /// </summary>
    static readonly string[] pages = { "courses", "log", "music", "community", "info", "sessions" };

    /// <summary>
    /// The clip the model's Animation is playing, used to tell which pose form the detail shows.
    /// </summary>
    static string clip => get<Animation>("model").playingClip;

    [Fact]
    public void TheMenuOpensOverTheHiddenModelAndClosesBackToCourses() {
        launch();
        run("send MenuBar didSelectMenuTitle", "wait 1");
        Assert.True(Player.find("menuPanel").activeInHierarchy);
        Assert.Equal(0, get<Camera>("MainCamera").cullingMask);
        Assert.Equal("1. Squat", text("exerciseName"));
        // Log is chosen before closing so that the reopen below can show the menu coming back on
        // Courses instead.
        run("send menuPanel didSelectLog", "send MenuBar didSelectMenuTitle", "wait 1");
        Assert.False(Player.find("menuPanel").activeInHierarchy);
        Assert.Equal(-1, get<Camera>("MainCamera").cullingMask);
        run("send MenuBar didSelectMenuTitle", "wait 1");
        Assert.True(Player.find("coursesPanel").activeInHierarchy);
        Assert.False(Player.find("logPanel").activeInHierarchy);
    }

    [Fact]
    public void EachMenuPageShowsAloneWithItsButtonHighlighted() {
        launch();
        run("send MenuBar didSelectMenuTitle", "wait 1");
        foreach (string p in pages) {
            string name = char.ToUpper(p[0]) + p.Substring(1);
            run("send menuPanel didSelect" + name);
            foreach (string q in pages) {
                Assert.Equal(p == q, Player.find(q + "Panel").activeInHierarchy);
                Transform indicator = Player.find(q + "Button").transform.FindChild("selIndicator");
                // The community button has no selIndicator child, so for it only the missing child
                // is checked.
                Assert.True(indicator == null ? q == "community" : indicator.gameObject.activeSelf == (p == q));
            }
            if (p == "music") Assert.Equal("Language", text("languageText"));
            if (p == "info") Assert.Equal("v: 1.0.0", text("versionInfo"));
            // Advances simulated time before the next page is chosen.
            run("wait 0.1");
        }
        Assert.Equal("My Daily Workout", text("workoutLabel"));
    }

    [Fact]
    public void CoursesCyclePosesSwitchModesAndDifficultyAndShowThePoseDetail() {
        launch();
        page("Courses");
        run("send coursesPanel didSelectPoseRight");
        Assert.Equal("2. Leg lift", text("exerciseName"));
        // Two steps left from pose 2 pass pose 1 and wrap around to pose 7.
        run("send coursesPanel didSelectPoseLeft", "send coursesPanel didSelectPoseLeft");
        Assert.Equal("7. Floor twist", text("exerciseName"));
        // The mode applies to the pose shown, index 6, and is saved as 0 in exerciseModes.
        run("send coursesPanel didSelectBeginnerPoseMode");
        Assert.Equal("beg_floor_twist", session.exercises[6].name);
        Assert.Equal(0, UserOptionsManager.sharedManager.exerciseModes[6]);
        // Hard difficulty changes every pose's ratios but keeps the beginner form chosen for pose
        // 7.
        run("send coursesPanel didSelectHardMode");
        Assert.Equal("4,2,4,2", ratios(session.exercises[0]));
        Assert.Equal("beg_floor_twist", session.exercises[6].name);
        run("send coursesPanel didSelectNormalPoseMode", "send coursesPanel didSelectEasyMode");
        Assert.Equal("floor_twist", session.exercises[6].name);
        Assert.Equal("3,3", ratios(session.exercises[0]));
        run("send coursesPanel didSelectPose", "wait 1");
        Assert.True(Player.find("ExerciseDetail").activeInHierarchy);
        Assert.Equal("Floor twist", text("titleLabel"));
        Assert.Equal("Easy", text("easyLabel"));
        Assert.Equal("Normal", text("normalLabel"));
        UIScrollList lines = Player.find("ExerciseDetail").transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        string[] items = Enumerable.Range(0, lines.Count).Select(i => lines.GetItem(i).Text).ToArray();
        // The detail text is wrapped into more than two items of at most 30 characters each, and
        // joining them with spaces gives the language's text back.
        Assert.True(items.Length > 2 && items.All(l => l.Length <= 30));
        Assert.Equal(string.Concat(app.activeLanguage.floorTwistDetail), string.Join(" ", items));
        // The detail opens on the exhale clip of the normal form.
        Assert.Equal("floor_twist_exhale", clip);
        Assert.Equal("Exhale", text("detailPhaseLabel"));
        run("send coursesPanel easyWasHitDetail");
        Assert.Equal("beg_floor_twist_exhale", clip);
        run("send coursesPanel normalWasHitDetail");
        Assert.Equal("floor_twist_exhale", clip);
        // After closing, the panel's scale is back to 1 and the model is idle again.
        run("send coursesPanel closePoseWasHit", "wait 0.5");
        Assert.False(Player.find("ExerciseDetail").activeInHierarchy);
        Assert.Equal(1f, Player.find("ExerciseDetail").transform.localScale.x);
        Assert.Equal("idle", clip);
    }

    [Fact]
    public void CommunityShowsItsLabel() {
        launch();
        page("Community");
        Assert.Equal("community", text("communityLabel"));
    }
}
