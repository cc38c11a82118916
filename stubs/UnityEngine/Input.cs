// A plain stand-in for the Unity engine, not Unity's code: input and time, fed by Host one frame at a
// time.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Input {
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> heldBefore = new HashSet<string>();

		// Axes are not smoothed here, so both give the value that the host fed.
		public static float GetAxis(string axisName) {
			return axes.GetValueOrDefault(axisName);
		}

		public static float GetAxisRaw(string axisName) {
			return GetAxis(axisName);
		}

		public static bool GetButton(string buttonName) {
			return held.Contains(buttonName);
		}

		// True only in the first frame that the button is held.
		public static bool GetButtonDown(string buttonName) {
			return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
		}
	}

	public static class Time {
		// Kept in double, so the sum of many frames stays exact enough for the waits.
		internal static double now;

		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
	}
}
