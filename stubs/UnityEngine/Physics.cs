// A plain stand-in for the Unity engine, not Unity's code: bodies, colliders and what touches report.
// No physics is simulated: no gravity, no motion from velocity, no collision detection; Host.Touch
// reports what the physics engine would find.
namespace UnityEngine {

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		// Only kept: nothing falls here.
		public bool useGravity = true;

		// A force acts over this frame's deltaTime, an impulse at once; both are divided by mass.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			this.velocity = this.velocity + force * ((mode == ForceMode.Impulse ? 1 : Time.deltaTime) / this.mass);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public class Material {
		public Color color = new Color { a = 1 };
	}

	// Nothing is drawn; the renderer only holds its material.
	public class Renderer : Component {
		public Material material = new Material();
	}
}
