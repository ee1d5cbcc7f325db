// Stand-in for Unity's player: plays level 0 (Bootstrap), builds each level with Scenes, runs the
// frames, and takes the user's taps as typed commands, one a line, until end of input or Application.Quit:
//   send OBJECT METHOD [VALUE] | set OBJECT VALUE | tap LIST INDEX | key NAME | orient NAME | wait SECONDS | show OBJECT
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Player {
    public static void Main(string[] args) {
        for (int i = 0; i + 1 < args.Length; i++) {
            if (args[i] == "--screen") {
                string[] size = args[i + 1].Split('x');
                // Unity's Screen.width and Screen.height are read-only and come from the display.
                // Here only the --screen argument sets them; for example, --screen 640x960 gives
                // 640 by 960.
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
        }
        start();
        string line;
        while (!Runtime.quit && (line = Console.ReadLine()) != null) {
            if (Console.IsInputRedirected && line.Trim().Length > 0) {
                Console.WriteLine("> " + line);
            }
            try {
                execute(line);
            } catch (Exception e) {
                Console.WriteLine("error: " + e);
            }
        }
    }

    // plays level 0 until it hands over to the main scene, then lets that scene start
    public static void start() {
        Runtime.levelLoader = delegate(int level) {
            Console.WriteLine("level " + level + " at " + Runtime.time.ToString("0.00") + " s");
            Scenes.build(level);
        };
        Runtime.loadLevel(0);
        while (Runtime.loadedLevel == 0 && !Runtime.quit) {
            Runtime.frame();
        }
        Runtime.run(0.1f);
    }

    public static void execute(string line) {
        string[] w = line.Trim().Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) {
            return;
        }
        switch (w[0]) {
            case "send":
                if (!find(w[1]).activeInHierarchy) {
                    Console.WriteLine(w[1] + " is hidden: the tap does nothing");
                }
                find(w[1]).SendMessage(w[2], w.Length > 3 ? parse(w[3]) : null);
                break;
            case "set":
                UISlider slider = find(w[1]).GetComponent<UISlider>();
                if (slider != null) {
                    slider.Value = float.Parse(w[2], CultureInfo.InvariantCulture);
                } else {
                    find(w[1]).GetComponent<UIStateToggleBtn>().SetToggleState(w[2]);
                }
                break;
            case "tap":
                find(w[1]).GetComponent<UIScrollList>().GetItem(int.Parse(w[2])).Press();
                break;
            case "key":
                // Unity's Input has no pressKey. Here a key press reaches the scripts only through
                // the key command, and the name must be a KeyCode member or Enum.Parse throws.
                Input.pressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                break;
            case "orient":
                // Input.deviceOrientation is read-only in Unity and follows the device. Here only
                // the orient command changes it.
                Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), w[1]);
                break;
            case "wait":
                Runtime.run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Console.Write(show(find(w[1]), ""));
                return;
            default:
                throw new ArgumentException("unknown command: " + w[0]);
        }
        // Unlike Unity's player, where frames run on their own, time passes only through these
        // Runtime calls. Runtime.frame runs after each command that neither returns early nor
        // throws, and Runtime.run runs for wait.
        Runtime.frame();
        if (w[0] == "orient") {
            Console.WriteLine("screen orientation " + Screen.orientation);
        }
    }

    static object parse(string value) {
        int i;
        float f;
        bool b;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) {
            return i;
        }
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
            return f;
        }
        if (bool.TryParse(value, out b)) {
            return b;
        }
        return value;
    }

    // the active object of that name, else an inactive one
    public static GameObject find(string name) {
        GameObject found = GameObject.Find(name);
        foreach (GameObject root in Runtime.roots()) {
            foreach (GameObject g in root.selfAndDescendants()) {
                if (found == null && g.name == name) {
                    found = g;
                }
            }
        }
        if (found == null) {
            throw new ArgumentException("no object named " + name);
        }
        return found;
    }

    // the object and its children as the screen would show them; a hidden object's children are not listed
    public static string show(GameObject go, string indent) {
        StringBuilder sb = new StringBuilder(indent + go.name + (go.activeInHierarchy ? "" : " (hidden)"));
        foreach (Component c in go.GetComponents<Component>()) {
            string d = describe(c);
            if (d != null) {
                sb.Append(" | " + d);
            }
        }
        sb.Append("\n");
        for (int i = 0; go.activeInHierarchy && i < go.transform.childCount; i++) {
            sb.Append(show(go.transform.GetChild(i).gameObject, indent + "  "));
        }
        return sb.ToString();
    }

    static string describe(Component c) {
        if (c is SpriteText) return "text \"" + ((SpriteText)c).Text + "\"";
        if (c is UIListButton) return "item \"" + ((UIListButton)c).Text + "\"";
        if (c is UIScrollList) return "list of " + ((UIScrollList)c).Count + ", scrolled " + ((UIScrollList)c).ScrollPosition.ToString("0.00");
        if (c is UISlider) return "slider " + ((UISlider)c).Value.ToString("0.00");
        if (c is UIStateToggleBtn) return "toggle " + ((UIStateToggleBtn)c).StateName;
        if (c is UIButton) return ((UIButton)c).controlIsEnabled ? null : "button disabled";
        if (c is PackedSprite) {
            PackedSprite s = (PackedSprite)c;
            return "sprite " + (s.playingAnim ?? "-") + (s.reversed ? " reversed" : "") + (s.paused ? " paused" : "") + " frame " + s.frame
                + " at " + s.framerate.ToString("0.0") + " fps, size " + s.width + "x" + s.height;
        }
        if (c is SuperSprite) return "sprite " + (((SuperSprite)c).playingAnim ?? "-") + (((SuperSprite)c).paused ? " paused" : "");
        if (c is Animation) return "animation " + (((Animation)c).playingClip ?? "stopped");
        if (c is Camera) return "camera " + (((Camera)c).enabled ? "on" : "off") + " at " + c.transform.position + ", mask " + ((Camera)c).cullingMask;
        if (c is Renderer) {
            Renderer r = (Renderer)c;
            Texture t = r.material.mainTexture;
            return (r.enabled ? "" : "not drawn, ") + "alpha " + r.material.color.a.ToString("0.00")
                + (r.material.name.Length > 0 ? ", material " + r.material.name : "")
                + (t != null ? ", texture " + t.width + "x" + t.height : "");
        }
        if (c is Transform && c.transform.localScale.x != 1f) return "scale " + c.transform.localScale;
        return null;
    }
}
