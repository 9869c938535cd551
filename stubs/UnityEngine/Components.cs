/*
 * Engine stand-in: art, sound and animation are not simulated. Sprite, AudioClip and
 * RuntimeAnimatorController are blank placeholders; AudioSource records what it plays; Animator
 * keeps the state played and the integers set. Physics is only this: active bodies fall, and a
 * falling body stops where it first touches a collider of an object without a body. WWW, Caching
 * and AssetBundle read a local file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class RuntimeAnimatorController : Object { }

	public class AudioSource : Behaviour
	{
		[SerializeField] float m_volume = 1;
		internal readonly List<AudioClip> played = new List<AudioClip>();

		public float volume { get { return m_volume; } set { m_volume = value; } }

		public void PlayOneShot(AudioClip clip) => played.Add(clip);

		public void Stop() { }
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) => state == name;
	}

	public class Animator : Behaviour
	{
		[SerializeField] string m_state = "";
		[SerializeField] List<KeyValuePair<string, int>> m_integers = new List<KeyValuePair<string, int>>();
		[SerializeField] float m_speed = 1;
		[SerializeField] RuntimeAnimatorController m_controller;
		[SerializeField] bool m_applyRootMotion;

		public float speed { get { return m_speed; } set { m_speed = value; } }
		public RuntimeAnimatorController runtimeAnimatorController { get { return m_controller; } set { m_controller = value; } }
		public bool applyRootMotion { get { return m_applyRootMotion; } set { m_applyRootMotion = value; } }

		public void Play(string stateName) => m_state = stateName;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = m_state };

		public void SetInteger(string name, int value)
		{
			m_integers.RemoveAll(p => p.Key == name);
			m_integers.Add(new KeyValuePair<string, int>(name, value));
		}

		public int GetInteger(string name) => m_integers.Find(p => p.Key == name).Value;
	}

	public class Rigidbody2D : Component
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);

		[SerializeField] float m_gravityScale = 1;
		[SerializeField] Vector2 m_velocity;
		readonly List<Collider2D> touching = new List<Collider2D>();

		public float gravityScale { get { return m_gravityScale; } set { m_gravityScale = value; } }
		public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; } }

		/// <summary>Moves every active body by gravity over dt of scaled time. A body whose collider
		/// first touches an enabled collider of an object without a body stops there, and both
		/// objects get OnCollisionEnter2D. A body starts at rest each time its object is activated.</summary>
		internal static void Fall(float dt)
		{
			if (dt <= 0) return;
			var bodies = new List<Rigidbody2D>();
			var ground = new List<Collider2D>();
			foreach (GameObject go in World.SceneObjects())
			{
				var body = (Rigidbody2D)go.GetComponent(typeof(Rigidbody2D));
				if (!go.activeInHierarchy)
				{
					if (body != null) body.m_velocity = Vector2.zero;
				}
				else if (body != null) bodies.Add(body);
				else ground.AddRange(Colliders(go));
			}
			foreach (Rigidbody2D body in bodies)
			{
				body.m_velocity += gravity * (body.m_gravityScale * dt);
				body.transform.position += (Vector3)(body.m_velocity * dt);
				Collider2D own = Colliders(body.gameObject).FirstOrDefault();
				List<Collider2D> now = own == null ? new List<Collider2D>() : ground.FindAll(c => c.Touches(own));
				foreach (Collider2D other in now)
				{
					if (body.touching.Contains(other)) continue;
					body.m_velocity = Vector2.zero;
					body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other.gameObject));
					other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(body.gameObject));
				}
				body.touching.Clear();
				body.touching.AddRange(now);
			}
		}

		static List<Collider2D> Colliders(GameObject go) => go.components.FindAll(c => c is Collider2D col && col.enabled).ConvertAll(c => (Collider2D)c);
	}

	public class Collider2D : Behaviour
	{
		/// <summary>The corners of the box the collider covers, in its object's own units.</summary>
		internal virtual (Vector2 min, Vector2 max) Local => (Vector2.zero, Vector2.zero);

		(Vector2 min, Vector2 max) Box()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			var (a, b) = Local;
			float x1 = p.x + a.x * s.x, x2 = p.x + b.x * s.x, y1 = p.y + a.y * s.y, y2 = p.y + b.y * s.y;
			return (new Vector2(Math.Min(x1, x2), Math.Min(y1, y2)), new Vector2(Math.Max(x1, x2), Math.Max(y1, y2)));
		}

		internal bool Touches(Collider2D other)
		{
			var (a, b) = Box();
			var (c, d) = other.Box();
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_size = new Vector2(1, 1);

		public Vector2 size { get { return m_size; } set { m_size = value; } }
		internal override (Vector2 min, Vector2 max) Local => (m_size * -0.5f, m_size * 0.5f);
	}

	public class PolygonCollider2D : Collider2D
	{
		[SerializeField] Vector2[] m_points = new Vector2[0];

		public Vector2[] points { get { return m_points; } set { m_points = value; } }

		internal override (Vector2 min, Vector2 max) Local => m_points.Length == 0 ? base.Local
			: (new Vector2(m_points.Min(p => p.x), m_points.Min(p => p.y)), new Vector2(m_points.Max(p => p.x), m_points.Max(p => p.y)));
	}

	/// <summary>What a collision message carries: the other object.</summary>
	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }

		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public class AssetBundle : Object
	{
		/// <summary>The bundle file's text names its main asset, an object ready to instantiate.</summary>
		public Object mainAsset { get; internal set; }

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	/// <summary>Reads a local file at once; a "jar:file://...!/" address maps to the folder path.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			string path = url.Replace("jar:", "").Replace("file://", "").Replace("!/", "/");
			if (!File.Exists(path))
			{
				error = "Couldn't open file " + path;
				return;
			}
			var main = new GameObject(File.ReadAllText(path).Trim());
			World.MakeAsset(main);
			assetBundle = new AssetBundle { name = Path.GetFileName(path), mainAsset = main };
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		public string error { get; }
		public AssetBundle assetBundle { get; }
		public bool isDone => true;

		public void Dispose() { }
	}
}
