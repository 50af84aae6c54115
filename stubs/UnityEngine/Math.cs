// Stand-in for Unity's value types and maths helpers: Vector3, Quaternion (kept as Euler
// angles), Color, Ray, Mathf and Random.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float aX, float aY) { x = aX; y = aY; z = 0f; }
		public Vector3(float aX, float aY, float aZ) { x = aX; y = aY; z = aZ; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		/// <summary>
		/// Only an exactly zero length gives zero here. Unity also returns zero for lengths at or
		/// below 1e-5, so a tiny non-zero vector is scaled up in this stub.
		/// </summary>
		public Vector3 normalized { get { float m = magnitude; return m == 0f ? zero : this / m; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object aOther) { return aOther is Vector3 && this == (Vector3)aOther; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		private Vector3 euler;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 aAngles) { Quaternion q = new Quaternion(); q.euler = aAngles; return q; }
		public static Quaternion Euler(float aX, float aY, float aZ) { return Euler(new Vector3(aX, aY, aZ)); }

		/// <summary>
		/// Unlike Unity, which gives world-space Euler angles wrapped into 0 to 360, this returns
		/// exactly the angles last stored, unwrapped, and identity is all zero.
		/// </summary>
		public Vector3 eulerAngles { get { return euler; } set { euler = value; } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float aR, float aG, float aB) : this(aR, aG, aB, 1f) { }
		public Color(float aR, float aG, float aB, float aA) { r = aR; g = aG; b = aB; a = aA; }

		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }

		public float grayscale { get { return 0.299f * r + 0.587f * g + 0.114f * b; } }

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		/// <summary>
		/// Channels must match exactly here. Unity compares colours as Vector4 values, with the
		/// same small tolerance as Vector3.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object aOther) { return aOther is Color && this == (Color)aOther; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 aOrigin, Vector3 aDirection) { origin = aOrigin; direction = aDirection.normalized; }

		public Vector3 GetPoint(float aDistance) { return origin + direction * aDistance; }
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		/// <summary>
		/// An empty array throws IndexOutOfRangeException here. Unity returns 0 for it.
		/// </summary>
		public static int Min(params int[] aValues) { int m = aValues[0]; foreach (int v in aValues) m = Math.Min(m, v); return m; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Ceil(float a) { return (float)Math.Ceiling(a); }
		public static float Floor(float a) { return (float)Math.Floor(a); }
		public static int FloorToInt(float a) { return (int)Math.Floor(a); }
		public static float Round(float a) { return (float)Math.Round(a, MidpointRounding.ToEven); }
		public static int RoundToInt(float a) { return (int)Math.Round(a, MidpointRounding.ToEven); }
		public static float Clamp(float a, float aMin, float aMax) { return a < aMin ? aMin : (a > aMax ? aMax : a); }
		public static float Clamp01(float a) { return Clamp(a, 0f, 1f); }
		public static float Pow(float a, float p) { return (float)Math.Pow(a, p); }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		// float: min and max inclusive
		public static float Range(float aMin, float aMax) { return aMin + (float)generator.NextDouble() * (aMax - aMin); }

		// int: max exclusive
		public static int Range(int aMin, int aMax) { return aMax <= aMin ? aMin : generator.Next(aMin, aMax); }
	}
}
