// Stand-in for iTween: Hash and the tweens src/ calls. A tween is a component on its object that
// moves the value over the frame loop, then sends oncomplete (onstart as it begins) to its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { linear, easeInOutSine }

    string type_;
    Hashtable args_;
    Vector3 from_, to_;
    float time_, elapsed_;
    bool began_, paused_;

    public static Hashtable Hash(params object[] args) {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { launch(target, "move", args); }
    public static void MoveBy(GameObject target, Hashtable args) { launch(target, "moveby", args); }
    public static void RotateTo(GameObject target, Hashtable args) { launch(target, "rotate", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { launch(target, "scale", args); }
    public static void FadeTo(GameObject target, Hashtable args) { launch(target, "fade", args); }
    public static void FadeTo(GameObject target, float alpha, float time) { launch(target, "fade", Hash("alpha", alpha, "time", time)); }

    public static void ScaleFrom(GameObject target, Hashtable args) {
        Vector3 scale = target.transform.localScale;
        target.transform.localScale = (Vector3)arg(args, "scale");
        launch(target, "scale", args).to_ = scale;
    }

    public static void Stop(GameObject target) {
        foreach (iTween t in tweens(target)) {
            Destroy(t);
        }
    }

    public static void Pause(GameObject target) {
        foreach (iTween t in tweens(target)) {
            t.paused_ = true;
        }
    }

    public static void Resume(GameObject target) {
        foreach (iTween t in tweens(target)) {
            t.paused_ = false;
        }
    }

    static iTween[] tweens(GameObject target) {
        return target.GetComponents<iTween>();
    }

    static object arg(Hashtable args, string key) {
        foreach (DictionaryEntry e in args) {
            if (string.Equals((string)e.Key, key, StringComparison.OrdinalIgnoreCase)) {
                return e.Value;
            }
        }
        return null;
    }

    static float number(Hashtable args, string key) {
        object v = arg(args, key);
        return v == null ? 0f : Convert.ToSingle(v);
    }

    static iTween launch(GameObject target, string type, Hashtable args) {
        foreach (iTween t in tweens(target)) {
            if (t.type_ == type) {
                Destroy(t);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.type_ = type;
        tween.args_ = args;
        // A missing time gives 0, so the tween jumps to its end on its first Update; real iTween
        // defaults to one second.
        tween.time_ = number(args, "time");
        Vector3 current = tween.value();
        tween.from_ = current;
        if (type == "moveby") {
            tween.to_ = current + new Vector3(number(args, "x"), number(args, "y"), number(args, "z"));
        } else if (type == "fade") {
            tween.to_ = new Vector3(number(args, "alpha"), 0f, 0f);
        } else {
            object v = arg(args, type == "move" ? "position" : type == "rotate" ? "rotation" : "scale");
            tween.to_ = v == null ? current : (Vector3)v;
        }
        return tween;
    }

    Vector3 value() {
        if (type_ == "rotate") {
            return transform.rotation.eulerAngles;
        }
        if (type_ == "scale") {
            return transform.localScale;
        }
        if (type_ == "fade") {
            return new Vector3(renderer != null ? renderer.material.color.a : 1f, 0f, 0f);
        }
        return transform.position;
    }

    void apply(Vector3 v) {
        if (type_ == "rotate") {
            transform.rotation = new Quaternion { eulerAngles = v };
        } else if (type_ == "scale") {
            transform.localScale = v;
        } else if (type_ == "fade") {
            foreach (GameObject g in gameObject.selfAndDescendants()) {
                if (g.renderer != null) {
                    g.renderer.material.color = new Color(g.renderer.material.color.r, g.renderer.material.color.g, g.renderer.material.color.b, v.x);
                }
            }
        } else {
            transform.position = v;
        }
    }

    void callback(string name) {
        object method = arg(args_, name);
        if (method != null) {
            GameObject target = (GameObject)arg(args_, name + "target") ?? gameObject;
            target.SendMessage((string)method, arg(args_, name + "params"), SendMessageOptions.DontRequireReceiver);
        }
    }

    void Update() {
        if (paused_) {
            return;
        }
        if (!began_) {
            began_ = true;
            callback("onstart");
        }
        elapsed_ += Time.deltaTime;
        float t = time_ <= 0f ? 1f : Math.Min(1f, elapsed_ / time_);
        object ease = arg(args_, "easetype");
        // A missing easetype gives a linear tween here, and so does an ease type given by its name
        // as a string; real iTween defaults to easeOutExpo and accepts either the enum value or
        // its name.
        float eased = (ease != null && ease.Equals(EaseType.easeInOutSine)) ? (float)(-0.5 * (Math.Cos(Math.PI * t) - 1)) : t;
        apply(from_ + (to_ - from_) * eased);
        if (t >= 1f) {
            Destroy(this);
            callback("oncomplete");
        }
    }
}
