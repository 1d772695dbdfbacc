/*
 * Drives a ranking window: it lays out rows for one of five ranking types from lists already held
 * in GData.PlayerParams, and lets the player switch type, open person, PVP and guild detail
 * panels, and apply to or withdraw from a guild. Switching type posts a C2M_GetRank request and
 * sets m_MenuLock, while RankResponse clears the lock and rebuilds the rows through LoadRank.
 * m_NowScene records which panel is in front, and TouchBack uses it to close just that layer, or
 * the whole window when at MAIN. The order menu and the person information panel open and close
 * with coroutine tweens timed by m_fMoveSpeed, measured from resting values that Init captures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class RankWndControl : MonoBehaviour
{
    /// <summary>
    /// Layers of the window; the value held in m_NowScene decides what TouchBack closes, and TIP
    /// has no case there, so a back press in that scene does nothing.
    /// </summary>
    public enum Scene
    {
        MAIN,
        PERSONDETAIL,
        GUILDDETAIL,
        TIP,
        ORDER,
        PERSONMAIL,
        PERSONINFO,
		PVPDETAIL
    }

    public UILabel      m_RankTitleName;
    public UILabel      m_RankName;
    public UILabel      m_RankLevel;
    public UILabel      m_RankInfo;
    public UILabel      m_RankDetail;
    public UILabel      m_EffectTime;
    public UILabel      m_BackTitle;
    public GameObject   m_RankOrderList;
    public UIPanel      m_RankPanel;
    public GameObject   m_RankGrid;
    public GameObject   m_RankOrderPerson;
    public GameObject   m_RankOrderGuild;
	public GameObject   m_RankOrderPVP;
    public GameObject   m_PersonInformation;
    public GameObject   m_RankGuildBtn;
	public GameObject   m_RankPVPBtn;
    /// <summary>
    /// Template row that LoadRank clones once per ranking entry; the template itself is never
    /// reparented or filled.
    /// </summary>
    public RankSet      m_CacheRank;

    public float        m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Duration in seconds of every tween in this class: each loop runs while elapsed time is below
    /// this value and then snaps to the end pose.
    /// </summary>
    public float        m_fMoveSpeed = 0.1f;
	
	/// <summary>
	/// Resting scale of the order menu, captured by Init before it shrinks the menu; OrderOpen
	/// grows back to it and OrderClose shrinks from it.
	/// </summary>
	private Vector3 OrderStartScale;
    /// <summary>
    /// World position where the person information panel rests when shown, captured by Init before
    /// it moves the panel 655 units left.
    /// </summary>
    private Vector3 PersonInformationStartPos;
	
    public FriendWndControll m_FriendWndControll;
    public MainScreenControll m_MainScreenControll;
    public PersonDetail m_PersonDetail;
    public GuildDetail m_GuildDetail;

    /// <summary>
    /// Set when a rank or guild request is posted or the order menu starts opening; cleared by
    /// RankResponse, GuildActiveResponse, OnTimeout and the end of OrderOpen, so a second tap
    /// during that time is ignored.
    /// </summary>
    private bool                m_MenuLock = false;
    /// <summary>
    /// Rows in the same order as the source list, so index i is the row placed at y = -70 * i;
    /// RankMenuOpenEffect indexes into it.
    /// </summary>
    private List<RankSet> m_RankList = new List<RankSet>();
    public Scene m_NowScene = Scene.MAIN;
    /// <summary>
    /// Ranking type on screen, 1 to 5 as handled by LoadRank; OrderTouch will not open the order
    /// menu while it is 1.
    /// </summary>
    public byte  m_cType    = 1;

    /// <summary>
    /// Closes only the front layer named by m_NowScene. PVPDETAIL goes through ClosePersonDetail
    /// because ShowPVPDetail shows the same m_PersonDetail panel.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave();
                break;
            case Scene.PERSONDETAIL:
                ClosePersonDetail();
                break;
            case Scene.GUILDDETAIL:
                CloseGuildDetail();
                break;
            case Scene.ORDER:
                OrderTouch();
                break;
            case Scene.PERSONMAIL:
                m_FriendWndControll.m_MainScreenControll.m_ChatWnd.Back();
                break;
            case Scene.PERSONINFO:
                PersonInformationEnd();
                break;
            case Scene.PVPDETAIL:
                ClosePersonDetail();
                break;
            default:
                break;
        }

    }
    
    void Init()
    {
        // The resting values must be read before the offsets below are added, or the open tweens
        // would return to the hidden pose.
        OrderStartScale = m_RankOrderList.transform.localScale;
        PersonInformationStartPos = m_PersonInformation.transform.position;
        // Shrinks the order menu to the closed pose OrderOpen starts from; with a resting scale of
        // (1, 1, 1) it becomes (0.01, 0.01, 1).
        m_RankOrderList.transform.localScale += new Vector3(-0.99f, -0.99f, 0.0f);
        m_PersonInformation.transform.position += new Vector3(-655f, 0.0f, 0.0f);

        if (GData.g_OpenGuild == true) {
            m_RankGuildBtn.SetActive(true);
        } else {
            m_RankGuildBtn.SetActive(false);
        }
		
		if( GData.g_cPVPSwitch == 1 )
		{
			m_RankPVPBtn.SetActive(true);
		}
		else
		{
			m_RankPVPBtn.SetActive(false);
		}
    }

    /// <summary>
    /// Init runs first so the resting values exist before anything animates; the first list is
    /// built from the person ranking already held in GData, with no request sent.
    /// </summary>
    public void Open()
    {
        Init();
        m_NowScene = Scene.MAIN;
        // The string found by id 1408 is used as a format pattern, and today's date in yyyy/MM/dd
        // form is passed as its argument.
        m_EffectTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1408).pString, DateTime.Now.ToString("yyyy/MM/dd"));
        LoadRank(1);
    }

    /// <summary>
    /// Rebuilds the list for one ranking type: resets the scroll, destroys the old rows, sets the
    /// header labels, then clones one row per entry of the list that the type selects.
    /// </summary>
    private void LoadRank(byte cType)
    {
        m_cType = cType;
        // Resets scrolling: the panel moves by clipRange.y while the clip center is moved back to
        // zero. For example with clipRange.y = -140 the panel shifts by -140 and the clip y
        // becomes 0, so the first row shows again.
        m_RankPanel.gameObject.transform.localPosition += new Vector3(0f, m_RankPanel.clipRange.y, 0f);
        m_RankPanel.clipRange += new Vector4(- m_RankPanel.clipRange.x, - m_RankPanel.clipRange.y, 0f, 0f);
        
        m_RankList.Clear();

        // Destroy only takes effect at the end of the frame, so DetachChildren below is what
        // empties the grid at once and keeps the old rows from staying children next to the new
        // ones.
        for (int i = 0; i < m_RankGrid.transform.childCount; i++)
        {
            Destroy(m_RankGrid.transform.GetChild(i).gameObject);
        }
        m_RankGrid.transform.DetachChildren();
        
        switch (cType)
        {
            case 1:
                //	查看人物排行榜
                m_RankTitleName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1409).pString + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1415).pString;
                m_RankName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1404).pString;
                m_RankInfo.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1406).pString;
                m_BackTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1402).pString;
                m_RankLevel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1402).pString;
                m_RankOrderPerson.SetActive(true);
                m_RankOrderGuild.SetActive(false);
                m_RankOrderPVP.SetActive(false);
                for (int i = 0; i < GData.PlayerParams.m_RankPersons.Count; i++)
                {
                    RankSet rank = (RankSet)Instantiate(m_CacheRank);
                    rank.gameObject.SetActive(true);
                    rank.gameObject.transform.parent = m_RankGrid.transform;
                    // Rows are stacked 70 units apart downward, so entry 3 sits at y = -210.
                    rank.gameObject.transform.localPosition = new Vector3(0.0f, -70.0f * i, 0.0f);
                    rank.SetPerson(GData.PlayerParams.m_RankPersons[i]);
                    // Gives each row a link back to this window.
                    rank.m_RankWndControl = this;
                    m_RankList.Add(rank);
                }
                break;
            case 2:
                //  查看公会排行
                m_RankTitleName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1410).pString + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1415).pString;
                m_RankName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1405).pString;
                m_RankInfo.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1407).pString;
                m_BackTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1412).pString;
                m_RankLevel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1402).pString;
                m_RankOrderPerson.SetActive(false);
                m_RankOrderGuild.SetActive(true);
                m_RankOrderPVP.SetActive(false);
                for (int i = 0; i < GData.PlayerParams.m_RankGuilds.Count; i++)
                {
                    RankSet rank = (RankSet)Instantiate(m_CacheRank);
                    rank.gameObject.SetActive(true);
                    rank.gameObject.transform.parent = m_RankGrid.transform;
                    rank.gameObject.transform.localPosition = new Vector3(0.0f, -70.0f * i, 0.0f);
                    rank.SetGuild(GData.PlayerParams.m_RankGuilds[i]);
                    rank.m_RankWndControl = this;
                    m_RankList.Add(rank);
                }
                break;
            // Type 3 fills from the same m_RankGuilds list and with the same guild row setup as
            // type 2; only the back title text differs.
            case 3:
                //  查看地盘排行
                m_RankTitleName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1410).pString + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1415).pString;
                m_RankName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1405).pString;
                m_RankInfo.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1407).pString;
                m_BackTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1407).pString;
                m_RankLevel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1402).pString;
                m_RankOrderPerson.SetActive(false);
                m_RankOrderGuild.SetActive(true);
                m_RankOrderPVP.SetActive(false);
                for (int i = 0; i < GData.PlayerParams.m_RankGuilds.Count; i++)
                {
                    RankSet rank = (RankSet)Instantiate(m_CacheRank);
                    rank.gameObject.SetActive(true);
                    rank.gameObject.transform.parent = m_RankGrid.transform;
                    rank.gameObject.transform.localPosition = new Vector3(0.0f, - 70.0f * i, 0.0f);
                    rank.SetGuild(GData.PlayerParams.m_RankGuilds[i]);
                    rank.m_RankWndControl = this;
                    m_RankList.Add(rank);
                }
                break;
		    case 4:
                //  查看PVP排行
                m_RankTitleName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1411).pString + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1415).pString;
                m_RankName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1404).pString;
                m_RankInfo.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1421).pString;
                m_BackTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1421).pString;
                m_RankLevel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1420).pString;
                m_RankOrderPerson.SetActive(false);
                m_RankOrderGuild.SetActive(false);
                m_RankOrderPVP.SetActive(true);
                // Types 4 and 5 both fill from m_RankPVPs with SetPVP and show the PVP order
                // header; they differ only in the label texts.
                for (int i = 0; i < GData.PlayerParams.m_RankPVPs.Count; i++)
                {
                    RankSet rank = (RankSet)Instantiate(m_CacheRank);
                    rank.gameObject.SetActive(true);
                    rank.gameObject.transform.parent = m_RankGrid.transform;
                    rank.gameObject.transform.localPosition = new Vector3(0.0f, - 70.0f * i, 0.0f);
                    rank.SetPVP(GData.PlayerParams.m_RankPVPs[i]);
                    rank.m_RankWndControl = this;
                    m_RankList.Add(rank);
                }
                break;
		    case 5:
                //  查看PVP排行（获胜数）
                m_RankTitleName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1411).pString + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1415).pString;
                m_RankName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1404).pString;
                m_RankInfo.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1421).pString;
                m_BackTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1420).pString;
                m_RankLevel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1420).pString;
                m_RankOrderPerson.SetActive(false);
                m_RankOrderGuild.SetActive(false);
                m_RankOrderPVP.SetActive(true);
                for (int i = 0; i < GData.PlayerParams.m_RankPVPs.Count; i++)
                {
                    RankSet rank = (RankSet)Instantiate(m_CacheRank);
                    rank.gameObject.SetActive(true);
                    rank.gameObject.transform.parent = m_RankGrid.transform;
                    rank.gameObject.transform.localPosition = new Vector3(0.0f, - 70.0f * i, 0.0f);
                    rank.SetPVP(GData.PlayerParams.m_RankPVPs[i]);
                    rank.m_RankWndControl = this;
                    m_RankList.Add(rank);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns the main camera back on, returns the friend window to its main menu scene, and
    /// destroys this window's GameObject, which ends its running coroutines too.
    /// </summary>
    private void Leave()
    {
        GData.m_CameraMain.gameObject.SetActive(true);
        m_FriendWndControll.m_NowScene = FriendWndControll.Scene.MAINMENU;
        Destroy(gameObject);
    }

    /// <summary>
    /// Reply handler for the rank requests below: releases the lock, then rebuilds the list for the
    /// type passed in.
    /// </summary>
    public void RankResponse(byte cType)
    {
        m_MenuLock = false;
        LoadRank(cType);
    }

    /// <summary>
    /// Shows the shared detail panel for a person row and marks PERSONDETAIL, so a back press hides
    /// it again.
    /// </summary>
    public void ShowPersonDetail(M2C_DB_RANKPERSON_DATA data)
    {
        m_NowScene = Scene.PERSONDETAIL;
        m_PersonDetail.SetData(data);
        m_PersonDetail.gameObject.SetActive(true);
    }
    
    void ClosePersonDetail()
    {
        m_PersonDetail.gameObject.SetActive(false);
        m_NowScene = Scene.MAIN;
    }

	/// <summary>
	/// Shows the same m_PersonDetail panel as ShowPersonDetail but fills it through SetData2 with
	/// PVP data.
	/// </summary>
	public void ShowPVPDetail(M2C_DB_RANKPVP_DATA data)
	{
		m_NowScene = Scene.PVPDETAIL;
        m_PersonDetail.SetData2(data);
        m_PersonDetail.gameObject.SetActive(true);
	}
    /// <summary>
    /// The panel is activated and filled before the slide-in starts, so it has its data while it
    /// moves in from the left.
    /// </summary>
    public void PersonInformationShow(M2C_RequestFriendInfo data)
    {
        m_NowScene = Scene.PERSONINFO;
        m_PersonInformation.SetActive(true);
        m_PersonInformation.GetComponent<FriendInformation>().UpdateInfoData(data);
        StartCoroutine(PersonInformationOpen());
    }
    /// <summary>
    /// Slides the information panel out; m_NowScene returns to PERSONDETAIL at once, before the
    /// slide finishes.
    /// </summary>
    public void PersonInformationEnd()
    {
        m_NowScene = Scene.PERSONDETAIL;
        StartCoroutine(PersonInformationClose());
    }
    /// <summary>
    /// Both outcomes show pMsg in a dialog; only the title string differs, and IsCancel is passed
    /// as both dialog callbacks.
    /// </summary>
    public void AddFriendApplyResponse(bool bIsSuccess, string pMsg)
    {
        if (bIsSuccess)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, pMsg, IsCancel, IsCancel);
        }
        else
        { 
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, pMsg, IsCancel, IsCancel);
        }
    }
    /// <summary>
    /// Toggles the order menu. Opening needs the lock to be free and takes it until OrderOpen ends;
    /// closing starts OrderClose without checking the lock, and m_NowScene stays ORDER until that
    /// coroutine finishes.
    /// </summary>
    void OrderTouch()
    {
        if (m_cType == 1)
        {
            return;
        }
        if (m_NowScene != Scene.ORDER)
        {
            if (m_MenuLock == true)
            {
                return;
            }
            m_MenuLock = true;
            m_RankOrderList.SetActive(true);
            m_NowScene = Scene.ORDER;
            StartCoroutine(OrderOpen());
        }
        else 
        {
            StartCoroutine(OrderClose());
        }

    }
    /// <summary>
    /// Requests the person ranking, type 1; unlike the other type switches it does not close an
    /// open order menu first.
    /// </summary>
    void PersonLevel()
    {
        if (m_MenuLock == true)
        {
            return;
        }
        m_MenuLock = true;
        C2M_GetRank sendmsg = new C2M_GetRank();
        sendmsg.cType = 1;
        NetworkTask.PostPacket(sendmsg, this);
    }
    /// <summary>
    /// If the order menu is open, OrderTouch starts closing it before the request goes out. The
    /// type sent matches LoadRank case 2, which builds rows from m_RankGuilds.
    /// </summary>
    void GuildLevel()
    {
        if (m_NowScene == Scene.ORDER)
        {
            OrderTouch();
        }
        if (m_MenuLock == true)
        {
            return;
        }
        m_MenuLock = true;
        C2M_GetRank sendmsg = new C2M_GetRank();
        sendmsg.cType = 2;
        NetworkTask.PostPacket(sendmsg, this);
    }
    /// <summary>
    /// Same steps as GuildLevel, asking for type 4, which LoadRank builds from m_RankPVPs with the
    /// PVP labels.
    /// </summary>
    void PVPScore()
    {
        if (m_NowScene == Scene.ORDER)
        {
            OrderTouch();
        }
        if (m_MenuLock == true)
        {
            return;
        }
        m_MenuLock = true;
        C2M_GetRank sendmsg = new C2M_GetRank();
        sendmsg.cType = 4;
        NetworkTask.PostPacket(sendmsg, this);
    }
    /// <summary>
    /// Same steps as PVPScore but with type 5, which LoadRank builds from the same m_RankPVPs list
    /// under different label texts.
    /// </summary>
    void PVPWins()
    {
        if (m_NowScene == Scene.ORDER)
        {
            OrderTouch();
        }
        if (m_MenuLock == true)
        {
            return;
        }
        m_MenuLock = true;
        C2M_GetRank sendmsg = new C2M_GetRank();
        sendmsg.cType = 5;
        NetworkTask.PostPacket(sendmsg, this);
    }
    /// <summary>
    /// Same steps as GuildLevel with type 3, whose rows LoadRank also builds from m_RankGuilds.
    /// </summary>
    void GuildTerritory()
    {
        if (m_NowScene == Scene.ORDER)
        {
            OrderTouch();
        }
        if (m_MenuLock == true)
        {
            return;
        }
        m_MenuLock = true;
        C2M_GetRank sendmsg = new C2M_GetRank();
        sendmsg.cType = 3;
        NetworkTask.PostPacket(sendmsg, this);
    }
    /// <summary>
    /// Stores the guild in the detail panel and marks GUILDDETAIL so TouchBack calls
    /// CloseGuildDetail.
    /// </summary>
    public void ShowGuildDetail(M2C_DB_GUILD_DATA GuildData)
    {
        m_NowScene = Scene.GUILDDETAIL;
        m_GuildDetail.SetData(GuildData);
        m_GuildDetail.gameObject.SetActive(true);
    }
    void CloseGuildDetail()
    {
        m_NowScene = Scene.MAIN;
        m_GuildDetail.gameObject.SetActive(false);
    }
    /// <summary>
    /// If the player's member record already points at this guild with cType 0, the tap withdraws
    /// that application; otherwise it applies to the guild. The lock is released when the
    /// server reply arrives, or on timeout.
    /// </summary>
    public void GuildActive(M2C_DB_GUILD_DATA data)
    {
        //  取消对未审核的公会的申请  ----这里主要是防止发送两次取消申请包
        if (m_MenuLock == true)
        {
            return;
        }
        m_MenuLock = true;
        if (GData.PlayerParams.m_Member.lGuildID == data.lUniqueID && GData.PlayerParams.m_Member.cType == 0)
        {
            C2M_CancelApply cs  = new C2M_CancelApply();
            cs.lGuildID         = data.lUniqueID;
            NetworkTask.PostPacket(cs, this);
        }
        else 
        {
            C2M_GuildApply cs   = new C2M_GuildApply();
            cs.lGuildID         = data.lUniqueID;
            NetworkTask.PostPacket(cs, this);
        }
    }
    /// <summary>
    /// Success refreshes the guild detail from its own stored data so the apply or withdraw button
    /// shows the new state. On failure m_MenuLock is also cleared and the message is shown.
    /// </summary>
    public void GuildActiveResponse(bool bIsSuccess, string pMsg)
    {
        if (bIsSuccess == true)
        { 
            m_MenuLock = false;
            m_GuildDetail.SetData(m_GuildDetail.GuildData);
        }
        else 
        {
            m_MenuLock = false;
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                pMsg, IsCancel, IsCancel);
        }
    }
    /// <summary>
    /// Callback for both buttons of the dialogs this class opens; it has no side effects.
    /// </summary>
    bool IsCancel()
    {
        return true;
    }
    /// <summary>
    /// Releases the request lock so the window takes taps again when no reply arrives.
    /// </summary>
    void OnTimeout()
    {
        m_MenuLock = false;
    }

    /// <summary>
    /// Waits fDelayTime seconds, then slides row nIndex in from 700 units left to x = 0. At half of
    /// m_fMoveSpeed the factor is 0.5 and the row is at x = -350; the last line sets the exact end
    /// pose, which the loop can miss.
    /// </summary>
    IEnumerator RankMenuOpenEffect(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        Vector3 MovDis = new Vector3(-700f, 0.0f, 0.0f);
        Vector3 StartPos
            = new Vector3(0.0f
                , m_RankList[nIndex].gameObject.transform.localPosition.y
                , m_RankList[nIndex].gameObject.transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_RankList[nIndex].gameObject.transform.localPosition = StartPos + MovDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_RankList[nIndex].gameObject.transform.localPosition = StartPos;
    }
	
	/// <summary>
	/// Grows the order menu from its resting scale minus 0.99 back to the resting scale; the lock
	/// taken by OrderTouch is released only when the growth is done.
	/// </summary>
	IEnumerator OrderOpen()
    {
        Vector3 ZoomSize = new Vector3(- 0.99f, - 0.99f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_RankOrderList.transform.localScale = OrderStartScale + ZoomSize * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MenuLock = false;
        m_RankOrderList.transform.localScale = OrderStartScale;
    }
    
    /// <summary>
    /// Reverses OrderOpen: the scale moves toward resting minus 0.99, then the menu is deactivated
    /// and the scene returns to MAIN.
    /// </summary>
    IEnumerator OrderClose()
    {
        Vector3 ZoomSize = new Vector3(- 0.99f, - 0.99f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_RankOrderList.transform.localScale = OrderStartScale + ZoomSize * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_RankOrderList.transform.localScale = OrderStartScale + ZoomSize;
        m_RankOrderList.SetActive(false);
        m_NowScene = Scene.MAIN;
    }
    
    /// <summary>
    /// Moves the panel in world space from 655 units left of its resting position to that position,
    /// the same offset Init applied.
    /// </summary>
    IEnumerator PersonInformationOpen()
    {
        Vector3 PersonMessageMoveDis = new Vector3(-655f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_PersonInformation.transform.position = PersonInformationStartPos + PersonMessageMoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_PersonInformation.transform.position = PersonInformationStartPos;
    }

    /// <summary>
    /// Moves the panel back to 655 units left of its resting position, which is where Init placed
    /// it, and deactivates it there so the next open starts from the same pose.
    /// </summary>
    IEnumerator PersonInformationClose()
    {
        Vector3 PersonMessageMoveDis = new Vector3(-655f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_PersonInformation.transform.position = PersonInformationStartPos + PersonMessageMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_PersonInformation.transform.position = PersonInformationStartPos + PersonMessageMoveDis;
        m_PersonInformation.SetActive(false);
    }
}
