// Host API of the engine stand-in (not a Unity type; the player program and tests drive the engine through it).
//   Engine.Step(dt)        one frame, in this order: Time, PreUpdate hook, pending Start()s, Post()ed actions,
//                          FixedUpdate every 0.02 s of scaled time (then WaitForFixedUpdate coroutines, Physics2DSim.Step,
//                          PhysicsStep hook), Update, coroutines (null/WaitForSeconds/WWW/AsyncOperation/Coroutine), due
//                          Invokes, LateUpdate, GUI.BeginPass + GUIBegin hook + OnGUI + GUIEnd hook, WaitForEndOfFrame
//                          coroutines, LoadLevelAsync progress, due Destroys, scene loads, EndOfFrame hook, Input.EndFrame.
//   Engine.OnLoadScene     set by the host: called with the scene name after Application.LoadLevel(Async) has destroyed every
//                          non-DontDestroyOnLoad root; the host creates that scene's root objects. LoadScene(name) does it now.
//   Engine.Post(action)    thread-safe; the action runs on the main loop in the next Step, after the pending Start()s.
//   Engine.Roots / FindByPath("A/B/C")   live root objects; a path from an active root ("Name#2" = third child of that name).
//   Engine.SendToAll(method, args)       e.g. OnApplicationPause(true); Engine.Reset() clears everything (tests).
//   Engine.ResourcesRoot   folder read by Resources.Load (default: Resources beside the running program).
// Game callbacks run on the caller's thread; an exception is reported to stderr and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> OnLoadScene;
        public static event Action PreUpdate, PhysicsStep, GUIBegin, GUIEnd, EndOfFrame, OnQuit;
        public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;

        internal static int buildingAsset;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static string pendingLevel;
        private static float fixedAcc;
        private static int fixedCount;
        private static bool inEndOfFrame;

        private sealed class InvokeEntry { public MonoBehaviour target; public string method; public float due, repeat; public bool dead; }

        // ================= frame loop =================
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            // Unity clamps deltaTime to Time.maximumDeltaTime, but here dt is used unclamped, so
            // one long step shows up whole in deltaTime and time.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Fire(PreUpdate, "PreUpdate");
            RunStarts();
            // After the Starts, as Unity's HTTP/Loom callbacks run from an Update: a component made last frame listens first.
            while (posted.TryDequeue(out var a)) Guard(a, "posted action");

            fixedAcc += Time.deltaTime;
            for (int n = 0; fixedAcc >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; n++)
            {
                // At most eight fixed steps run per frame, and any time left over is dropped;
                // Unity instead limits the catch-up through Time.maximumDeltaTime. For example,
                // with fixedDeltaTime 0.02 and an empty accumulator, a dt of 0.5 runs eight steps
                // covering 0.16 s, and the other 0.34 s is lost.
                if (n >= 8) { fixedAcc = 0f; break; }
                fixedAcc -= Time.fixedDeltaTime;
                fixedCount++;
                float keep = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.time -= fixedAcc; // Time.time during FixedUpdate is the fixed step's time
                ForEachRunning("FixedUpdate");
                // WaitForFixedUpdate coroutines resume here before Physics2DSim.Step; in Unity
                // they resume after the internal physics update and its trigger and collision
                // callbacks.
                RunCoroutines(Phase.Fixed);
                Guard(Physics2DSim.Step, "Physics2DSim.Step");
                Fire(PhysicsStep, "PhysicsStep");
                Time.time += fixedAcc;
                Time.deltaTime = keep;
            }

            ForEachRunning("Update");
            RunCoroutines(Phase.Update);
            RunInvokes();
            ForEachRunning("LateUpdate");
            Guard(GUI.BeginPass, "GUI.BeginPass");
            Fire(GUIBegin, "GUIBegin");
            // OnGUI runs once per frame here; Unity calls it several times per frame, for layout,
            // for repaint and for each input event.
            ForEachRunning("OnGUI");
            Fire(GUIEnd, "GUIEnd");
            inEndOfFrame = true;
            RunCoroutines(Phase.EndOfFrame);
            inEndOfFrame = false;
            RunAsyncOps();
            // Destroys wait until after the WaitForEndOfFrame coroutines, so those coroutines
            // still see objects destroyed earlier in the frame. Unity destroys after the current
            // Update loop and before rendering, which is before end-of-frame coroutines run.
            RunDestroys();
            if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadScene(l); }
            Fire(EndOfFrame, "EndOfFrame");
            Guard(Input.EndFrame, "Input.EndFrame");
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.dead);
        }

        public static void Post(Action action) { posted.Enqueue(action); }

        // Loads a scene now: destroys every root not marked DontDestroyOnLoad, sets loadedLevelName, calls OnLoadScene.
        public static void LoadScene(string name)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.ddol) DestroyNow(go);
            Application.loadedLevelName = name;
            if (OnLoadScene != null) Guard(() => OnLoadScene(name), "OnLoadScene(" + name + ")");
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        internal static AsyncOperation RequestLevelAsync(string name)
        {
            var op = new AsyncOperation { level = name };
            asyncOps.Add(op);
            return op;
        }

        private static void RunAsyncOps()
        {
            foreach (var op in asyncOps.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
                if (!op.allowSceneActivation) continue;
                asyncOps.Remove(op);
                LoadScene(op.level);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); asyncOps.Clear();
            while (posted.TryDequeue(out _)) { }
            pendingLevel = null; fixedAcc = 0f; fixedCount = 0; QuitRequested = false;
            Time.ResetClock();
            Application.loadedLevelName = "";
            Application.ResetPaths();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => !o.destroyed && o.transform.parent == null).ToArray(); }
        }

        // "A/B/C": the first part names a root object, the rest child names; active objects win over inactive ones
        // of the same name; "Name#n" picks the n-th (from 0) object of that name.
        public static GameObject FindByPath(string path)
        {
            var parts = path.Trim('/').Split('/');
            Transform cur = Pick(Roots.Select(g => g.transform), parts[0]);
            for (int i = 1; cur != null && i < parts.Length; i++) cur = Pick(cur.children, parts[i]);
            return cur != null ? cur.gameObject : null;
        }

        private static Transform Pick(IEnumerable<Transform> list, string part)
        {
            int n = -1, h = part.LastIndexOf('#');
            if (h > 0 && int.TryParse(part.Substring(h + 1), out n)) part = part.Substring(0, h); else n = -1;
            var hits = list.Where(t => !t.destroyed && t.gameObject.name == part).ToList();
            if (n >= 0) return n < hits.Count ? hits[n] : null;
            return hits.FirstOrDefault(t => t.gameObject.activeSelf) ?? hits.FirstOrDefault();
        }

        public static void SendToAll(string methodName, params object[] args)
        {
            foreach (var c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Call(c, FindMethod(c.GetType(), methodName, args.Length), args);
        }

        internal static void Quit()
        {
            SendToAll("OnApplicationQuit");
            QuitRequested = true;
            Fire(OnQuit, "OnQuit");
        }

        // ================= registry =================
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(Component c) { components.Add(c); }
        internal static IEnumerable<GameObject> Objects() { return objects.Where(o => !o.destroyed).ToArray(); }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
                foreach (var go in Objects()) if (go.activeInHierarchy) yield return go;
            if (type == typeof(GameObject)) yield break;
            foreach (var c in components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) yield return c;
        }

        // Objects of a subtree below 'go' that are active counting from go (go itself included).
        private static List<GameObject> ActiveTree(GameObject go)
        {
            var l = new List<GameObject>();
            void Walk(GameObject g)
            {
                l.Add(g);
                foreach (var c in g.transform.children.ToArray()) if (c.gameObject.activeSelf && !c.destroyed) Walk(c.gameObject);
            }
            Walk(go);
            return l;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (var g in ActiveTree(go))
            {
                foreach (var c in g.comps.ToArray())
                {
                    if (nowActive) { if (g.activeInHierarchy) Awaken(c); }
                    else if (c.enabledCalled) { c.enabledCalled = false; CallLife(c, "OnDisable"); }
                }
                if (!nowActive) StopCoroutinesOf(g);
            }
        }

        internal static void Awaken(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; CallLife(c, "Awake"); }
            var b = c as Behaviour;
            if (b != null && b.enabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                CallLife(c, "OnEnable");
            }
        }

        // Makes a freshly built (asset-mode) tree part of the scene and wakes it when active.
        internal static void GoLive(GameObject root)
        {
            void Walk(GameObject g)
            {
                g.isAsset = false;
                Register(g);
                foreach (var c in g.comps) Register(c);
                foreach (var t in g.transform.children) Walk(t.gameObject);
            }
            Walk(root);
            if (root.activeInHierarchy) ActiveChanged(root, true);
        }

        private static void RunStarts()
        {
            for (int i = 0; i < components.Count; i++)
            {
                var c = components[i];
                if (c.started || !c.awoken || !c.Running) continue;
                c.started = true;
                CallLife(c, "Start");
            }
        }

        private static void ForEachRunning(string method)
        {
            foreach (var c in components.ToArray())
            {
                if (!c.started || !c.Running) continue;
                var m = FindMethod(c.GetType(), method, 0);
                if (m != null) Call(c, m, null);
            }
        }

        // ================= destroy =================
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.MinValue));
        }

        private static void RunDestroys()
        {
            var due = doomed.Where(d => d.Value <= Time.time).ToList();
            doomed.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                KillTree(go);
                var p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (comp != null)
            {
                if (comp is Transform) { Console.Error.WriteLine("Destroying a Transform is not allowed: " + comp.name); return; }
                if (comp.enabledCalled) { comp.enabledCalled = false; CallLife(comp, "OnDisable"); }
                if (comp.awoken) CallLife(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.comps.Remove(comp);
                DropScheduled(comp);
            }
            else obj.destroyed = true;
        }

        private static void KillTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) if (c.awoken) CallLife(c, "OnDestroy");
            foreach (var t in go.transform.children.ToArray()) KillTree(t.gameObject);
            go.destroyed = true;
            foreach (var c in go.comps) { c.destroyed = true; DropScheduled(c); }
        }

        private static void DropScheduled(Component c)
        {
            foreach (var co in coroutines) if (co.owner == c) co.done = true;
            foreach (var i in invokes) if (i.target == c) i.dead = true;
        }

        // ================= lifecycle calls =================
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, Type[]> required = new Dictionary<Type, Type[]>();

        // Instance method by name (any visibility, base classes included); argc -1 = 0 or 1 parameter.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == argc || (argc < 0 && n <= 1)) { m = mi; break; }
                }
            methods[key] = m;
            return m;
        }

        internal static void CallLife(Component c, string method) { Call(c, FindMethod(c.GetType(), method, 0), null); }

        internal static void CallByName(Component c, string method, object arg)
        {
            var m = FindMethod(c.GetType(), method, -1);
            if (m != null) Call(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any called method that returns an IEnumerator becomes a coroutine here,
                // including Update and the other per-frame methods. Unity allows this only for
                // some messages, such as Start, and reports that Update() cannot be a coroutine.
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
                return r;
            }
            catch (Exception ex) { Report(ex, target.GetType().Name + "." + m.Name); return null; }
        }

        internal static void Guard(Action a, string where)
        {
            try { a(); } catch (Exception ex) { Report(ex, where); }
        }

        private static void Fire(Action hook, string where) { if (hook != null) Guard(hook, where); }

        /// <summary>
        /// Callback exceptions go straight to stderr and bypass Debug.LogException, so
        /// Debug.ErrorCount does not count them, whereas in Unity they reach the log as errors.
        /// Only the first six stack lines outside System.Reflection are printed.
        /// </summary>
        internal static void Report(Exception ex, string where)
        {
            var lines = (ex.StackTrace ?? "").Split('\n').Where(s => !s.Contains(" System.Reflection.")).Take(6).Select(s => s.TrimEnd());
            Console.Error.WriteLine(ex.GetType().Name + ": " + ex.Message + " (in " + where + ")\n" + string.Join("\n", lines));
        }

        // Types named by [RequireComponent] on a component type (read from any Type-valued member of the attribute).
        internal static Type[] Required(Type type)
        {
            if (required.TryGetValue(type, out var r)) return r;
            var l = new List<Type>();
            foreach (var a in type.GetCustomAttributes(true))
            {
                if (a.GetType().Name != "RequireComponent") continue;
                foreach (var f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType == typeof(Type) && f.GetValue(a) is Type t && !l.Contains(t)) l.Add(t);
                foreach (var p in a.GetType().GetProperties())
                    if (p.PropertyType == typeof(Type) && p.GetValue(a) is Type t && !l.Contains(t)) l.Add(t);
            }
            return required[type] = l.ToArray();
        }

        // ================= Invoke =================
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (var i in invokes) if (i.target == (object)target && (method == null || i.method == method)) i.dead = true;
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => !i.dead && i.target == (object)target && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.dead || i.due > Time.time) continue;
                if (i.target.destroyed) { i.dead = true; continue; }
                if (i.repeat > 0f) i.due += i.repeat; else i.dead = true;
                var m = FindMethod(i.target.GetType(), i.method, 0);
                if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.target, m, null);
            }
        }

        // ================= coroutines =================
        private enum Phase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, IEnumerator routine)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && (which == null || co == which) && (routine == null || co.stack.Contains(routine) || co.first == routine))
                    co.done = true;
        }

        private static void StopCoroutinesOf(GameObject go)
        {
            foreach (var co in coroutines) if (co.owner.gameObject == go) co.done = true;
        }

        private static void Advance(Coroutine co)
        {
            if (co.first == null) co.first = co.stack.Peek();
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Report(ex, "coroutine of " + co.owner.GetType().Name); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                co.frame = Time.frameCount;
                co.wait = y;
                if (y is WaitForSeconds ws) { co.until = Time.time + ws.seconds; return; }
                if (y is WaitForEndOfFrame) { co.eofFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; return; }
                if (y is WaitForFixedUpdate) { co.fixedN = fixedCount; return; }
                if (y is WWW || y is AsyncOperation || y is Coroutine) return;
                if (y is IEnumerator e) { co.stack.Push(e); continue; }
                return; // null or anything else: next frame
            }
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            var y = co.wait;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame && Time.frameCount >= co.eofFrame;
            if (y is WaitForFixedUpdate) return phase == Phase.Fixed && fixedCount > co.fixedN;
            if (phase != Phase.Update || Time.frameCount <= co.frame) return false;
            if (y is WaitForSeconds) return Time.time >= co.until;
            if (y is WWW w) return w.isDone;
            if (y is AsyncOperation op) return op.isDone;
            if (y is Coroutine c) return c.done;
            return true;
        }

        private static void RunCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }
    }
}
