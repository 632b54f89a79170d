using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Game.Scripts;
using Assets.Game.Scripts.RaldaZo;
using ELROREL.UI;
using Example;
using TNet;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts on an empty engine with its own PlayerPrefs folder, a fixed seed, the game's statics as a
    /// fresh start has them, and the host's placeholder maps registered.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>The text of each alert that opened, in order.</summary>
        protected readonly List<string> _alerts = new List<string>();

        protected GameTest()
        {
            Host.Reset();
            Directory.CreateDirectory(_folder);
            PlayerPrefs.path = Path.Combine(_folder, "prefs.json");
            UnityEngine.Random.InitState(7);
            ResetStatics();
            // The RaldaZo server is looked for on this machine; where none listens a report fails at once.
            RaldaZoRanklistHelper.baseAddress = "http://127.0.0.1:9";
            TNManager.LeaveChannel();
            PlaceholderMap.Register();
            UIManager.onOpen += onOpen;
        }

        public void Dispose()
        {
            UIManager.onOpen -= onOpen;
            Exception[] exceptions = Host.exceptions.ToArray();
            Host.Reset();
            Directory.Delete(_folder, true);
            // A message that threw is logged and the frame goes on, as in Unity; a test still fails on it.
            Assert.Empty(exceptions);
        }

        private void onOpen(string name, GameObject go)
        {
            if (name == "UIAlert")
            {
                _alerts.Add(go.GetComponent<UIAlert>().lab_Text.text);
            }
        }

        /// <summary>
        /// Starts the game as the host does and runs until the start menu is up.
        /// </summary>
        protected static void StartToMenu()
        {
            new GameObject("GameStart").AddComponent<GameStart>();
            RunUntil(() => Find("but_Start") != null, 20);
        }

        /// <summary>
        /// Steps frames until the condition holds; fails after that many seconds.
        /// </summary>
        protected static void RunUntil(Func<bool> condition, float seconds)
        {
            for (int i = 0; i < seconds / Time.fixedDeltaTime; i++)
            {
                if (condition())
                {
                    return;
                }
                Host.Step();
            }
            Assert.True(condition(), "condition not met in " + seconds + " s; " + string.Join("; ", Host.exceptions));
        }

        /// <summary>
        /// The active object of that name that a screen listens on.
        /// </summary>
        protected static GameObject Find(string name)
        {
            foreach (UIEventListener listener in UnityEngine.Object.FindObjectsOfType<UIEventListener>())
            {
                if (listener.gameObject.name == name && listener.gameObject.activeInHierarchy)
                {
                    return listener.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// The active object of that type, or null.
        /// </summary>
        protected static T Get<T>() where T : Component
        {
            foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            {
                if (c.gameObject.activeInHierarchy)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Touches the named button and lets a frame pass.
        /// </summary>
        protected static void Press(string name)
        {
            GameObject button = Find(name);
            Assert.True(button != null, "no button " + name);
            UIEventListener.Press(button);
            Host.Step();
        }

        /// <summary>
        /// Every static field of the game as its type initializer left it.
        /// </summary>
        private static readonly List<KeyValuePair<FieldInfo, object>> _Statics = snapshotStatics(typeof(GameStart).Assembly);

        private static List<KeyValuePair<FieldInfo, object>> snapshotStatics(Assembly assembly)
        {
            List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        statics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                    }
                }
            }
            return statics;
        }

        /// <summary>
        /// Returns the game's statics to their first values; lists they hold are emptied.
        /// </summary>
        private static void ResetStatics()
        {
            foreach (KeyValuePair<FieldInfo, object> pair in _Statics)
            {
                pair.Key.SetValue(null, pair.Value);
                if (pair.Value is IList list && !list.IsFixedSize)
                {
                    list.Clear();
                }
            }
        }
    }
}
