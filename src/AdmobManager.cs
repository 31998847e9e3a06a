using UnityEngine;
using GoogleMobileAds.Api;
using System;


/// <summary>
/// Persists across scene loads and holds one banner and one interstitial. Only the Android ad unit
/// IDs are read when requesting ads.
/// </summary>
public class AdmobManager : MonoBehaviour {
	private BannerView bannerView;
	private InterstitialAd interstitial;

	/// <summary>
	/// Shared count of started managers. Only the first one to run Start becomes the cached
	/// instance.
	/// </summary>
	private static int instances;


	public string WindowsPhoneBannerID;
	public string AndroidBannerID;
	public string IOSBannerID;

	public string WindowsPhoneInterstitialsID;
	public string AndroidInterstitialsID;
	public string OSInterstitialsID;


	private static AdmobManager myInstance = null;
	public static AdmobManager Instance
	{ 
		get 
		{
			if(myInstance == null)
			{
				// Falls back to a scene search when Start has not run yet, so callers reached
				// before Start still get an object if one exists.
				myInstance = FindObjectOfType (typeof(AdmobManager)) as AdmobManager;
			}
			return myInstance; 
		}
	}

	void Awake()
	{
		// Keeps the ad objects alive when scenes change, so a loaded banner or interstitial is not
		// lost.
		DontDestroyOnLoad (transform.gameObject);
	}


	//Methode permettant a la classe de s'initialiser
	void Start () 
	{
		try 
		{
			instances++;
			if(instances > 1)
			{
				Debug.Log ("Warning: There are more than one InterstitialAdManager at the level");
			}
			else
			{
				myInstance = this;
			}


		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Methode permettant de charger la banner
	public void RequestBanner()
	{
		try 
		{
			string adUnitId = AndroidBannerID;

			// Create a 320x50 banner at the top of the screen.

			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
			// Register for ad events.
			bannerView.AdLoaded += HandleAdLoaded;
			bannerView.AdFailedToLoad += HandleAdFailedToLoad;
			bannerView.AdOpened += HandleAdOpened;
			bannerView.AdClosing += HandleAdClosing;
			bannerView.AdClosed += HandleAdClosed;
			bannerView.AdLeftApplication += HandleAdLeftApplication;
			// Load a banner ad. 
			bannerView.LoadAd(createAdRequest());


		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Methode permettant de cacher la banner
	public void HideBannerAd()
	{
		try 
		{
			// Throws if RequestBanner has never run. The exception is only logged.
			bannerView.Hide();
		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Methode permettant de rendre la banner visible
	public void ShowBannerAd()
	{
		try 
		{
			bannerView.Show();

		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Methode permettant de préparer une interstitial pour l'affichage
	public void RequestInterstitial()
	{
		try 
		{
			string adUnitId = AndroidInterstitialsID;

			// Initialize an InterstitialAd.
			interstitial = new InterstitialAd(adUnitId);
			// Register for ad events.
			interstitial.AdLoaded += HandleInterstitialLoaded;
			interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.AdOpened += HandleInterstitialOpened;
			interstitial.AdClosing += HandleInterstitialClosing;
			interstitial.AdClosed += HandleInterstitialClosed;
			interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
			// Load an interstitial ad.
			interstitial.LoadAd(createAdRequest());
		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	//Methode permettant de generer une requete
	private AdRequest createAdRequest() 
	{
		try 
		{
			return new AdRequest.Builder()
				.Build();
		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
		// Reached only when building the request threw. A null request then goes to LoadAd, and
		// that error is caught by the caller's own try block.
		return null;
	}

	//Methode permettant de montrer l'interstitial
	public void ShowInterstitial()
	{
		try 
		{
			// Showing is skipped if the ad has not finished loading. In that case the banner is
			// hidden instead.
			if (interstitial.IsLoaded()) 
			{
				interstitial.Show ();
				// Logged only when an interstitial is actually shown, not when it is requested.
				GoogleAnalytics.Instance.LogScreen ("Interstitial ads shown");
			} else 
			{
				bannerView.Hide();
			}
		}catch(Exception exception)
		{
			Debug.Log (exception.Message);
		}
	}

	#region Banner callback handlers

	//Methode appelé quand la requete à été accepté
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}

	//Methode appelé quand la requete à été refusé
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	//Methode appelé quand la page est ouverte
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	//Methode appelé quand la Banner est en cours de fermeture
	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	//Methode appelé quand la banner à été fermé
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	//Methode appelé quand on quitte l'application
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
		// Taps are counted as analytics screens, as the show in ShowInterstitial is.
		GoogleAnalytics.Instance.LogScreen ("Interstitial ads tapped");

	}
	#endregion
}
