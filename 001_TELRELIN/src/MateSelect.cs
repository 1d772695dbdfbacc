/*
 * Fills one mate or friend entry in a selection list from either a party-member record or a friend
 * record, and holds the leader adventurer, invite ID and friend flag that the two click handlers
 * pass on to the SallyControll. Each SetData overload writes the name and level labels, a
 * login-time text built by TimeCal, and the leader's portrait, level, rank, type, frame and star
 * sprites. Both overloads stop early if a table lookup returns null, so later labels keep whatever
 * they showed before.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Data;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.Network;

public class MateSelect : MonoBehaviour
{
    public UILabel m_MateName;
    public UILabel m_MateLevel;
    public UILabel m_MateLoginTime;

    public UILabel m_Reputation;

    public UILabel m_LeaderLevel;
    public UILabel m_LeaderRank;

    public UISprite m_LeaderPhoto;
    public UISprite m_LeaderType;
    public UISprite m_LeaderFrame;
    public UISprite m_LeaderStar;

    public SallyControll m_SallyControll;

    /// <summary>
    /// Set by both SetData overloads and forwarded by both click handlers; the MemberMate overload
    /// always sets it to true.
    /// </summary>
    private bool m_bIsFriend;

    /// <summary>
    /// Starts as an empty record and is replaced only once the leader's adventurer table entry is
    /// found, so a failed lookup leaves the earlier (or empty) leader for the click handlers.
    /// </summary>
    M2C_DB_ADVENTURER_DATA m_AdventurerData = new M2C_DB_ADVENTURER_DATA();
    string m_pMateInviteID = string.Empty;

    void Start()
    {

    }
    void Update()
    {

    }

    public void SetData(MemberMate members)
    {
        m_MateName.text = members.pName;
        m_MateLevel.text = "LV." + members.cLevel;
        m_pMateInviteID = members.pInviteID;

        // Party members always count as friends, and the reputation label is hidden for them
        // below.
        m_bIsFriend = true;

        if(members.lLoginTime != 0)
        {
            // The stored value is read as DateTime ticks. A login later than now gives a negative
            // span, which falls to TimeCal's last branch as a negative count.
            TimeSpan TimeCount = DateTime.Now - new DateTime(members.lLoginTime);

            // The format entry is chosen by offset from 218, e.g. cType 2 uses entry 220. A zero
            // login time formats the same way with TimeCal(0).
            m_MateLoginTime.text = string.Format(_GAMEDATA_< uint,_STRINGDATA_>.GetData((uint)(218 + members.cType)).pString,TimeCal(TimeCount.TotalSeconds));
        }
        else
        {
            m_MateLoginTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)(218+members.cType)).pString, TimeCal(0));
        }
        m_Reputation.gameObject.SetActive(false);
        _ADVENTURERDATA_ adventurerdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(members.adventurers.uAdventurerID);

        if (null == adventurerdata)
            return;

        m_AdventurerData = members.adventurers;

        m_LeaderPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_LeaderPhoto.spriteName = adventurerdata.pSprite;

        m_LeaderLevel.text = "Lv." + m_AdventurerData.cLevel.ToString();
        m_LeaderRank.text = m_AdventurerData.cRank.ToString();

        m_LeaderType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_LeaderType.spriteName = "OutsideFrame_" + adventurerdata.cType;

        m_LeaderFrame.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_LeaderFrame.spriteName = adventurerdata.GetFrameSpriteName(m_AdventurerData.cRank);

        m_LeaderStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
        m_LeaderStar.spriteName = adventurerdata.GetStarSpritName(m_AdventurerData.cRank);
    }

    public void SetData(M2C_DB_FRIEND_DATA data,bool bIsFriend)
    {
        m_MateName.text = data.pFriendName;
        m_MateLevel.text = "LV." + data.cLevel.ToString();
        m_pMateInviteID = data.pFriendID;

        m_bIsFriend = bIsFriend;

        _STRINGDATA_ data2 = null;
        _STRINGDATA_ data3 = null;
        // Friends get a formatted elapsed-login text and reputation value 10. Non-friends get
        // entry 156 as plain text and reputation value 5, formatted through entry 158.
        if (bIsFriend)
        {
            data2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(155);

            if (null == data2)
                return;

            if (data.lLoginTime != 0)
            {
                TimeSpan TimeCount = DateTime.Now - new DateTime(data.lLoginTime);

                m_MateLoginTime.text =string.Format(data2.pString,TimeCal(TimeCount.TotalSeconds));
            }
            else
            {
                m_MateLoginTime.text = string.Format(data2.pString,TimeCal(0));
            }

            m_Reputation.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(157).pString, 10);
        }
        else
        {
            data2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(156);

            if (null == data2)
                return;

            m_MateLoginTime.text = data2.pString; 

            data3 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(158);

            if (null == data3)
                return;

            m_Reputation.text = string.Format(data3.pString,5);
        }

        // The leader sprites are set only after the strings above succeed, so any earlier return
        // leaves the previous leader display and m_AdventurerData unchanged.
        _ADVENTURERDATA_ adventurerdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.Leader.uAdventurerID);

        if (null == adventurerdata)
            return;

        m_AdventurerData = data.Leader;

        m_LeaderPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_LeaderPhoto.spriteName = adventurerdata.pSprite;

        m_LeaderLevel.text = "Lv." + data.Leader.cLevel.ToString();
        m_LeaderRank.text = data.Leader.cRank.ToString();

        // The type and frame sprites share one atlas, which is loaded once for each sprite on
        // every call.
        m_LeaderType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_LeaderType.spriteName = "OutsideFrame_" + adventurerdata.cType;

        m_LeaderFrame.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_LeaderFrame.spriteName = adventurerdata.GetFrameSpriteName(data.Leader.cRank);

        m_LeaderStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
        m_LeaderStar.spriteName = adventurerdata.GetStarSpritName(data.Leader.cRank);
    }

    /// <summary>
    /// Picks the largest unit whose threshold is exceeded and truncates the count, appending a
    /// suffix from string table entries 5, 4, 3 or 2. Thresholds are strict: 90000 gives 1 plus
    /// entry 5, exactly 86400 gives 24 plus entry 4, and 7200 gives 2 plus entry 4.
    /// </summary>
    string TimeCal(double time)
    {
        string strReturn = string.Empty;

        if (time > 60 * 60 * 24)
        {
            strReturn = ((int)(time / (60 * 60 * 24))).ToString() + _GAMEDATA_< uint,_STRINGDATA_>.GetData(5).pString;
        }
        else if (time > 60 * 60)
        {
            strReturn = ((int)(time / (60 * 60))).ToString() + _GAMEDATA_< uint,_STRINGDATA_>.GetData(4).pString;
        }
        else if (time > 60)
        {
            strReturn = ((int)(time / 60)).ToString() + _GAMEDATA_< uint,_STRINGDATA_>.GetData(3).pString;
        }
        else
        {
            strReturn = ((int)(time)).ToString() + _GAMEDATA_< uint,_STRINGDATA_>.GetData(2).pString;
        }

        return strReturn;
    }

    /// <summary>
    /// Hands the cached leader, invite ID and friend flag to the sally controller's direct
    /// selection; it does nothing when no controller is assigned.
    /// </summary>
    void ClickOn()
    {
        if(m_SallyControll != null)
        {
            m_SallyControll.DirectSelectMate(m_AdventurerData, m_pMateInviteID, m_bIsFriend);
        }
    }


    /// <summary>
    /// Same cached values as ClickOn, but routed to the controller's MsgOpen instead of direct
    /// selection.
    /// </summary>
    void PhotoClickOn()
    {
        if(m_SallyControll != null)
        {
            m_SallyControll.MsgOpen(m_AdventurerData, m_pMateInviteID, m_bIsFriend);
        }
    }
}
