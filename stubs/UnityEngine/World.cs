/*
 * Engine stand-in: the one world every object lives in, and the frame loop. It calls the scripts'
 * Awake, OnEnable, Start, Update, OnGUI, OnDisable and OnDestroy by reflection, moves falling bodies,
 * runs coroutines and invokes, loads scenes and destroys objects at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal float at;
		}

		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static readonly List<string> errors = new List<string>();
		internal static bool building, quit, constructing;
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> SceneObjects()
		{
			var stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors.Add(e.ToString());
			Console.WriteLine("Exception: " + e);
		}

		internal static object Call(Component target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (Exception e) { LogException(e); return null; }
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		static void Scripts(GameObject go, List<MonoBehaviour> into, bool activeOnly)
		{
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb) into.Add(mb);
			foreach (Transform child in go.transform.children)
				if (!activeOnly || child.gameObject.activeSelf) Scripts(child.gameObject, into, activeOnly);
		}

		/// <summary>Wakes and enables, or disables, the scripts whose object has just come into, or
		/// gone out of, the active hierarchy.</summary>
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || building) return;
			var list = new List<MonoBehaviour>();
			Scripts(go, list, true);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.destroyed) continue;
				if (now)
				{
					if (!mb.awoken) Wake(mb);
					else if (mb.enabled) Call(mb, "OnEnable");
				}
				else if (mb.awoken)
				{
					if (mb.enabled) Call(mb, "OnDisable");
					StopRoutines(mb);
				}
			}
		}

		static void StopRoutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in routines)
				if (ReferenceEquals(c.owner, mb)) c.stopped = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			routines.Add(c);
			c.Step();
			return c;
		}

		static void RunStart(MonoBehaviour mb)
		{
			mb.started = true;
			MethodInfo m = FindMethod(mb.GetType(), "Start");
			if (m == null) return;
			object result = Call(mb, m, null);
			if (result is IEnumerator routine) StartCoroutine(mb, routine, "Start");
		}

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

		internal static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			// Scripts added during the frame start on the next one, so one list serves every pass.
			MonoBehaviour[] scripts = behaviours.ToArray();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.started && mb.awoken && Live(mb)) RunStart(mb);
			// Bodies move once a frame by the frame's scaled delta, and this loop calls no
			// FixedUpdate or LateUpdate. Unity steps physics and FixedUpdate in fixedDeltaTime
			// steps, which can be none or several a frame, and it calls LateUpdate after Update.
			Rigidbody2D.Fall(Time.deltaTime);
			foreach (MonoBehaviour mb in scripts)
				if (mb.started && Live(mb)) Call(mb, "Update");
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.stopped || c.done) continue;
				if (c.owner.destroyed) { c.stopped = true; continue; }
				if (c.Ready()) c.Step();
			}
			routines.RemoveAll(c => c.stopped || c.done);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.at > Time.time) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed)
				{
					MethodInfo m = FindMethod(inv.owner.GetType(), inv.methodName);
					if (m != null) Call(inv.owner, m, null);
				}
			}
			foreach (MonoBehaviour mb in scripts)
				if (mb.started && Live(mb)) Call(mb, "OnGUI");
			EndOfFrame();
			Input.EndFrame();
		}

		internal static void EndOfFrame()
		{
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingLoad;
				pendingScene = null;
				pendingLoad = null;
				LoadNow(name);
				if (op != null) op.isDone = true;
			}
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued)
				{
					if (o.destroyed) continue;
					if (o is GameObject go) DestroyNow(go);
					else if (o is Component c) DestroyComponent(c);
					else o.destroyed = true;
				}
			}
		}

		static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (Transform root in roots.ToArray())
				if (!root.gameObject.keepOnLoad) DestroyNow(root.gameObject);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			int first = behaviours.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (MonoBehaviour mb in behaviours.GetRange(first, behaviours.Count - first).ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb) Retire(mb, mb.gameObject.activeInHierarchy);
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		static void Retire(MonoBehaviour mb, bool active)
		{
			if (mb.awoken)
			{
				if (active && mb.enabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			StopRoutines(mb);
			behaviours.Remove(mb);
			mb.destroyed = true;
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			var list = new List<MonoBehaviour>();
			Scripts(go, list, false);
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed) Retire(mb, mb.gameObject.activeInHierarchy);
			Transform t = go.transform;
			if (t.parentTransform != null) t.parentTransform.children.Remove(t);
			else roots.Remove(t);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			if (go.transform.parentTransform == null) roots.Remove(go.transform);
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		/// <summary>A deep copy of an object and its children. Fields the engine would save are
		/// copied, and references into the original point into the copy.</summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			GameObject copy = CloneTree(original, map, pairs);
			copy.name = original.name + "(Clone)";
			foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
			if (!building && copy.activeInHierarchy)
			{
				var list = new List<MonoBehaviour>();
				Scripts(copy, list, true);
				foreach (MonoBehaviour mb in list) Wake(mb);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject from, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var to = new GameObject(from.name) { tag = from.tag };
			to.activeSelfValue = from.activeSelfValue;
			to.transform.CopyPose(from.transform);
			map[from] = to;
			map[from.transform] = to.transform;
			foreach (Component c in from.components)
			{
				if (c is Transform) continue;
				Component n = to.AddClone(c.GetType());
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in from.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map, pairs);
				roots.Remove(childCopy.transform);
				childCopy.transform.parentTransform = to.transform;
				to.transform.children.Add(childCopy.transform);
			}
			return to;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool saved = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField));
					if (!saved || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) newList.Add(CopyValue(item, map));
					return newList;
			}
			Type type = value.GetType();
			if (type.IsClass && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			// Any other value is shared as it stands, so a saved field holding a dictionary or a
			// class without [Serializable] points to the same instance in both objects. Unity
			// copies by serialization, so such fields in the copy keep what the copy's own
			// initializers gave them.
			return value;
		}

		internal static void Reset()
		{
			foreach (Transform root in roots.ToArray()) DestroyNow(root.gameObject);
			roots.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			routines.Clear();
			invokes.Clear();
			errors.Clear();
			pendingScene = null;
			pendingLoad = null;
			quit = false;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Screen.Reset();
		}
	}
}
