// Stand-in for the engine's UnityEvent and UnityAction (UnityEngine.Events). Persistent listeners
// (set by the host, as the editor stores them) are copied by Instantiate and kept by
// RemoveAllListeners; runtime ones (AddListener) are not. Invoke calls persistent ones first.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A persistent call by name: a public method of target, with no argument, a static one, or the event's own.</summary>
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

        // A call whose target is gone or has no such method is skipped, as the engine skips an invalid one.
        internal void Call(object[] dynamicArgs)
        {
            if (!target) return;
            MethodInfo dynamicMatch = null, voidMatch = null, staticMatch = null;
            object arg = !hasArgument ? null : argumentKind switch { 1 => intArgument, 2 => floatArgument, 3 => boolArgument, 4 => objectArgument ? objectArgument : null, _ => stringArgument ?? "" };
            foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != methodName || m.ContainsGenericParameters) continue;
                var ps = m.GetParameters();
                if (hasArgument) { if (ps.Length == 1 && (arg != null ? ps[0].ParameterType.IsInstanceOfType(arg) : !ps[0].ParameterType.IsValueType)) staticMatch = m; }
                else if (ps.Length == 0) voidMatch = m;
                else if (dynamicArgs != null && ps.Length == dynamicArgs.Length && (dynamicArgs[0] == null || ps[0].ParameterType.IsInstanceOfType(dynamicArgs[0]))) dynamicMatch = m;
            }
            var call = hasArgument ? staticMatch : dynamicMatch ?? voidMatch;
            try { call?.Invoke(target, hasArgument ? new[] { arg } : call == dynamicMatch ? dynamicArgs : null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Host-facing: a persistent call to target's public method by name (throws if there is none), with an optional static argument.</summary>
        public void AddPersistentCall(Object target, string methodName) => Add(target, methodName, new PersistentCall());
        public void AddPersistentCall(Object target, string methodName, object argument)
        {
            var call = new PersistentCall { hasArgument = true };
            switch (argument)
            {
                case int i: call.argumentKind = 1; call.intArgument = i; break;
                case float f: call.argumentKind = 2; call.floatArgument = f; break;
                case bool b: call.argumentKind = 3; call.boolArgument = b; break;
                case Object o: call.argumentKind = 4; call.objectArgument = o; break;
                default: call.stringArgument = argument.ToString(); break;
            }
            Add(target, methodName, call);
        }
        void Add(Object target, string methodName, PersistentCall call)
        {
            if (Array.Find(target.GetType().GetMethods(), m => m.Name == methodName && m.GetParameters().Length <= 1) == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            call.target = target; call.methodName = methodName;
            m_PersistentCalls.Add(call);
        }
        internal void InvokePersistentCalls(object[] dynamicArgs) { foreach (var call in m_PersistentCalls.ToArray()) call.Call(dynamicArgs); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => Calls().Add(call);
        public void RemoveAllListeners() => Calls().Clear();
        public void Invoke()
        {
            InvokePersistentCalls(null);
            foreach (var c in Calls().ToArray()) c();
        }
        List<UnityAction> Calls() => m_Calls ??= new List<UnityAction>();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => Calls().Add(call);
        public void RemoveAllListeners() => Calls().Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls(new object[] { arg0 });
            foreach (var c in Calls().ToArray()) c(arg0);
        }
        List<UnityAction<T0>> Calls() => m_Calls ??= new List<UnityAction<T0>>();
    }
}
