// Stand-in for UnityEngine.Events: events whose calls a scene wires (persistent calls, each to a
// method by name, with the event's own arguments or one fixed argument), invoked as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// This stub has only persistent calls; Unity's UnityEventBase also takes runtime listeners
    /// through AddListener.
    /// </summary>
    public abstract class UnityEventBase
    {
        List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        internal void AddPersistentCall(Object target, string method, object argument = null) => calls.Add((target, method, argument));

        internal UnityEventBase Clone(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.calls = calls.Select(c => (remap(c.target), c.method, c.argument)).ToList();
            return copy;
        }

        protected void Call(params object[] args)
        {
            foreach (var (target, method, argument) in calls.ToList())
            {
                if (!target) continue;
                object[] values = argument != null ? new[] { argument } : args;
                MethodInfo m = target.GetType().GetMethods().Where(x => x.Name == method)
                    .OrderBy(x => x.GetParameters().Length == values.Length ? 0 : 1)
                    .First(x => x.GetParameters().Length == values.Length || x.GetParameters().Length == 0);
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : values); }
                catch (TargetInvocationException ex) { Engine.LogException(ex.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => Call();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => Call(arg0);
    }
}
