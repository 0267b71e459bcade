/*
 * Tests reach the ad manager through its singleton and read its private ads by reflection. They
 * check sound flags, banner visibility, the gem balance and the popup objects that are found by
 * name, both before and after each ad call. Several tests start with StartMain(10). The cadence
 * and review tests run without it and call Host.Reset partway through to see which state is still
 * there afterwards.
 */
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	static MyInfo Me => MyInfo.Instance;
	static AdmobManager Ads => AdmobManager.Instance;

	/// <summary>
	/// GetField returns null for an unknown name, so a misspelt field makes GetValue throw
	/// NullReferenceException instead of returning a default.
	/// </summary>
	static T Field<T>(string name) => (T)typeof(AdmobManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ads);


	static GameObject Bg => GameObject.Find("Popup").transform.Find("PreShowAdsBg").gameObject;

	[Fact]
	public void Video_mutes_sound_while_it_plays_restores_it_and_gives_250_gems_once_until_the_popup_closes()
	{
		StartMain(10);
		Ads.SetBannerShow(true);
		BannerView banner = Field<BannerView>("bannerView");
		string playing = null;
		// Records the state at the moment the ad opens, so that it can be compared with the state
		// after it closes; a bool interpolates as True or False and the flags as 1 or 0.
		AdColony.Ads.OnOpened += ad => playing = $"{Me.IsBGSound}{Me.IsEffSound}{Muted("BGM")}{banner.IsShown}";
		Bg.SetActive(true);
		Ads.ShowVideo(false);
		// While the ad plays, both sound flags are 1, BGM is muted and the banner is hidden.
		Assert.Equal("11TrueFalse", playing);
		// After the ad, the flags are back to 0, BGM is unmuted and the banner shows again.
		Assert.Equal($"00False{true}", $"{Me.IsBGSound}{Me.IsEffSound}{Muted("BGM")}{banner.IsShown}");
		Assert.False(Bg.activeSelf);
		Assert.Equal(250, Me.SaveJewel);
		Assert.Equal("Anchor", GameObject.Find("AdsReward(Clone)").transform.parent.name);
		// No gems are added while the reward popup from the first video is still open.
		Ads.ShowVideo(false);
		Assert.Equal(250, Me.SaveJewel);
		Tap("Button (NotEnoughEgg)");
		Assert.Null(GameObject.Find("AdsReward(Clone)"));
		// Once the popup has been closed by the tap, a video pays again: 250 + 250 = 500.
		Ads.ShowVideo(false);
		Assert.Equal(500, Me.SaveJewel);
	}

	[Fact]
	public void Admob_video_is_the_fallback_and_a_sound_the_player_muted_stays_muted()
	{
		StartMain(10);
		Me.IsBGSound = 1;
		// With the AdColony interstitial cleared, ShowVideo must take the Admob path.
		typeof(AdmobManager).GetField("adcolonyInterstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ads, null);
		Bg.SetActive(true);
		Ads.ShowVideo(false);
		Host.Frame(0f);
		// BGM stays at 1 because the player had muted it before the ad, while the effect flag
		// returns to 0.
		Assert.Equal(new[] { 1, 0, 250 }, new[] { Me.IsBGSound, Me.IsEffSound, Me.SaveJewel });
		Assert.True(Muted("BGM"));
		Assert.False(Bg.activeSelf);
		Assert.NotNull(GameObject.Find("Button (NotEnoughEgg)"));
	}

	/// <summary>
	/// Every call counts towards the cadence, so the order and number of checks decide each
	/// expected string.
	/// </summary>
	static string Checks(int n) => string.Concat(Enumerable.Range(0, n).Select(i => Ads.IsReadyShowAds() ? "T" : "F"));

	[Fact]
	public void Ad_cadence_follows_the_stage_tier_and_survives_a_restart()
	{
		Me.SaveStage = 50;
		// Stage 50 shows on every fourth check.
		Assert.Equal("FFFT", Checks(4));
		Me.SaveStage = 51;
		// The first cycle at a new stage still uses the old period (four), and the new one (three)
		// starts only after that cycle ends with a T.
		Assert.Equal("FFFT", Checks(4));
		Assert.Equal("FFT", Checks(3));
		Me.SaveStage = 300;
		Assert.Equal("FFT", Checks(3));
		Assert.Equal("FT", Checks(2));
		Me.SaveStage = 301;
		Assert.Equal("FT", Checks(2));
		// At stage 301 every check is ready.
		Assert.Equal("TT", Checks(2));
		Me.SaveStage = 10;
		Assert.Equal("TF", Checks(2));
		Host.Reset();
		// After Host.Reset, with the stage still 10, three checks give FFT.
		Assert.Equal("FFT", Checks(3));
	}

	[Fact]
	public void Continue_interstitial_shows_every_third_call_from_stage_10_only()
	{
		StartMain(10);
		Me.SaveStage = 9;
		Bg.SetActive(true);
		// Below stage 10 the background stays up, and after five calls the counter reads 3.
		for (int i = 0; i < 5; i++) Ads.ShowAdsContinue(false);
		Assert.True(Bg.activeSelf);
		Assert.Equal(3, Ads.continueCount);
		Me.SaveStage = 10;
		for (int round = 0; round < 2; round++)
		{
			Bg.SetActive(true);
			Ads.ShowAdsContinue(false);
			Ads.ShowAdsContinue(false);
			Assert.True(Bg.activeSelf);
			Ads.ShowAdsContinue(false);
			// From stage 10 only the third call in each round hides the background, and the
			// counter reads 3 after the show.
			Assert.False(Bg.activeSelf);
			Assert.Equal(3, Ads.continueCount);
		}
	}

	[Fact]
	public void Banner_toggles_only_after_Init_and_RemoveHandler_clears_the_loaded_ads()
	{
		Ads.SetBannerShow(true);
		// Before Init, SetBannerShow does not throw, but AdClear does.
		Assert.Throws<System.NullReferenceException>(Ads.AdClear);
		Ads.Init();
		Ads.SetBannerShow(true);
		Assert.True(Field<BannerView>("bannerView").IsShown);
		Ads.SetBannerShow(false);
		Assert.False(Field<BannerView>("bannerView").IsShown);
		Assert.True(Field<InterstitialAd>("interstitial").IsLoaded());
		Ads.RemoveHandler();
		Assert.False(Field<InterstitialAd>("interstitial").IsLoaded());
	}

	[Fact]
	public void Review_OK_opens_the_store_runs_the_reward_closes_and_is_not_shown_again()
	{
		GameObject ui = new GameObject("UI");
		int rewards = 0;
		ReviewPopup.Show(ui, () => rewards++);
		Assert.Same(ui.transform, GameObject.Find("Review(Clone)").transform.parent);
		Tap("Button (OK)");
		// The store URL is read back from the stub Application.
		Assert.Contains("play.google.com", Application.lastOpenedURL);
		Assert.Equal(1, rewards);
		Assert.Null(GameObject.Find("Review(Clone)"));
		ReviewPopup.Show(ui, () => rewards++);
		// A popup that has been answered is not created again.
		Assert.Null(GameObject.Find("Review(Clone)"));
	}

	[Fact]
	public void Review_cancel_closes_without_reward_and_an_unanswered_popup_shows_again_after_a_restart()
	{
		int rewards = 0;
		ReviewPopup.Show(new GameObject("UI"), () => rewards++);
		// The first popup was never answered, so after the restart Show builds it again; Tap below
		// needs it there.
		Host.Reset();
		GameObject ui = new GameObject("UI");
		ReviewPopup.Show(ui, () => rewards++);
		Tap("Button (Cancel)");
		Assert.Null(GameObject.Find("Review(Clone)"));
		Assert.Equal(0, rewards);
		Assert.Null(Application.lastOpenedURL);
		ReviewPopup.Show(ui, () => rewards++);
		// Cancel also counts as an answer, so the popup does not come back.
		Assert.Null(GameObject.Find("Review(Clone)"));
	}
}
