// Part of the stand-in's Host: the input of one frame, as the host typed it.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class InputState
    {
        internal readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal readonly HashSet<string> down = new HashSet<string>();
        internal readonly HashSet<string> up = new HashSet<string>();
        internal readonly HashSet<string> held;
        internal readonly Dictionary<string, float> axes;
        internal readonly Dictionary<string, float> frameAxes = new Dictionary<string, float>();
        internal string click;

        internal InputState() : this(new HashSet<string>(), new Dictionary<string, float>()) { }

        internal InputState(HashSet<string> held, Dictionary<string, float> axes)
        {
            this.held = held;
            this.axes = axes;
        }

        /// <summary>What carries over to the next frame: held buttons and set axes.</summary>
        internal InputState Next()
        {
            return new InputState(new HashSet<string>(held), new Dictionary<string, float>(axes));
        }

        internal float Axis(string name)
        {
            float value;
            if (frameAxes.TryGetValue(name, out value)) return value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
