// Stand-in for the Unity engine: MonoBehaviour messages, coroutines, Invoke and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : YieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float waitUntil;
        internal int steppedFrame = -1;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.SendLifecycle(this, "Awake");
            }
            if (enabled && gameObject.activeInHierarchy) Enable();
        }

        internal void Enable()
        {
            PlayerLoop.SendLifecycle(this, "OnEnable");
            if (!started) PlayerLoop.startPending.Add(this);
        }

        internal void Disable()
        {
            StopAllCoroutines();
            PlayerLoop.SendLifecycle(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            PlayerLoop.coroutines.Add(co);
            PlayerLoop.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName) { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
        public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this); }
    }

    // Runs the scene: Start before the first Update, Update, Invoke, tweens and coroutines, a frame
    // at a time at Application.targetFrameRate, in simulated time.
    public static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>While true, new and cloned objects are not woken (the scene is being built).</summary>
        public static bool loading;

        /// <summary>Called once a frame after Update; the tween engine hooks in here.</summary>
        public static event Action<float> onFrame;

        /// <summary>Forgets every object and timer, for a new scene.</summary>
        public static void Reset()
        {
            objects.Clear(); startPending.Clear(); coroutines.Clear(); invokes.Clear();
            Time.Reset();
            Input.Reset();
            onReset?.Invoke();
        }

        public static event Action onReset;

        /// <summary>Wakes every active object of the loaded scene, in the order given (as Unity loads a scene).</summary>
        public static void LoadScene(IEnumerable<GameObject> roots)
        {
            loading = false;
            foreach (GameObject root in roots) Activate(root);
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in root.Tree(false).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy && !mb.destroyed) mb.Activate();
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (loading) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) { Activate(go); return; }
            foreach (GameObject g in go.Tree(true).ToList())
                if (g.activeSelf)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken && mb.enabled) mb.Disable();
        }

        public static IEnumerable<GameObject> FindAll(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject g in objects.ToList())
            {
                GameObject cur = g;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0; i--)
                {
                    if (cur == null || cur.name != parts[i]) { ok = false; break; }
                    cur = cur.transform.parent == null ? null : cur.transform.parent.gameObject;
                }
                if (ok) yield return g;
            }
        }

        /// <summary>The method a message of that name and parameter count calls, or null.</summary>
        public static MethodInfo FindMethod(Type t, string name, int paramCount)
        {
            var key = (t, name, paramCount);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type c = t; c != null && m == null; c = c.BaseType)
                m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount);
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message; an exception it throws is logged, as Unity does.</summary>
        public static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator) && m.Name == "Start") mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return null;
        }

        internal static void SendLifecycle(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m != null) Call(mb, m, new object[0]);
        }

        /// <summary>Sends a message with one argument to every active behaviour (OnApplicationFocus and the like).</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        MethodInfo m = FindMethod(mb.GetType(), message, 1);
                        if (m != null && mb.isActiveAndEnabled) Call(mb, m, new[] { arg });
                    }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.Advance(dt);

            foreach (MonoBehaviour mb in startPending.ToList())
            {
                startPending.Remove(mb);
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                SendLifecycle(mb, "Start");
            }

            foreach (GameObject g in objects.ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.started && mb.isActiveAndEnabled) SendLifecycle(mb, "Update");

            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m != null && !inv.owner.destroyed) Call(inv.owner, m, new object[0]);
            }

            onFrame?.Invoke(Time.deltaTime);

            foreach (Coroutine co in coroutines.ToList()) Step(co);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        internal static void Step(Coroutine co)
        {
            if (co.done || co.steppedFrame == Time.frameCount) return;
            co.steppedFrame = Time.frameCount;
            if (co.owner.destroyed) { co.done = true; return; }
            if (co.waitFor is WaitForSeconds && Time.time < co.waitUntil) return;
            if (co.waitFor is Coroutine other && !other.done) return;
            if (co.waitFor is CustomYieldInstruction cy && cy.keepWaiting) return;
            co.waitFor = null;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = cur;
                if (cur is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
            co.done = true;
            co.owner.coroutines.Remove(co);
        }
    }
}
