// Stand-in for the Unity engine (UnityEngine), written for this project: legacy Animation whose states advance with time, AnimationCurve, ParticleSystem.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        internal Animation owner;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float length => clip.length;
        public float time { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [SerializeField] string defaultClip;
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip
        {
            get => GetClip(defaultClip) ?? clips.FirstOrDefault();
            set { if (value != null && GetClip(value.name) == null) clips.Add(value); defaultClip = value?.name; }
        }
        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (states.TryGetValue(name, out AnimationState s)) return s;
                AnimationClip c = GetClip(name);
                if (c == null) return null;
                return states[name] = new AnimationState { owner = this, clip = c, name = name, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
            }
        }
        public AnimationClip GetClip(string name) => name == null ? null : clips.FirstOrDefault(c => c != null && c.name == name);
        public bool isPlaying => clips.Any(c => this[c.name].enabled);
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
        public bool Play(string name, PlayMode mode)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            // The PlayMode is ignored and every other clip is stopped whatever its layer, while
            // Unity's StopSameLayer stops only clips on the same layer.
            foreach (AnimationClip c in clips) if (c.name != name) Stop(c.name);
            if (!s.enabled) { s.time = 0; s.enabled = true; }
            return true;
        }
        public void Stop() { foreach (AnimationClip c in clips) Stop(c.name); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        /// <summary>
        /// Sample does nothing here; Unity applies the current state values to the object.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() => clips.Select(c => this[c.name]).ToList().GetEnumerator();

        internal void Step(float dt)
        {
            foreach (AnimationState s in states.Values.ToArray())
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (s.length <= 0 || s.time < s.length) continue;
                // PingPong wraps like Loop here, instead of playing backwards on alternate passes
                // as in Unity.
                if (w == WrapMode.Loop || w == WrapMode.PingPong) s.time %= s.length;
                else if (w == WrapMode.ClampForever) s.time = s.length;
                else { s.enabled = false; s.time = 0; }
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;
        /// <summary>
        /// Keys are joined by straight lines, while Unity interpolates with each key's tangents.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true, playOnAwake = true;
        [SerializeField] bool playing;
        public bool isPlaying => playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var p in Children()) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.playing = false; }
        /// <summary>
        /// Clear does nothing here; Unity removes the live particles.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        IEnumerable<ParticleSystem> Children() => gameObject.GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }
}
