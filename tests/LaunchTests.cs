/*
 * Drives the first level and the main scene's start. The first test serves a PNG header, loads
 * level 0 through Scenes.build and steps frames until the remote message shows the image. It then
 * follows the splash timing, the tap that opens a link, and the load of level 1 with today's date
 * saved. On a portrait screen it checks that the other splash shows and level 2 loads instead. The
 * other tests check that the warning popup shows only on the first launch, that saved options come
 * back on a relaunch, and how Escape and device turns are handled.
 */
using System;
using UnityEngine;
using Xunit;

public class LaunchTests : AppTest {
    [Fact]
    public void LaunchShowsTheRemoteImageThenLoadsTheLevelForTheAspect() {
        // Only a PNG signature and header; the WWW stub reads the image size from it, and the size
        // is expected below as 320 by 240.
        byte[] png = Convert.FromHexString("89504E470D0A1A0A0000000D4948445200000140000000F0080200000000000000");
        serve(200, null, png);
        PlayerPrefs.SetString("last_run_date_universal_yoga", "13.12.2026 10:00:00");    // saved under another culture
        Runtime.reset();
        // launch is not used here, so the level loader is set by hand before level 0 is loaded.
        Runtime.levelLoader = Scenes.build;
        Runtime.loadLevel(0);
        GameObject message = Player.find("remoteMessage");
        Runtime.frame();
        // Allows up to 200 frames for the download thread to answer, stopping as soon as the
        // message appears.
        for (int i = 0; i < 200 && !message.activeSelf; i++) Runtime.frame();
        Texture t = message.GetComponent<Renderer>().material.mainTexture;
        Assert.True(message.activeSelf);
        Assert.Equal(320, t.width);
        Assert.Equal(240, t.height);
        Assert.False(Player.find("otherRatioSplash").activeSelf);
        // At 4.3 seconds the message is still up; the tap comes only after 0.3 seconds more.
        run("wait 4.3");
        Assert.True(message.activeSelf);
        run("wait 0.3", "send Bootstrap didSelectSplash");
        Assert.False(message.activeSelf);
        Assert.Contains("OpenURL: http://budurl.me/mlsg", output.ToString());
        run("wait 1.1");
        Assert.Equal(1, Runtime.loadedLevel);
        // The date saved under another culture must now be replaced by one that DateTime.Parse
        // reads as today's UTC date.
        Assert.Equal(DateTime.UtcNow.Date, DateTime.Parse(PlayerPrefs.GetString("last_run_date_universal_yoga")).Date);
        Runtime.reset();
        Screen.width = 720;
        Screen.height = 1280;
        // A 720 by 1280 screen has another aspect, so the other splash shows at once and level 2
        // loads within 600 frames.
        Runtime.loadLevel(0);
        Assert.True(Player.find("otherRatioSplash").activeSelf);
        for (int i = 0; i < 600 && Runtime.loadedLevel == 0; i++) Runtime.frame();
        Assert.Equal(2, Runtime.loadedLevel);
    }

    [Fact]
    public void MainStartReadsTheSavedOptionsAndShowsTheWarningOnTheFirstRunOnly() {
        launch();
        Assert.True(Player.find("warningPopup").activeSelf);
        Assert.Contains("/application-start", output.ToString());
        Assert.Equal(7, session.exercises.Count);
        Assert.NotNull(GameObject.Find("beach(Clone)"));
        // The guid is kept here to check that it survives the relaunch.
        string guid = app.guid;
        run("send Application didCloseWarningPopupMessage");
        Assert.Null(GameObject.Find("warningPopup"));
        // These options are changed before the relaunch, and the asserts after it check that they
        // took effect.
        UserOptionsManager.sharedManager.language = "francais";
        UserOptionsManager.sharedManager.scene = 1;
        UserOptionsManager.sharedManager.breathingDifficulty = 2;
        // Mode 0 turns the first pose into its beginner form, seen below as beg_squat; breathing
        // difficulty 2 gives it the ratios 4,2,4,2.
        UserOptionsManager.sharedManager.exerciseModes = new int[] { 0, 1, 1, 1, 1, 1, 1 };
        launch();
        Assert.False(Player.find("warningPopup").activeSelf);
        Assert.Equal(guid, app.guid);
        Assert.Equal("francais", app.activeLanguage.languageName);
        Assert.Same(app.skins[0], app.activeSkin);
        Assert.NotNull(GameObject.Find("dojo(Clone)"));
        Assert.Null(GameObject.Find("beach(Clone)"));
        Assert.Equal("beg_squat", session.exercises[0].name);
        Assert.Equal("4,2,4,2", ratios(session.exercises[0]));
    }

    [Fact]
    public void EscapeQuitsAndTheScreenTurnsWithTheDevice() {
        launch();
        run("orient LandscapeRight", "wait 0.1");
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        run("orient LandscapeLeft", "wait 0.1");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        run("key Escape");
        Assert.True(Runtime.quit);
        Assert.Contains("Application.Quit", output.ToString());
    }
}
