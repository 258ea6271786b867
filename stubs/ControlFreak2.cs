// Stand-in for Control Freak 2, the on-screen stick library: a device stand-in whose axes are set
// from code by name, as the on-screen sticks set them.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>Device stand-in: what the stick bound to this axis reports.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void Reset() => axes.Clear();
    }
}
