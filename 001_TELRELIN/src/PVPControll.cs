/*
 * Runs a PVP screen built from four panels (main, team edit, adventurer select, ready to battle)
 * and an adventurer detail popup, each slid in and out by timed coroutines. A transition sets
 * m_MenuLock and starts a leave coroutine that slides the current panel off. That coroutine then
 * either opens the next panel or hands control to another window, chosen by a string argument, and
 * the slide coroutines clear the lock again. Team slots are three parallel long arrays indexed by
 * slot; they are seeded from adventurer flag bits and sent to the server by TeamOK. Server replies
 * come back through the public rec methods, which fill the ready-to-battle labels and switch to
 * that panel. init must run before any panel slide, because those coroutines animate relative to
 * the start positions it records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class PVPControll : MonoBehaviour 
{
    /// <summary>
    /// The current view. ChangeScene and TouchBack switch on it to pick the matching leave method.
    /// SELECTMSG has no case in either switch, so both do nothing while the adventurer detail popup
    /// is open.
    /// </summary>
    public enum Scene
    {
        MAIN,
        TEAMEDIT,
        ADVENTURERSELECT,
        READYTOBATTLE,
        SELECTMSG,
    }
	
	/// <summary>
	/// Receives setMapID before a match and StartOpen when leaving for the map. Several default
	/// leave cases destroy its whole game object after loading another window.
	/// </summary>
	public VestigesWndControll m_VestigesWndControll;
    /// <summary>
    /// Used directly by TeamEditLeave, ListLeaveEffect and GoBuyPoint. PVPControllLeaveEffect and
    /// ReadyBattleLeaveEffect reach the main screen through m_VestigesWndControll instead.
    /// </summary>
    public MainScreenControll m_MainScreenControll;

    public GameObject m_PVPMain;
    public GameObject m_PVPTeamEdit;
    public GameObject m_PVPAdventurerSelect;
    public GameObject m_PVPReadyToBattle;
    public GameObject m_PVPTitle;
    public GameObject m_PVPMenu;
    public GameObject m_PVPInfo;
    public GameObject m_PVPPlayerInfo;
    public GameObject m_PVPPlayerReport;

    public GameObject m_TeamTitle;
    public GameObject m_TeamEditTeam;

    public GameObject m_ReadyToBattleTitle;
    public GameObject m_ReadyToBattleMenu;
    public GameObject m_ReadyToBattleBtn;

    public UILabel m_PVPTimes;

    /// <summary>
    /// Resting positions recorded by init. The slide coroutines place panels at these plus an
    /// offset and snap back to them at the end, so they must be captured while the panels still sit
    /// in place.
    /// </summary>
    private Vector3 TitleStartPos;
    private Vector3 MenuStartPos;

    private Vector3 TeamTitleStartPos;
    private Vector3 TeamMenuStartPos;

    private Vector3 AdventurerTitleStartPos;
    private Vector3 AdventurerMenuStartPos;

    private Vector3 m_ListTitleStartPos;
    private Vector3 m_ListMenuStartPos;
    /// <summary>
    /// Local position and clip range of the list panel, captured once in init. ListLeaveEffect
    /// restores both, so the next list opens aligned with page 0 and a matching clip window.
    /// </summary>
    private Vector3 m_ListPanelStartPos;
    private Vector3 MessageStartPos;
    /// <summary>
    /// Panel local position at the last page recount. SelectAdventurerDrag only recounts m_nNowPage
    /// when the panel has moved away from this value.
    /// </summary>
    private Vector3 m_DragPanelRecordPos;
    private Vector4 m_ListPanelClip;

    private Vector3 ReadyToBattleTitleStartPos;
    private Vector3 ReadyToBattleMenuStartPos;
    private Vector3 ReadyToBattleBtnStartPos;
    /// <summary>
    /// Set by the transition entry points and cleared by the slide coroutines when they finish.
    /// While it is true, the guarded leave and select methods return at once, which stops a second
    /// tap from starting an overlapping slide. ListLeave and ListLeave2 neither check nor set it.
    /// </summary>
    private bool m_MenuLock;

    /// <summary>
    /// Zero-based index of the adventurer list page in view. Page n sits at panel x = n * -600.
    /// </summary>
    private int m_nNowPage;
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Duration in seconds of each slide. Each coroutine divides elapsed time by it, so a larger
    /// value gives a slower animation despite the name.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;
    /// <summary>
    /// Horizontal drag delta above which SelectAdventurerDrag treats a drag as a flick to the next
    /// or previous page.
    /// </summary>
    private float m_fDragSensitivity = 10;
    public GameObject m_LeftPageBtn;
    public GameObject m_RightPageBtn;
    public PVPControll.Scene m_NowScene;
    public PageBtnOnControll m_OrgPageBtnControll;
    public Order m_Order;
 
    private PageBtnOnControll m_PageBtnOnControll;
    /// <summary>
    /// One dot per list page, built by LoadAdventurer. SelectAdventurerDrag uses its Count as the
    /// page count.
    /// </summary>
    private List<PagePoint> m_PageBtnList = new List<PagePoint>();
    /// <summary>
    /// List cells keyed by grid index. The keys cover 0 to Count-1 with no gaps, because each index
    /// below the filtered list length gets a cell. That lets AdventurerListUpdate use the key
    /// indexer as a position.
    /// </summary>
    private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();
    /// <summary>
    /// Sprite and animation pairs for the team shown on the main panel; index 0 goes with the PVPFA
    /// slot, 1 with PVPMA, 2 with PVPMA2.
    /// </summary>
    public UISprite[] m_PVPMemberSprite;
    public UISpriteAnimation[] m_PVPMemberAnime;

    /// <summary>
    /// Working team under edit, one adventurer unique ID per slot: index 0 matches
    /// EAdventurerFlag.PVPFA, 1 PVPMA, 2 PVPMA2. A value of 0 means an empty slot. pvpDefaultMember
    /// holds the team read from the flag bits. pvpOutMember holds the ID each slot had before its
    /// latest replacement. TeamOK sends pvpMember and pvpOutMember together.
    /// </summary>
    private long[] pvpMember = new long[3];
    private long[] pvpOutMember = new long[3];
    private long[] pvpDefaultMember = new long[3];
    public SetPVPTeamData m_PVPTeamList;
    public UILabel m_TeamEffect;
    public UILabel m_Explain;
    public UISprite m_PVPMainBackground;

    //PVP玩家资料
    public UILabel m_PlayerInfoAllBattle;
    public UILabel m_PlayerInfoAllWin;
    public UILabel m_PlayerInfoAllLose;
    public UILabel m_PlayerInfoBestScore;
    public UILabel m_PlayerInfoBestRank;
    public UILabel m_PlayerInfoNowScore;
    public UILabel m_PlayerInfoNowRank;

    public GameObject m_SubTitle;

    public GameObject m_Menu;
    public GameObject m_MenuObj;
    public GameObject m_MenuGrid;
    public UIPanel m_MenuPanel;
    public UILabel m_OrderLabel;

    public UIPanel m_ListPanel;
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public GameObject m_Grid;
    public GameObject m_Page;
    public AdventurerMessageSet m_AdventurerMessageSet;
    /// <summary>
    /// Read only by SelectAdventurerDrag, where it must be true for a slow, short drag to recount
    /// the current page.
    /// </summary>
    private bool m_bIsOpen = false;
    /// <summary>
    /// Set by the page button and arrow handlers before they start ListDrageEffect. The coroutine
    /// then neither animates the highlight dot nor adds to m_nNowPage, because those callers have
    /// already done both.
    /// </summary>
    private bool m_bIsPageBtn = false;
    /// <summary>
    /// True while ListDrageEffect scrolls. A new scroll request during that time ends without
    /// moving, and the page handlers refuse input.
    /// </summary>
    private bool m_bIsMoving = false;
    /// <summary>
    /// Number of list pages, computed in LoadAdventurer; never below 1.
    /// </summary>
    private int m_DisplayPage = 0;

    /// <summary>
    /// Set when MsgSelect changes a slot. TeamOK posts the team update only when it is set;
    /// otherwise it just slides back to main.
    /// </summary>
    private bool bUpdatePVPMember = false;
    /// <summary>
    /// EAdventurerFlag value of the slot being filled. Set by LeaderSelect, MateSelect or
    /// Mate2Select and read by MsgSelect.
    /// </summary>
    private uint uNowSet;
    /// <summary>
    /// True when SetMainPVPMember found no PVPFA adventurer with game data. While it is true,
    /// ClickMapPoint refuses to start a match.
    /// </summary>
    private bool m_PVPLock = false;

    public UILabel m_RefreshCost;
    public UILabel m_PlayerNowRank;
    public UILabel m_PlayerNowScore;
    public UILabel m_PlayerAllBattle;
    public UILabel m_PlayerAllWin;
    public UILabel m_PlayerPecu;
    public UILabel m_PlayerPecuContext;
    /// <summary>
    /// Player-side member displays on the ready-to-battle panel, indexed like the team slots and
    /// filled from pvpDefaultMember.
    /// </summary>
    public AdventurerForShow[] m_PlayerMember;
    public GameObject[] m_PlayerMemberObj;
    public UISprite m_BtnBackground2;
    public UISprite m_BtnBackground;

    public UILabel m_EnemyName;
    public UILabel m_EnemyNowRank;
    public UILabel m_EnemyNowScore;
    public UILabel m_EnemyAllBattle;
    public UILabel m_EnemyAllWin;
    public UILabel m_EnemyPecu;
    public UILabel m_EnemyPecuContext;
    /// <summary>
    /// Enemy-side member displays on the ready-to-battle panel. recGetPVPEnemyData fills the
    /// sprite, frame type and active state per slot.
    /// </summary>
    public UISprite[] m_EnemyMemberSprite;
    public UISprite[] m_EnemyMemberType;
    public GameObject[] m_EnemyMemberObj;
    public UILabel m_PVPTimes2;
    public GameObject m_TipBtn;

    // Use this for initialization
	void Start () 
	{
        
	}
	
	// Update is called once per frame
	void Update () 
	{
        
	}

    /// <summary>
    /// Records each panel's resting position and the list panel clip. It then pushes the main title
    /// 670 units left and the menu 450 units right, so PVPControllOpenEffect can slide them in from
    /// there. Only the main panel is left active.
    /// </summary>
    private void init()
    {
        TitleStartPos = m_PVPTitle.transform.position; 
        MenuStartPos = m_PVPMenu.transform.position;

        TeamTitleStartPos = m_TeamTitle.transform.position;
        TeamMenuStartPos = m_TeamEditTeam.transform.position;

        m_ListTitleStartPos = m_ListTitle.transform.position;
        m_ListMenuStartPos = m_ListMenu.transform.position;
        m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
        MessageStartPos = m_AdventurerMessageSet.transform.position;
        m_ListPanelClip = m_ListPanel.clipRange;

        ReadyToBattleTitleStartPos = m_ReadyToBattleTitle.transform.position;
        ReadyToBattleMenuStartPos = m_ReadyToBattleMenu.transform.position;
        ReadyToBattleBtnStartPos = m_ReadyToBattleBtn.transform.position;

        m_PVPTitle.transform.position += new Vector3(-670, 0, 0);
        m_PVPMenu.transform.position += new Vector3(450, 0, 0);

        m_PVPMain.SetActive(true);
        m_PVPTeamEdit.SetActive(false);
        m_PVPAdventurerSelect.SetActive(false);
        m_PVPReadyToBattle.SetActive(false);

        m_PVPMainBackground.atlas = GData.dataLoadManager.LoadObject("Data/bat004/bat004").GetComponent<UIAtlas>();
        m_PVPMainBackground.spriteName = "031";

        // The CN server types, and a local build with the LOCAL_CN setting, switch both button
        // backgrounds to another atlas. Other server types keep the atlas set in the prefab.
        if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN ||
           (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
        {
            m_BtnBackground.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
            m_BtnBackground2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
        }

        m_TipBtn.SetActive(true);

    }

    //复位label
    private void CleanLabel()
    {
        // Blanks both sides of the ready-to-battle view and hides all six member slots. A panel
        // opened before any enemy reply therefore shows no earlier data.
        m_RefreshCost.text = string.Empty;
        m_PlayerNowRank.text = string.Empty;
        m_PlayerNowScore.text = string.Empty;
        m_PlayerAllBattle.text = string.Empty;
        m_PlayerAllWin.text = string.Empty;
        m_PlayerPecu.text = string.Empty;
        m_PlayerPecuContext.text = string.Empty;
        m_PlayerMemberObj[0].SetActive(false);
        m_PlayerMemberObj[1].SetActive(false);
        m_PlayerMemberObj[2].SetActive(false);

        m_EnemyName.text = string.Empty;
        m_EnemyNowRank.text = string.Empty;
        m_EnemyNowScore.text = string.Empty;
        m_EnemyAllBattle.text = string.Empty;
        m_EnemyAllWin.text = string.Empty;
        m_EnemyPecu.text = string.Empty; ;
        m_EnemyPecuContext.text = string.Empty;
        m_EnemyMemberObj[0].SetActive(false);
        m_EnemyMemberObj[1].SetActive(false);
        m_EnemyMemberObj[2].SetActive(false);
    }
    //设置默认值
    private void setDefaultMember()
    {
        // Copies each owned adventurer carrying a PVP flag bit into both the default slot and the
        // working slot: PVPFA to 0, PVPMA to 1, PVPMA2 to 2. Because of the else-if chain, an
        // adventurer with several bits only fills its first matching slot. A slot with no flagged
        // adventurer keeps whatever it held before, and a later flagged adventurer overwrites an
        // earlier one.
        foreach (var item in GData.PlayerParams.m_AdventurerList.Values)
        {
            if((item.uFlag & (uint)EAdventurerFlag.PVPFA) != 0)
            {
                pvpDefaultMember[0] = (long)item.lUniqueID;
                pvpMember[0] = (long)item.lUniqueID;

                // The slot IDs are stored before these lookups, so a missing adventurer or
                // peculiarity entry only skips the player peculiarity labels.
                _ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(item.uAdventurerID);
                if (advData == null)
                    continue;
                _PECULIARITYDATA_ pecuData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(item.uPecuiliarity);
                if (pecuData == null)
                    continue;

                m_PlayerPecu.text = pecuData.pName;
                m_PlayerPecuContext.text = pecuData.pDetail;
            }
            else if ((item.uFlag & (uint)EAdventurerFlag.PVPMA) != 0)
            {
                pvpDefaultMember[1] = (long)item.lUniqueID;
                pvpMember[1] = (long)item.lUniqueID;
            }
            else if ((item.uFlag & (uint)EAdventurerFlag.PVPMA2) != 0)
            {
                pvpDefaultMember[2] = (long)item.lUniqueID;
                pvpMember[2] = (long)item.lUniqueID;
            }
        }
    }

    /// <summary>
    /// Exposes m_MenuLock so other components can tell whether a transition is in progress.
    /// </summary>
    public bool IsBtnLock
    {
        get
        {
            return m_MenuLock;
        }
    }

    /// <summary>
    /// Builds and shows the main panel. init comes first because the closing slide starts from the
    /// offset it applies and animates toward the positions it records. The lock drops when that
    /// slide ends.
    /// </summary>
    public void PVPControllOpen()
    {
        init();
        CleanLabel();
        SetMainPVPMember();
        setPVPMainPage();
        setPVPReportData();
        StartCoroutine(PVPControllOpenEffect());
    }
    /// <summary>
    /// Posts a rank request. ClickPlayerInfoBtn shows "--" until setNowRank writes the value.
    /// </summary>
    private void getNowRank()
    {
        C2M_GetPVPRank data = new C2M_GetPVPRank();
        NetworkTask.PostPacket(data);
    }
    public void setNowRank(int nRank)
    {
        m_PlayerInfoNowRank.text = nRank.ToString();
    }
    /// <summary>
    /// Leaves the PVP screen for the window named pNextWnd, from whichever panel is current. Each
    /// leave method passes the name to its slide coroutine, whose default case loads that window.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowScene)
        {
            case PVPControll.Scene.MAIN:
                Leave(pNextWnd);
                break;
            case PVPControll.Scene.TEAMEDIT:
                TeamEditLeave2(pNextWnd);
                break;
            case PVPControll.Scene.ADVENTURERSELECT:
                ListLeave2(pNextWnd);
                break;
            case PVPControll.Scene.READYTOBATTLE:
                ReadyBattleLeave2(pNextWnd);
                break;
        }
    }
    /// <summary>
    /// Steps back one level: main to the map, team edit and ready to battle to main, and the list
    /// to team edit.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case PVPControll.Scene.MAIN:
                MainLeave();
                break;
            case PVPControll.Scene.TEAMEDIT:
                TeamEditLeave();
                break;
            case PVPControll.Scene.ADVENTURERSELECT:                
                ListLeave();//List is TeamEdit
                break;
            case PVPControll.Scene.READYTOBATTLE:
                ReadyBattleLeave();
                break;
        }
    }
    private void Leave(string pNextWnd)
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        StartCoroutine(PVPControllLeaveEffect(pNextWnd));
    }
    /// <summary>
    /// The "Map" case of PVPControllLeaveEffect reopens the vestiges window and destroys this
    /// object.
    /// </summary>
    private void MainLeave()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        StartCoroutine(PVPControllLeaveEffect("Map"));
    }
    /// <summary>
    /// Leaving team edit discards unsaved picks by zeroing the working slots. The next
    /// ClickPVPTeamEdit refills them from the flag bits through setDefaultMember.
    /// </summary>
    private void TeamEditLeave()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        resetPVPMember();

        StartCoroutine(TeamEditLeave("Back"));
    }
    private void TeamEditLeave2(string NextWnd)
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        resetPVPMember();

        StartCoroutine(TeamEditLeave(NextWnd));

    }
    public void ReadyBattleLeave()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        StartCoroutine(ReadyBattleLeaveEffect("Back"));
    }
    private void ReadyBattleLeave2(string pNextWnd)
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        StartCoroutine(ReadyBattleLeaveEffect(pNextWnd));
    }

    /// <summary>
    /// Zeroes the three working slots and leaves pvpDefaultMember untouched.
    /// </summary>
    private void resetPVPMember()
    {
        if (pvpMember[0] != 0)pvpMember[0] = 0;
        if (pvpMember[1] != 0)pvpMember[1] = 0;
        if (pvpMember[2] != 0) pvpMember[2] = 0;
    }
   
    

    private void ClickInfoBtn()
    {
        m_PVPInfo.SetActive(true);
    }
    /// <summary>
    /// Fills the player info popup from cached PVP stats. The current rank comes from a fresh
    /// server request, so its label shows "--" until setNowRank is called.
    /// </summary>
    private void ClickPlayerInfoBtn()
    {
        m_PlayerInfoNowRank.text = "--";
        getNowRank();
        m_PlayerInfoAllBattle.text = GData.PlayerParams.m_PVPInfoData.uAllBattle.ToString();
        m_PlayerInfoAllWin.text = GData.PlayerParams.m_PVPInfoData.uWin.ToString();
        m_PlayerInfoAllLose.text = GData.PlayerParams.m_PVPInfoData.uLose.ToString();
        m_PlayerInfoBestScore.text = GData.PlayerParams.m_PVPInfoData.uBestScore.ToString();
        m_PlayerInfoBestRank.text = GData.PlayerParams.m_PVPInfoData.uBestRank.ToString();
        m_PlayerInfoNowScore.text = GData.PlayerParams.m_PVPInfoData.uScore.ToString();
        
        m_PVPPlayerInfo.SetActive(true);
    }
    /// <summary>
    /// Seeds the working team from the flag bits and draws it before sliding the main panel out
    /// toward team edit.
    /// </summary>
    private void ClickPVPTeamEdit()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        setDefaultMember();
        SetPVPTeamData(true);
        StartCoroutine(PVPControllLeaveEffect("TeamEdit"));
    }
    /// <summary>
    /// Rebuilds the battle report list from scratch. Unity defers Destroy to the end of the frame,
    /// so DetachChildren follows the loop. Without it, the old rows would still be children of the
    /// grid while the new ones are added.
    /// </summary>
    public void setPVPReportData()
    {
        for (int i = 0; i < m_MenuGrid.transform.childCount; i++)
        {
            Destroy(m_MenuGrid.transform.GetChild(i).gameObject);
        }
        m_MenuGrid.transform.DetachChildren();

        GameObject obj = null;
        PVPReport pvpReport = null;
        int nCount = 0;

        // Shows at most 10 log entries, in the collection's enumeration order, stacked 185 units
        // apart: entry 0 at y -20, entry 1 at -205, entry 9 at -1685.
        foreach (var item in GData.PlayerParams.m_PVPBattleLog)
        {
            obj = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/PVPReport")) as GameObject;
            pvpReport = obj.GetComponent<PVPReport>();
            obj.transform.parent = m_MenuGrid.transform;
            obj.transform.localPosition = new Vector3(-5, -185 * nCount - 20, 0);
            pvpReport.setData(item.Value);
            nCount++;

            if (nCount >= 10)
                break;
        }
        // Resets the scroll offset and clip so the rebuilt list starts at its top, then hides the
        // report popup.
        m_MenuObj.transform.localPosition = new Vector3(-5, -44, -1);
        m_MenuPanel.clipRange = new Vector4(0, 0, 630 , 630);
        m_MenuPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;

        ReportCancel();
    }
	
	/// <summary>
	/// Shows matches left out of 5. The used count only counts when its timestamp, read as DateTime
	/// ticks, falls on today's local date; otherwise all 5 are shown as left. Example: cPVPTimes 2
	/// with today's timestamp gives "3/5".
	/// </summary>
	public void setPVPMainPage()
    {
		if(new DateTime(GData.PlayerParams.m_PVPInfoData.lPVPTimesTime).Date == DateTime.Now.Date)
		{
			m_PVPTimes.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1502).pString, 5-GData.PlayerParams.m_PVPInfoData.cPVPTimes);
            m_PVPTimes2.text = (5 - GData.PlayerParams.m_PVPInfoData.cPVPTimes) + "/5";
		}
		else
		{
			m_PVPTimes.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1502).pString, 5);
            m_PVPTimes2.text = "5/5";
		}
    }

    /// <summary>
    /// Redraws the three team sprites on the main panel from the flag bits. All three are hidden
    /// and m_PVPLock is set first. Only a PVPFA adventurer with game data clears the lock, so a
    /// team with no usable first slot locks battle.
    /// </summary>
    private void SetMainPVPMember()
    {
        m_PVPMemberSprite[0].gameObject.SetActive(false);
        m_PVPMemberSprite[1].gameObject.SetActive(false);
        m_PVPMemberSprite[2].gameObject.SetActive(false);

        m_PVPLock = true;

        foreach (M2C_DB_ADVENTURER_DATA advData in GData.PlayerParams.m_AdventurerList.Values)
        {
            _ADVENTURERDATA_ data;

            if ((advData.uFlag & (uint)EAdventurerFlag.PVPFA) != 0)
            {
                data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(advData.uAdventurerID);
                if (data == null)
                    continue;

                m_PVPMemberSprite[0].gameObject.SetActive(true);
                m_PVPMemberSprite[0].atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
                m_PVPMemberAnime[0].namePrefix = data.pSprite + "fight";
                // Exact float comparison: only a scale of exactly 0.75 shrinks the parent to 0.6.
                // Any other value leaves the parent scale as it was, including a 0.6 set earlier
                // for this slot.
                if (data.fScale == 0.75f)
                {
                    m_PVPMemberAnime[0].transform.parent.localScale = new Vector3(0.6f, 0.6f, 1);
                }

                m_PVPLock = false;
            }
            else if ((advData.uFlag & (uint)EAdventurerFlag.PVPMA) != 0)
            {
                data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(advData.uAdventurerID);
                if (data == null)
                    continue;

                m_PVPMemberSprite[1].gameObject.SetActive(true);
                m_PVPMemberSprite[1].atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
                m_PVPMemberAnime[1].namePrefix = data.pSprite + "fight";
                if (data.fScale == 0.75f)
                {
                    m_PVPMemberAnime[1].transform.parent.localScale = new Vector3(0.6f, 0.6f, 1);
                }
            }
            else if ((advData.uFlag & (uint)EAdventurerFlag.PVPMA2) != 0)
            {
                data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(advData.uAdventurerID);
                if (data == null)
                    continue;

                m_PVPMemberSprite[2].gameObject.SetActive(true);
                m_PVPMemberSprite[2].atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
                m_PVPMemberAnime[2].namePrefix = data.pSprite + "fight";
                if (data.fScale == 0.75f)
                {
                    m_PVPMemberAnime[2].transform.parent.localScale = new Vector3(0.6f, 0.6f, 1);
                }
            }
        }

    }

    /// <summary>
    /// Redraws the team edit panel from pvpDefaultMember when bDefault is true, otherwise from
    /// pvpMember. All displays and both labels are cleared first, so an ID of zero, or one missing
    /// from the owned list, leaves that slot hidden. Only slot 0 also fills the team effect text
    /// from its peculiarity.
    /// </summary>
    void SetPVPTeamData(bool bDefault)
    {
        m_PVPTeamList.LeaderDataShow(false);
        m_PVPTeamList.TeammateDataShow(false);
        m_PVPTeamList.Teammate2DataShow(false);
        m_TeamEffect.text = string.Empty;
        m_Explain.text = string.Empty;
        if (bDefault)
        {
            for (int i = 0; i < 3; i++ )
            {
                M2C_DB_ADVENTURER_DATA data;
                if (pvpDefaultMember[i] == 0)
                    continue;
                if (GData.PlayerParams.m_AdventurerList.TryGetValue(pvpDefaultMember[i], out data))
                {
                    m_PVPTeamList.SetData(i, data);
                    m_PVPTeamList.SetShow(i, true);
                    if (i == 0)
                    {
                        _ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
                        if (advData == null)
                            continue;
                        _PECULIARITYDATA_ pecuData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
                        if (pecuData == null)
                            continue;

                        m_TeamEffect.text = pecuData.pName;
                        m_Explain.text = pecuData.pDetail;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                M2C_DB_ADVENTURER_DATA data;
                if (pvpMember[i] == 0)
                    continue;
                if (GData.PlayerParams.m_AdventurerList.TryGetValue(pvpMember[i], out data))
                {
                    m_PVPTeamList.SetData(i, data);
                    m_PVPTeamList.SetShow(i, true);
                    if (i == 0)
                    {
                        _ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
                        if (advData == null)
                            continue;
                        _PECULIARITYDATA_ pecuData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
                        if (pecuData == null)
                            continue;

                        m_TeamEffect.text = pecuData.pName;
                        m_Explain.text = pecuData.pDetail;
                    }
                }
            }
        }
    }

    void setReadyBattlePlayer()
    {

    }

    string setRefreshCost(int nTimes)
    {
        return string.Empty;
    }

    private void ClickPVPReview()
    {        
        m_PVPPlayerReport.SetActive(true);
    }

    private void InfoCancel()
    {
        m_PVPInfo.SetActive(false);
    }
    private void PlayerInfoCancel()
    {
        m_PVPPlayerInfo.SetActive(false);
    }
    private void ReportCancel()
    {
        m_PVPPlayerReport.SetActive(false);
    }

    /// <summary>
    /// Confirm callback for buying more matches. It only posts the request.
    /// </summary>
    bool pvpResumeOK()
    {
        C2M_PVPResume c2mPVPResume = new C2M_PVPResume();
        NetworkTask.PostPacket(c2mPVPResume);
        return true;
    }
    /// <summary>
    /// Entry point for starting a match. When today's used count has reached 5, it offers to buy
    /// more matches. Otherwise it checks the lock, reloads the default team, and asks the server
    /// for an opponent.
    /// </summary>
    private void ClickMapPoint()
    {
        DateTime date = new DateTime(GData.PlayerParams.m_PVPInfoData.lPVPTimesTime);

        if(date.Date == DateTime.Now.Date && GData.PlayerParams.m_PVPInfoData.cPVPTimes >= 5)
        {
            // The buy count only counts when its own timestamp is today; a count from an earlier
            // day becomes 0.
            int resumeTimes = GData.PlayerParams.m_PVPInfoData.cPVPResume;
            DateTime resumeDate = new DateTime(GData.PlayerParams.m_PVPInfoData.lPVPResumeTime);
            if(resumeDate.Date != DateTime.Now.Date)
            {
                resumeTimes = 0;
            }
            // More than 5 buys today shows a refusal. A count of exactly 5 still reaches the
            // offer, which then formats 0 as the remaining figure.
            if(resumeTimes > 5)
            {
                CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1533).pString, IsCancel, IsCancel);
            }
            else
            {
                // The price rises with each buy. With a mall cost of 50 and 2 buys already today,
                // cost is (2+1) * 50 = 150. The JP server types, and the LOCAL_JP_COSMOS local
                // setting, pay the flat mall cost every time.
                int cost = (resumeTimes + 1) * _EXPDATA_.g_MallCost.GetMallCost(12);
                bool jp = (GData.g_ServerType == GData.SERVERTYPE.JP) || (GData.g_ServerType == GData.SERVERTYPE.JP_TEST) || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS);
                if(jp)
                    cost = _EXPDATA_.g_MallCost.GetMallCost(12);
                string context = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1531).pString, cost, 5 - resumeTimes);
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, context, pvpResumeOK, IsCancel);
            }
        }
        else
        {
            if (m_PVPLock) // 只有主将没被删除，可以开战
            {
                CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1532).pString, IsCancel, IsCancel);
                return;
            }
		    // Refreshes pvpDefaultMember so recGetPVPEnemyData can draw the player's side from it
		    // when the reply arrives.
		    setDefaultMember();
		    // With no enemy ID stored, the player chooses between the two request types (cType 1
		    // or 0). With one stored, the cType 0 request is sent directly.
		    if(GData.PlayerParams.m_PVPInfoData.lEnemyID == 0)
		    {
			    CommonAskWnd.CreateCommonYesNoWndWithYesNoLabel(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
				    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1526).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1527).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1528).pString,
				    IsGetEmenyDataStrong, IsGetEmenyDataNormal);
		    }
		    else
		    {
			    IsGetEmenyDataNormal();
		    }
        }
    }

    /// <summary>
    /// Posts the cType 1 request; IsGetEmenyDataNormal posts cType 0. Both only post, and the
    /// result arrives through recGetPVPEnemyData.
    /// </summary>
    bool IsGetEmenyDataStrong()
    {
        C2M_GetPVPEnemyData c2mGetPVPEnemyData = new C2M_GetPVPEnemyData();
        c2mGetPVPEnemyData.cType = 1;
        NetworkTask.PostPacket(c2mGetPVPEnemyData);
        return true;
    }
    bool IsGetEmenyDataNormal()
    {
        C2M_GetPVPEnemyData c2mGetPVPEnemyData = new C2M_GetPVPEnemyData();
        c2mGetPVPEnemyData.cType = 0;
        NetworkTask.PostPacket(c2mGetPVPEnemyData);
        return true;
    }
    /// <summary>
    /// Shared no-op callback for dialogs whose buttons only close them.
    /// </summary>
    bool IsCancel()
    {
        return true;
    }

    /// <summary>
    /// Remembers which slot the list will fill, then slides team edit out into the adventurer list.
    /// MateSelect and Mate2Select do the same for slots 1 and 2.
    /// </summary>
    private void LeaderSelect()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        uNowSet = (uint)EAdventurerFlag.PVPFA;
        StartCoroutine(TeamEditLeave("AdventurerSelect"));
    }

    private void MateSelect()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        uNowSet = (uint)EAdventurerFlag.PVPMA;
        StartCoroutine(TeamEditLeave("AdventurerSelect"));
    }

    private void Mate2Select()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        uNowSet = (uint)EAdventurerFlag.PVPMA2;
        StartCoroutine(TeamEditLeave("AdventurerSelect"));
    }

    /// <summary>
    /// Builds the adventurer list and shows it at page 0. The panel position is recorded after
    /// LoadAdventurer, so drag recounts compare against the page 0 position.
    /// </summary>
    private void ListOpen()
    {
        m_PVPAdventurerSelect.SetActive(true);
        m_ListMenu.SetActive(true);
        m_ListTitle.SetActive(true);
        m_NowScene = PVPControll.Scene.ADVENTURERSELECT;
        m_nNowPage = 0;

        m_AdventurerMessageSet.gameObject.SetActive(false);
        LoadAdventurer();
        m_Order.m_PVPControll = this;
        m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

        m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
        checkPageBtn();

        StartCoroutine(ListOpenEffect());
    }
    /// <summary>
    /// Rebuilds the page dots and grid cells. Old children are destroyed and detached, and the dot
    /// container's world x is reset to 0 before the new row is centred.
    /// </summary>
    private void LoadAdventurer()
    {
        m_PageBtnList.Clear();
        m_AdventurerSetList.Clear();

        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_Grid.transform.DetachChildren();

        for (int i = 0; i < m_Page.transform.childCount; i++)
        {
            Destroy(m_Page.transform.GetChild(i).gameObject);
        }
        m_Page.transform.DetachChildren();
        m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0, 0);

        m_DisplayPage = 0;
        // Page count at 20 cells a page, never below 1: 0 adventurers gives 1, 20 gives 1, 21
        // gives 2, 45 gives 3. It counts every owned adventurer, including those already in the
        // team, even though those are filtered out of the grid below.
        if (GData.PlayerParams.m_AdventurerList.Count % 20 != 0 || GData.PlayerParams.m_AdventurerList.Count == 0)
        {
            m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20 + 1;
        }
        else
        {
            m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20;
        }


        GameObject obj = null;
        obj = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        obj.transform.parent = m_Page.transform;
        m_PageBtnOnControll = obj.GetComponent<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
        // Dots sit 30 units apart, so the last dot is at 30 * (pages - 1).
        m_PageBtnOnControll.m_fLastPointPos = 30 * (m_DisplayPage - 1);
        m_PageBtnOnControll.m_PVPControll = this;

        UnityEngine.Object BtnPrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint ppBtnScript = null;
        for (int i = 0; i < m_DisplayPage; i++)
        {
            obj = Instantiate(BtnPrefab) as GameObject;
            obj.transform.parent = m_Page.transform;
            obj.transform.localPosition = new Vector3(i * 30.0f, 0, -1);
            ppBtnScript = obj.GetComponent<PagePoint>();
            ppBtnScript.m_nPage = i;
            ppBtnScript.m_PVPControll = this;
            m_PageBtnList.Add(ppBtnScript);
        }
        // Centres the dot row. With 3 pages, the dots at 0, 30 and 60 shift by -30 to -30, 0 and
        // 30.
        m_Page.transform.position += new Vector3(-15 * (m_PageBtnList.Count - 1), 0, 0);

        List<M2C_DB_ADVENTURER_DATA> advDataList = GData.PlayerParams.GetAdventurerList();
        List<M2C_DB_ADVENTURER_DATA> advenList = new List<M2C_DB_ADVENTURER_DATA>();
        bool isRepeat = false;

        //抽出没出场的冒险者
        foreach(M2C_DB_ADVENTURER_DATA item in advDataList)
        {
            isRepeat = false;
            // An adventurer whose ID equals any working slot is left out, so a current team member
            // cannot be picked again.
            for(int i = 0; i < 3; i++)
            {
                if(item.lUniqueID == pvpMember[i])
                {
                    isRepeat = true;
                }
            }
            if(isRepeat == false)
            {
                advenList.Add(item);
            }
        }

        UnityEngine.Object AdventurerPrefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        UnityEngine.Object NotExpandPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");

        // Fills every cell of every page: real adventurers first, placeholders after. i walks
        // units in order, and nIndex remaps each unit within its page.
        for (int i = 0; i < m_DisplayPage * 20; i++)
        {
            GameObject adventurer = null;

            int nPage = i / 20;
            int nUnit = i % 20;

            // Maps each unit to a cell index so that a page's 20 indices are each used once: unit
            // 0 gives 0, 1 gives 5, 2 gives 10, 3 gives 15, 4 gives 1, and 5 gives 6.
            int nIndex = nPage * 20 + ((nUnit % 4) * 5 + nUnit / 4);

            // Indices at or beyond the filtered list length get a placeholder cell. Real cells are
            // stored under their index.
            if (nIndex < advenList.Count)
            {
                adventurer = Instantiate(AdventurerPrefab) as GameObject;
                adventurer.transform.parent = m_Grid.transform;
                AdventurerSet set = adventurer.GetComponent<AdventurerSet>();
                set.m_PVPControll = this;
                set.SetData(advenList[nIndex]);
                m_AdventurerSetList.Add(nIndex, set);
            }
            else
            {
                adventurer = Instantiate(NotExpandPrefab) as GameObject;
                adventurer.transform.parent = m_Grid.transform;
            }
            // A page is 5 columns by 4 rows of 120 by 115 units, and pages sit 600 apart to match
            // the -600 per page scroll. Example: index 27 on page 1 has column 27 % 5 = 2 and row
            // 27 / 5 % 4 = 1, so x = 600 + 240 = 840 and y = -115.
            adventurer.transform.localPosition = new Vector3(nPage * 600 + (nIndex % 5) * 120, (nIndex / 5 % 4) * -115, -1);
            adventurer.name = nIndex.ToString() + adventurer.name;
            // Release-triggered buttons inside each cell are retargeted to this object, so their
            // messages reach this controller.
            UIButtonMessage[] btns = adventurer.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < btns.Length; j++)
            {
                if (btns[j].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    btns[j].target = gameObject;
                }
            }
            ListDragDetection script = adventurer.GetComponentInChildren<ListDragDetection>();
            if (script != null)
            {
                script.m_PVPControll = this;
            }
        }
    }

    /// <summary>
    /// Moves the highlight dot and m_nNowPage at once and sets m_bIsPageBtn, so the scroll
    /// coroutine skips doing the same. Ignored on page 0 or while a scroll runs.
    /// </summary>
    private void onLeftPageClick()
    {
        if (m_nNowPage <= 0 || m_bIsMoving)
        {
            return;
        }

        m_bIsPageBtn = true;
        int TempNowPage = m_nNowPage - 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(TempNowPage * 30, 0, -5);
        // The page difference is passed, but because m_bIsPageBtn is set, the coroutine does not
        // use it.
        StartCoroutine(ListDrageEffect(new Vector3((int)(TempNowPage * -600), 0, 0), TempNowPage - m_nNowPage));
        m_nNowPage = TempNowPage;
        checkPageBtn();
    }

    private void onRightPageClick()
    {
        if (m_nNowPage >= m_DisplayPage - 1 || m_bIsMoving)
        {
            return;
        }

        m_bIsPageBtn = true;
        int TempNowPage = m_nNowPage + 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(TempNowPage * 30, 0, -5);
        StartCoroutine(ListDrageEffect(new Vector3((int)(TempNowPage * -600), 0, 0), TempNowPage - m_nNowPage));
        m_nNowPage = TempNowPage;
        checkPageBtn();
    }

    /// <summary>
    /// Hides the left arrow on the first page and the right arrow on the last page; a single page
    /// hides both.
    /// </summary>
    private void checkPageBtn()
    {
        if (m_nNowPage <= 0)
        {
            NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, true);
        }
        if (m_nNowPage >= m_DisplayPage - 1)
        {
            NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
        }
    }

    /// <summary>
    /// Returns from the list to team edit. The scene is set before the slide begins.
    /// </summary>
    private void ListLeave()
    {
        m_NowScene = PVPControll.Scene.TEAMEDIT;
        StartCoroutine(ListLeaveEffect("Back"));
    }
    private void ListLeave2(string NextWnd)
    {
        m_NowScene = PVPControll.Scene.TEAMEDIT;
        StartCoroutine(ListLeaveEffect(NextWnd));
    }

    /// <summary>
    /// Decides where a drag ends up. A flick (|Delta.x| above m_fDragSensitivity) turns one page:
    /// negative to the next, positive to the previous. A slower drag that has carried the panel
    /// more than 300 units, half a page, past the current page moves one page that way. Anything
    /// else only recounts the page.
    /// </summary>
    public void SelectAdventurerDrag(Vector2 Delta)
    {
        if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600) > 300 ||
            Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                if (Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
                }
                if (Delta.x > m_fDragSensitivity && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
                }
            }
            else
            {
                if (m_ListPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600 - 300 && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
                }
                if (m_ListPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600 + 300 && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
                }
            }
        }
        else
        {
            if (m_bIsOpen && m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos)
            {
                // Recounts to the nearest page. x -650 gives (int)(-950 / -600) = 1, and x -200
                // gives (int)(-500 / -600) = 0.
                m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300) / -600);
                m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 30, 0, -5);
                m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
                checkPageBtn();
            }
        }
    }

    /// <summary>
    /// Jumps straight to nPage. The dot and m_nNowPage are set here, not by the coroutine.
    /// </summary>
    public void PageBtnClick(int nPage)
    {
        if (m_bIsMoving)
        {
            return;
        }
        m_bIsPageBtn = true;
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 30, 0, -5);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
        m_nNowPage = nPage;
        checkPageBtn();
    }

    /// <summary>
    /// Snaps a panel left between pages to the nearer page. At x -700, page 1 (-600) is 100 away
    /// and page 2 (-1200) is 500 away, so it goes to -600. At -1000 the distances are 400 and 200,
    /// so it goes to -1200. MovePage is the target page minus m_nNowPage.
    /// </summary>
    public void Release()
    {
        float nPanelPos = m_ListPanel.gameObject.transform.localPosition.x;
        if (nPanelPos % -600 != 0)
        {
            float nNowDistance = Mathf.Abs((int)(nPanelPos / -600) * -600 - nPanelPos);
            float nNextDistance = Mathf.Abs(((int)(nPanelPos / -600) + 1) * -600 - nPanelPos);
            if (nNowDistance <= nNextDistance)
            {
                StartCoroutine(ListDrageEffect(new Vector3((int)(nPanelPos / -600) * -600, 0, 0),
                        (int)(nPanelPos / -600) - m_nNowPage));
            }
            else
            {
                StartCoroutine(ListDrageEffect(new Vector3(((int)(nPanelPos / -600) + 1) * -600, 0, 0),
                    (int)(nPanelPos / -600) + 1 - m_nNowPage));
            }
        }
    }

    /// <summary>
    /// Null data is ignored. Otherwise the popup is activated before MsgOpen, so its slide is
    /// visible.
    /// </summary>
    public void SelectClick(M2C_DB_ADVENTURER_DATA data)
    {
        if (data == null)
            return;
        NGUITools.SetActive(m_AdventurerMessageSet.transform.gameObject, true);
        MsgOpen(data);
    }

    /// <summary>
    /// Sets scene SELECTMSG, which TouchBack and ChangeScene do not handle, then slides the popup
    /// in from 700 units left.
    /// </summary>
    public void MsgOpen(M2C_DB_ADVENTURER_DATA data)
    {
        m_NowScene = PVPControll.Scene.SELECTMSG;
        m_AdventurerMessageSet.SetData(data);
        StartCoroutine(MessageOpen());
    }

    /// <summary>
    /// Sets the scene back to the list. MessageLeave deactivates the popup once it has slid out.
    /// </summary>
    public void MsgClose()
    {
        m_NowScene = PVPControll.Scene.ADVENTURERSELECT;
        StartCoroutine(MessageLeave());
    }
    /// <summary>
    /// Reads the chosen adventurer before MsgClose starts. uNowSet is then mapped to a slot; any
    /// value other than PVPFA or PVPMA goes to slot 2.
    /// </summary>
    private void MsgSelect()
    {
        M2C_DB_ADVENTURER_DATA AdventurerData = m_AdventurerMessageSet.GetAdventurerData();
        MsgClose();

        M2C_DB_ADVENTURER_DATA data;
        int nNowSet = 0;
        if (uNowSet == (uint)EAdventurerFlag.PVPFA)
        {
            nNowSet = 0;
        }
        else if (uNowSet == (uint)EAdventurerFlag.PVPMA)
        {
            nNowSet = 1;
        }
        else
        {
            nNowSet = 2;
        }

        // An adventurer is placed only if it is still in the owned list. Either way, the team view
        // redraws from the working slots and the list closes.
        if (GData.PlayerParams.m_AdventurerList.TryGetValue(AdventurerData.lUniqueID, out data))
        {
            // Each new pick overwrites the slot's out entry with the ID it replaces.
            pvpOutMember[nNowSet] = pvpMember[nNowSet];
            pvpMember[nNowSet] = (long)data.lUniqueID;
            bUpdatePVPMember = true;
        }
        SetPVPTeamData(false);
        ListLeave();
    }

    private void OrderClick()
    {
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch();
    }
    /// <summary>
    /// Reapplies adventurer data to the existing cells in the list's current order, without
    /// rebuilding them. The filter is the same as the one in LoadAdventurer.
    /// </summary>
    public void AdventurerListUpdate()
    {
        List<M2C_DB_ADVENTURER_DATA> advDataList = GData.PlayerParams.GetAdventurerList();
        List<M2C_DB_ADVENTURER_DATA> advenList = new List<M2C_DB_ADVENTURER_DATA>();
        bool isRepeat = false;

        //抽出没出场的冒险者
        foreach (M2C_DB_ADVENTURER_DATA item in advDataList)
        {
            isRepeat = false;
            for (int i = 0; i < 3; i++)
            {
                if (item.lUniqueID == pvpMember[i])
                {
                    isRepeat = true;
                }
            }
            if (isRepeat == false)
            {
                advenList.Add(item);
            }
        }

        // Runs only when the filtered count still equals the number of cells. Because the keys run
        // 0 to Count-1, m_AdventurerSetList[i] finds the cell for index i. If the counts differ,
        // nothing changes, including the order label.
        if (advenList.Count == m_AdventurerSetList.Count)
        {
            m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
            for (int i = 0; i < m_AdventurerSetList.Count; i++)
            {
                m_AdventurerSetList[i].SetData(advenList[i]);
            }
        }
    }
    /// <summary>
    /// Empties the working slots and redraws them without setting bUpdatePVPMember, so a following
    /// TeamOK hits the all-empty check.
    /// </summary>
    private void ClearTeam()
    {
        pvpMember[0] = 0;
        pvpMember[1] = 0;
        pvpMember[2] = 0;
        SetPVPTeamData(false);
    }
    /// <summary>
    /// Refuses an all-empty team. With changed slots, it posts the slots and their out IDs, and
    /// recTeamOK later slides back. Without changes, it slides back at once, here without taking
    /// m_MenuLock.
    /// </summary>
    private void TeamOK()
    {
        if (pvpMember[0] == 0 && pvpMember[1] == 0 && pvpMember[2] == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(436).pString,
                IsCancel, IsCancel);
            return;
        }

        if(bUpdatePVPMember)
        {
            NetworkTask.PostPacket(new C2M_UpdatePVPMember
                            {
                                lOutPVPMember = pvpOutMember,
                                lInPVPMember = pvpMember,
                            });
            bUpdatePVPMember = false;
        }
        else
        {
            StartCoroutine(TeamEditLeave("Back"));
        }
    }

    /// <summary>
    /// Public entry called when the team update completes. It slides team edit back to main, where
    /// SetMainPVPMember redraws from the flags.
    /// </summary>
    public void recTeamOK()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        StartCoroutine(TeamEditLeave("Back"));
    }

    /// <summary>
    /// Handles the opponent reply. nResult -1 refreshes the main counters and shows a message. 1
    /// fills the enemy side from the reply. 2 fills it from three fixed adventurer entries with
    /// "--" stats. Any other value changes nothing.
    /// </summary>
    public void recGetPVPEnemyData(M2C_GetPVPEnemyData recData, int nType)
    {        
        M2C_DB_PVPINFO_DATA playerInfo = null;
        switch(recData.nResult)
        {
            case -1:
                setPVPMainPage();
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1529).pString, IsCancel, IsCancel);
                break;
            case 1:
                playerInfo = GData.PlayerParams.m_PVPInfoData;
                m_PlayerNowRank.text = recData.nPlayerRank.ToString();
                m_PlayerNowScore.text = playerInfo.uScore.ToString();
                m_PlayerAllBattle.text = playerInfo.uAllBattle.ToString();
                m_PlayerAllWin.text = playerInfo.uWin.ToString();                

                M2C_DB_ADVENTURER_DATA pAdventurer = null;
                // The player side is drawn from pvpDefaultMember. An empty or unknown ID leaves
                // that slot hidden, as CleanLabel left it.
                for (int i = 0; i < 3; i++)
                {
                    pAdventurer = null;
                    if (pvpDefaultMember[i] != 0 && GData.PlayerParams.m_AdventurerList.TryGetValue(pvpDefaultMember[i], out pAdventurer))
                    {
                        m_PlayerMemberObj[i].SetActive(true);
                        m_PlayerMember[i].setData(pAdventurer);
                    }
                }
                
                m_EnemyName.text = recData.enemyPVPData.pName;
                m_EnemyNowRank.text = recData.nEnemyRank.ToString();
                m_EnemyNowScore.text = recData.enemyPVPData.uScore.ToString();
                m_EnemyAllBattle.text = recData.enemyPVPData.uAllBattle.ToString();
                m_EnemyAllWin.text = recData.enemyPVPData.uWin.ToString();
                _PECULIARITYDATA_ pecuData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(recData.uEnemyPecu);
                // A missing enemy peculiarity breaks out of the case here. The enemy members,
                // refresh cost and move to the ready panel are then all skipped.
                if (pecuData == null)
                    break;
                m_EnemyPecu.text = pecuData.pName;
                m_EnemyPecuContext.text = pecuData.pDetail;

                _ADVENTURERDATA_ advData;
                for (int i = 0; i < 3; i++)
                {
                    // An enemy ID of 0 hides the slot. An ID with no game data skips the slot,
                    // leaving whatever it showed before.
                    if (recData.uEnemyAdventurerID[i] == 0)
                    {
                        m_EnemyMemberObj[i].SetActive(false);
                    }
                    else
                    {
                        advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(recData.uEnemyAdventurerID[i]);
                        if (advData == null)
                            continue;
                        m_EnemyMemberObj[i].SetActive(true);
                        m_EnemyMemberSprite[i].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                        m_EnemyMemberSprite[i].spriteName = advData.pSprite;
                        m_EnemyMemberType[i].spriteName = "OutsideFrame_" + advData.cType;
                    }
                }

                setRefreshCostText();
                // The lock is taken here without checking it; the slide coroutine started below
                // clears it.
                m_MenuLock = true;

                m_NowScene = PVPControll.Scene.READYTOBATTLE;
                
                // nType 1 slides the ready panel out and back in through the "ReadyToBattle" case
                // of ReadyBattleLeaveEffect. Any other value slides the main panel out into the
                // ready panel.
                if(nType == 1)
                    StartCoroutine(ReadyBattleLeaveEffect("ReadyToBattle"));
                else
                    StartCoroutine(PVPControllLeaveEffect("ReadyToBattle"));
                break;
            case 2:
                playerInfo = GData.PlayerParams.m_PVPInfoData;
                m_PlayerNowRank.text = recData.nPlayerRank.ToString();
                m_PlayerNowScore.text = playerInfo.uScore.ToString();
                m_PlayerAllBattle.text = playerInfo.uAllBattle.ToString();
                m_PlayerAllWin.text = playerInfo.uWin.ToString();                

                M2C_DB_ADVENTURER_DATA pAdventurer2 = null;
                for (int i = 0; i < 3; i++)
                {
                    pAdventurer2 = null;
                    if (pvpDefaultMember[i] != 0 && GData.PlayerParams.m_AdventurerList.TryGetValue(pvpDefaultMember[i], out pAdventurer2))
                    {
                        m_PlayerMemberObj[i].SetActive(true);
                        m_PlayerMember[i].setData(pAdventurer2);
                    }
                }

                // In this case, all three enemy slots come from fixed game data entries, and the
                // name and peculiarity come from the first.
                _ADVENTURERDATA_[] pAvd = new _ADVENTURERDATA_[3];
                pAvd[0] = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(3013);
                pAvd[1] = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(3014);
                pAvd[2] = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(3015);
                m_EnemyName.text = pAvd[0].pName;
                m_EnemyNowRank.text = "--";
                m_EnemyNowScore.text = "--";
                m_EnemyAllBattle.text = "--";
                m_EnemyAllWin.text = "--";                
                _PECULIARITYDATA_ pecuData2 = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(pAvd[0].uPeculiarity);
                if (pecuData2 == null)
                    break;
                m_EnemyPecu.text = pecuData2.pName;
                m_EnemyPecuContext.text = pecuData2.pDetail;
               
                for (int i = 0; i < 3; i++)
                {
                    m_EnemyMemberObj[i].SetActive(true);
                    m_EnemyMemberSprite[i].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                    m_EnemyMemberSprite[i].spriteName = pAvd[i].pSprite;
                    m_EnemyMemberType[i].spriteName = "OutsideFrame_" + pAvd[i].cType;
                }

                setRefreshCostText();
                m_MenuLock = true;

                m_NowScene = PVPControll.Scene.READYTOBATTLE;

                StartCoroutine(PVPControllLeaveEffect("ReadyToBattle"));
                break;
        }
    }

    /// <summary>
    /// Shows either the free refreshes left or the next refresh price. A count whose timestamp is
    /// not today counts as fresh and shows 3 free. Example: count 1 today costs 0 and shows 3 - 1 =
    /// 2; count 4 shows the base mall price.
    /// </summary>
    void setRefreshCostText()
    {
        DateTime date = new DateTime(GData.PlayerParams.m_PVPInfoData.lPVPRefreshTime);
        string str = string.Empty;
        if(date.Date == DateTime.Now.Date)
        {
            int cost = CulcalateRefreshCost(GData.PlayerParams.m_PVPInfoData.cPVPRefresh);
            if(cost == 0)
            {
                str = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1522).pString + (3 - GData.PlayerParams.m_PVPInfoData.cPVPRefresh).ToString();
            }
            else
            {
                str = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1523).pString + " " + cost.ToString();
            }
            m_RefreshCost.text = str;
        }
        else
        {
            m_RefreshCost.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1522).pString + 3.ToString();
        }
    }
    /// <summary>
    /// Uses the same pricing, except that a count from another day gives cost 0. A paid refresh
    /// checks GetPoint plus GetFreePoint against the cost, and when funds fall short it offers
    /// GoBuyPoint instead.
    /// </summary>
    void ClickRefreshBtn()
    {
        string str = string.Empty;
        int cost = CulcalateRefreshCost(GData.PlayerParams.m_PVPInfoData.cPVPRefresh);
        if (new DateTime(GData.PlayerParams.m_PVPInfoData.lPVPRefreshTime).Date != DateTime.Now.Date)
        {
            cost = 0;
        }

        if(cost == 0)
        {
            str = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1530).pString, cost);
            CommonAskWnd.CreateCommonYesNoWnd(" ", str, RefreshOK, IsCancel);
        }
        else
        {
            str = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1530).pString, cost.ToString());
            if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < cost)
            {
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString,
                    GoBuyPoint, IsCancel);
            }
            else
            {
                CommonAskWnd.CreateCommonYesNoWnd(" ", str, RefreshOK, IsCancel);
            }
        }
    }

    private bool GoBuyPoint()
    {
        m_MainScreenControll.CallLeave("ShopWndBuyPoint");

        return true;
    }

    /// <summary>
    /// Price by today's refresh count: 0 to 2 free, 3 to 5 the base price, 6 to 8 double, 9 and up
    /// triple. The JP server types and the LOCAL_JP_COSMOS setting pay the base price from 3 on.
    /// Example with a base of 20: count 7 costs 40, or 20 on the JP types.
    /// </summary>
    int CulcalateRefreshCost(byte cRefreshTimes)
    {
        int cost = 0;
        if(cRefreshTimes <= 2)
        {
            cost = 0;
        }
        else if (cRefreshTimes <= 5)
        {
            cost = _EXPDATA_.g_MallCost.GetMallCost(13);
        }
        else if (cRefreshTimes <= 8)
        {
            bool jp = GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST ||
               (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS);

            if (jp)
                cost = _EXPDATA_.g_MallCost.GetMallCost(13);
            else
                cost = _EXPDATA_.g_MallCost.GetMallCost(13) * 2;
        }
        else 
        {
            bool jp = GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST ||
               (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS);

            if (jp)
                cost = _EXPDATA_.g_MallCost.GetMallCost(13);
            else
                cost = _EXPDATA_.g_MallCost.GetMallCost(13) * 3;
        }
        return cost;
    }
    
    /// <summary>
    /// Second confirmation step. It offers the same two-way choice as the first opponent fetch;
    /// RefreshStrong posts nType 1 and RefreshNormal posts nType 0.
    /// </summary>
    private bool RefreshOK()
    {
        CommonAskWnd.CreateCommonYesNoWndWithYesNoLabel(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
        _GAMEDATA_<uint, _STRINGDATA_>.GetData(1526).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1527).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1528).pString,
            RefreshStrong, RefreshNormal);
        return true;
    }
	
    private bool RefreshStrong()
    {
        C2M_PVPRefreshEnemy pvpRefreshEnemy = new C2M_PVPRefreshEnemy();
        pvpRefreshEnemy.nType = 1;
        NetworkTask.PostPacket(pvpRefreshEnemy);
        return true;
    }
    private bool RefreshNormal()
    {
        C2M_PVPRefreshEnemy pvpRefreshEnemy = new C2M_PVPRefreshEnemy();
        pvpRefreshEnemy.nType = 0;
        NetworkTask.PostPacket(pvpRefreshEnemy);
        return true;
    }

    /// <summary>
    /// Sets the map ID on the vestiges controller before posting the battle creation request built
    /// from fixed values.
    /// </summary>
    void PVPFight()
    {
        m_VestigesWndControll.setMapID(1501);

        C2M_CreateBattle CreateBattle = new C2M_CreateBattle { uPoint = 40001, nTeam = 0, pInvite = string.Empty, uActivityID = 0 };
        NetworkTask.PostPacket(CreateBattle);
    }

    private void onClickTips()
    {
        showTips(false);
    }
    /// <summary>
    /// Instantiates the tutorial overlay as a child of this object and passes type 3 and the
    /// tutorial flag to it.
    /// </summary>
    private void showTips(bool bTurorial)
    {
        GameObject obj = Instantiate(Resources.Load("THSGUIEx/Common/TutorialPic")) as GameObject;
        obj.transform.parent = transform;
        TutoriaPic tutPic = obj.GetComponent<TutoriaPic>();
        tutPic.setType(3);
        tutPic.setTutorial(bTurorial);
    }

    /// <summary>
    /// The slides here share one pattern. fFactor runs from 0 to 1 over m_fMoveSpeed seconds,
    /// updating once per frame end, and positions then snap to the exact end. Opening uses (1 -
    /// fFactor), moving panels from start plus offset to start; leaving uses fFactor. Example: with
    /// m_fMoveSpeed 0.1, at 0.05 s the title sits at start + (-335, 0, 0).
    /// </summary>
    IEnumerator PVPControllOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(450, 0, 0);
        
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_PVPTitle.transform.position = TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_PVPMenu.transform.position = MenuStartPos + MenuMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_PVPTitle.transform.position = TitleStartPos;
        m_PVPMenu.transform.position = MenuStartPos;
        // Only once the panels are in place does the scene become MAIN and the lock drop.
        m_NowScene = PVPControll.Scene.MAIN;
        m_MenuLock = false;
        yield break;
    }
    /// <summary>
    /// Slides the main panel out, title to the left and menu to the right, then opens the panel or
    /// window named by pNextWnd.
    /// </summary>
    IEnumerator PVPControllLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(670, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_PVPTitle.transform.position = TitleStartPos + TitleMoveDis * fFactor;
            m_PVPMenu.transform.position = MenuStartPos + MenuMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_PVPTitle.transform.position = TitleStartPos + TitleMoveDis;
        m_PVPMenu.transform.position = MenuStartPos + MenuMoveDis;
        // The lock is released before the switch, so the next panel's handlers accept input as
        // soon as it opens.
        m_MenuLock = false;
        switch(pNextWnd)
        {
            case "TeamEdit":
                m_PVPMain.SetActive(false);
                StartCoroutine(TeamEditOpen());
                break;
            // "Map" reopens the vestiges window and destroys only this object. The default case
            // loads the named window through the main screen and destroys the vestiges window
            // object.
            case "Map":
                m_VestigesWndControll.StartOpen();
                Destroy(gameObject);
                break;
            case "ReadyToBattle":
                m_PVPMain.SetActive(false);
                m_PVPReadyToBattle.SetActive(true);
                StartCoroutine(ReadyBattleOpenEffect());
                break;
            default:
                m_VestigesWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_VestigesWndControll.gameObject);
                break;            
        }
        yield break;
    }

    /// <summary>
    /// Activates team edit before sliding it in. m_MenuLock is left alone because the leave
    /// coroutine that started this has already cleared it.
    /// </summary>
    IEnumerator TeamEditOpen()
    {
        m_PVPTeamEdit.SetActive(true);

        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(670, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_TeamTitle.transform.position = TeamTitleStartPos + TitleMoveDis * (1 - fFactor);
            m_TeamEditTeam.transform.position = TeamMenuStartPos + MenuMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_TeamTitle.transform.position = TeamTitleStartPos;
        m_TeamEditTeam.transform.position = TeamMenuStartPos;
        m_NowScene = PVPControll.Scene.TEAMEDIT;
        yield break;
    }

    /// <summary>
    /// "Back" restores the main panel and redraws its team sprites from the flags.
    /// "AdventurerSelect" hides the team parts and opens the list. Any other name loads that
    /// window.
    /// </summary>
    IEnumerator TeamEditLeave(string NextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(670, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_TeamTitle.transform.position = TeamTitleStartPos + TitleMoveDis * fFactor;
            m_TeamEditTeam.transform.position = TeamMenuStartPos + MenuMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_TeamTitle.transform.position = TeamTitleStartPos + TitleMoveDis;
        m_TeamEditTeam.transform.position = TeamMenuStartPos + MenuMoveDis;

        m_MenuLock = false;
        switch (NextWnd)
        {
            case "Back":
                m_PVPTeamEdit.SetActive(false);
                m_PVPMain.SetActive(true);
                SetMainPVPMember();
                StartCoroutine(PVPControllOpenEffect());
                break;
            case "AdventurerSelect":
                m_TeamTitle.SetActive(false);
                m_TeamEditTeam.SetActive(false);
                ListOpen();
                break;
            default:
                m_MainScreenControll.LoadNextWnd(NextWnd);
                Destroy(m_VestigesWndControll.gameObject);
                break;
        }

        yield break;
    }

    /// <summary>
    /// Slides the list title in from 400 units left and the list menu up from 850 units below.
    /// </summary>
    private IEnumerator ListOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
        Vector3 MenuMoveDis = new Vector3(0, -850, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * (1 - fFactor);
            m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = m_ListTitleStartPos;
        m_ListMenu.transform.position = m_ListMenuStartPos;
        m_NowScene = PVPControll.Scene.ADVENTURERSELECT;
        yield break;
    }
    /// <summary>
    /// Slides the list out along the same offsets ListOpenEffect used, then moves on according to
    /// pNextWnd.
    /// </summary>
    private IEnumerator ListLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
        Vector3 MenuMoveDis = new Vector3(0, -850, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * fFactor;
            m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
        m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis;

        
        if (pNextWnd == string.Empty)
        {
            NGUITools.SetActive(m_ListTitle, false);
            NGUITools.SetActive(m_ListMenu, false);
            NGUITools.SetActive(m_TeamEditTeam, true);
            NGUITools.SetActive(m_TeamTitle, true);
            m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
            m_ListPanel.clipRange = m_ListPanelClip;
            ClickPVPTeamEdit();
        }
        else if (pNextWnd == "Back")
        {
            // Restores the team edit parts and resets the list panel position and clip to the
            // values from init. This keeps the next list opening aligned with page 0.
            NGUITools.SetActive(m_ListTitle, false);
            NGUITools.SetActive(m_ListMenu, false);
            NGUITools.SetActive(m_TeamEditTeam, true);
            NGUITools.SetActive(m_TeamTitle, true);
            m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
            m_ListPanel.clipRange = m_ListPanelClip;
            StartCoroutine(TeamEditOpen());
        }
        else
        {
            m_MainScreenControll.LoadNextWnd(pNextWnd);
            Destroy(m_VestigesWndControll.gameObject);
        }

        yield break;
    }

    /// <summary>
    /// Scrolls the list panel linearly to GoToPosition.x over m_fMoveSpeed seconds. A call made
    /// while another scroll runs ends at once without moving.
    /// </summary>
    IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        if (!m_bIsMoving)
        {
            m_bIsMoving = true;
            Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0, 0);
            Vector3 BtnMovDis = new Vector3(MovePage * 30, 0, 0);
            Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;

            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
                // Shifting the clip x by the inverse of the panel x keeps the clip window fixed on
                // screen while the panel content moves under it.
                m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, 
                    m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
                if (!m_bIsPageBtn)
                {
                    m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
                }
                yield return new WaitForEndOfFrame();
            }
            // Drag-driven moves update the dot and m_nNowPage here. Button-driven moves did this
            // before the coroutine started.
            if (!m_bIsPageBtn)
            {
                m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowPage += MovePage;
            }
            m_bIsPageBtn = false;
            m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, 
                m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
            checkPageBtn();
            m_bIsMoving = false;
        }

        yield break;
    }


    IEnumerator MessageOpen()
    {
        Vector3 MovDis = new Vector3(-700, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_AdventurerMessageSet.transform.position = MessageStartPos;
        yield break;
    }
    IEnumerator MessageLeave()
    {
        Vector3 MovDis = new Vector3(-700, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis;
        m_AdventurerMessageSet.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Slides the three ready-to-battle parts in: title from the left, menu from the right, button
    /// from the left. It then sets the scene, drops the lock and starts the button pulse.
    /// </summary>
    IEnumerator ReadyBattleOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(670, 0, 0);
        Vector3 BtnMoveDis = new Vector3(-670, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ReadyToBattleTitle.transform.position = ReadyToBattleTitleStartPos + TitleMoveDis * (1 - fFactor);
            m_ReadyToBattleMenu.transform.position = ReadyToBattleMenuStartPos + MenuMoveDis * (1 - fFactor);
            m_ReadyToBattleBtn.transform.position = ReadyToBattleBtnStartPos + BtnMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_ReadyToBattleTitle.transform.position = ReadyToBattleTitleStartPos;
        m_ReadyToBattleMenu.transform.position = ReadyToBattleMenuStartPos;
        m_ReadyToBattleBtn.transform.position = ReadyToBattleBtnStartPos;
        m_NowScene = PVPControll.Scene.READYTOBATTLE;
        m_MenuLock = false;

        StartCoroutine(ReadyBattleBtnEffect());

        yield break;
    }
    /// <summary>
    /// "Back" returns to main. "ReadyToBattle" slides the same panel back in, which
    /// recGetPVPEnemyData uses after loading a new opponent. Any other name loads that window.
    /// </summary>
    IEnumerator ReadyBattleLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(670, 0, 0);
        Vector3 BtnMoveDis = new Vector3(-670, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ReadyToBattleTitle.transform.position = ReadyToBattleTitleStartPos + TitleMoveDis * fFactor;
            m_ReadyToBattleMenu.transform.position = ReadyToBattleMenuStartPos + MenuMoveDis * fFactor;
            m_ReadyToBattleBtn.transform.position = ReadyToBattleBtnStartPos + BtnMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_ReadyToBattleTitle.transform.position = ReadyToBattleTitleStartPos + TitleMoveDis;
        m_ReadyToBattleMenu.transform.position = ReadyToBattleMenuStartPos + MenuMoveDis;
        m_ReadyToBattleBtn.transform.position = ReadyToBattleBtnStartPos + BtnMoveDis;

        m_MenuLock = false;
        switch (pNextWnd)
        {
            case "Back":
                m_PVPReadyToBattle.SetActive(false);
                m_PVPMain.SetActive(true);
                SetMainPVPMember();
                StartCoroutine(PVPControllOpenEffect());
                break;
            case "ReadyToBattle":
                StartCoroutine(ReadyBattleOpenEffect());
                break;
            default:
                m_VestigesWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_VestigesWndControll.gameObject);
                break;
        }
        yield break;
    }
    /// <summary>
    /// Pulses the button alpha as |sin(t * pi)|, where t is the seconds since start wrapped every 3
    /// s. That gives one full fade per second: 0 at t 0, 1 at 0.5, 0 at 1. The loop has no exit, so
    /// it runs until Unity stops the coroutine, and each ReadyBattleOpenEffect starts another copy.
    /// </summary>
    IEnumerator ReadyBattleBtnEffect()
    {
        float fStartTime = Time.time;
        while (true)
        {
            m_BtnBackground2.alpha = Mathf.Abs(Mathf.Sin((Time.time - fStartTime) % 3 / 1 * Mathf.PI));
            yield return new WaitForEndOfFrame();
        }
    }
}
