// A plain stand-in for the Unity engine: what the game's scripts call, and a frame loop that runs them.
// It prints what would be seen and heard.
global using Vector3 = System.Numerics.Vector3;
global using Rect = System.Drawing.RectangleF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Quaternion { }
public record WaitForSeconds(float seconds);
public enum AudioRolloffMode { Linear }

public class Object {
	public string name;
	internal bool dead, prefab;
	public static implicit operator bool(Object o) => o != null && !o.dead;
	public static void Destroy(GameObject obj, float t = 0) => obj.doom = Time.time + t;
	public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);

	/// <summary>
	/// The rotation argument is ignored in this stub, unlike Unity, which gives the copy that
	/// rotation.
	/// </summary>
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
		var map = Engine.Parts(original).ToDictionary(o => o, o => (Object) o.MemberwiseClone());
		foreach (var o in map.Values) {
			foreach (var f in o.GetType().GetFields().Where(f => f.GetValue(o) is Object v && map.ContainsKey(v))) {
				f.SetValue(o, map[(Object) f.GetValue(o)]);
			}
			if (o is Transform t) t.position += position - original.transform.position;
			o.prefab = false;
		}
		Engine.All.AddRange(map.Values);
		return (GameObject) map[original];
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal float? doom;
	public GameObject(string name) {
		this.name = name;
		Engine.All.Add(this);
		transform = (Transform) AddComponent(typeof(Transform));
	}
	public Rigidbody rigidbody => (Rigidbody) GetComponent(typeof(Rigidbody));
	public Component AddComponent(Type type) {
		var c = (Component) Activator.CreateInstance(type);
		foreach (var f in type.GetFields().Where(f => f.FieldType.IsArray)) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		c.gameObject = this;
		c.name = name;
		Engine.All.Add(c);
		return c;
	}
	public Component GetComponent(Type type) => Engine.All.OfType<Component>().FirstOrDefault(c => c.gameObject == this && type.IsInstanceOfType(c));
	public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	/// <summary>
	/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().OfType<GameObject>().Where(g => g.tag == tag).ToArray();
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public AudioSource audio => (AudioSource) GetComponent(typeof(AudioSource));
	public Component GetComponent(Type type) => gameObject.GetComponent(type);
}

public class Transform : Component, IEnumerable {
	public Vector3 position, localScale;
	public Quaternion rotation;
	public Transform parent;
	public IEnumerator GetEnumerator() => Engine.All.OfType<Transform>().Where(t => t.parent == this).GetEnumerator();
	public Transform Find(string name) => this.Cast<Transform>().FirstOrDefault(t => t.name == name);
}

public class Rigidbody : Component { public Vector3 velocity; }
public class AudioClip : Object { }
public class Texture : Object { }

public class MonoBehaviour : Component {
	internal bool started;
	public static void print(object message) => Console.WriteLine(message);
	public void StartCoroutine_Auto(IEnumerator routine) {
		// Only WaitForSeconds yields work in this stub: yielding null throws a cast error, unlike
		// Unity, which resumes on the next frame.
		if (routine.MoveNext()) Engine.Routines.Add((this, routine, Time.time + ((WaitForSeconds) routine.Current).seconds));
	}
}

public class AudioSource : Component {
	public AudioRolloffMode rolloffMode;
	public float maxDistance;
	public AudioClip clip;
	public void Play() => PlayClipAtPoint(clip, default);
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound: " + clip.name);
}

public static class GUI {
	public static void Label(Rect position, string text) => Console.WriteLine("screen: " + text);
	public static void DrawTexture(Rect position, Texture image) => Label(position, image.name);
}

/// <summary>
/// Fixed at 800 by 600 in this stub, unlike Unity, which reports the real screen size.
/// </summary>
public static class Screen { public static int width = 800, height = 600; }
public static class Time { public static float time; }
public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public static class PlayerPrefs {
	/// <summary>
	/// Values live only in memory in this stub, unlike Unity, which keeps them between runs.
	/// </summary>
	static Dictionary<string, int> prefs = new();
	public static int GetInt(string key) => prefs.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => prefs[key] = value;
}

public static class Application {
	public static string loadedLevelName;
	public static void LoadLevel(string name) {
		Engine.Live().ToList().ForEach(o => o.dead = true);
		Engine.Scenes[loadedLevelName = name]();
	}
}

// Not the engine's API: scenes, prefabs and frames.
public static class Engine {
	public static Dictionary<string, Action> Scenes = new();
	internal static List<Object> All = new();
	internal static List<(MonoBehaviour owner, IEnumerator routine, float due)> Routines = new();
	internal static IEnumerable<Object> Live() => All.Where(o => o && !o.prefab);
	internal static IEnumerable<Object> Parts(GameObject obj) => All.Where(o => o == obj || o is Component c && c.gameObject == obj)
		.Concat(obj.transform.Cast<Transform>().SelectMany(t => Parts(t.gameObject)));

	public static GameObject Prefab(GameObject obj) {
		Parts(obj).ToList().ForEach(o => o.prefab = true);
		return obj;
	}

	public static void Frame(float seconds) {
		Time.time += seconds;
		foreach (var b in Live().OfType<MonoBehaviour>().ToList()) {
			void Call(string message) {
				// Only public methods are found here, unlike Unity, which also calls private
				// Start, Update and OnGUI.
				if (b) b.GetType().GetMethod(message)?.Invoke(b, null);
			}
			if (!b.started) Call("Start");
			b.started = true;
			Call("Update");
			foreach (var r in Routines.FindAll(r => r.owner == b && r.due <= Time.time)) {
				Routines.Remove(r);
				b.StartCoroutine_Auto(r.routine);
			}
			// OnGUI runs once per frame in this stub, unlike Unity, which calls it for several GUI
			// events per frame.
			Call("OnGUI");
		}
		Live().OfType<GameObject>().Where(g => g.doom <= Time.time).SelectMany(Parts).ToList().ForEach(o => o.dead = true);
	}
}
