// Stand-in for the Unity player loop: the one scene, its frames and the host's calls (taps, keys,
// prefabs, a new scene, pause and quit). Frames are simulated, not timed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<GameObject> toDestroy = new List<GameObject> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal static double time;
		internal static long frameCount;
		public static bool QuitRequested;

		/// Destroys every object of the old scene, so that a new one can be built.
		public static void NewScene ()
		{
			foreach (GameObject o in objects) {
				o.destroyed = true;
				o.components.ForEach (c => c.destroyed = true);
			}
			objects.Clear ();
			toDestroy.Clear ();
			Physics2D.contacts.Clear ();
			QuitRequested = false;
		}

		/// Takes a built object (and its children) out of the scene: only its copies play.
		public static void MarkPrefab (GameObject gameObject)
		{
			gameObject.prefab = true;
		}

		public static void Tap (float x, float y)
		{
			Input.pendingTap = new Vector3 (x, y, 0);
		}

		public static void Key (KeyCode key)
		{
			Input.pendingKey = key;
		}

		/// The app is interrupted (true) or resumed (false).
		public static void Pause (bool paused)
		{
			foreach (MonoBehaviour b in Behaviours (null)) {
				Call (b, "OnApplicationPause", paused);
			}
		}

		public static void Wait (float seconds)
		{
			int frames = (int)Math.Round (seconds / Time.deltaTime);
			for (int i = 0; i < frames && !QuitRequested; i++) {
				Frame ();
			}
		}

		public static void Frame ()
		{
			frameCount++;
			time += Time.deltaTime;
			Input.BeginFrame ();
			foreach (MonoBehaviour b in Behaviours (null)) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call (b, "Start");
				}
			}
			Each ("FixedUpdate");
			Physics2D.Step (Time.deltaTime);
			Each ("Update");
			foreach (MonoBehaviour b in Behaviours (null)) {
				if (b.gameObject.activeInHierarchy) {
					b.RunCoroutines ();
				}
			}
			foreach (GameObject o in toDestroy.ToList ()) {
				DestroyNow (o);
			}
			toDestroy.Clear ();
		}

		static void DestroyNow (GameObject o)
		{
			if (o.destroyed) {
				return;
			}
			foreach (GameObject child in objects.Where (c => c.transform.parent == o.transform).ToList ()) {
				DestroyNow (child);
			}
			if (o.activeInHierarchy) {
				foreach (MonoBehaviour b in Behaviours (o)) {
					Call (b, "OnDisable");
				}
			}
			o.destroyed = true;
			o.components.ForEach (c => c.destroyed = true);
			objects.Remove (o);
		}

		static void Each (string method)
		{
			foreach (MonoBehaviour b in Behaviours (null)) {
				if (b.started && b.gameObject.activeInHierarchy) {
					Call (b, method);
				}
			}
		}

		internal static List<Component> ActiveComponents ()
		{
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).ToList ();
		}

		/// The MonoBehaviours of one object, or of the whole scene when null.
		internal static List<MonoBehaviour> Behaviours (GameObject owner)
		{
			IEnumerable<GameObject> from = owner == null ? objects.Where (o => o.activeInHierarchy) : new[] { owner };
			return from.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
		}

		/// Calls one of the engine's messages (Awake, Start, Update...) if the component has it; an
		/// exception is logged, as the engine does, and the frame goes on.
		internal static void Call (Component c, string method, params object[] args)
		{
			string key = c.GetType ().FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = m;
			}
			if (m == null || c.destroyed) {
				return;
			}
			try {
				m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}
	}
}
