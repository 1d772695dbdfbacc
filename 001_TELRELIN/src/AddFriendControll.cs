/*
 * Fills one card for another player's record, with an add button, and grows the card into view.
 * Start runs Init, which records the card's scale and then shrinks it, and only then starts
 * OpeningEffect, which grows it back. SetData fills the labels and leader icon from a player
 * record, and SetNullData shows a placeholder and hides the add button. AddFriendApply hands the
 * invite id kept by SetData to the friend window. TimeCal turns a number of seconds into the
 * largest whole unit, followed by a text from the string table.
 */
using UnityEngine;
using System;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AddFriendControll : MonoBehaviour {

    public UISprite m_Leader;                       // 领队
    public UILabel m_NameLabel;                     // 名字
    public UILabel m_LoginTime;                     // 登陆时间
    public UILabel m_Level;                         // 等级
    public GameObject AddBtn;
    public FriendWndControll m_FriendWndControll;
    /// <summary>
    /// Unshrunk scale captured by Init; OpeningEffect ends exactly on this value.
    /// </summary>
    private Vector3 StartScale;
    /// <summary>
    /// Invite id of the shown player, set by SetData; stays empty after SetNullData, which also
    /// hides the add button.
    /// </summary>
    public string m_id = string.Empty;
	// Use this for initialization
	void Start () {
        // Init must run before the coroutine so StartScale holds the unshrunk scale that
        // OpeningEffect grows back to.
        Init();
        StartCoroutine(OpeningEffect());
    }
	
	// Update is called once per frame
	void Update () {
	}

    void Init()
    {
        StartScale = transform.localScale;
        // Shrinks x and y by 0.99 each and leaves z alone: a start scale of (1,1,1) begins at
        // (0.01,0.01,1).
        transform.localScale += new Vector3(-0.99f, -0.99f, 0);
    }


    public void SetData(PlayerDBData foundData)
    {
        m_NameLabel.text = foundData.pName;
        m_Level.text = "LV." + foundData.cLevel;
        m_id = foundData.pInviteId;
        if (foundData.lLoginTime != 0)
        {
            // lastLoginTime is now minus lLoginTime ticks, so spend comes out as lLoginTime ticks
            // plus the moment between the two clock reads. lLoginTime is read as an elapsed span
            // here: 36,000,000,000 ticks is 3600 s, which TimeCal shows as 60 with entry 3.
            DateTime lastLoginTime = new DateTime(System.DateTime.Now.Ticks - foundData.lLoginTime);
            TimeSpan spend = System.DateTime.Now - lastLoginTime;
            m_LoginTime.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1).pString + TimeCal(spend.TotalSeconds);
        }
        else
        {
            // A zero login time goes through TimeCal's last branch and shows "0" plus entry 2.
            m_LoginTime.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1).pString + TimeCal(0);
        }
        long lLeaderuUniqueID = foundData.lLeader;
        // lLeader only decides whether an icon is shown; the icon comes from the first entry of
        // AdventurerList, so that list needs at least one entry whenever lLeader is non-zero.
        if (lLeaderuUniqueID != 0)
        {
            TELRELIN.GameData._ADVENTURERDATA_ adventurerData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ADVENTURERDATA_>.GetData(foundData.AdventurerList[0].uAdventurerID);
            if (adventurerData != null)
            {
                NGUITools.SetActive(m_Leader.gameObject, true);
                // Head photos come from one shared atlas loaded by path; the sprite name is the
                // adventurer table's pSprite.
                m_Leader.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_Leader.spriteName = adventurerData.pSprite;
            }
            else
            {
                NGUITools.SetActive(m_Leader.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_Leader.gameObject, false);
        }
    }

    public void SetNullData()
    {
        // Shows string entry 39 in place of a name; the leader icon is left as it was.
        m_NameLabel.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(39).pString;
        m_Level.text = string.Empty;
        m_LoginTime.text = string.Empty;
        AddBtn.SetActive(false);
    }

    IEnumerator OpeningEffect()
    {
        float fScaleTime = 0.3f;
        Vector3 ScaleSize = new Vector3(-0.99f, -0.99f, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < fScaleTime)
        {
            // Linear blend over 0.3 s: at 0.15 s the factor is 0.5, giving StartScale minus
            // (0.495,0.495,0).
            float fFactor = (Time.time - fStartTime) / fScaleTime;
            transform.localScale = StartScale + ScaleSize * (1- fFactor);
            yield return new WaitForEndOfFrame();
        }
        // The loop can stop short of factor 1, so the exact final scale is set here.
        transform.localScale = StartScale;
    }

    void AddFriendApply()
    {
        // Passes whatever SetData stored, which is empty if no data was set.
        m_FriendWndControll.AddFrienApply(m_id);
    }

    string TimeCal(double time)
    {
        string text = string.Empty;
        // Thresholds are strict and results truncated. 86,400 s falls to the hours branch as 24
        // with entry 4, 90,000 s gives 1 with entry 5, and 90 s gives 1 with entry 3.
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
}
