// Stand-in for Spine's Animation, Event and EventData: animations carry only a name and a
// duration (no timelines, since no skeleton data is shipped); the Spine runtime is not available
// here.
using System;

namespace Spine
{
    public class Animation
    {
        // Spine's sources sit in the game's own assembly in Unity, so src may read these internal
        // fields as well as the properties.
        internal string name;
        internal float duration;

        public Animation(string name, float duration)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.name = name;
            this.duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>The duration of the animation in seconds.</summary>
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class EventData
    {
        internal string name;

        public EventData(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.name = name;
        }

        public string Name { get { return name; } }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public string AudioPath { get; set; }
        public float Volume { get; set; } = 1f;
        public float Balance { get; set; }

        public override string ToString()
        {
            return name;
        }
    }

    public class Event
    {
        internal readonly EventData data;
        internal readonly float time;

        public Event(float time, EventData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.time = time;
            this.data = data;
            Int = data.Int;
            Float = data.Float;
            String = data.String;
        }

        public EventData Data { get { return data; } }
        public float Time { get { return time; } }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public float Volume { get; set; } = 1f;
        public float Balance { get; set; }

        public override string ToString()
        {
            return data.Name;
        }
    }
}
