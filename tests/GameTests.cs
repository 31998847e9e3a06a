using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	static GameObject Screen (string name, bool active)
	{
		GameObject screen = new GameObject (name);
		screen.SetActive (active);
		return screen;
	}

	[Fact]
	public void PlayHangsOneArrowAfterTheDelay ()
	{
		Engine.NewScene ();
		new GameObject ("Main Camera").AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -10);
		GameObject arrow = new GameObject ("Arrow");
		arrow.transform.position = new Vector3 (0, 4, 0);
		arrow.AddComponent<Rigidbody2D> ();
		arrow.AddComponent<BoxCollider2D> ();
		arrow.AddComponent<ArrowRotator> ();
		Engine.MarkPrefab (arrow);
		new GameObject ("GameManager").AddComponent<GameManager> ().Arrow = arrow;
		new GameObject ("AdmobManager").AddComponent<AdmobManager> ();
		GUIManager gui = new GameObject ("GUIManager").AddComponent<GUIManager> ();
		gui.HomeScreen = Screen ("HomeScreen", true);
		gui.HowToPlayScreen = Screen ("HowToPlayScreen", false);
		gui.InGameScreen = Screen ("InGameScreen", false);
		gui.InGameScore = new GameObject ("InGameScore").AddComponent<Text> ();
		gui.LevelInGame = new GameObject ("LevelInGame").AddComponent<Text> ();
		Engine.Frame ();

		gui.HowToPlayPlayButtonPressed ();
		Engine.Wait (0.75f);
		Assert.Null (GameObject.Find ("Arrow(Clone)"));
		Engine.Wait (0.05f);

		GameObject[] arrows = Object.FindObjectsOfType<ArrowRotator> ().Select (a => a.gameObject).ToArray ();
		Assert.Equal ("Arrow(Clone)", Assert.Single (arrows).name);
		Assert.Equal (0, arrows[0].GetComponent<Rigidbody2D> ().gravityScale);
		Assert.Equal ("1", gui.LevelInGame.text);
	}
}
