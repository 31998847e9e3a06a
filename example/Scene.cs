// The host's part: builds in code the one scene that the editor would hold, with the inspector
// fields of every script filled in. Missing art is a blank Sprite.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	public static void Build ()
	{
		// Drops every object of an earlier scene first, so Build can run again for a fresh game.
		Engine.NewScene ();
		GameObject camera = new GameObject ("Main Camera");
		camera.AddComponent<Camera> ().orthographicSize = 5;
		camera.transform.position = new Vector3 (0, 0, -10);

		GameObject arrow = Body ("Arrow", 0, 4, 0.1f, 0.6f);
		arrow.AddComponent<Rigidbody2D> ();
		arrow.AddComponent<AudioSource> ();
		// AddComponent runs Awake at once, so a field set on the returned component, like Clip
		// here, is in place only from Start on.
		arrow.AddComponent<ArrowRotator> ().Clip = new AudioClip ();
		Engine.MarkPrefab (arrow);

		// Rings side by side, "1" at the centre to "6" at the edges: 2.8 units in all, a little
		// narrower than the arrow's and the board's swings together.
		GameObject board = new GameObject ("Board");
		board.transform.position = new Vector3 (0, -1, 0);
		board.AddComponent<BoardRotator> ();
		for (int ring = 1; ring <= 6; ring++) {
			// Ring 1 is one centred part 0.4 wide; ring n from 2 on is a pair 0.24 wide starting
			// 0.2 + (n - 2) * 0.24 out, so ring 3 spans 0.44 to 0.68 with centres at ±0.56, and
			// ring 6 ends at 1.4.
			float inner = ring == 1 ? -0.2f : 0.2f + (ring - 2) * 0.24f;
			float width = ring == 1 ? 0.4f : 0.24f;
			foreach (int side in ring == 1 ? new[] { 1 } : new[] { -1, 1 }) {
				GameObject part = Body (ring.ToString (), side * (inner + width / 2), -1, width, 0.3f);
				// Parts are placed at y = -1 before parenting; SetParent keeps world position, so
				// each sits level with the board at local y 0.
				part.transform.SetParent (board.transform);
			}
		}

		GameObject moving = Body ("BlockObstacle", 0, 1.5f, 0.8f, 0.3f);
		moving.tag = "Obstacle";
		moving.AddComponent<ObstacleRotator> ();
		// Both block templates are tagged Obstacle and placed at y = 1.5, and the GUIManager's
		// BlockObstacles holds both of them.
		Engine.MarkPrefab (moving);
		GameObject still = Body ("BlockObstacleStatic", 0, 1.5f, 0.8f, 0.3f);
		still.tag = "Obstacle";
		still.AddComponent<ObstacleRotatorStatic> ();
		Engine.MarkPrefab (still);

		PlayersManager players = new GameObject ("PlayersManager").AddComponent<PlayersManager> ();
		players.LeftCharacterAnim = Body ("CharacterLeft", -2.2f, -2.91f, 0.5f, 1).AddComponent<Animator> ();
		players.RightCharacterAnim = Body ("CharacterRight", 2.2f, -2.91f, 0.5f, 1).AddComponent<Animator> ();

		Spawner spawner = new GameObject ("Spawner").AddComponent<Spawner> ();
		// The two lanes mirror each other about x = 0, and each obstacle starts at its first
		// value.
		spawner.itemCollectionLeftTrack = new[] { LaneObstacle ("ObstacleLeft", -2.21f, -0.71f) };
		spawner.itemCollectionRightTrack = new[] { LaneObstacle ("ObstacleRight", 0.71f, 2.21f) };

		GameObject background = new GameObject ("Background");
		background.transform.position = new Vector3 (0, 0, 10);
		// Describe reads the texture offset of this Renderer's shared material.
		background.AddComponent<Renderer> ();
		background.AddComponent<ParallaxManager> ();

		GUIManager gui = new GameObject ("GUIManager").AddComponent<GUIManager> ();
		gui.HomeScreen = UI ("HomeScreen", null);
		gui.HowToPlayScreen = UI ("HowToPlayScreen", null);
		gui.InGameScreen = UI ("InGameScreen", null);
		gui.PauseScreen = UI ("PauseScreen", null);
		gui.GameOverScreen = UI ("GameOverScreen", null);
		gui.InGameScore = UI ("InGameScore", gui.InGameScreen).AddComponent<Text> ();
		gui.LevelInGame = UI ("LevelInGame", gui.InGameScreen).AddComponent<Text> ();
		gui.InGameGratificationScore = UI ("InGameGratificationScore", gui.InGameScreen).AddComponent<Text> ();
		gui.GameOverScore = UI ("GameOverScore", gui.GameOverScreen).AddComponent<Text> ();
		gui.GameOverBestScore = UI ("GameOverBestScore", gui.GameOverScreen).AddComponent<Text> ();
		gui.BlockObstacles = new[] { moving, still };
		// Only HomeScreen stays active at start; the in-game message is hidden apart from its
		// screen.
		foreach (GameObject screen in new[] { gui.HowToPlayScreen, gui.InGameScreen, gui.PauseScreen, gui.GameOverScreen, gui.InGameGratificationScore.gameObject }) {
			screen.SetActive (false);
		}

		GameObject sound = UI ("SoundButton", gui.HomeScreen);
		sound.AddComponent<Image> ();
		AudioManager audio = new GameObject ("AudioManager").AddComponent<AudioManager> ();
		// Index 0 is the on sprite and index 1 the off one, which Describe compares against.
		audio.MuteUnmute = new[] { new Sprite ("SoundOn"), new Sprite ("SoundOff") };
		audio.SoundButtons = new[] { sound.AddComponent<Button> () };

		AdmobManager ads = new GameObject ("AdmobManager").AddComponent<AdmobManager> ();
		ads.AndroidBannerID = "banner-android";
		ads.AndroidInterstitialsID = "interstitial-android";

		LeaderboardManager leaderboard = new GameObject ("LeaderboardManager").AddComponent<LeaderboardManager> ();
		leaderboard.AndroidLeaderBoard = "leaderboard-best-score";
		leaderboard.GameCenter = new[] { UI ("LeaderboardEntry", gui.HomeScreen), UI ("AchievementsEntry", gui.HomeScreen) };
		// Both menu entries start hidden, so no menu part shows until a script activates one.
		leaderboard.GameCenter[0].SetActive (false);
		leaderboard.GameCenter[1].SetActive (false);
		leaderboard.Debugtxt = UI ("Debugtxt", gui.HomeScreen).AddComponent<Text> ();

		PushNotificationManager push = new GameObject ("PushNotificationManager").AddComponent<PushNotificationManager> ();
		push.AndroidProductCode = "arrow-board";
		push.UserName = "player";
		// Added last, so every other object exists when its Awake runs inside AddComponent; Arrow
		// is assigned only after that Awake.
		new GameObject ("GameManager").AddComponent<GameManager> ().Arrow = arrow;
	}

	static GameObject Body (string name, float x, float y, float width, float height)
	{
		GameObject body = new GameObject (name);
		body.transform.position = new Vector3 (x, y, 0);
		// The box is centred on (x, y) with the given full width and height.
		body.AddComponent<BoxCollider2D> ().size = new Vector2 (width, height);
		return body;
	}

	static Transform LaneObstacle (string name, float x1, float x2)
	{
		// Lane obstacles start at y = 5.7, just above the top edge at y = 5 that the camera's
		// orthographic size 5 at y = 0 gives; a gravity scale of 0 keeps Physics2D from pulling
		// them down.
		GameObject lane = Body (name, x1, 5.7f, 0.5f, 0.5f);
		lane.tag = "Obstacle";
		lane.AddComponent<Rigidbody2D> ().gravityScale = 0;
		Obstacle obstacle = lane.AddComponent<Obstacle> ();
		obstacle.ObstacleXValue1 = x1;
		obstacle.ObstacleXValue2 = x2;
		Engine.MarkPrefab (lane);
		return lane.transform;
	}

	static GameObject UI (string name, GameObject parent)
	{
		// UI parts are plain objects with no layout; a child keeps its own position when parented.
		GameObject ui = new GameObject (name);
		if (parent != null) {
			ui.transform.SetParent (parent.transform);
		}
		return ui;
	}
}
