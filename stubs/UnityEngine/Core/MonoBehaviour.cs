// Stand-in for the engine's MonoBehaviour: coroutines and Invoke by method name. The lifecycle
// messages (Awake, Start, Update, ...) are found by name and called by the loop (Loop.cs).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Loop.coroutines.Add(co);
            co.Step(Coroutine.Phase.Now);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)FindMethod(methodName).Invoke(this, null));
        public void StopAllCoroutines()
        {
            foreach (var co in Loop.coroutines) if (co.owner == this) co.finished = true;
        }

        public void Invoke(string methodName, float time) => Loop.invokes.Add(new Loop.PendingInvoke(this, FindMethod(methodName), Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => Loop.invokes.Add(new Loop.PendingInvoke(this, FindMethod(methodName), Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => Loop.invokes.RemoveAll(i => i.target == this && i.method.Name == methodName);

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// A name with no parameterless method makes this stub throw MissingMethodException from
        /// StartCoroutine, Invoke and InvokeRepeating; Unity instead logs an error and goes on.
        /// </summary>
        MethodInfo FindMethod(string methodName)
        {
            for (var t = GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            throw new MissingMethodException(GetType().Name, methodName);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Now, Frame, EndOfFrame }
        internal readonly MonoBehaviour owner;
        readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool finished;
        object waiting;
        float resumeAt;
        int yieldedFrame;
        bool yieldedAtEnd;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        bool Ready(Phase phase)
        {
            if (waiting is WaitForEndOfFrame) return phase == Phase.EndOfFrame && (Time.frameCount > yieldedFrame || !yieldedAtEnd);
            if (phase != Phase.Frame || Time.frameCount <= yieldedFrame) return false;
            switch (waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.finished;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step(Phase phase)
        {
            if (finished) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { finished = true; return; }
            if (phase != Phase.Now && !Ready(phase)) return;
            waiting = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); finished = true; return; }
                if (finished) return;
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = y;
                yieldedFrame = Time.frameCount;
                yieldedAtEnd = phase == Phase.EndOfFrame;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            finished = true;
        }
    }
}
