using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the app as the player does: its own PlayerPrefs file, level 0, then the main scene.
public abstract class AppTest : IDisposable {
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "yoga-" + Guid.NewGuid() + ".json");
    readonly TextWriter console_ = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected AppTest() {
        Environment.SetEnvironmentVariable("UNIVERSAL_YOGA_PREFS", prefs);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");    // nothing listens: no network
        Console.SetOut(output);
        Input.deviceOrientation = DeviceOrientation.Unknown;
    }

    // a launch of the app, as a fresh start reads the saved options
    protected void launch(int width = 1024, int height = 768) {
        Runtime.reset();
        Screen.width = width;
        Screen.height = height;
        Player.start();
        WorkoutSessionLibrary.sharedManager.initCustomSessions();
    }

    protected void run(params string[] commands) {
        foreach (string c in commands) {
            Player.execute(c);
        }
    }

    protected static T get<T>(string name) where T : Component {
        return Player.find(name).GetComponent<T>();
    }

    protected static string text(string name) {
        return get<SpriteText>(name).Text;
    }

    public void Dispose() {
        Console.SetOut(console_);
        Runtime.reset();
        File.Delete(prefs);
    }
}
