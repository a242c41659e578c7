// Stand-in for the Unity engine (not Unity): Vector2, Vector3, Quaternion, Mathf, Color, Color32 and
// AnimationCurve, with Unity's formulas.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0F);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0F, 0F, 0F); } }
		public static Vector3 one { get { return new Vector3 (1F, 1F, 1F); } }
		public static Vector3 up { get { return new Vector3 (0F, 1F, 0F); } }

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1E-05F ? this / m : zero;
			}
		}

		public static Vector3 Scale (Vector3 a, Vector3 b) {
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static bool operator == (Vector3 a, Vector3 b) {
			return (a - b).magnitude < 1E-05F;
		}

		public static bool operator != (Vector3 a, Vector3 b) {
			return !(a == b);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0F, 0F, 0F, 1F); } }

		/// <summary>Rotates about z, then x, then y, as Unity does.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			float hx = x * Mathf.Deg2Rad * 0.5F, hy = y * Mathf.Deg2Rad * 0.5F, hz = z * Mathf.Deg2Rad * 0.5F;
			Quaternion qx = new Quaternion (Mathf.Sin (hx), 0F, 0F, Mathf.Cos (hx));
			Quaternion qy = new Quaternion (0F, Mathf.Sin (hy), 0F, Mathf.Cos (hy));
			Quaternion qz = new Quaternion (0F, 0F, Mathf.Sin (hz), Mathf.Cos (hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler (Vector3 euler) {
			return Euler (euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles {
			get {
				float m12 = 2F * (y * z - x * w);
				float ex, ey, ez;
				if (Math.Abs (m12) < 0.99999F) {
					ex = Mathf.Asin (-m12);
					ey = Mathf.Atan2 (2F * (x * z + y * w), 1F - 2F * (x * x + y * y));
					ez = Mathf.Atan2 (2F * (x * y + z * w), 1F - 2F * (x * x + z * z));
				} else {
					ex = m12 < 0F ? Mathf.PI / 2F : -Mathf.PI / 2F;
					ey = Mathf.Atan2 (-2F * (x * z - y * w), 1F - 2F * (y * y + z * z));
					ez = 0F;
				}
				return new Vector3 (Wrap (ex * Mathf.Rad2Deg), Wrap (ey * Mathf.Rad2Deg), Wrap (ez * Mathf.Rad2Deg));
			}
		}

		private static float Wrap (float angle) {
			angle %= 360F;
			return angle < 0F ? angle + 360F : angle;
		}

		public static Quaternion Inverse (Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01 (t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0F) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa, wb;
			if (dot > 0.9995F) {
				wa = 1F - t;
				wb = t;
			} else {
				float theta = (float)Math.Acos (dot);
				float sin = Mathf.Sin (theta);
				wa = Mathf.Sin ((1F - t) * theta) / sin;
				wb = Mathf.Sin (t * theta) / sin;
			}
			Quaternion q = new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float n = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross (up, f).normalized;
			Vector3 u = Vector3.Cross (f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0F) {
				float s = Mathf.Sqrt (trace + 1F) * 2F;
				return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25F * s);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt (1F + r.x - u.y - f.z) * 2F;
				return new Quaternion (0.25F * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = Mathf.Sqrt (1F + u.y - r.x - f.z) * 2F;
				return new Quaternion ((u.x + r.y) / s, 0.25F * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float s2 = Mathf.Sqrt (1F + f.z - r.x - u.y) * 2F;
			return new Quaternion ((f.x + r.z) / s2, (f.y + u.z) / s2, 0.25F * s2, (r.y - u.x) / s2);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0F) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180F;
		public const float Rad2Deg = 180F / PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int i) { return Math.Abs (i); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Clamp01 (float f) { return f < 0F ? 0F : (f > 1F ? 1F : f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Asin (float f) { return (float)Math.Asin (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a = 1F) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Keyframe {
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe (float time, float value) {
			this.time = time;
			this.value = value;
			inTangent = 0F;
			outTangent = 0F;
		}
	}

	public class AnimationCurve {
		private readonly Keyframe[] keys;

		public AnimationCurve (params Keyframe[] keys) {
			this.keys = keys;
		}

		/// <summary>Cubic Hermite between the two keys around time; clamped outside them.</summary>
		public float Evaluate (float time) {
			// An empty curve throws here in this stub, unlike Unity, which gives 0.
			if (time <= keys [0].time)
				return keys [0].value;
			for (int i = 1; i < keys.Length; i++) {
				Keyframe k0 = keys [i - 1], k1 = keys [i];
				if (time <= k1.time) {
					float dt = k1.time - k0.time;
					float t = (time - k0.time) / dt;
					float t2 = t * t, t3 = t2 * t;
					return (2F * t3 - 3F * t2 + 1F) * k0.value + (t3 - 2F * t2 + t) * k0.outTangent * dt
						+ (-2F * t3 + 3F * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
				}
			}
			return keys [keys.Length - 1].value;
		}
	}
}
