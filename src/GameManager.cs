/*
 * Runs a tap-to-release arrow game. StartGame resets the score and level and starts GenerateArrow.
 * After a short delay, GenerateArrow spawns a weightless arrow at a random x inside the screen
 * borders measured in Start, then sets GUIManager's rotation settings and spawns obstacles
 * according to Level. A tap in Update drops that arrow, stops its rotation, blocks further taps
 * and raises Level. StopGame saves the best score to PlayerPrefs, clears the scene and shows the
 * game-over screen after a one-second pause. IsTappable and Level are the state these steps share,
 * and other managers are reached through their Instance properties.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// A MonoBehaviour, so Unity calls Start once and Update every frame on each enabled instance in
/// the scene.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Cached instance; Start sets it for the first manager, and every read of Instance overwrites
	/// it.
	/// </summary>
	private static GameManager myInstance = null;
	/// <summary>
	/// Static count of Start calls across all GameManager objects; nothing here decrements it, so
	/// it keeps growing if managers are recreated.
	/// </summary>
	private static int instances;
	public GameState CurrentGameState = GameState.Idle;//By default the game should start at idle
	public int Score = 0;
	/// <summary>
	/// Prefab that GenerateArrow copies; its y and z position are reused for every spawned arrow.
	/// </summary>
	public GameObject Arrow;
	/// <summary>
	/// Update clears this on a successful tap, and ClearAll, DestroyBlockObstacles and StopGame set
	/// it back to true.
	/// </summary>
	public bool IsTappable = true; //Control the onclick event
	/// <summary>
	/// World-space x of the left screen edge at this object's depth, set in Start and read by
	/// GenerateArrow.
	/// </summary>
	private float leftBorder;
	private float rightBorder;
	public bool InSession = true; //Used to control the restart of the session
	public bool CheckScoreIncrement;//Used to check when the score should increment
	private int flag = 0;
	public Transform Player;
	public float Speed;
	/// <summary>
	/// StartGame sets this to 1, Update adds one per accepted tap, and GenerateArrow picks its
	/// difficulty row from it.
	/// </summary>
	public int Level;
	/// <summary>
	/// Copy of the stored best score taken in StartGame; SetBestScore and the game-over screen read
	/// PlayerPrefs directly instead.
	/// </summary>
	public int BestScore;
		
	//Singleton part
	public static GameManager Instance {
		// Each read searches the scene with FindObjectOfType, which gives null when no GameManager
		// exists, and stores the result in myInstance, so the assignment made in Start does not
		// decide what this returns.
		get {
			myInstance = FindObjectOfType (typeof(GameManager)) as GameManager;
			return myInstance;
		}
	}

	void Start ()
	{
		// Only the first manager to start claims myInstance; later ones log a warning and leave it
		// alone.
		instances++;
		if (instances > 1) {
			Debug.LogWarning ("Warning: There are more than one GameManager");
		} else {
			myInstance = this;
		}
		
		//Change the ratio camera
		Camera.main.aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;
		// The aspect is set from the screen resolution before the borders are measured, so the
		// viewport mapping matches the device. For a 1080 by 1920 screen that ratio is 0.5625. The
		// z gap between camera and manager gives the depth at which the viewport edges are
		// converted.
		float Distance = (transform.position - Camera.main.transform.position).z;
		// Viewport x 0 and 1 are the left and right edges, so these two points bound the area
		// where arrows may appear.
		leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, Distance)).x;
		rightBorder = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, Distance)).x;
	}

	void Update ()
	{
		// Update does not read CurrentGameState, so only IsTappable gates taps.
		// GetMouseButtonDown(0) is true only on the frame the press begins, which Unity also
		// reports for a touch by default.
		if (Input.GetMouseButtonDown (0) && IsTappable) {
			ArrowRotator[] ar = GameObject.FindObjectsOfType<ArrowRotator> ();
			// A tap counts only when exactly one arrow exists. During GenerateArrow's 0.8 second
			// wait there are none, so taps then are ignored.
			if (ar.Length == 1) {
				// Instantiate names copies after their source with "(Clone)" appended, so this
				// finds the arrow spawned by GenerateArrow when the prefab is named Arrow.
				GameObject go = GameObject.Find ("Arrow(Clone)");
				// The arrow was spawned with gravity 0 and hangs in place; a scale of 1 lets it
				// fall.
				go.GetComponent<Rigidbody2D> ().gravityScale = 1;
				CheckScoreIncrement = true;//If a player taps, the flag get true
				GUIManager.Instance.RotateArrow = false;
				IsTappable = false;
				// The level is logged before it is raised. A tap on level 3 logs "Level is 3",
				// then Level becomes 4 and the label shows 4.
				GoogleAnalytics.Instance.LogScreen ("Level is "+Level);
				Level += 1;
				GUIManager.Instance.LevelInGame.text = Level+"";
			}
		}
	}

	/// <summary>
	/// Coroutine that prepares one round: it spawns the arrow and sets rotation and obstacles from
	/// the current Level. ClearAll stops it by name while it is waiting.
	/// </summary>
	public IEnumerator GenerateArrow ()
	{
		// Nothing before this yield runs at StartCoroutine time, so Level is read only after the
		// delay, once StartGame has already set it to 1.
		yield return new WaitForSeconds (0.8f);
		// Keeps two world units clear of each edge. With borders at -3 and 3, x is drawn from -1
		// to 1.
		float positionX = Random.Range (leftBorder + 2, rightBorder - 2);
		
		// The copy gets zero rotation whatever the prefab's rotation is.
		GameObject arr = Instantiate (Arrow, new Vector3 (positionX, Arrow.transform.position.y, Arrow.transform.position.z), Quaternion.Euler (0, 0, 0));
		arr.GetComponent<Rigidbody2D> ().gravityScale = 0;
		
		GUIManager.Instance.RotateArrow = true;
		// Difficulty table. Levels 1 to 9 spawn no obstacles, 10 to 18 spawn one, 19 to 25 spawn
		// two, and 26 to 41 spawn three. RotateBoard is false exactly where BoardSpeedRotation is
		// 0.
		switch(Level){
		case 1:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			break;
		case 2:
			GUIManager.Instance.ArrowSpeedRotation = 2.5f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			break;
		case 3:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			break;
		case 4:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			break;
		case 5:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			break;
		case 6:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			break;
		case 7:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 3;
			GUIManager.Instance.RotateBoard = true;
			break;
		case 8:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			break;
		case 9:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			break;
		case 10:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			// Random.Range with integers excludes the upper bound, so any index from 0 to Length -
			// 1 can be chosen. An empty BlockObstacles array makes this index invalid, and the
			// coroutine throws here.
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 11:
			GUIManager.Instance.ArrowSpeedRotation = 2.5f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 12:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 13:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 14:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 15:
			GUIManager.Instance.ArrowSpeedRotation = 2.5f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 16:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 2.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 17:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 3;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 18:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 4;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 19:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			// Each Instantiate draws its own index, so the same obstacle prefab can appear twice.
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 20:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 21:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 22:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 23:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 2.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 24:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 3;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 25:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 4f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 26:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 0;
			GUIManager.Instance.RotateBoard = false;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			// From level 26 on, three obstacles are drawn independently.
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 27:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 0.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 28:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 29:
			GUIManager.Instance.ArrowSpeedRotation = 2f;
			GUIManager.Instance.BoardSpeedRotation = 1.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 30:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 1;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 31:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 0.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 32:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 1.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 33:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 2;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 34:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 2.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 35:
			GUIManager.Instance.ArrowSpeedRotation = 3f;
			GUIManager.Instance.BoardSpeedRotation = 3;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 36:
			GUIManager.Instance.ArrowSpeedRotation = 3.5f;
			GUIManager.Instance.BoardSpeedRotation = 3;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 37:
			GUIManager.Instance.ArrowSpeedRotation = 3.5f;
			GUIManager.Instance.BoardSpeedRotation = 3.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 38:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 2.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 39:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 3;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 40:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 3.5f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		case 41:
			GUIManager.Instance.ArrowSpeedRotation = 4f;
			GUIManager.Instance.BoardSpeedRotation = 4f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		// Covers every Level above 41, and also 0 or negative values, with the fastest arrow
		// setting and three obstacles.
		default:
			GUIManager.Instance.ArrowSpeedRotation = 4.5f;
			GUIManager.Instance.BoardSpeedRotation = 4f;
			GUIManager.Instance.RotateBoard = true;
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			Instantiate(GUIManager.Instance.BlockObstacles[Random.Range(0, GUIManager.Instance.BlockObstacles.Length)]);
			break;
		}
		
	}
	
	/************************ Public Methods ************************/

	///This method is called by the playbutton event
	public void StartGame ()
	{
		// Any exception is logged and the remaining steps are skipped. A throw from the ad or
		// analytics call therefore leaves Level, InSession and the coroutine unchanged.
		try {
			Score = 0;
			
		GoogleAnalytics.Instance.LogScreen ("Game Started/Restarted");
		AdmobManager.Instance.ShowBannerAd ();
	
			GUIManager.Instance.InGameScore.text = Score.ToString ();
			// Goes through the Instance search, which finds this object when it is the only
			// GameManager.
			Instance.CurrentGameState = GameState.Playing;
			GUIManager.Instance.CurrentScreenState = ScreenState.InGameScreen;
			
			AdmobManager.Instance.RequestBanner ();
			// Read from PlayerPrefs once per game; later best-score updates do not refresh this
			// field.
			BestScore = GetBestScore ();
			// Started by string name so that StopCoroutine("GenerateArrow") in ClearAll can stop
			// it; the name-based stop only reaches coroutines started this way.
			StartCoroutine ("GenerateArrow");
			InSession = true;
			// Set after the coroutine starts, which is safe because GenerateArrow waits before
			// reading Level.
			Level = 1;
			AdmobManager.Instance.RequestInterstitial ();
			GUIManager.Instance.LevelInGame.text = Level+"";
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
		}
	}

	public void PauseGame ()
	{
		// Only the state, the characters and the spawner change; IsTappable and any waiting
		// GenerateArrow are left as they are.
		try {
			//Set Properties
			Instance.CurrentGameState = GameState.Paused;
			//Call other methods
			PlayersManager.Instance.StopBothCharacter ();
			Spawner.Instance.StopSpawning ();
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
		}
	}
    
	public void ResumeGame ()
	{
		// Mirror of PauseGame: restores the Playing state, then restarts the characters and the
		// spawner.
		try {
			//Set Properties
			Instance.CurrentGameState = GameState.Playing;
			//Call other methods 
			PlayersManager.Instance.RunBothCharacter ();
			Spawner.Instance.StartSpawning ();

		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
		}
	}

	public void StopGame ()
	{
		try {
			AdmobManager.Instance.HideBannerAd ();
			// Saved before ShowGameOverScreen reads PlayerPrefs, so a new record is already shown
			// as the best score on the game-over screen.
			SetBestScore (Score);

		GoogleAnalytics.Instance.LogScreen ("Score is "+Score);
			Instance.CurrentGameState = GameState.Idle;
			// Obstacles are removed here; arrows and lane obstacles are cleared later by ClearAll
			// inside ShowGameOverScreen.
			Instance.DestroyBlockObstacles ();
			Spawner.Instance.StopSpawning ();
			
			AdmobManager.Instance.ShowInterstitial ();
			InSession = false;
			// Re-enabled so the next game's first arrow can be tapped without further setup.
			IsTappable = true;
			GUIManager.Instance.InGameGratificationScore.gameObject.SetActive (false);
			GUIManager.Instance.CurrentScreenState = ScreenState.GameOverScreen;
			// The rest of the game-over sequence runs over time; StopGame returns before the
			// screens switch.
			StartCoroutine (ShowGameOverScreen ());
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
		}
	}

	/// <summary>
	/// Coroutine started by StopGame. It clears the play field, fills in the score texts, waits one
	/// second, clears again and then swaps the in-game screen for the game-over screen.
	/// </summary>
	IEnumerator ShowGameOverScreen ()
	{
		//Update all possibles texts
		ClearAll ();//This method clear the screen basically restarting all but score
		// Reads PlayerPrefs after StopGame's SetBestScore, so a score of 15 beating a best of 12
		// shows 15 here.
		GUIManager.Instance.GameOverBestScore.text = GetBestScore ().ToString ();
		GUIManager.Instance.GameOverScore.text = Score.ToString ();
		//Wait a little by displaying the score screen
		yield return new WaitForSeconds (1.0f);//leave a little pausa before resetting the game
		// The second clear removes anything created during the one-second wait before the
		// game-over screen appears.
		ClearAll ();//This method clear the screen basically restarting all but score
		GUIManager.Instance.GameOverScreen.SetActive (true);
		GUIManager.Instance.InGameScreen.SetActive (false);
	}
    
	/// <summary>
	/// Removes every arrow and obstacle in the scene, lane obstacles included, stops a waiting
	/// GenerateArrow and re-enables tapping; the score is left untouched. Destroy takes effect at
	/// the end of the frame, so the objects can still be found until then.
	/// </summary>
	public void ClearAll ()
	{
		// Stops the arrow coroutine before its 0.8 second wait ends, so no new arrow appears after
		// the clear.
		StopCoroutine ("GenerateArrow");
		Spawner.Instance.ClearObstacles ();
		// The arrows are collected before IsTappable is reset; every one found here is destroyed
		// in the loop below.
		ArrowRotator[] arr = GameObject.FindObjectsOfType<ArrowRotator> ();
		
		IsTappable = true;
		foreach (ArrowRotator a in arr) {
			Destroy (a.gameObject);
		}
		
		ObstacleRotator[] obs = GameObject.FindObjectsOfType<ObstacleRotator> ();
		foreach (ObstacleRotator b in obs) {
			Destroy (b.gameObject);
		}
		ObstacleRotatorStatic[] bbs = GameObject.FindObjectsOfType<ObstacleRotatorStatic> ();
		foreach (ObstacleRotatorStatic s in bbs) {
			Destroy (s.gameObject);
		}
		foreach (ArrowRotator a in arr) {
			Destroy (a.gameObject);
		}
		
	}

	public void IncrementScore ()
	{
		// Copies the current Score into the label and leaves Score as it is; callers change Score
		// first.
		GUIManager.Instance.InGameScore.text = Score.ToString ();
	}
    
	public void SetBestScore (int scoreValue)
	{
		// Strictly greater: with a stored best of 12, a score of 12 neither saves nor posts, while
		// 13 does both.
		if (scoreValue > GetBestScore ()) {
			// Saved locally first, then the same value is posted to the leaderboard held by
			// LeaderboardManager.
			PlayerPrefs.SetInt ("BestScore", scoreValue);
			LeaderboardManager.Instance.PostToLeaderboard (LeaderboardManager.Instance.AndroidLeaderBoard, scoreValue);
		}
	}
    
	/// <summary>
	/// Removes both kinds of block obstacle and leaves arrows in place; unlike ClearAll, it does
	/// not stop GenerateArrow.
	/// </summary>
	public void DestroyBlockObstacles ()
	{
		// Tapping is re-enabled even though any arrow in the scene is kept.
		IsTappable = true;
		ObstacleRotator[] obs = GameObject.FindObjectsOfType<ObstacleRotator> ();
		foreach (ObstacleRotator a in obs) {
			Destroy (a.gameObject);
		}
		
		ObstacleRotatorStatic[] obss = GameObject.FindObjectsOfType<ObstacleRotatorStatic> ();
		foreach (ObstacleRotatorStatic b in obss) {
			Destroy (b.gameObject);
		}
	}
    
	public int GetBestScore ()
	{
		// PlayerPrefs.GetInt returns 0 when the key has never been saved, so on a first run any
		// positive score becomes the best.
		return PlayerPrefs.GetInt ("BestScore");
	}
    
    
    
}
