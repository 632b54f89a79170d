// Stand-in for the Unity engine: GameObject, a named node holding components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A scene object: a transform plus components, active or not, with a tag and a layer.</summary>
    public sealed class GameObject : Object
    {
        /// <summary>Every live object of the scene (prefab assets loaded by Resources are not here).</summary>
        internal static List<GameObject> sceneObjects = new List<GameObject>();

        /// <summary>The object's components, the Transform first.</summary>
        internal List<Component> components = new List<Component>();

        /// <summary>True for a prefab asset (and its children): an inactive template outside the scene.</summary>
        internal bool isAsset;

        /// <summary>Set on a root by DontDestroyOnLoad.</summary>
        internal bool dontDestroyOnLoad;

        private bool _activeSelf = true;
        private string _tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            transform = t;
            if (!asset)
            {
                sceneObjects.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public string tag
        {
            get { return _tag; }
            set { _tag = value ?? "Untagged"; }
        }

        public int layer { get; set; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || isAsset || destroyed)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        /// <summary>Activates or deactivates the object; objects becoming active for the first time get Awake.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            if (value && activeInHierarchy)
            {
                AwakeTree();
            }
        }

        /// <summary>Runs Awake on every behaviour of this active subtree that has not had it yet.</summary>
        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    mb.Call("Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.AwakeTree();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (and those its [RequireComponent] asks for); runs Awake at once on an active object.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = CreateComponent(componentType);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.awoken = true;
                mb.Call("Awake");
            }
            return c;
        }

        /// <summary>Creates and attaches a component without sending it any message.</summary>
        internal Component CreateComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(rc.m_Type0) == null)
                {
                    CreateComponent(Concrete(rc.m_Type0));
                }
            }
            return AttachComponent(componentType);
        }

        /// <summary>Creates and attaches a component, ignoring [RequireComponent], without messages.</summary>
        internal Component AttachComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset)
            {
                Host.behaviours.Add(mb);
            }
            return c;
        }

        /// <summary>An abstract component type asked for by [RequireComponent] becomes a concrete one (a Collider is a box).</summary>
        internal static Type Concrete(Type type)
        {
            if (!type.IsAbstract)
            {
                return type;
            }
            Type box = type.Assembly.GetType("UnityEngine.BoxCollider");
            if (box != null && type.IsAssignableFrom(box))
            {
                return box;
            }
            foreach (Type t in type.Assembly.GetTypes())
            {
                if (!t.IsAbstract && type.IsAssignableFrom(t))
                {
                    return t;
                }
            }
            throw new ArgumentException("No concrete component for " + type.Name);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        /// <summary>
        /// Calls the named method (any visibility, declared or inherited, with as many parameters as <paramref name="args"/>)
        /// on every enabled MonoBehaviour of this object, if the object is active in the hierarchy.
        /// </summary>
        internal void Dispatch(string message, params object[] args)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
                {
                    mb.Call(message, args);
                }
            }
        }

    }
}
