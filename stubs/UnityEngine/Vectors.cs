// Stand-in for Unity's Vector2 and Vector3 value types, with their real maths.
using System;

namespace UnityEngine
{
	/// <summary>
	/// These are the vector value types with Unity's arithmetic. Normalizing anything shorter than
	/// 1e-5 gives zero.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// This is internal here, whereas Unity's Vector2.sqrMagnitude is public.
		/// </summary>
		internal float sqrMagnitude { get { return x * x + y * y; } }

		public Vector2 normalized
		{
			get
			{
				float m = (float)Math.Sqrt(sqrMagnitude);
				return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0f, 0f);
			}
		}

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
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

		public Vector3(float x, float y) : this(x, y, 0f) { }

		public float this[int index]
		{
			get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
			set
			{
				if (index == 0) x = value;
				else if (index == 1) y = value;
				else if (index == 2) z = value;
				else throw new IndexOutOfRangeException("Invalid Vector3 index!");
			}
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		/// <summary>
		/// This is internal here, whereas Unity's Vector3.sqrMagnitude is public.
		/// </summary>
		internal float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize() { this = Normalize(this); }

		private static Vector3 Normalize(Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		/// <summary>
		/// Cross is internal here, while Unity's Vector3.Cross is public.
		/// </summary>
		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }


		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		/// <summary>Equal when closer than 1e-5, as Unity compares.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Vector3)) return false;
			Vector3 v = (Vector3)other;
			return x == v.x && y == v.y && z == v.z;
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}
}
