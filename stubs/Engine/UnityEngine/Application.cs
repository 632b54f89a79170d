// Stand-in for the Unity engine: Application, SystemInfo, WWW.EscapeURL, Debug and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The running application.</summary>
    public static class Application
    {
        /// <summary>URLs asked to be opened, in order (nothing is opened).</summary>
        public static readonly List<string> openedUrls = new List<string>();

        public static string identifier { get; set; } = "com.game.carbump";

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
        }
    }

    /// <summary>Facts about the device.</summary>
    public static class SystemInfo
    {
        private static string _deviceUniqueIdentifier;

        /// <summary>A device id, made once per machine and user from their names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_deviceUniqueIdentifier == null)
                {
                    byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    _deviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _deviceUniqueIdentifier;
            }
        }
    }

    /// <summary>Web helpers.</summary>
    public class WWW
    {
        /// <summary>Escapes a string for a URL query the way Unity's WWW does (space becomes '+').</summary>
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        }
    }

    /// <summary>The log.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>A set of layers; NameToLayer knows the project's named layers.</summary>
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI", "NGUITop" };

        public int value;

        /// <summary>The layer index of the name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == "" ? -1 : Array.IndexOf(_names, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }
}
