using UnityEngine;

/// <summary>
/// Moves the board side to side between the screen edges while RotateBoard is on.
/// </summary>
public class BoardRotator : MonoBehaviour
{
	private float leftBorder;
	private float rightBorder;
	private int flag = 0;
	public Transform Player;
	public float Speed;

	//Methode appelé à la création de l'objet
	void Start()
	{
		//On défini l'aspect de la camera suivant l'écran
		Camera.main.aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;
		float distance = (transform.position - Camera.main.transform.position).z;

		// On definit les limites suivant l'écran sur lequel nous sommes
		leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, distance)).x;
		// The edges are measured at the board's depth. Like the arrow, the board turns back 2
		// units before each edge.
		rightBorder = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, distance)).x;

	}

	//Methode appelé lorsque l'object est en collision avec un autre objet du jeu
	void OnCollisionEnter2D (Collision2D col)
	{

	}

	//Methode appelé à chaque frame
	void Update()
	{		
		//Si on se trouve au niveau où la boardRotator peut bouger
		if (GUIManager.Instance.RotateBoard)
		{
			//On change le sens du boardRotator lorsqu'il atteint l'un des bords de l'ecran
			if (transform.position.x >= (rightBorder - 2.0f)) 
			{
				// The flag is 1 while moving left and 0 while moving right. It only changes inside
				// the margins, so the direction holds between them.
				flag = 1;
			}
			if (transform.position.x <= (leftBorder + 2.0f)) 
			{
				flag = 0;
			}
			//Application de la rotation du boardRotator
			if (transform.position.x < rightBorder - 2.0f && flag == 0) 
			{
				transform.position += Vector3.right * Time.deltaTime * GUIManager.Instance.BoardSpeedRotation;
			} 
			else if (transform.position.x > leftBorder + 2.0f && flag == 1) 
			{
				transform.position += -Vector3.right * Time.deltaTime * GUIManager.Instance.BoardSpeedRotation;
			}
		}

	}
}
