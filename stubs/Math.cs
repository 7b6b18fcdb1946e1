// Stand-in for Unity's math types: vectors, BoundsInt, Rect, Color, Mathf, Random, AnimationCurve (the engine is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		public static bool operator ==(Vector2 a, Vector2 b) => ((Vector3)(a - b)).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public bool Equals(Vector2 other) => x == other.x && y == other.y;
		public override bool Equals(object other) => other is Vector2 v && Equals(v);
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
		public override bool Equals(object other) => other is Vector3 v && Equals(v);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	[Serializable]
	public struct Vector2Int : IEquatable<Vector2Int>
	{
		public int x, y;

		public Vector2Int(int x, int y) { this.x = x; this.y = y; }

		public static Vector2Int zero => new Vector2Int(0, 0);
		public static Vector2Int one => new Vector2Int(1, 1);

		public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
		public static Vector2Int operator -(Vector2Int a, Vector2Int b) => new Vector2Int(a.x - b.x, a.y - b.y);
		public static bool operator ==(Vector2Int a, Vector2Int b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);
		public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);

		public bool Equals(Vector2Int other) => this == other;
		public override bool Equals(object other) => other is Vector2Int v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => $"({x}, {y})";
	}

	[Serializable]
	public struct Vector3Int : IEquatable<Vector3Int>
	{
		public int x, y, z;

		public Vector3Int(int x, int y, int z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3Int zero => new Vector3Int(0, 0, 0);
		public static Vector3Int one => new Vector3Int(1, 1, 1);
		public static Vector3Int up => new Vector3Int(0, 1, 0);
		public static Vector3Int right => new Vector3Int(1, 0, 0);

		public void Set(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance(Vector3Int a, Vector3Int b) => Vector3.Distance(a, b);
		public static Vector3Int Min(Vector3Int a, Vector3Int b) => new Vector3Int(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		public static Vector3Int Max(Vector3Int a, Vector3Int b) => new Vector3Int(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

		public static Vector3Int operator +(Vector3Int a, Vector3Int b) => new Vector3Int(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3Int operator -(Vector3Int a, Vector3Int b) => new Vector3Int(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3Int operator *(Vector3Int a, int d) => new Vector3Int(a.x * d, a.y * d, a.z * d);
		public static Vector3Int operator *(int d, Vector3Int a) => a * d;
		public static bool operator ==(Vector3Int a, Vector3Int b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3Int a, Vector3Int b) => !(a == b);
		public static implicit operator Vector3(Vector3Int v) => new Vector3(v.x, v.y, v.z);

		public bool Equals(Vector3Int other) => this == other;
		public override bool Equals(object other) => other is Vector3Int v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	/// <summary>Integer box: position (min corner) and size; max is exclusive.</summary>
	[Serializable]
	public struct BoundsInt
	{
		public Vector3Int position, size;

		public BoundsInt(int xMin, int yMin, int zMin, int sizeX, int sizeY, int sizeZ)
			: this(new Vector3Int(xMin, yMin, zMin), new Vector3Int(sizeX, sizeY, sizeZ)) { }

		public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }

		public int xMin => Math.Min(position.x, position.x + size.x);
		public int yMin => Math.Min(position.y, position.y + size.y);
		public int zMin => Math.Min(position.z, position.z + size.z);
		public int xMax => Math.Max(position.x, position.x + size.x);
		public int yMax => Math.Max(position.y, position.y + size.y);
		public int zMax => Math.Max(position.z, position.z + size.z);
		public Vector3Int min { get => new Vector3Int(xMin, yMin, zMin); set => SetMinMax(value, max); }
		public Vector3Int max { get => new Vector3Int(xMax, yMax, zMax); set => SetMinMax(min, value); }

		public void SetMinMax(Vector3Int min, Vector3Int max)
		{
			position = min;
			size = max - min;
		}

		/// <summary>Every cell inside, x fastest, then y, then z.</summary>
		public IEnumerable<Vector3Int> allPositionsWithin => Cells(min, max);

		private static IEnumerable<Vector3Int> Cells(Vector3Int min, Vector3Int max)
		{
			for (int z = min.z; z < max.z; z++)
				for (int y = min.y; y < max.y; y++)
					for (int x = min.x; x < max.x; x++)
						yield return new Vector3Int(x, y, z);
		}

		public override string ToString() => $"Position: {position}, Size: {size}";
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;

		public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
		public static Color magenta => new Color(1, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);

		public static bool operator ==(Color x, Color y) => x.Equals(y);
		public static bool operator !=(Color x, Color y) => !x.Equals(y);

		public bool Equals(Color other) => r == other.r && g == other.g && b == other.b && a == other.a;
		public override bool Equals(object other) => other is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public static class Mathf
	{
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Abs(int value) => Math.Abs(value);
		public static float Abs(float value) => Math.Abs(value);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
	}

	/// <summary>Deterministic xorshift128 generator; InitState seeds it, state saves and restores it.</summary>
	public static class Random
	{
		[Serializable]
		public struct State
		{
			[SerializeField] internal uint s0, s1, s2, s3;
		}

		private static State _state = Seeded(0);

		public static State state { get => _state; set => _state = value; }

		public static void InitState(int seed) => _state = Seeded(seed);

		private static State Seeded(int seed)
		{
			var s = new State { s0 = (uint)seed };
			s.s1 = s.s0 * 1812433253u + 1;
			s.s2 = s.s1 * 1812433253u + 1;
			s.s3 = s.s2 * 1812433253u + 1;
			return s;
		}

		private static uint Next()
		{
			uint t = _state.s0 ^ (_state.s0 << 11);
			_state.s0 = _state.s1;
			_state.s1 = _state.s2;
			_state.s2 = _state.s3;
			_state.s3 = _state.s3 ^ (_state.s3 >> 19) ^ t ^ (t >> 8);
			return _state.s3;
		}

		/// <summary>Uniform in [0, 1], both ends included.</summary>
		public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

		/// <summary>Uniform in [min, max).</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			long span = (long)maxExclusive - minInclusive;
			if (span == 0)
				return minInclusive;
			long offset = (long)(Next() % (ulong)Math.Abs(span));
			return (int)(span > 0 ? minInclusive + offset : minInclusive - offset);
		}

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0, 0) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>Hermite curve through its keys, clamped to the first and last key outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] private Keyframe[] _keys;

		public AnimationCurve() : this(new Keyframe[0]) { }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => (Keyframe[])_keys.Clone();
			set
			{
				_keys = (Keyframe[])value.Clone();
				Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
		}

		public float Evaluate(float time)
		{
			if (_keys.Length == 0)
				return 0;
			if (time <= _keys[0].time)
				return _keys[0].value;
			for (int i = 1; i < _keys.Length; i++)
			{
				Keyframe k0 = _keys[i - 1], k1 = _keys[i];
				if (time > k1.time)
					continue;
				float dt = k1.time - k0.time;
				float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
					+ (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
			}
			return _keys[_keys.Length - 1].value;
		}
	}
}
