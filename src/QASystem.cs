/*
 * Holds stage result records in a persistent singleton. While its list is non-empty, it draws an
 * on-screen button that writes every record to an XML file and then empties the list. QADataAdd
 * reports one stage result as a tracking event through the tracking singleton's TrackEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;

/// <summary>
/// One stage result, with one field per child element written by the export in OnGUI.
/// </summary>
public class StageInfoClass
{
    public int _stagenum = 0;
    public bool _isclear = false;
    public int _stagescore = 0;
    public int _remainedmove = 0;
    public int _keepgoingnum = 0;
    public int _overscore = 0;
    public int _failcount = 0;
}

public class QASystem : MonoBehaviour
{
    static QASystem m_Instance = null;

    /// <summary>
    /// Same find-or-create pattern as MyInfo.Instance; Awake then keeps the object across scene
    /// loads.
    /// </summary>
    public static QASystem Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(QASystem)) as QASystem;
                if (m_Instance == null)
                {
                    m_Instance = new GameObject("QASystem").AddComponent<QASystem>();
                }
            }
            return m_Instance;
        }
    }

    List<StageInfoClass> stageinfolist = new List<StageInfoClass>();
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Immediate-mode GUI runs every frame, so the button is drawn, and clickable, only while
    /// records are waiting.
    /// </summary>
    void OnGUI()
    {
        if (stageinfolist.Count != 0)
        {
            if (GUILayout.Button("Save IOFILE", GUILayout.Width(100), GUILayout.Height(80)))
            {
                // The tick count in the file name gives each save a distinct file under
                // Application.dataPath instead of overwriting the previous one.
                string path = Application.dataPath + "/data" + System.DateTime.Now.Ticks.ToString() + ".xml";

                XmlDocument doc = new XmlDocument();

                // Each record becomes a StageData element under the QAData root, with one child
                // per field. Each child holds a display label in its name attribute and the value
                // as text in its value attribute, with booleans written as True or False.
                XmlElement root = doc.CreateElement("QAData");
                doc.AppendChild(root);

                foreach (StageInfoClass stageinfo in stageinfolist)
                {
                    XmlElement StageData = doc.CreateElement("StageData");

                    XmlElement StageNum = doc.CreateElement("StageNum");
                    StageNum.SetAttribute("name", "스테이지");
                    StageNum.SetAttribute("value", stageinfo._stagenum.ToString());
                    StageData.AppendChild(StageNum);

                    XmlElement IsClear = doc.CreateElement("IsClear");
                    IsClear.SetAttribute("name", "성공여부");
                    IsClear.SetAttribute("value", stageinfo._isclear.ToString());
                    StageData.AppendChild(IsClear);

                    XmlElement Score = doc.CreateElement("Score");
                    Score.SetAttribute("name", "점수");
                    Score.SetAttribute("value", stageinfo._stagescore.ToString());
                    StageData.AppendChild(Score);

                    XmlElement RemainedMove = doc.CreateElement("RemainedMove");
                    RemainedMove.SetAttribute("name", "남은무브수");
                    RemainedMove.SetAttribute("value", stageinfo._remainedmove.ToString());
                    StageData.AppendChild(RemainedMove);

                    XmlElement KeepGoing = doc.CreateElement("KeepGoing");
                    KeepGoing.SetAttribute("name", "이어하기수");
                    KeepGoing.SetAttribute("value", stageinfo._keepgoingnum.ToString());
                    StageData.AppendChild(KeepGoing);

                    XmlElement OverScore = doc.CreateElement("OverScore");
                    OverScore.SetAttribute("name", "맥스점수와차이");
                    OverScore.SetAttribute("value", stageinfo._overscore.ToString());
                    StageData.AppendChild(OverScore);

                    XmlElement FailCount = doc.CreateElement("FailCount");
                    FailCount.SetAttribute("name", "누적실패");
                    FailCount.SetAttribute("value", stageinfo._failcount.ToString());
                    StageData.AppendChild(FailCount);

                    root.AppendChild(StageData);
                }

                doc.Save(path);

                // Clearing after saving stops the same records from being exported twice and hides
                // the button.
                stageinfolist.Clear();
            }

        }

    }

    /// <summary>
    /// Sends the stage number, clear flag, score, remaining moves and keep-going count as one
    /// labelled event.
    /// </summary>
    public void QADataAdd(int stagenum, bool isclear, int stagescore, int remainedmove, int keepgoingnum, int overscore, int failcount)
    {
        TapjoySystem.Instance.TrackEvent("StageData", "Stage" + stagenum, "클리어여부",
             isclear.ToString(), "점수", stagescore, "남은무브수", remainedmove, "이어하기수", keepgoingnum);
    }
}
