using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new run: no objects, no saved progress or cloud save, fresh ad, store, analytics and leaderboard stand-ins, and the
/// example's scene builder answering scene loads as the host does.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly Action<Scene, LoadSceneMode> build = (scene, mode) => Scenes.Build(scene.name);

	protected GameTest()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		AdColony.Ads.TestReset();
		GoogleMobileAds.Api.RewardBasedVideoAd.TestReset();
		UnityEngine.Purchasing.UnityPurchasing.TestPays = false;
		TapjoySystem.Instance.Events.Clear();
		GamecenterMgr.Instance.Scores.Clear();
		GamecenterMgr.Instance.Achievements.Clear();
		System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, "cloudsave.txt"));
		SceneManager.sceneLoaded += build;
	}

	public void Dispose()
	{
		SceneManager.sceneLoaded -= build;
	}

	/// <summary>Taps the active object of that name, as the example's `tap` does (nothing reaches it while its collider is off), and runs the frame.</summary>
	protected static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null || box.enabled) UICamera.Notify(go, "OnClick", null);
		Host.Frame(0f);
	}

	protected static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

	protected static bool Muted(string name) => GameObject.Find(name).GetComponent<AudioSource>().mute;

	/// <summary>Loads the game scene on a stage, with the services started as PermissionTest starts them.</summary>
	protected static GamePlay StartMain(int stage)
	{
		new GameObject("IAPManager").AddComponent<IAPManager>();
		AdmobManager.Instance.Init();
		IAPManager.instance.Init();
		MyInfo.Instance.m_nStage = stage;
		SceneManager.LoadScene("Main");
		Host.Frame(0f);
		return GamePlay.Instance;
	}
}
