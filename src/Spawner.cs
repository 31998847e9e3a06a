using UnityEngine;
using System.Collections;

public enum GameState{
	Idle = 1,
	Playing = 2,
	Paused = 3
}
public enum ScreenState{
	HomeScreen = 1,
	InGameScreen = 2,
	GameOverScreen = 3,
	PauseScreen = 4,
	HowToPlayScreen = 5
}

/// <summary>
/// Spawns the Obstacles (Bricks) on the level.
/// </summary>
public class Spawner : MonoBehaviour {
	private static Spawner myInstance = null;

	// property
	public static Spawner Instance {
		get {
			if(myInstance == null){
				// Falls back to a scene search when read before Start has assigned the instance.
				myInstance = GameObject.FindObjectOfType(typeof(Spawner)) as Spawner;
			}
			return myInstance;
		}
	}

	static int instances;
	public Transform[] itemCollectionLeftTrack;
	public Transform[] itemCollectionRightTrack;

	//***************************************
	// Normal Unity Methods
	//***************************************

	void Start () {
		instances++;
		if(instances > 1)
		{
			Debug.Log("Warning: There are more than one Spawner at the level");
		}
		else {
			myInstance = this;
		}
	}

	/// <summary>
	/// Call for start spawning on each of the two lanes, waiting a random time for start.
	/// </summary>
	public void StartSpawning(){
		// Integer overload excludes the upper bound, so each lane starts after 2 or 3 whole
		// seconds. Calling this again adds a second chain per lane.
		float waitTime = Random.Range(2,4);
		StartCoroutine(doSpawnTrackLeft(waitTime));

		waitTime = Random.Range(2,4);
		StartCoroutine(doSpawnTrackRight(waitTime));
	}
	
	/// <summary>
	/// Instantiates a Random Obstacle in the Left Lane
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	public IEnumerator doSpawnTrackLeft(float waitTime){
		yield return new WaitForSeconds(waitTime);

		// Integer Range excludes the length, so every index is valid; an empty array makes this
		// throw.
		Obstacle obj = itemCollectionLeftTrack[ Random.Range( 0, itemCollectionLeftTrack.Length) ].GetComponent<Obstacle>();
		Instantiate(obj.transform);
		
		float timeForNextObstacle = Random.Range(obj.minTimeForNextObstacle, obj.maxTimeForNextObstacle);
		// Each run schedules the next, so the chain continues until StopSpawning.
		StartCoroutine(doSpawnTrackLeft(timeForNextObstacle));
	}

	/// <summary>
	/// Instantiates a Random Obstacle in the Right Lane
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	public IEnumerator doSpawnTrackRight(float waitTime){
		yield return new WaitForSeconds(waitTime);
		
		Obstacle obj = itemCollectionRightTrack[ Random.Range( 0, itemCollectionRightTrack.Length) ].GetComponent<Obstacle>();
		Instantiate(obj.transform);
		
		float timeForNextObstacle = Random.Range(obj.minTimeForNextObstacle, obj.maxTimeForNextObstacle);
		StartCoroutine(doSpawnTrackRight(timeForNextObstacle));
	}

	/// <summary>
	/// Clear all Spawn coroutines calls.
	/// </summary>
	public void StopSpawning(){
		// Stops only coroutines started on this component, which ends both lane chains.
		StopAllCoroutines();
	}

	/// <summary>
	/// Clears the gameobjects containing the script "Obstacle"
	/// </summary>
	public void ClearObstacles(){
		Object[] objectsToDelete = GameObject.FindObjectsOfType(typeof(Obstacle));
		foreach(Object obj in objectsToDelete){
			Destroy(((Obstacle)obj).gameObject);
		}
	}
}
