// Stand-in for the Unity engine (UnityEngine), written for this project: the player's driver API (scene building, frame loop, reset) and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> specials = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int suspended;
        internal static bool loadingAsset;
        internal static string pendingLevel;
        internal static int fixedSteps;
        static double fixedTime;

        internal class Invocation { public MonoBehaviour target; public string method; public double due; public float repeat; }

        /// <summary>The root GameObjects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();

        /// <summary>Objects created until EndScene get Awake/OnEnable only at EndScene.</summary>
        public static void BeginScene() => suspended++;
        public static void EndScene() { if (suspended > 0 && --suspended == 0) FlushPending(); }

        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeD + seconds - 1e-6;
            while (Time.unscaledTimeD < end) Frame(0.02f);
        }

        public static void Frame(float dt = 0.02f)
        {
            Time.Advance(dt);
            Input.NextFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && Live(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start", null, out _) is IEnumerator e) StartCoroutine(mb, e);
                }
            Message("Update");
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due > Time.timeD || !invokes.Contains(inv)) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.repeat, 1e-4);
                if (!inv.target.destroyed) Call(inv.target, inv.method, null, out _);
            }
            Resume(c => c.frame < Time.frameCount && (c.wait is WaitForSeconds ? Time.timeD >= c.until - 1e-6 : !(c.wait is YieldInstruction)));
            foreach (Animation a in specials.OfType<Animation>().ToArray())
                if (a.enabled && a.gameObject.activeInHierarchy) a.Step(Time.deltaTime);
            // FixedUpdate steps run here, after Update, Invoke calls, resumed coroutines and
            // animation. Unity runs its fixed steps before Update in each frame. Each pass adds
            // one fixedDeltaTime, so a 0.02 s frame with a 0.02 s fixed step gives exactly one
            // step.
            while (Time.timeD - fixedTime >= Time.fixedDeltaTime - 1e-5)
            {
                fixedTime += Time.fixedDeltaTime;
                fixedSteps++;
                float d = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Message("FixedUpdate");
                Resume(c => c.wait is WaitForFixedUpdate && c.fixedStep < fixedSteps);
                Time.deltaTime = d;
            }
            Message("LateUpdate");
            // Trigger checks run once per frame, after LateUpdate. Unity sends trigger messages
            // from its physics step, which follows each FixedUpdate.
            Physics.CheckTriggers(touching);
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.timeD + 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject g in Roots.ToArray()) if (!g.dontDestroy) DestroyNow(g);
                Time.LevelLoaded();
                BeginScene();
                try { Application.sceneLoader?.Invoke(level); }
                finally { EndScene(); }
            }
        }


        /// <summary>Destroys every object and clears all static state of the engine.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Roots.ToArray()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); specials.Clear(); coroutines.Clear(); invokes.Clear();
            destroys.Clear(); pending.Clear(); touching.Clear();
            suspended = 0; pendingLevel = null; fixedSteps = 0; fixedTime = 0;
            Time.Reset(); Input.Reset(); Resources.Clear();
            AudioListener.volume = 1f; AudioListener.pause = false;
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy;

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Call(mb, name, null, out _);
        }

        internal static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type ty = t; ty != null && ty != typeof(MonoBehaviour) && m == null; ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg, out bool found)
        {
            MethodInfo m = Find(mb.GetType(), name);
            found = m != null;
            if (m == null) return null;
            var ps = m.GetParameters();
            try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            catch (ArgumentException e) { Debug.LogException(e); return null; }
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
                m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) ?? m;
            Call(mb, m.Name, arg, out _);
            return true;
        }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Add(mb); TryActivate(mb); }
            else if (c is Animation || c is Collider || c is Camera) specials.Add(c);
        }

        static void TryActivate(MonoBehaviour mb)
        {
            if (suspended > 0) { if (!pending.Contains(mb)) pending.Add(mb); return; }
            if (mb.destroyed || !mb.go.scene || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, out _); }
            if (!mb.destroyed && mb.enabledFlag && !mb.onEnableFired && mb.go.activeInHierarchy) { mb.onEnableFired = true; Call(mb, "OnEnable", null, out _); }
        }

        static void FlushPending()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour[] list = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in list) TryActivate(mb);
            }
        }

        internal static void Suspend() => suspended++;
        internal static void Resume() { if (--suspended == 0) FlushPending(); }

        internal static List<MonoBehaviour> Enabled(GameObject root) =>
            root.Tree(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Activated(GameObject root)
        {
            foreach (MonoBehaviour mb in root.Tree(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()) TryActivate(mb);
        }

        internal static void Deactivated(GameObject root, List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                StopCoroutines(mb, c => true);
                if (mb.onEnableFired) { mb.onEnableFired = false; Call(mb, "OnDisable", null, out _); }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.scene) return;
            if (mb.enabledFlag) TryActivate(mb);
            else if (mb.onEnableFired) { mb.onEnableFired = false; Call(mb, "OnDisable", null, out _); }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            destroys.Add((obj, Time.timeD + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component"); return; }
            if (obj is GameObject go)
            {
                var tree = go.Tree(true).ToList();
                var mbs = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in mbs)
                    if (mb.onEnableFired) { mb.onEnableFired = false; Call(mb, "OnDisable", null, out _); }
                foreach (MonoBehaviour mb in mbs) if (mb.awoken) Call(mb, "OnDestroy", null, out _);
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnableFired) { mb.onEnableFired = false; Call(mb, "OnDisable", null, out _); }
                    if (mb.awoken) Call(mb, "OnDestroy", null, out _);
                }
                c.go.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb); pending.Remove(mb);
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.target == (object)mb);
            }
            else specials.Remove(c);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                object cur = co.routine.Current;
                if (cur is IEnumerator inner)
                {
                    cur = StartCoroutine(co.owner, inner);
                    if (cur is Coroutine ic) ic.parent = co;
                }
                if (cur is Coroutine other)
                {
                    if (other.done) continue;
                    co.wait = other;
                    other.waiters.Add(co);
                    return;
                }
                co.wait = cur;
                co.frame = Time.frameCount;
                co.fixedStep = fixedSteps;
                if (cur is WaitForSeconds w) co.until = Time.timeD + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray()) if (!w.done && w.wait == co) { w.wait = null; Step(w); }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && !(co.wait is Coroutine) && ready(co)) Step(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
        }
    }
}
