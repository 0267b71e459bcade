/*
 * Runs boss encounters and the end-of-level popups for a grid level. StartBoss scans the Map grid
 * in row-major order and stores up to three boss and four big-boss positions in slot fields. Each
 * life update turns the boss's remaining life into a fraction and picks one of three bands: 0.2 or
 * less, 0.6 or less, or above. For that band it starts a delayed coroutine that restores the idle
 * animation, shows a floating damage or heal number, and tints the HP bar. The revival,
 * purchase-fail and fail popups are built once from Resources prefabs, and their buttons are wired
 * to handlers in this class through UIEventTrigger and EventDelegate by method name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine.Purchasing;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Moves tutorial 7 to step 4 and makes a click on the scene object "Fx-Circle-4" continue to
    /// OnTuto74End. If that object is absent, only the step change happens.
    /// </summary>
    private void OnTuto73End()
    {
        ShowTuto7(4);

        GameObject goFxCircle4 = GameObject.Find("Fx-Circle-4");
        if (null != goFxCircle4)
        {
            // Reuses the trigger already on the object and adds one only when none exists, so the
            // object ends up with a single UIEventTrigger.
            UIEventTrigger trigger = null;
            if (goFxCircle4.GetComponent<UIEventTrigger>() == null)
            {
                trigger = goFxCircle4.AddComponent<UIEventTrigger>();
            }
            else
            {
                trigger = goFxCircle4.GetComponent<UIEventTrigger>();
            }

            // Before adding the handler, the list is checked against a newly built delegate with
            // the same target and method name.
            if (!trigger.onClick.Exists(value => value == new EventDelegate(this, "OnTuto74End")))
            {
                trigger.onClick.Add(new EventDelegate(this, "OnTuto74End"));
            }
        }
    }

    /// <summary>
    /// Click handler registered by OnTuto73End; it passes 0 to ShowTuto7.
    /// </summary>
    private void OnTuto74End()
    {
        ShowTuto7(0);
    }

    /// <summary>
    /// Looks up "Progress Bar" by name on every call, so that object, with a UISlider on it, must
    /// be in the scene.
    /// </summary>
    public void UpdateGradeProgress(int nScore)
    {
        GameObject goUI = GameObject.Find("Progress Bar");
        UISlider slider = goUI.GetComponent<UISlider>();
        // Fraction of the grade target reached, for example 1500 / 3000 = 0.5 puts the bar at
        // half. The division is in float, so a zero target gives infinity or NaN instead of
        // throwing.
        slider.value = (float)nScore / m_nMaxGrade;
    }

    /// <summary>
    /// Slots are filled in the order the scan meets the bosses. The first boss goes to slot 1, the
    /// second to slot 2, and every later one overwrites slot 3. For example, bosses at (0,2),
    /// (1,4), (3,0) and (5,5) leave slot 1 at (0,2), slot 2 at (1,4) and slot 3 at (5,5). A slot is
    /// treated as free only while its row is -1, so slots must hold -1 before this runs.
    /// </summary>
    public void StartBoss()
    {
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square tempBlock = Map.Instance.GetSquare(i, j);
                if(tempBlock.type == SquareType.block_boss) 
                {
                    if (m_nStartBoss1Row == -1) 
                    {
                        m_nStartBoss1Row = i;
                        m_nStartBoss1Col = j;
                    } else if (m_nStartBoss2Row == -1) {
                        m_nStartBoss2Row = i;
                        m_nStartBoss2Col = j;
                    }
                    else
                    {
                        m_nStartBoss3Row = i;
                        m_nStartBoss3Col = j;
                    }
                }
            }
        }


        // Same scan for big bosses with four slots. The fourth slot takes every big boss after the
        // third, so it ends at the last one found.
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square tempBlock = Map.Instance.GetSquare(i, j);
                if (tempBlock.type == SquareType.block_BigBoss1)
                {
                    if (m_nBigBoss1Row == -1)
                    {
                        m_nBigBoss1Row = i;
                        m_nBigBoss1Col = j;
                    }
                    else if (m_nBigBoss2Row == -1)
                    {
                        m_nBigBoss2Row = i;
                        m_nBigBoss2Col = j;
                    }
                    else if (m_nBigBoss3Row == -1)
                    {
                        m_nBigBoss3Row = i;
                        m_nBigBoss3Col = j;
                    }
                    else
                    {
                        m_nBigBoss4Row = i;
                        m_nBigBoss4Col = j;
                    }
                }
            }
        }

        // Runs after both scans because UpdateBossAttackReady skips any boss whose row is still
        // -1.
        UpdateBossAttackReady();

        // Reports every square whose type is not plain block to MyInfo in row-major order, passing
        // the column first and the row second.
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square tempBlock = Map.Instance.GetSquare(i, j);
                if(tempBlock.type != SquareType.block)
                {
                    MyInfo.Instance.SetMaxRow(j, i);
                }
            }
        }

        // Repeats the scan column by column and passes the row first, which is the opposite
        // argument order from the loop above.
        for (int i = 0; i < Map.maxCol; i++)
        {
            for (int j = 0; j < Map.maxRow; j++)
            {
                Square tempBlock = Map.Instance.GetSquare(j, i);
                if (tempBlock.type != SquareType.block)
                {
                    MyInfo.Instance.SetMaxCol(j, i);
                }
            }
        }
    }

    /// <summary>
    /// With isflower 1 or 2, a damage or heal animation plays first. Unless isnotAni is set, the
    /// hit then counts toward a stun: the second counted hit plays the stun animation and sets
    /// onBoss3Stun. From then on every hit replays the stun animation and the counter stops rising.
    /// </summary>
    public void UpdateBoss3Life(bool isnotAni = false, int isflower = 0)
    {
        Square boss = Map.Instance.GetSquare(m_nStartBoss3Row, m_nStartBoss3Col);
        BossAni ani = null;

        GameObject goHPList = null;
        if (boss != null)
        {
            // Assumes the boss square's first block object carries a BossAni component.
            ani = boss.blockObjects[0].GetComponent<BossAni>();
            if(isflower == 1)
            {
                ani.PlayDamageAni();
            }
            else if(isflower == 2)
            {
                ani.PlayHealAni();
            }
            if (!isnotAni)
            {
                if (!onBoss3Stun)
                {
                    onBoss3DamageCnt++;
                    if (onBoss3DamageCnt == 2)
                    {
                        ani.PlayBossStunAni();
                        onBoss3Stun = true;
                    }
                    else
                    {
                        ani.PlayDamageAni();
                    }
                }
                else
                {
                    ani.PlayBossStunAni();
                }

            }

            
            // The first child label named "ZombieHP" marks where the HP bar is attached.
            UILabel[] uiLabelList = boss.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (uiLabelList != null)
            {
                for (int i = 0; i < uiLabelList.Length; i++)
                {
                    if (uiLabelList[i].name.CompareTo("ZombieHP") == 0)
                    {
                        goHPList = uiLabelList[i].gameObject;
                        break;
                    }
                }
            }
        }

        // If slot 3 has no square or no "ZombieHP" label, the method returns here, so no bar,
        // damage number or band animation appears.
        if (null == goHPList)
        {
            return;
        }

        // The bar is built on the first call only and reused afterwards.
        if (null == m_Boss3HpProgress)
        {
            m_Boss3HpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_Boss3HpProgress.SetParent(goHPList);
        }

        // Example: life 30 of 100 gives 0.3, which falls in the middle band (orange bar,
        // OnUpdateBossDamage_2). Life 15 gives 0.15, the red band. Exactly 0.2 is also red,
        // because both tests use <=.
        float fProgress = (float)m_nBoss3Life / m_nBoss3DataLife;

        if (fProgress <= 0.2f)
        {
            // Only sets the flag; this method reads it nowhere else.
            if (!m_IsBossHahaSound3)
            {
                m_IsBossHahaSound3 = true;
            }
            // StartCoroutine runs the coroutine up to its first yield right away. So a stun set
            // earlier in this call already sends it into the 2-second wait.
            StartCoroutine(OnUpdateBossDamage_3(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss3Row, m_nStartBoss3Col, isflower);
            UpdateBossHpProgress(m_Boss3HpProgress, fProgress, Color.red);
        }
        else if (fProgress <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss3Row, m_nStartBoss3Col, isflower);
            // Unity Color takes channels from 0 to 1, so each byte value is divided by 255.
            UpdateBossHpProgress(m_Boss3HpProgress, fProgress, new Color(255.0f / 255.0f, 110.0f / 255.0f, 0.0f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss3Row, m_nStartBoss3Col, isflower);
            UpdateBossHpProgress(m_Boss3HpProgress, fProgress, new Color(194.0f / 255.0f, 1.0f, 0.0f));
        }
    }

    /// <summary>
    /// Same flow as UpdateBoss3Life, using boss 2's slot, counters and bar.
    /// </summary>
    public void UpdateBoss2Life(bool isnotAni = false, int isflower = 0)
    {
        // Slot 2 holds the second boss found by StartBoss's row-major scan.
        Square boss = Map.Instance.GetSquare(m_nStartBoss2Row, m_nStartBoss2Col);
        BossAni ani = null;

        GameObject goHPList = null;
        if (boss != null)
        {
            ani = boss.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                ani.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                ani.PlayHealAni();
            }
            if (!isnotAni)
            {
                if (!onBoss2Stun)
                {
                    onBoss2DamageCnt++;
                    if (onBoss2DamageCnt == 2)
                    {
                        ani.PlayBossStunAni();
                        onBoss2Stun = true;
                    }
                    else
                    {
                        ani.PlayDamageAni();
                    }
                }
                else
                {
                    ani.PlayBossStunAni();
                }

            }


            UILabel[] uiLabelList = boss.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (uiLabelList != null)
            {
                for (int i = 0; i < uiLabelList.Length; i++)
                {
                    if (uiLabelList[i].name.CompareTo("ZombieHP") == 0)
                    {
                        goHPList = uiLabelList[i].gameObject;
                        break;
                    }
                }
            }
        }

        if (null == goHPList)
        {
            return;
        }


        if (null == m_Boss2HpProgress)
        {
            m_Boss2HpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_Boss2HpProgress.SetParent(goHPList);
        }

        float fProgress = (float)m_nBoss2Life / m_nBoss2DataLife;

        if (fProgress <= 0.2f)
        {
            if (!m_IsBossHahaSound2)
            {
                m_IsBossHahaSound2 = true;
            }
            StartCoroutine(OnUpdateBossDamage_3(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss2Row, m_nStartBoss2Col, isflower);
            UpdateBossHpProgress(m_Boss2HpProgress, fProgress, Color.red);
        }
        else if (fProgress <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss2Row, m_nStartBoss2Col, isflower);
            UpdateBossHpProgress(m_Boss2HpProgress, fProgress, new Color(255.0f / 255.0f, 110.0f / 255.0f, 0.0f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss2Row, m_nStartBoss2Col, isflower);
            UpdateBossHpProgress(m_Boss2HpProgress, fProgress, new Color(194.0f / 255.0f, 1.0f, 0.0f));
        }
    }

    /// <summary>
    /// Unlike the boss 2 and 3 versions, there is no early return. The bar anchor falls back to a
    /// scene-wide "ZombieHP" object, so the bar and band handling still run when slot 1 has no
    /// square. The method ends by calling MyInfo.UpdateSound.
    /// </summary>
    public void UpdateBossLife(bool isnotAni = false, int isflower = 0)
    {
        Square boss = Map.Instance.GetSquare(m_nStartBoss1Row, m_nStartBoss1Col);
        BossAni ani = null;


        // Scene-wide fallback anchor. A "ZombieHP" label under the boss, when found below,
        // replaces it.
        GameObject goHPList = GameObject.Find("ZombieHP");
        if (boss != null)
        {
            ani = boss.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                ani.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                ani.PlayHealAni();
            }
            
            if (!isnotAni)
            {
                if (!onBoss1Stun)
                {
                    onBoss1DamageCnt++;
                    if (onBoss1DamageCnt == 2)
                    {
                        ani.PlayBossStunAni();
                        onBoss1Stun = true;
                    }
                    else
                    {
                        ani.PlayDamageAni();
                    }
                }
                else
                {
                    ani.PlayBossStunAni();
                }

            }


            UILabel[] uiLabelList = boss.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (uiLabelList != null)
            {
                for (int i = 0; i < uiLabelList.Length; i++)
                {
                    if (uiLabelList[i].name.CompareTo("ZombieHP") == 0)
                    {
                        goHPList = uiLabelList[i].gameObject;
                        break;
                    }
                }
            }
        }



        // Float division: a zero max life gives infinity or NaN. Both fail the <= tests, so the
        // method takes the top band.
        float fProgress = (float)m_nBoss1Life / m_nBoss1DataLife;

        if (null == m_BossHpProgress)
        {
            m_BossHpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_BossHpProgress.SetParent(goHPList);
        }

        if (fProgress <= 0.2f)
        {
            if (!m_IsBossHahaSound1)
            {
                m_IsBossHahaSound1 = true;
            }
            StartCoroutine(OnUpdateBossDamage_3(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss1Row, m_nStartBoss1Col, isflower);
            UpdateBossHpProgress(m_BossHpProgress, fProgress, Color.red);
        }
        else if (fProgress <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss1Row, m_nStartBoss1Col, isflower);
            UpdateBossHpProgress(m_BossHpProgress, fProgress, new Color(255.0f / 255.0f, 110.0f / 255.0f, 0.0f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(ani));
            UpdateBossDamage(m_nBossDamage, m_nStartBoss1Row, m_nStartBoss1Col, isflower);
            UpdateBossHpProgress(m_BossHpProgress, fProgress, new Color(194.0f / 255.0f, 1.0f, 0.0f));
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Expects the bar object to carry a UISlider and a child named "Foreground" with a UISprite.
    /// fHp is written directly as the slider value.
    /// </summary>
    void UpdateBossHpProgress(GameObject progressObj, float fHp, Color color)
    {
        UISlider progress = progressObj.GetComponent<UISlider>();
        progress.value = fHp;
        UISprite foregroundSprite = progressObj.transform.Find("Foreground").GetComponent<UISprite>();
        foregroundSprite.color = color;
    }

    /// <summary>
    /// Big boss 1 has no stun counting; without isnotAni it just plays the damage animation. Its
    /// coroutines get IsCheckBigBoss true, so they play the band animation directly instead of
    /// going through UpdateBossPlayDefaultAni.
    /// </summary>
    public void UpdateBigBossLife(bool isnotAni = false, int isflower = 0)
    {
        Square boss = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
        BossAni ani = null;

        GameObject goHPList = GameObject.Find("ZombieHP");

        if (boss != null)
        {
            ani = boss.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                ani.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                ani.PlayHealAni();
            }
            if (!isnotAni)
            {
                ani.PlayDamageAni();
            }


            UILabel[] uiLabelList = boss.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (uiLabelList != null)
            {
                for (int i = 0; i < uiLabelList.Length; i++)
                {
                    if (uiLabelList[i].name.CompareTo("ZombieHP") == 0)
                    {
                        goHPList = uiLabelList[i].gameObject;
                        break;
                    }
                }
            }
        }
        


        float fProgress = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;



        // Each phase reset fires at most once, while its flag is still true. Crossing 0.2 clears
        // both flags and zeroes the three attack-turn counters. Crossing 0.6 first clears only the
        // half flag. A single hit from 0.7 to 0.15 takes the first branch, so no separate 0.6
        // reset follows later.
        if (fProgress <= 0.2f && isquabigbosslife == true)
        {
            isquabigbosslife = false;
            ishalfbigbosslife = false;
            m_nCheckBigBoss1Attac1Turn = 0;
            m_nCheckBigBoss1Attac2Turn = 0;
            m_nCheckBigBoss1Attac3Turn = 0;
        }
        else if (fProgress <= 0.6f && ishalfbigbosslife == true)
        {
            ishalfbigbosslife = false;
            m_nCheckBigBoss1Attac1Turn = 0;
            m_nCheckBigBoss1Attac2Turn = 0;
            m_nCheckBigBoss1Attac3Turn = 0;
        }


        if (null == m_BigBossHpProgress)
        {
            m_BigBossHpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_BigBossHpProgress.SetParent(goHPList);
        }

        if (fProgress <= 0.2f)
        {
            if (!m_IsBigBossHahaSound)
            {
                m_IsBigBossHahaSound = true;
            }
            // IsBoss is false, so the delay is 0.7 seconds unless some boss is stunned.
            StartCoroutine(OnUpdateBossDamage_3(ani, false, true));
            UpdateBossDamage(m_nBossDamage, m_nBigBoss1Row, m_nBigBoss1Col, isflower);
            UpdateBossHpProgress(m_BigBossHpProgress, fProgress, Color.red);
        }
        else if (fProgress <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(ani, false, true));
            UpdateBossDamage(m_nBossDamage, m_nBigBoss1Row, m_nBigBoss1Col, isflower);
            UpdateBossHpProgress(m_BigBossHpProgress, fProgress, new Color(255.0f / 255.0f, 110.0f / 255.0f, 0.0f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(ani, false, true));
            UpdateBossDamage(m_nBossDamage, m_nBigBoss1Row, m_nBigBoss1Col, isflower);
            UpdateBossHpProgress(m_BigBossHpProgress, fProgress, new Color(194.0f / 255.0f, 1.0f, 0.0f));
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Zero damage returns at once, with no number shown and no sound update. Every caller in this
    /// file passes m_nBossDamage, and the reset to 0 below means each accumulated amount is shown
    /// once.
    /// </summary>
    void UpdateBossDamage(int nDamage, int nBossRow, int nBossCol, int isflower = 0)
    {
        if (nDamage == 0)
        {
            return;
        }
        
        // The integer overload excludes the maximum, so this picks one of the anchors Damage-0,
        // Damage-1 or Damage-2.
        int nRandom = UnityEngine.Random.Range(0, 3);

        string goName = string.Format("Damage-{0}",nRandom);
        // A scene-wide object of that name is the fallback. A matching label under the boss
        // replaces it just below.
        GameObject gameObj = GameObject.Find(goName);
        Square boss = Map.Instance.GetSquare(nBossRow, nBossCol);

        if (boss != null)
        {
            UILabel[] uiLabelList = boss.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (uiLabelList != null)
            {
                for (int i = 0; i < uiLabelList.Length; i++)
                {
                    if (uiLabelList[i].name.CompareTo(goName) == 0)
                    {
                        gameObj = uiLabelList[i].gameObject;
                        break;
                    }
                }
            }
        }

        GameObject bossHit = null;

        // isflower 2 spawns the heal prefab; any other value spawns the damage prefab.
        if (isflower == 2)
        {
            bossHit = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHeal"));
        }
        else
        {
            bossHit = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossDamage"));
        }
        bossHit.SetParent(gameObj);
        // Destroy with a delay only schedules removal, so the label can still be set on the next
        // lines.
        Destroy(bossHit, 1.0f); 

        UILabel scoreLabel = bossHit.GetComponentInChildren<UILabel>();
        scoreLabel.text = nDamage.ToString();

        m_nBossDamage = 0;

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Plays the attack-ready animation for each placed boss whose turn counter is one below its
    /// attack turn. Later checks overwrite nCheck, so the highest matching slot is returned: with
    /// bosses 1 and 3 both ready it returns 3, and with none ready it returns 0.
    /// </summary>
    int UpdateBossAttackReady()
    {
        int nCheck = 0;

        if(m_nCheckBoss1AttackTurn == (m_nBoss1AttackTurn - 1) && m_nStartBoss1Row != -1)
        {
            nCheck = 1;
            Square tempSquare1 = Map.Instance.GetSquare(m_nStartBoss1Row, m_nStartBoss1Col);
            BossAni ani1 = tempSquare1.blockObjects[0].GetComponent<BossAni>();
            ani1.PlayAttackReadyAni();
        }
        if(m_nCheckBoss2AttackTurn == (m_nBoss2AttackTurn - 1) && m_nStartBoss2Row != -1)
        {
            nCheck = 2;
            Square tempSquare2 = Map.Instance.GetSquare(m_nStartBoss2Row, m_nStartBoss2Col);
            BossAni ani2 = tempSquare2.blockObjects[0].GetComponent<BossAni>();
            ani2.PlayAttackReadyAni();
        }
        if(m_nCheckBoss3AttackTurn == (m_nBoss3AttackTurn - 1) && m_nStartBoss3Row != -1)
        {
            nCheck = 3;
            Square tempSquare3 = Map.Instance.GetSquare(m_nStartBoss3Row, m_nStartBoss3Col);
            BossAni ani3 = tempSquare3.blockObjects[0].GetComponent<BossAni>();
            ani3.PlayAttackReadyAni();
        }

        return nCheck;

    }

    /// <summary>
    /// Refreshes the ready animations first, then replays the band animation for the boss matched
    /// by its GameObject name. It skips the boss the ready check returned, so that boss keeps its
    /// ready pose. nType 1 is full life, 2 is the Hp50 pose, and any other value is the Hp10 pose.
    /// Names other than Boss1, Boss2 and Boss3 do nothing.
    /// </summary>
    void UpdateBossPlayDefaultAni(BossAni ani, int nType)
    {
        int nCheck = UpdateBossAttackReady();

        if (ani.name == "Boss1")
        {
            if(nCheck != 1)
            {
                if (nType == 1)
                {
                    ani.PlayDefaultAni();
                }
                else if(nType == 2)
                {
                    ani.PlayHp50Ani();
                }
                else
                {
                    ani.PlayHp10Ani();
                }
            }
        }
        else if (ani.name == "Boss2")
        {
            if (nCheck != 2)
            {
                if (nType == 1)
                {
                    ani.PlayDefaultAni();
                }
                else if (nType == 2)
                {
                    ani.PlayHp50Ani();
                }
                else
                {
                    ani.PlayHp10Ani();
                }
            }
        }
        else if (ani.name == "Boss3")
        {
            if (nCheck != 3)
            {
                if (nType == 1)
                {
                    ani.PlayDefaultAni();
                }
                else if (nType == 2)
                {
                    ani.PlayHp50Ani();
                }
                else
                {
                    ani.PlayHp10Ani();
                }
            }
        }
    }

    /// <summary>
    /// Band 1 (above 0.6) coroutine. If any of the three bosses is stunned, it waits 2 seconds and
    /// clears this animator's stun. Otherwise it waits 1.1 seconds when IsBoss is set and clears
    /// the attack flag, or waits 0.7 seconds. It then restores the idle animation only if the boss
    /// is not stunned.
    /// </summary>
    IEnumerator OnUpdateBossDamage_1(BossAni ani, bool IsBoss = false, bool IsCheckBigBoss = false)
    {
        if (onBoss1Stun || onBoss2Stun || onBoss3Stun)
        {
            yield return new WaitForSeconds(2.0f);
            // Unity's null test also returns true for a destroyed component, so a boss removed
            // during the wait is skipped.
            if (ani != null)
            {
                ani.isstun = false;
            }
        }
        else if (IsBoss)
        {
            yield return new WaitForSeconds(1.1f);
            ani.isattack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
        }
        if (ani != null && !ani.isstun)
        {
            if (IsCheckBigBoss)
            {
                ani.PlayDefaultAni();
            }
            else
            {
                UpdateBossPlayDefaultAni(ani, 1);
            }
        }
    }

    /// <summary>
    /// Band 2 (0.6 or less): same timing as OnUpdateBossDamage_1, ending in the Hp50 pose.
    /// </summary>
    IEnumerator OnUpdateBossDamage_2(BossAni ani, bool IsBoss = false, bool IsCheckBigBoss = false)
    {
        if (onBoss1Stun || onBoss2Stun || onBoss3Stun)
        {
            yield return new WaitForSeconds(2.0f);
            if (ani != null)
            {
                ani.isstun = false;
            }
        }
        else if (IsBoss)
        {
            yield return new WaitForSeconds(1.1f);
            ani.isattack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
        }
        if (ani != null && !ani.isstun)
        {
            if (IsCheckBigBoss)
            {
                ani.PlayHp50Ani();
            }
            else
            {
                UpdateBossPlayDefaultAni(ani, 2);
            }
        }
    }

    /// <summary>
    /// Band 3 (0.2 or less): same timing, ending in the Hp10 pose.
    /// </summary>
    IEnumerator OnUpdateBossDamage_3(BossAni ani, bool IsBoss = false, bool IsCheckBigBoss = false)
    {
        if (onBoss1Stun || onBoss2Stun || onBoss3Stun)
        {
            yield return new WaitForSeconds(2.0f);
            if (ani != null)
            {
                ani.isstun = false;
            }
        }
        else if (IsBoss)
        {
            yield return new WaitForSeconds(1.1f);
            ani.isattack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
        }
        
        if (ani != null && !ani.isstun)
        {
            if (IsCheckBigBoss)
            {
                ani.PlayHp10Ani();
            }
            else
            {
                UpdateBossPlayDefaultAni(ani, 3);
            }
        }
    }

    /// <summary>
    /// Every call counts a failure and starts ShowClearAds, even when the popup already exists. The
    /// popup itself is built and wired only while the field is null.
    /// </summary>
    void AddRevivalPopup()
    {
        // 부모 팝업
        GameObject goPopup = GameObject.Find("Popup");
        m_nFailCnt++;
        StartCoroutine(ShowClearAds());

        if (null == m_RevivalPopup)
        {
            m_RevivalPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/OutOfMoves"));
            m_RevivalPopup.SetParent(goPopup);
            m_RevivalPopup.name = "OutOfMovesPopup";
            // Finds the price label by name right after instantiation, so it relies on the new
            // popup's child being the only "Label (Price)" in the scene.
            GameObject.Find("Label (Price)").GetComponent<UILabel>().text = string.Format("x{0}", ITEM_BUY_PRICE);

            GameObject goCloseButton = GameObject.Find("Button (CloseMoves)");
            UIEventTrigger closetrigger = null;
            if (goCloseButton.GetComponent<UIEventTrigger>() == null)
            {
                closetrigger = goCloseButton.AddComponent<UIEventTrigger>();
            }
            else
            {
                closetrigger = goCloseButton.GetComponent<UIEventTrigger>();
            }

            // Close leads to OnRevivalClose and the buy button to OnRevival; each handler is added
            // only after the existence check.
            if (!closetrigger.onClick.Exists(value => value == new EventDelegate(this, "OnRevivalClose")))
            {
                closetrigger.onClick.Add(new EventDelegate(this, "OnRevivalClose"));
            }

            GameObject goRevivalButton = GameObject.Find("Button (OutOfMoves)");
            UIEventTrigger revivaltrigger = null;
            if (goRevivalButton.GetComponent<UIEventTrigger>() == null)
            {
                revivaltrigger = goRevivalButton.AddComponent<UIEventTrigger>();
            }
            else
            {
                revivaltrigger = goRevivalButton.GetComponent<UIEventTrigger>();
            }

            if (!revivaltrigger.onClick.Exists(value => value == new EventDelegate(this, "OnRevival")))
            {
                revivaltrigger.onClick.Add(new EventDelegate(this, "OnRevival"));
            }

            UpdateCash();
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Each call instantiates a new blocker and overwrites m_ScreenBlock.
    /// </summary>
    void ShowScreenBlock()
    {
        // 부모 팝업
        GameObject goPopup = GameObject.Find("Popup");
        m_ScreenBlock = (GameObject)Instantiate(Resources.Load("Prefabs/Screen Block"));
        m_ScreenBlock.SetParent(goPopup);
    }

    /// <summary>
    /// Passes true so AddFailPopup skips ShowClearAds, which AddRevivalPopup already started. Once
    /// Unity finishes destroying the popup, the field compares equal to null, so a later
    /// AddRevivalPopup rebuilds it.
    /// </summary>
    void OnRevivalClose()
    {
        Destroy(m_RevivalPopup);
        AddFailPopup(true);
    }

    void OnRevival()
    {
        // The persisted counter rises on every tap, before the jewel check. The achievement is
        // reported only when it reaches exactly 10.
        int nCount = PlayerPrefs.GetInt("GameRevivalCount", 0);
        PlayerPrefs.SetInt("GameRevivalCount", nCount + 1);
        if(nCount + 1 == 10)
        {
            GamecenterMgr.Instance.ReportAchievement("ACHIEVEMENT_10_REVIVAL_ID", 100.0);
        }

        // With 10 jewels and a price of 10, the >= test passes and the balance drops to 0. With 9
        // jewels, OnRubs runs instead and nothing is spent.
        if (MyInfo.Instance.SaveJewel >= ITEM_BUY_PRICE)
        {
            MyInfo.Instance.SaveJewel -= ITEM_BUY_PRICE;
            MyInfo.Instance.curGameRevivalCount++;

            ReStartLevel(string.Empty);
            isnotOption = false;
        }
        else
        {
            OnRubs();
        }
    }

    /// <summary>
    /// response is not read. While a failure popup is still open, further calls return at once.
    /// </summary>
    public void BuyFail(string response)
    {
        if (null != m_BuyFailPopup)
        {
            return;
        }

        // 부모 팝업
        GameObject goPopup = GameObject.Find("Popup");
        m_BuyFailPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Purchase Fail"));
        m_BuyFailPopup.SetParent(goPopup);

        GameObject goCloseButton = GameObject.Find("Button (Purchase)");
        UIEventTrigger trigger = null;
        if (goCloseButton.GetComponent<UIEventTrigger>() == null)
        {
            trigger = goCloseButton.AddComponent<UIEventTrigger>();
        }
        else
        {
            trigger = goCloseButton.GetComponent<UIEventTrigger>();
        }

        if (!trigger.onClick.Exists(value => value == new EventDelegate(this, "OnClose")))
        {
            trigger.onClick.Add(new EventDelegate(this, "OnClose"));
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Passes false, so AddFailPopup starts ShowClearAds.
    /// </summary>
    void OnClose()
    {
        Destroy(m_BuyFailPopup);
        AddFailPopup(false);
    }

    /// <summary>
    /// Enables or disables the AudioSource on the scene object "BGM"; the method depends on that
    /// object existing.
    /// </summary>
    void BGMONOFF(bool IsOnOff ) // 실패 후 배경음 OFF
    {
        GameObject backSound = GameObject.Find("BGM");
        backSound.GetComponent<AudioSource>().enabled = IsOnOff;
    }
    /// <summary>
    /// If a clear popup exists the method returns, so a cleared level never shows a failure.
    /// Otherwise background music is muted and the fail popup is built and wired once. The stage,
    /// fail count and QA record are updated only on that first build.
    /// </summary>
    void AddFailPopup(bool isrevival = false)
    {
        if(!isrevival)
        {
            StartCoroutine(ShowClearAds());
        }

        if (null != m_ClearPopup)
        {
            return;
        }

        BGMONOFF(false);

        // 부모 팝업
        GameObject goPopup = GameObject.Find("Popup");
        if (null == m_FailPopup)
        {
            m_FailPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Fail"));
            m_FailPopup.SetParent(goPopup);
            m_FailPopup.name = "FailPopup";
        

            // close button event
            GameObject goCloseButton = GameObject.Find("Button (Close)");
            if(null != goCloseButton)
            {
                UIEventTrigger trigger = null;
                if (goCloseButton.GetComponent<UIEventTrigger>() == null)
                {
                    trigger = goCloseButton.AddComponent<UIEventTrigger>();
                }
                else
                {
                    trigger = goCloseButton.GetComponent<UIEventTrigger>();
                }

                // Each button is wired only if it is found, so a prefab lacking one of them still
                // opens.
                if (!trigger.onClick.Exists(value => value == new EventDelegate(this, "OnExitFailPopup")))
                {
                    trigger.onClick.Add(new EventDelegate(this, "OnExitFailPopup"));
                }
            }
            
            GameObject goHomeButton = GameObject.Find("Button (Home)");
            if(null != goHomeButton)
            {
                UIEventTrigger trigger = null;
                if (goHomeButton.GetComponent<UIEventTrigger>() == null)
                {
                    trigger = goHomeButton.AddComponent<UIEventTrigger>();
                }
                else
                {
                    trigger = goHomeButton.GetComponent<UIEventTrigger>();
                }

                if (!trigger.onClick.Exists(value => value == new EventDelegate(this, "OnHome")))
                {
                    trigger.onClick.Add(new EventDelegate(this, "OnHome"));
                }
            }
            

            GameObject goReStartButton = GameObject.Find("Button (Restart)");
            if(null != goReStartButton)
            {
                UIEventTrigger trigger = null;
                if (goReStartButton.GetComponent<UIEventTrigger>() == null)
                {
                    trigger = goReStartButton.AddComponent<UIEventTrigger>();
                }
                else
                {
                    trigger = goReStartButton.GetComponent<UIEventTrigger>();
                }

                if (!trigger.onClick.Exists(value => value == new EventDelegate(this, "OnFailReStart")))
                {
                    trigger.onClick.Add(new EventDelegate(this, "OnFailReStart"));
                }
            }
            
            GameObject goStageLabel = GameObject.Find("Label (Stage)");
            if(null != goStageLabel)
            {
                UILabel stageLabel = goStageLabel.GetComponent<UILabel>();
                // Appends to the prefab's own text. For example, m_nStage 0 adds " 1" after
                // whatever the label already says.
                stageLabel.text = stageLabel.text + " " + (MyInfo.Instance.m_nStage + 1).ToString();
            }

            GameObject goScoreLabel = GameObject.Find("Label (Score)");
            if (null != goScoreLabel)
            {
                UILabel scoreLabel = goScoreLabel.GetComponent<UILabel>();
                // The score label keeps its prefab text when the level has no Score mission.
                var mission = missionManager.GetMission(MissionType.Score);
                if (mission != null)
                {
                    scoreLabel.text = mission.amount.ToString();
                }
            }

            // The fail count is raised before the QA record, so the recorded count includes this
            // failure.
            MyInfo.Instance.SetStageFailCount(currentLevel, MyInfo.Instance.GetStageFailCount(currentLevel) + 1);

            // Without a Score mission, ?. and ?? turn the amount into 0. The difference field is
            // that amount minus m_nMaxGrade: for example, 1200 and 3000 give -1800.
            QASystem.Instance.QADataAdd(currentLevel + 1, false, missionManager.GetMission(MissionType.Score)?.amount ?? 0, 0 , m_nFailCnt, (missionManager.GetMission(MissionType.Score)?.amount ?? 0) - m_nMaxGrade, MyInfo.Instance.GetStageFailCount(currentLevel));

        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Restores normal time scale before loading "Map" plus the area number plus one; for example,
    /// m_nArea 0 loads "Map1".
    /// </summary>
    void OnExitFailPopup()
    {
        MyInfo.Instance.ShowLoadingCut();
        MyInfo.Instance.m_IsOkNext = false;
        isOption = false;
        Time.timeScale = 1f;
        string strSelectMapName = string.Format("Map{0}", MyInfo.Instance.m_nArea + 1);
        SceneManager.LoadScene(strSelectMapName);
    }

    /// <summary>
    /// Resets the same flags and the time scale as OnExitFailPopup but loads no scene itself.
    /// </summary>
    void OnHome()
    {
        MyInfo.Instance.m_IsOkNext = false;
        isOption = false;
        Time.timeScale = 1f;
    }

    void StageClearEvent()
    {
    }

}
