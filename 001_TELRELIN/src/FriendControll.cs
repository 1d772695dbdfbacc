/*
 * Fills one friend row from an M2C_DB_FRIEND_DATA record and forwards clicks on it. SetData sets
 * the name, level, leader head, last-login text, the two energy indicators and the new marker. It
 * also keeps the record for ClickOn, which opens the friend message view in the owning window, and
 * for PhotoClick, which asks the server for the friend's info. TimeCal renders seconds in the
 * largest whole unit with a string-table suffix.
 */
using UnityEngine;
using System;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class FriendControll : MonoBehaviour {
    
    public M2C_DB_FRIEND_DATA m_Data;
    public GameObject m_NoRecive;
    public GameObject m_EnergyRecive;
    public GameObject m_New;
    public UILabel m_FriendName;
    public UILabel m_FriendLevel;
    public UILabel m_FriendLoginTime;
    public UISprite m_LeaderIcon;
    public FriendWndControll m_FriendWndControll;

	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
            
	}

    public void SetData(M2C_DB_FRIEND_DATA data)
    {
        // Kept so later clicks act on the same record.
        m_Data = data;
        m_FriendName.text = data.pFriendName;
        m_FriendLevel.text = "LV." + data.cLevel.ToString();
        // The leader icon is hidden when the adventurer id has no table entry.
        TELRELIN.GameData._ADVENTURERDATA_ adventurerData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ADVENTURERDATA_>.GetData(data.Leader.uAdventurerID);
        if (adventurerData != null)
        {
            NGUITools.SetActive(m_LeaderIcon.gameObject, true);
            m_LeaderIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
            m_LeaderIcon.spriteName = adventurerData.pSprite;
        }
        else
        {
            NGUITools.SetActive(m_LeaderIcon.gameObject, false);
        }
        if (data.lLoginTime != 0)
        {
            // Here lLoginTime is absolute DateTime ticks, so the span is now minus that moment;
            // zero skips this and shows "0" with entry 2.
            DateTime lastLoginTime = new DateTime(data.lLoginTime);
            TimeSpan spend = System.DateTime.Now - lastLoginTime;
            m_FriendLoginTime.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1).pString + TimeCal(spend.TotalSeconds);
        }
		else
        {
            m_FriendLoginTime.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1).pString + TimeCal(0);
        }
		// These three are also DateTime ticks. Zero means unset, and the checks below test for it
		// before comparing dates, since tick zero is DateTime.MinValue.
		DateTime FriendSendTime = new DateTime(data.lFriendSendTime);
		DateTime UserRecieveTime = new DateTime(data.lUserRecieveTime);
        DateTime UserSendTime = new DateTime(data.lUserSendTime);
        // The first matching case wins. A friend send dated today with no user receive today shows
        // only m_NoRecive. Otherwise a user send dated today shows only m_EnergyRecive. Anything
        // else hides both, with dates compared against local today.
        if (data.lFriendSendTime != 0 && FriendSendTime.Date == System.DateTime.Now.Date
            && (data.lUserRecieveTime == 0 || UserRecieveTime.Date != System.DateTime.Now.Date))
        {
            NGUITools.SetActive(m_NoRecive, true);
            NGUITools.SetActive(m_EnergyRecive, false);
        }
		else if (data.lUserSendTime != 0 && UserSendTime.Date == System.DateTime.Now.Date)
        {
            NGUITools.SetActive(m_NoRecive, false);
            NGUITools.SetActive(m_EnergyRecive, true);
        }
		else
		{
			NGUITools.SetActive(m_NoRecive, false);
			NGUITools.SetActive(m_EnergyRecive, false);
		}
		// Shown only when lUniqueID exceeds the stored m_lFriendNumber; an equal id counts as not
		// new.
		if(data.lUniqueID > GData.PlayerParams.m_lFriendNumber)
		{
			NGUITools.SetActive(m_New, true);
		}else{
            m_New.SetActive(false);
        }
    }

    void ClickOn()
    {
        if (m_FriendWndControll != null)
        {
            // Passes the record kept by SetData; nothing happens if the window link is unset.
            m_FriendWndControll.FriendMessageShow(m_Data);
        }
    }

    string TimeCal(double time)
    {
        string text = string.Empty;
        // Strict thresholds with truncation: 7,200 s gives 2 with entry 4, and 45.7 s gives 45
        // with entry 2.
        if (time > 3600 * 24)
        {
            text = ((int)(time / (3600 * 24))).ToString() + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(5).pString;
        }
        else if (time > 3600)
        {
            text = ((int)(time / 3600)).ToString() + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(4).pString;
        }
        else if (time > 60)
        {
            text = ((int)(time / 60)).ToString() + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(3).pString;
        }
        else
        {
            text = ((int)time).ToString() + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(2).pString;
        }
        return text;
    }

    void PhotoClick()
    {
        C2M_RequestFriendInfo msg = new C2M_RequestFriendInfo();
        // Requests by the friend's invite id taken from the stored record.
        msg.pInviteId = m_Data.pFriendID;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(msg);
    }
}
