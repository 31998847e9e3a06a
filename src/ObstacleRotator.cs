/*
 * Slides an obstacle back and forth horizontally between turning points 2.5 units inside the
 * screen edges, at a random speed stored on GUIManager. Each Start overwrites that shared speed,
 * so the obstacle that starts last sets the speed for all of them.
 */
using UnityEngine;

public class ObstacleRotator : MonoBehaviour
{

	public Transform Player;
	public float Speed;
	private float leftBorder;
	private float rightBorder;
	private int flag;

	void Start()
	{		
		Camera.main.aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;
		float cameraDistance = (transform.position - Camera.main.transform.position).z;
		// Viewport x 0 and 1 at the obstacle's depth give the world-space screen edges; with edges
		// at -3 and 3, the obstacle swings between -0.5 and 0.5.
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, cameraDistance)).x;
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, cameraDistance)).x;
		GUIManager.Instance.ObstacleSpeedRotation = Random.Range (0.5f, 1.5f);
		transform.position = new Vector3 (Random.Range (leftBorder, rightBorder - 2.5f), transform.position.y, transform.position.z);
		
	}

	void Update()
	{
		// flag 1 moves left and 0 moves right, turning 2.5 units inside each border.
		if (transform.position.x >= rightBorder - 2.5f) {
			flag = 1;
		}
		if (transform.position.x <= leftBorder+2.5f)
		{
			flag = 0;
		}
		if (transform.position.x < rightBorder - 2.5f && flag == 0)
		{
			transform.position += Vector3.right * Time.deltaTime * GUIManager.Instance.ObstacleSpeedRotation;
		}
		else if (transform.position.x > leftBorder + 2.5f && flag == 1)
		{
			transform.position += -Vector3.right * Time.deltaTime * GUIManager.Instance.ObstacleSpeedRotation;
		}

	}
}
