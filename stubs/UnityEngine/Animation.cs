// Stand-in for UnityEngine's legacy Animation and the Animator (plain, for running the scripts off-device): states keep
// time, nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 30;
        internal bool loop;
    }

    public class AnimationState
    {
        public string name;
        public float time, speed = 1, length;
        public AnimationClip clip;
        public bool enabled;
        internal bool loop;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        // The clips by state name, kept so that Instantiate copies them; each copy makes its own states from them.
        [SerializeField] string[] names = new string[0];
        [SerializeField] AnimationClip[] clips = new AnimationClip[0];
        readonly List<AnimationState> states = new List<AnimationState>();

        List<AnimationState> States()
        {
            if (clip != null && !names.Contains(clip.name)) AddClip(clip, clip.name);
            for (int i = states.Count; i < names.Length; i++)
                states.Add(new AnimationState { name = names[i], clip = clips[i], length = clips[i].length, loop = clips[i].loop });
            return states;
        }

        public AnimationState this[string name] { get { return States().FirstOrDefault(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            names = names.Append(newName).ToArray();
            clips = clips.Append(clip).ToArray();
        }

        // A sub-clip of the frames first to last.
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool loop)
        {
            AddClip(new AnimationClip { name = newName, length = (lastFrame - firstFrame) / clip.frameRate, frameRate = clip.frameRate, loop = loop }, newName);
        }

        public bool Play() { return clip != null && Play(clip.name); }

        // Plays the state from its current time; the others stop and rewind.
        public bool Play(string animation)
        {
            AnimationState played = this[animation];
            if (played == null) return false;
            foreach (AnimationState s in states)
                if (s != played) { s.enabled = false; s.time = 0; }
            played.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States()) { s.enabled = false; s.time = 0; }
        }

        public bool isPlaying { get { return States().Any(s => s.enabled); } }
        public bool IsPlaying(string name) { return this[name]?.enabled == true; }
        public IEnumerator GetEnumerator() { return States().GetEnumerator(); }

        internal override void OnFrame()
        {
            if (!enabled) return;
            foreach (AnimationState s in States().Where(s => s.enabled))
            {
                s.time += s.speed * Time.deltaTime;
                if (!s.loop && (s.time > s.length || s.time < 0)) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }
}
