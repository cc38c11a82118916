// A plain stand-in for the Unity engine, not Unity's code: the objects, components and transforms
// that the scripts call, written from their callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		// True while the object exists; nothing is destroyed here, so while it is not null.
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null);
		}
	}

	public class GameObject : Object {
		public string name;
		public int layer;
		internal List<Component> components = new List<Component>();

		// The object joins the scene that Host.NewScene began, with its Transform.
		public GameObject(string name) {
			this.name = name;
			this.activeSelf = true;
			this.AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf { get; private set; }
		public Transform transform { get { return this.GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return this.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return this.GetComponent<Collider>(); } }
		public Renderer renderer { get { return this.GetComponent<Renderer>(); } }

		public void SetActive(bool value) {
			this.activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in this.components) {
				if (c is T found) {
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			this.components.Add(c);
			return c;
		}

		// Finds only active objects, as the engine does.
		public static GameObject Find(string name) {
			foreach (GameObject o in Host.objects) {
				if (o.activeSelf && o.name == name) {
					return o;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return this.gameObject.transform; } }
		public Collider collider { get { return this.gameObject.collider; } }

		public T GetComponent<T>() where T : Component {
			return this.gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		// Runs the coroutine at once up to its first yield; Host resumes it when its wait has passed.
		public void StartCoroutine(IEnumerator routine) {
			Host.StartCoroutine(this, routine);
		}
	}

	public enum Space { World, Self }

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		// Only kept: a parent here does not carry its children along.
		public Transform parent;

		public Vector3 forward { get { return this.rotation * new Vector3(0, 0, 1); } }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			this.rotation = Quaternion.LookRotation(worldPosition - this.position, worldUp);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			this.position = this.position + (relativeTo == Space.World ? translation : this.rotation * translation);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
