// Stand-in for the Unity engine's scene objects: GameObject, Component, Transform, MonoBehaviour,
// Camera, BoxCollider, Mesh, MeshFilter, MeshRenderer, Material, Texture, TextAsset, Resources and
// Debug. They hold what is set on them; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class GameObject : Object
	{
		/// <summary>Every object made so far; Find looks from the newest back.</summary>
		static readonly List<GameObject> scene = new List<GameObject>();

		readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			lock (scene) scene.Add(this);
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Attach(new T());
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public static GameObject Find(string name)
		{
			lock (scene) return scene.FindLast(g => g.name == name);
		}

		/// <summary>Calls the method of that name, private ones too, on each MonoBehaviour here.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the coroutine through; each yield (WaitForEndOfFrame) resumes at once.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor;

		/// <summary>The camera on the newest object named "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.Find("Main Camera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// Orthographic: the ray starts at the camera's plane at the world point under the pixel
		/// (origin bottom-left) and looks down +z.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float half_h = orthographicSize;
			float half_w = half_h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			float x = c.x + (p.x / Screen.width * 2f - 1f) * half_w;
			float y = c.y + (p.y / Screen.height * 2f - 1f) * half_h;
			return new Ray(new Vector3(x, y, c.z), new Vector3(0f, 0f, 1f));
		}
	}

	public class Collider : Component
	{
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	/// <summary>An axis-aligned box at the object's position; rotation and scale are not used.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 c = transform.position + center;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - size.x / 2f, c.y - size.y / 2f, c.z - size.z / 2f };
			float[] hi = { c.x + size.x / 2f, c.y + size.y / 2f, c.z + size.z / 2f };
			float t0 = 0f, t1 = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				if (a > b) { float t = a; a = b; b = t; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			hitInfo.point = ray.origin + ray.direction * t0;
			return true;
		}
	}

	/// <summary>Holds copies of what is set, as Unity's mesh does.</summary>
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];

		public Bounds bounds;

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }

		/// <summary>As in Unity, every index must point at a vertex that is there.</summary>
		public int[] triangles
		{
			get { return (int[])_triangles.Clone(); }
			set
			{
				foreach (int i in value)
				{
					if (i < 0 || i >= _vertices.Length)
						throw new ArgumentException("Mesh.triangles: index " + i + " is out of bounds (" + _vertices.Length + " vertices)");
				}
				_triangles = (int[])value.Clone();
			}
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;

		public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } set { _mesh = value; } }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue;
	}

	public class Texture : Object
	{
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		public int width;
		public int height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.txt beside the program as a TextAsset; null when absent.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine(message); }
	}
}
