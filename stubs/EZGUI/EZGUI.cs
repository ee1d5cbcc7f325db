// Stand-in for the EZ GUI kit: its controls keep the state the app sets and reads (texts, slider
// values, toggle states, list items, panel visibility, sprite animation). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject { }
public interface IUIListObject : IUIObject { }
public delegate void EZValueChangedDelegate(IUIObject obj);

[RequireComponent(typeof(Renderer))]
public class SpriteText : MonoBehaviour {
    public string Text = string.Empty;
}

public class UIPanelManager {
    public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }
}

public class UIPanel : MonoBehaviour, IUIObject {
    /// <summary>
    /// The transition finishes inside the call, with no frames passing. Bring-in modes reset the
    /// scale to 1 and activate the panel, and dismiss modes deactivate it. EZ GUI instead plays the
    /// transition over time.
    /// </summary>
    public void StartTransition(UIPanelManager.SHOW_MODE mode) {
        bool bring = mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack;
        if (bring) {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        gameObject.SetActive(bring);
    }
}

[RequireComponent(typeof(Renderer))]
public class UIButton : MonoBehaviour, IUIObject {
    public bool controlIsEnabled = true;
}

[RequireComponent(typeof(Renderer))]
public class UIStateToggleBtn : MonoBehaviour, IUIObject {
    string state_ = "Unchecked";

    public string StateName { get { return state_; } }
    public void SetToggleState(string stateName) { state_ = stateName; }
}

public class UISlider : MonoBehaviour, IUIObject {
    float value_;

    public float Value {
        get { return value_; }
        set { value_ = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UIListButton : UIButton, IUIListObject {
    public object Data;
    public string Text = string.Empty;
    EZValueChangedDelegate changed_;

    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changed_ += del; }

    // a press on the item
    public void Press() {
        if (changed_ != null) {
            changed_(this);
        }
    }
}

public class UIListItem : UIListButton { }

public class UIScrollList : MonoBehaviour {
    public float ScrollPosition;
    List<UIListButton> items_ = new List<UIListButton>();

    public int Count { get { return items_.Count; } }
    public UIListButton GetItem(int index) { return items_[index]; }

    public IUIListObject CreateItem(GameObject prefab, string text) {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = transform;
        UIListButton item = go.GetComponent<UIListButton>();
        item.Text = text;
        items_.Add(item);
        return item;
    }

    public void ClearList(bool destroy) {
        foreach (UIListButton item in items_) {
            if (destroy) {
                Object.Destroy(item.gameObject);
            }
        }
        items_.Clear();
        ScrollPosition = 0f;
    }

    public void RepositionItems() {
        for (int i = 0; i < items_.Count; i++) {
            items_[i].transform.position = transform.position + new Vector3(0f, -0.1f * i, 0f);
        }
    }
}

public struct SPRITE_FRAME { }

public class TextureAnim {
    public string name;
    public SPRITE_FRAME[] spriteFrames;
}

[RequireComponent(typeof(Renderer))]
public class PackedSprite : MonoBehaviour {
    public TextureAnim[] textureAnimations = new TextureAnim[0];
    public string playingAnim;
    public bool reversed;
    public bool paused;
    public int frame;
    public float framerate = 30f;
    public float width = 1f;
    public float height = 1f;

    public void SetCurFrame(int index) { frame = index; }
    /// <summary>
    /// Playing only records the animation name and clears the flags. Unlike EZ GUI, frame never
    /// advances at framerate; it changes only through SetCurFrame or PlayAnim(int, int).
    /// </summary>
    public void PlayAnim(string anim) { playingAnim = anim; reversed = false; paused = false; }
    public void PlayAnim(int anim, int frameIndex) {
        playingAnim = textureAnimations[anim].name;
        frame = frameIndex;
        reversed = false;
        paused = false;
    }
    public void PlayAnimInReverse(string anim) { playingAnim = anim; reversed = true; paused = false; }
    public void PauseAnim() { paused = true; }
    public void StopAnim() { playingAnim = null; paused = false; }
    public void SetFramerate(float fps) { framerate = fps; }
    public void SetSize(float w, float h) { width = w; height = h; }
}

[RequireComponent(typeof(Renderer))]
public class SuperSprite : MonoBehaviour {
    public string playingAnim;
    public bool paused;

    public void PlayAnim(string anim) { playingAnim = anim; paused = false; }
    public void PauseAnim() { paused = true; }
}
