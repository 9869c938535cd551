/*
 * Engine stand-in: art, sound, physics and animation are not simulated. Sprite, AudioClip and
 * RuntimeAnimatorController are blank placeholders; AudioSource records what it plays; Animator
 * keeps the state played and the integers set; bodies and colliders keep their values. WWW,
 * Caching and AssetBundle read a local file.
 */
using System;
using System.Collections.Generic;
using System.IO;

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
		[SerializeField] float m_gravityScale = 1;
		[SerializeField] Vector2 m_velocity;

		public float gravityScale { get { return m_gravityScale; } set { m_gravityScale = value; } }
		public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; } }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_size = new Vector2(1, 1);

		public Vector2 size { get { return m_size; } set { m_size = value; } }
	}

	public class PolygonCollider2D : Collider2D { }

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
