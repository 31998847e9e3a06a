// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform): objects live in the one scene of Engine, a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return o != null;
		}

		public override bool Equals (object other)
		{
			return this == (other as Object);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// The object itself, or the object that a component is on.
		static GameObject OwnerOf (Object o)
		{
			return o is Component ? ((Component)o).gameObject : o as GameObject;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject source = OwnerOf (original);
			GameObject copy = source.Copy ();
			if (original is Component) {
				return (T)(Object)copy.components[source.components.IndexOf ((Component)(Object)original)];
			}
			return (T)(Object)copy;
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate (original);
			// The rotation argument is ignored in this stub, unlike Unity, which applies it to the
			// copy.
			OwnerOf (copy).transform.position = position;
			return copy;
		}

		public static void Destroy (Object obj)
		{
			// Destroying a component queues its whole GameObject in this stub, unlike Unity, which
			// removes only that component.
			GameObject target = OwnerOf (obj);
			if (target != null && !Engine.toDestroy.Contains (target)) {
				Engine.toDestroy.Add (target);
			}
		}

		public static void DontDestroyOnLoad (Object target)
		{
			// The stand-in has one scene, so there is nothing to keep.
		}

		public static Object FindObjectOfType (Type type)
		{
			return FindObjectsOfType (type).FirstOrDefault ();
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			return Engine.ActiveComponents ().Where (c => type.IsInstanceOfType (c)).ToArray ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return FindObjectsOfType (typeof(T)).Cast<T> ().ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool prefab;
		bool active = true;
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		GameObject ()
		{
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			// Awake runs here even when the object is inactive, unlike Unity, which waits until
			// the object becomes active.
			Engine.Call (component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			if (active && !value && activeInHierarchy) {
				// Only this object's own scripts get OnDisable here, and reactivation sends no
				// OnEnable, unlike Unity, which also notifies the children's scripts and sends
				// OnEnable.
				foreach (MonoBehaviour behaviour in Engine.Behaviours (this)) {
					behaviour.StopAllCoroutines ();
					Engine.Call (behaviour, "OnDisable");
				}
			}
			active = value;
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		// Copies this object, its children and its components with their field values; references
		// to the original's own parts point at the copy's.
		internal GameObject Copy ()
		{
			GameObject copy = new GameObject { name = name + "(Clone)", tag = tag, active = active };
			CopyInto (copy, new Dictionary<object, object> ());
			return copy;
		}

		void CopyInto (GameObject copy, Dictionary<object, object> map)
		{
			map[this] = copy;
			foreach (Component c in components) {
				Component cc = (Component)Activator.CreateInstance (c.GetType ());
				cc.gameObject = copy;
				copy.components.Add (cc);
				map[c] = cc;
			}
			Engine.objects.Add (copy);
			foreach (Transform child in Engine.objects.Select (o => o.transform).Where (t => t.parent == transform).ToList ()) {
				GameObject childCopy = new GameObject { name = child.gameObject.name, tag = child.gameObject.tag, active = child.gameObject.active };
				child.gameObject.CopyInto (childCopy, map);
				childCopy.transform.parent = copy.transform;
			}
			foreach (Component c in components) {
				for (Type t = c.GetType (); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.Name == "gameObject" || f.Name == "parent" || f.Name == "coroutines" || f.Name == "started") {
							continue;
						}
						object value = f.GetValue (c);
						object mapped;
						f.SetValue (map[c], value != null && map.TryGetValue (value, out mapped) ? mapped : value);
					}
				}
			}
			foreach (Component c in copy.components) {
				Engine.Call (c, "Awake");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
	}

	public class Transform : Component
	{
		internal Transform parent;
		Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			// Parent rotation and scale are ignored in this stub, unlike Unity, whose world
			// position applies them.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent)
		{
			Vector3 world = position;
			parent = newParent;
			position = world;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal object waiting;
		internal double resumeAt;
		internal long lastFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			coroutines.Add (c);
			Step (c);
			return c;
		}

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine c = StartCoroutine ((IEnumerator)method.Invoke (this, null));
			c.methodName = methodName;
			return c;
		}

		public void StopCoroutine (string methodName)
		{
			coroutines.RemoveAll (c => c.methodName == methodName);
		}

		public void StopAllCoroutines ()
		{
			coroutines.Clear ();
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}

		internal void RunCoroutines ()
		{
			foreach (Coroutine c in coroutines.ToList ()) {
				if (destroyed || !coroutines.Contains (c) || c.lastFrame == Engine.frameCount) {
					continue;
				}
				if (c.waiting is WaitForSeconds && Engine.time + 1e-4 < c.resumeAt) {
					continue;
				}
				if (c.waiting is WWW) {
					((WWW)c.waiting).Finish ();
				}
				Step (c);
			}
		}

		void Step (Coroutine c)
		{
			c.lastFrame = Engine.frameCount;
			bool more;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e);
				more = false;
			}
			if (!more) {
				coroutines.Remove (c);
				return;
			}
			// Besides WaitForSeconds and WWW, any yielded value resumes the next frame here,
			// unlike Unity, which waits for a yielded Coroutine to finish.
			c.waiting = c.routine.Current;
			if (c.waiting is WaitForSeconds) {
				c.resumeAt = Engine.time + ((WaitForSeconds)c.waiting).seconds;
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
