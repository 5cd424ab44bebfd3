// Stand-in for the Unity engine's math types (UnityEngine), with the members the scripts call.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
		public override string ToString () { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		// Unity's order: z first, then x, then y, all in degrees.
		public static Quaternion Euler (Vector3 e) { return Axis(Vector3.up, e.y) * Axis(Vector3.right, e.x) * Axis(Vector3.forward, e.z); }
		static Quaternion Axis (Vector3 a, float degrees) {
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(degrees * Math.PI / 360));
		}
		public static Quaternion LookRotation (Vector3 f) {
			double d = 180 / Math.PI;
			return Euler(new Vector3((float)(-Math.Atan2(f.y, Math.Sqrt(f.x * f.x + f.z * f.z)) * d), (float)(Math.Atan2(f.x, f.z) * d), 0));
		}
		internal static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0); } }
	}

	public static class Mathf {
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		static System.Random r = new System.Random();
		public static int Range (int min, int max) { return r.Next(min, max); }
		/// <summary>
		/// The result stays below max here, while Unity's float Range can return max itself.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)r.NextDouble() * (max - min); }
	}

	public static class Time {
		/// <summary>
		/// Both are fixed at 0.02, so every Step is exactly 0.02 s; in Unity deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static readonly float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
	}
}
