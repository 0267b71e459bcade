/*
 * Tests write progress through the info singleton, save it, wipe PlayerPrefs and restart, then
 * load it back and expect the values, the callbacks and the scene. A second path restores data
 * from a space-separated token string.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CloudSaveTests : GameTest
{
	static MyInfo Me => MyInfo.Instance;

	[Fact]
	public void Saved_progress_comes_back_from_the_cloud_into_PlayerPrefs_and_Intro_loads()
	{
		Me.SaveStage = 12;
		Me.SaveJewel = 300;
		Me.SetSaveUnLock(10, 1);
		Me.SetClickObjCash(30, 1);
		Me.SetClickObjCash(900, 1);
		Me.SaveItemCnt(5, 4);
		CloudSaveMgr.Instance.Save();
		// Wiping PlayerPrefs and restarting ensures the values checked below can only come from
		// the save.
		PlayerPrefs.DeleteAll();
		Host.Reset();
		bool ok = false;
		CloudSaveMgr.Instance.loadingSuccessCallback = () => ok = true;
		CloudSaveMgr.Instance.Load();
		Assert.True(ok);
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		// Keys that were never set read back as 0.
		Assert.Equal(new[] { 12, 300, 1, 0, 1, 0, 1, 4, 0 }, new[] { Me.SaveStage, Me.SaveJewel, Me.GetSaveUnLock(10),
			Me.GetSaveUnLock(1), Me.GetClickObjCash(30), Me.GetClickObjCash(3), Me.GetClickObjCash(900), Me.GetItemCount(5), Me.GetItemCount(0) });
	}

	[Fact]
	public void Loading_with_nothing_saved_calls_the_failure_callback_and_stays()
	{
		// Deleting the save file leaves nothing to load.
		File.Delete(Path.Combine(Application.persistentDataPath, "cloudsave.txt"));
		bool failed = false;
		CloudSaveMgr.Instance.loadingFailedCallback = () => failed = true;
		CloudSaveMgr.Instance.Load();
		Assert.True(failed);
		// An empty name means no scene has been loaded.
		Assert.Equal("", SceneManager.GetActiveScene().name);
		CloudSaveMgr.Instance.OnLoadAbleCheck(0);
		Assert.False(CloudSaveMgr.Instance.isLoadable);
		CloudSaveMgr.Instance.OnLoadAbleCheck(2);
		Assert.True(CloudSaveMgr.Instance.isLoadable);
	}

	[Fact]
	public void ICloud_data_restores_stage_gems_and_items_then_loads_Intro_and_a_missing_token_throws()
	{
		Me.OnICloudDataLoadComplete("stage_7 cash_55 itemCount0_1 itemCount1_2 itemCount2_3 itemCount3_4 itemCount4_5 itemCount5_6");
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Assert.Equal(new[] { 7, 55, 1, 6 }, new[] { Me.SaveStage, Me.SaveJewel, Me.GetItemCount(0), Me.GetItemCount(5) });
		// A string without all the item tokens throws instead of loading.
		Assert.Throws<NullReferenceException>(() => Me.OnICloudDataLoadComplete("stage_8 cash_1"));
	}
}
