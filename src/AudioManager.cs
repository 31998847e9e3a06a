using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Applies and saves the mute state, and sets the mute button sprites to match.
/// </summary>
public class AudioManager : MonoBehaviour {

	/* Class name: AudioManager
	  * Desc: this class launch the music of the game
	  */

	private static int instances;
	/// <summary>
	/// Index 0 is the unmuted sprite and index 1 is the muted sprite.
	/// </summary>
	public Sprite[] MuteUnmute;
	//For Game object type of button
	public SpriteRenderer[] SoundButtonsGameObject;
	//For UI option
	public UnityEngine.UI.Button[] SoundButtons;
	//Diffenrentiate the two types above
	public bool UseUI = true;

	//Making the class a singleton
	private static AudioManager myInstance = null;
	public static AudioManager Instance
	{ 
		get 
		{
			if(myInstance == null)
			{
				myInstance = FindObjectOfType (typeof(AudioManager)) as AudioManager;
			}
			return myInstance; 
		}
	}

	//Launched on the first frame of the game
	void Start () 
	{
		try 
		{
			instances++;
			if(instances > 1)
			{
				Debug.Log ("Warning: There are more than one AudioManager at the level");
			}
			else
			{
				myInstance = this;
			}

			//Load mute or unmute sound based on the PlayerPref
			loadSoundSettings ();
		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Launched when an interruption occur: home button, notification and call
	void OnApplicationPause(bool isInterrupted)
	{
		try 
		{
			//If the game is resumed from an interrupted state we load the sound setting
			if (!isInterrupted) 
			{
				// The saved state is applied again when the app resumes, so the listener and the
				// buttons match the stored preference.
				loadSoundSettings ();
			} 
		}
		catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}
	#region Button management
	//Method called when the user tap on the button to mute/unmute the music
	public void ChangeMuteUnmute()
	{                  
		try
		{
			// A stored value of 1 means the game is muted, so this branch unmutes.
			if (GetSoundState ()) 
			{
				//Unmute
				SetSoundState (0);
				AudioListener.pause = false;
				if (UseUI) 
				{
					foreach (UnityEngine.UI.Button button in SoundButtons) 
					{
						button.image.sprite = MuteUnmute [0];
					}
				} else 
				{
					foreach (SpriteRenderer button in SoundButtonsGameObject) 
					{
						button.sprite = MuteUnmute [0];
					}
				}
			} else 
			{
				//Mute
				SetSoundState (1);
				AudioListener.pause = true;
				if (UseUI) 
				{
					foreach (UnityEngine.UI.Button button in SoundButtons) 
					{
						button.image.sprite = MuteUnmute [1];
					}
				} else 
				{
					foreach (SpriteRenderer button in SoundButtonsGameObject) 
					{
						button.sprite = MuteUnmute [1];
					}
				}
			}
		}
		catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}
	#endregion
	//Method called to load the sound setting according to the PlayerPref
	public void loadSoundSettings()
	{
		try 
		{
			if (GetSoundState ()) //sound is mute
			{
				if (UseUI) 
				{
					foreach (UnityEngine.UI.Button button in SoundButtons) 
					{
						button.image.sprite = MuteUnmute [1];
					}
				} else 
				{
					foreach (SpriteRenderer button in SoundButtonsGameObject) 
					{
						button.sprite = MuteUnmute [1];
					}
				}
				AudioListener.pause = true;
			} else //sound is not mute
			{ 
				if (UseUI) 
				{
					foreach (UnityEngine.UI.Button button in SoundButtons) 
					{
						button.image.sprite = MuteUnmute [0];
					}
				} else 
				{
					foreach (SpriteRenderer button in SoundButtonsGameObject) 
					{
						button.sprite = MuteUnmute [0];
					}
				}
				AudioListener.pause = false;
			}
		}
		catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Method used to set the PlayerPref according to the mute/unmute state
	private void SetSoundState(int soundState)
	{
		// Saved at once, so the choice survives the app being killed.
		PlayerPrefs.SetInt ("SoundStateIs", soundState);
		PlayerPrefs.Save ();
	}

	//Method used to get the PlayerPref sound state
	private bool GetSoundState()
	{
		// If the key has never been set, the default of 0 means the game starts unmuted.
		return (PlayerPrefs.GetInt ("SoundStateIs") == 1) ? true : false; 
	}
}
