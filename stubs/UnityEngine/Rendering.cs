// The stand-in for Unity: textures, materials, shaders, meshes, renderers, cameras and the GUI.
// Nothing is drawn: each keeps what it was given, for the host and the tests to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object
	{
		// A blank placeholder texture has this size.
		internal const int BlankSize = 256;

		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

		/// <summary>
		/// This does nothing, where Unity uploads the pixels set so far to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { globals[propertyName] = tex; }
		public static float GetGlobalFloat(string propertyName) { object v; return globals.TryGetValue(propertyName, out v) ? (float)v : 0; }
		public static Texture GetGlobalTexture(string propertyName) { object v; return globals.TryGetValue(propertyName, out v) ? v as Texture : null; }

		internal static void Reset() { globals.Clear(); }
	}

	public sealed class Material : Object
	{
		readonly Shader shader;

		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			mainTextureScale = Vector2.one;
		}

		internal Material Clone()
		{
			return new Material(shader) { name = name + " (Instance)", mainTexture = mainTexture, mainTextureOffset = mainTextureOffset, mainTextureScale = mainTextureScale };
		}
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void AddColor(string name, Color value) { values[name] = value; }
		public void AddVector(string name, Vector4 value) { values[name] = value; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		Vector2[] mUv = new Vector2[0];
		Color[] mColors = new Color[0];
		int[] mTriangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])mUv.Clone(); } set { mUv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])mColors.Clone(); } set { mColors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])mTriangles.Clone(); } set { mTriangles = (int[])value.Clone(); } }

		/// <summary>
		/// The copy keeps the same name, where Unity names a mesh instance with " Instance"
		/// appended.
		/// </summary>
		internal Mesh Clone()
		{
			return new Mesh { name = name, mVertices = mVertices, mUv = mUv, mColors = mColors, mTriangles = mTriangles };
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh mMesh;
		bool own;

		public Mesh sharedMesh { get { return mMesh; } set { mMesh = value; own = false; } }

		// The filter's own copy of its mesh, as in Unity; an empty mesh where there is none.
		public Mesh mesh
		{
			get
			{
				if (!own) { mMesh = IsNull(mMesh) ? new Mesh() : mMesh.Clone(); own = true; }
				return mMesh;
			}
			set { mMesh = value; own = true; }
		}
	}

	public class Renderer : Component
	{
		Material mMaterial;
		bool own;

		public bool enabled { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		MaterialPropertyBlock propertyBlock;

		public Renderer() { enabled = true; }

		public Material sharedMaterial { get { return mMaterial; } set { mMaterial = value; own = false; } }

		// The renderer's own copy of its material, as in Unity.
		public Material material
		{
			get
			{
				if (!own && !IsNull(mMaterial)) { mMaterial = mMaterial.Clone(); own = true; }
				return mMaterial;
			}
			set { mMaterial = value; own = false; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { propertyBlock = properties; }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		public Vector3[] positions { get; private set; }

		public LineRenderer() { positions = new Vector3[2]; }

		public void SetVertexCount(int count) { positions = new Vector3[count]; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public sealed class Projector : Behaviour
	{
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public float fieldOfView { get; set; }
		public float aspectRatio { get; set; }
		public bool orthographic { get; set; }
		public float orthoGraphicSize { get; set; }
		public Material material { get; set; }
		public int ignoreLayers { get; set; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }

		internal static void Reset() { fog = false; fogStartDistance = 0; fogEndDistance = 300; }
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; }
		public float farClipPlane { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; }
		public CameraClearFlags clearFlags { get; set; }

		public Camera()
		{
			fieldOfView = 60;
			farClipPlane = 1000;
			orthographicSize = 5;
			cullingMask = -1;
			clearFlags = CameraClearFlags.Skybox;
		}

		// Viewport (0..1 across the screen, z the distance ahead) to the world, and back.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtent(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * half.x, (position.y - 0.5f) * 2 * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtent(local.z);
			return new Vector3(local.x / (2 * half.x) + 0.5f, local.y / (2 * half.y) + 0.5f, local.z);
		}

		Vector2 HalfExtent(float distance)
		{
			float h = orthographic ? orthographicSize : distance * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector2(h * Screen.width / Screen.height, h);
		}

		// The first enabled camera on an object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
				{
					if (o.tag != "MainCamera" || !o.activeInHierarchy) continue;
					Camera c = o.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public sealed class GUISkin : Object { }

	public sealed class GUILayer : Behaviour { }

	public sealed class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	// What OnGUI drew this frame: a texture in a rectangle, or a label's text.
	public sealed class GUIDrawing
	{
		public Rect position;
		public Texture texture;
		public string text;
		public Color color;
		public int depth;
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		public static Color contentColor { get; set; }
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; }

		internal static readonly List<GUIDrawing> drawn = new List<GUIDrawing>();

		/// <summary>
		/// scaleMode and alphaBlend are ignored and the rectangle is kept as given, where Unity
		/// fits the image into it by scaleMode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true)
		{
			drawn.Add(new GUIDrawing { position = position, texture = image, color = color, depth = depth });
		}
	}

	public static class GUILayout
	{
		static readonly Stack<Rect> areas = new Stack<Rect>();

		public static void BeginArea(Rect screenRect) { areas.Push(screenRect); }
		public static void EndArea() { areas.Pop(); }
		public static void BeginVertical() { }
		public static void EndVertical() { }

		/// <summary>
		/// Each label gets the whole current area, or the whole screen outside any area, where
		/// Unity's layout would stack labels one under another.
		/// </summary>
		public static void Label(string text)
		{
			GUI.drawn.Add(new GUIDrawing { position = areas.Count > 0 ? areas.Peek() : new Rect(0, 0, Screen.width, Screen.height), text = text, color = GUI.color, depth = GUI.depth });
		}
	}
}
