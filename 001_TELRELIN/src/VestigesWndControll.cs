/*
 * Drives the vestiges window: a main menu of degree rows, a map list for the chosen degree, a
 * point list for the chosen map, and the hand-off to sortie, PVP, guild battle, exploration and
 * battle-result screens. Most screen changes are two chained coroutines: each row slides out after
 * a staggered wait, and when row 0 finishes it starts a title slide whose end routes a NextWnd
 * string to the next screen, or to MainScreenControll.LoadNextWnd followed by destroying this
 * object. m_NowScene records the showing screen so TouchBack and ChangeScene know where to go, and
 * m_MenuLock turns away new navigation until the running slide ends. Lists are rebuilt from
 * GData.PlayerParams and the _GAMEDATA_ tables each time they open, and CalculationOver rebuilds
 * all three after a battle while keeping their scroll offsets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;


/// <summary>
/// Start reads MainScreenControll from this object's parent, so the component must sit on a child
/// of that screen. Every row prefab made under the three grids gets a m_VestigesWndControll
/// reference back to this component.
/// </summary>
public class VestigesWndControll : MonoBehaviour
{

    /// <summary>
    /// Screen that currently has input focus. TouchBack and ChangeScene switch on it, and they have
    /// no case for MAID_TALK, AWARD or TIP, so back presses and scene-change requests do nothing
    /// while one of those is showing.
    /// </summary>
    public enum Scene
    {
        MAINMENU,
        MAPMENU,
        POINTMENU,
        SALLY,
        SYNOPSIS,
        MAID_TALK,
        AWARD,
        TIP,
        EXPLORE,
        GUILD_BATTLE,
        PVP_MAIN
    }
    /// <summary>
    /// Point-screen backdrop; PointOpen shows it, while PointEnd and the "Sally" branch of
    /// PointLeave hide it.
    /// </summary>
    public GameObject m_Background;

    /// <summary>
    /// Init records the resting positions of the title and menu containers below before pushing
    /// them off screen, and the slide coroutines move them relative to those positions.
    /// </summary>
    public GameObject m_Title;
    public GameObject m_Menu;
    /// <summary>
    /// m_MenuObj is the scrolled content whose local position UpdateDegreeMenu sets; m_MenuGrid is
    /// the parent of the degree rows it creates.
    /// </summary>
    public GameObject m_MenuObj;
    public GameObject m_MenuGrid;

    public GameObject m_MapTitle;
    public GameObject m_MapMenu;
    public GameObject m_MapMenuObj;
    public GameObject m_MapMenuGrid;

    public GameObject m_PointTitle;
    public GameObject m_PointMenu;
    public GameObject m_PointMenuObj;
    public GameObject m_PointMenuGrid;
    /// <summary>
    /// Dimming layer shown behind the synopsis and the maid dialogue; SynopsisLeave, the end of
    /// DialogInner and CalculationOver hide it.
    /// </summary>
    public GameObject m_BattleBlackMark;
    /// <summary>
    /// Root of the battle-result screen, activated by BattleOver and deactivated by
    /// CalculationOver.
    /// </summary>
    public GameObject m_AwardDraw;

    public GameObject m_TalkWnd;

    public GameObject m_Synopsis;
    /// <summary>
    /// Door graphic animated by its x scale: BattleCloseEffect narrows it to the scale recorded in
    /// Init, and BattleOpenEffect widens it by 800 on x and then deactivates it.
    /// </summary>
    public GameObject m_Door;
    public GameObject m_GuildVestiges;
    public GameObject m_Territory;
    public GameObject m_TerritoryScore;

    /// <summary>
    /// Point-screen picture taken from the selected map's atlas and sprite in IntoPoint.
    /// </summary>
    public UISprite m_MapBackground;
    public UISprite m_LeaderSprite;
    public UISprite m_MateSprite;
    public UISprite m_TerritoryGuildPic;


    /// <summary>
    /// Leader and mate battle animations on the point screen; IntoPoint sets their name prefix to
    /// the adventurer sprite plus "fight".
    /// </summary>
    public UISpriteAnimation m_LeaderAnime;
    public UISpriteAnimation m_MateAnime;
    public UILabel m_MapTitleLabel;
    public UILabel m_PointTitleLabel;
    public UILabel m_PointDegreeTitleLabel;
    public UILabel m_SynopsisTitleLabel;
    public UILabel m_SynopsisContentLabel;
    public UILabel m_Caller;
    public UILabel m_Content;
    public UILabel m_TerritoryGuildName;
    public UILabel m_TerritoryContribution;
    public UILabel m_TerritoryScoreLabel;


    /// <summary>
    /// The clip panels of the three lists. Their clipRange.y divided by -130 (the row spacing)
    /// gives the index of the first row in view, which sets the stagger of every slide.
    /// </summary>
    public UIPanel m_MenuPanel;
    public UIPanel m_MapMenuPanel;
    public UIPanel m_PointMenuPanel;
    public UIDraggablePanel m_MapDragPanel;
    public UIDraggablePanel m_PointDragPanel;
    public UIScrollBar m_MapScrollBar;


    /// <summary>
    /// m_MainMenuBtn, m_VestigesMapBtn and m_VestigesPointBtn only hold the row made most recently;
    /// the full lists live in m_DegreeList, m_MapList and the grid children.
    /// </summary>
    GameObject m_MainMenuBtn;
    GameObject m_VestigesMapBtn;
    GameObject m_VestigesPointBtn;
    GameObject m_TSParent;
    /// <summary>
    /// m_ExploreExpendBtn is the ExploreExpend instance made in MapTitleLeave; goExplore destroys
    /// it before building a new exploration list.
    /// </summary>
    GameObject m_ExploreBtn;
    GameObject m_ExploreExpendBtn;
    GameObject m_PVPControllBtn;
    /// <summary>
    /// Main-menu rows keyed by position 0..n-1 in creation order. MainMenuOpen and MainMenuLeave
    /// look rows up by that index, so keys must stay contiguous from 0.
    /// </summary>
    Dictionary<int, GameObject> m_DegreeList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Map-list rows, or exploration slots, keyed 0..n-1 for MapMenuOpen and MapMenuLeave. In the
    /// branch where a map is shown only if unlocked, keys follow the map's position in the table,
    /// so skipped maps leave gaps.
    /// </summary>
    Dictionary<int, GameObject> m_MapList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Dialogue lines of the current maid talk; DialogInner reads them in key order, one per call.
    /// </summary>
    SortedList<uint, _MDIALOGDATA_> m_MDialogDataList = new SortedList<uint, _MDIALOGDATA_>();
    /// <summary>
    /// Portrait objects of the current maid talk keyed by the caller name shown in m_Caller;
    /// DialogInner destroys them all when the talk ends.
    /// </summary>
    Dictionary<string, GameObject> m_DialogCharacterList = new Dictionary<string, GameObject>();

    public ExploreTimesInfo m_ExploreTimesInfo;
    public GameObject m_ExploreTipsBtn;

    /// <summary>
    /// Resting positions captured once in Init. Every open slide ends on these and every leave
    /// slide ends at these plus the same offset Init applied.
    /// </summary>
    Vector3 m_TitleStartPos;
    Vector3 m_MenuStartPos;
    Vector3 m_MapTitleStartPos;
    Vector3 m_MapMenuStartPos;
    Vector3 m_PointTitleStartPos;
    Vector3 m_PointMenuStartPos;
    Vector3 m_SynopsisStartPos;
    Vector3 m_DoorStartScale;
    /// <summary>
    /// m_fMoveTimeDelta is the delay step between neighbouring rows (with 0.05 a row five places
    /// down waits 0.25 s); m_fMoveSpeed is the length of every slide in seconds.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    public float m_fMoveSpeed = 0.3f;
    /// <summary>
    /// When true, the last MapMenuOpen coroutine asks the map panel to reposition its clipping.
    /// PointLeave "Back" sets it false, and the only line that sets it true sits inside the branch
    /// that needs it true, so from then on returning to the map list keeps its scroll position.
    /// </summary>
    bool m_bIsClipping = true;


    /// <summary>
    /// Assigned in the inspector but replaced in Start by the component found on the parent object.
    /// </summary>
    public MainScreenControll m_MainScreenControll;
    VestigesMenuControll m_VestigesMenuControll;
    VestigesMapControll m_VestigesMapControll;
    VestigesPointControll m_VestigesPointControll;
    public AwardDrawControll m_AwardDrawControll;
    public SallyControll m_SallyControll;
    public GuildVestigesControl m_GuildVestigesControl;
    AdventurerExplore m_AdventurerExplore;
    ExploreExpend m_ExploreExpend;
    /// <summary>
    /// MainTitleLeave "PVP_Main" replaces this with the PVPControll of a newly instantiated prefab.
    /// </summary>
    public PVPControll m_PVPControll;

    /// <summary>
    /// Navigation lock. IntoMap, MapEnd, IntoPoint, PointEnd, BattleClose and IsOk set it and
    /// return early while it is set; the end of the matching slide, IsCancel, UnLock, BattleOver,
    /// the door effects and OnTimeout clear it.
    /// </summary>
    bool m_MenuLock;
    /// <summary>
    /// Handshake between BattleCloseEffect and BattleOver: m_bIsClosing is true while the door
    /// closes, and m_bIsAwardGet marks a battle result that arrived during that time and still has
    /// to be shown.
    /// </summary>
    bool m_bIsClosing;
    bool m_bIsAwardGet;
    /// <summary>
    /// Set by onClickExplore and cleared when MapTitleLeave has created the ExploreExpend window,
    /// so a second click during the slide is ignored.
    /// </summary>
    bool m_bIsExploreOpen;
    /// <summary>
    /// Battle result kept by BattleOver so BattleCloseEffect can replay it once the door has
    /// closed.
    /// </summary>
    M2C_BattleResult m_M2C_BattleResult;
    /// <summary>
    /// Team index handed to AwardDrawControll in BattleOver; -1 until something assigns it.
    /// </summary>
    public int m_nTeam = -1;
    /// <summary>
    /// Current selection. IntoPoint, goMapEffect and SetAward fill these, and PointLeave "Sally"
    /// passes all four to SallyControll.Open.
    /// </summary>
    uint m_uDegree = 0;
    uint m_uMapID = 0;
    uint m_uPointID = 0;
    uint m_uActivityID = 0;
    /// <summary>
    /// Index of the next dialogue line DialogInner will show; reset to 0 when the talk ends.
    /// </summary>
    int m_nDialgoCount;
    /// <summary>
    /// One grayed material shared by all locked activity rows, made on first need in UpdateMapMenu
    /// and destroyed in OnDestroy.
    /// </summary>
    Material m_vesbarGray;

    public Scene m_NowScene;
    /// <summary>
    /// Territory data indexed by vestiges ID minus 2001 (ID 2003 reads element 2). While it is
    /// null, map rows show no score or owner icon and IntoPoint uses an empty M2C_TerritoryData.
    /// </summary>
    public M2C_RequestTerritory m_RequestTerritory;

    void Start()
    {
        // Init must run before StartOpen, because StartOpen's slides are measured from the resting
        // positions that Init records.
        m_TSParent = transform.parent.gameObject;
        m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();
        Init();
        StartOpen();
    }
    void OnDestroy()
    {
        // A Material made with new Material at runtime is not freed with the GameObject, so the
        // shared grayed material is destroyed here.
        if ( m_vesbarGray != null)
        {
            GameObject.Destroy(m_vesbarGray);
        }
        // Raises the global g_NeedUnload flag when the window goes away.
        GData.g_NeedUnload = true;
    }
    #region Update
    /// <summary>
    /// Handles a back request by the screen in m_NowScene; the main menu quits the app, the list
    /// screens run their own leave path, and the embedded screens get the request forwarded to
    /// their controller.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
                m_MainScreenControll.AppQuit();
                break;
            case Scene.MAPMENU:
                MapEnd();
                break;
            case Scene.POINTMENU:
                PointEnd();
                break;
            case Scene.SALLY:
                m_SallyControll.TouchBack();
                break;
            case Scene.SYNOPSIS:
                SynopsisEnd();
                break;
            case Scene.EXPLORE:
                m_ExploreExpend.ListLeave();
                break;
            case Scene.GUILD_BATTLE:
                m_GuildVestigesControl.TouchBack();
                break;
            case Scene.PVP_MAIN:
                m_PVPControll.TouchBack();
                break;
            default:
                break;
        }
    }
    #endregion

    #region UpdateDegreeMenu
    /// <summary>
    /// Rebuilds the main-menu rows: one per degree below 10 that the player's level reaches, then a
    /// fixed row for degree 40, then optional rows for 38 and 36 when their switches are 1. It also
    /// resets the scroll so the list starts at the top.
    /// </summary>
    void UpdateDegreeMenu()
    {
        //Delete all child
        for (int i = 0; i < m_MenuGrid.transform.childCount; i++)
        {
            // Destroy only takes effect at the end of the frame, so the children are detached
            // right after; otherwise the grid would still count the old rows next to the new ones.
            GameObject.Destroy(m_MenuGrid.transform.GetChild(i).gameObject);
        }
        m_MenuGrid.transform.DetachChildren();
        m_DegreeList.Clear();

        m_MenuObj.transform.localPosition = new Vector3(-10, -44, -1);
        // Adding -y to the clip y sets it to 0, which scrolls the list back to its first row.
        m_MenuPanel.clipRange += new Vector4(0, -m_MenuPanel.clipRange.y, 0, 0);

        int nCount = 0;
        // Only degrees below 10 whose level limit the player has reached get a row; the rest of
        // the list is skipped here.
        IList<uint> iDegreeKind = _VESTIGESDATA_.GetDegreeKind();
        foreach (uint degree in iDegreeKind)
        {
            if (degree < 10 && GData.PlayerParams.m_cLevel >= _VESTIGESDATA_.GetDegreeLimitLV(degree))
            {
                // Degree rows are placed at x -670 and 130 units apart (row 2 at y -260);
                // MainMenuOpen later slides each one to x 0.
                m_MainMenuBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMenu")) as GameObject;
                m_VestigesMenuControll = m_MainMenuBtn.GetComponent<VestigesMenuControll>();
                m_MainMenuBtn.transform.parent = m_MenuGrid.transform;
                m_MainMenuBtn.transform.localPosition = new Vector3(-670, -130 * nCount, 0);
                // The degree name is string 100 + degree, the same lookup goMapEffect and
                // IntoPoint use for titles.
                m_VestigesMenuControll.m_DegreeName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(100 + degree).pString;
                m_VestigesMenuControll.m_Degree = degree;
                m_VestigesMenuControll.m_VestigesWndControll = this;
                m_VestigesMenuControll.m_MenuIcon.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
                m_VestigesMenuControll.m_MenuIcon.spriteName = "mainicon012";
                m_DegreeList.Add(nCount, m_MainMenuBtn);
                nCount++;
            }
        }
        //增加旅行者
        m_MainMenuBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMenu")) as GameObject;
        m_VestigesMenuControll = m_MainMenuBtn.GetComponent<VestigesMenuControll>();
        m_MainMenuBtn.transform.parent = m_MenuGrid.transform;
        m_MainMenuBtn.transform.localPosition = new Vector3(0, -130 * nCount, 0);
        m_VestigesMenuControll.m_DegreeName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(140).pString;
        // The fixed row stores degree 40; IntoMap answers that value with a C2M_GetActivity
        // request instead of opening a map list directly.
        m_VestigesMenuControll.m_Degree = 40;
        m_VestigesMenuControll.m_VestigesWndControll = this;
        m_VestigesMenuControll.m_MenuIcon.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
        m_VestigesMenuControll.m_MenuIcon.spriteName = "mainicon013";
        m_DegreeList.Add(nCount, m_MainMenuBtn);
        nCount++;

        // The exploration row (degree 38) exists only when g_cExploreSwitch is 1; IntoMap routes
        // 38 to goExplore.
        if (GData.g_cExploreSwitch == 1)
        {
            //增加探宝
            m_MainMenuBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMenu")) as GameObject;
            m_VestigesMenuControll = m_MainMenuBtn.GetComponent<VestigesMenuControll>();
            m_MainMenuBtn.transform.parent = m_MenuGrid.transform;
            m_MainMenuBtn.transform.localPosition = new Vector3(0, -130 * nCount, 0);
            m_VestigesMenuControll.m_DegreeName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1325).pString;
            m_VestigesMenuControll.m_Degree = 38;
            m_VestigesMenuControll.m_VestigesWndControll = this;
            m_VestigesMenuControll.m_MenuIcon.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
            m_VestigesMenuControll.m_MenuIcon.spriteName = "mainicon014";
            m_DegreeList.Add(nCount, m_MainMenuBtn);
            nCount++;
        }

        // The PVP row (degree 36) exists only when g_cPVPSwitch is 1; IntoMap routes 36 to
        // goPVPWnd.
        if (GData.g_cPVPSwitch == 1)
        {
            //增加PVPControll
            m_MainMenuBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMenu")) as GameObject;
            m_VestigesMenuControll = m_MainMenuBtn.GetComponent<VestigesMenuControll>();
            m_MainMenuBtn.transform.parent = m_MenuGrid.transform;
            m_MainMenuBtn.transform.localPosition = new Vector3(0, -130 * nCount, 0);
            m_VestigesMenuControll.m_DegreeName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1501).pString;
            m_VestigesMenuControll.m_Degree = 36;
            m_VestigesMenuControll.m_VestigesWndControll = this;
            m_VestigesMenuControll.m_MenuIcon.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
            m_VestigesMenuControll.m_MenuIcon.spriteName = "mainicon015";
            m_DegreeList.Add(nCount, m_MainMenuBtn);
            nCount++;
        }
        // More than five rows switches to the scrolling layout with a 650-high clip and content at
        // x -10, otherwise 670 high at x 0; for example three degree rows plus the 40, 38 and 36
        // rows make 6 and scroll.
        if (nCount > 5)
        {
            m_MenuObj.transform.localPosition = new Vector3(-10, -44, -1);
            m_MenuPanel.clipRange = new Vector4(0, 0, 650, 650);
        }
        else
        {
            m_MenuObj.transform.localPosition = new Vector3(0, -44, -1);
            m_MenuPanel.clipRange = new Vector4(0, 0, 650, 670);
        }
    }
    #endregion
    #region Initial
    void Init()
    {
        // Records each panel's resting position and the door's resting scale before anything moves
        // them.
        m_TitleStartPos = m_Title.transform.position;
        m_MenuStartPos = m_Menu.transform.position;
        m_MapTitleStartPos = m_MapTitle.transform.position;
        m_MapMenuStartPos = m_MapMenu.transform.position;
        m_PointTitleStartPos = m_PointTitle.transform.position;
        m_PointMenuStartPos = m_PointMenu.transform.position;
        m_SynopsisStartPos = m_Synopsis.transform.position;
        m_DoorStartScale = m_Door.transform.localScale;
        // Each offset here matches the distance its slide coroutine uses: titles -370 (main and
        // map), point title -670, point menu +450, synopsis -640, door x scale +800. The menus'
        // -800 y drop is not animated; StartOpen and IntoMapInner snap them back.
        m_Title.transform.position += new Vector3(-370, 0, 0);
        m_Menu.transform.position += new Vector3(0, -800, 0);
        m_MapTitle.transform.position += new Vector3(-370, 0, 0);
        m_MapMenu.transform.position += new Vector3(0, -800, 0);
        m_PointTitle.transform.position += new Vector3(-670, 0, 0);
        m_PointMenu.transform.position += new Vector3(450, 0, 0);
        m_Synopsis.transform.position += new Vector3(-640, 0, 0);
        m_Door.transform.localScale += new Vector3(800, 0, 0);
        // Everything except the main title and menu starts hidden; StartOpen decides what to show.
        NGUITools.SetActive(m_BattleBlackMark, false);
        NGUITools.SetActive(m_TalkWnd, false);
        NGUITools.SetActive(m_Background, false);
        NGUITools.SetActive(m_MapTitle, false);
        NGUITools.SetActive(m_MapMenu, false);
        NGUITools.SetActive(m_PointTitle, false);
        NGUITools.SetActive(m_PointMenu, false);
        NGUITools.SetActive(m_AwardDraw, false);
        NGUITools.SetActive(m_Synopsis, false);
        m_SallyControll.gameObject.SetActive(false);

        m_Door.SetActive(false);
    }
    #endregion

    #region Change Sence
    /// <summary>
    /// Starts the leave animation of whatever screen is showing and hands NextWnd to it, so the
    /// window ends on that destination once the slide finishes.
    /// </summary>
    public void ChangeScene(string NextWnd)
    {
        int nCountStart = 0;
        int nCountEnd = 0;
        float fWaitTime = 0;
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
                // With clip y -260 the first row in view is 2 and the range runs to 7; rows 7 down
                // to 2 then wait 0, 0.05 ... 0.25 s, rows above the view 0.25 s and rows below it
                // 0, so the visible rows leave bottom first.
                nCountStart = (int)(m_MenuPanel.clipRange.y / -130);
                nCountEnd = (int)(m_MenuPanel.clipRange.y / -130) + 5;
                fWaitTime = 0;
                // Row 0 always gets the longest wait in this scheme, and MainMenuLeave starts the
                // title leave, and so the NextWnd routing, only when row 0 finishes.
                for (int i = m_DegreeList.Count - 1; i >= 0; i--)
                {
                    if (i < nCountStart){
                        fWaitTime = m_fMoveTimeDelta * 5;
                    }
                    else if (i > nCountEnd)
                    {
                        fWaitTime = m_fMoveTimeDelta * 0;
                    }
                    else
                    {
                        fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
                    }
                    StartCoroutine(MainMenuLeave(i, NextWnd, fWaitTime));
                }
                break;
            case Scene.MAPMENU:
                nCountStart = (int)(m_MapMenuPanel.clipRange.y / -130);
                nCountEnd = (int)(m_MapMenuPanel.clipRange.y / -130) + 5;
                fWaitTime = 0;
                for (int i = m_MapList.Count - 1; i >= 0; i--)
                {
                    if (i < nCountStart)
                    {
                        fWaitTime = m_fMoveTimeDelta * 5;
                    }
                    else if (i > nCountEnd)
                    {
                        fWaitTime = m_fMoveTimeDelta * 0;
                    }
                    else
                    {
                        fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
                    }
                    StartCoroutine(MapMenuLeave(i, NextWnd, fWaitTime));
                }
                break;
            case Scene.POINTMENU:
                // The point screen has no rows of its own to stagger; PointLeave slides title and
                // menu together.
                StartCoroutine(PointLeave(NextWnd));
                break;
            case Scene.SALLY:
                if (m_SallyControll != null)
                {
                    m_SallyControll.ChangeScene(NextWnd);
                }
                break;
            case Scene.EXPLORE:
                m_ExploreExpend.ListLeave2(NextWnd);
                break;
            case Scene.GUILD_BATTLE:
                m_GuildVestigesControl.ChangeScene(NextWnd);
                break;
            case Scene.PVP_MAIN:
                m_PVPControll.ChangeScene(NextWnd);
                break;
            default:
                break;
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// Shows the first screen. In guild-battle mode the main menu stays hidden and the guild
    /// controller opens; otherwise the degree rows are rebuilt and slid in with the title.
    /// </summary>
    public void StartOpen()
    {
        if (m_MainScreenControll.m_bIsGuildBattle)
        {
            NGUITools.SetActive(m_Title, false);
            NGUITools.SetActive(m_Menu, false);
            m_NowScene = Scene.GUILD_BATTLE;
            m_GuildVestigesControl.Open();
        }
        else
        {
            UpdateDegreeMenu();
            
            foreach (GameObject tempMainMenuObj in m_DegreeList.Values)
            {

                // Rows whose x is not -670 (the fixed rows at x 0) have their x raised by 670.
                // MainMenuOpen replaces x with its own slide from -670 to 0 once each row's wait
                // is over.
                if (tempMainMenuObj.transform.localPosition.x != -670)
                {
                    tempMainMenuObj.transform.localPosition -= new Vector3(-670, 0, 0);
                }
            }
            NGUITools.SetActive(m_Title, true);
            NGUITools.SetActive(m_Menu, true);
            m_NowScene = Scene.MAINMENU;
            // MainTitleLeave drops m_Menu 800 units on leaving, so it is put back at its resting
            // position before the rows slide in.
            m_Menu.transform.position = m_MenuStartPos;
            StartCoroutine(MainTitleOpen());

            // The open stagger is the mirror of the leave one: rows above the view start at once,
            // visible rows wait (i - first) steps, and rows below wait 0.25 s; with first row 0,
            // row 3 waits 0.15 s.
            int nCountStart = (int)(m_MenuPanel.clipRange.y / -130);
            int nCountEnd = (int)(m_MenuPanel.clipRange.y / -130) + 5;
            float fWaitTime = 0;
            for (int i = 0; i < m_DegreeList.Count; i++)
            {
                if (i < nCountStart)
                {
                    fWaitTime = m_fMoveTimeDelta * 0;
                }
                else if (i > nCountEnd)
                {
                    fWaitTime = m_fMoveTimeDelta * 5;
                }
                else
                {
                    fWaitTime = m_fMoveTimeDelta * (i-nCountStart);
                }
                StartCoroutine(MainMenuOpen(i, fWaitTime));
            }
        }
    }
    /// <summary>
    /// Slides the main menu away and lets MainTitleLeave open the guild controller; MainMenuOpen
    /// calls this after a guild-territory battle when the player has a guild.
    /// </summary>
    void GoToGuildVestiges()
    {
        int nCountStart = (int)(m_MenuPanel.clipRange.y / -130);
        int nCountEnd = (int)(m_MenuPanel.clipRange.y / -130) + 5;
        float fWaitTime = 0;
        for (int i = m_DegreeList.Count - 1; i >= 0; i--)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
            }
            StartCoroutine(MainMenuLeave(i, "GuildVestiges", fWaitTime));
        }
    }
    /// <summary>
    /// Entry for a main-menu selection. The lock is taken before routing, and each route clears it
    /// later (the slide end, or the immediate clear in goMapEffect for degree 39).
    /// </summary>
    public void IntoMap(uint uDegree)
    {
        if (m_MenuLock)
        {
            return;
        }

        m_MenuLock = true;

        // 40 asks the server for activities, 38 opens the exploration list, 36 the PVP window, and
        // any other degree the map list for that degree.
        if (uDegree == 40)
        {
            NetworkTask.PostPacket(new C2M_GetActivity { uDegree = uDegree }, this);
        }
        else if (uDegree == 38)
        {
            goExplore();
        }
        else if (uDegree == 36)
        {
            goPVPWnd();
        }
        else
        {
            goMapEffect(uDegree);
        }

    }

    /// <summary>
    /// Clears the navigation lock so menu input is taken again.
    /// </summary>
    void OnTimeout()
    {
        m_MenuLock = false;
    }

    /// <summary>
    /// Fills the exploration counter: if the last exploration was today, remaining is 5 minus
    /// today's count (2 used leaves 3), otherwise a full 5; the total always comes from
    /// GetGoExploreTimesLimit.
    /// </summary>
    private void setExploreTimeInfo()
    {
        int remainTime = 0;
        int allTime = 0;
        // The stored date is a tick count, so comparing only the Date parts means the counter
        // resets at local midnight.
        if (new DateTime(GData.PlayerParams.m_lGoExploreDate).Date == DateTime.Now.Date)
        {
            remainTime = 5 - GData.PlayerParams.m_cGoExploreTimes;
            allTime = GData.PlayerParams.GetGoExploreTimesLimit();
        }
        else
        {
            remainTime = 5;
            allTime = GData.PlayerParams.GetGoExploreTimesLimit();
        }
        m_ExploreTimesInfo.SetData(remainTime, allTime);
    }

    /// <summary>
    /// Builds the map list for a degree and leaves the main menu for it. Degree 39 skips the
    /// main-menu slide: it unlocks at once, shows the territory score and opens the map list
    /// directly.
    /// </summary>
    public void goMapEffect(uint uDegree)
    {
        m_uDegree = uDegree;
        // The title reuses the degree-name string 100 + degree.
        m_MapTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(100 + uDegree).pString;
        m_NowScene = Scene.MAPMENU;
        UpdateMapMenu(uDegree);
        //設定選單位置
        foreach (GameObject tempMapObj in m_MapList.Values)
        {
            // Rows at x -670 are left as they are; MapMenuOpen later sets each row's start from
            // its y and z and slides it in from x -670.
            if (tempMapObj.transform.localPosition.x != -670)
            {
                tempMapObj.transform.localPosition -= new Vector3(-670, tempMapObj.transform.localPosition.y, tempMapObj.transform.localPosition.z);
            }
        }
        // The exploration counter and tips button belong only to the exploration list and are
        // hidden here.
        m_ExploreTimesInfo.gameObject.SetActive(false);
        m_ExploreTipsBtn.SetActive(false);
        if (uDegree != 39)
        {
            m_TerritoryScore.SetActive(false);
            int nCountStart = (int)(m_MenuPanel.clipRange.y / -130);
            int nCountEnd = (int)(m_MenuPanel.clipRange.y / -130) + 5;

            float fWaitTime = 0;
            for (int i = m_DegreeList.Count - 1; i >= 0; i--)
            {
                if (i < nCountStart)
                {
                    fWaitTime = m_fMoveTimeDelta * 5;
                }
                else if (i > nCountEnd)
                {
                    fWaitTime = m_fMoveTimeDelta * 0;
                }
                else
                {
                    fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
                }
                StartCoroutine(MainMenuLeave(i, "Map", fWaitTime));
            }
        }
        else
        {
            // No main-menu slide runs for degree 39, so nothing else would clear the lock IntoMap
            // took.
            m_MenuLock = false;
            m_TerritoryScore.SetActive(true);
            // String 1258 is filled with the guild member's territory score.
            m_TerritoryScoreLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1258).pString, GData.PlayerParams.m_Member.nTerritoryScore);
            IntoMapInner();
        }
    }

    //進入探寶列表
    public void goExplore()
    {
        // Shows the exploration list inside the map-list panel, so the scene is MAPMENU and MapEnd
        // or TouchBack return to the main menu the usual way.
        m_uDegree = 38;
        m_MapTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1304).pString;
        m_NowScene = Scene.MAPMENU;
        UpdateExploreMenu();
        //設定選單位置
        foreach (GameObject tempMapObj in m_MapList.Values)
        {
            // Any slot not at x -670 is moved there so MapMenuOpen slides it in from the left like
            // the map rows.
            if (tempMapObj.transform.localPosition.x != -670)
            {
                tempMapObj.transform.localPosition = new Vector3(-670, tempMapObj.transform.localPosition.y, tempMapObj.transform.localPosition.z);
            }
        }

        // An ExploreExpend window left from an earlier visit is destroyed before a new one can be
        // made.
        if (m_ExploreExpendBtn != null)
        {
            GameObject.Destroy(m_ExploreExpendBtn);
        }
        // The tips button is shown, and while bit 4 of m_uFlag is unset the tutorial picture opens
        // on its own in tutorial mode.
        m_ExploreTipsBtn.SetActive(true);
        // 顯示説明
        if ((GData.PlayerParams.m_uFlag & 4) == 0)
        {
            showTips(true);
        }

        // Counter is filled before the main menu slides out so it is ready when the list appears.
        setExploreTimeInfo();
        int nCountStart = (int)(m_MenuPanel.clipRange.y / -130);
        int nCountEnd = (int)(m_MenuPanel.clipRange.y / -130) + 5;

        float fWaitTime = 0;
        for (int i = m_DegreeList.Count - 1; i >= 0; i--)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
            }
            StartCoroutine(MainMenuLeave(i, "Map", fWaitTime));
        }
    }

    /// <summary>
    /// Leaves the main menu for PVP without building a map list; MainTitleLeave "PVP_Main" creates
    /// and opens the PVP controller.
    /// </summary>
    public void goPVPWnd()
    {
        m_uDegree = 36;
        m_MapTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1304).pString;
        m_NowScene = Scene.PVP_MAIN;
        //設定選單位置
        foreach (GameObject tempMapObj in m_MapList.Values)
        {
            if (tempMapObj.transform.localPosition.x != -670)
            {
                tempMapObj.transform.localPosition = new Vector3(-670, tempMapObj.transform.localPosition.y, tempMapObj.transform.localPosition.z);
            }
        }
        int nCountStart = (int)(m_MenuPanel.clipRange.y / -130);
        int nCountEnd = (int)(m_MenuPanel.clipRange.y / -130) + 5;

        float fWaitTime = 0;
        for (int i = m_DegreeList.Count - 1; i >= 0; i--)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
            }
            StartCoroutine(MainMenuLeave(i, "PVP_Main", fWaitTime));
        }
    }

    void IntoMapInner()
    {
        // Shows the map title and list and slides the rows in; it is the common end of every path
        // that reaches the map list.
        NGUITools.SetActive(m_MapTitle, true);
        NGUITools.SetActive(m_MapMenu, true);
        m_NowScene = Scene.MAPMENU;
        // MapTitleLeave drops m_MapMenu 800 units when it leaves, so it is restored first.
        m_MapMenu.transform.position = m_MapMenuStartPos;
        // The territory score line is shown only for degree 39 lists.
        if (m_uDegree != 39)
        {
            m_TerritoryScore.SetActive(false);
        }
        else
        {
            m_TerritoryScore.SetActive(true);
        }
        StartCoroutine(MapTitleOpen());

        // Same open stagger as StartOpen, measured on the map panel.
        int nCountStart = (int)(m_MapMenuPanel.clipRange.y / -130);
        int nCountEnd = (int)(m_MapMenuPanel.clipRange.y / -130) + 5;
        float fWaitTime = 0;
        for (int i = 0; i < m_MapList.Count; i++)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (i - nCountStart);
            }
            StartCoroutine(MapMenuOpen(i, fWaitTime));
        }
    }
    /// <summary>
    /// Leaves the map list for the main menu (or the guild screen for degree 39) through
    /// MapTitleLeave "Back".
    /// </summary>
    void MapEnd()
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        m_ExploreTimesInfo.gameObject.SetActive(false);
        m_ExploreTipsBtn.SetActive(false);
        int nCountStart = (int)(m_MapMenuPanel.clipRange.y / -130);
        int nCountEnd = (int)(m_MapMenuPanel.clipRange.y / -130) + 5;
        float fWaitTime = 0;
        for (int i = m_MapList.Count - 1; i >= 0; i--)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
            }
            StartCoroutine(MapMenuLeave(i, "Back", fWaitTime));
        }
    }

    #region UpdateMapMenu
    /// <summary>
    /// Rebuilds the map list for a degree in one of three ways: activity rows for degrees 40 and
    /// 35, territory rows for 39, and story maps for every other degree. Each row gets its name,
    /// boss or guild icon, clear and new marks, bonus marker and bar sprite.
    /// </summary>
    void UpdateMapMenu(uint uDegree)
    {
        //Delete all child
        for (int i = 0; i < m_MapMenuGrid.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame; detaching the children right after
            // keeps the old rows out of the grid's child count.
            GameObject.Destroy(m_MapMenuGrid.transform.GetChild(i).gameObject);
        }
        m_MapMenuGrid.transform.DetachChildren();
        m_MapList.Clear();

        m_MapMenuObj.transform.localPosition = new Vector3(-10, -40, -1);
        // Adding -y sets the clip y to 0 so the list opens scrolled to the top.
        m_MapMenuPanel.clipRange += new Vector4(0, -m_MapMenuPanel.clipRange.y, 0, 0);

        

        // With no maps for this degree the list is left empty and the layout code at the end is
        // not reached.
        SortedList<uint, _VESTIGESDATA_> Ves = _VESTIGESDATA_.GetDegressDataList(uDegree);
        if (Ves == null)
        {
            return;
        }
        int nCount = 0;
        // For 40 and 35 the rows come from the player's activity list, not from the vestiges
        // table; each non-trap activity gets a row whichever of the two degrees was asked for.
        if (uDegree == 40 || uDegree == 35)
        {
            int nActivityIndex = 0;
            _VESTIGESDATA_ TempVestigesData;
            long lTemp;
            uint uBossNameID;
            // nActivityIndex counts only the rows made, so skipped trap activities leave no gap in
            // the keys or positions.
            foreach (DB_ACTIVITY_DATA tempActivityData in GData.PlayerParams.m_AllActivityData)
            {
                //跳過怪物屋
                if (tempActivityData.cType == (int)ACTIVITY.ACTIVITY_TRAP)
                {
                    continue;
                }

                uBossNameID = 0;
                m_VestigesMapBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMap")) as GameObject;
                m_VestigesMapControll = m_VestigesMapBtn.GetComponent<VestigesMapControll>();
                m_VestigesMapBtn.transform.parent = m_MapMenuGrid.transform;
                m_VestigesMapBtn.transform.localPosition = new Vector3(-670, -130 * nActivityIndex, 0);
                // nParam[0] of an activity is the vestiges ID whose name, atlas and bar sprite the
                // row uses.
                TempVestigesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData((uint)tempActivityData.nParam[0]);
                if (tempActivityData.bOpen)
                {
                    // Open monster activities are named after the monster in nParam[2] through
                    // format string 204 and use that monster's ID for the boss icon; without a
                    // monster entry the map name is used.
                    if (tempActivityData.cType == (int)ACTIVITY.ACTIVITY_MONSTER)
                    {
                        _MONSTERDATA_ tempMonster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData((uint)tempActivityData.nParam[2]);
                        if (tempMonster == null)
                        {
                            m_VestigesMapControll.m_MapName.text = TempVestigesData.pVestigesName;
                        }
                        else
                        {
                            m_VestigesMapControll.m_MapName.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(204).pString, tempMonster.pName, string.Empty);
                            uBossNameID = tempMonster.id;
                        }
                    }
                    else
                    {
                        m_VestigesMapControll.m_MapName.text = TempVestigesData.pVestigesName;
                        // Boss, count and maid-hall activities take the boss icon from the point
                        // in nParam[1]; a maid hall then overrides it with nParam[4].
                        if (tempActivityData.cType == (int)ACTIVITY.ACTIVITY_BOSS || tempActivityData.cType == (int)ACTIVITY.ACTIVITY_COUNT || tempActivityData.cType == (int)ACTIVITY.ACTIVITY_MAIDHALL)
                        {
                            _POINTDATA_ tempPoint = _GAMEDATA_<uint, _POINTDATA_>.GetData((uint)tempActivityData.nParam[1]);
                            if (tempPoint != null)
                            {
                                uBossNameID = tempPoint.uBoss;
                            }

                            //女仆堂
                            if (tempActivityData.cType == (int)ACTIVITY.ACTIVITY_MAIDHALL)
                            {
                                uBossNameID = (uint)tempActivityData.nParam[4];
                            }
                        }
                    }

                    // Dividing by 10,000,000 and then by 60 gives whole minutes for a value
                    // counted in 100-nanosecond ticks: 36,000,000,000 becomes 60.
                    lTemp = tempActivityData.lOpendiff / 10000000 / 60;
                    m_VestigesMapControll.SetEffect(false);
                    m_VestigesMapControll.SetNew(false);
                    m_VestigesMapControll.SetClear(false);
                    m_VestigesMapControll.setBossIcon(uBossNameID);
                    m_VestigesMapControll.SetEffectTime((int)lTemp);
                    m_VestigesMapControll.SetEffectTimeNumber(true);
                    m_VestigesMapControll.m_Degree = uDegree;
                    m_VestigesMapControll.m_VestigesID = (uint)tempActivityData.nParam[0];
                    m_VestigesMapControll.m_VestigesWndControll = this;
                    m_VestigesMapControll.m_ActivityID = tempActivityData.uID;
                    m_VestigesMapControll.setLock(false);
                    // The row keeps the activity ID so later steps can match it against the
                    // activity log and activity list.
                    m_VestigesMapControll.m_Background.atlas = GData.dataLoadManager.LoadObject(TempVestigesData.pBarAtlas).GetComponent<UIAtlas>();
                    m_VestigesMapControll.m_Background.spriteName = TempVestigesData.pBarSprite;
                }
                else
                {
                    m_VestigesMapControll.m_MapName.text = TempVestigesData.pVestigesName;
                    m_VestigesMapControll.SetEffect(false);
                    m_VestigesMapControll.SetNew(false);
                    m_VestigesMapControll.SetClear(false);
                    m_VestigesMapControll.setBossIcon(0);
                    // Both branches show the same minute count; the time label is kept visible for
                    // closed activities as well.
                    if (DateTime.Now.Ticks < tempActivityData.lStartTime)
                    {
                        lTemp = tempActivityData.lOpendiff / 10000000 / 60;
                        m_VestigesMapControll.SetEffectTime((int)lTemp);
                        m_VestigesMapControll.SetEffectTimeNumber(true);
                    }
                    else
                    {
                        lTemp = tempActivityData.lOpendiff / 10000000 / 60;
                        m_VestigesMapControll.SetEffectTime((int)lTemp);
                        m_VestigesMapControll.SetEffectTimeNumber(true);
                    }
                    // Closed activities are locked and drawn with the grayed material instead of
                    // the atlas material.
                    m_VestigesMapControll.setLock(true);
                    m_VestigesMapControll.m_Background.atlas = GData.dataLoadManager.LoadObject(TempVestigesData.pBarAtlas).GetComponent<UIAtlas>();
                    m_VestigesMapControll.m_Background.spriteName = TempVestigesData.pBarSprite;

                    // The grayed material is a copy of the first locked row's atlas material with
                    // the GuiGray shader; later locked rows share it even if their atlas differs.
                    if (m_vesbarGray == null)
                    {
                        m_vesbarGray = new Material(m_VestigesMapControll.m_Background.atlas.spriteMaterial);
                        m_vesbarGray.shader = Shader.Find("TELRELIN/GuiGray");

                    }
                    m_VestigesMapControll.m_Background.material = m_vesbarGray;
                }
                m_MapList.Add(nActivityIndex, m_VestigesMapBtn);
                nActivityIndex++;
            }
            
        }
        else if (uDegree == 39)
        {
             // For degree 39 the last ACTIVITY_TERRITORY activity in the list decides the bonus:
             // its nParam[0] is an activity number and its rate is (100 + nParam[2]) / 100, so
             // nParam[2] = 20 gives 1.2.
             int nTerritoryActivityID = -99 ;//-99代表没有据点战加成
            float fContributionRate = 0;
            foreach (DB_ACTIVITY_DATA temp in  GData.PlayerParams.m_AllActivityData){
                if (temp.cType == (int)ACTIVITY.ACTIVITY_TERRITORY)
                {
                    nTerritoryActivityID = temp.nParam[0];
                    fContributionRate = (100 + temp.nParam[2]) / 100.0f;
                }
            }

            // Every map of the degree gets a row here; nothing is filtered by progress.
            nCount = Ves.Count;
            _STRINGDATA_ strScore = _GAMEDATA_<uint, _STRINGDATA_>.GetData(228);
            _STRINGDATA_ strEmptyDataText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(229);
            for (int i = 0; i < nCount; i++)
            {
                M2C_TerritoryData territoryData = null;
                // Territory data is looked up by vestiges ID minus 2001 and only when that index
                // is below the array length; otherwise the row has no score and a blank guild
                // icon.
                if (m_RequestTerritory != null && (Ves.Values[i].id - 2001) < m_RequestTerritory.territoryDatas.Length)
                {
                    territoryData = m_RequestTerritory.territoryDatas[Ves.Values[i].id - 2001];
                }
                

                m_VestigesMapBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMap")) as GameObject;
                m_VestigesMapControll = m_VestigesMapBtn.GetComponent<VestigesMapControll>();
                m_VestigesMapBtn.transform.parent = m_MapMenuGrid.transform;
                m_VestigesMapBtn.transform.localPosition = new Vector3(-670, -130 * i, 0);

                m_VestigesMapControll.SetEffect(false);
                m_VestigesMapControll.SetNew(false);

                m_VestigesMapControll.m_VestigesID = Ves.Keys[i];
                m_VestigesMapControll.m_MapName.text = Ves.Values[i].pVestigesName;

                // Format 228 is used while the own score is at most the lead score, 229 when it is
                // higher; both receive own and lead scores in that order.
                if (territoryData != null && territoryData.nSelfScore <= territoryData.nLeadScore)
                    m_VestigesMapControll.m_EfectTimeNumber.text = string.Format(strScore.pString, territoryData.nSelfScore, territoryData.nLeadScore);
                else if (territoryData != null)
                    m_VestigesMapControll.m_EfectTimeNumber.text = string.Format(strEmptyDataText.pString, territoryData.nSelfScore, territoryData.nLeadScore);

                // The score label is shown only when there is data and at least one of the two
                // scores is non-zero.
                m_VestigesMapControll.m_EfectTimeNumber.gameObject.SetActive(territoryData != null && (territoryData.nLeadScore !=0 || territoryData.nSelfScore != 0));
                m_VestigesMapControll.SetClear(false);
                if (territoryData != null)
                {
                    m_VestigesMapControll.setGuildIcon((uint)territoryData.uOwnGuildPic);
                }
                else
                {
                    m_VestigesMapControll.setGuildIcon(0);
                }
                m_VestigesMapControll.m_Degree = uDegree;
                m_VestigesMapControll.m_VestigesWndControll = this;

                // A map gets the bonus when its key lies in the block of ten for the territory
                // activity: activity number 200 covers keys 2000 to 2009.
                if (nTerritoryActivityID != -99 && (nTerritoryActivityID * 10) <= Ves.Keys[i] && Ves.Keys[i] <= (nTerritoryActivityID + 1) * 10 - 1)
                {
                    m_VestigesMapControll.SetEffect(_GAMEDATA_<uint, _STRINGDATA_>.GetData(505).pString, fContributionRate);

                    //isbonous
                    m_VestigesMapControll.SetBonus(true);
                }
                else
                {
                    m_VestigesMapControll.SetBonus(false);
                }
                m_VestigesMapControll.m_Background.atlas = GData.dataLoadManager.LoadObject(Ves.Values[i].pBarAtlas).GetComponent<UIAtlas>();
                m_VestigesMapControll.m_Background.spriteName = Ves.Values[i].pBarSprite;
                m_MapList.Add(i, m_VestigesMapBtn);
            }
        }
        else
        {
            // Story maps: with no progress on this degree only the first map is listed, otherwise
            // each map that the recorded progress unlocks.
            int nCurrentActivityID = -99;//-99代表没有当前据点战
            float fContributionRate = 0;
            int nPointNum = 0;
            uint BossNameID = 0;
            uint tempPointID = 0;

            nCount = Ves.Count;

            // m_uMap[degree] holds the highest point reached on that degree; 0 means none, so only
            // map 0 is offered.
            if (GData.PlayerParams.m_uMap[uDegree] == 0)
            {
                m_VestigesMapBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMap")) as GameObject;
                m_VestigesMapControll = m_VestigesMapBtn.GetComponent<VestigesMapControll>();
                m_VestigesMapBtn.transform.parent = m_MapMenuGrid.transform;
                m_VestigesMapBtn.transform.localPosition = new Vector3(-670, 0, 0);

                m_VestigesMapControll.m_MapName.text = Ves.Values[0].pVestigesName;
                m_VestigesMapControll.SetEffect(false);
                m_VestigesMapControll.SetNew(false);
                m_VestigesMapControll.SetClear(false);
                m_VestigesMapControll.m_Degree = uDegree;
                m_VestigesMapControll.m_VestigesID = Ves.Keys[0];
                m_VestigesMapControll.m_VestigesWndControll = this;
                // GetMapData returns a SortedList, so the last key is the highest point ID of the
                // map and its uBoss gives the boss icon.
                nPointNum = _POINTDATA_.GetMapData(Ves.Keys[0]).Count;
                tempPointID = _POINTDATA_.GetMapData(Ves.Keys[0]).Keys[nPointNum - 1];

                BossNameID = 0;
                BossNameID = _GAMEDATA_<uint, _POINTDATA_>.GetData(tempPointID).uBoss;
                m_VestigesMapControll.setBossIcon(BossNameID);

                foreach (DB_ACTIVITY_DATA tempActivityData in GData.PlayerParams.m_AllActivityData)
                {
                    // Here a territory activity counts only when the map key equals nParam[0] * 10
                    // + 1, so activity number 200 marks map 2001.
                    if (tempActivityData.cType == (int)ACTIVITY.ACTIVITY_TERRITORY && Ves.Keys[0] == tempActivityData.nParam[0] * 10 + 1)
                    {
                        nCurrentActivityID = tempActivityData.nParam[0];
                        fContributionRate = (100 + tempActivityData.nParam[2]) / 100.0f;
                    }
                }
                if (nCurrentActivityID != -99 && (nCurrentActivityID*10) <= Ves.Keys[0] && Ves.Keys[0] <= (nCurrentActivityID + 1)*10 - 1)
                {
                    m_VestigesMapControll.SetEffect(_GAMEDATA_<uint, _STRINGDATA_>.GetData(505).pString, fContributionRate);

                    //isbonous
                    m_VestigesMapControll.SetBonus(true);
                }
                else
                {
                    m_VestigesMapControll.SetBonus(false);
                }
                m_VestigesMapControll.m_Background.atlas = GData.dataLoadManager.LoadObject(Ves.Values[0].pBarAtlas).GetComponent<UIAtlas>();
                m_VestigesMapControll.m_Background.spriteName = Ves.Values[0].pBarSprite;
                m_MapList.Add(0, m_VestigesMapBtn);
            }
            else
            {
                // A map is listed when the progress point has no uOpen successor, or when its key
                // is at most the group of that successor point; later maps stay hidden.
                for (int i = 0; i < nCount; i++)
                {
                    //就不显示了 如果没有通过父级或者父级不是最大值
                    if (_GAMEDATA_<uint, _POINTDATA_>.GetData(GData.PlayerParams.m_uMap[uDegree]).uOpen == 0  ||
                         Ves.Keys[i] <= _GAMEDATA_<uint, _POINTDATA_>.GetData(_GAMEDATA_<uint, _POINTDATA_>.GetData(GData.PlayerParams.m_uMap[uDegree]).uOpen).ugroup)
                    {
                        m_VestigesMapBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesMap")) as GameObject;
                        m_VestigesMapControll = m_VestigesMapBtn.GetComponent<VestigesMapControll>();
                        m_VestigesMapBtn.transform.parent = m_MapMenuGrid.transform;
                        m_VestigesMapBtn.transform.localPosition = new Vector3(-670, -130 * i, 0);

                        m_VestigesMapControll.m_MapName.text = Ves.Values[i].pVestigesName;
                        m_VestigesMapControll.SetEffect(false);
                        m_VestigesMapControll.SetNew(false);
                        m_VestigesMapControll.m_VestigesID = Ves.Keys[i];
                        nPointNum = _POINTDATA_.GetMapData(Ves.Keys[i]).Count;
                        tempPointID = _POINTDATA_.GetMapData(Ves.Keys[i]).Keys[nPointNum - 1];
                        BossNameID = 0;
                        BossNameID = _GAMEDATA_<uint, _POINTDATA_>.GetData(tempPointID).uBoss;

                        // A map counts as cleared once progress reaches its last point ID,
                        // otherwise it is marked new; clear and new are never both on.
                        if (GData.PlayerParams.m_uMap[uDegree] >= tempPointID)
                        {
                            m_VestigesMapControll.SetClear(true);
                            m_VestigesMapControll.SetNew(false);
                        }
                        else
                        {
                            m_VestigesMapControll.SetClear(false);
                            m_VestigesMapControll.SetNew(true);
                        }
                        m_VestigesMapControll.setBossIcon(BossNameID);

                        m_VestigesMapControll.m_Degree = uDegree;
                        m_VestigesMapControll.m_VestigesWndControll = this;

                        // Bonus state is reset for each map so one map's territory match does not
                        // spill into the next.
                        nCurrentActivityID = -99;
                        fContributionRate = 0;
                        foreach (DB_ACTIVITY_DATA tempActivityData in GData.PlayerParams.m_AllActivityData)
                        {
                            if (tempActivityData.cType == (int)ACTIVITY.ACTIVITY_TERRITORY && Ves.Keys[i] == tempActivityData.nParam[0] * 10 + 1)
                            {
                                nCurrentActivityID = tempActivityData.nParam[0];
                                fContributionRate = (100 + tempActivityData.nParam[2]) / 100.0f;
                            }
                        }
                        if (nCurrentActivityID != -99 && (nCurrentActivityID*10) <= Ves.Keys[i] &&
                                    Ves.Keys[i] <= (nCurrentActivityID + 1)*10 - 1)
                        {
                            m_VestigesMapControll.SetEffect(_GAMEDATA_<uint, _STRINGDATA_>.GetData(505).pString, fContributionRate);

                            //isbonous
                            m_VestigesMapControll.SetBonus(true);
                        }
                        else
                        {
                            m_VestigesMapControll.SetBonus(false);
                        }
                        m_VestigesMapControll.m_Background.atlas = GData.dataLoadManager.LoadObject(Ves.Values[i].pBarAtlas).GetComponent<UIAtlas>();
                        m_VestigesMapControll.m_Background.spriteName = Ves.Values[i].pBarSprite;
                        m_MapList.Add(i, m_VestigesMapBtn);
                    }
                }
            }
        }

        // Same layout switch as the main menu: more than five rows get the 650-high scrolling
        // clip.
        if (m_MapList.Count > 5)
        {
            m_MapMenuObj.transform.localPosition = new Vector3(-10, -44, -1);
            m_MapMenuPanel.clipRange = new Vector4(0, 0, 650, 650);
        }
        else
        {
            m_MapMenuObj.transform.localPosition = new Vector3(0, -44, -1);
            m_MapMenuPanel.clipRange = new Vector4(0, 0, 650, 670);
        }
    }
    #endregion

    /// <summary>
    /// Fills the map-list panel with exactly five exploration slots: first the adventurers already
    /// out exploring, up to five, then empty slots.
    /// </summary>
    public void UpdateExploreMenu()
    {
        //Delete all child
        for (int i = 0; i < m_MapMenuGrid.transform.childCount; i++)
        {
            GameObject.Destroy(m_MapMenuGrid.transform.GetChild(i).gameObject);
        }
        m_MapMenuGrid.transform.DetachChildren();
        m_MapList.Clear();

        m_MapMenuObj.transform.localPosition = new Vector3(-10, -40, -1);
        m_MapMenuPanel.clipRange += new Vector4(0, -m_MapMenuPanel.clipRange.y, 0, 0);

        int count = 0;
        // An adventurer takes a slot when its ADVENTURER_FLAG_EXPLORE bit is set and uExplore is
        // non-zero; the count < 5 test stops after five.
        foreach (KeyValuePair<long, M2C_DB_ADVENTURER_DATA> item in GData.PlayerParams.m_AdventurerList)
        {
            //过滤掉当前探险中的冒险者
            if (count < 5 && (item.Value.uFlag & (1 << (int)ADVENTURER_FLAG.ADVENTURER_FLAG_EXPLORE)) != 0 && item.Value.uExplore != 0)
            {
                m_ExploreBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/AdventurerExplore")) as GameObject;
                m_AdventurerExplore = m_ExploreBtn.GetComponent<AdventurerExplore>();
                m_ExploreBtn.transform.parent = m_MapMenuGrid.transform;
                m_ExploreBtn.transform.localPosition = new Vector3(0, -130 * count, 0);
                m_AdventurerExplore.SetData(item.Value);
                m_AdventurerExplore.m_VestigesWndControll = this;
                m_MapList.Add(count, m_ExploreBtn);
                count++;
            }
            
        }

        // The remaining slots are empty; they show the "no exploration left" state when today's
        // count has reached the limit and the open state otherwise.
        for (; count < 5; count++)
        {
            m_ExploreBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/AdventurerExplore")) as GameObject;
            m_AdventurerExplore = m_ExploreBtn.GetComponent<AdventurerExplore>();
            m_ExploreBtn.transform.parent = m_MapMenuGrid.transform;
            m_ExploreBtn.transform.localPosition = new Vector3(0, -130 * count, 0);

            if (new DateTime(GData.PlayerParams.m_lGoExploreDate).Date == DateTime.Now.Date && GData.PlayerParams.m_cGoExploreTimes >= GData.PlayerParams.GetGoExploreTimesLimit())
            {
                m_AdventurerExplore.SetNoExploreData();
            }
            else
            {
                m_AdventurerExplore.SetNullData();
            }
            m_AdventurerExplore.m_VestigesWndControll = this;
            m_MapList.Add(count, m_ExploreBtn);
        }
        //为了探宝列表跟据点列表位置一致
        m_MapMenuObj.transform.localPosition = new Vector3(0, -44, -1);
        // With five slots the list never scrolls, so the non-scrolling layout is set directly.
        m_MapMenuPanel.clipRange = new Vector4(0, 0, 650, 670);
    }

    /// <summary>
    /// Starts a new exploration: refuses with message 1322 when today's limit is used up, ignores
    /// clicks while a previous one is still sliding, then slides the slots out and lets
    /// MapTitleLeave "exploreAdventurer" open ExploreExpend.
    /// </summary>
    public void onClickExplore()
    {

        DateTime dtLastExploreTime = new DateTime(GData.PlayerParams.m_lGoExploreDate);
        if (dtLastExploreTime.Date == DateTime.Now.Date && GData.PlayerParams.m_cGoExploreTimes >= GData.PlayerParams.GetGoExploreTimesLimit())
        {
            CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1322).pString, IsCancel, IsCancel);
            return;
        }

        if (m_bIsExploreOpen)
        {
            return;
        }
        m_bIsExploreOpen = true;
        int nCountStart = (int)(m_MapMenuPanel.clipRange.y / -130);
        // The range end is the first visible row plus 5, the same range the other leave loops
        // compute.
        int nCountEnd = nCountStart + 5;
        float fWaitTime = 0;
        int i = m_MapList.Count - 1;

        for (; i >= 0; i--)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
            }
            StartCoroutine(MapMenuLeave(i, "exploreAdventurer", fWaitTime));
        }

        m_ExploreTimesInfo.gameObject.SetActive(false);
        m_ExploreTipsBtn.SetActive(false);
        // From now on TouchBack and ChangeScene go to ExploreExpend.
        m_NowScene = Scene.EXPLORE;
    }

    public void onClickExploreInfo(M2C_DB_ADVENTURER_DATA data)
    {
    }

    /// <summary>
    /// Opens the point screen for a map: fills titles, synopsis and background, territory owner
    /// data for degree 39, the leader and mate sprites, and the point rows, then slides the map
    /// list out with an empty NextWnd, which MapTitleLeave turns into PointOpen(true).
    /// </summary>
    public void IntoPoint(uint uDegree, uint uMapID, uint uActivityID)
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;

        m_TerritoryScore.SetActive(false);

        m_uMapID = uMapID;
        m_uActivityID = uActivityID;
        // A map ID missing from the table returns here with the lock still set.
        _VESTIGESDATA_ Map = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(uMapID);
        if (Map == null)
        {
            return;
        }
        m_PointTitleLabel.text = Map.pVestigesName;
        m_PointDegreeTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(100 + uDegree).pString;
        m_SynopsisTitleLabel.text = Map.pVestigesName;
        m_SynopsisContentLabel.text = Map.pExplain;
        m_MapBackground.atlas = GData.dataLoadManager.LoadObject(Map.pAtlas).GetComponent<UIAtlas>();
        m_MapBackground.spriteName = Map.pSprite;
        // Degree 39 replaces the degree title with the member's contribution and shows the
        // territory block.
        if (uDegree == 39)
        {
            m_PointDegreeTitleLabel.gameObject.SetActive(false);
            m_TerritoryContribution.gameObject.SetActive(true);
            m_Territory.SetActive(true);
            m_TerritoryContribution.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(78).pString, GData.PlayerParams.m_Member.lAddContribution);
            // Same index rule as UpdateMapMenu: vestiges ID minus 2001; without data a fresh
            // M2C_TerritoryData is used.
            int index = (int)uMapID - 2001;
            M2C_TerritoryData data = new M2C_TerritoryData();
            if (m_RequestTerritory != null && index < m_RequestTerritory.territoryDatas.Length)
            {
                data = m_RequestTerritory.territoryDatas[index];
            }
            
            // A non-empty owner name shows the guild picture (sprite named by the picture number)
            // with string 1249; otherwise string 1250 is shown and the picture hidden on sprite
            // "0".
            if (data.pOwnGuildName != string.Empty)
            {
                m_TerritoryGuildPic.gameObject.SetActive(true);
                m_TerritoryGuildName.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1249).pString, data.pOwnGuildName);
                m_TerritoryGuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
                m_TerritoryGuildPic.spriteName = data.uOwnGuildPic.ToString();
            }
            else
            {
                m_TerritoryGuildPic.gameObject.SetActive(false);
                m_TerritoryGuildName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1250).pString;
                m_TerritoryGuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
                m_TerritoryGuildPic.spriteName = "0";
            }
        }
        else
        {
            m_PointDegreeTitleLabel.gameObject.SetActive(true);
            m_TerritoryContribution.gameObject.SetActive(false);
            m_Territory.SetActive(false);
        }
        UpdatePointMenu(uDegree, uMapID, uActivityID);
        // m_Team[0] is the leader and m_Team[1] the mate; each sprite is hidden when the ID is not
        // in the adventurer list or has no table entry.
        long nLeaderID = GData.PlayerParams.m_Team[0];
        M2C_DB_ADVENTURER_DATA Adventurer = new M2C_DB_ADVENTURER_DATA();
        if (GData.PlayerParams.m_AdventurerList.TryGetValue(nLeaderID, out Adventurer))
        {

            _ADVENTURERDATA_ AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(Adventurer.uAdventurerID);
            if (AdventurerData != null) {
                NGUITools.SetActive(m_LeaderSprite.gameObject, true);
                m_LeaderSprite.atlas = GData.dataLoadManager.LoadObject(AdventurerData.pAtlas).GetComponent<UIAtlas>();
                m_LeaderAnime.namePrefix = AdventurerData.pSprite + "fight";
                // Adventurers with table scale 0.75 shrink the animation's parent to 0.6; other
                // scales leave the parent scale as it was.
                if (AdventurerData.fScale == 0.75f)
                {
                    m_LeaderAnime.transform.parent.localScale = new Vector3(0.6f, 0.6f, 1);
                }
            } else {
                NGUITools.SetActive(m_LeaderSprite.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_LeaderSprite.gameObject, false);
        }
        long nMateID = GData.PlayerParams.m_Team[1];
        M2C_DB_ADVENTURER_DATA LoveAdventurer = new M2C_DB_ADVENTURER_DATA();
        if (GData.PlayerParams.m_AdventurerList.TryGetValue(nMateID, out LoveAdventurer))
        {

            _ADVENTURERDATA_ LoveAdventurerdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(LoveAdventurer.uAdventurerID);
            if (LoveAdventurerdata != null) {
                NGUITools.SetActive(m_MateSprite.gameObject, true);
                m_MateSprite.atlas = GData.dataLoadManager.LoadObject(LoveAdventurerdata.pAtlas).GetComponent<UIAtlas>();
                m_MateAnime.namePrefix = LoveAdventurerdata.pSprite + "fight";
                if (LoveAdventurerdata.fScale == 0.75f)
                {
                    m_MateAnime.transform.parent.localScale = new Vector3(0.6f, 0.6f, 1);
                }
            } else {
                NGUITools.SetActive(m_MateSprite.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_MateSprite.gameObject, false);
        }
        // The point menu is activated now but stays off screen until PointOpen slides it in.
        NGUITools.SetActive(m_PointMenu, true);

        int nCountStart = (int)(m_MapMenuPanel.clipRange.y / -130);
        int nCountEnd = (int)(m_MapMenuPanel.clipRange.y / -130) + 5;
        float fWaitTime = 0;
        for (int i = m_MapList.Count - 1; i >= 0; i--)
        {
            if (i < nCountStart)
            {
                fWaitTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nCountEnd)
            {
                fWaitTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fWaitTime = m_fMoveTimeDelta * (nCountEnd - i);
            }
            StartCoroutine(MapMenuLeave(i, string.Empty, fWaitTime));
        }
    }

    /// <summary>
    /// Leaves the point screen for the map list through PointLeave "Back".
    /// </summary>
    void PointEnd()
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        NGUITools.SetActive(m_Background, false);

        StartCoroutine(PointLeave("Back"));
    }
    #region UpdatePointMenu
    /// <summary>
    /// Rebuilds the point rows of a map. Activity maps list only points whose predecessor is
    /// cleared; territory maps list every point with contribution and score; story maps list points
    /// up to one past the player's progress.
    /// </summary>
    void UpdatePointMenu(uint uDegree, uint uMapID, uint uActivityID)
    {
        //Delete all child
        for (int i = 0; i < m_PointMenuGrid.transform.childCount; i++)
        {
            // Destroy is deferred, so the children are detached at once to keep them out of the
            // grid.
            GameObject.Destroy(m_PointMenuGrid.transform.GetChild(i).gameObject);
        }
        m_PointMenuGrid.transform.DetachChildren();

        m_PointMenuObj.transform.localPosition = new Vector3(0, 0, -1);
        // Adding -y sets the clip y to 0 so the point list starts at the top.
        m_PointMenuPanel.clipRange += new Vector4(0, -m_PointMenuPanel.clipRange.y, 0, 0);

        SortedList<uint, _POINTDATA_> Point = _POINTDATA_.GetMapData(uMapID);
        if (Point == null)
        {
            return;
        }

        // The keys are in ascending order, so these are the lowest and highest point IDs of the
        // map.
        int nCount = Point.Values.Count;
        uint TestStartPoint = Point.Keys[0];
        uint TestEndPoint = Point.Keys[nCount - 1];

        // Degree 40 branches on the map's own uType: type 40 uses the activity log with a clear
        // check, type 35 the evaluation list.
        if (uDegree == 40)
        {
            _VESTIGESDATA_ activityMap = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(uMapID);
            if (activityMap == null)
            {
                return;
            }
            if (activityMap.uType == 40)
            {
                _STRINGDATA_ strStarClear = _GAMEDATA_<uint, _STRINGDATA_>.GetData(223);
                _STRINGDATA_ strChallengeTimes = _GAMEDATA_<uint, _STRINGDATA_>.GetData(226);
                int nActivityPointIndex = 0;
                int nChallengeTimes = 0;
                for (int i = 0; i < nCount; i++)
                {

                    DB_ACTIVITY_DATA tempActivityMapPoint = null;
                    // checkActivityMapPoint returns the activity for the map's first point, or for
                    // a point whose previous point is in the activity log; otherwise null and the
                    // point is skipped.
                    tempActivityMapPoint = checkActivityMapPoint((int)Point.Values[i].id, uMapID, uActivityID, true);
                    if (tempActivityMapPoint == null)
                    {
                        continue;
                    }

                    m_VestigesPointBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint")) as GameObject;
                    m_VestigesPointControll = m_VestigesPointBtn.GetComponent<VestigesPointControll>();
                    m_VestigesPointBtn.transform.parent = m_PointMenuGrid.transform;
                    // Point rows are 120 apart and indexed by rows made, so skipped points leave
                    // no gap.
                    m_VestigesPointBtn.transform.localPosition = new Vector3(0, -120 * nActivityPointIndex, 0);
                    m_VestigesPointControll.m_PointName.text = Point.Values[i].pPointName;
                    if (tempActivityMapPoint.cType == (int)ACTIVITY.ACTIVITY_MONSTER)
                    {
                        _MONSTERDATA_ tempMonster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData((uint)tempActivityMapPoint.nParam[2]);
                        if (tempMonster != null)
                        {
                            // Monster points are named with format 204, the monster name, and
                            // string 169 + row index.
                            m_VestigesPointControll.m_PointName.text = string.Format(
                                _GAMEDATA_<uint, _STRINGDATA_>.GetData(204).pString, tempMonster.pName,
                                _GAMEDATA_<uint, _STRINGDATA_>.GetData(169 + (uint)nActivityPointIndex).pString);
                        }
                    }

                    // Log keys are activity ID * 65535 + point ID; activity 3 and point 7 give
                    // 196612.
                    uint nActivityLogKey = tempActivityMapPoint.uID * 65535 + Point.Values[i].id;
                    M2C_ACTIVITYLOG_DATA tempActivityLog;
                    if (GData.PlayerParams.m_ActivityLogList.TryGetValue(nActivityLogKey, out tempActivityLog))
                    {
                        NGUITools.SetActive(m_VestigesPointControll.m_Clear, true);
                        NGUITools.SetActive(m_VestigesPointControll.m_New, false);
                        if (tempActivityMapPoint.cType == (int)ACTIVITY.ACTIVITY_COUNT)
                        {
                            NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, true);
                            NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, true);
                            // Count activities allow two runs: remaining is 2 minus the logged
                            // score, and at 0 or less it shows 0 and the row is locked.
                            nChallengeTimes = 2 - tempActivityLog.cScore;
                            if (nChallengeTimes <= 0)
                            {
                                nChallengeTimes = 0;
                                m_VestigesPointControll.m_bLock = true;
                            }
                            m_VestigesPointControll.m_TimesTitle.text = strChallengeTimes.pString;
                            m_VestigesPointControll.m_Times.text = nChallengeTimes.ToString();
                        }
                        else
                        {
                            NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, false);
                            NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, false);
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(m_VestigesPointControll.m_Clear, false);
                        NGUITools.SetActive(m_VestigesPointControll.m_New, true);
                        if (tempActivityMapPoint.cType == (int)ACTIVITY.ACTIVITY_COUNT)
                        {
                            NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, true);
                            NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, true);
                            nChallengeTimes = 2;
                            m_VestigesPointControll.m_TimesTitle.text = strChallengeTimes.pString;
                            m_VestigesPointControll.m_Times.text = nChallengeTimes.ToString();
                        }
                        else
                        {
                            NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, false);
                            NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, false);
                        }
                    }

                    m_VestigesPointControll.m_Degree = uDegree;
                    m_VestigesPointControll.m_MapID = uMapID;
                    m_VestigesPointControll.m_PointID = Point.Keys[i];
                    m_VestigesPointControll.m_ActivityID = tempActivityMapPoint.uID;
                    m_VestigesPointControll.m_Requirement.text = strStarClear.pString;
                    m_VestigesPointControll.m_Energy.text = Point.Values[i].uEnergy.ToString();
                    m_VestigesPointControll.m_Round.text = Point.Values[i].uRound.ToString();
                    m_VestigesPointControll.m_PointCount.text = string.Empty;
                    m_VestigesPointControll.m_VestigesWndControll = this;

                    nActivityPointIndex++;
                }
            }
            else if (activityMap.uType == 35)
            {
                // Activity maps of type 35 use the evaluation list: a point with an evaluation is
                // cleared, otherwise new, and no run counter is shown.
                _STRINGDATA_ strStarClear = _GAMEDATA_<uint, _STRINGDATA_>.GetData(223);
                
                int nActivityPointIndex = 0;
                for (int i = 0; i < nCount; i++)
                {
                    DB_ACTIVITY_DATA tempActivityMapPoint = null;
                    tempActivityMapPoint = checkActivityMapPoint((int)Point.Values[i].id, uMapID, uActivityID, false);
                    if (tempActivityMapPoint == null)
                    {
                        continue;
                    }

                    m_VestigesPointBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint")) as GameObject;
                    m_VestigesPointControll = m_VestigesPointBtn.GetComponent<VestigesPointControll>();
                    m_VestigesPointBtn.transform.parent = m_PointMenuGrid.transform;
                    m_VestigesPointBtn.transform.localPosition = new Vector3(0, -120 * nActivityPointIndex, 0);
                    m_VestigesPointControll.m_PointName.text = Point.Values[i].pPointName;

                    M2C_DB_EVALUATION_DATA tempActivityEvaluation = null;
                    if (GData.PlayerParams.m_Evaluations.TryGetValue(Point.Values[i].id, out tempActivityEvaluation))
                    {
                        NGUITools.SetActive(m_VestigesPointControll.m_Clear, true);
                        NGUITools.SetActive(m_VestigesPointControll.m_New, false);
                        NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, false);
                        NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, false);
                    }
                    else
                    {
                        NGUITools.SetActive(m_VestigesPointControll.m_Clear, false);
                        NGUITools.SetActive(m_VestigesPointControll.m_New, true);
                        NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, false);
                        NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, false);
                    }

                    m_VestigesPointControll.m_Degree = uDegree;
                    m_VestigesPointControll.m_MapID = uMapID;
                    m_VestigesPointControll.m_PointID = Point.Keys[i];
                    m_VestigesPointControll.m_ActivityID = tempActivityMapPoint.uID;
                    m_VestigesPointControll.m_Requirement.text = strStarClear.pString;
                    m_VestigesPointControll.m_Energy.text = Point.Values[i].uEnergy.ToString();
                    m_VestigesPointControll.m_Round.text = Point.Values[i].uRound.ToString();
                    m_VestigesPointControll.m_PointCount.text = string.Empty;
                    m_VestigesPointControll.m_VestigesWndControll = this;

                    nActivityPointIndex++;
                }
            }
        }
        else if (uDegree == 35)
        {
            // Degree 35 repeats the type-35 rules: rows only for points checkActivityMapPoint lets
            // through, clear or new by the evaluation list.
            _STRINGDATA_ strStarClear = _GAMEDATA_<uint, _STRINGDATA_>.GetData(223);
            int nActivityPointIndex = 0;
            for (int i = 0; i < nCount; i++)
            {
                DB_ACTIVITY_DATA tempActivityMapPoint = null;
                tempActivityMapPoint = checkActivityMapPoint((int)Point.Values[i].id, uMapID, uActivityID, false);
                if (tempActivityMapPoint == null)
                {
                    continue;
                }

                m_VestigesPointBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint")) as GameObject;
                m_VestigesPointControll = m_VestigesPointBtn.GetComponent<VestigesPointControll>();
                m_VestigesPointBtn.transform.parent = m_PointMenuGrid.transform;
                m_VestigesPointBtn.transform.localPosition = new Vector3(0, -120 * nActivityPointIndex, 0);
                m_VestigesPointControll.m_PointName.text = Point.Values[i].pPointName;

                M2C_DB_EVALUATION_DATA tempActivityEvaluation = null;
                if (GData.PlayerParams.m_Evaluations.TryGetValue(Point.Values[i].id, out tempActivityEvaluation))
                {
                    NGUITools.SetActive(m_VestigesPointControll.m_Clear, true);
                    NGUITools.SetActive(m_VestigesPointControll.m_New, false);
                    NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, false);
                    NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(m_VestigesPointControll.m_Clear, false);
                    NGUITools.SetActive(m_VestigesPointControll.m_New, true);
                    NGUITools.SetActive(m_VestigesPointControll.m_TimesTitle.transform.parent.gameObject, false);
                    NGUITools.SetActive(m_VestigesPointControll.m_Times.transform.parent.gameObject, false);
                }
                m_VestigesPointControll.m_Degree = uDegree;
                m_VestigesPointControll.m_MapID = uMapID;
                m_VestigesPointControll.m_PointID = Point.Keys[i];
                m_VestigesPointControll.m_ActivityID = tempActivityMapPoint.uID;
                m_VestigesPointControll.m_Requirement.text = strStarClear.pString;
                m_VestigesPointControll.m_Energy.text = Point.Values[i].uEnergy.ToString();
                m_VestigesPointControll.m_Round.text = Point.Values[i].uRound.ToString();
                m_VestigesPointControll.m_PointCount.text = string.Empty;
                m_VestigesPointControll.m_VestigesWndControll = this;

                nActivityPointIndex++;
            }
        }
        else if (uDegree == 39)
        {
            // Territory points: every point is listed, the energy field shows the contribution
            // cost, and the times field shows the territory score under string 225.
            _STRINGDATA_ strStarClear = _GAMEDATA_<uint, _STRINGDATA_>.GetData(224);
            _STRINGDATA_ strTerritoryScore = _GAMEDATA_<uint, _STRINGDATA_>.GetData(225);
            for (int i = 0; i < nCount; i++)
            {

                m_VestigesPointBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint")) as GameObject;
                m_VestigesPointControll = m_VestigesPointBtn.GetComponent<VestigesPointControll>();
                m_VestigesPointBtn.transform.parent = m_PointMenuGrid.transform;
                m_VestigesPointBtn.transform.localPosition = new Vector3(0, -120 * i, 0);
                m_VestigesPointControll.m_PointName.text = Point.Values[i].pPointName;

                m_VestigesPointControll.m_Degree = uDegree;
                m_VestigesPointControll.m_MapID = uMapID;
                m_VestigesPointControll.m_Requirement.text = strStarClear.pString;
                // uContribution is the cost SelectPoint later compares against the member's
                // contribution.
                m_VestigesPointControll.m_Energy.text = Point.Values[i].uContribution.ToString();
                m_VestigesPointControll.m_Round.text = Point.Values[i].uRound.ToString();
                m_VestigesPointControll.m_PointCount.text = string.Empty;
                m_VestigesPointControll.m_PointID = Point.Keys[i];

                m_VestigesPointControll.m_Clear.gameObject.SetActive(false);
                m_VestigesPointControll.m_New.SetActive(false);
                m_VestigesPointControll.m_TimesTitle.gameObject.SetActive(true);
                m_VestigesPointControll.m_Times.gameObject.SetActive(true);

                m_VestigesPointControll.m_TimesTitle.text = strTerritoryScore.pString;
                m_VestigesPointControll.m_Times.text = Point.Values[i].nTerritoryScore.ToString();
                m_VestigesPointControll.m_VestigesWndControll = this;
            }
        }
        else
        {
            // Story maps: with no progress, or progress only in an earlier map, just the first
            // point is listed and marked new.
            _STRINGDATA_ strStarClear = _GAMEDATA_<uint, _STRINGDATA_>.GetData(223);
            //if no open
            if (GData.PlayerParams.m_uMap[uDegree] == 0 || _GAMEDATA_<uint, _POINTDATA_>.GetData(GData.PlayerParams.m_uMap[uDegree]).ugroup < uMapID)
            {
                m_VestigesPointBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint")) as GameObject;
                m_VestigesPointControll = m_VestigesPointBtn.GetComponent<VestigesPointControll>();
                m_VestigesPointBtn.transform.parent = m_PointMenuGrid.transform;
                m_VestigesPointBtn.transform.localPosition = new Vector3(0, 0, 0);
                m_VestigesPointControll.m_PointName.text = Point.Values[0].pPointName;
                m_VestigesPointControll.m_Degree = uDegree;
                m_VestigesPointControll.m_MapID = uMapID;
                m_VestigesPointControll.m_Requirement.text = strStarClear.pString;
                m_VestigesPointControll.m_Energy.text = Point.Values[0].uEnergy.ToString();
                m_VestigesPointControll.m_Round.text = Point.Values[0].uRound.ToString();
                m_VestigesPointControll.m_PointCount.text = string.Empty;
                m_VestigesPointControll.m_PointID = Point.Keys[0];
                NGUITools.SetActive(m_VestigesPointControll.m_Clear, false);
                NGUITools.SetActive(m_VestigesPointControll.m_New, true);
                m_VestigesPointControll.m_VestigesWndControll = this;
            }
            else
            {
                // With progress inside this map the list runs to the point after the highest one
                // reached: first point 1001 and progress 1003 give 1003 - 1001 + 2 = 4 rows.
                // Progress at or past the last point lists every point.
                if (GData.PlayerParams.m_uMap[uDegree] < TestEndPoint)
                {
                    nCount = (int)(GData.PlayerParams.m_uMap[uDegree] - TestStartPoint) + 2;
                }

                for (int i = 0; i < nCount; i++)
                {
                    m_VestigesPointBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint")) as GameObject;
                    m_VestigesPointControll = m_VestigesPointBtn.GetComponent<VestigesPointControll>();
                    m_VestigesPointBtn.transform.parent = m_PointMenuGrid.transform;
                    m_VestigesPointBtn.transform.localPosition = new Vector3(0, -120 * i, 0);
                    m_VestigesPointControll.m_PointName.text = Point.Values[i].pPointName;
                    m_VestigesPointControll.m_Degree = uDegree;
                    m_VestigesPointControll.m_MapID = uMapID;
                    m_VestigesPointControll.m_Requirement.text = strStarClear.pString;
                    m_VestigesPointControll.m_Energy.text = Point.Values[i].uEnergy.ToString();
                    m_VestigesPointControll.m_Round.text = Point.Values[i].uRound.ToString();
                    m_VestigesPointControll.m_PointCount.text = string.Empty;
                    m_VestigesPointControll.m_PointID = Point.Keys[i];
                    // Points up to the progress point are cleared; the one after it is new.
                    if (Point.Keys[i] <= GData.PlayerParams.m_uMap[uDegree])
                    {
                        NGUITools.SetActive(m_VestigesPointControll.m_Clear, true);
                        NGUITools.SetActive(m_VestigesPointControll.m_New, false);
                    }
                    else
                    {
                        NGUITools.SetActive(m_VestigesPointControll.m_Clear, false);
                        NGUITools.SetActive(m_VestigesPointControll.m_New, true);
                    }
                    m_VestigesPointControll.m_VestigesWndControll = this;
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Decides whether a point of an activity map may be shown and returns the activity it belongs
    /// to, or null. Only the first activity with the given ID and map is examined; the return
    /// inside the loop ends the search there.
    /// </summary>
    DB_ACTIVITY_DATA checkActivityMapPoint(int nPointID, uint uMapID, uint uActivityID, bool bClearCheck)
    {
        DB_ACTIVITY_DATA Ret = null;
        int nActivityId = 0;
        foreach (DB_ACTIVITY_DATA tempActivityData in GData.PlayerParams.m_AllActivityData)
        {
            Ret = null;

            if (tempActivityData.uID == uActivityID && tempActivityData.nParam[0] == uMapID)
            {
                // nParam[1] holds the activity's first point, which is always offered.
                if (nPointID == tempActivityData.nParam[1])
                {
                    return tempActivityData;
                }
                if (bClearCheck)
                {
                    // With the clear check, the activity log must hold this activity for the
                    // previous point ID. Each key is decoded by subtracting activity ID * 65535:
                    // key 196612 for activity 3 gives point 7.
                    foreach (KeyValuePair<uint, M2C_ACTIVITYLOG_DATA> item in GData.PlayerParams.m_ActivityLogList)
                    {
                        nActivityId = (int)item.Key - item.Value.nActivityID * 65535;
                        if (item.Value.nActivityID == (int)uActivityID && nActivityId == nPointID - 1)
                        { 
                            Ret = tempActivityData; 
                        }
                    }
                    return Ret;
                }
                else
                {
                    // Without the clear check, an evaluation for the previous point ID is enough.
                    foreach (KeyValuePair<uint, M2C_DB_EVALUATION_DATA> item in GData.PlayerParams.m_Evaluations)
                    {

                        if (item.Key == nPointID - 1)
                        {
                            Ret = tempActivityData;
                        }
                    }
                    return Ret;
                }
            }
        }
        // Reached when no activity matches; Ret is null then.
        return Ret;


    }
    /// <summary>
    /// Starts the maid dialogue for the current map and servant; with no dialogue data the scene
    /// and overlay stay unchanged.
    /// </summary>
    void MaidTalk()
    {
        m_MDialogDataList = _MDIALOGDATA_.GetVesDialog(GData.PlayerParams.m_cServant, m_uMapID); ;
        if (m_MDialogDataList == null)
        {
            return;
        }
        
        // The first line is shown before the talk window turns on, so the window never appears
        // empty.
        m_NowScene = Scene.MAID_TALK;
        NGUITools.SetActive(m_BattleBlackMark, true);
        DialogInner();
        NGUITools.SetActive(m_TalkWnd, true);
    }
    /// <summary>
    /// Opens the map synopsis over the dimming layer; SynopsisEnd, which TouchBack calls in this
    /// scene, closes it.
    /// </summary>
    void SynopsisClick()
    {
        m_NowScene = Scene.SYNOPSIS;
        NGUITools.SetActive(m_BattleBlackMark, true);
        StartCoroutine(SynopsisOpen());
    }
    void SynopsisEnd()
    {
        m_NowScene = Scene.POINTMENU;
        StartCoroutine(SynopsisLeave());
    }

    /// <summary>
    /// Creates a drop-list window under this object for the current map and activity.
    /// </summary>
    void GetDrop()
    {
        GameObject go = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/DropData")) as GameObject;
        go.transform.parent = transform;
        DropDataDetail list = go.GetComponent<DropDataDetail>();
        list.setData(m_uMapID,m_uActivityID);
    }

    /// <summary>
    /// Handles choosing a point. A count activity already run twice is refused; a guild member on
    /// degree 39 needs enough contribution; otherwise there must be energy for the point, and
    /// without it the energy purchase prompt opens.
    /// </summary>
    public void SelectPoint(uint uDegree, uint uMapID, uint uPointID, uint uActivityID, byte cActivityType)
    {
        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData(uPointID);
        if (Point == null)
        {
            return;
        }

        m_AwardDrawControll.m_nTerritoryScore = 0;
        m_AwardDrawControll.m_bIsMyTerritory = false;
        // The log key is activity ID * 65535 + point ID, the same key UpdatePointMenu reads; a
        // score of 2 or more means both runs are used.
        if (uDegree == 40 && uActivityID != 0 && cActivityType == (int)ACTIVITY.ACTIVITY_COUNT)
        {
            int nActivityLogKey = (int)uActivityID * 65535 + (int)uPointID;
            M2C_ACTIVITYLOG_DATA tempActivityLog;
            if (GData.PlayerParams.m_ActivityLogList.TryGetValue((uint)nActivityLogKey, out tempActivityLog) && tempActivityLog.cScore >= 2)
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(207).pString, IsCancel, IsCancel);
                return;
            }
        }

        //挑戰据点战 需要先確定目前的據點要求較貢獻度是否已滿足
        if (uDegree == 39 && GData.PlayerParams.m_Member != null && GData.PlayerParams.m_Member.lGuildID != 0 && GData.PlayerParams.m_Member.cType > 0)
        {
            // The degree 39 guild path applies only with a member record, a guild ID and a member
            // type above 0; it checks the point's contribution cost, then asks for the member list
            // instead of a mate list.
            if (GData.PlayerParams.m_Member.lAddContribution < Point.uContribution)
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1220).pString, null,null);
                return;
            }
            
            C2M_RequestMember protocol = new C2M_RequestMember();
            NetworkTask.PostPacket(protocol);
            SetAward(uPointID);
            return;
        }

        // Enough energy asks the server for mate candidates; IntoSelectMate handles the answer.
        if (GData.PlayerParams.GetEnergy() >= Point.uEnergy)
        {
            C2M_RequestMate protocol = new C2M_RequestMate();
            NetworkTask.PostPacket(protocol);
            SetAward(uPointID);
        }
        else
        {
            // The base price for one energy purchase comes from the mall cost table.
            int nCost = _EXPDATA_.g_MallCost.GetMallCost((int)MallCostType.MallCostType_EnergyBuy);

            // Scene TIP makes TouchBack and ChangeScene ignore input until IsCancel or UnLock
            // restores POINTMENU.
            m_NowScene = Scene.TIP;
            string strBuyEnergyMsg = string.Empty;

            //Check buy energy time and choose Tips to describe
            DateTime dtLastBuyEnergyTime = new DateTime(GData.PlayerParams.m_lBuyEnergyDate);
            // A last purchase on an earlier day means today's purchases start over, so the full
            // limit is offered at the base price.
            if (dtLastBuyEnergyTime.Date != DateTime.Now.Date)
            {
                strBuyEnergyMsg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(333).pString, nCost, GData.PlayerParams.GetEnergyResumeTimesLimit());
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, strBuyEnergyMsg, IsOk, IsCancel);
            }
            else if (GData.PlayerParams.m_uBuyEnergyTimes >= GData.PlayerParams.GetEnergyResumeTimesLimit() )
            {
                // With today's limit used: VIP 0 gets string 346, VIP 10 or more, or a missing
                // next level, string 348, and other levels string 347 with the points still needed
                // for the next VIP level.
                uint VipLevel = GData.PlayerParams.GetVIPLevel();
                if (VipLevel == 0)
                {
                    strBuyEnergyMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(346).pString;
                }
                else if (VipLevel >= 10)
                {
                    strBuyEnergyMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(348).pString;
                }
                else
                {
                    _VIPDATA_ VipData = _GAMEDATA_<uint, _VIPDATA_>.GetData(VipLevel+1);
                    if (VipData == null)
                    {
                        strBuyEnergyMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(348).pString;
                    }
                    else
                    {
                        long lPoint = VipData.nPoint-GData.PlayerParams.GetTotalPoints();
                        strBuyEnergyMsg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(347).pString, lPoint);
                    }
                }
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, strBuyEnergyMsg, IsCancel, IsCancel);
            }
            else
            {
                // JP servers charge the base price on every purchase.
                if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
                {
                    strBuyEnergyMsg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(333).pString, nCost, GData.PlayerParams.GetEnergyResumeTimesLimit() - GData.PlayerParams.m_uBuyEnergyTimes);
                }
                else
                {
                    // Other servers raise the price every two purchases through integer division:
                    // 0 done costs 1x, 1 and 2 done cost 2x, 3 done costs 3x.
                    strBuyEnergyMsg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(333).pString, ((GData.PlayerParams.m_uBuyEnergyTimes + 1)/2+1) * nCost, GData.PlayerParams.GetEnergyResumeTimesLimit() - GData.PlayerParams.m_uBuyEnergyTimes);
                }
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(304).pString, strBuyEnergyMsg, IsOk, IsCancel);
            }
        }
    }
    /// <summary>
    /// Confirms an energy purchase. A full energy bar is refused, too few points offer the shop,
    /// and otherwise the request is sent and the lock held for 3 seconds.
    /// </summary>
    bool IsOk()
    {
        m_MenuLock = true;
        // The lock is taken first, so every outcome needs IsCancel, GoBuyPoint or UnLock to clear
        // it.
        if (GData.PlayerParams.GetEnergy() >= GData.PlayerParams.GetEnergyLimit())
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(335).pString, IsCancel, IsCancel);
        }
        else if ((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) < ((GData.PlayerParams.m_uBuyEnergyTimes + 1) / 2 + 1) * 50)
        {
            // The points check scales the same way as the displayed price but with 50 per step: 0
            // purchases need 50, 1 or 2 need 100.
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, GoBuyPoint, IsCancel);
        }
        else
        {
            C2M_EnergyResume protocol = new C2M_EnergyResume();
            NetworkTask.PostPacket(protocol);
            // The lock and TIP scene stay until UnLock runs 3 seconds later.
            StartCoroutine(UnLock(3.0f));
        }
        return true;
    }
    /// <summary>
    /// Leaves for the point shop through MainScreenControll.CallLeave.
    /// </summary>
    bool GoBuyPoint()
    {
        m_NowScene = Scene.MAPMENU;
        m_MainScreenControll.CallLeave("ShopWndBuyPoint");
        return true;
    }
    /// <summary>
    /// Restores the point scene and releases the lock after the given delay.
    /// </summary>
    IEnumerator UnLock(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_NowScene = Scene.POINTMENU;
        m_MenuLock = false;
    }
    /// <summary>
    /// Shared dialog callback: returns to the point scene and releases the lock.
    /// </summary>
    bool IsCancel()
    {
        m_NowScene = Scene.POINTMENU;
        m_MenuLock = false;
        return true;
    }
    /// <summary>
    /// Plays the purchase sound, if it loads, and shows the success message.
    /// </summary>
    public void GetResponseEnergyResume()
    {
        UnityEngine.AudioClip clickSound = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/DecPoint");
        if (clickSound != null)
        {
            NGUITools.PlaySound(clickSound);
        }
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(342).pString, IsCancel, IsCancel);
    }
    /// <summary>
    /// Returns from the sortie screen to the point list and then opens the door effect.
    /// </summary>
    public void BattleStart()
    {
        m_SallyControll.PosInit();
        m_SallyControll.gameObject.SetActive(false);
        BackToPoint();
        BattleOpen();
    }

    /// <summary>
    /// Closes the PVP ready screen and opens the door effect.
    /// </summary>
    public void PVPBattleStart()
    {
        m_PVPControll.ReadyBattleLeave();
        BattleOpen();
    }

    public void BattleOpen()
    {
        // Started by name, so StopCoroutine("BattleOpenEffect") could end it; it waits for a
        // running close before opening.
        StartCoroutine("BattleOpenEffect");
    }

    /// <summary>
    /// Closes the door before a battle; ignored while the lock is held.
    /// </summary>
    public void BattleClose()
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        m_Door.SetActive(true);
        StartCoroutine(BattleCloseEffect());
    }

    /// <summary>
    /// Receives the battle result. While the door is still closing it only stores the result, and
    /// BattleCloseEffect calls this again when it ends; otherwise the award screen opens at once.
    /// </summary>
    public void BattleOver(M2C_BattleResult data)
    {
        m_M2C_BattleResult = data;
        m_bIsAwardGet = true;
        m_MenuLock = false;
        if (!m_bIsClosing)
        {
            m_bIsAwardGet = false;
            SetAward(m_MainScreenControll.m_uBattlePoint);
            NGUITools.SetActive(m_AwardDraw, true);
            // The door is left closed behind the award screen.
            m_Door.transform.localScale = m_DoorStartScale;
            m_AwardDrawControll.m_nTeam = m_nTeam;
            m_NowScene = Scene.AWARD;
            m_AwardDrawControll.StartOpen(data);
        }
    }
    /// <summary>
    /// Returns from the award screen: loads the new player data, rebuilds all three lists,
    /// refreshes the territory labels and reopens the door.
    /// </summary>
    public void CalculationOver(M2C_BattleResult data)
    {
        NGUITools.SetActive(m_AwardDraw, false);
        NGUITools.SetActive(m_BattleBlackMark, false);

        GData.PlayerParams.LoadSelfData(data.PlayerData);
        m_MainScreenControll.LoadSelfData();
        Vector3 TempPos;
        Vector4 TempVec;
        //Main Menu
        TempPos = m_MenuObj.transform.localPosition;
        // Each rebuild resets its panel to the top, so each list's content position and clip are
        // saved before and restored after to keep the player's scroll position.
        TempVec = m_MenuPanel.clipRange;
        UpdateDegreeMenu();
        m_MenuObj.transform.localPosition = TempPos;
        m_MenuPanel.clipRange = TempVec;

        //Map Menu
        TempPos = m_MapMenuObj.transform.localPosition;
        TempVec = m_MapMenuPanel.clipRange;
        UpdateMapMenu(data.degree);
        m_MapMenuObj.transform.localPosition = TempPos;
        m_MapMenuPanel.clipRange = TempVec;

        //Point Menu
        TempPos = m_PointMenuObj.transform.localPosition;
        TempVec = m_PointMenuPanel.clipRange;
        // The point list is rebuilt for the degree and map named in the battle result, with the
        // activity chosen earlier.
        UpdatePointMenu(data.degree, data.ugroup, m_uActivityID);
        m_PointMenuObj.transform.localPosition = TempPos;
        m_PointMenuPanel.clipRange = TempVec;

        UnityEngine.AudioClip clickSound = GData.dataLoadManager.LoadAsAudioClip("Data/mus016");
        if (clickSound != null)
        {
            NGUITools.PlayMusic(clickSound);
        }

        m_TerritoryContribution.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(78).pString, GData.PlayerParams.m_Member.lAddContribution);
        m_TerritoryScoreLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1258).pString, GData.PlayerParams.m_Member.nTerritoryScore);
        m_Door.SetActive(true);
        m_Door.transform.localScale = m_DoorStartScale;
        // A cLevelUp of 2 or more leaves the point screen for the map list as the door opens.
        if (data.cLevelUp >= 2)
        {
            PointEnd();
        }
        BattleOpen();
       
        // Unloads assets no longer referenced after the battle.
        Resources.UnloadUnusedAssets();

        // The guild screen takes focus again if it is still active, otherwise the point list.
        if (m_GuildVestigesControl.gameObject.activeSelf)
        {
            m_NowScene = Scene.GUILD_BATTLE;
        }
        else
        {
            m_NowScene = Scene.POINTMENU;
        }
    }
    /// <summary>
    /// Turns the mate-request answer into stranger entries for the sortie screen: at most five
    /// candidates, built from the packet's parallel arrays, replace the previous stranger lists.
    /// </summary>
    public void IntoSelectMate(M2C_RequestMate protocol)
    {
        m_NowScene = Scene.SALLY;
        // The candidate count follows AdventurerData; the name, ID, level and login arrays are
        // read at the same indices.
        int nCount = (protocol.AdventurerData.Length > 5 ? 5 : protocol.AdventurerData.Length);
        GData.PlayerParams.m_Stranger.Clear();
        GData.PlayerParams.m_StrangerAdventurerList.Clear();
        GData.PlayerParams.m_StrangerLoginTime.Clear();
        for (int i = 0; i < nCount; i++)
        {
            M2C_DB_FRIEND_DATA data = new M2C_DB_FRIEND_DATA();
            data.lUniqueID = 0;
            data.pUserID = string.Empty;
            data.pUserName = string.Empty;
            data.pFriendName = protocol.pName[i];
            data.pFriendID = protocol.pInviteID[i];
            data.cLevel = protocol.cLevel[i];
            data.Leader = protocol.AdventurerData[i];
            data.lLoginTime = 0;
            data.lUserSendTime = 0;
            data.lUserRecieveTime = 0;
            data.lFriendSendTime = 0;
            data.lFriendRecieveTime = 0;

            // Dictionary.Add throws if one packet carries the same adventurer or friend ID twice.
            GData.PlayerParams.m_StrangerAdventurerList.Add(data.Leader.lUniqueID, data.Leader);
            GData.PlayerParams.m_Stranger.Add(data.pFriendID, data);
            // A non-zero login time is stored as Now.Ticks minus that value; zero is stored as 0.
            if (protocol.lLoginTime[i] != 0)
            {
                GData.PlayerParams.m_StrangerLoginTime.Add(data.pFriendID, DateTime.Now.Ticks - protocol.lLoginTime[i]);
            }
            else
            {
                GData.PlayerParams.m_StrangerLoginTime.Add(data.pFriendID, 0);
            }
        }

        m_SallyControll.m_MainScreenControll = m_MainScreenControll;
        // The sortie screen opens only after the point screen has slid away.
        StartCoroutine(PointLeave("Sally"));
    }
    /// <summary>
    /// Member-request answer for degree 39: GData builds the member mates, then the point screen
    /// slides away to the sortie screen.
    /// </summary>
    public void IntoSelectMember(M2C_RequestMember protocol)
    {
        m_NowScene = Scene.SALLY;
        m_SallyControll.m_MainScreenControll = m_MainScreenControll;
        GData.PlayerParams.GetMemberMate(protocol);
        StartCoroutine(PointLeave("Sally"));
    }

    /// <summary>
    /// Hides the sortie screen and slides the point list back in without resetting its scroll.
    /// </summary>
    public void BackToPoint()
    {
        m_SallyControll.gameObject.SetActive(false);
        m_NowScene = Scene.POINTMENU;
        StartCoroutine(PointOpen(false));
    }

    /// <summary>
    /// Both the friend-apply answer and InviteOver close the award screen's invitation.
    /// </summary>
    public void AddFriendApplyResponse(string pMsg)
    {
        m_AwardDrawControll.NoInvite();
    }
    bool InviteOver()
    {
        m_AwardDrawControll.NoInvite();
        return true;
    }

    /// <summary>
    /// Records the chosen point and fills the award screen's point and map names; unknown points or
    /// maps leave the names as they were.
    /// </summary>
    public void SetAward(uint uPointID)
    {
        m_uPointID = uPointID;
        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData(uPointID);
        if (Point == null)
        {
            return;
        }
        m_AwardDrawControll.m_PointName.text = Point.pPointName;
        _VESTIGESDATA_ Map = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(Point.ugroup);
        if (Map == null)
        {
            return;
        }
        // The map name is followed by the degree name (string uType + 100) in parentheses.
        m_AwardDrawControll.m_MapName.text = Map.pVestigesName + "(" + _GAMEDATA_<uint, _STRINGDATA_>.GetData(Map.uType + 100).pString + ")";
    }
    #endregion

    void DialogInner()
    {
        GameObject MaidObj = null;
        UISprite tempSprite = null;
        if (m_nDialgoCount < m_MDialogDataList.Count)
        {
            // Shows the next dialogue line, or ends the talk when all lines have been shown. A
            // character whose portrait z is below -100 counts as in front; a speaker is pushed
            // forward to that depth and the others are pushed back by 100.
            _MDIALOGDATA_ Dialog = m_MDialogDataList.Values[m_nDialgoCount];

            //由旅團長或女僕角色發聲時對Caller取名，顯示Name
            if (Dialog.cTalker == _MDIALOGDATA_.Talker.FERUMI || Dialog.cTalker == _MDIALOGDATA_.Talker.FENIEVI
                || Dialog.cTalker == _MDIALOGDATA_.Talker.SERISU || Dialog.cTalker == _MDIALOGDATA_.Talker.ETIYA)
            {
                // Speaker names are string cTalker + 514, and the name also keys the portrait
                // cache.
                _STRINGDATA_ NameStr = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)Dialog.cTalker + 514);
                if (NameStr != null)
                {
                    m_Caller.text = NameStr.pString;
                }
                else
                {
                    m_Caller.text = string.Empty;
                }

                //display character
                if (m_DialogCharacterList.TryGetValue(m_Caller.text, out MaidObj))
                {
                    // Known speaker: the sprite is reset for the talker and the portrait brought
                    // forward and shown if it was behind.
                    tempSprite = MaidObj.GetComponent<UISprite>();
                    tempSprite.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas1").GetComponent<UIAtlas>();
                    switch (Dialog.cTalker)
                    {
                        case _MDIALOGDATA_.Talker.SERISU:
                            tempSprite.spriteName = "witch1";
                            break;
                        case _MDIALOGDATA_.Talker.ETIYA:
                            tempSprite.spriteName = "witch2";
                            break;
                        case _MDIALOGDATA_.Talker.FENIEVI:
                            tempSprite.spriteName = "maid1";
                            break;
                        case _MDIALOGDATA_.Talker.FERUMI:
                            tempSprite.spriteName = "maid2";
                            break;
                        default:
                            tempSprite.spriteName = "witch1";
                            break;
                    }
                    tempSprite.MakePixelPerfect();
                    if (MaidObj.transform.localPosition.z > -100f)
                    {
                        MaidObj.SetActive(true);
                        MaidObj.transform.localPosition += new Vector3(0, 0, -100);
                    }

                    // Other portraits in front go back by 100, and any at the speaker's x is
                    // hidden so two portraits never overlap.
                    foreach (string tempMaidPic in m_DialogCharacterList.Keys)
                    {
                        if (tempMaidPic != m_Caller.text)
                        {
                            if (m_DialogCharacterList[tempMaidPic].transform.localPosition.z < -100f)
                            {
                                m_DialogCharacterList[tempMaidPic].transform.localPosition += new Vector3(0, 0, 100);
                            }

                            if (m_DialogCharacterList[tempMaidPic].transform.localPosition.x == MaidObj.transform.localPosition.x)
                            {
                                m_DialogCharacterList[tempMaidPic].SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    // New speaker: a portrait is made off screen at x 650 for position 1 and -650
                    // otherwise, at depth -150.
                    MaidObj = Instantiate(Resources.Load("THSGUIEx/MaidWnd/Adventurer")) as GameObject;
                    MaidObj.transform.parent = this.transform;
                    if (Dialog.cPos == 1)
                    {
                        MaidObj.transform.localPosition = new Vector3(650, -530, -150);
                    }
                    else
                    {
                        MaidObj.transform.localPosition = new Vector3(-650, -530, -150);
                    }
                    tempSprite = MaidObj.GetComponent<UISprite>();
                    tempSprite.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas1").GetComponent<UIAtlas>();
                    switch (Dialog.cTalker)
                    {
                        case _MDIALOGDATA_.Talker.SERISU:
                            tempSprite.spriteName = "witch1";
                            break;
                        case _MDIALOGDATA_.Talker.ETIYA:
                            tempSprite.spriteName = "witch2";
                            break;
                        case _MDIALOGDATA_.Talker.FENIEVI:
                            tempSprite.spriteName = "maid1";
                            break;
                        case _MDIALOGDATA_.Talker.FERUMI:
                            tempSprite.spriteName = "maid2";
                            break;
                        default:
                            tempSprite.spriteName = "witch1";
                            break;
                    }
                    tempSprite.MakePixelPerfect();
                    // Position 0 slides from x -650 to 0; position 1 from -650 to -160; other
                    // positions from 650 to 160, all ending at depth -250 in front.
                    if (Dialog.cPos == 0)
                    {
                        StartCoroutine(DialogLeftInto(MaidObj, new Vector3(0, MaidObj.transform.localPosition.y, -250f), new Vector3(-650, 0, 0)));
                    }
                    else
                    {
                        Vector3 vBasePos = Dialog.cPos == 1 ? new Vector3(-160, MaidObj.transform.localPosition.y, -250) : new Vector3(160, MaidObj.transform.localPosition.y, -250);
                        Vector3 vMovPos = Dialog.cPos == 1 ? new Vector3(-490, 0, 0) : new Vector3(490, 0, 0);

                        if (Dialog.cPos == 1)
                        {
                            StartCoroutine(DialogLeftInto(MaidObj, vBasePos, vMovPos));
                        }
                        else
                        {
                            StartCoroutine(DialogRightInto(MaidObj, vBasePos, vMovPos));
                        }
                        // Portraits already in front go back by 100, and one standing where the
                        // new speaker will stop is hidden.
                        foreach (GameObject tempMaidObj in m_DialogCharacterList.Values)
                        {
                            if (tempMaidObj.transform.localPosition.z < -100f )
                            {
                                if (tempMaidObj.transform.localPosition.x == vBasePos.x)
                                    tempMaidObj.SetActive(false);
                                tempMaidObj.transform.localPosition += new Vector3(0, 0, 100);
                            }
                        }
                    }

                    // Cached under the caller name so the next line by this speaker reuses the
                    // portrait.
                    m_DialogCharacterList.Add(m_Caller.text, MaidObj);
                }
            }
            else
            {
                // The player's lines show the player name; other non-character talkers show no
                // name.
                if (Dialog.cTalker == _MDIALOGDATA_.Talker.USER)
                {
                    m_Caller.text = GData.PlayerParams.m_pName;
                }
                else
                {
                    m_Caller.text = string.Empty;
                }

                // A line without a character portrait pushes every portrait back.
                if (m_DialogCharacterList.Count != 0)
                {
                    foreach (GameObject tempMaidObj in m_DialogCharacterList.Values)
                    {
                        if (tempMaidObj.transform.localPosition.z < -100f)
                        {
                            tempMaidObj.transform.localPosition += new Vector3(0, 0, 100);
                        }
                    }
                }
            }

            m_Content.text = Dialog.pContent;
            // Advancing the index here makes the next call show the following line.
            m_nDialgoCount++;
        }
        else
        {
            // After the last line the list and portraits are cleared and focus returns to the
            // point list.
            m_MDialogDataList.Clear();
            m_nDialgoCount = 0;
            m_TalkWnd.SetActive(false);
            foreach (GameObject tempMaidObj in m_DialogCharacterList.Values)
            {
                Destroy(tempMaidObj);
            }
            m_DialogCharacterList.Clear();
            m_BattleBlackMark.SetActive(false);
            m_NowScene = Scene.POINTMENU;
        }
    }

    private void clickExploreResume()
    {
        int nCost = _EXPDATA_.g_MallCost.GetMallCost((int)MallCostType.MallCostType_ExploreBuy);
        int count = 0;
        // Counts adventurers out exploring the same way UpdateExploreMenu does, capped at 5; five
        // out means no slot is free and message 1328 is shown.
        foreach (KeyValuePair<long, M2C_DB_ADVENTURER_DATA> item in GData.PlayerParams.m_AdventurerList)
        {
            //过滤掉当前探险中的冒险者
            if (count < 5 && (item.Value.uFlag & (1 << (int)ADVENTURER_FLAG.ADVENTURER_FLAG_EXPLORE)) != 0 && item.Value.uExplore != 0)
            {
                count++;
            }
        }
        if (count == 5)
        {
            CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1328).pString, IsCancel, IsCancel);
            return;
        }

        DateTime dtLastBuyExploreTime = new DateTime(GData.PlayerParams.m_lBuyExploreDate);
        DateTime dtLastExploreTime = new DateTime(GData.PlayerParams.m_lGoExploreDate);
        // A purchase is refused when today's purchases have reached the limit (1316), when no
        // exploration has been used (1317), or when the last exploration was on an earlier day
        // (1317).
        if (dtLastBuyExploreTime.Date == DateTime.Now.Date && GData.PlayerParams.m_uBuyExploreTimes >= GData.PlayerParams.GetExploreResumeTimesLimit())
        {
            CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1316).pString, IsCancel, IsCancel);
            return;
        }
        if (GData.PlayerParams.m_cGoExploreTimes <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1317).pString, IsCancel, IsCancel);
            return;
        }
        if (dtLastExploreTime.Date != DateTime.Now.Date)
        {
            CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1317).pString, IsCancel, IsCancel);
            return;
        }
        // On a new day the local purchase count is reset before the price is worked out.
        if (dtLastBuyExploreTime.Date != DateTime.Now.Date)
        {
            GData.PlayerParams.m_uBuyExploreTimes = 0;
        }

        uint times = GData.PlayerParams.m_uBuyExploreTimes;
        // The price rises every two purchases: 0 or 1 done cost the base price, 2 or 3 cost twice
        // it.
        long nCostMoney = (times/2+1) * nCost;
        if ( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < nCostMoney)
        {
            CommonAskWnd.CreateCommonYesNoWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, GoBuyPoint, IsCancel);
            return;
        }

        //積分必須滿足
        string msg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1315).pString, nCostMoney);
        // Only a Yes answer sends the purchase, through ExploreResume.
        CommonAskWnd.CreateCommonYesNoWnd(" ", msg, ExploreResume, IsCancel);
    }

    //探險扣除積分
    private bool ExploreResume()
    {
        // Sends the exploration-resume request; the dialog closes because the callback returns
        // true.
        C2M_ExploreResume protocol = new C2M_ExploreResume();
        NetworkTask.PostPacket(protocol);
        return true;
    }

    /// <summary>
    /// 显示探险奖励的界面
    /// </summary>
    public void showExploreAward(M2C_DB_ADVENTURER_DATA[] data, DB_ITEM_DATA[] dbitemData)
    {

        // Looks up the ExploreExpend made under this object by MapTitleLeave and passes the award
        // data on.
        ExploreExpend expend = GetComponentInChildren<ExploreExpend>();
        expend.showAward(data, dbitemData);

    }

    /// <summary>
    /// Lets other code set the map used by MaidTalk, GetDrop and PointOpen.
    /// </summary>
    public void setMapID(uint uMapID)
    {
        m_uMapID = uMapID;
    }

    /// <summary>
    /// Shows the exploration help picture outside tutorial mode.
    /// </summary>
    private void ClickExploreTip()
    {
        showTips(false);
    }

    /// <summary>
    /// Creates the tutorial picture under this object with type 0; the flag decides whether it runs
    /// as a tutorial.
    /// </summary>
    private void showTips(bool bTurorial)
    {
        GameObject gameObject = Instantiate(Resources.Load("THSGUIEx/Common/TutorialPic")) as GameObject;
        gameObject.transform.parent = transform;
        TutoriaPic timerControll = gameObject.GetComponent<TutoriaPic>();
        timerControll.setType(0);
        timerControll.setTutorial(bTurorial);
    }

    /// <summary>
    /// 教程地图按钮位移
    /// </summary>
    public void setTutorialMap()
    {
        // Bit 2 of m_uFlag unset means the tutorial is still running. Every entry except PVP (36)
        // is sent to GoToMap.
        if ((GData.PlayerParams.m_uFlag & 2) == 0)
        {
            // UIButtonMessage calls its target by the name in functionName, so changing it
            // reroutes every non-PVP row's click.
            VestigesMenuControll controll = null;
            foreach (KeyValuePair<int, GameObject> item in m_DegreeList)
            {
                controll = item.Value.GetComponent<VestigesMenuControll>();
                if (controll.m_Degree != 36)
                {
                    UIButtonMessage message = item.Value.GetComponentInChildren<UIButtonMessage>();
                    message.functionName = "GoToMap";
                }
            }
        }
    }
    #region Unity Update Function
    /// <summary>
    /// Slides the main title in: the offset shrinks from -370 to 0 over m_fMoveSpeed seconds; with
    /// 0.3 s the title is 185 left of rest after 0.15 s. The last frame may stop short of factor 1,
    /// so the position is snapped afterwards.
    /// </summary>
    IEnumerator MainTitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.position = m_TitleStartPos;
    }
    /// <summary>
    /// Slides one main-menu row from x -670 to 0 after its wait. The last row also hides the
    /// screen's transparent mark, resumes the path to the battle point after a battle, and turns on
    /// clip repositioning.
    /// </summary>
    IEnumerator MainMenuOpen(int index, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        Vector3 MovDis = new Vector3(-670, 0, 0);
        // The y and z are read after the wait, so the row's current vertical place is kept and
        // only x is animated.
        Vector3 StartPos = new Vector3(0, m_DegreeList[index].transform.localPosition.y, m_DegreeList[index].transform.localPosition.z);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_DegreeList[index].transform.localPosition = StartPos + MovDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_DegreeList[index].transform.localPosition = StartPos;
        if (index == m_DegreeList.Count - 1 && m_MainScreenControll.TransparentMark.activeSelf)
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
        }

        // After a battle the window walks back to the fought point: guild territory maps go to the
        // guild screen when the player has a guild, other maps through IntoMap for their degree.
        if (index >= m_DegreeList.Count - 1 && m_MainScreenControll.m_IsBattle)
        {
            _POINTDATA_ PointData = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_MainScreenControll.m_uBattlePoint);
            if (PointData == null)
            {
                yield break;
            }
            _VESTIGESDATA_ VesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(PointData.ugroup);
            if (VesData == null)
            {
                yield break;
            }
            // uType 39 maps belong to the guild screen; a player without a guild stays on the main
            // menu.
            if (VesData.uType == 39)
            {
                if (GData.PlayerParams.m_Member.lGuildID != 0)
                {
                    GoToGuildVestiges();
                }
            }
            else
            {
                IntoMap(VesData.uType);
            }
        }

        if (index == m_DegreeList.Count - 1)
        {
            m_MenuPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;
        }
    }
    /// <summary>
    /// Slides the main title out, releases the lock, parks and hides the main menu, and routes
    /// NextWnd: "Map", "GuildVestiges" and "PVP_Main" stay in this window; any other name loads
    /// that window and destroys this one.
    /// </summary>
    IEnumerator MainTitleLeave(string NextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_MenuLock = false;
        // The menu is dropped 800 units so StartOpen's snap back has something to undo.
        m_Menu.transform.localPosition += new Vector3(0, -800, 0);
        NGUITools.SetActive(m_Title, false);
        NGUITools.SetActive(m_Menu, false);
        switch (NextWnd)
        {
            case "Map":
                IntoMapInner();
                break;
            case "GuildVestiges":
                m_NowScene = Scene.GUILD_BATTLE;
                m_GuildVestigesControl.Open();
                break;
            case "PVP_Main":
                m_NowScene = Scene.PVP_MAIN;
                // Each PVP visit instantiates a new PVPControll prefab under this object and wires
                // it to this window and the main screen.
                m_PVPControllBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/PVPControll")) as GameObject;
                m_PVPControll = m_PVPControllBtn.GetComponent<PVPControll>();
                m_PVPControllBtn.transform.parent = this.transform;
                m_PVPControll.m_VestigesWndControll = this;
                m_PVPControll.m_MainScreenControll = m_MainScreenControll;
                m_PVPControll.PVPControllOpen();
                break;
            default:
                // Destroying this object here ends every coroutine it still runs.
                m_MainScreenControll.LoadNextWnd(NextWnd);
                Destroy(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// Slides one main-menu row from x 0 to -670 after its wait.
    /// </summary>
    IEnumerator MainMenuLeave(int index, string NextWnd, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        Vector3 MovDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_DegreeList[index].transform.localPosition.y, m_DegreeList[index].transform.localPosition.z);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_DegreeList[index].transform.localPosition = StartPos + MovDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_DegreeList[index].transform.localPosition = StartPos + MovDis;
        // Row 0 waits longest, so its end starts the title leave after the other rows.
        if (index == 0)
        {
            StartCoroutine(MainTitleLeave(NextWnd));
        }
         
    }

    /// <summary>
    /// Same title slide as MainTitleOpen for the map title.
    /// </summary>
    IEnumerator MapTitleOpen()
    {
        Vector3 MapTitleMoveDis = new Vector3(-370, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_MapTitle.transform.position = m_MapTitleStartPos + MapTitleMoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_MapTitle.transform.position = m_MapTitleStartPos;
    }
    /// <summary>
    /// Slides one map row in; afterwards it shows the scrollbar only when the grid has more than
    /// five children.
    /// </summary>
    IEnumerator MapMenuOpen(int index, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        Vector3 MovDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_MapList[index].transform.localPosition.y, m_MapList[index].transform.localPosition.z);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_MapList[index].transform.localPosition = StartPos + MovDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_MapList[index].transform.localPosition = StartPos;
        if (m_MapMenuGrid.gameObject.transform.childCount > 5)
        {
            NGUITools.SetActive(m_MapScrollBar.gameObject, true);
        }
        else
        {
            m_MapScrollBar.gameObject.SetActive(false);
        }

        // After a battle, the last row opens the point screen of the fought point's map with the
        // battle's activity ID.
        if (index >= m_MapList.Count - 1 && m_MainScreenControll.m_IsBattle)
        {
            _POINTDATA_ PointData = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_MainScreenControll.m_uBattlePoint);
            if (PointData == null)
            {
                yield break;
            }
            _VESTIGESDATA_ VesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(PointData.ugroup);
            if (VesData == null)
            {
                yield break;
            }
            IntoPoint(VesData.uType, VesData.id, m_MainScreenControll.m_ActivityBattleID);
        }
        else if (index >= m_MapList.Count - 1 && m_bIsClipping)
        {
            // Otherwise the last row asks the panel to reposition its clipping, but only while
            // m_bIsClipping is set.
            m_MapMenuPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;
            m_bIsClipping = true;
        }
    }
    /// <summary>
    /// Slides the map title out, releases the lock and routes NextWnd: empty opens the point
    /// screen, "Back" the main menu or guild screen, "explore" and "exploreAdventurer" the
    /// exploration views, "exploreReport" stays, any other name loads that window.
    /// </summary>
    IEnumerator MapTitleLeave(string NextWnd)
    {
        Vector3 MapTitleMoveDis = new Vector3(-370, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_MapTitle.transform.position = m_MapTitleStartPos + MapTitleMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_MapTitle.transform.position = m_MapTitleStartPos + MapTitleMoveDis;
        m_MenuLock = false;
        if (NextWnd == string.Empty)
        {
            // Empty NextWnd is IntoPoint's route; PointOpen(true) scrolls a long point list to its
            // end.
            m_MapMenu.transform.position += new Vector3(0, -800, 0);
            NGUITools.SetActive(m_MapTitle, false);
            NGUITools.SetActive(m_MapMenu, false);
            m_NowScene = Scene.POINTMENU;
            StartCoroutine(PointOpen(true));
        }
        else if (NextWnd == "Back")
        {
            // Degree 39 lists return to the guild screen, every other degree to the rebuilt main
            // menu.
            m_MapMenu.transform.position += new Vector3(0, -800, 0);
            NGUITools.SetActive(m_MapTitle, false);
            NGUITools.SetActive(m_MapMenu, false);
            m_TerritoryScore.SetActive(false);
            if (m_uDegree == 39)
            {
                m_GuildVestigesControl.Open();
            }
            else
            {
                StartOpen();
            }
        }
        else if (NextWnd == "explore")
        {
            // Only the list is hidden here; no exploration object is created on this route.
            m_MapMenu.transform.position += new Vector3(0, -800, 0);
            NGUITools.SetActive(m_MapTitle, false);
            NGUITools.SetActive(m_MapMenu, false);
            m_NowScene = Scene.EXPLORE;
        }
        else if (NextWnd == "exploreAdventurer")
        {

            // A new ExploreExpend is made and opened, and the explore-click guard is released once
            // it exists.
            m_ExploreExpendBtn = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/ExploreExpend")) as GameObject;
            m_ExploreExpend = m_ExploreExpendBtn.GetComponent<ExploreExpend>();
            m_ExploreExpendBtn.transform.parent = this.transform;
            m_ExploreExpend.m_VestigesWndControll = this;
            m_ExploreExpend.m_MainScreenControll = m_MainScreenControll;
            m_ExploreExpend.Open();
            m_bIsExploreOpen = false;

        }
        else if (NextWnd != "exploreReport")
        {
            // Any other name leaves this window for the named one.
            m_MainScreenControll.LoadNextWnd(NextWnd);
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Slides one map row from x 0 to -670; row 0 has the longest wait and starts the map title
    /// leave.
    /// </summary>
    IEnumerator MapMenuLeave(int index, string NextWnd, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        Vector3 MovDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_MapList[index].transform.localPosition.y, m_MapList[index].transform.localPosition.z);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_MapList[index].transform.localPosition = StartPos + MovDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_MapList[index].transform.localPosition = StartPos + MovDis;
        if (index == 0)
        {
            StartCoroutine(MapTitleLeave(NextWnd));
        }
    }

    /// <summary>
    /// Shows the point screen and slides its title and menu in together. With IsReposition and more
    /// than five rows the list is dragged to its far end; a map's maid talk plays the first time
    /// that map opens.
    /// </summary>
    IEnumerator PointOpen(bool IsReposition)
    {
        NGUITools.SetActive(m_PointTitle, true);
        NGUITools.SetActive(m_PointMenu, true);
        NGUITools.SetActive(m_Background, true);
        if (IsReposition && m_PointMenuGrid.gameObject.transform.childCount > 5)
        {
            m_PointDragPanel.SetDragAmount(0, 1, false);
        }

        // The map name is the PlayerPrefs key, so each map's talk plays once per device; it needs
        // bit 2 of m_uFlag to be set.
        if (PlayerPrefs.GetInt(_GAMEDATA_<uint, _VESTIGESDATA_>.GetData(m_uMapID).pVestigesName, 0) == 0 && ((GData.PlayerParams.m_uFlag & 2) != 0))
        {
            MaidTalk();
            PlayerPrefs.SetInt(_GAMEDATA_<uint, _VESTIGESDATA_>.GetData(m_uMapID).pVestigesName, 1);
        }

        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(450, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_PointTitle.transform.position = m_PointTitleStartPos + TitleMoveDis * (1 - Factor);
            m_PointMenu.transform.position = m_PointMenuStartPos + MenuMoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_PointTitle.transform.position = m_PointTitleStartPos;
        m_PointMenu.transform.position = m_PointMenuStartPos;
        // After a battle the main screen is told the battle window is current.
        if (m_MainScreenControll.m_IsBattle)
        {
            m_MainScreenControll.m_NowWnd = MainScreenControll.Wnd.BATTLE;
        }
    }
    /// <summary>
    /// Slides the point title and menu out, releases the lock and routes NextWnd: "Back" to the map
    /// list without clip repositioning, "Sally" to the sortie screen, any other name to that
    /// window.
    /// </summary>
    IEnumerator PointLeave(string NextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-670, 0, 0);
        Vector3 MenuMoveDis = new Vector3(450, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_PointTitle.transform.position = m_PointTitleStartPos + TitleMoveDis * Factor;
            m_PointMenu.transform.position = m_PointMenuStartPos + MenuMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_PointTitle.transform.position = m_PointTitleStartPos + TitleMoveDis;
        m_PointMenu.transform.position = m_PointMenuStartPos + MenuMoveDis;
        m_MenuLock = false;
        switch (NextWnd)
        {
            case "Back":
                NGUITools.SetActive(m_PointTitle, false);
                NGUITools.SetActive(m_PointMenu, false);
                IntoMapInner();
                m_bIsClipping = false;
                break;
            case "Sally":
                NGUITools.SetActive(m_PointTitle, false);
                NGUITools.SetActive(m_PointMenu, false);
                NGUITools.SetActive(m_Background, false);
                m_SallyControll.gameObject.SetActive(true);
                // The sortie screen gets the current degree, map, point and activity chosen
                // earlier.
                m_SallyControll.Open(m_uDegree, m_uMapID, m_uPointID, m_uActivityID);
                break;
            default:
                m_MainScreenControll.LoadNextWnd(NextWnd);
                Destroy(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// Slides the synopsis in from 640 units left.
    /// </summary>
    IEnumerator SynopsisOpen()
    {
        NGUITools.SetActive(m_Synopsis, true);
        Vector3 SynopsisMoveDis = new Vector3(-640, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_Synopsis.transform.position = m_SynopsisStartPos + SynopsisMoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_Synopsis.transform.position = m_SynopsisStartPos;
    }
    /// <summary>
    /// Slides the synopsis out and removes the dimming layer.
    /// </summary>
    IEnumerator SynopsisLeave()
    {
        Vector3 SynopsisMoveDis = new Vector3(-640, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_Synopsis.transform.position = m_SynopsisStartPos + SynopsisMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_Synopsis.transform.position = m_SynopsisStartPos + SynopsisMoveDis;
        NGUITools.SetActive(m_BattleBlackMark, false);
        NGUITools.SetActive(m_Synopsis, false);
    }
    /// <summary>
    /// Moves a portrait from StartPos + MoveDis to StartPos over m_fMoveSpeed, then snaps it there;
    /// the right and left versions run the same code.
    /// </summary>
    IEnumerator DialogRightInto(GameObject Adventurer, Vector3 StartPos, Vector3 MoveDis)
    {
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        Adventurer.transform.localPosition = StartPos;
    }
    IEnumerator DialogLeftInto(GameObject Adventurer, Vector3 StartPos, Vector3 MoveDis)
    {
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        Adventurer.transform.localPosition = StartPos;
    }

    /// <summary>
    /// Closes the door by lerping its scale from the open width to the resting scale. When a battle
    /// result arrived meanwhile, BattleOver runs now, after m_bIsClosing is cleared, so it opens
    /// the award screen.
    /// </summary>
    IEnumerator BattleCloseEffect()
    {
        m_bIsClosing = true;
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_Door.transform.localScale = Vector3.Lerp((m_DoorStartScale + new Vector3(800, 0, 0)), m_DoorStartScale, Factor);
            yield return new WaitForEndOfFrame();
        }
        m_Door.transform.localScale = m_DoorStartScale;
        m_MenuLock = false;
        m_bIsClosing = false;
        if (m_bIsAwardGet)
        {
            BattleOver(m_M2C_BattleResult);
        }
    }

    IEnumerator BattleOpenEffect()
    {
        // Waits for a closing door to finish, then 0.5 s, then widens the door by 800 on x and
        // deactivates it.
        while (m_bIsClosing)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_fMoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_fMoveSpeed;
            m_Door.transform.localScale = Vector3.Lerp(m_DoorStartScale, (m_DoorStartScale + new Vector3(800, 0, 0)), Factor);
            yield return new WaitForEndOfFrame();
        }
        m_Door.transform.localScale = m_DoorStartScale + new Vector3(800, 0, 0);
        m_Door.SetActive(false);
        m_MenuLock = false;
    }
    #endregion
}
