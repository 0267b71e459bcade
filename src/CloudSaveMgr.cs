/*
 * Saves and restores player progress as one space-separated text string through
 * GoogleCloudManager. Save writes key_value tokens from MyInfo. OnLoadComplete, set as the load
 * callback in Awake, parses the same tokens back into MyInfo, fires loadingSuccessCallback and
 * loads the Intro scene. A load failure only forwards to loadingFailedCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CloudSaveMgr : MonoBehaviour
{
    GoogleCloudManager gcMgr;

    private static CloudSaveMgr instance = null;
    /// <summary>
    /// Creates the manager on first use. Awake runs inside AddComponent, so gcMgr and its callbacks
    /// are ready before Instance returns.
    /// </summary>
    public static CloudSaveMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject();
                go.name = "CloudSaveMgr";
                instance = go.AddComponent<CloudSaveMgr>();
            }
            return instance;
        }
    }

    void Awake()
    {
        gcMgr = new GoogleCloudManager();
        gcMgr.loadDataCallback = OnLoadComplete;
        gcMgr.loadDataFailCallback = OnLoadFailed;

        DontDestroyOnLoad(this.gameObject);
    }

    public void Load()
    {
        gcMgr.LoadFromCloud();
    }

    public delegate void OnLoadingFailedCallback();
    public delegate void OnLoadingSuccessCallback();

    public OnLoadingFailedCallback loadingFailedCallback = null;
    public OnLoadingSuccessCallback loadingSuccessCallback = null;

    public void OnLoadComplete(string loadString)
    {
        string[] dataArray = loadString.Split(' ');

        List<string> loadData = new List<string>();
        for (int i = 0; i < dataArray.Length; ++i)
        {
            loadData.Add(dataArray[i]);
        }

        // Keys are matched with Contains, and Find returns the first hit, so token order matters.
        // SaveUnLock1 also matches SaveUnLock10 to 12, and SaveGetClickCash3 also matches 30 and
        // 300, but Save writes the smaller number first. Lowercase cash doesn't match
        // SaveGetClickCash because Contains is case-sensitive. A missing key gives null, the Split
        // call throws, and the success callback and scene load don't run.
        string loadStage = loadData.Find(d => d.Contains("stage"));
        MyInfo.Instance.SaveStage = int.Parse(loadStage.Split('_')[1]);

        string loadJewel = loadData.Find(d => d.Contains("cash"));
        MyInfo.Instance.SaveJewel = int.Parse(loadJewel.Split('_')[1]);

        for (int i = 0; i < 12; ++i)
        {
            int nUnlockId = i + 1;
            string loadGoldEgg = loadData.Find(d => d.Contains(string.Format("SaveUnLock{0}", nUnlockId)));
            MyInfo.Instance.SetSaveUnLock(nUnlockId, int.Parse(loadGoldEgg.Split('_')[1]));
        }

        // Click-cash keys run 3, 6, … up to 900, which makes 300 entries, matching Save.
        for (int i = 3; i <= 900; i += 3)
        {
            string getClickObjCash = loadData.Find(d => d.Contains(string.Format("SaveGetClickCash{0}", i)));
            MyInfo.Instance.SetClickObjCash(i, int.Parse(getClickObjCash.Split('_')[1]));
        }

        for (int i = 0; i <= 5; ++i)
        {
            string itemCnt = loadData.Find(d => d.Contains(string.Format("itemCount{0}", i)));
            int cnt = int.Parse(itemCnt.Split('_')[1]);
            MyInfo.Instance.SaveItemCnt(i, cnt);
        }

        if (loadingSuccessCallback != null)
            loadingSuccessCallback();

        SceneManager.LoadScene("Intro");
    }

    public bool isLoadable;

    public void OnLoadAbleCheck(int count)
    {
        isLoadable = count > 0;
    }

    public void OnLoadFailed()
    {
        if (loadingFailedCallback != null)
            loadingFailedCallback();
    }

    /// <summary>
    /// The output begins like stage_12 cash_500 SaveUnLock1_0, followed by 300 SaveGetClickCash
    /// tokens and itemCount0 to itemCount5. Any key added here must also be parsed in
    /// OnLoadComplete, with shorter keys written before longer keys that contain them.
    /// </summary>
    public void Save()
    {
        StringBuilder saveString = new StringBuilder();

        saveString.Append(string.Format("stage_{0}", MyInfo.Instance.SaveStage));
        saveString.Append(string.Format(" cash_{0}", MyInfo.Instance.SaveJewel));

        for (int i = 0; i < 12; ++i)
        {
            int nUnlockId = i + 1;
            saveString.Append(string.Format(" SaveUnLock{0}_{1}", nUnlockId, MyInfo.Instance.GetSaveUnLock(nUnlockId)));
        }

        for (int i = 3; i <= 900; i += 3)
        {
            saveString.Append(string.Format(" SaveGetClickCash{0}_{1}", i, MyInfo.Instance.GetClickObjCash(i)));
        }

        for (int i = 0; i <= 5; ++i)
        {
            saveString.Append(string.Format(" itemCount{0}_{1}", i, MyInfo.Instance.GetItemCount(i)));
        }

        gcMgr.SaveToCloud(saveString.ToString());
    }
}
