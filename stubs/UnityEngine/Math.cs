// Stand-in for Unity's value types and maths: Vector2, Vector3, Quaternion (kept as its Euler angles),
// Color, Mathf and Random.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion
	{
		Vector3 angles;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { angles = new Vector3(x, y, z) };
		}

		public Vector3 eulerAngles
		{
			// Angles come back exactly as they were given, unlike Unity, which gives each one in
			// the range 0 to 360.
			get { return angles; }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear
		{
			get { return new Color(0f, 0f, 0f, 0f); }
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}

		public static int Clamp(int value, int min, int max)
		{
			return System.Math.Clamp(value, min, max);
		}

		public static int RoundToInt(float f)
		{
			return (int)System.Math.Round(f);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// The upper bound is excluded.
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static float value
		{
			// The value is always below 1 here, as NextDouble excludes 1, unlike Unity, whose
			// value can be 1.
			get { return (float)generator.NextDouble(); }
		}
	}
}
