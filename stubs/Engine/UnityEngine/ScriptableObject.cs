// Stand-in for the Unity engine: ScriptableObject (a data asset) and TextAsset (a text file from Resources).
using System;

namespace UnityEngine
{
    /// <summary>A data asset (loaded by Resources from JSON, or created by CreateInstance).</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    /// <summary>A text file from Resources.</summary>
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text ?? "";
        }

        public string text
        {
            get { return _text; }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
