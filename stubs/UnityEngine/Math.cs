// A plain stand-in for the Unity engine, not Unity's code: the vector, rotation and colour types that
// the scripts call, written from their callers.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z); } }
		// A zero vector has no direction and stays zero.
		public Vector3 normalized { get { return this.magnitude > 0 ? this * (1 / this.magnitude) : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		// t is kept between 0 and 1.
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
		}
	}

	// A rotation, kept as the three axes that it turns x, y and z into.
	public struct Quaternion {
		private Vector3 right;
		private Vector3 up;
		private Vector3 forward;

		public static Quaternion identity {
			get { return new Quaternion { right = new Vector3(1, 0, 0), up = Vector3.up, forward = new Vector3(0, 0, 1) }; }
		}

		// Turns z along forward and y as near to upwards as forward allows.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			return new Quaternion { right = r, up = Vector3.Cross(f, r), forward = f };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			return rotation.right * point.x + rotation.up * point.y + rotation.forward * point.z;
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	// Nothing is drawn, so only the alpha that the scripts set is kept.
	public struct Color {
		public float a;
	}
}
