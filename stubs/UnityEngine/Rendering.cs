// Stand-in for Unity's engine (UnityEngine): renderers, materials, textures, cameras and animation
// state. Nothing is drawn; each keeps the state src/ sets and reads. Only the members src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Texture mainTexture;

        public Material() { }
        public Material(Material source) {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material();

        internal override void copied() {
            material = new Material(material);
        }
    }

    public class Texture : Object {
        public int width;
        public int height;
    }

    public class Texture2D : Texture {
        Color[] pixels_;

        public Texture2D(int w, int h) {
            width = w;
            height = h;
            pixels_ = new Color[w * h];
        }

        // a coordinate outside the texture repeats it, as Unity's default wrap mode does
        int index(int x, int y) {
            return ((y % height + height) % height) * width + (x % width + width) % width;
        }

        public void SetPixel(int x, int y, Color c) {
            pixels_[index(x, y)] = c;
        }

        public Color GetPixel(int x, int y) {
            return pixels_[index(x, y)];
        }

        public void SetPixels(Color[] colors) {
            Array.Copy(colors, pixels_, pixels_.Length);
        }

        public void Apply() { }
    }

    public class TextAsset : Object {
        public string text = string.Empty;
    }

    public class Camera : Behaviour {
        public int cullingMask = -1;

        public static Camera main {
            get {
                foreach (GameObject root in Runtime.roots()) {
                    foreach (GameObject g in root.selfAndDescendants()) {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled && g.tag == "MainCamera" && g.activeInHierarchy) {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }
    }

    public sealed class AnimationState {
        public string name;
        public float speed = 1f;
        public float time;
        public float length;
        public WrapMode wrapMode = WrapMode.Default;
    }

    public class Animation : Behaviour {
        Dictionary<string, AnimationState> states_ = new Dictionary<string, AnimationState>();
        string playing_;

        // the player gives the model its clips, as Unity's importer does
        public void AddClip(string clipName, float length) {
            AnimationState s = new AnimationState();
            s.name = clipName;
            s.length = length;
            states_[clipName] = s;
        }

        public AnimationState this[string clipName] {
            // An unknown clip name throws KeyNotFoundException here, whereas Unity's Animation
            // indexer returns null.
            get { return states_[clipName]; }
        }

        public bool Play(string clipName) {
            if (!states_.ContainsKey(clipName)) {
                return false;
            }
            // Play only records the clip name: time never advances and the clip never ends. In
            // Unity, a clip plays out over frames and, unless its wrap mode loops, stops at the
            // end.
            playing_ = clipName;
            return true;
        }

        public void Stop() {
            playing_ = null;
        }

        public bool isPlaying { get { return playing_ != null; } }
        public string playingClip { get { return playing_; } }
    }
}
