// A plain stand-in for part of the Unity engine: playable graphs, exposed references and timeline
// clips, as far as the game's timeline clip asset calls them. Nothing is played over time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Maps exposed names to scene objects; the host that plays a graph hands it in.
    /// </summary>
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(string id, out bool idValid);
    }

    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid) { return value as T; }
            }
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableGraph
    {
        readonly List<Playable> playables = new List<Playable>();
        IExposedPropertyTable resolver;
        bool started;

        public static PlayableGraph Create() => new PlayableGraph();

        public void SetResolver(IExposedPropertyTable resolver) => this.resolver = resolver;
        public IExposedPropertyTable GetResolver() => resolver;

        internal void Add(Playable playable) => playables.Add(playable);

        /// <summary>
        /// Starts the graph: each behaviour's OnGraphStart is called once.
        /// </summary>
        public void Play()
        {
            if (started) { return; }
            started = true;
            foreach (var playable in playables) { playable.behaviour.OnGraphStart(playable); }
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;

        /// <summary>
        /// Makes a field-by-field copy of the template for this graph.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            var copy = new T();
            if (template != null) { Engine.CopyFields(template, copy, null); }
            var playable = new ScriptPlayable<T> { behaviour = copy };
            graph.Add(playable);
            return playable;
        }

        public T GetBehaviour() => behaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { behaviour = playable.behaviour };
        public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T> { behaviour = (T)playable.behaviour };
    }
}

namespace UnityEngine.Timeline
{
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public double start;
        public string displayName;
        public Object asset;
    }
}
