using UnityEngine;
using Xunit;

public class LaunchTests : AppTest {
    [Fact]
    public void MainStartShowsTheWarningOnTheFirstRunOnly() {
        launch();
        Assert.Equal(1, Runtime.loadedLevel);
        Assert.True(Player.find("warningPopup").activeSelf);
        Assert.Contains("/application-start", output.ToString());
        launch();
        Assert.False(Player.find("warningPopup").activeSelf);
    }
}
