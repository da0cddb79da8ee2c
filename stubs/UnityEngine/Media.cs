// Stand-in for Unity's sound, animation, particles and light; they keep their state and advance with Time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // The length is the WAV's data size over its byte rate.
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int byteRate = 0, dataSize = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, i, 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(wav, i + 16);
                }
                else if (id == "data")
                {
                    dataSize = BitConverter.ToInt32(wav, i + 4);
                }
            }
            return new AudioClip { name = name, length = byteRate > 0 ? (float)dataSize / byteRate : 0 };
        }
    }

    public class AudioSource : Behaviour
    {
        float played;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            played = 0;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void Update()
        {
            played += Time.deltaTime;
            if (isPlaying && !loop && played >= clip.length)
            {
                isPlaying = false;
            }
        }

        public override string ToString()
        {
            return "AudioSource " + (clip != null ? clip.name : "none") + (isPlaying ? " playing" : " stopped") + (mute ? " muted" : "");
        }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float weight { get; set; } = 1;
        // A state that is enabled is playing.
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
    }

    // Plays its first clip each time its object becomes active, as "Play Automatically" does.
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        internal void SetClips(string clips)
        {
            foreach (string spec in clips.Split(','))
            {
                string[] nameLength = spec.Split('=');
                if (nameLength.Length == 2)
                {
                    AnimationClip c = new AnimationClip { name = nameLength[0].Trim(), length = float.Parse(nameLength[1], System.Globalization.CultureInfo.InvariantCulture) };
                    states.Add(new AnimationState { name = c.name, clip = c });
                }
            }
        }

        public AnimationClip clip { get { return states.Count > 0 ? states[0].clip : null; } }

        public WrapMode wrapMode
        {
            set { states.ForEach(s => s.wrapMode = value); }
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            states.ForEach(s => s.enabled = s == state && s.enabled);
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        // Stopping rewinds.
        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0;
            }
        }

        // Applies the states to the model; there are no meshes here.
        public void Sample()
        {
        }

        void Update()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled)
                {
                    continue;
                }
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && s.wrapMode != WrapMode.Loop)
                {
                    s.enabled = false;
                    s.time = 0;
                }
            }
        }

        internal override void OnBecameActive() { Play(); }
        internal override void OnBecameInactive() { Stop(); }

        public override string ToString()
        {
            AnimationState playing = states.Find(s => s.enabled);
            return "Animation " + (playing != null ? "playing " + playing.name : "stopped");
        }
    }

    // Waits for Play; stops after its duration unless it loops.
    public class ParticleSystem : Component
    {
        float played;
        bool emissionEnabled = true;

        public bool isPlaying { get; private set; }
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5;

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            isPlaying = true;
            played = 0;
        }

        public void Stop() { isPlaying = false; }

        public void Emit(int count)
        {
        }

        public void Simulate(float t)
        {
            Advance(t);
        }

        void Update() { Advance(Time.deltaTime); }

        void Advance(float t)
        {
            played += t;
            if (isPlaying && !loop && played >= duration)
            {
                isPlaying = false;
            }
        }

        public override string ToString()
        {
            return "ParticleSystem " + (isPlaying ? "playing" : "stopped") + (emissionEnabled ? "" : " emission off");
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;

        public override string ToString() { return string.Format("Light {0:F2}", intensity); }
    }
}
