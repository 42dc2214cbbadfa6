// Stand-in for the Unity engine (UnityEngine), written for this project: AudioSource, AudioListener, Renderer, Material, RenderSettings, WWW (values only, no sound or drawing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        double started = -1;
        public bool isPlaying => started >= 0 && clip != null && (loop || Time.unscaledTimeD - started < clip.length);
        public float time => isPlaying ? (float)((Time.unscaledTimeD - started) % clip.length) : 0f;
        public void Play() { if (clip != null) started = Time.unscaledTimeD; }
        /// <summary>
        /// The delay is ignored and playback starts at once; in Unity it delays the start.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() => started = -1;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find returns a new Shader for any name and never null, while Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string prop, Color c) => props[prop] = c;
        public Color GetColor(string prop) => props.TryGetValue(prop, out object v) ? (Color)v : Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }


    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
    }

    // 没有网络: every request ends at once with an error
    public class WWW : System.IDisposable
    {
        public string url { get; }
        public WWW(string url) { this.url = url; }
        public WWW(string url, byte[] postData) : this(url) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) { }
        public float progress => 1f;
        public string error => "Cannot connect to destination host " + url + " (no network in this build)";
        public string text => "";
        public byte[] bytes => new byte[0];
        public void Dispose() { }
    }
}
