// Plain stand-in for Unity's animation, particle and sound types: state is kept and read back, nothing plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        private T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        /// <summary>
        /// A trigger is stored as true and stays set until overwritten, whereas Unity resets it
        /// once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
    }

    public class AnimationClip : Object { }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private List<AnimationState> m_States = new List<AnimationState>();
        [NonSerialized] private string playing;

        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing == name;
        public AnimationState this[string name] => m_States.Find(s => s.name == name);
        public AnimationClip GetClip(string name) => this[name]?.clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState { name = newName, clip = clip });
        }

        public bool Play()
        {
            if (m_Clip == null) return false;
            AnimationState s = m_States.Find(x => x.clip == m_Clip);
            playing = s != null ? s.name : m_Clip.name;
            return true;
        }
        public bool Play(string name)
        {
            if (this[name] == null) return false;
            playing = name;
            return true;
        }
        public void Stop() => playing = null;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particleCount = 0;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
