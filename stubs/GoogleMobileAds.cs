// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network; a requested ad
// loads at once (or fails while NoFill is set), and what is shown or hidden is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition
	{
		Top
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	/// What a banner and an interstitial share: an ad unit, its events and its load.
	public class Ad
	{
		/// Set by a test: the network has no ad to give, so loads fail.
		public static bool NoFill;
		protected readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		protected Ad (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("Ad requested: " + adUnitId);
			loaded = !NoFill;
			if (loaded && AdLoaded != null) {
				AdLoaded (this, EventArgs.Empty);
			} else if (!loaded && AdFailedToLoad != null) {
				AdFailedToLoad (this, new AdFailedToLoadEventArgs { Message = "No fill" });
			}
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			Debug.Log ("Ad shown: " + adUnitId);
		}

		public void Hide ()
		{
			Debug.Log ("Ad hidden: " + adUnitId);
		}
	}

	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize size, AdPosition position) : base (adUnitId)
		{
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) : base (adUnitId)
		{
		}
	}
}
