// Stand-in for the Unity engine, written for this project's scripts: cameras, meshes, materials, textures and lights.
// Nothing is drawn: these classes keep the state the scripts (and the host) read back.
//
// Host-facing API:
//   Camera.ScreenWidth / Camera.ScreenHeight  screen size in pixels (default 960 x 640);
//                                             camera.pixelWidth = rect.width * ScreenWidth, likewise height.
//   GL.lastClear                              the colour and frame of the last GL.Clear.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static float ScreenWidth { get; set; } = 960f;
		public static float ScreenHeight { get; set; } = 640f;

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float pixelWidth { get { return rect.width * ScreenWidth; } }
		public float pixelHeight { get { return rect.height * ScreenHeight; } }
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public int cullingMask { get; set; } = -1;
		public float near { get; set; } = 0.3f;
		public float far { get; set; } = 1000f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public Matrix4x4 worldToCameraMatrix { get; set; }

		/// <summary>Half width and half height of the view at distance z.</summary>
		Vector2 HalfView(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector2(h * pixelWidth / pixelHeight, h);
		}

		/// <summary>x, y in 0..1 across the view, z = distance in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 half = HalfView(p.z);
			Vector3 local = new Vector3((p.x * 2f - 1f) * half.x, (p.y * 2f - 1f) * half.y, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 half = HalfView(local.z);
			return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}

		/// <summary>A ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(p.x, p.y, near));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool ownMaterials;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		/// <summary>As in the engine, the first read gives this renderer its own copies of shared materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!ownMaterials)
				{
					mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
					ownMaterials = true;
				}
				return (Material[])mats.Clone();
			}
			set
			{
				mats = (Material[])value.Clone();
				ownMaterials = true;
			}
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new Material[] { value }; }
		}

		/// <summary>Materials shared with other renderers until read through materials.</summary>
		internal void SetSharedMaterials(params Material[] shared)
		{
			mats = shared;
			ownMaterials = false;
		}

		/// <summary>World-space box around the vertices of this object's mesh (a point at the object when it has none).</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Vector3[] v = mf != null && mf.mesh != null ? mf.mesh.vertices : new Vector3[0];
				if (v.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Vector3 min = transform.TransformPoint(v[0]), max = min;
				foreach (Vector3 lp in v)
				{
					Vector3 p = transform.TransformPoint(lp);
					min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
					max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) / 2f, max - min);
			}
		}

		internal override void Cloned() { ownMaterials = false; }
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	/// <summary>Vertex data and one triangle list per sub-mesh, all readable.</summary>
	public sealed class Mesh : Object
	{
		List<int[]> triangles = new List<int[]> { new int[0] };

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];

		public int subMeshCount
		{
			get { return triangles.Count; }
			set
			{
				while (triangles.Count < value) triangles.Add(new int[0]);
				if (triangles.Count > value) triangles.RemoveRange(value, triangles.Count - value);
			}
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new List<int[]> { new int[0] };
		}

		public void SetTriangles(int[] indices, int submesh) { triangles[submesh] = (int[])indices.Clone(); }
		public int[] GetTriangles(int submesh) { return (int[])triangles[submesh].Clone(); }
	}

	/// <summary>
	/// Keeps its shader source, main texture, render queue and named colours. A colour property exists when
	/// the source names it (e.g. "_Color", "_TintColor"); an unset colour reads white.
	/// </summary>
	public class Material : Object
	{
		readonly string source;
		readonly Dictionary<string, Color> colors;

		public Material(string contents)
		{
			source = contents ?? "";
			colors = new Dictionary<string, Color>();
		}

		public Material(Material source)
		{
			this.source = source.source;
			colors = new Dictionary<string, Color>(source.colors);
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public bool HasProperty(string propertyName)
		{
			return Regex.IsMatch(source, @"(?<!\w)" + Regex.Escape(propertyName) + @"(?!\w)");
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	/// <summary>Keeps only its size: pixels are never decoded.</summary>
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes width and height from a PNG header; false (size unchanged) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!PngSize(data, out w, out h)) return false;
			width = w;
			height = h;
			return true;
		}

		/// <summary>Sink: there is no screen to read.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>Sink: there is no GPU copy to update.</summary>
		public void Apply() { }

		internal static bool PngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (d == null || d.Length < 24) return false;
			for (int i = 0; i < 8; i++)
				if (d[i] != sig[i]) return false;
			if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R') return false;
			w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
			h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
			return true;
		}
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public sealed class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
		public float intensity { get; set; } = 1f;
		public float shadowStrength { get; set; } = 1f;
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public static class GL
	{
		/// <summary>There is no frame buffer: the colour and the frame of the last clear are kept for the host.</summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { lastClear = (backgroundColor, Time.frameCount); }

		public static (Color color, int frame) lastClear { get; private set; }
	}
}

// The scripts name these namespaces in using lines only; a namespace exists in an assembly only through a type.
namespace UnityEngine.Rendering
{
	internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceMarker { }
}
