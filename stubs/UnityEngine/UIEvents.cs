// Stand-in for UnityEngine.Events (UnityEvent, UnityAction): code listeners plus the persistent
// calls that a view (prefab) names, invoked like Unity's inspector-wired events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A no-argument call of `target`'s method `methodName`, public or private.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;

        /// <summary>
        /// Only calls with no arguments work in this stub. Unity's persistent calls can also pass a
        /// fixed int, float, string, bool or object argument.
        /// </summary>
        public void Invoke()
        {
            if (target == null)
            {
                return;
            }
            MethodInfo method = null;
            for (Type type = target.GetType(); method == null && type != null && type != typeof(object); type = type.BaseType)
            {
                method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (method == null)
            {
                Debug.LogError("UnityEvent: no method " + methodName + "() on " + target);
                return;
            }
            method.Invoke(method.IsStatic ? null : target, null);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Calls wired in a view; Instantiate copies them with targets remapped to the clone.</summary>
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        [NonSerialized]
        private List<Delegate> m_Calls;

        private List<Delegate> calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        /// <summary>Stand-in for the inspector: used by the view loader.</summary>
        public void AddPersistentCall(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        protected void AddCall(Delegate call)
        {
            calls.Add(call);
        }

        protected void Dispatch(Action<Delegate> invoke)
        {
            List<Action> run = new List<Action>();
            foreach (PersistentCall p in persistentCalls)
            {
                run.Add(p.Invoke);
            }
            foreach (Delegate d in calls)
            {
                Object owner = d.Target as Object;
                if (d.Target is Object && owner == null)
                {
                    continue;
                }
                run.Add(() => invoke(d));
            }
            foreach (Action a in run)
            {
                // Each call's exception is logged here and the remaining calls still run, whereas
                // Unity's UnityEvent.Invoke lets the exception propagate.
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Engine.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            Dispatch(d => ((UnityAction)d)());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// In this stub, persistent calls run without arg0 and no code listener can be added. Unity
        /// passes arg0 to listeners wired dynamically or added through AddListener.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            Dispatch(d => ((UnityAction<T0>)d)(arg0));
        }
    }
}
