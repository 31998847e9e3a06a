// Stand-in for Unity's value types and small static services: vectors, Mathf, Random, Time,
// Debug, Screen, Input, Application and SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a)
		{
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		/// Clamped to t in [0, 1], as the engine's is.
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp (t, 0f, 1f);
			return a + (b - a) * t;
		}

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public static Quaternion Euler (float x, float y, float z)
		{
			// Rotations are not simulated: every object keeps its orientation.
			return new Quaternion ();
		}
	}

	public static class Mathf
	{
		public static float Repeat (float t, float length)
		{
			return t - (float)Math.Floor (t / length) * length;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// The maximum is excluded.
		public static int Range (int min, int max)
		{
			return max > min ? random.Next (min, max) : min;
		}

		public static float Range (float min, float max)
		{
			// Never returns max, unlike Unity, whose float Range includes it.
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime {
			// A fixed step of 1/60 second while targetFrameRate is -1, unlike Unity's measured
			// frame time.
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
		}

		public static float time { get { return (float)Engine.time; } }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.Error.WriteLine ("Warning: " + message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine ("Error: " + message);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, unlike Unity's real screen.
		/// </summary>
		public static int width { get { return 1080; } }

		public static int height { get { return 1920; } }

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static Vector3? pendingTap;
		internal static KeyCode? pendingKey;
		static bool tapped;
		static KeyCode? key;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// A tap or key the host queues counts for one frame only, and mousePosition moves only on
		/// taps, unlike Unity, which tracks the pointer.
		/// </summary>
		internal static void BeginFrame ()
		{
			tapped = pendingTap.HasValue;
			if (tapped) {
				mousePosition = pendingTap.Value;
			}
			key = pendingKey;
			pendingTap = null;
			pendingKey = null;
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && tapped;
		}

		public static bool GetKeyDown (KeyCode code)
		{
			return key == code;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// Reachable here; the host or a test may set NotReachable.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit ()
		{
			// Saves prefs and sets a flag, but unlike Unity nothing exits.
			PlayerPrefs.Save ();
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier {
			get { return File.Exists ("/etc/machine-id") ? File.ReadAllText ("/etc/machine-id").Trim () : Environment.MachineName; }
		}

		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }

		public static string deviceModel { get { return Environment.MachineName; } }
	}
}
