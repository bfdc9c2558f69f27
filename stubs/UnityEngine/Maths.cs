// Stand-in for the Unity engine, written from what src/ calls: vectors, colours, bounds, layers and Mathf.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0) {
		}

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (length <= maxDistanceDelta) return target;
			float f = maxDistanceDelta / length;
			return current + new Vector3(d.x * f, d.y * f, d.z * f);
		}
	}

	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		// Touching edges count as overlap.
		public bool Intersects(Bounds other) {
			// Only x and y are compared; Unity's Bounds.Intersects also requires overlap in z.
			return Math.Abs(center.x - other.center.x) <= (size.x + other.size.x) / 2 && Math.Abs(center.y - other.center.y) <= (size.y + other.size.y) / 2;
		}
	}

	public struct LayerMask {
		public int value;

		public static int NameToLayer(string layerName) {
			// Only "Default" is known here and any other name gives -1, whereas Unity also maps
			// its other built-in and project layer names to their indices.
			return layerName == "Default" ? 0 : -1;
		}

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
	}

	public static class Mathf {
		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}

		public static float Max(float a, float b) {
			return Math.Max(a, b);
		}

		public static int Clamp(int value, int min, int max) {
			return Math.Clamp(value, min, max);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}
}
