using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	static GUIManager Gui { get { return GUIManager.Instance; } }

	static GameManager Game { get { return GameManager.Instance; } }

	[Fact]
	public void HomeHowToPlayAndBack ()
	{
		Host.Start ();
		Program.Press ("HomePlayButtonPressed");
		Assert.True (Gui.HowToPlayScreen.activeSelf);
		Assert.False (Gui.HomeScreen.activeSelf);
		Program.Press ("HowToPlayHomeButtonPressed");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.Equal (ScreenState.HomeScreen, Gui.CurrentScreenState);
		Program.Press ("HomePlayButtonPressed");
		Program.Press ("HowToPlayPlayButtonPressed");
		Assert.True (Gui.InGameScreen.activeSelf);
		Assert.False (Gui.HowToPlayScreen.activeSelf);
		Assert.Equal (GameState.Playing, Game.CurrentGameState);
	}

	[Fact]
	public void PlayHangsOneArrowAfterTheDelay ()
	{
		Host.Start ();
		PlayerPrefs.SetInt ("BestScore", 30);
		Program.Press ("HomePlayButtonPressed");
		Program.Press ("HowToPlayPlayButtonPressed");
		Engine.Wait (0.75f);
		Assert.Null (Host.Arrow);
		Engine.Wait (0.05f);

		ArrowRotator arrow = Assert.Single (Object.FindObjectsOfType<ArrowRotator> ());
		Assert.Equal ("Arrow(Clone)", arrow.name);
		Assert.Equal (0, arrow.GetComponent<Rigidbody2D> ().gravityScale);
		Assert.Equal ("1", Gui.LevelInGame.text);
		Assert.Equal ("0", Gui.InGameScore.text);
		Assert.Equal (30, Game.BestScore);
	}

	[Fact]
	public void TapDropsTheArrowAndCountsTheLevel ()
	{
		Host.Start ();
		Host.Play ();
		Program.Run ("tap", "");
		Assert.Equal (1, Host.Arrow.GetComponent<Rigidbody2D> ().gravityScale);
		Assert.Equal ("2", Gui.LevelInGame.text);
		Assert.Equal ("Level is 1", GoogleAnalytics.Instance.Hits.Last ());
		Engine.Wait (0.1f);
		Assert.True (Host.Arrow.transform.position.y < 4);
	}

	[Fact]
	public void RingTwoScoresEightAndTheNextArrowComes ()
	{
		Host.Start ();
		Host.Play ();
		Game.Score = 20;
		Host.Drop (0.32f);
		Assert.True (Host.WaitFor (() => Game.Score != 20, 2));
		Assert.Equal ("28", Gui.InGameScore.text);
		Assert.Equal ("+ 8", Gui.InGameGratificationScore.text);
		Assert.True (Gui.InGameGratificationScore.gameObject.activeSelf);
		Engine.Wait (0.3f);
		Assert.Null (Host.Arrow);
		Engine.Wait (0.5f);
		Assert.Equal (0, Host.Arrow.GetComponent<Rigidbody2D> ().gravityScale);
	}

	[Fact]
	public void BeatingTheStoredBestIsAnnouncedOnce ()
	{
		Host.Start ();
		PlayerPrefs.SetInt ("BestScore", 25);
		Host.Play ();
		Game.Score = 20;
		Host.Drop (0);
		Assert.True (Host.WaitFor (() => Game.Score == 30, 2));
		Assert.Equal ("Best Score", Gui.InGameGratificationScore.text);
		Engine.Wait (0.8f);
		Host.Drop (0);
		Assert.True (Host.WaitFor (() => Game.Score == 40, 2));
		Assert.Equal ("+ 10", Gui.InGameGratificationScore.text);
	}

	[Fact]
	public void AFallEndsTheGameAndKeepsTheBest ()
	{
		Host.Start ();
		Host.Play ();
		Game.Score = 30;
		Host.Drop (1.7f);
		Assert.True (Host.WaitFor (() => Game.CurrentGameState == GameState.Idle, 2));
		Assert.False (Gui.GameOverScreen.activeSelf);
		Engine.Wait (1);
		Assert.True (Gui.GameOverScreen.activeSelf);
		Assert.False (Gui.InGameScreen.activeSelf);
		Assert.Equal ("30", Gui.GameOverScore.text);
		Assert.Equal ("30", Gui.GameOverBestScore.text);

		Program.Press ("GameOverReplayButtonPressed");
		Engine.Wait (0.8f);
		Game.Score = 10;
		Host.Drop (1.7f);
		Host.WaitFor (() => Game.CurrentGameState == GameState.Idle, 2);
		Engine.Wait (1);
		Assert.Equal ("10", Gui.GameOverScore.text);
		Assert.Equal ("30", Gui.GameOverBestScore.text);
		Assert.Equal (30, PlayerPrefs.GetInt ("BestScore"));
	}

	[Fact]
	public void GameOverReplaysOrGoesHome ()
	{
		Host.Start ();
		Host.Play ();
		Host.Drop (1.7f);
		Host.WaitFor (() => Gui.GameOverScreen.activeSelf, 3);
		Program.Press ("GameOverReplayButtonPressed");
		Assert.True (Gui.InGameScreen.activeSelf);
		Assert.False (Gui.GameOverScreen.activeSelf);
		Assert.Equal ("0", Gui.InGameScore.text);
		Assert.Equal (GameState.Playing, Game.CurrentGameState);
		Engine.Wait (0.8f);
		Assert.NotNull (Host.Arrow);

		Host.Drop (1.7f);
		Host.WaitFor (() => Gui.GameOverScreen.activeSelf, 3);
		Program.Press ("GameOverHomeButtonPressed");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.False (Gui.GameOverScreen.activeSelf);
	}

	[Fact]
	public void PauseStopsAndResumeRestarts ()
	{
		Host.Start ();
		Host.Play ();
		Program.Press ("InGamePauseButtonPressed");
		Assert.Equal (GameState.Paused, Game.CurrentGameState);
		Assert.True (Gui.PauseScreen.activeSelf);
		Assert.Equal (0, PlayersManager.Instance.LeftCharacterAnim.GetInteger ("Action"));
		Assert.Equal (0, PlayersManager.Instance.RightCharacterAnim.GetInteger ("Action"));

		Program.Press ("PauseResumeButtonPressed");
		Assert.Equal (GameState.Playing, Game.CurrentGameState);
		Assert.False (Gui.PauseScreen.activeSelf);
		Assert.Equal (1, PlayersManager.Instance.RightCharacterAnim.GetInteger ("Action"));
		Assert.True (Host.WaitFor (() => Object.FindObjectsOfType<Obstacle> ().Length > 0, 3.1f));
	}

	[Fact]
	public void BackKeyOnEachScreen ()
	{
		Host.Start ();
		Program.Press ("HomePlayButtonPressed");
		Program.Run ("back", "");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.False (Gui.HowToPlayScreen.activeSelf);

		Host.Play ();
		Program.Run ("back", "");
		Assert.True (Gui.InGameScreen.activeSelf);
		Assert.Equal (GameState.Playing, Game.CurrentGameState);

		Host.Drop (1.7f);
		Host.WaitFor (() => Gui.GameOverScreen.activeSelf, 3);
		Program.Run ("back", "");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.False (Engine.QuitRequested);
		Program.Run ("back", "");
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void SoundOffIsKeptAndReapplied ()
	{
		Host.Start ();
		Program.Press ("ChangeMuteUnmute");
		Assert.True (AudioListener.pause);
		AudioListener.pause = false;
		Scene.Build ();
		Engine.Frame ();
		Assert.True (AudioListener.pause);
		Assert.Same (AudioManager.Instance.MuteUnmute[1], AudioManager.Instance.SoundButtons[0].image.sprite);

		AudioListener.pause = false;
		Program.Run ("background", "");
		Program.Run ("foreground", "");
		Assert.True (AudioListener.pause);
		Program.Press ("ChangeMuteUnmute");
		Assert.False (AudioListener.pause);
		Assert.Same (AudioManager.Instance.MuteUnmute[0], AudioManager.Instance.SoundButtons[0].image.sprite);
	}

	[Fact]
	public void BackgroundScrollsOnlyWhilePlaying ()
	{
		Host.Start ();
		Material material = GameObject.Find ("Background").GetComponent<Renderer> ().sharedMaterial;
		Engine.Wait (0.5f);
		Assert.Equal (0, material.GetTextureOffset ("_MainTex").y);
		Host.Play ();
		Assert.NotEqual (0, material.GetTextureOffset ("_MainTex").y);
		GameObject.Find ("Background").SetActive (false);
		Assert.Equal (0, material.GetTextureOffset ("_MainTex").y);
	}
}
