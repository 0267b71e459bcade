// Stand-in for Google's AdMob SDK (GoogleMobileAds.Api): a load succeeds at once and a show only raises the ad's events; nothing is drawn, no network is used.
using System;

#pragma warning disable 67 // events the real SDK raises on failures and taps, which never happen here

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	// What the banner, the interstitial and the reward video share.
	public abstract class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;

		public bool IsLoaded()
		{
			return loaded;
		}

		protected void Load()
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		// Opening, what the ad plays, then closed; the ad is used up before closed, so a handler may load the next one.
		public virtual void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			Play();
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void Play()
		{
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class BannerView : Ad
	{
		public bool IsShown { get; private set; }

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}

		// A banner is only made visible or hidden; it raises opening and closed only when tapped, which never happens here.
		public override void Show()
		{
			IsShown = true;
		}

		public void Hide()
		{
			IsShown = false;
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}
	}

	public class RewardBasedVideoAd : Ad
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

		// Test-only: a fresh singleton without the handlers earlier tests attached; nothing in the game calls it.
		public static void TestReset()
		{
			Instance = new RewardBasedVideoAd();
		}

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Load();
		}

		protected override void Play()
		{
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "gems", Amount = 250 });
		}
	}
}
