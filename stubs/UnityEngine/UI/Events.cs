// Stand-in for the engine's UnityEvent and UnityAction (UnityEngine.Events): a list of callbacks
// that Invoke calls in order. As in the engine, an event holds two kinds of listener:
//  - persistent ones, which the editor stores with the object (here: set by the host when it
//    builds a scene or prefab). They are copied by Instantiate (a listener whose target is inside
//    the cloned hierarchy is moved to the clone) and RemoveAllListeners leaves them alone.
//  - runtime ones, added by scripts with AddListener. They are not copied by Instantiate.
// Invoke calls the persistent listeners first, then the runtime ones, each over a snapshot.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// A persistent call stored by name, as the editor stores one: a public method of a target object,
    /// called with no argument, a static argument, or (for UnityEvent&lt;T0&gt;) the event's own argument.
    /// Host-facing; built with UnityEventBase.AddPersistentCall (which throws if the target has no
    /// public method of that name, to catch mistakes in the host's scene building).
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
        [SerializeField] internal bool hasArgument;
        [SerializeField] internal string stringArgument;
        [SerializeField] internal int intArgument;
        [SerializeField] internal float floatArgument;
        [SerializeField] internal bool boolArgument;
        [SerializeField] internal Object objectArgument;
        [SerializeField] internal int argumentKind; // 0 string, 1 int, 2 float, 3 bool, 4 object

        // The method called: with a static argument, the one-parameter overload taking it; otherwise the
        // overload taking the event's arguments, else the parameterless one. A call whose target is
        // gone or has no such method is skipped, as the engine skips an invalid persistent call.
        internal void Call(object[] dynamicArgs)
        {
            if (!target) return;
            MethodInfo dynamicMatch = null, voidMatch = null, staticMatch = null;
            object arg = hasArgument ? Argument() : null;
            foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != methodName || m.ContainsGenericParameters) continue;
                var ps = m.GetParameters();
                if (hasArgument)
                {
                    if (ps.Length == 1 && (arg != null ? ps[0].ParameterType.IsInstanceOfType(arg) : !ps[0].ParameterType.IsValueType)) staticMatch = m;
                }
                else if (ps.Length == 0) voidMatch = m;
                else if (dynamicArgs != null && ps.Length == dynamicArgs.Length && Matches(ps, dynamicArgs)) dynamicMatch = m;
            }
            if (hasArgument) { if (staticMatch != null) Invoke(staticMatch, new[] { arg }); }
            else if (dynamicMatch != null) Invoke(dynamicMatch, dynamicArgs);
            else if (voidMatch != null) Invoke(voidMatch, null);
        }

        internal static void Check(Object target, string methodName)
        {
            if (!target) throw new ArgumentNullException(nameof(target));
            foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                if (m.Name == methodName && m.GetParameters().Length <= 1) return;
            throw new MissingMethodException(target.GetType().Name, methodName);
        }

        object Argument()
        {
            switch (argumentKind)
            {
                case 1: return intArgument;
                case 2: return floatArgument;
                case 3: return boolArgument;
                case 4: return objectArgument ? objectArgument : null;
                default: return stringArgument ?? "";
            }
        }

        static bool Matches(ParameterInfo[] ps, object[] args)
        {
            for (int i = 0; i < ps.Length; i++)
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }

        void Invoke(MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Host-facing: a persistent call to a public method of target by name, with no argument
        /// (or, for UnityEvent&lt;T0&gt;, the event's argument when the method takes one).</summary>
        public void AddPersistentCall(Object target, string methodName)
        {
            PersistentCall.Check(target, methodName);
            Persistent().Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>Host-facing: a persistent call with a static argument (string, int, float, bool or an Object).</summary>
        public void AddPersistentCall(Object target, string methodName, object argument)
        {
            PersistentCall.Check(target, methodName);
            var call = new PersistentCall { target = target, methodName = methodName, hasArgument = true };
            switch (argument)
            {
                case int i: call.argumentKind = 1; call.intArgument = i; break;
                case float f: call.argumentKind = 2; call.floatArgument = f; break;
                case bool b: call.argumentKind = 3; call.boolArgument = b; break;
                case Object o: call.argumentKind = 4; call.objectArgument = o; break;
                case null: call.argumentKind = 4; break;
                default: call.argumentKind = 0; call.stringArgument = argument.ToString(); break;
            }
            Persistent().Add(call);
        }

        public int GetPersistentEventCount() => Persistent().Count + PersistentDelegateCount;
        internal virtual int PersistentDelegateCount => 0;

        List<PersistentCall> Persistent() => m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>());

        internal void InvokePersistentCalls(object[] dynamicArgs)
        {
            foreach (var call in Persistent().ToArray()) call.Call(dynamicArgs);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // Persistent listeners given as delegates by the host (see the file comment).
        [SerializeField] internal List<UnityAction> m_PersistentListeners = new List<UnityAction>();
        [NonSerialized] List<UnityAction> m_Calls = new List<UnityAction>();

        /// <summary>Host-facing: a listener stored with the object, as one set in the editor.</summary>
        public void AddPersistentListener(UnityAction call) { if (call != null) Persist().Add(call); }
        internal override int PersistentDelegateCount => Persist().Count;

        public void AddListener(UnityAction call) { if (call == null) throw new ArgumentNullException(nameof(call)); Calls().Add(call); }
        public void RemoveListener(UnityAction call) => Calls().RemoveAll(c => c == call);
        public void RemoveAllListeners() => Calls().Clear();

        public void Invoke()
        {
            InvokePersistentCalls(null);
            foreach (var c in Persist().ToArray()) c();
            foreach (var c in Calls().ToArray()) c();
        }

        List<UnityAction> Persist() => m_PersistentListeners ?? (m_PersistentListeners = new List<UnityAction>());
        List<UnityAction> Calls() => m_Calls ?? (m_Calls = new List<UnityAction>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [SerializeField] internal List<UnityAction<T0>> m_PersistentListeners = new List<UnityAction<T0>>();
        [NonSerialized] List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        /// <summary>Host-facing: a listener stored with the object, as one set in the editor.</summary>
        public void AddPersistentListener(UnityAction<T0> call) { if (call != null) Persist().Add(call); }
        internal override int PersistentDelegateCount => Persist().Count;

        public void AddListener(UnityAction<T0> call) { if (call == null) throw new ArgumentNullException(nameof(call)); Calls().Add(call); }
        public void RemoveListener(UnityAction<T0> call) => Calls().RemoveAll(c => c == call);
        public void RemoveAllListeners() => Calls().Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls(new object[] { arg0 });
            foreach (var c in Persist().ToArray()) c(arg0);
            foreach (var c in Calls().ToArray()) c(arg0);
        }

        List<UnityAction<T0>> Persist() => m_PersistentListeners ?? (m_PersistentListeners = new List<UnityAction<T0>>());
        List<UnityAction<T0>> Calls() => m_Calls ?? (m_Calls = new List<UnityAction<T0>>());
    }
}
