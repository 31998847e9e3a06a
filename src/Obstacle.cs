/*
 * Moves one falling obstacle down a randomly chosen lane while the game is playing. Once it passes
 * EndPositionY it adds a point and destroys itself, and it stops the game when it hits either
 * character.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	public float StartPositionY = 5.7f;
	public float EndPositionY = -5.7f;
	public float ObstacleXValue1 = -2.21f;
	public float ObstacleXValue2 = -0.71f;
	public float maxTimeForNextObstacle = 8f;
	public float minTimeForNextObstacle = 4f;
	public int direction = -1;
	public float speed = 15f;
	void Start () {
		// Random.Range with ints excludes the upper bound, so this is 0 or 1, an even pick between
		// the two lanes.
		float xValue = Random.Range(0,2) == 0 ? ObstacleXValue1:ObstacleXValue2;
		transform.position = new Vector3(xValue,StartPositionY,transform.position.z );
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.Instance.CurrentGameState == GameState.Playing) {
			transform.position += Vector3.up * direction * speed * Time.deltaTime;		
				}
		if (transform.position.y <= EndPositionY) {
			GameManager.Instance.Score += 1;
			GameManager.Instance.IncrementScore ();
			Destroy (this.gameObject);
		}
	}
	void OnCollisionEnter2D(Collision2D col) {
		
		if (col.collider.name == "CharacterLeft" || col.collider.name == "CharacterRight") {
			GameManager.Instance.StopGame ();
		}
	}
}
