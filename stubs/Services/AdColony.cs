// Stand-in for the AdColony SDK: a request is answered at once with an ad, and showing it raises opened, reward granted and closed; nothing is drawn, no network is used.
using System;

#pragma warning disable 67, 414 // the request never fails here

namespace AdColony
{
	public class AppOptions
	{
	}

	public class AdOptions
	{
	}

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public static class Ads
	{
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action OnRequestInterstitialFailed;
		public static event Action<InterstitialAd> OnOpened;
		public static event Action<InterstitialAd> OnClosed;
		public static event Action<string, bool, string, int> OnRewardGranted;

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
		}

		public static void ShowAd(InterstitialAd ad)
		{
			OnOpened?.Invoke(ad);
			OnRewardGranted?.Invoke(ad.ZoneId, true, "gems", 250);
			OnClosed?.Invoke(ad);
		}

		// Test-only: drops the handlers earlier tests attached; nothing in the game calls it.
		public static void TestReset()
		{
			OnRequestInterstitial = null;
			OnRequestInterstitialFailed = null;
			OnOpened = null;
			OnClosed = null;
			OnRewardGranted = null;
		}
	}
}
