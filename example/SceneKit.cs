/*
 * The engine's part: small helpers the scene stand-ins use to make objects as a scene file would,
 * with blank art and sound.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class SceneKit
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static Transform At(this GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.transform;
	}

	public static Image Img(string name, GameObject parent, bool active = true) => Obj(name, parent, active).AddComponent<Image>();

	public static Text Label(string name, GameObject parent, string text, bool active = true)
	{
		Text t = Obj(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Sprite Sprite(string name) => new Sprite { name = name };

	public static Sprite[] Sprites(string prefix, int count)
	{
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = Sprite(prefix + i);
		return sprites;
	}

	public static AudioClip Clip(string name) => new AudioClip { name = name };

	public static T With<T>(this GameObject go) where T : Component => go.AddComponent<T>();

	/// <summary>Sets a field the scene saves but the script keeps private.</summary>
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	public static T[] Each<T>(int count, System.Func<int, T> make)
	{
		var items = new T[count];
		for (int i = 0; i < count; i++) items[i] = make(i);
		return items;
	}
}
