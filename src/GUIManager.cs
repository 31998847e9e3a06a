using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Owns the screen objects, the current screen state and the movement speeds that the rotators read
/// every frame.
/// </summary>
public class GUIManager : MonoBehaviour
{
	//Variable permettant d'utiliser la classe comme un singleton
	private static GUIManager myInstance = null;
	public static GUIManager Instance
	{
		get
		{
			// A new scene search runs on every access, so the field set in Start is overwritten on
			// each read. This is costly when called each frame.
			myInstance = FindObjectOfType (typeof(GUIManager)) as GUIManager;
			return myInstance;
		}
	}
	//Variable utilisé pour controler l'état des screens(home,ingame,gameover...)
	public ScreenState CurrentScreenState = ScreenState.HomeScreen;
	public GameObject HomeScreen;
	public GameObject InGameScreen;
	public GameObject GameOverScreen;
	public GameObject PauseScreen;
	public GameObject HowToPlayScreen;
	public GameObject[] BlockObstacles;
	public Text InGameScore;
	public Text GameOverScore;
	public Text GameOverBestScore;
	public Text InGameGratificationScore;
	public Text LevelInGame;

	//Controle si le boardRotator peut bouger
	public bool RotateBoard = false;
	//Variable qui controle si la fleche peut bouger
	public bool RotateArrow = true;
	public float ArrowSpeedRotation;
	public float BoardSpeedRotation;
	public float ObstacleSpeedRotation;
	private static int instances;

	void Awake()
	{
		//On signale à Unity de tourné à 60 FPS(frame per seconds)
		Application.targetFrameRate = 60;
	}

	void Start ()
	{
		instances++;
		if(instances > 1)
		{
			//On signale une erreur si deux instances identiques sont trouvé dans la scene
			Debug.LogWarning ("Warning: There are more than one GUIManager");
		}
		else
		{
			myInstance = this;
		}
	}

	#region Button Events Method
	public void HomePlayButtonPressed()
	{
		try 
		{
			//On met sur enable le gameObject permettant d'afficher comment jouer au jeu
			HowToPlayScreen.SetActive (true);
			HomeScreen.SetActive (false);
			CurrentScreenState = ScreenState.HowToPlayScreen;
		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	public void HowToPlayPlayButtonPressed()
	{
		try 
		{
			//Lorsque l'utilisateur à compris comment il pouvait jouer il clique sur le gameObject qui possède cette méthode
			GameManager.Instance.StartGame ();
			//On active l'affichage du jeu
			InGameScreen.SetActive (true);
			HowToPlayScreen.SetActive (false);
			CurrentScreenState = ScreenState.InGameScreen;
		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	public void HowToPlayHomeButtonPressed()
	{
		//Depuis le screen HowToPlay on peut retourner sur la home du jeu
		try 
		{
			HomeScreen.SetActive (true);
			HowToPlayScreen.SetActive (false);
			CurrentScreenState = ScreenState.HomeScreen;
		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	public void InGamePauseButtonPressed()
	{
		//Au cours du jeu on peut mettre pause à ce dernier
		try 
		{
			GameManager.Instance.PauseGame ();
			PauseScreen.SetActive (true);
			// Resume must set the state back to InGameScreen, or Escape would still act as if
			// paused.
			CurrentScreenState = ScreenState.PauseScreen;
		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	public void PauseHomeButtonPressed()
	{
		//Le gameObject au niveau de la pause nous permet retourner à la home
		try 
		{
			// Returning home from pause only happens while the game is paused; the abandoned round's
			// arrows and obstacles are cleared so the next game takes taps.
			if (GameManager.Instance.CurrentGameState == GameState.Paused) 
			{
				GameManager.Instance.ClearAll ();
				HomeScreen.SetActive (true);
				InGameScreen.SetActive (false);
				PauseScreen.SetActive (false);
				CurrentScreenState = ScreenState.HomeScreen;
			}

		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	public void PauseResumeButtonPressed()
	{
		//Le gameObject au niveau de la pause nous permet de reprendre le jeu
		try 
		{
			GameManager.Instance.ResumeGame ();
			PauseScreen.SetActive (false);
			CurrentScreenState = ScreenState.InGameScreen;

		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	public void GameOverReplayButtonPressed()
	{
		//Permet de rejouer au jeu 
		try 
		{
			GameOverScreen.SetActive (false);
			InGameScreen.SetActive (true);
			// The game-over screen is hidden before the restart so that it does not overlap the
			// new round.
			GameManager.Instance.StartGame ();
			CurrentScreenState = ScreenState.InGameScreen;
		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}

	//Gestion de la touche back du téléphone suivant l'écran affiché (on quitte l'application depuis la home)
	void Update ()
	{
		try {
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				Debug.Log ("Current Screen " + CurrentScreenState);
				switch (CurrentScreenState) 
				{
				case ScreenState.HomeScreen:
						// Back on the home screen quits the app. During play Back does nothing, so
						// a round is never lost by accident.
						Application.Quit ();
					break;
				case ScreenState.HowToPlayScreen:
						HowToPlayHomeButtonPressed ();
					break;
				case ScreenState.InGameScreen:
					break;
				case ScreenState.PauseScreen:
						PauseHomeButtonPressed ();
					break;
				case ScreenState.GameOverScreen:
						GameOverHomeButtonPressed ();
					break;
				}
			}
		} catch (Exception exception) {
			Debug.Log (exception.Message);
		}

	}

	public void GameOverHomeButtonPressed()
	{
		//Permet de retourner à la home suivant sur la GameOverScreen
		try 
		{
			GameOverScreen.SetActive (false);
			HomeScreen.SetActive (true);
			CurrentScreenState = ScreenState.HomeScreen;
		}catch (Exception exception) 
		{
			Debug.Log (exception.Message);
		}
	}
	#endregion
}
