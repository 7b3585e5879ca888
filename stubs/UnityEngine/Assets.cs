// Stand-in for the Unity engine: Resources, blank art assets, Camera, Animator, SpriteRenderer, Application, Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		// Text assets come from Resources/<path>.json|.txt|.bytes beside the program; the rest are blank placeholders.
		public static T Load<T>(string path) where T : Object
		{
			Type type = typeof(T);
			if (type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".json", ".txt", ".bytes" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = LastSegment(path) };
				}
				return null;
			}
			string key = type.FullName + ":" + path;
			if (s_Cache.TryGetValue(key, out Object cached) && cached != null) return (T)cached;
			// For these types any path gives a blank placeholder, cached per type and path, unlike
			// Unity, where a path with no asset gives null.
			Object asset = Placeholder(type, LastSegment(path));
			if (asset != null) s_Cache[key] = asset;
			return (T)asset;
		}

		internal static string LastSegment(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject)) return new GameObject(name, true) { m_AutoFill = true };
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(100, 100) { name = name };
			if (type == typeof(Material)) return new Material { name = name };
			if (type == typeof(RuntimeAnimatorController)) return new RuntimeAnimatorController { name = name };
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		internal TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		readonly Color[] m_Pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
		internal static Sprite Blank(string name)
		{
			return new Sprite { name = name, texture = new Texture2D(100, 100) { name = name }, rect = new Rect(0f, 0f, 100f, 100f) };
		}
	}

	public class Material : Object { }
	public class RuntimeAnimatorController : Object { }

	public sealed class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = Resources.LastSegment(path) }; }
		/// <summary>
		/// This is always empty in this stub, unlike Unity, which lists the names of the assets in
		/// the bundle.
		/// </summary>
		public string[] GetAllAssetNames() { return new string[0]; }
		public T LoadAsset<T>(string name) where T : Object { return (T)Resources.Placeholder(typeof(T), Resources.LastSegment(name)); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class Camera : Behaviour
	{
		static Camera s_Main;
		public static Camera main
		{
			get
			{
				if (s_Main == null) s_Main = new GameObject("Main Camera").AddComponent<Camera>();
				return s_Main;
			}
		}
		public float orthographicSize { get; set; } = 5f;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
	}

	public class Renderer : Component { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		// A placeholder's renderer shows a blank sprite, as a prefab's would show its art.
		internal override void OnAutoCreated() { sprite = Sprite.Blank(m_GameObject.name); }
	}

	public static class Application
	{
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>
		/// The stub only prints the URL, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public sealed class Screen
	{
		/// <summary>
		/// The size is fixed at 1136 by 640, unlike Unity, which reports the current screen or
		/// window size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
	}

	// No touches and no mouse.
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetMouseButton(int button) { return false; }
	}
}
