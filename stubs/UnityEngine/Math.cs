// Stand-in for the engine's math types (Vector2/3, Quaternion, Matrix4x4, Rect, Color, Mathf, Random).
// Left-handed like the engine: y up, z forward, positive yaw turns clockwise seen from above.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// The engine's order: z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0)
			{
				float s = (float)Math.Sqrt(trace + 1) * 2;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 r = this * new Vector3(1, 0, 0), u = this * Vector3.up, f = this * Vector3.forward;
				float ex = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1));
				float ey = (float)Math.Atan2(f.x, f.z);
				float ez = (float)Math.Atan2(r.y, u.y);
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}

		static float Deg(float rad)
		{
			float d = (float)(rad * 180 / Math.PI);
			d = Mathf.Repeat(d, 360);
			return d > 359.999f ? 0 : d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Prints the Euler angles, unlike Unity, which prints the x, y, z and w components.
		/// </summary>
		public override string ToString() { return eulerAngles.ToString(); }
	}

	public struct Matrix4x4
	{
		// Column-vector convention as in the engine: m[row, col], translation in column 3.
		System.Numerics.Matrix4x4 m;

		Matrix4x4(System.Numerics.Matrix4x4 m) { this.m = m; }

		public static Matrix4x4 identity { get { return new Matrix4x4(System.Numerics.Matrix4x4.Identity); } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0, 0), u = q * new Vector3(0, s.y, 0), f = q * new Vector3(0, 0, s.z);
			return new Matrix4x4(new System.Numerics.Matrix4x4(
				r.x, u.x, f.x, pos.x,
				r.y, u.y, f.y, pos.y,
				r.z, u.z, f.z, pos.z,
				0, 0, 0, 1));
		}

		public Matrix4x4 inverse
		{
			get
			{
				System.Numerics.Matrix4x4 inv;
				System.Numerics.Matrix4x4.Invert(m, out inv);
				return new Matrix4x4(inv);
			}
		}

		public Vector3 MultiplyPoint(Vector3 v)
		{
			return new Vector3(m.M11 * v.x + m.M12 * v.y + m.M13 * v.z + m.M14,
				m.M21 * v.x + m.M22 * v.y + m.M23 * v.z + m.M24,
				m.M31 * v.x + m.M32 * v.y + m.M33 * v.z + m.M34);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4(a.m * b.m); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		// As in the engine, zero counts as positive.
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		/// <summary>
		/// The result is not clamped to the 0..length range as Unity's Repeat is, so float rounding
		/// can give exactly length.
		/// </summary>
		public static float Repeat(float t, float length) { return t - Floor(t / length) * length; }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		}

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			if (delta > 180)
				delta -= 360;
			return a + delta * Clamp01(t);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}
}
