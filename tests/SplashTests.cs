/*
 * Drives the Splash scene's consent flow. On a first run the Terms panel appears between 0.9 s and
 * 1.1 s, the view buttons open the policy URLs, and ticking both boxes in either order sets
 * IsOnPrivacy to 1 and loads Intro. Once consent is stored, a restart skips Terms and reaches
 * Intro between 0.5 s and 1.1 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SplashTests : GameTest
{
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void First_run_opens_terms_after_a_second_and_ticking_terms_then_privacy_consents_and_loads_Intro()
	{
		SceneManager.LoadScene("Splash");
		Host.Frame(0f);
		Assert.NotNull(GameObject.Find("Splash"));
		Host.Run(0.9f);
		Assert.Null(GameObject.Find("Terms"));
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("Terms"));
		Tap("Button (ViewTerms)");
		Assert.Contains("AR_POLICY02", Application.lastOpenedURL);
		Tap("Button (ViewPrivacy)");
		Assert.Contains("AR_POLICY01", Application.lastOpenedURL);
		// Ticking one box swaps its default object for the check object, but this alone neither
		// stores consent nor leaves Splash.
		Tap("terms_default");
		Assert.NotNull(GameObject.Find("terms_check"));
		Assert.Null(GameObject.Find("terms_default"));
		Assert.Equal(0, MyInfo.Instance.IsOnPrivacy);
		Assert.Equal("Splash", Scene);
		Tap("privacy_default");
		Assert.Equal(1, MyInfo.Instance.IsOnPrivacy);
		Assert.Equal("Intro", Scene);
	}

	[Fact]
	public void Privacy_then_terms_also_consents_and_after_a_restart_splash_goes_straight_to_Intro()
	{
		SceneManager.LoadScene("Splash");
		Host.Run(1.1f);
		Tap("privacy_default");
		Assert.Equal("Splash", Scene);
		Tap("terms_default");
		Assert.Equal("Intro", Scene);
		Host.Reset();
		SceneManager.LoadScene("Splash");
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("Terms"));
		Host.Run(0.6f);
		Assert.Equal("Intro", Scene);
		Assert.Equal(1, MyInfo.Instance.IsOnPrivacy);
	}
}
