/*
 * Keeps game-wide state in one persistent component. Plain fields hold per-session values such as
 * mission counters, board row and column limits and stage numbers. Most accessors are thin
 * wrappers that read and write PlayerPrefs keys for saved progress, currency, item counts,
 * per-stage results, tutorial flags and sound and language settings. Instance finds or creates the
 * single component, and Awake keeps it alive across scene loads. Mission events pass through
 * CheckMission, which notifies GamePlay before bumping a counter that GetCheckMission reads with
 * the same code mapping, while a loaded save string is written into the same keys before the Intro
 * scene is reloaded.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MyInfo : MonoBehaviour
{

	public string strVersion = "1.1.1(53)";
	/// <summary>
	/// Set lazily by Instance and reset to null in OnApplicationQuit.
	/// </summary>
	private static MyInfo m_Instance = null;

    public bool start;

	#region UNIT
	public const string GUID_KEY = "YOUR_GUID_KEY";
	#endregion

	#region PUBLIC_VAR
	public enum Language
	{
		Kor,
		Eng,
		CH,
		JP
	}

	public enum Platform
	{
		Android,
		iOS
	}

	public const string NICK_NAME_KEY3 = "NICKNANE3";
	public int m_nTutoCnt;

	public int m_nMissionBlockCnt_box;
	public int m_nMissionBlockCnt_plate;

	public int m_nMissionScore;

	public int m_nCheckClearGrade;

	public int m_nArea;

	public bool m_IsNext;

	public bool m_IsOkNext;

	public bool m_IsAlready;

	public bool m_IsAreaFirstClear;

	public bool m_IsStart;

	/// <summary>
	/// One counter per mission code. The 35 slots match the 35 codes handled by GetCheckMission and
	/// CheckMission, so adding a code means growing this array and both chains together.
	/// </summary>
	public int[] m_nMissionCnt = new int[35];

	/// <summary>
	/// Per-column limits set through SetMaxRow and SetMaxRow2. Columns 0 to 7 are valid, and any
	/// other index throws IndexOutOfRangeException.
	/// </summary>
	public int[] m_nRow = new int[8];
	public int[] m_nRow2 = new int[8];

	/// <summary>
	/// Per-row limits for SetMaxCol and GetMaxCol, indexed 0 to 8.
	/// </summary>
	public int[] m_nCol = new int[9];
	public int[] m_ItemCount = new int[6];
	public int m_nStage = 10;
	public int m_myinfoRealStage;
	public int m_nRealNowstage = -1;

	public Font myfont;

	/// <summary>
	/// Computed once in Awake from m_nArea, so a later change to m_nArea does not update it unless
	/// it is rebuilt.
	/// </summary>
	public string mapscene = string.Empty;

	public int nMaxStage = 900;
	public int feasystage = 1;
	public int measystage = 2;
	public int leasystage = 3;

	public Stack<GameObject> popupstack = new Stack<GameObject>();

	#endregion

	#region PROPERTY

	public int nJewel;

	public bool bPaused;

	/// <summary>
	/// Returns the cached component if there is one, otherwise the first MyInfo found in loaded
	/// scenes, otherwise a fresh one on a new GameObject named MyInfo. A freshly created
	/// component's fields start at their declared defaults.
	/// </summary>
	public static MyInfo Instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = FindObjectOfType(typeof(MyInfo)) as MyInfo;
				if (m_Instance == null)
				{
					m_Instance = new GameObject("MyInfo").AddComponent<MyInfo>();
				}
			}
			return m_Instance;
		}
	}
	#endregion PROPERTY

	#region UNITY_FUNCTION
	/// <summary>
	/// Runs when the component is created, including when Instance adds it. The map scene name is
	/// area plus one, so m_nArea 0 gives "Map1". DontDestroyOnLoad keeps the object, and so its
	/// session fields, through scene changes.
	/// </summary>
	void Awake()
	{
		myfont = Resources.Load("Font/NotoSansCJKkr-Bold") as Font;
		mapscene = string.Format("Map{0}", m_nArea + 1);
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Clearing the cache on quit means any Instance access after this point searches for or
	/// creates a component again.
	/// </summary>
	private void OnApplicationQuit()
	{
		m_Instance = null;
	}
	#endregion UNITY_FUNCTION


	#region PUBLIC_FUNCTION
	/// <summary>
	/// Applies the saved sound settings to every AudioSource that Resources.FindObjectsOfTypeAll
	/// returns, which includes inactive ones. A stored value of 1 means muted: sources named
	/// exactly "BGM" follow IsBGSound, and all others follow IsEffSound.
	/// </summary>
	public void UpdateSound()
	{
		AudioSource[] list;

		list = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].name.CompareTo("BGM") == 0)
			{
				list[i].mute = IsBGSound == 1;
			}
		}

		AudioSource[] list2 = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
		for (int i = 0; i < list2.Length; i++)
		{
			if (list2[i].name.CompareTo("BGM") != 0)
			{
				list2[i].mute = IsEffSound == 1;
			}
		}
		// NGUI's global volume follows the effect setting too: IsEffSound 1 gives 0, and any other
		// value gives 1.
		NGUITools.soundVolume = ((IsEffSound == 1) ? 0f : 1f);
	}

	public void InitUpdateJewel()
	{
		SaveJewel = 0;
	}

	public void UpdateJewel( int _nJewel )
	{
		SaveJewel += _nJewel;
	}

	/// <summary>
	/// Read-modify-write on the saved count with no clamping; for example, 3 plus 2 saves 5.
	/// </summary>
	public void UpdateAddItemCount(int _nType, int _nCount)
	{
		int nItemCount = GetItemCount( _nType );
		SaveItemCnt( _nType, nItemCount + _nCount);
	}

	/// <summary>
	/// Clamps at zero: a stored 2 minus 5 saves 0 rather than -3.
	/// </summary>
	public void UpdateSubItemCount( int _nType, int _nCount )
	{
		int nItemCount = GetItemCount( _nType );
		SaveItemCnt(_nType, Mathf.Max(0, nItemCount - _nCount));
	}

	/// <summary>
	/// Item counts live under the key "ItemCnt" plus the type number, for example "ItemCnt3". A key
	/// that was never written reads as 0.
	/// </summary>
	public int GetItemCount(int nType)
	{
		string strKey = string.Format("ItemCnt{0}", nType);
		return PlayerPrefs.GetInt(strKey);
	}

	public void SaveItemCnt(int nType, int nCnt )
	{
		string strKey = string.Format("ItemCnt{0}", nType);
		PlayerPrefs.SetInt(strKey, nCnt );
	}

	/// <summary>
	/// Stored as an int where 1 means background music is muted. The setter does not touch any
	/// audio, so UpdateSound must be called for a change to reach playing sources.
	/// </summary>
	public int IsBGSound
	{
		get { return PlayerPrefs.GetInt("BGSound");}
		set {PlayerPrefs.SetInt("BGSound", value);}
	}

	public int IsEffSound
	{
		get { return PlayerPrefs.GetInt("EffSound");}
		set {PlayerPrefs.SetInt("EffSound", value);}
	}

	public int GetTargetAdsCheckCount()
	{
		return PlayerPrefs.GetInt("TargetAdsCheckCount", 0);
	}

	public void SetTargetAdsCheckCount(int count)
	{
		PlayerPrefs.SetInt("TargetAdsCheckCount", count);
	}

	/// <summary>
	/// Per-stage 0/1 flag. The setter only ever writes 1, and no method here clears it.
	/// </summary>
	public int GetFirstFlowerClear(int nStage)
	{
		return PlayerPrefs.GetInt(string.Format("FirstStageClear{0}", nStage), 0);
	}

	public void SetFirstFlowerClear(int nStage)
	{
		PlayerPrefs.SetInt(string.Format("FirstStageClear{0}", nStage), 1);
	}

	public int GetFirstAdsCheck(int nStage)
	{
		return PlayerPrefs.GetInt(string.Format("FirstAdsCheckNum{0}", nStage), 0);
	}

	public void SetFirstAdsCheck(int nStage)
	{
		PlayerPrefs.SetInt(string.Format("FirstAdsCheckNum{0}", nStage), 1);
	}

	/// <summary>
	/// Held in memory only, unlike the neighbouring PlayerPrefs-backed values, so it is lost when
	/// the application exits.
	/// </summary>
	public int curGameRevivalCount { get; set; }

	public int SaveJewel
	{
		get { return PlayerPrefs.GetInt("SaveJewel");}
		set {PlayerPrefs.SetInt("SaveJewel", value);}
	}

	public void InitMissionCnt()
	{
		for( int i = 0; i < m_nMissionCnt.Length; i++ )
		{
			m_nMissionCnt[i] = 0;
		}
	}

	/// <summary>
	/// Restores saved progress from one space-separated string whose fields take the form
	/// tag_value, for example "stage_12 cash_300 itemCount0_4 ... itemCount5_1". Each field is
	/// found by substring, so the first token containing the tag wins. A missing field makes Find
	/// return null and the following Split throw, and a non-numeric value makes int.Parse throw;
	/// any values written before the throw stay saved.
	/// </summary>
	public void OnICloudDataLoadComplete( string loadData )
	{
		Debug.Log("LOAD COMPLETE DATA = " + loadData);
		// 스테이지
		string[] strSplit = loadData.Split(' ');
		List<string> strDataSplit = new List<string>();
		// Copied into a List so that Find can search it with a predicate.
		for( int i = 0; i < strSplit.Length; i++ )
		{
			strDataSplit.Add( strSplit[i] );
		}
		string strStage = strDataSplit.Find( delegate(string str) { return str.Contains("stage"); } );

		// Takes the part after the first underscore, so "stage_12" saves 12.
		SaveStage =  int.Parse( strStage.Split('_')[1] );

		// 젬
		string strCash = strDataSplit.Find( delegate(string str) { return str.Contains("cash"); } );

		SaveJewel = int.Parse( strCash.Split('_')[1] );

		// 아이템 개수
		for( int i = 0; i <= 5; i++)
		{
			// The predicate runs inside Find before i advances, so each pass looks for its own
			// itemCount index.
			string strItemCnt = strDataSplit.Find( delegate(string str) { return str.Contains(string.Format("itemCount{0}", i)); } );
			int	nItemCnt = int.Parse( strItemCnt.Split('_')[1] );
			SaveItemCnt( i, nItemCnt );
		}

		// Reloading Intro makes the game start again from the restored values.
		SceneManager.LoadScene("Intro");
	}

	/// <summary>
	/// Maps a mission code to its counter slot. Codes 1 to 6 use slots 0 to 5, and the two-digit
	/// codes 11 to 63 use slots 6 to 23, grouped by last digit. Codes 100, 200, 300, 301, 210, 400,
	/// 401 and 402 use slots 24 to 31, code 7 uses 32, and 500 and 501 use 33 and 34. For example,
	/// code 21 reads slot 7.
	/// </summary>
	public int GetCheckMission( int nType )
	{
		if( nType == 1 )
		{
			return m_nMissionCnt[0];
		}
		else if( nType == 2 )
		{
			return m_nMissionCnt[1];
		}
		else if( nType == 3 )
		{
			return m_nMissionCnt[2];
		}
		else if( nType == 4 )
		{
			return m_nMissionCnt[3];
		}
		else if( nType == 5 )
		{
			return m_nMissionCnt[4];
		}
        else if (nType == 6)
        {
            return m_nMissionCnt[5];
        }
        else if (nType == 11)
        {
            return m_nMissionCnt[6];
        }
        else if (nType == 21)
        {
            return m_nMissionCnt[7];
        }
        else if (nType == 31)
        {
            return m_nMissionCnt[8];
        }
        else if (nType == 41)
        {
            return m_nMissionCnt[9];
        }
        else if (nType == 51)
        {
            return m_nMissionCnt[10];
        }
        else if (nType == 61)
        {
            return m_nMissionCnt[11];
        }
        else if (nType == 12)
        {
            return m_nMissionCnt[12];
        }
        else if (nType == 22)
        {
            return m_nMissionCnt[13];
        }
        else if (nType == 32)
        {
            return m_nMissionCnt[14];
        }
        else if (nType == 42)
        {
            return m_nMissionCnt[15];
        }
        else if (nType == 52)
        {
            return m_nMissionCnt[16];
        }
        else if (nType == 62)
        {
            return m_nMissionCnt[17];
        }
        else if (nType == 13)
        {
            return m_nMissionCnt[18];
        }
        else if (nType == 23)
        {
            return m_nMissionCnt[19];
        }
        else if (nType == 33)
        {
            return m_nMissionCnt[20];
        }
        else if (nType == 43)
        {
            return m_nMissionCnt[21];
        }
        else if (nType == 53)
        {
            return m_nMissionCnt[22];
        }
        else if (nType == 63)
        {
            return m_nMissionCnt[23];
        }
        else if (nType == 100)
        {
            return m_nMissionCnt[24];
        }
        else if (nType == 200)
        {
            return m_nMissionCnt[25];
        }
        else if (nType == 300)
        {
            return m_nMissionCnt[26];
        }
        else if (nType == 301)
        {
            return m_nMissionCnt[27];
        }
        else if (nType == 210)
        {
            return m_nMissionCnt[28];
        }
        else if (nType == 400)
        {
            return m_nMissionCnt[29];
        }
        else if (nType == 401)
        {
            return m_nMissionCnt[30];
        }
        else if (nType == 402)
        {
            return m_nMissionCnt[31];
        }
        else if (nType == 7)
        {
            return m_nMissionCnt[32];
        }
        else if (nType == 500)
        {
            return m_nMissionCnt[33];
        }
        else if (nType == 501)
        {
            return m_nMissionCnt[34];
        }

		// Codes outside the table read as zero rather than failing.
		return 0;
	}

	/// <summary>
	/// Uses the same code-to-slot table as GetCheckMission. The two tables must stay identical so
	/// that reads see the counts written here.
	/// </summary>
	public void CheckMission( int nType )
	{
        // Runs for every code, including codes that match no slot, and runs before the counter is
        // incremented.
        GamePlay.Instance.CheckUpdateBonusTurn(nType);

		if( nType == 1 )
		{
            m_nMissionCnt[0]++;
		}
		else if( nType == 2 )
		{
            m_nMissionCnt[1]++;
		}
		else if( nType == 3 )
		{
            m_nMissionCnt[2]++;
		}
		else if( nType == 4 )
		{
            m_nMissionCnt[3]++;
		}
		else if( nType == 5 )
		{
            m_nMissionCnt[4]++;
		}
        else if (nType == 6)
        {
            m_nMissionCnt[5]++;
        }
        else if (nType == 11)
        {
            m_nMissionCnt[6]++;
        }
        else if (nType == 21)
        {
            m_nMissionCnt[7]++;
        }
        else if (nType == 31)
        {
            m_nMissionCnt[8]++;
        }
        else if (nType == 41)
        {
            m_nMissionCnt[9]++;
        }
        else if (nType == 51)
        {
            m_nMissionCnt[10]++;
        }
        else if (nType == 61)
        {
            m_nMissionCnt[11]++;
        }
        else if (nType == 12)
        {
            m_nMissionCnt[12]++;
        }
        else if (nType == 22)
        {
            m_nMissionCnt[13]++;
        }
        else if (nType == 32)
        {
            m_nMissionCnt[14]++;
        }
        else if (nType == 42)
        {
            m_nMissionCnt[15]++;
        }
        else if (nType == 52)
        {
            m_nMissionCnt[16]++;
        }
        else if (nType == 62)
        {
            m_nMissionCnt[17]++;
        }
        else if (nType == 13)
        {
            m_nMissionCnt[18]++;
        }
        else if (nType == 23)
        {
            m_nMissionCnt[19]++;
        }
        else if (nType == 33)
        {
            m_nMissionCnt[20]++;
        }
        else if (nType == 43)
        {
            m_nMissionCnt[21]++;
        }
        else if (nType == 53)
        {
            m_nMissionCnt[22]++;
        }
        else if (nType == 63)
        {
            m_nMissionCnt[23]++;
        }
        else if (nType == 100)
        {
            m_nMissionCnt[24]++;
        }
        else if (nType == 200)
        {
            m_nMissionCnt[25]++;
        }
        else if (nType == 300)
        {
            m_nMissionCnt[26]++;
        }
        else if (nType == 301)
        {
            m_nMissionCnt[27]++;
        }
        else if (nType == 210)
        {
            m_nMissionCnt[28]++;
        }
        else if (nType == 400)
        {
            m_nMissionCnt[29]++;
        }
        else if (nType == 401)
        {
            m_nMissionCnt[30]++;
        }
        else if (nType == 402)
        {
            m_nMissionCnt[31]++;
        }
        else if (nType == 7)
        {
            m_nMissionCnt[32]++;
        }
        else if (nType == 500)
        {
            m_nMissionCnt[33]++;
        }
        else if (nType == 501)
        {
            m_nMissionCnt[34]++;
        }
	}

	/// <summary>
	/// Looks up an active scene object by its exact name. If none exists, GameObject.Find returns
	/// null and the GetComponent call throws. The getters below follow the same pattern for the
	/// per-language tables.
	/// </summary>
	public ItemMgr GetItemMgr()
	{
		GameObject go = GameObject.Find("ItemMgr");
		return go.GetComponent<ItemMgr>();
	}


	public ItemMgrKor GetItemMgrKor()
	{
		GameObject go = GameObject.Find("ItemMgrKor");
		return go.GetComponent<ItemMgrKor>();
	}

	public ItemMgrEng GetItemMgrEng()
	{
		GameObject go = GameObject.Find("ItemMgrEng");
		return go.GetComponent<ItemMgrEng>();
	}

	public ItemMgrJP GetItemMgrJP()
	{
		GameObject go = GameObject.Find("ItemMgrJP");
		return go.GetComponent<ItemMgrJP>();
	}

	public PetNameKor GetPetNameKor()
	{
		GameObject go = GameObject.Find("PetNameKor");
		return go.GetComponent<PetNameKor>();
	}

	public PetNameEng GetPetNameEng()
	{
		GameObject go = GameObject.Find("PetNameEng");
		return go.GetComponent<PetNameEng>();
	}

	public PetNameCH GetPetNameCH()
	{
		GameObject go = GameObject.Find("PetNameCH");
		return go.GetComponent<PetNameCH>();
	}

	public PetNameJP GetPetNameJP()
	{
		GameObject go = GameObject.Find("PetNameJP");
		return go.GetComponent<PetNameJP>();
	}

	// 획득 성과 갯수
	public int GetClearNum( int nGrade1, int nGrade2, int nGrade3, int nScore )
	{
		// Stars from score thresholds. With grades 1000, 2000 and 3000, a score of 999 gives 0,
		// 1500 gives 1, 2500 gives 2, and 3000 or more gives 3.
		int nScoreStar = 0;
		if(nScore >= nGrade1 && nScore < nGrade2)
		{
			nScoreStar = 1;
		}
		else if( nScore >= nGrade2 && nScore < nGrade3 )
		{
			nScoreStar = 2;
		}
		else if( nScore >= nGrade3 )
		{
			nScoreStar = 3;
		}

		return nScoreStar;
	}

	public void SetAccumulateScore(int score)
	{
		PlayerPrefs.SetInt("AccumulateScore", score);
	}

	public int GetAccumulateScore()
	{
		return PlayerPrefs.GetInt("AccumulateScore", 0);
	}

	/// <summary>
	/// Per-stage values are kept under a prefix plus the stage number, for example
	/// "StageFailCount7". Getters without an explicit default read a missing key as 0.
	/// </summary>
	public void SetStageFailCount(int nStage,int nCount)
	{
		string strKey = string.Format("StageFailCount{0}", nStage);
		PlayerPrefs.SetInt(strKey, nCount);
	}

	public int GetStageFailCount(int nStage)
	{
		string strKey = string.Format("StageFailCount{0}", nStage);
		return PlayerPrefs.GetInt(strKey);
	}

	public int GetStageScore( int nStage )
	{
		string strScore = string.Format("StageScore{0}", nStage );
		return PlayerPrefs.GetInt( strScore );
	}

	public void SetStageScore( int nStage, int nScore )
	{
		string strScore = string.Format("StageScore{0}", nStage );
		PlayerPrefs.SetInt(strScore, nScore );
	}

	public int GetClearCnt( int nStage )
	{
		string strClear = string.Format("ClearNum{0}", nStage );
		return PlayerPrefs.GetInt( strClear );
	}

	public void SaveClearCnt( int nStage, int nCnt )
	{
		string strClear = string.Format("ClearNum{0}", nStage );
		PlayerPrefs.SetInt(strClear, nCnt );
	}

	public int GetClickObjCash( int nStage )
	{
		string strCash = string.Format("ClickObjCash{0}", nStage );
		return PlayerPrefs.GetInt( strCash );
	}

	public void SetClickObjCash( int nStage, int nCnt )
	{
		string strCash = string.Format("ClickObjCash{0}", nStage );
		PlayerPrefs.SetInt( strCash, nCnt );
	}

	public int GetSaveClearArea(int index)
	{
		return PlayerPrefs.GetInt(string.Format("SaveClearArea{0}", index), 0);
	}

	public void SetSaveClearArea(int index, int value)
	{
		PlayerPrefs.SetInt(string.Format("SaveClearArea{0}", index), value);
	}

	/// <summary>
	/// One global stage value. IsLockStage reads it, and the save-string restore writes it.
	/// </summary>
	public int SaveStage
	{
		get { return PlayerPrefs.GetInt("SaveStage");}
		set {
            PlayerPrefs.SetInt("SaveStage", value);
        }
	}

    /// <summary>
    /// Session-only, like curGameRevivalCount.
    /// </summary>
    public int m_nCurStageId { get; set; }


	public int SaveIntroTuto
	{
		get { return PlayerPrefs.GetInt("SaveIntroTuto");}
		set {PlayerPrefs.SetInt("SaveIntroTuto", value);}
	}

	public void SetSaveUnLock(int stage, int value)
	{
		PlayerPrefs.SetInt(string.Format("SaveUnLock{0}", stage), value);
	}

	public int GetSaveUnLock(int stage)
	{
		return PlayerPrefs.GetInt(string.Format("SaveUnLock{0}", stage));
	}



	/// <summary>
	/// Tutorial progress flags, one PlayerPrefs key each.
	/// </summary>
	public int SaveStageTuto1
	{
		get { return PlayerPrefs.GetInt("SaveStageTuto1");}
		set {PlayerPrefs.SetInt("SaveStageTuto1", value);}
	}

	public int SaveTuto1
	{
		get { return PlayerPrefs.GetInt("SaveTuto1");}
		set {PlayerPrefs.SetInt("SaveTuto1", value);}
	}

	public int SaveTuto2
	{
		get { return PlayerPrefs.GetInt("SaveTuto2");}
		set {PlayerPrefs.SetInt("SaveTuto2", value);}
	}

	public int SaveTuto3
	{
		get { return PlayerPrefs.GetInt("SaveTuto3");}
		set {PlayerPrefs.SetInt("SaveTuto3", value);}
	}

	public int SaveTuto4
	{
		get { return PlayerPrefs.GetInt("SaveTuto4");}
		set {PlayerPrefs.SetInt("SaveTuto4", value);}
	}

	public int SaveTuto5
	{
		get { return PlayerPrefs.GetInt("SaveTuto5");}
		set {PlayerPrefs.SetInt("SaveTuto5", value);}
	}

	public int SaveTuto6
	{
		get { return PlayerPrefs.GetInt("SaveTuto6");}
		set {PlayerPrefs.SetInt("SaveTuto6", value);}
	}

	/// <summary>
	/// Holds a Language value as its int: Kor 0, Eng 1, CH 2, JP 3. A missing key reads as 0, so
	/// Kor is the default.
	/// </summary>
	public int SaveLanguage
	{
		get { return PlayerPrefs.GetInt("SaveLanguage"); }
		set { PlayerPrefs.SetInt("SaveLanguage", value); }
	}

	public int IsOnPrivacy
	{
		get { return PlayerPrefs.GetInt("IsOnPrivacy");}
		set {PlayerPrefs.SetInt("IsOnPrivacy", value);}
	}

	/// <summary>
	/// Draws an integer from 0 to 99 and maps it to a skill by bands: 0-29 gives 1 (30%), 30-54
	/// gives 2 (25%), 55-59 gives 3 (5%), 60-74 gives 4 (15%), 75-89 gives 5 (15%), and 90-99 gives
	/// 6 (10%). A roll of 57 gives 3.
	/// </summary>
	public int GetBonusTurnSkill()
	{
		int _Skill = 1;
		// The integer overload of Random.Range excludes its maximum, so 100 is never drawn and
		// every roll lands in a band.
		int _nIndex = UnityEngine.Random.Range (0, 100);
		if (_nIndex < 30)
			_Skill = 1;
		else if (30 <= _nIndex && _nIndex < 55)
			_Skill = 2;
		else if (55 <= _nIndex && _nIndex < 60)
			_Skill = 3;
		else if (60 <= _nIndex && _nIndex < 75)
			_Skill = 4;
		else if (75 <= _nIndex && _nIndex < 90)
			_Skill = 5;
		else if (90 <= _nIndex && _nIndex < 100)
			_Skill = 6;

		return _Skill; 
	}

	/// <summary>
	/// Same draw restricted to skills 4 to 6, with weights of 40%, 40% and 20%; a roll of 85 gives
	/// 6.
	/// </summary>
	public int GetBonusTurnSkill2()
	{
		int _Skill = 4;
		int _nIndex = UnityEngine.Random.Range (0, 100);
		if (0 <= _nIndex && _nIndex < 40)
			_Skill = 4;
		else if (40 <= _nIndex && _nIndex < 80)
			_Skill = 5;
		else if (80 <= _nIndex && _nIndex < 100)
			_Skill = 6;

		return _Skill; 
	}

	/// <summary>
	/// Any stored language other than Kor, Eng or CH falls through to the JP table. nSel indexes
	/// the chosen table's m_strPetName directly, so it must be within that table's bounds.
	/// </summary>
	public string GetPetName( int nSel )
	{
		string strPetName = string.Empty;
		if(SaveLanguage == (int)MyInfo.Language.Kor)
		{
			strPetName = GetPetNameKor().m_strPetName[nSel];
		}
		else if (SaveLanguage == (int)MyInfo.Language.Eng)
		{
			strPetName = GetPetNameEng().m_strPetName[nSel]; 
		}
		else if (SaveLanguage == (int)MyInfo.Language.CH)
		{
			strPetName = GetPetNameCH().m_strPetName[nSel];
		}
		else
		{
			strPetName = GetPetNameJP().m_strPetName[nSel];
		}

		return strPetName;
	}

	/// <summary>
	/// SetMaxRow and GetMaxRow are indexed by column, while SetMaxCol and GetMaxCol are indexed by
	/// row. The argument order is always index first, value second.
	/// </summary>
	public void SetMaxRow( int nCol, int nRow )
	{
		m_nRow[nCol] = nRow;
	}

	public int GetMaxRow( int nCol )
	{
		return m_nRow[nCol];
	}

	public void SetMaxCol( int nRow, int nCol )
	{
		m_nCol[nRow]= nCol;
	}

	public void SetMaxRow2( int nCol, int nRow )
	{
		m_nRow2[nCol] = nRow;
	}

	public int GetMaxRow2( int nCol )
	{
		return m_nRow2[nCol];
	}

	public int GetMaxCol( int nRow )
	{
		return m_nCol[nRow];
	}

	/// <summary>
	/// Caps the reported value at 2,000,000,000 before it goes to the leaderboard report.
	/// </summary>
	public void DoPostScore( int nScore )
	{
		if (nScore > 2000000000)
		{
			nScore = 2000000000;
		}
		GamecenterMgr.Instance.ReportScore("YOUR_SCORE_LEADERBOARD_ID", nScore);
	}

	public void DoPostHighStage( int nStageId )
	{
		GamecenterMgr.Instance.ReportScore ("YOUR_STAGE_LEADERBOARD_ID", nStageId);
	}

	/// <summary>
	/// Holds the one live loading overlay; null means none is shown.
	/// </summary>
	GameObject m_LoadingCut = null;

	/// <summary>
	/// Does nothing while an overlay exists, so repeated calls never stack copies.
	/// </summary>
	public void ShowLoadingCut()
	{
		if( m_LoadingCut != null )
		{
			return;
		}
		m_LoadingCut = Instantiate(Resources.Load("Prefabs/Popup/LoadingCut")) as GameObject;
		m_LoadingCut.transform.localPosition = new Vector3(0,0,0);
		m_LoadingCut.transform.localScale = new Vector3(0.002f,0.002f,1);

		// Reapplies the sound settings after the overlay is created, so any audio sources it
		// brings in follow the current mute flags.
		UpdateSound();
	}

	/// <summary>
	/// Clearing the reference lets the next ShowLoadingCut create a new overlay.
	/// </summary>
	public void CloseLoadingCut()
	{
		Destroy(m_LoadingCut);
		m_LoadingCut = null;
	}

	/// <summary>
	/// Maps the saved stage to a group: 1001-1004 give 1, 1005-1008 give 2, 1009-1012 give 3, and
	/// anything else gives 0. For example, SaveStage 1006 returns 2. Each comparison rereads
	/// SaveStage from PlayerPrefs.
	/// </summary>
	public int IsLockStage()
	{
		if(SaveStage == 1001 || SaveStage == 1002 || SaveStage == 1003 || SaveStage == 1004)
		{
			return 1;
		}
		else if(SaveStage == 1005 || SaveStage == 1006 || SaveStage == 1007 || SaveStage == 1008)
		{
			return 2;
		}
		else if(SaveStage == 1009 || SaveStage == 1010 || SaveStage == 1011 || SaveStage == 1012)
		{
			return 3;
		}
		else
		{
			return 0;
		}
	}
	#endregion PUBLIC_FUNCTION
}
