/*
 * Walks the Info and Log pages through Player commands. The first test reads each info page's
 * scrolling text and scrolls it. It checks the blog page's failure message while the proxy leads
 * nowhere, and checks both outgoing links. It then switches the language from the Music page,
 * serves a feed, relaunches, and checks the blog list and an item tap. The second test seeds the
 * log prefs with counts for today and a month back. It checks the calendar's month label and count
 * cells while moving between months, then resets the log.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class InfoLogTests : AppTest {
    /// <summary>
    /// Each info page holds its own TextScroller child, so scrollers are told apart by their parent
    /// page.
    /// </summary>
    static UIScrollList scroller(string pageName) => Player.find(pageName).transform.FindChild("TextScroller").GetComponent<UIScrollList>();

    [Fact]
    public void InfoPagesShowTheLanguagesTextAndTheBlogFeed() {
        launch();
        page("Info");
        run("send infoPanel didSelectPoses");
        Assert.True(Player.find("posesPage").activeInHierarchy);
        Assert.StartsWith("Pranayama is the control", scroller("posesPage").GetItem(0).Text);
        Assert.True(scroller("posesPage").Count > 2);
        run("send infoPanel didSelectScrollDown", "send infoPanel didSelectScrollDown", "send infoPanel didSelectScrollUp");
        // Two steps down and one up must leave the list at 0.07, compared to three decimals.
        Assert.Equal(0.07f, scroller("posesPage").ScrollPosition, 3);
        // Choosing Custom leaves the poses page shown.
        run("send infoPanel didSelectCustom");
        Assert.True(Player.find("posesPage").activeInHierarchy);
        run("send infoPanel didSelectBreathing");
        Assert.StartsWith("Breathe through the nose", scroller("breathingPage").GetItem(0).Text);
        run("send infoPanel didSelectMusic");
        Assert.StartsWith("Music and chimes", scroller("musicPage").GetItem(0).Text);
        run("send infoPanel didSelectBlog", "wait 1");
        // No feed can load at this point, because the port set in the constructor has no listener.
        Assert.Equal("The blog could not be loaded.", scroller("blogPage").GetItem(0).Text);
        run("send infoPanel sendEmailWasPressed", "send infoPanel demoButtonWasSelected");
        Assert.Contains("OpenURL: mailto:info@seltadex.com", output.ToString());
        Assert.Contains("OpenURL: http://Ez.com/asp8", output.ToString());
        // The item count is taken in the first language so the translated page can be checked to
        // keep the same number of items.
        int lines = scroller("posesPage").Count;
        page("Music");
        run("send musicPanel languageDidSelectRightButton");
        page("Info");
        // Simulated time passes before the poses page is chosen again.
        run("wait 0.2", "send infoPanel didSelectPoses");
        Assert.StartsWith("Pranayama ist", scroller("posesPage").GetItem(0).Text);
        Assert.Equal(lines, scroller("posesPage").Count);
        // serve only affects downloads started after it, so the app is launched again to fetch the
        // blog through this listener.
        serve(200, "<rss><channel><title>Blog</title><item><title>Breathing for beginners</title><link>http://blog.example/1</link></item>"
            + "<item><title>A very long title about the seven poses of the morning flow</title><link>http://blog.example/2</link></item></channel></rss>");
        launch();
        page("Info");
        run("send infoPanel didSelectBlog", "wait 1");
        UIScrollList blog = scroller("blogPage");
        Assert.Equal(2, blog.Count);
        Assert.Equal("Breathing for beginners", blog.GetItem(0).Text);
        // The long second title is shortened to end in "...", while the short first title is kept
        // whole.
        Assert.Equal("A very long title about the seven poses of...", blog.GetItem(1).Text);
        // After the items are listed, the loading sprite is expected to have a width of 0.
        Assert.Equal(0f, get<PackedSprite>("loadingSprite").width);
        // Tapping item 1 opens the second item's link.
        run("tap TextScroller 1");
        Assert.Contains("OpenURL: http://blog.example/2", output.ToString());
    }

    [Fact]
    public void TheLogCalendarShowsEachDaysCountMovesByMonthAndResets() {
        DateTime today = DateTime.Today, before = today.AddMonths(-1), jan11 = new DateTime(today.Year, 1, 11);
        // The log is a JSON object that maps a day key to a workout count, using the key format
        // that the helpers read back.
        PlayerPrefs.SetString("log", "{\"" + key(today) + "\": 3, \"" + key(before) + "\": 1}");
        launch();
        page("Log");
        Assert.Equal(today.ToString("MMMM yyyy", CultureInfo.InvariantCulture), text("monthLabel"));
        Assert.Equal(today.Day.ToString(), day("DayNumbers", today).Text);
        Assert.Equal("3", day("DayCounts", today).Text);
        run("send logPanel didSelectMonthLeft");
        Assert.Equal(before.ToString("MMMM yyyy", CultureInfo.InvariantCulture), text("monthLabel"));
        Assert.Equal("1", day("DayCounts", before).Text);
        run("send logPanel didSelectMonthRight");
        Assert.Equal("3", day("DayCounts", today).Text);
        run("send logPanel didSelectReset");
        // Reset empties the stored log as well as the shown cell.
        Assert.Equal(0, WorkoutLog.getCurrentCount(key(today), WorkoutLog.getLogData()));
        Assert.Equal("", day("DayCounts", today).Text);
        // This is written after the reset without a relaunch, so the calendar must read the stored
        // log again when the month changes in order to show it.
        PlayerPrefs.SetString("log", "{\"" + key(jan11) + "\": 2}");
        // Pressing left Month - 1 times reaches January of this year; in April that is three
        // presses.
        for (int i = 1; i < today.Month; i++) run("send logPanel didSelectMonthLeft");
        Assert.Equal("2", day("DayCounts", jan11).Text);
        // Ten presses to the right from January reach November.
        for (int i = 1; i < 11; i++) run("send logPanel didSelectMonthRight");
        Assert.Equal("", day("DayCounts", new DateTime(today.Year, 11, 1)).Text);    // its digits join as the 11th of January's
    }
}
