// Stand-in for TNet and its server: this client alone in its channel; joining loads the scene, creating calls the RCC here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TNet
{
    /// <summary>
    /// The network manager. There is no server: this client is alone in the channel it joins, and
    /// everything it sends to the channel happens here at once.
    /// </summary>
    public static class TNManager
    {
        private static Dictionary<string, MethodInfo> _rccs = new Dictionary<string, MethodInfo>();

        public static bool isInChannel { get; private set; }

        /// <summary>The channel joined last (0 when none).</summary>
        public static int channelID { get; private set; }

        /// <summary>
        /// Joins the channel (nobody else is there) and loads its scene.
        /// </summary>
        public static void JoinChannel(int channelID, string levelName)
        {
            TNManager.channelID = channelID;
            isInChannel = true;
            if (!string.IsNullOrEmpty(levelName))
            {
                SceneManager.LoadScene(levelName);
            }
        }

        public static void LeaveChannel()
        {
            isInChannel = false;
            channelID = 0;
        }

        /// <summary>
        /// Loads the prefab from Resources and creates the object by calling the static [RCC]
        /// method of that name with the prefab and the arguments; the object it returns joins the
        /// channel.
        /// </summary>
        public static void Instantiate(int channelID, string rccFuncName, string path, bool persistent, params object[] objs)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("TNManager.Instantiate: no prefab at " + path);
                return;
            }
            MethodInfo rcc = findRCC(rccFuncName);
            if (rcc == null)
            {
                Debug.LogError("TNManager.Instantiate: no [RCC] method " + rccFuncName);
                return;
            }

            object[] args = new object[(objs == null ? 0 : objs.Length) + 1];
            args[0] = prefab;
            if (objs != null)
            {
                Array.Copy(objs, 0, args, 1, objs.Length);
            }
            GameObject go = rcc.Invoke(null, args) as GameObject;
            if (go != null)
            {
                TNObject tno = go.GetComponent<TNObject>();
                if (tno != null)
                {
                    tno.channelID = channelID;
                }
            }
        }

        /// <summary>
        /// The static [RCC] method of that name in the loaded assemblies.
        /// </summary>
        private static MethodInfo findRCC(string name)
        {
            MethodInfo found;
            if (_rccs.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null)
                    {
                        continue;
                    }
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == name && method.IsDefined(typeof(RCC), false))
                        {
                            _rccs[name] = method;
                            return method;
                        }
                    }
                }
            }
            return null;
        }
    }
}
