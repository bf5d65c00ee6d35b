// Stand-in for the Google Mobile Ads (AdMob) plug-in (no ad service here): the Api types src uses and
// that src/GoogleMobileAds does not hold. Nothing is shown; an interstitial is loaded once LoadAd is
// called, and Show writes a log line and closes it at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class BannerView
	{
		// AdPosition is one of the plug-in's files that src holds, out of this project's sight: any enum.
		public BannerView(string adUnitId, AdSize adSize, Enum position) { }

		public void LoadAd(AdRequest request) { }
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdClosed;
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("AdMob interstitial shown (stand-in)");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
