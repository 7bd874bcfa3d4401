// A plain stand-in for part of the Unity engine: renderers, materials and audio sources hold
// values only; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var value) ? value : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [System.NonSerialized] bool ownMaterial;

        /// <summary>
        /// This renderer's own copy of its material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        float level = 1f;

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float volume { get => level; set => level = value < 0f ? 0f : value > 1f ? 1f : value; }
    }
}
