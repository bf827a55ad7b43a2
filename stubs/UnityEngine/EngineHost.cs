// Stand-in for the Unity player loop: scenes, Awake/Start/Update, coroutines, Invoke, Destroy, cloning, and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Not Unity API: what the host program (the example or a test) uses to build scenes, run frames and feed input.
    /// </summary>
    public static class EngineHost
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float at; }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static List<Component> pendingAwake = new List<Component>();
        static int buildDepth;
        static string sceneToLoad;
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        public static bool QuitRequested { get; internal set; }
        /// <summary>Where the Android activity calls back into Unity with a WeChat sign-in code.</summary>
        public static Action<string> OnWechatSignIn;

        /// <summary>Destroys every object and forgets scenes, assets, time, input, preferences and requests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); pendingOps.Clear();
            sceneBuilders.Clear(); assets.Clear(); pendingAwake.Clear();
            buildDepth = 0; sceneToLoad = null; QuitRequested = false;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.Clear(); Input.touchList.Clear(); Input.mousePosition = Vector3.zero;
            PlayerPrefs.Reset(null);
            Application.platform = RuntimePlatform.IPhonePlayer;
            Random.rng = new System.Random(1);
        }

        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        /// <summary>Builds a prefab: its objects leave the scene and wake only in their copies.</summary>
        public static GameObject BuildPrefab(string path, Func<GameObject> build)
        {
            buildDepth++;
            GameObject prefab = build();
            buildDepth--;
            Walk(prefab, go => go.isAsset = true);
            prefab.transform.SetParent(null, false);
            roots.Remove(prefab);
            pendingAwake.RemoveAll(c => c.gameObject.isAsset);
            if (path != null) assets[path] = prefab;
            return prefab;
        }

        /// <summary>Runs code that creates objects without waking them until it has finished, as a scene file does.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0) AwakePending();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
            Action builder;
            if (!sceneBuilders.TryGetValue(name, out builder)) throw new ArgumentException("Scene '" + name + "' is not registered");
            Build(builder);
        }

        internal static void RequestScene(string name) { sceneToLoad = name; }

        public static void Frame(float deltaTime)
        {
            foreach (AsyncOperation op in pendingOps.ToArray()) op.WaitDone();
            pendingOps.RemoveAll(op => op.isDone);
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            }
            foreach (MonoBehaviour b in live)
            {
                // Only Start and Update are sent each frame. Unity also calls LateUpdate after all
                // Updates and FixedUpdate on its fixed time step, so behaviours that define those
                // methods never have them run here.
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
            }
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.at > Time.time) continue;
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, FindMethod(inv.target.GetType(), inv.method), null);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Alive(c) && c.lastFrame < Time.frameCount && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done || !Alive(c));
            Input.Clear();
            EndOfFrame();
            foreach (GameObject go in roots.ToArray())
            {
                Walk(go, o => { if (o.activeInHierarchy) foreach (Component g in o.components.ToArray()) if (g is Graphic) ((Graphic)g).Rebuild(); });
            }
        }

        public static void Run(float seconds, float deltaTime)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame(deltaTime);
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static bool Alive(Coroutine c) { return c.owner && c.owner.gameObject.activeInHierarchy; }

        static bool Ready(Coroutine c)
        {
            object y = c.waitingOn;
            if (y is WaitForSeconds) return Time.time + 1e-4f >= c.resumeAt;
            if (y is Coroutine) return ((Coroutine)y).done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            return true;
        }

        internal static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
                c.waitingOn = y;
                if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Walk(root, go => { if (go.activeInHierarchy) foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c); });
            }
            return list;
        }

        internal static void Walk(GameObject go, Action<GameObject> visit)
        {
            visit(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, visit);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            }
            methodCache[key] = m;
            return m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>
        /// The method's return value is discarded, so a Start written as an IEnumerator never
        /// advances. Unity runs such a Start as a coroutine.
        /// </summary>
        static void Send(MonoBehaviour b, string message) { Call(b, FindMethod(b.GetType(), message), null); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour) Wake(new[] { c });
        }

        static void Wake(IEnumerable<Component> list)
        {
            foreach (Component c in list.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.awoken || c.gameObject.isAsset) continue;
                if (buildDepth > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); continue; }
                if (!c.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabled && !b.destroyed) Send(b, "OnEnable");
            }
        }

        static void AwakePending()
        {
            List<Component> list = new List<Component>(pendingAwake);
            pendingAwake.Clear();
            Wake(list);
        }

        internal static void Activate(GameObject go)
        {
            List<Component> list = new List<Component>();
            Walk(go, o => { if (o.activeInHierarchy) list.AddRange(o.components); });
            foreach (Component c in list)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && b.enabled) Send(b, "OnEnable");
            }
            Wake(list);
        }

        internal static void Deactivate(GameObject go)
        {
            Walk(go, o =>
            {
                if (!o.activeInHierarchy) return;
                foreach (Component c in o.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && b.enabled) Send(b, "OnDisable");
                }
            });
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                if (b != null && b.awoken) Send(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            Deactivate(go);
            List<GameObject> all = new List<GameObject>();
            Walk(go, all.Add);
            foreach (GameObject x in all)
            {
                foreach (Component c in x.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken) Send(b, "OnDestroy");
                }
            }
            foreach (GameObject x in all)
            {
                x.destroyed = true;
                foreach (Component c in x.components) c.destroyed = true;
            }
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(go);
        }

        // ---- cloning (Instantiate) ----

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            buildDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                Func<object, object> remap = v => { object m; return v != null && map.TryGetValue(v, out m) ? m : v; };
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, remap);
                }
                copy.transform.SetParent(parent, false);
            }
            finally { buildDepth--; }
            List<Component> all = new List<Component>();
            Walk(copy, o => all.AddRange(o.components));
            Wake(all);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            // The copy keeps the source's name, while Unity's Instantiate adds a "(Clone)" suffix
            // to the root copy's name, so lookups by name can differ.
            GameObject copy = new GameObject(source.name, types);
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Func<object, object> remap)
        {
            if (from is Transform) { to.CopyFrom(from, remap); return; }
            Assembly engine = typeof(EngineHost).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), remap));
                }
            }
            to.CopyFrom(from, remap);
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Structs from outside the UnityEngine namespace are skipped, as are plain
            // [Serializable] classes below. The copy therefore keeps the values its constructor
            // gave those fields, whereas Unity's Instantiate copies such serialized fields by
            // value.
            if (t.IsValueType) return t.Namespace == "UnityEngine";
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Func<object, object> remap)
        {
            if (v is UnityEngine.Events.UnityEventBase) return ((UnityEngine.Events.UnityEventBase)v).CloneWith(remap);
            if (v is Array)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(remap(a.GetValue(i)), i);
                return n;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in (IList)v) n.Add(remap(item));
                return n;
            }
            return remap(v);
        }

        // ---- the host's input and inspection ----

        /// <summary>A tap on a UI object: its click handlers run when it is active (a Button only when interactable).</summary>
        public static bool Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy) return false;
            PointerEventData data = new PointerEventData { position = target.transform.position };
            bool handled = false;
            foreach (Component c in target.components.ToArray())
            {
                // Only handlers on the target itself get the click. Unity's event system passes a
                // click on an object with no click handler up to the nearest ancestor that has
                // one.
                if (c is IPointerClickHandler && ((Behaviour)c).enabled) { ((IPointerClickHandler)c).OnPointerClick(data); handled = true; }
            }
            return handled;
        }

        /// <summary>A drag that starts at one screen point and moves through the others, one frame each.</summary>
        public static void Drag(GameObject target, float deltaTime, params Vector2[] points)
        {
            PointerEventData data = new PointerEventData { position = points[0] };
            Input.mousePosition = points[0];
            // No OnEndDrag is sent after the last point, though Unity's event system sends it when
            // the pointer is released.
            foreach (Component c in target.components.ToArray()) if (c is IBeginDragHandler) ((IBeginDragHandler)c).OnBeginDrag(data);
            for (int i = 1; i < points.Length; i++)
            {
                data.position = points[i];
                Input.mousePosition = points[i];
                foreach (Component c in target.components.ToArray()) if (c is IDragHandler) ((IDragHandler)c).OnDrag(data);
                Frame(deltaTime);
            }
        }

        public static void SetMouse(Vector2 position, bool buttonDown) { Input.mousePosition = position; Input.mouseDown = buttonDown; }

        public static void SetScroll(float y) { Input.scrollDelta = y; }

        public static void SetTouches(params Touch[] touches) { Input.touchList = new List<Touch>(touches); }

        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

        public static void SetDeviceId(string id) { SystemInfo.deviceUniqueIdentifier = id; }

        /// <summary>Keeps PlayerPrefs in this file (read now, written on each change); null keeps them in memory.</summary>
        public static void SetPlayerPrefsFile(string path) { PlayerPrefs.Reset(path); }

        /// <summary>The object at a path from its root ("Canvas/OneView/ABtn"), active or not.</summary>
        public static GameObject FindAny(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in roots.ToArray())
            {
                if (root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>What the screen shows: every active object with its text, sprite, button, slider, toggle, mesh and volume.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in roots.ToArray()) Describe(root, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            Vector3 p = go.transform.position, s = go.transform.localScale;
            sb.Append(' ', depth * 2).Append(go.name).AppendFormat(" @{0:0},{1:0}", p.x, p.y);
            if (s != Vector3.one) sb.AppendFormat(" x{0:0.##}", s.x);
            foreach (Component c in go.components)
            {
                if (c is Text) sb.Append(" text=\"").Append(((Text)c).text).Append('"');
                else if (c is Image && ((Image)c).sprite != null) sb.Append(" sprite=").Append(((Image)c).sprite.name);
                if (c is Graphic && ((Graphic)c).customMesh) sb.AppendFormat(" mesh={0}v/{1}t", ((Graphic)c).meshVertices, ((Graphic)c).meshTriangles);
                if (c is Image && ((Image)c).color.a < 1) sb.AppendFormat(" alpha={0:0.##}", ((Image)c).color.a);
                if (c is Button) sb.Append(((Button)c).interactable ? " [button]" : " [button disabled]");
                if (c is Slider) sb.AppendFormat(" slider={0:0.##}", ((Slider)c).value);
                if (c is Toggle) sb.Append(((Toggle)c).isOn ? " [x]" : " [ ]");
                if (c is AudioSource) sb.AppendFormat(" volume={0:0.##}", ((AudioSource)c).volume);
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToArray()) Describe(child.gameObject, depth + 1, sb);
        }
    }
}
