// Stand-in for the Unity engine: the player loop, advanced frame by frame by the host program (no real Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop Unity's player would run. The host registers scene builders and calls <see cref="Step"/> once a frame:
    /// pending Starts, fixed 0.02 s steps (FixedUpdate, then physics) while scaled time allows, Start for new behaviours,
    /// Update, <see cref="afterUpdate"/>, LateUpdate, then the frame's destroys and a pending scene load.
    /// </summary>
    public static class Host
    {
        /// <summary>Length of a frame and of a fixed step, in seconds.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Behaviours of scene objects, in creation order.</summary>
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        /// <summary>Exceptions thrown by messages; Unity logs them and goes on, so does this loop.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static string _pendingScene;
        private static float _accumulator;

        /// <summary>Runs every frame after Update with the unscaled frame time (tweens, animations, timers tick here).</summary>
        internal static event Action<float> afterUpdate;

        /// <summary>Registers the builder of a scene; "*" builds every name that has no builder of its own.</summary>
        public static void RegisterScene(string sceneName, Action build)
        {
            _scenes[sceneName] = build;
        }

        /// <summary>Advances one frame.</summary>
        public static void Step()
        {
            // What the host destroyed between frames (a touch handled outside the loop) is gone before this one.
            ProcessDestroys();
            float dt = FrameTime * Time.timeScale;
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = dt;
            Time.time += dt;
            RunStarts();
            _accumulator += dt;
            while (_accumulator >= FrameTime - 1e-5f)
            {
                _accumulator -= FrameTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            RunStarts();
            Send("Update");
            if (afterUpdate != null)
            {
                foreach (Action<float> a in afterUpdate.GetInvocationList())
                {
                    try
                    {
                        a(FrameTime);
                    }
                    catch (Exception e)
                    {
                        ReportException(e, null, "afterUpdate");
                    }
                }
            }
            Send("LateUpdate");
            ProcessDestroys();
            LoadPendingScene();
        }

        /// <summary>Steps frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Destroys every object (kept ones too) without messages and returns time, scenes and Resources to the start. For tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.sceneObjects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            GameObject.sceneObjects.Clear();
            behaviours.Clear();
            _destroys.Clear();
            _scenes.Clear();
            _pendingScene = null;
            _accumulator = 0f;
            exceptions.Clear();
            Resources.ClearCache();
            Time.Reset();
        }

        /// <summary>Asks for a scene load at the end of the current frame.</summary>
        internal static void RequestScene(string sceneName)
        {
            _pendingScene = sceneName;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _destroys.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }

        internal static void ReportException(Exception e, Object context, string message)
        {
            exceptions.Add(e);
            Console.Error.WriteLine("Exception in " + (context == null ? "" : context.GetType().Name + ".") + message + ": " + e);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.Call(message);
                }
            }
        }

        private static void ProcessDestroys()
        {
            if (_destroys.Count == 0)
            {
                return;
            }
            List<KeyValuePair<Object, float>> due = _destroys.FindAll(d => d.Value <= Time.time);
            _destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due)
            {
                DestroyNow(d.Key);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Destroys an object now: OnDestroy for its awoken behaviours, then it (and its subtree) is gone and equals null.</summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            mb.Call("OnDestroy");
                        }
                    }
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    GameObject.sceneObjects.Remove(g);
                }
            }
            else if (obj is Component component)
            {
                if (component is Transform)
                {
                    return;
                }
                if (component is MonoBehaviour mb && mb.awoken)
                {
                    mb.Call("OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the pending scene.</summary>
        private static void LoadPendingScene()
        {
            if (_pendingScene == null)
            {
                return;
            }
            string sceneName = _pendingScene;
            _pendingScene = null;
            foreach (GameObject go in GameObject.sceneObjects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            SceneManagement.SceneManager.activeSceneName = sceneName;
            if (_scenes.TryGetValue(sceneName, out Action build) || _scenes.TryGetValue("*", out build))
            {
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    ReportException(e, null, "building scene " + sceneName);
                }
            }
        }
    }
}
