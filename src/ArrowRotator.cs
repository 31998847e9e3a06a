using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the arrow side to side between the screen edges while aiming. On a hit it scores by ring
/// name, and on a miss it ends the game.
/// </summary>
public class ArrowRotator : MonoBehaviour
{
	private float leftBorder;
	private float rightBorder;
	public AudioClip Clip;
	private int flag = 0;
	public Transform Player;
	public float Speed;

	//Methode permettant d'initialisé la fleche
	void Start()
	{
		//On défini l'aspect de la camera
		Camera.main.aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;

		//Recupération de la distance en z entre la fleche et la camera
		float distance = (transform.position - Camera.main.transform.position).z;

		//On défini les limites du canvas
		leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, distance)).x;
		// The edges are measured once, at the arrow's own depth, so they match the plane the arrow
		// moves in.
		rightBorder = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, distance)).x;

	}

	//Methode permettant de détecté une collision sur un autre objet du jeu
	void OnCollisionEnter2D (Collision2D col)
	{

		//Permet de jouer le son de la collision
		GetComponent<AudioSource> ().PlayOneShot (Clip);
		// Anything not tagged "Obstacle" is treated as the board. An obstacle hit ends the
		// session.
		if (col.gameObject.tag != "Obstacle") 
		{
			//S'il le score n'a pas déjà été incrémenté par la précédente fleche
			if (GameManager.Instance.CheckScoreIncrement == true) 
			{

				// Stays 0 if the object's name is not "1" to "6". A "+ 0" message still shows, and
				// this arrow is not destroyed here.
				int scoreToIncrement = 0;
				//On empeche l'incrémentation d'être appelé plusieurs fois pour la méme fleche
				GameManager.Instance.CheckScoreIncrement = false;

				//Suivant la fleche on incrémente le score
				if (col.gameObject.name == "1") 
				{
					// Rings "1" to "6" award 10, 8, 6, 4, 2 and 1 points. For example, hitting "3"
					// after a score of 20 gives 26.
					scoreToIncrement = 10;
					GameManager.Instance.Score = GameManager.Instance.Score + 10;
					StartCoroutine (DestroyArrow ());
				} else if (col.gameObject.name == "2") 
				{
					GameManager.Instance.Score = GameManager.Instance.Score + 8;
					scoreToIncrement = 8;
					StartCoroutine (DestroyArrow ());
				} else if (col.gameObject.name == "3") 
				{
					GameManager.Instance.Score = GameManager.Instance.Score + 6;
					scoreToIncrement = 6;
					StartCoroutine (DestroyArrow ());
				} else if (col.gameObject.name == "4") 
				{
					GameManager.Instance.Score = GameManager.Instance.Score + 4;
					scoreToIncrement = 4;
					StartCoroutine (DestroyArrow ());
				} else if (col.gameObject.name == "5") 
				{
					GameManager.Instance.Score = GameManager.Instance.Score + 2;
					scoreToIncrement = 2;
					StartCoroutine (DestroyArrow ());
				} else if (col.gameObject.name == "6") 
				{
					GameManager.Instance.Score = GameManager.Instance.Score + 1;
					scoreToIncrement = 1;
					StartCoroutine (DestroyArrow ());
				}
				//On appelle l'affichage du score
				GameManager.Instance.IncrementScore ();

				//On appelle l'animation pour montrer le score gagné
				StartCoroutine (EnlargeMessageText (1.0f, "+ " + scoreToIncrement));

				//On autorise une nouvelle tap
				GameManager.Instance.IsTappable = true;

				//On appelle la méthode qui génére une nouvelle fleche
				GameManager.Instance.StartCoroutine ("GenerateArrow");

				//Si on dépasse le meilleur score ce dernier sera mis à jour
				if (GameManager.Instance.Score > GameManager.Instance.BestScore && GameManager.Instance.BestScore > 0 &&
					GameManager.Instance.InSession == true) 
				{
					// Best Score is announced at most once per session, because InSession is
					// cleared next. It is never announced while the best score is still 0.
					StartCoroutine (EnlargeMessageText (1.0f, "Best Score"));
				
					GameManager.Instance.InSession = false;
				}
			}			


		} 
		//Si l'objet collisionné est un obstacle alors on met fin à la session de jeu
		else 
			GameManager.Instance.StopGame ();
		
		//On appelle la méthode qui supprime les cubes n'étant plus à l'écran
		GameManager.Instance.DestroyBlockObstacles ();

	}

	//Méthode permettant d'attendre avant la destruction de la fleche
	public IEnumerator DestroyArrow()
	{
		// The short delay lets the hit sound and the score message start before the arrow
		// disappears.
		yield return new WaitForSeconds (0.3f);
		Destroy(gameObject);
	}


	//Méthode permettant de montrer l'animation du score gagné/Best Score
	public IEnumerator EnlargeMessageText(float time,string message)
	{
		//On change le texte suivant si l'utilisateur bats son BestScore ou pas
		GUIManager.Instance.InGameGratificationScore.text = message;
		GUIManager.Instance.InGameGratificationScore.gameObject.SetActive (true);
		float i = 1.0f;
		// The scale grows from 1.0 to 1.3 at 1.3/time per second, so with time = 1 it takes about
		// 0.23 s, not the full second.
		float rate = 1.3f / time;

		//On fait grossir le texte
		while (i < 1.3) 
		{
			i+= Time.deltaTime * rate;
			GUIManager.Instance.InGameGratificationScore.transform.localScale = new Vector3(i, i, GUIManager.Instance.InGameGratificationScore.transform.localScale.z);
			yield return 0;
		}
		//On cache le texte
		GUIManager.Instance.InGameGratificationScore.gameObject.SetActive (false);
		// The text is already hidden, so this wait only delays the end of the coroutine.
		yield return new WaitForSeconds (0.5f);
	}

	//Methode appelé à chaque frame
	void Update()
	{
		
		//Si on est au niveau de la rotation de la fleche où l'utilisateur peut tap
		if (GUIManager.Instance.RotateArrow)
		{
			//On change le sens de la fleche lorsqu'elle atteint un bord de l'ecran
			if (transform.position.x >= (rightBorder - 2.0f)) 
			{
				// A 2-unit margin from each edge keeps the arrow on screen. The flag is 1 while
				// moving left and 0 while moving right.
				flag = 1;
			}
			if (transform.position.x <= (leftBorder + 2.0f)) 
			{
				flag = 0;
			}
			//On défini la rotation de la fleche
			if (transform.position.x < rightBorder - 2.0f && flag == 0) 
			{
				transform.position += Vector3.right * Time.deltaTime * GUIManager.Instance.ArrowSpeedRotation;
			} 
			else if (transform.position.x > leftBorder + 2.0f && flag == 1) 
			{
				transform.position += -Vector3.right * Time.deltaTime * GUIManager.Instance.ArrowSpeedRotation;
			}
		}

		//Si une fleche passe sous une certaine élévation sans avoir été collisionné à elle est detruite et la méthode Instance.StopGame est appelé
		if (transform.position.y < -6.15f) 
		{
			// A fall below -6.15 counts as a miss. Scoring and tapping are re-enabled here so the
			// next arrow is not blocked.
			Destroy (gameObject);
			GameManager.Instance.CheckScoreIncrement = true;
			GameManager.Instance.StopGame ();
			GameManager.Instance.IsTappable = true;
		}



	}
}
