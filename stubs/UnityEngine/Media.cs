// Stand-in for the Unity engine (not Unity's code): sound, animation, particles, renderers, text and UI, and the
// Unity Ads service. Nothing is drawn or heard: a sound, an animation's switch and an ad are said on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Sound: " + clip?.name);
        }

        public void Stop() { isPlaying = false; }
    }

    public sealed class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> bools = new HashSet<string>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;

        public void SetBool(string name, bool value)
        {
            if (value && bools.Add(name)) Console.WriteLine("Animation: " + this.name + " " + name);
            if (!value) bools.Remove(name);
        }
    }

    // a plain stand-in: no particles are drawn
    public sealed class ParticleSystem : Component
    {
        public void Play() { }
    }

    public sealed class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }

    public sealed class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Advertisements
{
    // the Unity Ads service's stand-in: no network
    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Console.WriteLine("Ads: started with game id " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady() => isInitialized;
        public static void Show() => Console.WriteLine("Ad shown");
    }
}
