// A plain stand-in for the Unity engine. Debug.Log prints what leaves no state to read, after the time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only null converts to false here; Unity also treats destroyed objects as false.
		/// </summary>
		public static implicit operator bool(Object obj) => obj != null;

		public static Transform Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The clone is a new GameObject with only a Transform; Unity copies the original's
			// components.
			var clone = new GameObject(original.name + "(Clone)").transform;
			clone.position = position;
			Debug.Log("Instantiate " + clone.name);
			return clone;
		}

		/// <summary>
		/// This stub only logs; Unity removes the object after the delay.
		/// </summary>
		public static void Destroy(Object obj, float seconds) => Debug.Log($"Destroy {obj.name} after {seconds}s");
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new();
		public bool activeSelf = true;
		public Transform transform;
		List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			components.Add(new T { gameObject = this, name = name });
			return (T)components[^1];
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => all.Find(obj => obj.activeSelf && obj.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class MonoBehaviour : Component
	{
		public static List<IEnumerator> coroutines = new();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add(routine);
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new(1, 1, 1), localEulerAngles;
		public Transform parent;
		public void Translate(Vector3 translation) => position += translation;
		public Transform Find(string name) => GameObject.all.Find(obj => obj.transform.parent == this && obj.name == name)?.transform;
	}

	public record struct Vector2(float x, float y)
	{
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
		public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static readonly Vector3 right = new(1, 0, 0), up = new(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
	}

	public struct Quaternion { public static Quaternion identity; }

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color operator +(Color p, Color q) => new(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
	}

	public class SpriteRenderer : Component { public Color color; }
	public class TextMesh : Component { public Color color; }
	public class AudioClip : Object { }
	public class Camera : Component { public static Camera main; }
	public class HideInInspector : Attribute { }

	public class AudioSource : Component
	{
		public float pitch = 1;
		public void PlayOneShot(AudioClip clip) => Debug.Log($"PlayOneShot {clip.name} pitch {pitch}");
	}

	public static class Time { public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f; }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine($"{Time.time:0.00} {message}");
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name) => Debug.Log("LoadLevel " + (loadedLevelName = name));
	}

	public class AsyncOperation
	{
		float start = Time.time;
		/// <summary>
		/// Progress follows scaled time and reaches 1 after 0.5 s; in Unity it follows the actual
		/// load.
		/// </summary>
		public float progress => Math.Min(1, (Time.time - start) * 2);
		public bool isDone => progress >= 1;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string name)
		{
			Debug.Log("LoadSceneAsync " + (Application.loadedLevelName = name));
			return new AsyncOperation();
		}
	}
}
