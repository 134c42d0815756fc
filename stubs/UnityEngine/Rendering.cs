// Stand-in for UnityEngine's rendering types: Renderer, Material, Shader, Texture, Texture2D, Camera, Light,
// RenderSettings, Font. Plain state only; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_SharedMaterial;
		[NonSerialized] Material m_Instance;
		public int sortingOrder;
		public bool castShadows, receiveShadows;
		public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Instance = null; } }
		/// The renderer's own copy of its shared material, made on first access as Unity does.
		public Material material
		{
			get
			{
				if (m_Instance == null && m_SharedMaterial != null) { m_Instance = new Material(m_SharedMaterial); m_Instance.name = m_SharedMaterial.name + " (Instance)"; m_SharedMaterial = m_Instance; }
				return m_Instance ?? m_SharedMaterial;
			}
			set { m_SharedMaterial = value; m_Instance = value; }
		}
		public Material[] sharedMaterials { get { return m_SharedMaterial == null ? new Material[0] : new[] { m_SharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return m_SharedMaterial == null ? new Material[0] : new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public bool updateWhenOffscreen; }
	public class LineRenderer : Renderer { }
	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh; }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public int renderQueue = 2000;
		/// Every shader name resolves (the stand-in has no shader files); the same name gives the same Shader.
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_Shaders[name] = s; }
			return s;
		}
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		Shader m_Shader;
		int m_RenderQueue = -1;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { m_Shader = shader; m_Name = shader != null ? shader.name : ""; color = Color.white; }
		public Material(Material source)
		{
			m_Shader = source.m_Shader; m_RenderQueue = source.m_RenderQueue; m_Name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}
		public Material(string contents) : this(Shader.Find(contents)) { }
		Material() { }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); } set { m_RenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { object v; return m_Props.TryGetValue("_MainTex_ST", out v) ? (Vector2)v : Vector2.one; } set { m_Props["_MainTex_ST"] = value; } }

		T Get<T>(string name, T def) { object v; return m_Props.TryGetValue(name, out v) && v is T ? (T)v : def; }
		public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 offset) { m_Props[name + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_Offset", Vector2.zero); }
		public void CopyPropertiesFromMaterial(Material m) { m_Props = new Dictionary<string, object>(m.m_Props); }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
	}

	/// A texture holding its PNG bytes; width and height read from the PNG header.
	public class Texture2D : Texture
	{
		byte[] m_Png;
		public TextureFormat format = TextureFormat.ARGB32;
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		Texture2D() { }

		/// Reads a PNG; false (and the texture unchanged) when the bytes aren't one.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			m_Png = (byte[])data.Clone();
			return true;
		}
		public void Apply() { }
		/// The PNG it was loaded from, or a blank (transparent) PNG of its size.
		public byte[] EncodeToPNG() { return m_Png != null ? (byte[])m_Png.Clone() : BlankPng(Math.Max(1, m_Width), Math.Max(1, m_Height)); }

		internal static byte[] BlankPng(int w, int h)
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(ms, "IHDR", ihdr);
			var raw = new byte[(w * 4 + 1) * h];
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			Chunk(ms, "IDAT", z.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4]; BE(len, 0, data.Length); s.Write(len, 0, 4);
			var td = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type).CopyTo(td, 0); data.CopyTo(td, 4);
			s.Write(td, 0, td.Length);
			uint c = 0xFFFFFFFF;
			foreach (byte b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
			var crc = new byte[4]; BE(crc, 0, (int)~c); s.Write(crc, 0, 4);
		}
	}
	public class RenderTexture : Texture { }

	public class Font : Object { public Material material; }

	[Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f, aspect = 16f / 9f;
		public bool orthographic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode;
		public Color backgroundColor = Color.black;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// Screen point (pixels, z = distance from the camera) to world, through a perspective or orthographic view.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			float aspectNow = (float)Screen.width / Mathf.Max(1, Screen.height);
			float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			var local = new Vector3(nx * halfH * aspectNow, ny * halfH, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float aspectNow = (float)Screen.width / Mathf.Max(1, Screen.height);
			float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Max(local.z, 1e-5f);
			return new Vector3((local.x / (halfH * aspectNow) + 1f) * 0.5f * Screen.width, (local.y / halfH + 1f) * 0.5f * Screen.height, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f;
		public Texture cookie;
		public float cookieSize = 10f;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f;
	}
}
