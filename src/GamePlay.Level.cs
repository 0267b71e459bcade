using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GamePlay's start, limit and revive, gem shop, tutorial 7, bonus turn and item 1.
/// </summary>
public partial class GamePlay
{
    // Gems for one revive.
    public const int ITEM_BUY_PRICE = 100;

    public int currentLevel;
    // The top grade score, which fills the grade progress bar.
    public int m_nMaxGrade;
    public MissionManager missionManager = new MissionManager();
    public int m_nFailCnt;
    public bool isOption;
    public bool isnotOption;

    public int m_nMoveLeft;
    public float m_fTimeLeft;
    // Set when the moves or the time run out, so the revive offer opens once until a revive.
    public bool m_IsOutOfLimit;

    public GameObject m_Screen;
    public GameObject m_RevivalPopup;
    public GameObject m_FailPopup;
    public GameObject m_ClearPopup;
    public GameObject m_BuyFailPopup;
    public GameObject m_BuyResultPopup;
    public GameObject m_ScreenBlock;
    public GameObject m_Tuto7;

    // Boss squares; -1 while unset, as StartBoss fills a slot only while it reads -1.
    public int m_nStartBoss1Row = -1, m_nStartBoss1Col = -1;
    public int m_nStartBoss2Row = -1, m_nStartBoss2Col = -1;
    public int m_nStartBoss3Row = -1, m_nStartBoss3Col = -1;
    public int m_nBigBoss1Row = -1, m_nBigBoss1Col = -1;
    public int m_nBigBoss2Row = -1, m_nBigBoss2Col = -1;
    public int m_nBigBoss3Row = -1, m_nBigBoss3Col = -1;
    public int m_nBigBoss4Row = -1, m_nBigBoss4Col = -1;

    public GameObject m_BossHpProgress, m_Boss2HpProgress, m_Boss3HpProgress, m_BigBossHpProgress;
    public bool onBoss1Stun, onBoss2Stun, onBoss3Stun;
    public int onBoss1DamageCnt, onBoss2DamageCnt, onBoss3DamageCnt;
    public bool m_IsBossHahaSound1, m_IsBossHahaSound2, m_IsBossHahaSound3, m_IsBigBossHahaSound;

    // Life left and the stage's full life, from BossData and BigBossData.
    public int m_nBoss1Life, m_nBoss2Life, m_nBoss3Life, m_nBigBoss1Life;
    public int m_nBoss1DataLife, m_nBoss2DataLife, m_nBoss3DataLife, m_nBigBoss1DataLife;
    public int m_nBoss1AttackTurn, m_nBoss2AttackTurn, m_nBoss3AttackTurn;
    public int m_nCheckBoss1AttackTurn, m_nCheckBoss2AttackTurn, m_nCheckBoss3AttackTurn;
    public int m_nCheckBigBoss1Attac1Turn, m_nCheckBigBoss1Attac2Turn, m_nCheckBigBoss1Attac3Turn;
    // The damage or heal number still to show.
    public int m_nBossDamage;
    // Cleared when the big boss first falls to 60% and to 20% of its life.
    public bool ishalfbigbosslife = true, isquabigbosslife = true;

    public int m_nBonusTurnMaxCnt, m_nBonusTurnCnt, m_nBonusTurnSkill;

    public int m_nItem1Row = -1, m_nItem1Col = -1;
    public GameObject m_Item1Effect;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Loads Resources/Levels/&lt;stage&gt;.txt, plain text:
    /// line 1 the mode (moves or time), line 2 the moves or seconds, line 3 the Score mission's amount,
    /// line 4 the three grade scores split by spaces, then Map.maxRow lines of Map.maxCol square codes
    /// (see Map). Boss lives, attack turns and the bonus turn count come from the stage's row of the data.
    /// </summary>
    void Start()
    {
        currentLevel = MyInfo.Instance.m_nStage;
        TextAsset level = Resources.Load<TextAsset>("Levels/" + currentLevel);
        string[] lines = level.text.Replace("\r", "").Split('\n');

        LevelData.mode = (Mode)Enum.Parse(typeof(Mode), lines[0].Trim());
        if (LevelData.mode == Mode.moves)
        {
            m_nMoveLeft = int.Parse(lines[1]);
        }
        else
        {
            m_fTimeLeft = int.Parse(lines[1]);
        }
        missionManager.missions.Add(new Mission { type = MissionType.Score, amount = int.Parse(lines[2]) });
        string[] grades = lines[3].Split(' ');
        m_nMaxGrade = int.Parse(grades[2]);
        new Map(lines, 4, currentLevel);

        BossData bossData = Resources.Load<BossData>("Data/BossData");
        if (currentLevel < bossData.data.Count)
        {
            BossData.Attribute boss = bossData.data[currentLevel];
            m_nBoss1Life = m_nBoss1DataLife = boss.Boss1Life;
            m_nBoss2Life = m_nBoss2DataLife = boss.Boss2Life;
            m_nBoss3Life = m_nBoss3DataLife = boss.Boss3Life;
            m_nBoss1AttackTurn = boss.Boss1AttactTurn;
            m_nBoss2AttackTurn = boss.Boss2AttactTurn;
            m_nBoss3AttackTurn = boss.Boss3AttactTurn;
        }
        BigBossData bigBossData = Resources.Load<BigBossData>("Data/BigBossData");
        if (currentLevel < bigBossData.data.Count)
        {
            m_nBigBoss1Life = m_nBigBoss1DataLife = bigBossData.data[currentLevel].bigBossLife;
        }
        BonusTurnData bonusTurnData = Resources.Load<BonusTurnData>("Data/BonusTurnData");
        if (currentLevel < bonusTurnData.data.Count)
        {
            m_nBonusTurnMaxCnt = bonusTurnData.data[currentLevel].NMaxCnt;
        }

        StartBoss();
        UpdateCash();
        UpdateGradeProgress(0);
        MyInfo.Instance.UpdateSound();
    }

    void Update()
    {
        if (LevelData.mode == Mode.time && m_fTimeLeft > 0)
        {
            m_fTimeLeft = Mathf.Max(0f, m_fTimeLeft - Time.deltaTime);
        }

        if (!m_IsOutOfLimit && (LevelData.mode == Mode.moves ? m_nMoveLeft : m_fTimeLeft) <= 0)
        {
            m_IsOutOfLimit = true;
            AddRevivalPopup();
        }
    }

    /// <summary>
    /// After a paid revive: closes the offer and gives the moves or seconds it offered (OutOfMoveTime).
    /// </summary>
    public void ReStartLevel(string strParam)
    {
        Destroy(m_RevivalPopup);
        if (LevelData.mode == Mode.moves)
        {
            m_nMoveLeft += 10;
        }
        else
        {
            m_fTimeLeft += 20;
        }
        m_IsOutOfLimit = false;
    }

    void OnFailReStart()
    {
        MyInfo.Instance.ShowLoadingCut();
        MyInfo.Instance.m_IsOkNext = false;
        isOption = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene("Main");
    }

    IEnumerator ShowClearAds()
    {
        if (AdmobManager.Instance.IsReadyShowAds())
        {
            GameObject.Find("Popup").transform.Find("PreShowAdsBg").gameObject.SetActive(true);
            // One frame for the background to show before the ad covers the screen.
            yield return null;
            AdmobManager.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// Opens the gem shop; its buttons "Gem-0" to "Gem-3" buy products 0 to 3.
    /// </summary>
    public void OnRubs()
    {
        m_Screen = OpenGemShop(this);
    }

    /// <summary>
    /// Opens the gem shop under the scene's Popup, in the game and on the map: "Gem-0" to "Gem-3" send
    /// OnBuyGem to the owner, "Button (CloseShop)" calls its CloseScreen.
    /// </summary>
    public static GameObject OpenGemShop(MonoBehaviour owner)
    {
        GameObject shop = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Gem Shop"));
        shop.SetParent(GameObject.Find("Popup"));
        for (int i = 0; i < 4; i++)
        {
            UIButtonMessage message = shop.transform.Find("Gem-" + i).gameObject.AddComponent<UIButtonMessage>();
            message.target = owner.gameObject;
            message.functionName = "OnBuyGem";
        }
        shop.transform.Find("Button (CloseShop)").gameObject.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(owner, "CloseScreen"));
        MyInfo.Instance.UpdateSound();
        return shop;
    }

    void OnBuyGem(GameObject button)
    {
        IAPManager.instance.Purchase(int.Parse(button.name.Split('-')[1]));
    }

    public void UpdateCash()
    {
        GameObject goRubs = GameObject.Find("Label (Rubs)");
        if (null != goRubs)
        {
            goRubs.GetComponent<UILabel>().text = MyInfo.Instance.SaveJewel.ToString();
        }
    }

    public void ShowItemBuyResultPopup()
    {
        if (null != m_BuyResultPopup)
        {
            return;
        }
        m_BuyResultPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Purchase Success"));
        m_BuyResultPopup.SetParent(GameObject.Find("Popup"));
        AddClick(m_BuyResultPopup.transform.Find("Button (PurchaseOK)").gameObject, "OnCloseBuyResult");
        MyInfo.Instance.UpdateSound();
    }

    void OnCloseBuyResult()
    {
        Destroy(m_BuyResultPopup);
    }

    /// <summary>
    /// Shows tutorial 7's step (Prefabs/Tutorial/Tuto7-&lt;step&gt;) in place of the last one; 0 closes it.
    /// </summary>
    public void ShowTuto7(int step)
    {
        // The step on screen stays when asked again (OnTuto73End run twice), so OnTuto73End's global
        // Find reaches the same circle and its handler is neither lost nor doubled.
        if (null != m_Tuto7 && m_Tuto7.name == "Tuto7-" + step)
        {
            return;
        }
        if (null != m_Tuto7)
        {
            Destroy(m_Tuto7);
            m_Tuto7 = null;
        }
        if (step == 0)
        {
            return;
        }
        m_Tuto7 = (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Tuto7-" + step));
        m_Tuto7.SetParent(GameObject.Find("Popup"));
        m_Tuto7.name = "Tuto7-" + step;
        if (step == 3)
        {
            AddClick(m_Tuto7.transform.Find("Fx-Circle-3").gameObject, "OnTuto73End");
        }
    }

    void AddClick(GameObject go, string method)
    {
        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<UIEventTrigger>();
        }
        trigger.onClick.Add(new EventDelegate(this, method));
    }

    /// <summary>
    /// Counts every mission event; at the stage's BonusTurnData count a bonus-turn skill is drawn
    /// and counting starts again. A stage without a count never draws one.
    /// </summary>
    public void CheckUpdateBonusTurn(int type)
    {
        m_nBonusTurnCnt++;
        if (m_nBonusTurnCnt == m_nBonusTurnMaxCnt)
        {
            m_nBonusTurnSkill = MyInfo.Instance.GetBonusTurnSkill();
            m_nBonusTurnCnt = 0;
        }
    }

    /// <summary>
    /// Uses item 1 on a square: its effect (Item1Play) plays there and its animation events break the block.
    /// </summary>
    public void UseItem1(int row, int col)
    {
        m_nItem1Row = row;
        m_nItem1Col = col;
        m_Item1Effect = (GameObject)Instantiate(Resources.Load("Prefabs/Items/Item1"));
        m_Item1Effect.SetParent(Map.Instance.board);
        m_Item1Effect.transform.localPosition = Map.Instance.GetPosition(row, col);
    }

    public void BreakBlock()
    {
        Square square = Map.Instance.GetSquare(m_nItem1Row, m_nItem1Col);
        if (square == null)
        {
            return;
        }
        foreach (GameObject go in square.blockObjects)
        {
            Destroy(go);
        }
        square.blockObjects.Clear();
        square.type = SquareType.block;
    }

    public void EndItem1()
    {
        Destroy(m_Item1Effect);
    }
}
