// Stand-in for the engine (UnityEngine): Mathf, Color, Rect, Bounds, Ray, Random and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) {
				return target;
			}
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) {}

		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		/// <summary>The smallest axis-aligned box around the points.</summary>
		public static Bounds Around(IEnumerable<Vector3> points)
		{
			bool any = false;
			Vector3 low = Vector3.zero, high = Vector3.zero;
			foreach (Vector3 p in points) {
				low = any ? Vector3.Min(low, p) : p;
				high = any ? Vector3.Max(high, p) : p;
				any = true;
			}
			return new Bounds((low + high) * 0.5f, high - low);
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed of 0 makes every run draw the same sequence, unlike Unity, which seeds
		/// its generator differently at each start.
		/// </summary>
		internal static System.Random generator = new System.Random(0);

		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)(generator.Next(0, 1000001) / 1000000.0); }

		/// <summary>The upper end is excluded; an empty range gives min.</summary>
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() { keys = new Keyframe[0]; }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		/// <summary>Linear between keys, held flat before the first and after the last; 0 with no keys.</summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) {
				return 0f;
			}
			if (time <= keys[0].time) {
				return keys[0].value;
			}
			// Keyframes carry no tangents here, so values run in straight lines between keys,
			// whereas Unity's AnimationCurve interpolates with a cubic curve shaped by each key's
			// tangents.
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					float span = b.time - a.time;
					return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public struct LayerMask
	{
		/// <summary>The layer's index among the names the host defined, or -1.</summary>
		public static int NameToLayer(string layerName)
		{
			return Engine.layers.IndexOf(layerName);
		}
	}
}
