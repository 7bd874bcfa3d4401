// A plain stand-in for part of the Unity engine: legacy Animation and Mecanim Animator as timers.
// Clips are blank placeholders; nothing is posed or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default, ClampForever }

    public enum PlayMode { StopAll }

    /// <summary>
    /// A blank placeholder clip of length 1 s.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public float normalizedTime;
        public float speed = 1f;
        public WrapMode wrapMode;
        internal float length;
        internal bool playing;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : null;

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };

        /// <summary>
        /// An unknown name throws here, where Unity returns false.
        /// </summary>
        public bool IsPlaying(string name) => this[name].playing;

        /// <summary>
        /// A state already playing goes on; otherwise every other state stops and rewinds, and this
        /// one plays on from its own time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            // Here fadeLength and mode are ignored and the switch is instant, while Unity blends
            // over fadeLength.
            var state = this[animation];
            if (state.playing) { return; }
            foreach (var other in states.Values)
            {
                other.playing = false;
                other.normalizedTime = 0f;
            }
            state.playing = true;
        }

        public void Rewind(string name) => this[name].normalizedTime = 0f;

        internal void Advance(float dt)
        {
            if (!enabled) { return; }
            foreach (var state in states.Values)
            {
                if (state.playing) { state.normalizedTime += dt * state.speed / state.length; }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string tag;
        public float normalizedTime { get; internal set; }

        public bool IsTag(string tag) => this.tag == tag;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public string tag;
            public float length;
            public StateMachineBehaviour[] behaviours;
        }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        State current;
        AnimatorStateInfo info;

        /// <summary>
        /// Adds a state, in place of the controller asset.
        /// </summary>
        public void AddState(string name, string tag, float length, params StateMachineBehaviour[] behaviours) =>
            states[name] = new State { tag = tag, length = length, behaviours = behaviours };

        /// <summary>
        /// Leaves the current state and enters this one from time 0.
        /// </summary>
        public void Play(string stateName)
        {
            // Here the switch and the OnStateExit and OnStateEnter calls happen at once, and an
            // unknown name throws; Unity applies Play at the next Animator update and only logs a
            // warning for an unknown state.
            if (current != null)
            {
                foreach (var behaviour in current.behaviours) { behaviour.OnStateExit(this, info, 0); }
            }
            current = states[stateName];
            info = new AnimatorStateInfo { tag = current.tag };
            foreach (var behaviour in current.behaviours) { behaviour.OnStateEnter(this, info, 0); }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => info;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var value) ? value : 0;

        internal void Advance(float dt)
        {
            if (enabled && current != null) { info.normalizedTime += dt / current.length; }
        }
    }
}
