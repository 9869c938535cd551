/*
 * Engine stand-in: the object tree. Object (names, Instantiate as a deep copy, Destroy at the end
 * of the frame, DontDestroyOnLoad, "== null" for destroyed objects), GameObject (SetActive on a
 * destroyed one throws, as in the engine) and Component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		[SerializeField] string m_name = "";
		internal bool destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : (o == null && IsNull(this));
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) World.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go) return (T)(Object)World.Clone(go);
			// Any other object, a component included, gets a shallow memberwise copy with no new
			// game object. Unity, when asked to copy a component, copies that component's whole
			// game object and returns the matching component on the copy.
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return (T)copy;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			if (copy is GameObject go)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			// Only components are tested against the type, so asking for GameObject finds nothing
			// here. Unity returns the active game objects for that type.
			foreach (GameObject go in World.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		readonly Transform m_transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform in this stub. In Unity, a plain new GameObject has
			// a Transform that is not a RectTransform.
			m_transform = new RectTransform();
			Attach(m_transform);
			World.roots.Add(m_transform);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfValue || t.gameObject.isAsset) return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			World.ActiveChanged(this, was);
		}

		void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) World.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = Construct(type);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !World.building) World.Wake(mb);
			return c;
		}

		internal Component AddClone(Type type)
		{
			Component c = Construct(type);
			Attach(c);
			return c;
		}

		/// <summary>Runs the component's constructor and field initializers, during which the engine
		/// refuses some calls (Application.dataPath).</summary>
		static Component Construct(Type type)
		{
			World.constructing = true;
			try { return (Component)Activator.CreateInstance(type, true); }
			finally { World.constructing = false; }
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			Component c = FindInChildren(typeof(T));
			return c == null ? default : (T)(object)c;
		}

		Component FindInChildren(Type type)
		{
			// The object's own component is returned even when the object is inactive. Unity's
			// GetComponentInChildren returns a component only from an active object.
			Component own = GetComponent(type);
			if (own != null) return own;
			foreach (Transform child in m_transform.children)
			{
				if (!child.gameObject.activeInHierarchy) continue;
				Component c = child.gameObject.FindInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parentTransform)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default;
		}

		/// <summary>Calls the named method, of any visibility, on every script of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Send(c, methodName, value);
		}

		/// <summary>
		/// A name that matches no method on any script is silently skipped. Unity's SendMessage by
		/// default requires a receiver and logs an error when none is found.
		/// </summary>
		static void Send(Component c, string methodName, object value)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != methodName || ps.Length != (value == null ? 0 : 1)) continue;
					object[] args = value == null ? null : new[] { ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
					World.Call(c, m, args);
					return;
				}
			}
		}

		/// <summary>Finds an active object by name, in the order the objects were made.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in World.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag => go.tag;
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					World.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Quaternion rotation
		{
			get { return parentTransform == null ? m_localRotation : parentTransform.rotation * m_localRotation; }
			set { m_localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale => parentTransform == null ? m_localScale : Vector3.Scale(parentTransform.lossyScale, m_localScale);

		public Vector3 position
		{
			get
			{
				if (parentTransform == null) return m_localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, m_localPosition);
			}
			set
			{
				if (parentTransform == null) { m_localPosition = value; return; }
				Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				m_localPosition = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
			}
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent) => SetParent(newParent, true);

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else World.roots.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			else World.roots.Add(this);
			if (worldPositionStays)
			{
				rotation = rot;
				position = pos;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			World.ActiveChanged(gameObject, was);
		}

		/// <summary>A direct child by name, or a path of names split by '/'.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string n) => Find(n);

		public int GetSiblingIndex() => parentTransform == null ? World.roots.IndexOf(this) : parentTransform.children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = parentTransform == null ? World.roots : parentTransform.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		internal void CopyPose(Transform from)
		{
			m_localPosition = from.m_localPosition;
			m_localRotation = from.m_localRotation;
			m_localScale = from.m_localScale;
		}
	}

	public class RectTransform : Transform { }
}
