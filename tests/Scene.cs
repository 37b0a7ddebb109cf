// The host's part for the tests: a fresh player per test, and objects built as a scene holds them
// (made inactive, inspector fields set, then activated so Awake runs in activation order).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	public static void Fresh(string scene = "") => Host.Reset(scene);

	public static GameObject Root(string name)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

	public static T[] Many<T>(GameObject parent, string name, int count) where T : Component =>
		Enumerable.Range(0, count).Select(i => Add<T>(parent, name + i)).ToArray();

	public static GameObject[] Objects(GameObject parent, string name, int count) =>
		Enumerable.Range(0, count).Select(i => Child(parent, name + i)).ToArray();

	public static AudioClip Clip(float seconds = 1) => AudioClip.Create("clip", (int)(seconds * 100), 1, 100, false);

	public static Sprite Sprite() => UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);

	/// <summary>Every unset inspector field of an engine type gets a plain object of its own, as the scene's
	/// objects would give it, and an unset array is empty, as Unity leaves it.</summary>
	public static T Fill<T>(T script) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsInitOnly) continue;
			object value = f.GetValue(script);
			Type t = f.FieldType;
			if (value is UnityEngine.Object o && o != null || value is Array) continue;
			object made = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
				: t == typeof(GameObject) ? Child(script.gameObject, f.Name)
				: typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly ? Child(script.gameObject, f.Name).AddComponent(t)
				: t == typeof(Sprite) ? Sprite()
				: t == typeof(Material) ? new Material()
				: t == typeof(AudioClip) ? Clip()
				: null;
			if (made != null) f.SetValue(script, made);
		}
		return script;
	}

	/// <summary>The menu's sound manager: background, clicks and the player loop.</summary>
	public static Soundmanager Sounds(GameObject parent)
	{
		var s = Add<Soundmanager>(parent, "Soundmanager");
		s.Clips = Enumerable.Range(0, 4).Select(i => Clip()).ToArray();
		s._thissource = Many<AudioSource>(s.gameObject, "source", 3);
		return s;
	}

	/// <summary>The start scene's manager object, as the start (example/) builds it.</summary>
	public static GameObject Manager()
	{
		GameObject manager = StartScene.Manager();
		manager.SetActive(true);
		return manager;
	}
}
