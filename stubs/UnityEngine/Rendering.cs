// Stand-in for Unity's camera, renderers, animator and audio: they keep the values the scripts set
// and read; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = (float)Screen.width / Screen.height;

		/// <summary>
		/// Gives any camera found, unlike Unity, which returns an enabled one tagged MainCamera.
		/// </summary>
		public static Camera main { get { return FindObjectOfType (typeof(Camera)) as Camera; } }

		/// <summary>
		/// Handles orthographic, unrotated cameras only, while Unity also handles perspective
		/// cameras.
		/// </summary>
		public Vector3 ViewportToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x * 2 - 1) * orthographicSize * aspect, c.y + (p.y * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			return ViewportToWorldPoint (new Vector3 (p.x / Screen.width, p.y / Screen.height, p.z));
		}
	}

	public class Sprite : Object
	{
		/// A blank sprite: the game's art is not part of the scripts.
		public Sprite (string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public Vector2 GetTextureOffset (string property)
		{
			Vector2 offset;
			return offsets.TryGetValue (property, out offset) ? offset : new Vector2 (0, 0);
		}

		public void SetTextureOffset (string property, Vector2 offset)
		{
			offsets[property] = offset;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material ();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();

		public void SetInteger (string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger (string name)
		{
			int value;
			return integers.TryGetValue (name, out value) ? value : 0;
		}
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Logs the object's name and ignores the clip, where Unity plays it.
		/// </summary>
		public void PlayOneShot (AudioClip clip)
		{
			if (!AudioListener.pause) {
				Debug.Log ("Sound: " + gameObject.name);
			}
		}
	}
}
