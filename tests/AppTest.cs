/*
 * Base class for the app's tests. Each instance points the app's prefs at its own temporary file,
 * routes HTTP through a loopback port where nothing listens, and captures console output in
 * output. Tests call launch to start the main scene, run to feed commands to Player, and look up
 * components by object name. serve swaps in a loopback listener that acts as the proxy and returns
 * one fixed reply. Dispose puts the console back, resets Runtime, stops any listener and deletes
 * the prefs file. Parallel runs are off because environment variables, Console.Out and Runtime are
 * process-wide.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the app as the player does: its own PlayerPrefs file, level 0, then the main scene.
public abstract class AppTest : IDisposable {
    /// <summary>
    /// A new GUID in the name gives every test its own file, so saved options never carry over from
    /// one test to another.
    /// </summary>
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "yoga-" + Guid.NewGuid() + ".json");
    readonly TextWriter console_ = Console.Out;
    protected readonly StringWriter output = new StringWriter();
    TcpListener server_;

    protected AppTest() {
        Environment.SetEnvironmentVariable("UNIVERSAL_YOGA_PREFS", prefs);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");    // nothing listens: no network
        Console.SetOut(output);
        // This field is static, so it is put back here in case an earlier test turned the device.
        Input.deviceOrientation = DeviceOrientation.Unknown;
    }

    // a launch of the app, as a fresh start reads the saved options
    protected void launch(int width = 1024, int height = 768) {
        // Calling launch a second time in one test restarts with the same prefs file, which is how
        // tests check that options are read back.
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

    // opens the menu (first time) and shows a page of it
    protected void page(string name) {
        // The menu is opened only while its panel is inactive, because sending didSelectMenuTitle
        // again closes it, as MenuTests shows; the waits advance simulated time.
        if (!Player.find("menuPanel").activeSelf) {
            run("send MenuBar didSelectMenuTitle", "wait 1");
        }
        run("send menuPanel didSelect" + name, "wait 0.1");
    }

    protected static T get<T>(string name) where T : Component {
        return Player.find(name).GetComponent<T>();
    }

    protected static string text(string name) => get<SpriteText>(name).Text;

    protected static ApplicationController app => get<ApplicationController>("Application");

    protected static WorkoutSession session => app.activeWorkout.session;

    protected static string ratios(WorkoutExercise ex) => string.Join(",", ex.steps.ConvertAll(s => s.ratio));

    // the calendar cell (DayNumbers or DayCounts) at an index, or of a day of the month shown
    protected static SpriteText cell(string row, int i) => Player.find(row).transform.FindChild((i / 7).ToString() + (i % 7)).GetComponent<SpriteText>();

    /// <summary>
    /// The day is padded to two digits but the month and year are not, so 5 March 2025 gives
    /// "0532025".
    /// </summary>
    protected static string key(DateTime d) => d.Day.ToString("00") + d.Month + d.Year;

    /// <summary>
    /// The month's first day sits at its weekday index, with Sunday as 0. In a month starting on a
    /// Wednesday, the 10th is index 3 + 9 = 12, which is child "15".
    /// </summary>
    protected static SpriteText day(string row, DateTime d) => cell(row, (int)new DateTime(d.Year, d.Month, 1).DayOfWeek + d.Day - 1);

    // answers every request through http_proxy with this response
    protected void serve(int status, string body, byte[] bytes = null) {
        bytes = bytes ?? Encoding.UTF8.GetBytes(body);
        // Stopping the old listener makes its waiting AcceptTcpClient throw, and the empty catch
        // turns that into the end of the old thread.
        if (server_ != null) server_.Stop();
        // Port 0 lets the system pick a free port, which is read back below for http_proxy.
        TcpListener l = server_ = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        new Thread(() => {
            try {
                while (true) {
                    using (TcpClient c = l.AcceptTcpClient()) {
                        NetworkStream s = c.GetStream();
                        byte[] buf = new byte[8192];
                        // Reads only until the blank line that ends the request headers. A closed
                        // connection, where Read gives 0, also stops the loop, and the reply is
                        // written either way.
                        for (string req = ""; !req.Contains("\r\n\r\n"); ) {
                            int n = s.Read(buf, 0, buf.Length);
                            if (n <= 0) break;
                            req += Encoding.ASCII.GetString(buf, 0, n);
                        }
                        // One reply per connection: the status code with a placeholder reason, the
                        // body's length, and Connection: close.
                        s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
                        s.Write(bytes);
                    }
                }
            } catch (Exception) {
            }
        }) { IsBackground = true }.Start();
        // Set after the listener starts. The WWW stub reads http_proxy when each download is
        // created, so only requests made after this reach the new server.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port);
    }

    public void Dispose() {
        Console.SetOut(console_);
        Runtime.reset();
        if (server_ != null) server_.Stop();
        File.Delete(prefs);
    }
}
