// Stand-in for the engine's player loop: the registry of live objects, the lifecycle messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, by name, private
// ones too), coroutines, Invoke, deferred Destroy, and a synchronization context that resumes
// `await` continuations on the loop each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class Loop
    {
        internal sealed class PendingInvoke
        {
            internal readonly MonoBehaviour target; internal readonly MethodInfo method;
            internal float at; internal readonly float repeat;
            internal PendingInvoke(MonoBehaviour target, MethodInfo method, float at, float repeat) { this.target = target; this.method = method; this.at = at; this.repeat = repeat; }
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly LoopContext context = new LoopContext();
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> AllGameObjects => objects.Where(o => !o.destroyed).ToList();
        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Reset()
        {
            foreach (var go in objects.ToList()) if (!go.destroyed) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            context.Clear();
        }

        // ---- messages
        static MethodInfo Message(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsAbstract && !x.ContainsGenericParameters);
                if (m != null) break;
            }
            return messageCache[(type, name)] = m;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var m = Message(c.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            if (ps.Length > args.Length) return;
            try
            {
                var result = m.Invoke(c, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
                // Only Start and the OnTrigger messages are run as coroutines here when they
                // return an IEnumerator. Unity does the same for the OnCollision messages, whose
                // returned routine this stub drops.
                if (result is System.Collections.IEnumerator routine && (name == "Start" || name.StartsWith("OnTrigger"))) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        static void Wake(Component c)
        {
            if (c.destroyed || c.owner == null || !c.owner.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Safe(c.EngineAwake);
                Send(c, "Awake");
            }
            if (!c.destroyed && c.owner.activeInHierarchy && IsEnabled(c) && !c.enableCalled)
            {
                c.enableCalled = true;
                Safe(c.EngineOnEnable);
                Send(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            Safe(c.EngineOnDisable);
            Send(c, "OnDisable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static void ComponentAdded(Component c) { if (!building) Wake(c); }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            foreach (var g in Subtree(go).ToList())
            {
                if (nowActive && !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToList())
                    if (nowActive) Wake(c); else Sleep(c);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || b.owner == null || !b.owner.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        /// <summary>Wakes objects built while waking was held back (a scene, after it is whole).</summary>
        internal static void WakeAll(IEnumerable<GameObject> roots)
        {
            foreach (var root in roots.ToList())
                foreach (var g in Subtree(root).ToList())
                    foreach (var c in g.components.ToList()) Wake(c);
        }

        // ---- destruction
        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in Subtree(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                }
                go.transform.DetachFromParent();
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Transform tr) Debug.LogError("Can't destroy Transform component of '" + tr.name + "'.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Sleep(c);
            if (c.awoken) { Safe(c.EngineOnDestroy); Send(c, "OnDestroy"); }
            c.destroyed = true;
        }

        // ---- the frame
        internal static void Tick(float dt)
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
            EngineHost.RaiseFrameStart();
            Time.Advance(dt);

            var live = objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var c in live)
                if (!c.started && c.enableCalled && !c.destroyed && IsEnabled(c) && c.owner.activeInHierarchy) { c.started = true; Send(c, "Start"); }

            // FixedUpdate and the physics step run exactly once per frame, whatever dt is. Unity
            // runs them zero or more times a frame on a fixed timestep.
            Each(live, "FixedUpdate");
            Physics.Step();
            foreach (var c in live) if (Runs(c) && c.started) Safe(c.EngineUpdate);
            Each(live, "Update");

            foreach (var inv in invokes.ToList())
            {
                if (Time.time < inv.at || !invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                if (!inv.target) { invokes.Remove(inv); continue; }
                try { inv.method.Invoke(inv.target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            foreach (var co in coroutines.ToList()) co.Step(Coroutine.Phase.Frame);
            context.Pump();

            Each(live, "LateUpdate");
            foreach (var co in coroutines.ToList()) co.Step(Coroutine.Phase.EndOfFrame);
            coroutines.RemoveAll(c => c.finished);

            foreach (var d in pendingDestroy.ToList())
                if (Time.time >= d.at) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
            SceneManagement.SceneManager.ProcessPendingLoad();
            Input.EndFrame();
        }

        static bool Runs(Component c) => !c.destroyed && c.enableCalled && c.owner != null && c.owner.activeInHierarchy && IsEnabled(c);
        static void Each(List<Component> live, string message)
        {
            foreach (var c in live) if (Runs(c) && c.started) Send(c, message);
        }
    }

    /// <summary>Runs posted continuations on the loop, once a frame, as the engine's context does.</summary>
    internal sealed class LoopContext : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;
        internal void Clear() { lock (queue) queue.Clear(); }
        internal void Pump()
        {
            (SendOrPostCallback, object)[] work;
            lock (queue) { work = queue.ToArray(); queue.Clear(); }
            foreach (var (d, s) in work)
            {
                try { d(s); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
