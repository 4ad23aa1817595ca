// Stand-in for the Unity engine's media components and assets: Animation, AnimationClip, AudioSource, AudioClip,
// Light, Texture, Texture2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    // Play(name) runs for the clip's length (1 s when no clip of that name was added); isPlaying tells it.
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] string playing;
        [NonSerialized] double start, end;

        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); }
        public bool Play(string animation)
        {
            AnimationClip c = clips.Find(x => x.name == animation);
            playing = animation;
            start = Engine.time;
            end = start + (c != null ? c.length : 1f);
            return true;
        }
        public bool isPlaying { get { return playing != null && Engine.time < end - 1e-6; } }
        public bool IsPlaying(string name) { return playing == name && isPlaying; }
        public AnimationState this[string name] { get { return new AnimationState { time = IsPlaying(name) ? (float)(Engine.time - start) : 0f }; } }
    }

    public class AnimationState
    {
        public float time;
    }

    public class AudioClip : Object
    {
    }

    // Plays (as state only) while enabled on an active object; the clip starts on activation (play on awake).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float maxDistance = 500f;
        [NonSerialized] bool playing, live;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = live && clip != null; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        internal void Activate(bool on)
        {
            if (on && !live) playing = clip != null;
            if (!on) playing = false;
            live = on;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
