// The host's part: builds the scene, then reads one command a line, runs it and prints one line of
// what the screen shows. The game's log goes to standard error.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Runs one frame before the first screen line, so every active script has had Start. After
	/// that, each input line prints either the new screen line or, when the command throws a
	/// FormatException or ArgumentException, a line starting with "? " and no screen line. End of
	/// input or a quit request ends the loop.
	/// </summary>
	public static void Main ()
	{
		Scene.Build ();
		Engine.Frame ();
		Console.WriteLine (Describe ());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null) {
			// The split keeps at most two parts, so only the first space separates: "push hello
			// there" gives command "push" and argument "hello there".
			string[] words = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			string argument = words.Length > 1 ? words[1] : "";
			try {
				Run (words[0], argument);
			} catch (Exception e) when (e is FormatException || e is ArgumentException) {
				Console.WriteLine ("? " + e.Message);
				continue;
			}
			Console.WriteLine (Describe ());
		}
		Application.Quit ();
	}

	public static void Run (string command, string argument)
	{
		switch (command) {
		case "tap":
			float[] at = argument.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (w => float.Parse (w, CultureInfo.InvariantCulture)).ToArray ();
			// Exactly two numbers tap at that point; any other count, none included, taps the
			// screen's centre, so "tap 40" taps the centre rather than failing.
			Engine.Tap (at.Length == 2 ? at[0] : UnityEngine.Screen.width / 2f, at.Length == 2 ? at[1] : UnityEngine.Screen.height / 2f);
			// The tap only waits in Input until a frame reads it, so a frame follows here; wait,
			// background and foreground run no extra frame of their own.
			Engine.Frame ();
			break;
		case "press":
			Press (argument);
			Engine.Frame ();
			break;
		case "back":
			Engine.Key (KeyCode.Escape);
			Engine.Frame ();
			break;
		case "wait":
			Engine.Wait (float.Parse (argument, CultureInfo.InvariantCulture));
			break;
		case "background":
			Engine.Pause (true);
			break;
		case "foreground":
			Engine.Pause (false);
			break;
		case "push":
			GCM.Deliver (argument);
			break;
		case "quit":
			Application.Quit ();
			break;
		default:
			throw new ArgumentException ("commands: tap [x y], press NAME, back, wait S, background, foreground, push TEXT, quit");
		}
	}

	/// A UI button: calls the handler of that name on the scene's scripts.
	public static void Press (string handler)
	{
		// Searches the active scripts in scene order and calls the first public, parameterless
		// instance method of that name; scripts on hidden objects or on objects marked as prefabs
		// are not searched.
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ()) {
			MethodInfo method = script.GetType ().GetMethod (handler, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (method != null) {
				method.Invoke (script, null);
				return;
			}
		}
		throw new ArgumentException ("no button calls " + handler);
	}

	/// One line of what the screen shows.
	public static string Describe ()
	{
		GUIManager gui = GUIManager.Instance;
		// Lists the screens whose own active flag is set, joined with "+" and without "Screen":
		// HomeScreen and PauseScreen together give "Home+Pause".
		string screens = string.Join ("+", new[] { gui.HomeScreen, gui.HowToPlayScreen, gui.InGameScreen, gui.PauseScreen, gui.GameOverScreen }
			.Where (s => s.activeSelf).Select (s => s.name.Replace ("Screen", "")));
		string text = "screen " + screens;
		if (gui.InGameScreen.activeSelf) {
			text += " | score " + gui.InGameScore.text + " | level " + gui.LevelInGame.text;
			if (gui.InGameGratificationScore.gameObject.activeSelf) {
				text += " | message \"" + gui.InGameGratificationScore.text + "\"";
			}
		}
		if (gui.GameOverScreen.activeSelf) {
			text += " | game over " + gui.GameOverScore.text + " best " + gui.GameOverBestScore.text;
		}
		// Arrows marked as prefabs are not active in the hierarchy, so only copies in play are
		// listed.
		text += " | arrows " + string.Join (" ", UnityEngine.Object.FindObjectsOfType<ArrowRotator> ().Select (a => a.transform.position));
		text += " | board " + UnityEngine.Object.FindObjectsOfType<BoardRotator> ()[0].transform.position.x.ToString ("0.00", CultureInfo.InvariantCulture);
		text += " | obstacles " + (UnityEngine.Object.FindObjectsOfType<ObstacleRotator> ().Length + UnityEngine.Object.FindObjectsOfType<ObstacleRotatorStatic> ().Length);
		text += " | lane obstacles " + UnityEngine.Object.FindObjectsOfType<Obstacle> ().Length;
		PlayersManager players = PlayersManager.Instance;
		text += " | characters " + players.LeftCharacterAnim.transform.position.x.ToString ("0.00", CultureInfo.InvariantCulture)
			+ " " + players.RightCharacterAnim.transform.position.x.ToString ("0.00", CultureInfo.InvariantCulture);
		// The first active Button is read as the sound button; it sits under HomeScreen, so the
		// sound part drops out whenever that screen is hidden.
		Button sound = UnityEngine.Object.FindObjectOfType (typeof(Button)) as Button;
		if (sound != null) {
			// Scene puts the off sprite at index 1 of MuteUnmute.
			text += " | sound " + (sound.image.sprite == AudioManager.Instance.MuteUnmute[1] ? "off" : "on");
		}
		string[] menu = LeaderboardManager.Instance.GameCenter.Where (g => g.activeInHierarchy).Select (g => g.name).ToArray ();
		if (menu.Length > 0) {
			text += " | menu " + string.Join (" ", menu);
		}
		ParallaxManager background = UnityEngine.Object.FindObjectOfType (typeof(ParallaxManager)) as ParallaxManager;
		text += " | background " + background.GetComponent<Renderer> ().sharedMaterial.GetTextureOffset ("_MainTex").y.ToString ("0.00", CultureInfo.InvariantCulture);
		if (GCM.LastToast != null) {
			text += " | toast \"" + GCM.LastToast + "\"";
			// Cleared once shown, so a toast appears in one screen line only.
			GCM.LastToast = null;
		}
		return text;
	}
}
