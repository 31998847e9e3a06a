/*
 * Wraps the Google Play Games social platform for one scene. On start it tries to sign the player
 * in, and the leaderboard, score and achievement calls that follow act only once the sign-in
 * callback has set Authenticated. Public UI handlers route button taps to these calls. Achievement
 * unlocks are mirrored into PlayerPrefs flags that GetAchievementUnlockStatus reads back. Each
 * public method wraps its body in a try that logs exceptions.
 */
using System;

using UnityEngine;

using System.Collections;

using GooglePlayGames;

using GooglePlayGames.BasicApi.SavedGame;

using GooglePlayGames.BasicApi;

using UnityEngine.UI;



public class LeaderboardManager : MonoBehaviour

{

	/// <summary>
	/// Static and only ever increased, so it counts every LeaderboardManager whose Start has run;
	/// only the first one claims myInstance.
	/// </summary>
	static int instances=0;

	public bool Authenticated = false;

	OnStateLoadedListener mAppStateListener;

	public GameObject[] GameCenter;

	public string AndroidLeaderBoard;

	public string IOSLeaderBoard;

	public Text Debugtxt;
	
	private static LeaderboardManager myInstance = null;
	
	/// <summary>
	/// Returns the cached instance, or searches the scene when none is cached, so it works even
	/// before any Start has run.
	/// </summary>
	public static LeaderboardManager Instance
	{
		get
		{
			if(myInstance==null)
			{
				myInstance = FindObjectOfType(typeof(LeaderboardManager)) as LeaderboardManager;
			}
			return myInstance;
		}
	}

	void Start()
	{
		try{
		instances += 1;
		if(instances>1)
		{
			Debug.Log("Warning: There are more than one LeaderboardManager at the level");
		}
		else
		{
			myInstance = this;
			
		}
		StartCoroutine(StartAuthentication());
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Sign-in starts at once, before the connectivity probe completes; the probe's result only
	/// decides whether a failure is logged.
	/// </summary>
	IEnumerator StartAuthentication()
	{
		Authenticate(AndroidLeaderBoard);
		WWW request = new WWW("http://apps.example/games/internetconnection/index.html");

		yield return request;

		try{
			if(request.error == null)
			{
				if(request.text.Contains("Internet Available") && Application.internetReachability != NetworkReachability.NotReachable)
				{
				}
			}
			else
			{
				Debug.Log("InterNet Not Available");
			}
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Needs at least two GameCenter entries, and both are shown whatever Authenticated holds; a
	/// shorter array throws into the catch and is logged.
	/// </summary>
	public void setGameCenterMenu(){
		try{
		if (Authenticated == false) {			
			GameCenter [0].SetActive (true);
			GameCenter [1].SetActive (true);
		} else {
			GameCenter [0].SetActive (true);
			GameCenter [1].SetActive (true);
		}}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	/// <summary>
	/// Does nothing when already signed in or offline. Authenticated turns true only inside the
	/// asynchronous callback, so calls made right after this one still see false and are skipped.
	/// </summary>
	public void Authenticate(string DefaultLeaderboardId)
	{
		try{
		if (Authenticated)
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		} 
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		PlayGamesPlatform.DebugLogEnabled = false;		
		PlayGamesPlatform.Activate();		
		Authenticated = false;
		Social.localUser.Authenticate((bool success) =>
		{
			if (success == true)
			{
				Authenticated = true;
			}
			else
			{
				Debugtxt.text = "Not authenticated";
			}
		});
		}catch(Exception e){
			Debugtxt.text =  e.Message; 
			Debug.Log(e.Message);
		}
	}
	public void ShowLeaderboardUI(string LeaderboardId)
	{
		try{
		if (Authenticated)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardId);

		
		}}catch(Exception e){
			Debugtxt.text =  e.Message; 
			Debug.Log(e.Message);
		}
	}
	public void ShowAllLeaderboardUI()
	{
		try{
		if (Authenticated)
		{
			
			Social.ShowLeaderboardUI();				
		
		}}catch(Exception e){
			Debugtxt.text =  e.Message; 
			Debug.Log(e.Message);
		}
	}
	public void PostToLeaderboard(string LeaderboardID,int Score)
	{
		try{
		// Scores above 20000 never reach the platform: 20000 is posted, but 20001 returns here.
		if (Score > 20000)
		{
			return;
		}
		if (Authenticated)
		{
			Social.ReportScore(Score, LeaderboardID, (bool success) =>
			{
				
			});
		}}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	public void UnlockAchievement(string achId,string achValue)
	{
		try{
		if (Authenticated)
		{
			// achValue is the platform achievement ID, and 100 means fully unlocked. achId is only
			// the local PlayerPrefs key, and an empty one skips the local flag. The flag is set only
			// once the platform has recorded the progress.
			Social.ReportProgress(achValue, 100.0f, (bool success) =>
			{
				if (success && achId.Length > 0 && achId != string.Empty)
				{
					SetAchievementUnlockStatus(achId);
				}
			});
		}}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	/// <summary>
	/// PlayerPrefs.GetInt yields 0 for a missing key, so a key never set reads false; only a stored
	/// 1 reads true.
	/// </summary>
	public bool GetAchievementUnlockStatus(string key)
	{
		try{
		return PlayerPrefs.GetInt(key)==1?true:false;
		}catch(Exception e){
			Debug.Log(e.Message);
			return false;
		}
	}
	public void SetAchievementUnlockStatus(string key)
	{
		try{
			PlayerPrefs.SetInt (key, 1);
			PlayerPrefs.Save ();
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	public void ShowAchievementsUI()
	{
		try{
		if (Authenticated)
		{
			Social.ShowAchievementsUI();			
		}}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	public void UISignInTapped()
	{
		try{
		Authenticate (AndroidLeaderBoard);
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	public void UIAllLeaderboardTapped()
	{
		try{
			ShowAllLeaderboardUI();
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	/// <summary>
	/// Goes through Instance rather than this, so with several managers in the scene the call lands
	/// on whichever one Instance resolves to.
	/// </summary>
	public void UILeaderboardTapped()
	{
		try{
			LeaderboardManager.Instance.ShowLeaderboardUI (AndroidLeaderBoard);		
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
			
	public void UIAchievementsTapped()
	{
		try{
			LeaderboardManager.Instance.ShowAchievementsUI ();				
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
}
