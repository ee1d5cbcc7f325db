/*
 * Checks that music-panel settings and lungs opacity change what is shown and are written to
 * UserOptionsManager.sharedManager. It also checks that they read back the same after a second
 * launch(), and that a delay change keeps hard mode's exercise layout.
 */
using System;
using UnityEngine;
using Xunit;

public class SettingsTests : AppTest {
    static UserOptionsManager options => UserOptionsManager.sharedManager;

    [Fact]
    public void SettingsChangeLabelsAndSessionAndStayAfterARestart() {
        options.language = "espanol";    // saved, but not offered in free mode
        launch();
        page("Music");
        // The language press starts from the value set before launch, so the expected deutsch
        // label depends on it. The delay press gives 120 sec, which the first exercise holds as a
        // 125 post-exercise duration.
        run("send musicPanel musicDidSelectRightButton", "send musicPanel languageDidSelectRightButton", "send musicPanel sceneDidSelectRightButton",
            "send musicPanel delayDidSelectLeft", "set foregroundVol 0.3", "send musicPanel didChangeForegroundVolume",
            "send musicPanel bgVolumeDidSelectRightButton", "set chimeAtEnd Unchecked", "send musicPanel chimeAtEndDidChange", "wait 0.1");
        Action shown = () => {
            // Pairs of object name and expected text, read two at a time by the loop below.
            string[] labels = { "musicLabel", "nature", "languageValue", "deutsch", "languageText", "Sprache", "sceneLabel", "dojo", "delayLabel", "120 sec" };
            for (int i = 0; i < labels.Length; i += 2) Assert.Equal(labels[i + 1], text(labels[i]));
            Assert.NotNull(GameObject.Find("dojo(Clone)"));
            Assert.Null(GameObject.Find("beach(Clone)"));
            Assert.Equal(125f, session.exercises[0].postExerciseDuration);
        };
        // The same checks run now and again after relaunching, so a setting that is shown but not
        // saved fails the second call.
        shown();
        Assert.Equal(0.3f, options.foregroundVolume, 3);
        Assert.Equal(0.6f, options.backgroundVolume, 3);
        Assert.Equal(0, options.chimeAtEndOfWorkout);
        Assert.Equal(1, options.chimeBetweenExercise);
        launch();
        page("Music");
        shown();
        Assert.Equal(0.3f, get<UISlider>("foregroundVol").Value, 3);
        Assert.Equal(0.6f, get<UISlider>("backgroundVol").Value, 3);
        Assert.Equal("Unchecked", get<UIStateToggleBtn>("chimeAtEnd").StateName);
        Assert.Equal("Checked", get<UIStateToggleBtn>("chimeBetween").StateName);
    }

    [Fact]
    public void ADelayChangeKeepsTheChosenDifficulty() {
        launch();
        page("Courses");
        run("send coursesPanel didSelectHardMode");
        page("Music");
        run("send musicPanel delayDidSelectRight");
        Assert.Equal("1 sec", text("delayLabel"));
        // Hard mode gives every exercise an exhale-retain fourth step of ratio 2, and the delay
        // change must rebuild the session without losing it.
        Assert.All(session.exercises, ex => Assert.Equal(2, ex.steps[3].ratio));
        Assert.IsType<ExhaleRetainActivity>(session.exercises[0].steps[3]);
    }

    [Fact]
    public void LungsOpacityFollowsTheSliderAndIsSaved() {
        launch();
        run("set opacitySlider 0.4", "send AnatomicalIndicator didChangeOpacity", "wait 0.1");
        Transform lungs = Player.find("AnatomicalIndicator").transform;
        foreach (string part in new string[] { "inhale", "exhale", "idle" }) {
            // The last argument is xUnit's decimal precision, so alpha is compared to three
            // places.
            Assert.Equal(0.4f, lungs.FindChild(part).GetComponent<Renderer>().material.color.a, 3);
        }
        Assert.Equal(0.4f, options.anatomicalOpacity, 3);
        launch();
        run("wait 0.1");
        Assert.Equal(0.4f, get<UISlider>("opacitySlider").Value, 3);
        Assert.Equal(0.4f, Player.find("AnatomicalIndicator").transform.FindChild("idle").GetComponent<Renderer>().material.color.a, 3);
    }
}
