// Part of the plain Unity engine stand-in (not Unity): the math types the game uses, with Unity's
// conventions (Euler angles applied z, x, then y, read back in 0..360 degrees). System.Numerics does the work.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static float Angle(Vector2 from, Vector2 to) => Mathf.Angle(from.x * to.x + from.y * to.y, from.magnitude * to.magnitude);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Angle(Vector3 from, Vector3 to) => Mathf.Angle(from.x * to.x + from.y * to.y + from.z * to.z, from.magnitude * to.magnitude);
		internal N.Vector3 n => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity => From(N.Quaternion.Identity);
		internal N.Quaternion n => new N.Quaternion(x, y, z, w);
		static Quaternion From(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };

		public static Quaternion Euler(Vector3 euler)
		{
			float r = Mathf.Deg2Rad;
			return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, euler.y * r)
				* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, euler.x * r)
				* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, euler.z * r));
		}

		public Vector3 eulerAngles
		{
			get
			{
				// From the rotation matrix of y * x * z: m12 = -sin x, and y and z from the rest.
				float m12 = 2 * (y * z - w * x), ex, ey, ez;
				if (Math.Abs(m12) < 0.9999f)
				{
					ex = (float)Math.Asin(-m12);
					ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ex = (float)(-Math.Sign(m12) * Math.PI / 2);
					ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
			set { this = Euler(value); }
		}

		static float Degrees(float radians)
		{
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Slerp(a.n, b.n, Mathf.Clamp(t, 0, 1)));
		public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.n));
		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.n * b.n);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.n, q.n));
	}

	public struct Matrix4x4
	{
		// Unity's matrix, transposed: System.Numerics multiplies row vectors.
		internal N.Matrix4x4 n;

		public static Matrix4x4 identity => new Matrix4x4 { n = N.Matrix4x4.Identity };
		public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { n = N.Matrix4x4.CreateScale(v.n) };
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4 { n = b.n * a.n };
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin => x;
		public float yMin => y;
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) => Math.Abs(f);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);

		// The angle in degrees whose cosine is dot / lengths; 0 for a zero vector.
		internal static float Angle(float dot, float lengths) => lengths < 1E-15f ? 0 : (float)Math.Acos(Clamp(dot / lengths, -1, 1)) * Rad2Deg;
	}
}
