/*
 * Drives the two runner characters. While the game is playing, a tap on the left half of the world
 * moves the left character to its other lane, and a tap on the right half moves the right one.
 * Each move is a coroutine that plays a turn animation, slides the character over 0.3 seconds, and
 * then sets it running or idle from the current game state. The OnRight flags record each
 * character's lane and decide the direction of its next move.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayersManager : MonoBehaviour {

	public Animator LeftCharacterAnim;
	public Animator RightCharacterAnim;
	public bool LeftCharacterOnRight = false;
	public bool RightCharacterOnRight = true;
	static int instances = 0;
	private static PlayersManager myInstance=null;
	/// <summary>
	/// Every access searches the scene again and overwrites myInstance.
	/// </summary>
	public static PlayersManager Instance
	{
		get
		{
			myInstance = FindObjectOfType(typeof(PlayersManager)) as PlayersManager;
			return myInstance;
		}
	}

	// Use this for initialization
	void Start () {
		instances  += 1;
		if(instances>1)
		{
			Debug.LogWarning("Warning: There are more than one PlayersManager");
		}
		else
		{
			myInstance = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
		try{
		if (GameManager.Instance.CurrentGameState == GameState.Playing && Input.GetMouseButtonDown (0)) {
			Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// World x 0 splits the screen between the two characters' lanes.
			if (pos.x < 0) {
				StartCoroutine ("LeftCharacterTrackChange");
			} else {
				StartCoroutine ("RightCharacterTrackChange");
			}
		}
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	public void RunBothCharacter()
	{	
		try{
		LeftCharacterAnim.SetInteger("Action", 1);
		RightCharacterAnim.SetInteger("Action", 1);
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	public void StopBothCharacter()
	{	
		try{
		LeftCharacterAnim.SetInteger("Action",0);
		RightCharacterAnim.SetInteger("Action",0);
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	/// <summary>
	/// Action 2 plays while moving toward the centre and 3 while moving outward; 1 and 0 are
	/// running and idle, as set by RunBothCharacter and StopBothCharacter.
	/// </summary>
	IEnumerator LeftCharacterTrackChange()
	{
		if (LeftCharacterOnRight)
		{
			LeftCharacterAnim.SetInteger("Action",3 );
			LeftCharacterOnRight = false;
			float startTime = Time.time;
			while (Time.time < startTime + 0.3f)
			{

				// t runs from 0 to 1 across 0.3 s; at 0.15 s x is -1.475, midway between -0.75 and
				// -2.2.
				LeftCharacterAnim.transform.position = Vector3.Lerp(new Vector3(-0.75f, -2.91f, 0),new Vector3(-2.2f,-2.91f,0), (Time.time - startTime) / 0.3f);
				yield return null;
			}
			// The loop's last frame stops short of t = 1, so the end position is set exactly here.
			LeftCharacterAnim.transform.position = new Vector3(-2.2f,-2.91f,0);

		}
		else
		{
			LeftCharacterAnim.SetInteger("Action", 2);
			LeftCharacterOnRight = true;
			float startTime = Time.time;
			while (Time.time < startTime + 0.3f)
			{

				LeftCharacterAnim.transform.position = Vector3.Lerp(new Vector3(-2.2f, -2.91f, 0), new Vector3(-0.75f,-2.91f,0), (Time.time - startTime) / 0.3f);
				yield return null;
			}
			LeftCharacterAnim.transform.position = new Vector3(-0.75f,-2.91f,0);
		}
		
		if (GameManager.Instance.CurrentGameState == GameState.Playing)
		{
			LeftCharacterAnim.SetInteger("Action",1);
		}
		else{
			LeftCharacterAnim.SetInteger("Action",0);
		}
	}
	IEnumerator RightCharacterTrackChange()
	{
		if (RightCharacterOnRight)
		{
			RightCharacterAnim.SetInteger("Action", 2);
			RightCharacterOnRight = false;
			float startTime = Time.time;
			while (Time.time < startTime + 0.3f)
			{
				RightCharacterAnim.transform.position = Vector3.Lerp(new Vector3(2.2f, -2.91f, 0),new Vector3(0.75f,-2.91f,0), (Time.time - startTime) / 0.3f);
				yield return null;
			}
			RightCharacterAnim.transform.position = new Vector3(0.75f,-2.91f,0);
		}
		else
		{
			RightCharacterAnim.SetInteger("Action", 3);
			RightCharacterOnRight = true;
			float startTime = Time.time;
			while (Time.time < startTime + 0.3f)
			{
				RightCharacterAnim.transform.position = Vector3.Lerp(new Vector3(0.75f, -2.91f, 0), new Vector3(2.2f, -2.91f, 0), (Time.time - startTime) / 0.3f);
				yield return null;
			}
			RightCharacterAnim.transform.position = new Vector3(2.2f, -2.91f, 0);
		}
		
		if (GameManager.Instance.CurrentGameState == GameState.Playing)
		{
			RightCharacterAnim.SetInteger("Action", 1);
		}
		else{
			RightCharacterAnim.SetInteger("Action", 0);
		}
	}
}
