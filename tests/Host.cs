using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;

/// Starts the example's scene afresh for each test and plays it as the host does.
static class Host
{
	/// The game's log of the running test.
	public static StringWriter Log;

	/// A loopback port that nothing listens on.
	public static int FreePort ()
	{
		TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop ();
		return port;
	}

	/// A new scene with empty prefs; the publisher's service is unreachable unless a test points
	/// http_proxy at its own.
	public static void Start ()
	{
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + FreePort ());
		Log = new StringWriter ();
		Console.SetError (Log);
		PlayGamesPlatform.Instance.Leaderboards.Clear ();
		PlayGamesPlatform.Instance.Achievements.Clear ();
		Ad.NoFill = false;
		PlayerPrefs.DeleteAll ();
		AudioListener.pause = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scene.Build ();
		Engine.Frame ();
	}

	public static void Play ()
	{
		Program.Press ("HomePlayButtonPressed");
		Program.Press ("HowToPlayPlayButtonPressed");
		Engine.Wait (0.8f);
	}

	public static GameObject Arrow { get { return GameObject.Find ("Arrow(Clone)"); } }

	/// Drops the hanging arrow from x, as a tap at the centre does. Past 1.45 it misses the still
	/// board, and between 1.05 and 1.9 it falls clear of the characters too.
	public static void Drop (float x)
	{
		Arrow.transform.position = new Vector3 (x, Arrow.transform.position.y, 0);
		Program.Run ("tap", "");
	}

	/// Drops the arrow past the still board and waits for the game-over screen.
	public static void Miss ()
	{
		Drop (1.7f);
		WaitFor (() => GUIManager.Instance.GameOverScreen.activeSelf, 3);
	}

	/// Drops the arrow onto the board at x and lets the next arrow come.
	public static void Land (float x)
	{
		Drop (x);
		Engine.Wait (2);
	}

	/// Runs frames until the condition holds, at most the given seconds.
	public static bool WaitFor (Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition (); t += Time.deltaTime) {
			Engine.Frame ();
		}
		return condition ();
	}
}
