// Stand-in for the Spine runtime (namespace Spine): AnimationState with its tracks and TrackEntry,
// Animation, Event/EventData and Skeleton. It is a renderer's stand-in: no skeleton data and no
// bones. A track keeps its current animation and, on the simulated clock, fires the animation's
// own Events and its Complete (each loop, or once at the end) as the runtime does. Every animation
// lasts DefaultDuration unless Durations names it; the events an animation carries come from
// EventsOf (the skeleton files are not here).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        internal readonly float time;

        public Event(float time, EventData data) { this.time = time; Data = data; }

        public EventData Data { get; }
    }

    public class Animation
    {
        internal readonly Event[] events;
        internal readonly float duration;

        public Animation(string name, float duration, Event[] events) { Name = name; this.duration = duration; this.events = events; }

        public string Name { get; }
    }

    public class TrackEntry
    {
        internal float trackTime;
        internal bool ended;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        /// <summary>The entry queued after this one (the game queues none).</summary>
        public TrackEntry Next { get { return null; } }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        /// <summary>The length of an animation the stand-in knows nothing about.</summary>
        public static float DefaultDuration = 1f;

        /// <summary>Lengths of named animations, where they differ from DefaultDuration.</summary>
        public static readonly Dictionary<string, float> Durations = new Dictionary<string, float>();

        /// <summary>The names of the events an animation carries, spread evenly through it. By
        /// default an attack ("A_...") carries "act0" (its hit) and a skill use ("S_...") "act4".</summary>
        public static Func<string, string[]> EventsOf = DefaultEvents;

        static string[] DefaultEvents(string animationName)
        {
            if (animationName.StartsWith("A_", StringComparison.Ordinal)) return new[] { "act0" };
            if (animationName.StartsWith("S_", StringComparison.Ordinal)) return new[] { "act4" };
            return new string[0];
        }

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<Action> queue = new List<Action>();
        bool draining;

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        static Animation Find(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            float duration = Durations.TryGetValue(animationName, out float d) ? d : DefaultDuration;
            string[] names = EventsOf(animationName) ?? new string[0];
            Event[] events = new Event[names.Length];
            for (int i = 0; i < names.Length; i++) events[i] = new Event(duration * (i + 1) / (names.Length + 1), new EventData(names[i]));
            return new Animation(animationName, duration, events);
        }

        /// <summary>Replaces the track's animation (the old entry ends: its pending events are dropped).</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Find(animationName);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            if (tracks[trackIndex] != null) tracks[trackIndex].ended = true;
            TrackEntry entry = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= tracks.Count || tracks[trackIndex] == null) return;
            tracks[trackIndex].ended = true;
            tracks[trackIndex] = null;
        }

        public void ClearTracks()
        {
            foreach (TrackEntry entry in tracks)
                if (entry != null) entry.ended = true;
            tracks.Clear();
        }

        /// <summary>Advances every track by the given seconds, firing the events passed and the
        /// completions; handlers may set or clear tracks while they run.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            foreach (TrackEntry entry in tracks.ToArray())
            {
                if (entry == null || entry.ended) continue;
                float before = entry.trackTime;
                entry.trackTime += delta;
                QueueEvents(entry, before, entry.trackTime);
            }
            Drain();
        }

        void QueueEvents(TrackEntry entry, float from, float to)
        {
            Animation a = entry.Animation;
            float duration = a.duration;
            if (duration <= 0f || !entry.Loop)
            {
                if (from >= duration && (duration > 0f || from > 0f)) return;
                foreach (Event e in a.events)
                    if (e.time >= from && (e.time < to || e.time == duration && to >= duration)) QueueEvent(entry, e);
                if (to >= duration) queue.Add(() => FireComplete(entry));
                return;
            }
            int fromCycle = (int)Math.Floor(from / duration);
            int toCycle = (int)Math.Floor(to / duration);
            for (int cycle = fromCycle; cycle <= toCycle; cycle++)
            {
                float start = cycle == fromCycle ? from - cycle * duration : 0f;
                float stop = cycle == toCycle ? to - cycle * duration : duration;
                foreach (Event e in a.events)
                    if (e.time >= start && e.time < stop) QueueEvent(entry, e);
                if (cycle < toCycle) queue.Add(() => FireComplete(entry));
            }
        }

        void QueueEvent(TrackEntry entry, Event e)
        {
            queue.Add(() =>
            {
                if (!entry.ended) Event?.Invoke(entry, e);
            });
        }

        void FireComplete(TrackEntry entry)
        {
            if (!entry.ended) Complete?.Invoke(entry);
        }

        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                for (int i = 0; i < queue.Count; i++) queue[i]();
            }
            finally
            {
                queue.Clear();
                draining = false;
            }
        }
    }

    /// <summary>The skeleton's pose: the attachment shown in each slot (no bones are kept).</summary>
    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null) attachments.Remove(slotName);
            else attachments[slotName] = attachmentName;
        }

        /// <summary>Bones and slots back to the setup pose; slots show their setup attachments again.</summary>
        public void SetToSetupPose() { attachments.Clear(); }
    }
}
