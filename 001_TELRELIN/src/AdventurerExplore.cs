using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One row of the explore list in the vestiges window (VestigesWndControll.UpdateExploreMenu).
/// A row shows an adventurer out exploring with the time left (SetData), an empty slot that starts
/// a new exploration (SetNullData), or an empty slot once today's runs are used up
/// (SetNoExploreData).
/// </summary>
public class AdventurerExplore : MonoBehaviour
{
    public GameObject m_Adventurer;         // 探索中の冒険者の表示
    public GameObject m_NullExplore;        // 空き枠(探索に出せる)
    public GameObject m_NoExplore;          // 空き枠(今日の探索回数を使い切った)

    public UISprite m_HeadPhoto;
    public UISprite m_TypeFrame;
    public UISprite m_Frame;
    public UILabel m_Level;
    public UILabel m_Name;
    public UILabel m_ExploreName;           // 探索先の名前
    public UILabel m_Time;                  // 帰還までの残り時間
    public GameObject m_Finish;             // 帰還済みの印

    public VestigesWndControll m_VestigesWndControll;

    private M2C_DB_ADVENTURER_DATA m_AdventurerData = null;
    private DateTime m_BackTime;

    void Start()
    {
    }

    void Update()
    {
        if (m_AdventurerData != null)
        {
            UpdateTime();
        }
    }

    /// <summary>
    /// Shows an adventurer out exploring. The return time is the record's lExploreBackTime (ticks);
    /// a record that came in after the adventurer list was loaded does not have it yet, so it is
    /// worked out here the same way PlayerParams.LoadAdventurer does.
    /// </summary>
    public void SetData(M2C_DB_ADVENTURER_DATA data)
    {
        m_AdventurerData = data;

        if (data.lExploreBackTime == 0)
        {
            data.lExploreBackTime = data.GetExploreBackTime();
        }
        m_BackTime = new DateTime(data.lExploreBackTime);

        NGUITools.SetActive(m_Adventurer, true);
        NGUITools.SetActive(m_NullExplore, false);
        NGUITools.SetActive(m_NoExplore, false);

        _ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
        if (adventurerData != null)
        {
            m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
            m_HeadPhoto.spriteName = adventurerData.pSprite;
            m_TypeFrame.spriteName = "OutsideFrame_" + adventurerData.cType;
            m_Frame.spriteName = adventurerData.GetFrameSpriteName(data.cRank);
            m_Name.text = adventurerData.pName;
        }
        m_Level.text = "Lv." + data.cLevel.ToString();

        _EXPLOREDATA_ exploreData = _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(data.uExplore);
        m_ExploreName.text = (exploreData != null) ? exploreData.pName : string.Empty;

        UpdateTime();
    }

    /// <summary>
    /// Empty slot: a click starts choosing an adventurer to send.
    /// </summary>
    public void SetNullData()
    {
        m_AdventurerData = null;

        NGUITools.SetActive(m_Adventurer, false);
        NGUITools.SetActive(m_NullExplore, true);
        NGUITools.SetActive(m_NoExplore, false);
    }

    /// <summary>
    /// Empty slot when today's runs are used up; VestigesWndControll.onClickExplore refuses it
    /// with its notice.
    /// </summary>
    public void SetNoExploreData()
    {
        m_AdventurerData = null;

        NGUITools.SetActive(m_Adventurer, false);
        NGUITools.SetActive(m_NullExplore, false);
        NGUITools.SetActive(m_NoExplore, true);
    }

    /// <summary>
    /// Time left as hours and minutes (strings 205 and 206, as VestigesMapControll uses them).
    /// Once the time has passed the label is cleared and the finished mark shown.
    /// </summary>
    private void UpdateTime()
    {
        TimeSpan left = m_BackTime - DateTime.Now;
        if (left.Ticks <= 0)
        {
            m_Time.text = string.Empty;
            NGUITools.SetActive(m_Finish, true);
            return;
        }

        NGUITools.SetActive(m_Finish, false);
        // Started minutes count as whole ones, so 59 seconds left still shows 1 minute.
        int nMinute = (int)Math.Ceiling(left.TotalMinutes);
        m_Time.text = (nMinute / 60).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(205).pString
                    + (nMinute % 60).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(206).pString;
    }

    /// <summary>
    /// Row button. An empty slot asks VestigesWndControll to start an exploration. An adventurer
    /// still out goes to onClickExploreInfo. One that is back opens the explore report
    /// (ExploreExpend.Open2) under the vestiges window, where the award is collected.
    /// </summary>
    void ExploreClick()
    {
        if (m_AdventurerData == null)
        {
            m_VestigesWndControll.onClickExplore();
        }
        else if (DateTime.Now < m_BackTime)
        {
            m_VestigesWndControll.onClickExploreInfo(m_AdventurerData);
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/ExploreExpend")) as GameObject;
            obj.transform.parent = m_VestigesWndControll.transform;
            ExploreExpend expend = obj.GetComponent<ExploreExpend>();
            expend.m_VestigesWndControll = m_VestigesWndControll;
            expend.m_MainScreenControll = m_VestigesWndControll.m_MainScreenControll;
            expend.Open();
            expend.Open2(m_AdventurerData);
        }
    }
}
