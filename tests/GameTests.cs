/*
 * Drives the game through its buttons, taps and back key and checks its screens, score, level,
 * arrows, obstacles, sound and background through the game's singletons. Each test begins with
 * Host.Start, which builds a new scene with empty prefs. Most then call Host.Play, which presses
 * through the home and how-to-play screens and waits 0.8 seconds for the first arrow. Simulated
 * time passes only through Engine.Wait, Engine.Frame and Host.WaitFor, so each check sees the
 * state after a known time. Tests run one at a time because they share static singletons, prefs
 * and the audio pause flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	static GUIManager Gui { get { return GUIManager.Instance; } }

	static GameManager Game { get { return GameManager.Instance; } }

	/// <summary>
	/// Each press moves between exactly the two screens named, showing the new one and hiding the
	/// one it left, and the last press starts play.
	/// </summary>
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

	/// <summary>
	/// The best score is stored after Host.Start, because Host.Start deletes all prefs, and it must
	/// be read back unchanged once play starts.
	/// </summary>
	[Fact]
	public void PlayHangsOneArrowAfterTheDelay ()
	{
		Host.Start ();
		PlayerPrefs.SetInt ("BestScore", 30);
		Program.Press ("HomePlayButtonPressed");
		Program.Press ("HowToPlayPlayButtonPressed");
		// There is no arrow at 0.75 seconds but there is one at 0.8, which is why Host.Play waits
		// 0.8 seconds.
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

	/// <summary>
	/// Only the tap that drops a hanging arrow counts a level, so a second tap while that arrow
	/// falls leaves the shown level at 2.
	/// </summary>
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
		Program.Run ("tap", "");
		Assert.Equal ("2", Gui.LevelInGame.text);
	}

	[Fact]
	public void RingTwoScoresEightAndTheNextArrowComes ()
	{
		Host.Start ();
		Host.Play ();
		// Setting the score directly makes the landing's gain readable: 20 plus the 8 for this
		// drop gives "28" and "+ 8".
		Game.Score = 20;
		Host.Drop (0.32f);
		Assert.True (Host.WaitFor (() => Game.Score != 20, 2));
		Assert.Equal ("28", Gui.InGameScore.text);
		Assert.Equal ("+ 8", Gui.InGameGratificationScore.text);
		Assert.True (Gui.InGameGratificationScore.gameObject.activeSelf);
		// The landed arrow is removed within 0.3 seconds, and a new one hangs 0.5 seconds after
		// that with gravityScale 0 until it is tapped.
		Engine.Wait (0.3f);
		Assert.Null (Host.Arrow);
		Engine.Wait (0.5f);
		Assert.Equal (0, Host.Arrow.GetComponent<Rigidbody2D> ().gravityScale);
		Program.Run ("tap", "");
		Assert.Equal (1, Host.Arrow.GetComponent<Rigidbody2D> ().gravityScale);
		Assert.Equal ("3", Gui.LevelInGame.text);
	}

	/// <summary>
	/// With 25 stored, the landing that takes the score from 20 to 30 beats it and shows "Best
	/// Score" in place of the gain. The next landing, 30 to 40, shows "+ 10", so the best is
	/// announced once per game.
	/// </summary>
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
		// At x 1.7 the arrow misses the still board and ends the round, and the game-over screen
		// appears only a second after the state turns Idle.
		Host.Drop (1.7f);
		Assert.True (Host.WaitFor (() => Game.CurrentGameState == GameState.Idle, 2));
		Assert.False (Gui.GameOverScreen.activeSelf);
		Engine.Wait (1);
		Assert.True (Gui.GameOverScreen.activeSelf);
		Assert.False (Gui.InGameScreen.activeSelf);
		Assert.Equal ("30", Gui.GameOverScore.text);
		Assert.Equal ("30", Gui.GameOverBestScore.text);

		// A second round ending on the lower score 10 shows 10 but keeps 30 as the best, both on
		// screen and in prefs.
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
		// Host.Miss returns once the game-over screen shows, so each press below acts on that
		// screen.
		Host.Miss ();
		Program.Press ("GameOverReplayButtonPressed");
		Assert.True (Gui.InGameScreen.activeSelf);
		Assert.False (Gui.GameOverScreen.activeSelf);
		Assert.Equal ("0", Gui.InGameScore.text);
		Assert.Equal (GameState.Playing, Game.CurrentGameState);
		Engine.Wait (0.8f);
		Assert.NotNull (Host.Arrow);

		Host.Miss ();
		Program.Press ("GameOverHomeButtonPressed");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.False (Gui.GameOverScreen.activeSelf);
	}

	[Fact]
	public void PauseStopsAndResumeRestarts ()
	{
		Host.Start ();
		Host.Play ();
		// Pausing sets both characters' Action to 0; resuming sets the right one's to 1 and brings
		// lane obstacles again within 3.1 seconds.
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

	/// <summary>
	/// Back goes home from how-to-play, does nothing in game, goes home from game over, and quits
	/// only from the home screen, which the stub's Application.Quit records in
	/// Engine.QuitRequested.
	/// </summary>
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

		Host.Miss ();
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
		// Pause is cleared by hand before each reload, so only the game can have set it again.
		AudioListener.pause = false;
		Scene.Build ();
		Engine.Frame ();
		Assert.True (AudioListener.pause);
		// While muted, the first sound button shows MuteUnmute[1]; after unmuting it shows
		// MuteUnmute[0].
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
		// The stub Material gives (0, 0) for an offset never set, so 0 here means nothing scrolled
		// during 0.5 seconds on the home screen.
		Material material = GameObject.Find ("Background").GetComponent<Renderer> ().sharedMaterial;
		Engine.Wait (0.5f);
		Assert.Equal (0, material.GetTextureOffset ("_MainTex").y);
		Host.Play ();
		float scrolled = material.GetTextureOffset ("_MainTex").y;
		Engine.Wait (0.25f);
		// The offset changes over 0.25 seconds of play, and deactivating the background object
		// sets it back to 0.
		Assert.NotEqual (scrolled, material.GetTextureOffset ("_MainTex").y);
		GameObject.Find ("Background").SetActive (false);
		Assert.Equal (0, material.GetTextureOffset ("_MainTex").y);
	}

	static int BlockObstacles ()
	{
		return Object.FindObjectsOfType<ObstacleRotator> ().Length + Object.FindObjectsOfType<ObstacleRotatorStatic> ().Length;
	}

	/// Watches x for the given seconds and gives its smallest and largest values.
	static float[] Swing (Transform moving, float seconds)
	{
		float min = moving.position.x, max = min;
		// The condition always returns false, so WaitFor runs the whole time and samples x once
		// per frame.
		Host.WaitFor (() => {
			min = System.Math.Min (min, moving.position.x);
			max = System.Math.Max (max, moving.position.x);
			return false;
		}, seconds);
		return new[] { min, max };
	}

	[Fact]
	public void TheHangingArrowSwingsBetweenTheMargins ()
	{
		Host.Start ();
		Host.Play ();
		float[] range = Swing (Host.Arrow.transform, 2);
		Assert.InRange (range[0], -0.85f, -0.75f);
		Assert.InRange (range[1], 0.75f, 0.85f);
	}

	[Fact]
	public void TheBoardSwingsFromLevelFour ()
	{
		Host.Start ();
		Host.Play ();
		Transform board = GameObject.Find ("Board").transform;
		// Three landings at x 0 take the level from 1 to 4 with the board at x 0 before each; only
		// at level 4 is RotateBoard set and the board swings out to between 0.7 and 0.85 each way.
		for (int level = 1; level <= 3; level++) {
			Assert.Equal (0, board.position.x);
			Host.Land (0);
		}
		Assert.Equal ("4", Gui.LevelInGame.text);
		Assert.True (Gui.RotateBoard);
		float[] range = Swing (board, 3);
		Assert.InRange (range[0], -0.85f, -0.7f);
		Assert.InRange (range[1], 0.7f, 0.85f);
	}

	[Fact]
	public void BlockObstaclesComeWithTheLevelsAndGoAtEachLanding ()
	{
		Host.Start ();
		Host.Play ();
		// Each row pairs the level set before a landing with the block count 0.8 seconds after it:
		// 8 gives none, 9 one, 18 two and 25 three.
		int[][] table = { new[] { 8, 0 }, new[] { 9, 1 }, new[] { 18, 2 }, new[] { 25, 3 } };
		foreach (int[] row in table) {
			Game.Level = row[0];
			int score = Game.Score;
			Host.Drop (0);
			Assert.True (Host.WaitFor (() => Game.Score > score, 2));
			// The previous level's blocks are gone as soon as the landing scores.
			Assert.Equal (0, BlockObstacles ());
			Engine.Wait (0.8f);
			Assert.Equal (row[1], BlockObstacles ());
			Engine.Frame ();
			// Out of the next arrow's way, below the board.
			foreach (Component block in Object.FindObjectsOfType<ObstacleRotator> ().Cast<Component> ().Concat (Object.FindObjectsOfType<ObstacleRotatorStatic> ())) {
				block.transform.position = new Vector3 (block.transform.position.x, -4, 0);
			}
		}
		Assert.Equal (2, Gui.ArrowSpeedRotation);
		Assert.False (Gui.RotateBoard);

		// A block placed at the hanging arrow's x and at y 3.4 is hit by the next drop, which ends
		// the round within 0.5 seconds.
		Component one = Object.FindObjectsOfType<Component> ().First (c => c is ObstacleRotator || c is ObstacleRotatorStatic);
		one.transform.position = new Vector3 (Host.Arrow.transform.position.x, 3.4f, 0);
		Program.Run ("tap", "");
		Assert.True (Host.WaitFor (() => Game.CurrentGameState == GameState.Idle, 0.5f));
	}

	[Fact]
	public void AMovingObstacleTurnsBackFromTheRightWithTheBoardStill ()
	{
		Host.Start ();
		Host.Play ();
		Game.Level = 9;
		Host.Land (0);
		Assert.Equal (0, Gui.BoardSpeedRotation);
		Transform moving = Object.Instantiate (Gui.BlockObstacles[0]).transform;
		Engine.Frame ();
		// Placed left of centre, the moving obstacle reaches x 0.3 within 3 seconds and within 0.2
		// seconds more has turned back below it.
		moving.position = new Vector3 (-0.3f, -4, 0);
		Assert.True (Host.WaitFor (() => moving.position.x >= 0.3f, 3));
		Engine.Wait (0.2f);
		Assert.True (moving.position.x < 0.3f);
	}

	[Fact]
	public void PauseThenHomeEndsTheRound ()
	{
		Host.Start ();
		Program.Press ("HomePlayButtonPressed");
		Program.Press ("HowToPlayPlayButtonPressed");
		// Pausing at 0.4 seconds comes before the first arrow, which appears between 0.75 and 0.8
		// seconds.
		Engine.Wait (0.4f);
		Program.Press ("InGamePauseButtonPressed");
		Program.Press ("PauseHomeButtonPressed");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.False (Gui.PauseScreen.activeSelf);
		Assert.False (Gui.InGameScreen.activeSelf);
		// The arrow that was on its way does not come to the home screen.
		Engine.Wait (1);
		Assert.Null (Host.Arrow);

		Host.Play ();
		Program.Press ("InGamePauseButtonPressed");
		Program.Run ("back", "");
		Assert.True (Gui.HomeScreen.activeSelf);
		Assert.Null (Host.Arrow);

		Host.Play ();
		// Exactly one arrow, so none from the abandoned rounds is left over, and a tap still drops
		// it.
		Assert.Single (Object.FindObjectsOfType<ArrowRotator> ());
		Program.Run ("tap", "");
		Assert.Equal (1, Host.Arrow.GetComponent<Rigidbody2D> ().gravityScale);
	}

	[Fact]
	public void ATapOnEachHalfMovesThatCharacter ()
	{
		Host.Start ();
		Host.Play ();
		Transform left = GameObject.Find ("CharacterLeft").transform;
		Transform right = GameObject.Find ("CharacterRight").transform;
		// Tap positions are pixels on the stub's 1080 by 1920 screen, so x 200 is left of the
		// middle at 540 and x 880 is right of it. Each tap moves only its side's character to 0.75
		// from the centre.
		Program.Run ("tap", "200 960");
		Assert.True (Host.WaitFor (() => left.position.x == -0.75f, 0.4f));
		Assert.Equal (2.2f, right.position.x);
		Program.Run ("tap", "880 960");
		Assert.True (Host.WaitFor (() => right.position.x == 0.75f, 0.4f));
		Assert.Equal (-0.75f, left.position.x);
	}

	[Fact]
	public void LaneObstaclesScoreAtTheBottomAndHitCharacters ()
	{
		Host.Start ();
		Host.Play ();
		// The hanging arrow is parked at the centre, clear of the lanes.
		Gui.RotateArrow = false;
		Host.Arrow.transform.position = new Vector3 (0, 4, 0);
		// Pausing and resuming starts lane obstacles, as in the pause test, here with the arrow
		// parked out of their way.
		Program.Press ("InGamePauseButtonPressed");
		Program.Press ("PauseResumeButtonPressed");
		Assert.True (Host.WaitFor (() => Object.FindObjectsOfType<Obstacle> ().Length > 0, 3));

		// Each lane's first obstacle falls in its inner lane, where no character stands.
		Assert.True (Host.WaitFor (() => {
			foreach (Obstacle o in Object.FindObjectsOfType<Obstacle> ()) {
				// The inner x is whichever of the obstacle's two x values is nearer the centre;
				// held there every frame, the first obstacles reach the bottom and bring the score
				// to 2.
				float inner = System.Math.Abs (o.ObstacleXValue1) < System.Math.Abs (o.ObstacleXValue2) ? o.ObstacleXValue1 : o.ObstacleXValue2;
				o.transform.position = new Vector3 (inner, o.transform.position.y, 0);
			}
			return Game.Score == 2;
		}, 3));
		Assert.Equal ("2", Gui.InGameScore.text);

		// The next one falls onto the left character.
		Assert.True (Host.WaitFor (() => {
			foreach (Obstacle o in Object.FindObjectsOfType<Obstacle> ()) {
				// Held at x -2.2, where the left character stands, the next obstacle ends the
				// round without adding to the score.
				o.transform.position = new Vector3 (-2.2f, o.transform.position.y, 0);
			}
			return Game.CurrentGameState == GameState.Idle;
		}, 9));
		Assert.Equal (2, Game.Score);

		// The ended round leaves no lane obstacle, and none comes until the next game.
		Engine.Frame ();
		// Once the round has ended no lane obstacle is left, and 10 more seconds bring none.
		Assert.Empty (Object.FindObjectsOfType<Obstacle> ());
		Engine.Wait (10);
		Assert.Empty (Object.FindObjectsOfType<Obstacle> ());
		Program.Press ("GameOverReplayButtonPressed");
		Engine.Wait (1.5f);
		Assert.Equal ("0", Gui.InGameScore.text);
	}
}
