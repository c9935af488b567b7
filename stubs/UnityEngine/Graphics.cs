// Stand-in of the Unity engine: renderers, materials, textures, cameras, lights, particles, text, animation
// and audio are data holders only (nothing is drawn or played). Texture2D keeps its pixels and writes and reads
// PNG/JPG through the StbImageWriteSharp and StbImageSharp packages.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new Shader here, whereas Unity's Shader.Find returns null when no
		/// shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; mProps = new Dictionary<string, object>(source.mProps); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n, T d) { object v; return mProps.TryGetValue(n, out v) ? (T)v : d; }
		public void SetColor(string n, Color c) { mProps[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float v) { mProps[n] = v; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetInt(string n, int v) { mProps[n] = (float)v; }
		public void SetTexture(string n, Texture t) { mProps[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetVector(string n, Vector4 v) { mProps[n] = v; }
		public void SetMatrix(string n, Matrix4x4 m) { mProps[n] = m; }
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }
		/// <summary>
		/// The result is a true inverse only for a rigid matrix (rotation plus translation): the
		/// 3x3 block is transposed and the translation is rotated back. Unity's inverse works for a
		/// general matrix, so scale or projection terms give a wrong result here.
		/// </summary>
		public Matrix4x4 inverse
		{
			get
			{
				// 剛体変換 (回転 + 移動) の逆
				Matrix4x4 r = identity;
				r.m00 = m00; r.m01 = m10; r.m02 = m20; r.m10 = m01; r.m11 = m11; r.m12 = m21; r.m20 = m02; r.m21 = m12; r.m22 = m22;
				r.m03 = -(r.m00 * m03 + r.m01 * m13 + r.m02 * m23);
				r.m13 = -(r.m10 * m03 + r.m11 * m13 + r.m12 * m23);
				r.m23 = -(r.m20 * m03 + r.m21 * m13 + r.m22 * m23);
				return r;
			}
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] mPixels;
		public TextureFormat format;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			mPixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) mPixels[y * width + x] = c; }
		/// <summary>
		/// Apply does nothing in this stub, because the pixels are only kept in memory. In Unity,
		/// Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		// 画面は描かれないので、読み取る画素は黒
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++) for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }
		public bool Resize(int w, int h) { width = w; height = h; mPixels = new Color[w * h]; return true; }

		byte[] Encode(bool jpg)
		{
			byte[] rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = mPixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
				}
			MemoryStream s = new MemoryStream();
			ImageWriter w = new ImageWriter();
			if (jpg) w.WriteJpg(rgba, width, height, ColorComponents.RedGreenBlueAlpha, s, 75);
			else w.WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, s);
			return s.ToArray();
		}
		public byte[] EncodeToPNG() { return Encode(false); }
		public byte[] EncodeToJPG() { return Encode(true); }
		/// <summary>PNG と JPG を読む (大きさと画素。画像の行は上から、画素の行は下から)</summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Resize(image.Width, image.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					mPixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
		/// <summary>
		/// The pixelsPerUnit argument is ignored and not stored, whereas Unity keeps it on the
		/// sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}


	public class Renderer : Component
	{
		Material[] mMaterials = { new Material() };
		public bool enabled = true;
		/// <summary>
		/// This getter returns the stored material object itself. Unity's renderer.material makes a
		/// per-renderer copy of the shared material on first access.
		/// </summary>
		public Material material { get { return mMaterials.Length > 0 ? mMaterials[0] : null; } set { mMaterials = new[] { value }; } }
		public Material[] materials { get { return mMaterials; } set { mMaterials = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		protected internal override string DumpText() { return sprite != null ? sprite.name : null; }
	}
	public class TrailRenderer : Renderer { public float time = 5f, startWidth = 1f, endWidth = 1f; public void Clear() { } }
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f, lineSpacing = 1f, offsetZ;
		protected internal override string DumpText() { return text; }
	}


	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		/// <summary>
		/// Outside rendering, this gives Camera.main or else any Camera found. Unity's
		/// Camera.current is the camera currently rendering and is null otherwise.
		/// </summary>
		public static Camera current { get { return main ?? (Camera)FindObjectOfType(typeof(Camera)); } }

		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		public Rect pixelRect { get { return new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight); } }

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion inv = Quaternion.Inverse(transform.rotation);
				Vector3 r = inv * Vector3.right, u = inv * Vector3.up, f = inv * Vector3.forward, t = inv * -transform.position;
				return new Matrix4x4 { m00 = r.x, m01 = u.x, m02 = f.x, m03 = t.x, m10 = r.y, m11 = u.y, m12 = f.y, m13 = t.y, m20 = -r.z, m21 = -u.z, m22 = -f.z, m23 = -t.z, m33 = 1 };
			}
		}

		// 画面の 1 ピクセルが、カメラから距離 z の所で何ユニットか
		float UnitsPerPixel(float z)
		{
			float halfHeight = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return 2f * halfHeight / pixelHeight;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect pr = pixelRect;
			float k = UnitsPerPixel(p.z);
			Vector3 local = new Vector3((p.x - pr.x - pr.width / 2) * k, (p.y - pr.y - pr.height / 2) * k, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Rect pr = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float k = UnitsPerPixel(local.z);
			if (k == 0) k = 1e-6f;
			return new Vector3(local.x / k + pr.x + pr.width / 2, local.y / k + pr.y + pr.height / 2, local.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class RenderSettings { public static Color ambientLight = Color.gray; }
	public static class QualitySettings { public static int vSyncCount, antiAliasing; }

	public class ParticleSystem : Component
	{
		public float startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation, startDelay, emissionRate = 10f, playbackSpeed = 1f, time, duration = 5f, gravityModifier;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		bool mPlaying, mPaused;
		public bool isPlaying { get { return mPlaying && !mPaused; } }
		/// <summary>
		/// No particles are simulated, so particleCount is always 0, and IsAlive depends only on
		/// whether Play was called. Unity counts live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public bool IsAlive() { return mPlaying || particleCount > 0; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { mPlaying = true; mPaused = false; if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { mPlaying = false; if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { mPaused = true; if (withChildren) foreach (ParticleSystem p in Children()) p.Pause(false); }
		public void Clear() { Clear(true); }
		/// <summary>
		/// Clear only resets time and ignores withChildren. Unity removes the live particles of
		/// this system, and of its children when asked.
		/// </summary>
		public void Clear(bool withChildren) { time = 0; }
		IEnumerable<ParticleSystem> Children() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> mParams = new Dictionary<string, object>();
		public float speed = 1f;
		public void SetTrigger(string n) { mParams[n] = true; }
		public void ResetTrigger(string n) { mParams.Remove(n); }
		public void SetFloat(string n, float v) { mParams[n] = v; }
		public float GetFloat(string n) { object v; return mParams.TryGetValue(n, out v) ? (float)v : 0f; }
		public void Play(string state) { mParams["@state"] = state; }
		public void Play(string state, int layer, float normalizedTime) { Play(state); }
	}
	public class AnimationClip : Object { public float length; }
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public bool Play() { mPlaying = true; return true; }
		/// <summary>
		/// Both Play overloads always return true, even with no clip. Unity returns false when
		/// there is no animation clip to play.
		/// </summary>
		public bool Play(string name) { mPlaying = true; return true; }
		public void Stop() { mPlaying = false; }
	}

	public class AudioClip : Object { public float length; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, mute, playOnAwake = true;
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public void Play() { mPlaying = clip != null; }
		public void Play(ulong delay) { Play(); }
		/// <summary>
		/// The delay is ignored and playback counts as started at once, whereas Unity starts the
		/// sound after the delay.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { mPlaying = false; }
		public void Pause() { mPlaying = false; }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Every Gizmos draw call has an empty body, whereas Unity draws these shapes in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
	}

	public struct LayerMask
	{
		static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		/// <summary>
		/// Only the built-in names in the array are found, and any other name gives -1. Unity also
		/// finds the layer names defined in the project's settings.
		/// </summary>
		public static int NameToLayer(string name) { return Array.IndexOf(sNames, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
