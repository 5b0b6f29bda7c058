// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): a list of listeners called in
// turn. Besides AddListener, the host can wire a call as data with AddPersistentListener (a target
// object, a method name, an optional argument), as a prefab's inspector wiring would be. An
// Instantiate copy keeps both kinds: the engine points a stored target, or the target of a
// method-group listener such as AddListener(item.Buy), at its copy when it lies inside the copied
// hierarchy; a lambda keeps calling what it captured, so prefab calls with an argument are best
// wired with AddPersistentListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>One stored call: target.method() or target.method(argument).</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public Object objectArgument;     // used when the method takes an engine object
        public string valueArgument;      // other argument (int, float, bool, string), invariant text
        public bool hasArgument;

        internal void Call()
        {
            if (target == null) return;  // destroyed or never set
            MethodInfo m = Find(target.GetType());
            if (m == null)
            {
                Debug.LogError("UnityEvent: no method " + method + " on " + target.name + " (" + target.GetType().Name + ")");
                return;
            }
            object[] args = new object[0];
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                if (typeof(Object).IsAssignableFrom(p)) args = new object[] { objectArgument };
                else if (p == typeof(string)) args = new object[] { valueArgument };
                else args = new object[] { Convert.ChangeType(valueArgument, p, CultureInfo.InvariantCulture) };
            }
            m.Invoke(target, args);
        }

        MethodInfo Find(Type t)
        {
            int count = hasArgument ? 1 : 0;
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == count) return m;
            return null;
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        List<UnityAction> listeners;

        List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Listeners.Add(call); }

        // Host side (the example's builders): calls wired as data, kept by Instantiate.
        public void AddPersistentListener(Object target, string method)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method });
        }
        public void AddPersistentListener(Object target, string method, Object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method, objectArgument = argument, hasArgument = true });
        }
        public void AddPersistentListener(Object target, string method, object argument)
        {
            if (argument is Object o) { AddPersistentListener(target, method, o); return; }
            persistentCalls.Add(new PersistentCall
            {
                target = target, method = method, hasArgument = true,
                valueArgument = Convert.ToString(argument, CultureInfo.InvariantCulture)
            });
        }

        /// <summary>
        /// Calls the persistent calls, then the added listeners, in order. A call that throws is
        /// logged with Debug.LogException and the rest still run.
        /// </summary>
        public void Invoke()
        {
            foreach (var p in persistentCalls.ToArray())
            {
                try { p.Call(); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var l in Listeners.ToArray())
            {
                try { l(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
