// Stand-in for the Unity engine: Renderer, Material and Texture/Texture2D. Nothing is drawn; materials keep their floats.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A material: here just its named float properties (0 until set).</summary>
    public class Material : Object
    {
        private Dictionary<string, float> _floats = new Dictionary<string, float>();

        /// <summary>The main colour.</summary>
        public Color color = Color.white;

        public Material()
        {
        }

        /// <summary>A copy of <paramref name="source"/> with its own properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out float value) ? value : 0f;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    /// <summary>Draws an object with a material (here it only holds the material).</summary>
    public class Renderer : Component
    {
        /// <summary>The material shared with the prefab and its copies (until <see cref="material"/> is used).</summary>
        public Material sharedMaterial;

        /// <summary>The renderer that made <see cref="sharedMaterial"/> its own; a copied renderer makes its own again.</summary>
        private int _materialOwner;

        /// <summary>This renderer's own material: on first use a copy of the shared one replaces it, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null || _materialOwner != GetInstanceID())
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    _materialOwner = GetInstanceID();
                }
                return sharedMaterial;
            }
        }
    }

    /// <summary>An image. A placeholder (art that isn't there) is 2 by 2 pixels.</summary>
    public class Texture : Object
    {
        public int width = 2;
        public int height = 2;
    }

    public class Texture2D : Texture
    {
    }
}
