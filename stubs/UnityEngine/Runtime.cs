// Stand-in for Unity's player loop: the scene's root objects, messages, life cycle (Awake, Start,
// FixedUpdate, Update), coroutines, simulated time and level loading. The player (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
    public static class Runtime {
        static List<GameObject> roots_ = new List<GameObject>();
        static List<Coroutine> coroutines_ = new List<Coroutine>();
        static Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();
        static Dictionary<string, Type> types_ = new Dictionary<string, Type>();
        static int pendingLevel_ = -1;

        public static long frameCount;
        public static double time;
        public static bool quit;
        public static int loadedLevel = -1;
        // builds the objects of a level; set by the player
        public static Action<int> levelLoader;
        // while a level is being built, Awake waits until all its objects and fields are set
        public static bool loading;

        public static List<GameObject> roots() {
            return new List<GameObject>(roots_);
        }

        internal static void addRoot(GameObject go) {
            if (!roots_.Contains(go)) {
                roots_.Add(go);
            }
        }

        internal static void removeRoot(GameObject go) {
            roots_.Remove(go);
        }

        public static void reset() {
            foreach (GameObject go in roots()) {
                Object.Destroy(go);
            }
            coroutines_.Clear();
            pendingLevel_ = -1;
            loadedLevel = -1;
            quit = false;
            Input.keysDown_.Clear();
        }

        // a prefab is kept out of the scene: no life cycle, not found, only copied by Instantiate
        public static GameObject prefab(GameObject go) {
            removeRoot(go);
            return go;
        }

        public static void requestLevel(int level) {
            pendingLevel_ = level;
        }

        public static void loadLevel(int level) {
            reset();
            loadedLevel = level;
            loading = true;
            try {
                levelLoader(level);
            } finally {
                loading = false;
            }
            foreach (GameObject go in roots()) {
                go.awakeTree();
            }
        }

        internal static Type typeNamed(string name) {
            Type type;
            if (!types_.TryGetValue(name, out type)) {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
                    type = a.GetType(name);
                    if (type != null) {
                        break;
                    }
                }
                types_[name] = type;
            }
            return type;
        }

        static MethodInfo method(Type type, string name) {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!methods_.TryGetValue(key, out m)) {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1) {
                            m = candidate;
                            break;
                        }
                    }
                }
                methods_[key] = m;
            }
            return m;
        }

        // calls the method of that name on the component, as a coroutine when it returns IEnumerator
        internal static bool invoke(Component c, string name, object value) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) {
                return false;
            }
            MethodInfo m = method(c.GetType(), name);
            if (m == null) {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1) {
                Type pt = ps[0].ParameterType;
                args[0] = (value == null || pt.IsInstanceOfType(value) || !(value is IConvertible)) ? value : Convert.ChangeType(value, pt);
            }
            object result;
            try {
                result = m.Invoke(c, args);
            } catch (TargetInvocationException e) {
                throw e.InnerException;
            }
            if (result is IEnumerator) {
                mb.StartCoroutine((IEnumerator)result);
            }
            return true;
        }

        internal static bool deliver(GameObject go, string name, object value) {
            bool received = false;
            foreach (Component c in go.components_.ToArray()) {
                if (!c.destroyed_) {
                    received |= invoke(c, name, value);
                }
            }
            return received;
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            coroutines_.Add(co);
            step(co);
            return co;
        }

        internal static void stopCoroutines(MonoBehaviour owner) {
            foreach (Coroutine co in coroutines_) {
                if (co.owner == owner) {
                    co.done = true;
                }
            }
        }

        static void step(Coroutine co) {
            if (!co.routine.MoveNext()) {
                co.done = true;
                return;
            }
            object wait = co.routine.Current;
            co.waitingFor = wait;
            co.resumeFrame = frameCount + 1;
            co.resumeTime = (wait is WaitForSeconds) ? time + ((WaitForSeconds)wait).seconds : 0;
        }

        static bool ready(Coroutine co) {
            if (co.waitingFor is WWW) {
                return ((WWW)co.waitingFor).isDone;
            }
            // Any other yielded value, a Coroutine returned by StartCoroutine included, lets the
            // routine resume on the next frame here, whereas Unity waits until a yielded Coroutine
            // has finished.
            return frameCount >= co.resumeFrame && time >= co.resumeTime - 1e-6;
        }

        static List<MonoBehaviour> activeBehaviours() {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots()) {
                foreach (GameObject g in root.selfAndDescendants()) {
                    if (g.activeInHierarchy) {
                        foreach (Component c in g.components_) {
                            if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) {
                                list.Add((MonoBehaviour)c);
                            }
                        }
                    }
                }
            }
            return list;
        }

        // one frame of Time.deltaTime: Start, FixedUpdate, Update, coroutines, then a requested level load
        public static void frame() {
            if (WWW.pending > 0) {
                Thread.Sleep((int)(Time.deltaTime * 1000));     // a download takes real time
            }
            frameCount++;
            time += Time.deltaTime;
            foreach (MonoBehaviour mb in activeBehaviours()) {
                if (!mb.started_ && !mb.destroyed_ && mb.gameObject.activeInHierarchy) {
                    mb.started_ = true;
                    invoke(mb, "Start", null);
                }
            }
            // FixedUpdate is called exactly once per frame here, just before Update; Unity calls
            // it on its own fixed timestep, so zero or several times in one frame.
            foreach (string phase in new string[] { "FixedUpdate", "Update" }) {
                foreach (MonoBehaviour mb in activeBehaviours()) {
                    if (mb.started_ && !mb.destroyed_ && mb.gameObject.activeInHierarchy) {
                        invoke(mb, phase, null);
                    }
                }
            }
            foreach (Coroutine co in coroutines_.ToArray()) {
                if (co.owner.destroyed_ || !co.owner.gameObject.activeInHierarchy) {
                    co.done = true;
                }
                if (!co.done && ready(co)) {
                    step(co);
                }
            }
            coroutines_.RemoveAll(delegate(Coroutine co) { return co.done; });
            Input.keysDown_.Clear();
            if (pendingLevel_ >= 0) {
                int level = pendingLevel_;
                pendingLevel_ = -1;
                loadLevel(level);
            }
        }

        public static void run(float seconds) {
            long frames = (long)Math.Round(seconds / Time.deltaTime);
            for (long i = 0; i < frames && !quit; i++) {
                frame();
            }
        }
    }
}
