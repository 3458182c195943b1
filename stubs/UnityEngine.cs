// Stand-in for the Unity engine (not to be had here): the members the scripts, the host and the tests call,
// and Engine, the frame loop that the host runs in place of the engine's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Component
	{
		public GameObject gameObject;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		/// <summary>
		/// Returns nothing here, unlike Unity's StartCoroutine, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

		// Calls a method by name, private ones too, with its one argument if it takes one, and runs it as a
		// coroutine when it returns IEnumerator.
		internal void Call(string name, object value)
		{
			MethodInfo method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			if (method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null) is IEnumerator routine)
				StartCoroutine(routine);
		}
	}

	public class GameObject
	{
		public string name;
		public bool activeSelf = true;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}
		/// <summary>
		/// Only sets the flag: unlike Unity, an inactive object's behaviours still get Start,
		/// Update and LateUpdate from Engine.Frame here.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		internal List<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>().ToList();
		/// <summary>
		/// A method that no behaviour has is skipped silently, unlike Unity, where SendMessage by
		/// default logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in Behaviours) behaviour.Call(methodName, value);
		}
		/// <summary>
		/// Finds inactive objects too, unlike Unity's GameObject.Find, which returns only active
		/// ones.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	}

	/// <summary>
	/// The frame loop: Start once before a behaviour's first Update; then FixedUpdate, what the physics step
	/// delivers, Update, the coroutines whose wait has run out, LateUpdate; then the clock moves on one step.
	/// </summary>
	public static class Engine
	{
		public const float StepTime = 0.02f;
		static int frame;
		public static float time => frame * StepTime;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)>();

		public static void NewScene()
		{
			objects.Clear();
			routines.Clear();
			Input.Clear();
			Application.loadedLevel = null;
			frame = 0;
		}

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		public static void Frame(Action physics = null)
		{
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.Behaviours).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start", null);
			}
			behaviours.ForEach(b => b.Call("FixedUpdate", null));
			physics?.Invoke();
			behaviours.ForEach(b => b.Call("Update", null));
			foreach (var due in routines.Where(r => r.wake <= time + 0.001f).ToList())
			{
				routines.Remove(due);
				Resume(due.routine);
			}
			behaviours.ForEach(b => b.Call("LateUpdate", null));
			Input.EndFrame();
			frame++;
		}
	}

	public class Collider : Component { public bool enabled = true; }

	public class Animator : Component
	{
		public string state;
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void Play(string stateName) => state = stateName;
		public void SetFloat(string name, float value) => floats[name] = value;
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public readonly List<(float x, float y, float z, ForceMode mode)> forces = new List<(float, float, float, ForceMode)>();
		public void AddForce(float x, float y, float z, ForceMode mode) => forces.Add((x, y, z, mode));
	}

	public struct ContactPoint { }

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public static string GetString(string key) => values.GetValueOrDefault(key, "");
		/// <summary>
		/// Kept in memory only, unlike Unity, which stores PlayerPrefs persistently.
		/// </summary>
		public static void SetString(string key, string value) => values[key] = value;
	}

	public static class Application
	{
		public static int? loadedLevel;
		/// <summary>
		/// Only records the index and loads no scene, unlike Unity.
		/// </summary>
		public static void LoadLevel(int level) => loadedLevel = level;
	}

	public enum KeyCode { Space, B, N, M, V, L, Y, LeftControl }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		public static void SetAxis(string name, float value) => axes[name] = value;
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { EndFrame(); held.Clear(); axes.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
