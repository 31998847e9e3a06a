/*
 * Places an obstacle at a random x anywhere across the screen width and keeps it there. Update
 * flips the direction flag at points 2 units inside each edge, but both moves are scaled by zero.
 */
using UnityEngine;

public class ObstacleRotatorStatic: MonoBehaviour
{

	public Transform Player;
	public float Speed;
	private float leftBorder;
	private float rightBorder;
	private int flag;

	void Start()
	{		
		// The borders come from the viewport corners at the obstacle's depth, after the camera
		// aspect is fitted to the screen resolution.
		Camera.main.aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;
		float cameraDistance = (transform.position - Camera.main.transform.position).z;
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, cameraDistance)).x;
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, cameraDistance)).x;
		transform.position = new Vector3 (Random.Range (leftBorder, rightBorder), transform.position.y, transform.position.z);
		
	}

	void Update()
	{
		if (transform.position.x >= rightBorder - 2f)
		{
			flag = 1;
		}
		if (transform.position.x <= leftBorder+2f)
		{
			flag = 0;
		}
		if (transform.position.x < rightBorder - 2f && flag == 0)
		{
			transform.position += Vector3.right * Time.deltaTime * 0f;
		}
		else if (transform.position.x > leftBorder + 2f && flag == 1)
		{
			transform.position += -Vector3.right * Time.deltaTime * 0f;
		}

	}
}
