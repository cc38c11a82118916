// Not a Unity API: the host's part that the Unity engine plays, in a plain stand-in. It loads the scene,
// runs its frames and reports what the physics engine would find touching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		private static List<Routine> routines = new List<Routine>();

		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double resumeAt;
		}

		// A new scene starts from an empty object list and game time 0.
		public static void NewScene() {
			objects.Clear();
			routines.Clear();
			Time.now = 0;
			// Touches reported before the first frame act over the engine's fixed step of 0.02 s.
			Time.deltaTime = 0.02f;
			Input.held.Clear();
		}

		// Awake on every component, then Start, as the scene loads.
		public static void Load() {
			SendActive("Awake");
			SendActive("Start");
		}

		// One frame: FixedUpdate, then Update, then the coroutines that are due, on active objects only.
		public static void Frame(float deltaTime, IDictionary<string, float> axes, IEnumerable<string> buttons) {
			Input.axes = new Dictionary<string, float>(axes);
			Input.heldBefore = Input.held;
			Input.held = new HashSet<string>(buttons);
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			SendActive("FixedUpdate");
			SendActive("Update");
			foreach (Routine routine in routines.ToArray()) {
				// A hundredth of a millisecond lets a sum of float steps meet the wait it was meant to.
				if (routine.owner.gameObject.activeSelf && Time.now + 1e-5 >= routine.resumeAt && !Step(routine)) {
					routines.Remove(routine);
				}
			}
		}

		// a and b begin or stop touching. Nothing is sent while either collider is off or either object
		// inactive.
		public static void Touch(GameObject a, GameObject b, bool begin) {
			Collider ca = a.collider;
			Collider cb = b.collider;
			if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeSelf || !b.activeSelf) {
				return;
			}
			if (ca.isTrigger || cb.isTrigger) {
				Send(a, begin ? "OnTriggerEnter" : "OnTriggerExit", cb);
				Send(b, begin ? "OnTriggerEnter" : "OnTriggerExit", ca);
			} else {
				Send(a, begin ? "OnCollisionEnter" : "OnCollisionExit", Contact(a, b));
				Send(b, begin ? "OnCollisionEnter" : "OnCollisionExit", Contact(b, a));
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Routine routine = new Routine { owner = owner, steps = steps };
			if (Step(routine)) {
				routines.Add(routine);
			}
		}

		// Runs the coroutine up to its next WaitForSeconds; false once it has ended.
		private static bool Step(Routine routine) {
			if (!routine.steps.MoveNext()) {
				return false;
			}
			routine.resumeAt = Time.now + ((WaitForSeconds)routine.steps.Current).seconds;
			return true;
		}

		// The one contact point is the point of other's box nearest to the receiver's position.
		private static Collision Contact(GameObject receiver, GameObject other) {
			Vector3 p = receiver.transform.position;
			Vector3 c = other.transform.position;
			Vector3 h = other.transform.localScale * 0.5f;
			Vector3 point = new Vector3(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y), Math.Clamp(p.z, c.z - h.z, c.z + h.z));
			return new Collision { gameObject = other, contacts = new ContactPoint[] { new ContactPoint { point = point } } };
		}

		// The scripts deactivate objects while this runs, so it goes over a copy of the list.
		private static void SendActive(string message) {
			foreach (GameObject o in objects.ToArray()) {
				if (o.activeSelf) {
					Send(o, message);
				}
			}
		}

		// Calls the message by name on every MonoBehaviour of the object, private methods included.
		private static void Send(GameObject target, string message, params object[] args) {
			foreach (Component c in target.components.ToArray()) {
				MethodInfo method = c is MonoBehaviour ? c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (method != null) {
					method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
			}
		}
	}
}
