// Stand-in for Unity's engine (UnityEngine): objects, components, transforms and the messages
// between them, run in-process by Runtime.cs. Only the members src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name = string.Empty;
        internal bool destroyed_;

        public static implicit operator bool(Object o) {
            return o != null && !o.destroyed_;
        }

        public static Object Instantiate(Object original) {
            GameObject go = original as GameObject;
            if (go == null) {
                // Only GameObjects can be copied in this stub. Unity's Instantiate also takes a
                // component, copying its whole object and returning the matching component of the
                // copy.
                throw new ArgumentException("Instantiate: only GameObjects are copied here");
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = go.cloneTree(map);
            foreach (object o in map.Values) {
                if (o is Component) {
                    remapFields((Component)o, map);
                }
            }
            copy.name = go.name + "(Clone)";
            Runtime.addRoot(copy);
            copy.awakeTree();
            return copy;
        }

        static void remapFields(Component c, Dictionary<object, object> map) {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(c);
                    if (v is Object && map.ContainsKey(v)) {
                        f.SetValue(c, map[v]);
                    }
                }
            }
        }

        internal Object shallowCopy() {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Destruction takes effect at once here, while Unity defers Destroy until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject) {
                GameObject go = (GameObject)obj;
                go.transform.parent = null;
                Runtime.removeRoot(go);
                go.markDestroyed();
            } else if (obj is Component) {
                Component c = (Component)obj;
                c.gameObject.components_.Remove(c);
                c.destroyed_ = true;
            } else if (obj != null) {
                obj.destroyed_ = true;
            }
        }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        internal List<Component> components_ = new List<Component>();
        internal bool activeSelf_ = true;
        Transform transform_;

        public GameObject(string n) {
            name = n;
            transform_ = new Transform();
            transform_.gameObject = this;
            components_.Add(transform_);
            Runtime.addRoot(this);
        }

        public Transform transform { get { return transform_; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy {
            get { return activeSelf_ && !destroyed_ && (transform_.parent == null || transform_.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } }

        public void SetActive(bool value) {
            // Activating runs, at most, Awake on components that have not yet woken. Unity also
            // sends OnEnable on activation and OnDisable on deactivation, and neither happens
            // here.
            activeSelf_ = value;
            if (value) {
                awakeTree();
            }
        }

        public void SetActiveRecursively(bool value) {
            foreach (GameObject g in selfAndDescendants()) {
                g.activeSelf_ = value;
            }
            if (value) {
                awakeTree();
            }
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components_) {
                if (c is T) {
                    return (T)c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component {
            List<T> list = new List<T>();
            foreach (Component c in components_) {
                if (c is T) {
                    list.Add((T)c);
                }
            }
            return list.ToArray();
        }

        public Component GetComponent(string type) {
            foreach (Component c in components_) {
                for (Type t = c.GetType(); t != null; t = t.BaseType) {
                    if (t.Name == type) {
                        return c;
                    }
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string type) {
            return AddComponent(Runtime.typeNamed(type));
        }

        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(r.type.Name) == null) {
                    AddComponent(r.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components_.Add(c);
            if (activeInHierarchy && !Runtime.loading) {
                c.awake();
            }
            return c;
        }

        public static GameObject Find(string name) {
            foreach (GameObject root in Runtime.roots()) {
                foreach (GameObject g in root.selfAndDescendants()) {
                    if (g.name == name && g.activeInHierarchy) {
                        return g;
                    }
                }
            }
            return null;
        }

        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value, SendMessageOptions options) {
            if (activeInHierarchy && !Runtime.deliver(this, method, value) && options == SendMessageOptions.RequireReceiver) {
                Debug.Log("SendMessage " + method + " has no receiver on " + name);
            }
        }

        public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options) {
            bool received = false;
            foreach (GameObject g in selfAndDescendants()) {
                if (g.activeInHierarchy) {
                    received |= Runtime.deliver(g, method, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) {
                Debug.Log("BroadcastMessage " + method + " has no receiver under " + name);
            }
        }

        // this object and every descendant, parents first, in a list that later changes don't disturb
        public List<GameObject> selfAndDescendants() {
            List<GameObject> list = new List<GameObject>();
            collect(list);
            return list;
        }

        void collect(List<GameObject> list) {
            list.Add(this);
            foreach (Transform t in transform_.children_.ToArray()) {
                t.gameObject.collect(list);
            }
        }

        internal void awakeTree() {
            if (Runtime.loading) {
                return;
            }
            foreach (GameObject g in selfAndDescendants()) {
                if (g.activeInHierarchy) {
                    foreach (Component c in g.components_.ToArray()) {
                        c.awake();
                    }
                }
            }
        }

        internal void markDestroyed() {
            foreach (GameObject g in selfAndDescendants()) {
                g.destroyed_ = true;
                foreach (Component c in g.components_) {
                    c.destroyed_ = true;
                }
            }
        }

        internal GameObject cloneTree(Dictionary<object, object> map) {
            GameObject go = new GameObject(name);
            Runtime.removeRoot(go);
            go.tag = tag;
            go.activeSelf_ = activeSelf_;
            map[this] = go;
            map[transform_] = go.transform_;
            go.transform_.position = transform_.position;
            go.transform_.rotation = transform_.rotation;
            go.transform_.localScale = transform_.localScale;
            foreach (Component c in components_) {
                if (c is Transform) {
                    continue;
                }
                Component copy = (Component)c.shallowCopy();
                copy.gameObject = go;
                copy.awoken_ = false;
                copy.started_ = false;
                copy.copied();
                map[c] = copy;
                go.components_.Add(copy);
            }
            foreach (Transform t in transform_.children_) {
                t.gameObject.cloneTree(map).transform_.parent = go.transform_;
            }
            return go;
        }
    }

    public class Component : Object {
        internal GameObject gameObject_;
        internal bool awoken_;
        internal bool started_;

        public GameObject gameObject {
            get { return gameObject_; }
            internal set { gameObject_ = value; name = value.name; }
        }
        public Transform transform { get { return gameObject_.transform; } }
        public Renderer renderer { get { return gameObject_.renderer; } }
        public Animation animation { get { return gameObject_.animation; } }

        public T GetComponent<T>() where T : Component { return gameObject_.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject_.GetComponent(type); }

        internal void awake() {
            if (!awoken_) {
                awoken_ = true;
                Runtime.invoke(this, "Awake", null);
            }
        }

        // what a copy made by Instantiate must not share with its original
        internal virtual void copied() { }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Runtime.startCoroutine(this, routine);
        }

        public void StopAllCoroutines() {
            Runtime.stopCoroutines(this);
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal long resumeFrame;
        internal double resumeTime;
        internal bool done;
    }

    public class Transform : Component {
        /// <summary>
        /// position is a single value with no link to the parent, so moving a parent here leaves
        /// its children where they are, whereas in Unity children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal List<Transform> children_ = new List<Transform>();
        Transform parent_;

        public Transform parent {
            get { return parent_; }
            set {
                if (parent_ != null) {
                    parent_.children_.Remove(this);
                } else {
                    Runtime.removeRoot(gameObject);
                }
                parent_ = value;
                if (parent_ != null) {
                    parent_.children_.Add(this);
                }
            }
        }

        public int childCount { get { return children_.Count; } }
        public Transform GetChild(int index) { return children_[index]; }

        public Transform FindChild(string n) {
            foreach (Transform t in children_) {
                if (t.gameObject.name == n) {
                    return t;
                }
            }
            return null;
        }

        public void Translate(float x, float y, float z, Space relativeTo) {
            // relativeTo is ignored, and the offset is always added along world axes; in Unity,
            // Space.Self moves along the object's rotated local axes.
            position = position + new Vector3(x, y, z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type type;
        public RequireComponent(Type t) { type = t; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
