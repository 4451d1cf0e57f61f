// Stand-in for the engine (UnityEngine): the built-in components and assets the scripts use:
// renderers, meshes, materials, text, particles, camera and sound. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public int renderQueue = 2000;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureOffset(string name) { Vector2 o; return offsets.TryGetValue(name, out o) ? o : Vector2.zero; }

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.offsets = new Dictionary<string, Vector2>(offsets);
			return copy;
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return GetTriangles(0); } set { subMeshes = new List<int[]> { (int[])value.Clone() }; } }
		public int subMeshCount { get { return subMeshes.Count; } set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); } }
		public Bounds bounds { get { return Bounds.Around(m_Vertices); } }

		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

		public void SetTriangles(int[] triangles, int submesh)
		{
			subMeshCount = Math.Max(subMeshCount, submesh + 1);
			subMeshes[submesh] = (int[])triangles.Clone();
		}

		/// <summary>
		/// Empty body: bounds here is worked out from the current vertices on every read, so there
		/// is nothing to refresh, whereas Unity keeps stored bounds that this call updates.
		/// </summary>
		public void RecalculateBounds() {}

		internal override Object CloneAsset()
		{
			Mesh copy = (Mesh)base.CloneAsset();
			copy.subMeshes = subMeshes.ConvertAll(t => (int[])t.Clone());
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		bool instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		/// <summary>This filter's own copy of its mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!instanced) {
					m_Mesh = m_Mesh != null ? (Mesh)Instantiate(m_Mesh) : new Mesh();
					instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; instanced = true; }
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		bool instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced) {
					m_Material = m_Material != null ? (Material)Instantiate(m_Material) : new Material();
					instanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; instanced = true; }
		}

		/// <summary>The MeshFilter mesh's vertex box, else a unit cube, placed by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				List<Vector3> corners = new List<Vector3>();
				for (int i = 0; i < 8; i++) {
					Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
					corners.Add(transform.TransformPoint(corner));
				}
				return Bounds.Around(corners);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Font : Object
	{
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
		public Font font;
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return (byte[])data.Clone(); } }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public class AudioClip : Object
	{
		[SerializeField] float m_Length;

		public AudioClip(string name, float length) { this.name = name; m_Length = length; }

		public float length { get { return m_Length; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		public bool loop;
		/// <summary>On by default: a source with a clip starts playing when its object comes alive.</summary>
		public bool playOnAwake = true;
		bool playing;
		float playStart;

		/// <summary>Every clip handed to PlayOneShot, in order (no sound is made).</summary>
		public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

		/// <summary>Another clip stops what was playing.</summary>
		public AudioClip clip { get { return m_Clip; } set { if (value != m_Clip) { playing = false; } m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return playing && (loop || m_Clip == null || Time.time - playStart < m_Clip.length); } }

		public void Play() { playing = true; playStart = Time.time; }
		public void Stop() { playing = false; }
		/// <summary>
		/// volumeScale is ignored and isPlaying stays as it was, while Unity plays the clip over
		/// whatever the source is playing, at the source volume times that scale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { playedOneShots.Add(clip); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The enabled cameras on active objects, in creation order.</summary>
		public static Camera[] allCameras
		{
			get
			{
				return Engine.Components<Camera>().FindAll(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			}
		}

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Array.Find(allCameras, c => c.gameObject.CompareTag("MainCamera")); }
		}

		Vector3 ViewDirection(float viewportX, float viewportY)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((viewportX * 2 - 1) * tan * aspect, (viewportY * 2 - 1) * tan, 1);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = ViewDirection(position.x / Screen.width, position.y / Screen.height);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (ViewDirection(position.x, position.y) * position.z);
		}
	}

	public enum SystemLanguage
	{
		/// <summary>
		/// Unity's SystemLanguage also has ChineseSimplified and ChineseTraditional ahead of
		/// Unknown, so Unknown, and any language kept as a number, gets another value here than in
		/// Unity.
		/// </summary>
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public enum KeyCode
	{
		/// <summary>
		/// The members take consecutive numbers from zero here, while Unity's KeyCode uses
		/// character codes (Space is 32, A is 97), so casting an int to or from KeyCode gives other
		/// keys than in Unity.
		/// </summary>
		None, Escape, Space, Return, Backspace, Tab,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) {}
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) {}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawSphere(Vector3 center, float radius) {}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The limits are dropped, while Unity's RangeAttribute keeps them in its public min and
		/// max fields.
		/// </summary>
		public RangeAttribute(float min, float max) {}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		internal Type m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}

	public sealed class ExecuteInEditMode : Attribute {}

	/// <summary>Marks a class the engine's script converter left alone.</summary>
	public sealed class NotConverted : Attribute {}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
