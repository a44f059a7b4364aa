// Stand-in del motore Unity (UnityEngine): vettori, quaternioni, colori, Mathf, Random e AnimationCurve.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 up { get { return new Vector2(0, 1); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Equality here is exact for each component, unlike Unity, whose == also counts two
		/// vectors as equal when their difference is below a tiny epsilon.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }

		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		internal static Vector3 Dividi(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		static Vector3 Croce(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		internal static Vector3 Ruota(Quaternion q, Vector3 v) {
			var asse = new Vector3(q.x, q.y, q.z);
			Vector3 t = Croce(asse, v) * 2;
			return v + t * q.w + Croce(asse, t);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.Ruota(q, v); }

		internal static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static Quaternion Asse(float gradi, int asse) {
			double mezzo = gradi * Mathf.Deg2Rad / 2;
			var q = new Quaternion(0, 0, 0, (float)Math.Cos(mezzo));
			float s = (float)Math.Sin(mezzo);
			if (asse == 0) q.x = s;
			else if (asse == 1) q.y = s;
			else q.z = s;
			return q;
		}

		// Ordine di Unity: prima z, poi x, poi y
		internal static Quaternion Euler(Vector3 e) { return Asse(e.y, 1) * Asse(e.x, 0) * Asse(e.z, 2); }

		public Vector3 eulerAngles {
			get {
				double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				return new Vector3(Gradi(Math.Asin(Math.Clamp(-m12, -1, 1))), Gradi(Math.Atan2(m02, m22)), Gradi(Math.Atan2(m10, m11)));
			}
		}

		static float Gradi(double radianti) { return (float)((radianti * 180 / Math.PI % 360 + 360) % 360); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		internal static Color bianco { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }

		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}
	}

	public static class Random {
		static System.Random generatore = new System.Random();

		public static int seed { set { generatore = new System.Random(value); } }
		/// <summary>
		/// Values come from System.Random.NextDouble, so 1 is never returned, unlike Unity's
		/// Random.value, whose range includes 1.
		/// </summary>
		public static float value { get { return (float)generatore.NextDouble(); } }

		public static int Range(int min, int max) { return min >= max ? min : generatore.Next(min, max); }
	}

	public enum WrapMode { Default, Loop, PingPong }

	/// <summary>
	/// A key holds only time and value, with no tangents, so Evaluate blends each pair of keys with
	/// smoothstep; Unity gives the same curve only for keys built with zero tangents, as its
	/// Keyframe(time, value) constructor does.
	/// </summary>
	public struct Keyframe {
		internal float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve {
		Keyframe[] chiavi;

		public AnimationCurve(params Keyframe[] keys) { chiavi = keys; }

		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		public float Evaluate(float time) {
			if (chiavi.Length == 0) return 0;
			Keyframe primo = chiavi[0], ultimo = chiavi[chiavi.Length - 1];
			float durata = ultimo.time - primo.time;
			WrapMode modo = time < primo.time ? preWrapMode : postWrapMode;
			if (durata > 0 && (time < primo.time || time > ultimo.time) && modo != WrapMode.Default) {
				float giro = modo == WrapMode.Loop ? durata : 2 * durata;
				float t = ((time - primo.time) % giro + giro) % giro;
				time = primo.time + (t > durata ? giro - t : t);
			}
			if (time <= primo.time) return primo.value;
			if (time >= ultimo.time) return ultimo.value;
			int i = 1;
			while (chiavi[i].time < time) i++;
			Keyframe a = chiavi[i - 1], b = chiavi[i];
			float s = (time - a.time) / (b.time - a.time);
			return a.value + (b.value - a.value) * s * s * (3 - 2 * s);
		}
	}
}
