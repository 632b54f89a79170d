// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages found by reflection).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        /// <summary>The object this component is attached to.</summary>
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

    }

    /// <summary>A component that can be switched off.</summary>
    public class Behaviour : Component
    {
        /// <summary>A disabled behaviour gets no Start, Update, FixedUpdate or other message.</summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>The base of scripts: the engine sends it messages (Awake, Start, Update, ...) found by reflection.</summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal bool awoken;
        internal bool started;

        /// <summary>The most derived method of that name and parameter count, any visibility, or null.</summary>
        internal static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            (Type, string, int) key = (type, message, argCount);
            if (_methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls the message if the type has it; an exception is logged and counted as Unity would.</summary>
        internal void Call(string message, params object[] args)
        {
            MethodInfo m = FindMessage(GetType(), message, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e, this, message);
            }
        }
    }
}
