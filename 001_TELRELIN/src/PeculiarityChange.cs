/*
 * Runs a two-slot screen where the player picks a main adventurer and a sacrifice adventurer,
 * previews the crystal cost and success chance, and posts a peculiarity-change request to the
 * server. Init records the rest position of each panel and pushes the panels offscreen; the
 * coroutines at the end slide them between that offset and rest. m_NowScene tracks which layer is
 * showing, so TouchBack can close the right one. Picking a slot opens a paged 5-column, 4-row grid
 * built from the player's adventurer list and filtered against the other slot; confirming an
 * adventurer in the detail panel fills that slot through setPeculiarityChangeData. Once both slots
 * are filled the enter button appears, and onClickEnter runs the bonus, crystal and rank checks
 * before sendPeculiarityChange, after which runPeculiarityChangeResult redraws the main slot from
 * the refreshed list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Newtonsoft.Json;

public class PeculiarityChange : MonoBehaviour
{
    /// <summary>
    /// Sacrifices at this rank or higher get an extra confirmation prompt in
    /// sendeculiarityChangeReCheck before the request is sent.
    /// </summary>
    public static int WARNING_RANK = 7;

    #region Public Variables

    /// <summary>
    /// Which layer of the screen is showing. TouchBack switches on it to close only the topmost
    /// layer, and Open, ListOpen, ListLeave, MsgOpen and MsgClose keep it current.
    /// </summary>
    public enum Scene
    {
        MAIN,
        SELECTADVENTURER,
        ORDER,
        SELECTMSG,
    }
    //  **********     Wnd Ctrl       ************
    public GameObject m_MainTitle;
    public GameObject m_MainMenu;

    public GameObject m_ListTitle;
    public GameObject m_ListMenu;

    public GameObject m_Page;
    public UIPanel m_ListPanel;
    public UILabel m_OrderLabel;
    public GameObject m_Grid;

    /// <summary>
    /// Rest positions captured in Init before the panels are pushed offscreen; every slide effect
    /// moves between these and a fixed offset from them.
    /// </summary>
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;
    private Vector3 m_ListTitleStartPos;
    private Vector3 m_ListMenuStartPos;
    private Vector3 m_ListPanelStartPos;
    /// <summary>
    /// Panel position at the last page sync; SelectAdventurerDrag recomputes the current page only
    /// when the panel has moved away from it.
    /// </summary>
    private Vector3 m_DragPanelRecordPos;

    /// <summary>
    /// Clip range of the list panel at startup, restored when the list closes because
    /// ListDrageEffect shifts the clip x with every page move.
    /// </summary>
    private Vector4 m_ListPanelClip;

    private Vector3 m_MessageStartPos;

    public MainScreenControll m_MainScreenControll;
    public AdventurerWndControll m_AdventurerWndControll;
    public AdventurerMessageSet m_AdventurerMessageSet;

    private PageBtnOnControll m_PageBtnOnControll;
    /// <summary>
    /// Sort panel for the list; LoadAdventurer tells it which slot the list is being built for.
    /// </summary>
    public Order m_Order;

    /// <summary>
    /// Zero-based page of the list in view; page p rests with the list panel at local x = p * -600.
    /// </summary>
    private int m_nNowPage;

    /// <summary>
    /// True between Open and Leave; SelectAdventurerDrag only syncs the page from the panel
    /// position while it is set.
    /// </summary>
    private bool m_bIsOpen;
    /// <summary>
    /// Set by the arrow and dot handlers, which already move the highlight dot and m_nNowPage
    /// themselves, so ListDrageEffect must not advance them a second time; ListDrageEffect clears
    /// it when it finishes.
    /// </summary>
    private bool m_bIsPageBtn;
    /// <summary>
    /// True while ListDrageEffect is animating; new page moves are refused until it clears.
    /// </summary>
    private bool m_bIsMoving;

    /// <summary>
    /// Duration in seconds of every slide effect, not a speed: the fraction moved is the elapsed
    /// time divided by this value.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    #region NGUI Button
    /// <summary>
    /// Page count of the list, set in LoadAdventurer from the total adventurer count; always at
    /// least 1.
    /// </summary>
    private int m_DisplayPage;                                      // The display page number

    public GameObject m_09LeftPageBtn;
    public GameObject m_09RightPageBtn;

    public GameObject m_EnterBtn;
    public GameObject m_NoEnterBtn;

    private bool m_BtnLock;

    private List<PagePoint> m_PageBtnList = new List<PagePoint>();  // The page in list
    #endregion

    #region Main Card
    /// <summary>
    /// The card arrays below are indexed by slot: 0 is the main adventurer and 1 the sacrifice,
    /// matching the nIndex passed to setPeculiarityChangeData.
    /// </summary>
    public UISprite[] m_HeadPhoto;
    public UISprite[] m_TypeFrame;
    public UISprite[] m_Frame;
    public UISprite[] m_RankStar;
    public UISprite[] m_Typeicon;
    public UISprite[] m_Weekicon;

    public UILabel[] m_Rank;
    public UILabel[] m_Level;

    public UILabel[] m_HP;
    public UILabel[] m_ATK;
    public UILabel[] m_WIS;
    public UILabel[] m_Peculiarity;
    public UILabel[] m_Description;

    public UILabel m_NeedCrystal;
    public UILabel m_Prepare;
    public UILabel m_DownMessage;

    /// <summary>
    /// The chosen adventurer for slot 0 and slot 1. Each is null until chosen, and both being
    /// non-null is what enables the enter button.
    /// </summary>
    private M2C_DB_ADVENTURER_DATA m_MainAdventurerData;
    private M2C_DB_ADVENTURER_DATA m_SacAdventurerData;
    #endregion

    /// <summary>
    /// True when the list is choosing for slot 0 and false for slot 1; MsgSelect reads it to decide
    /// which slot to fill.
    /// </summary>
    private bool m_IsMain;

    /// <summary>
    /// Bonus multiplier picked in the last request check and sent as the packet's VIP type; 0 means
    /// no bonus.
    /// </summary>
    private int m_nBonus;
    #endregion

    #region Sac Card

    #endregion
    #region Tips

    public GameObject m_TipBtn;

    #endregion

    public UILabel m_BackLabel;

    #region Private Variables

    /// <summary>
    /// Keyed by the adventurer's index in the filtered list, so the keys run 0..n-1 even though the
    /// grid objects are created in a different order; AdventurerListUpdate relies on this.
    /// </summary>
    private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();      // The used sprites for display

    public Scene m_NowScene;

    /// <summary>
    /// Minimum horizontal drag delta that counts as a swipe to the next or previous page.
    /// </summary>
    public float m_fDragSensitivity = 10f;
    public float m_fNextLabelMoveSpeed = 0.5f;

    private static Dictionary<string, int> pq;

    /// <summary>
    /// Base crystal cost shown on the enter panel, and base success chance in percent before the
    /// sacrifice's rank bonus is added.
    /// </summary>
    private int CHANGE_CYRSTAL = 5000;
    private int CHANGE_PREPARE = 20;

    #endregion

    void Awake()
    {
        Init();
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    #region For scene control
    /// <summary>
    /// Records the rest positions, then pushes each panel offscreen by the same offsets the open
    /// effects start from and hides it until Open. It must run only once: a second run would record
    /// the offscreen positions as the rest positions.
    /// </summary>
    private void Init()
    {
        // Init win ctrl
        m_TitleStartPos = m_MainTitle.transform.position;
        m_MenuStartPos = m_MainMenu.transform.position;

        m_ListTitleStartPos = m_ListTitle.transform.position;
        m_ListMenuStartPos = m_ListMenu.transform.position;

        m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
        m_ListPanelClip = m_ListPanel.clipRange;

        m_MessageStartPos = m_AdventurerMessageSet.transform.position;

        // These offsets match TitleMoveDis and MenuMoveDis in OpenEffect, so the first slide-in
        // starts exactly where the panels were left.
        m_MainTitle.transform.position += new Vector3(-400, 0.0f, 0.0f);
        m_MainMenu.transform.position += new Vector3(700, 0.0f, 0.0f);

        m_ListTitle.transform.position += new Vector3(-700, 0.0f, 0.0f);
        m_ListMenu.transform.position += new Vector3(0.0f, -850, 0.0f);

        m_AdventurerMessageSet.transform.position += new Vector3(-700, 0.0f, 0.0f);

        NGUITools.SetActive(m_MainTitle, false);
        NGUITools.SetActive(m_MainMenu, false);

        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);

        NGUITools.SetActive(m_EnterBtn, false);

        resetData();

        m_Order.gameObject.SetActive(false);

        m_TipBtn.SetActive(true);

        // If the finish flag is not set, the tutorial version of the tips is shown on entry.
        if ( (GData.PlayerParams.m_uFlag & ((uint)FLAG.IS_PECULIARITY_FINISH)) == 0 ) 
        {
            showTips(true);
        }

        // && binds tighter than ||, so this reads as (LOCAL server with the LOCAL_JP_COSMOS
        // setting) or JP_TEST or JP.
        if (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ||
            GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            m_BackLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)SCENE_STRING.BTN_BACK).pString;
        }
    }

    /// <summary>
    /// Clears both cards and both chosen adventurers, hides the enter button and the detail panel,
    /// and leaves slot 1 showing a placeholder sprite.
    /// </summary>
    private void resetData()
    {
        m_MainAdventurerData = null;
        m_SacAdventurerData = null;

        NGUITools.SetActive(m_HeadPhoto[0].transform.gameObject, false);
        NGUITools.SetActive(m_TypeFrame[0].transform.gameObject, false);
        NGUITools.SetActive(m_Frame[0].transform.gameObject, false);
        NGUITools.SetActive(m_RankStar[0].transform.gameObject, false);

        NGUITools.SetActive(m_HeadPhoto[1].transform.gameObject, false);
        NGUITools.SetActive(m_TypeFrame[1].transform.gameObject, false);
        NGUITools.SetActive(m_Frame[1].transform.gameObject, false);
        NGUITools.SetActive(m_RankStar[1].transform.gameObject, false);

        NGUITools.SetActive(m_Typeicon[0].transform.gameObject, false);
        NGUITools.SetActive(m_Typeicon[1].transform.gameObject, false);

        NGUITools.SetActive(m_Weekicon[0].transform.gameObject, false);
        NGUITools.SetActive(m_Weekicon[1].transform.gameObject, false);

        NGUITools.SetActive(m_EnterBtn.transform.gameObject, false);

        m_AdventurerMessageSet.gameObject.SetActive(false);

    m_Rank[0].text = string.Empty;
        m_Rank[1].text = string.Empty;
        m_Level[0].text = string.Empty;
        m_Level[1].text = string.Empty;

        m_HP[0].text = string.Empty;
        m_HP[1].text = string.Empty;
        m_ATK[0].text = string.Empty;
        m_ATK[1].text = string.Empty;
        m_WIS[0].text = string.Empty;
        m_WIS[1].text = string.Empty;

        m_Peculiarity[0].text = string.Empty;
        m_Peculiarity[1].text = string.Empty;

        m_Description[0].text = string.Empty;
        m_Description[1].text = string.Empty;

        m_NeedCrystal.text = string.Empty;
        m_Prepare.text = string.Empty;

        // Slot 1's head photo is shown again right after being hidden above, so its placeholder
        // sprite stays visible while nothing is chosen for that slot.
        m_HeadPhoto[1].gameObject.SetActive(true);

        m_HeadPhoto[1].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
        m_HeadPhoto[1].spriteName = "SpaceBtn_NoClick";
    }

    /// <summary>
    /// Leaves this screen for the window named pNextWnd, using the slide-out that matches the
    /// current layer. Both paths end in LoadNextWnd and the destruction of the adventurer window.
    /// </summary>
    public void ChangeSence(string pNextWnd)
    {
        resetData();

        if(m_NowScene == Scene.MAIN)
        {
            StartCoroutine(LeaveEffect(pNextWnd));
        }
        else
        {
            StartCoroutine(ListLeaveEffect(pNextWnd));
        }
    }

    /// <summary>
    /// Back button: closes only the topmost layer. In ORDER it forwards the tap to the order list's
    /// own toggle.
    /// </summary>
    public void TouchBack()
    {
        switch(m_NowScene)
        {
            case Scene.MAIN:
                Leave();
                break;

            case Scene.SELECTADVENTURER:
                ListLeave();
                break;

            case Scene.ORDER:
                m_Order.OrderListTouch();
                break;

            case Scene.SELECTMSG:
                MsgClose();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Shows the main title and menu and slides them in. It runs on first entry and again whenever
    /// the list closes with no next window.
    /// </summary>
    public void Open()
    {
        m_NowScene = Scene.MAIN;

        m_bIsOpen = true;

        NGUITools.SetActive(m_MainTitle, true);
        NGUITools.SetActive(m_MainMenu, true);

        StartCoroutine(OpenEffect());
    }

    /// <summary>
    /// Clears the selections and the preview, then slides out with "Back", which hands control to
    /// the adventurer main menu.
    /// </summary>
    public void Leave()
    {
        if (m_BtnLock)return;

        resetData();
        closeChangeData();

        m_bIsOpen = false;

        StartCoroutine(LeaveEffect("Back"));
    }

    #endregion

    #region For MAIN
    /// <summary>
    /// Opens the list for choosing the main adventurer and hides the main panels while the list is
    /// up.
    /// </summary>
    private void onSetMainAdventurer()
    {
        if (m_BtnLock)return;

        NGUITools.SetActive(m_MainTitle, false);
        NGUITools.SetActive(m_MainMenu, false);

        m_IsMain = true;
        m_DownMessage.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.MAIN).pString;

        ListOpen(m_IsMain);
    }

    private void onSetSacAdventurer()
    {
        if (m_BtnLock)return;

        // The sacrifice can only be picked after a main adventurer is chosen; otherwise the tap is
        // ignored.
        if(m_MainAdventurerData == null) {return;}

        NGUITools.SetActive(m_MainTitle, false);
        NGUITools.SetActive(m_MainMenu, false);

        m_IsMain = false;
        m_DownMessage.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.SAC).pString;

        ListOpen(m_IsMain);
    }
    #endregion

    #region For List
    #region List
    /// <summary>
    /// Rebuilds the list for the given slot and starts on page 0. LoadAdventurer must run before
    /// checkPageBtn because it sets m_DisplayPage.
    /// </summary>
    private void ListOpen(bool bIsMain)
    {
        NGUITools.SetActive(m_ListTitle, true);
        NGUITools.SetActive(m_ListMenu, true);

        m_NowScene = Scene.SELECTADVENTURER;
        m_nNowPage = 0;

        m_IsMain = bIsMain;
        LoadAdventurer(bIsMain);

        m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

        // Records the panel position, so SelectAdventurerDrag sees no movement until the user
        // actually drags.
        m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
        checkPageBtn();

        StartCoroutine(ListOpenEffect());
    }

    void OrderClick()
    {
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch();
    }

    /// <summary>
    /// Destroys the old grid and page dots, builds one dot per page, filters the player's
    /// adventurers for the slot, and lays them out 20 per page in 5 columns by 4 rows. Cells past
    /// the end of the filtered list are filled with placeholder objects.
    /// </summary>
    private void LoadAdventurer(bool bIsMain)
    {
        m_PageBtnList.Clear();    // Init use display sprite
        m_AdventurerSetList.Clear();             // Init use data class

        for (int i = 0; i < m_Grid.transform.childCount; i++)       // Remove all grid child
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same through
            // this loop. DetachChildren then removes the doomed objects from the hierarchy at
            // once, so they are not counted with the new children.
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_Grid.transform.DetachChildren();

        for (int i = 0; i < m_Page.transform.childCount; i++)    // Remove all page child
        {
            Destroy(m_Page.transform.GetChild(i).gameObject);
        }
        m_Page.transform.DetachChildren();
        // Resets the dot row's world x to 0 before it is re-centred for the new page count.
        m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0.0f, 0.0f);

        // Calcu the page display
        m_DisplayPage = 0;
        // Pages hold 20 each, with at least one page: 0 adventurers gives 1 page, 20 gives 1, 21
        // gives 2 and 45 gives 3. The count uses the whole adventurer list, not the filtered list
        // built below.
        if (GData.PlayerParams.m_AdventurerList.Count % 20 != 0 || GData.PlayerParams.m_AdventurerList.Count == 0)
        {
            m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20 + 1;
        }
        else
        {
            m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20;
        }

        #region Create Page
        GameObject PageLight = null;
        // The highlight dot sits in front of the page dots (z -5 against -1) and is given the x of
        // the last dot, 22 * (pages - 1).
        PageLight = (GameObject)Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn"));
        PageLight.transform.parent = m_Page.transform;
        m_PageBtnOnControll = PageLight.GetComponent<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
        m_PageBtnOnControll.m_fLastPointPos = 22.0f * (m_DisplayPage - 1);
        m_PageBtnOnControll.m_PeculiarityChange = this;

        UnityEngine.Object PageBtn = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint Point = null;
        for (int i = 0; i < m_DisplayPage; i++)      // Create page ctrl btn
        {
            PageLight = (GameObject)Instantiate(PageBtn);
            PageLight.transform.parent = m_Page.transform;
            PageLight.transform.localPosition = new Vector3(22.0f * i, 0.0f, -1);
            Point = PageLight.GetComponent<PagePoint>();
            Point.m_nPage = i;
            Point.m_PeculiarityChange = this;
            m_PageBtnList.Add(Point);
        }
        // Centres the dot row: with 3 pages, the dots at 0, 22 and 44 shift by -22 to -22, 0 and
        // 22.
        m_Page.transform.position += new Vector3(-11.0f * (m_PageBtnList.Count - 1), 0.0f, 0.0f);
        #endregion
        #region Create Grid

        List<M2C_DB_ADVENTURER_DATA> OriginList = GData.PlayerParams.GetAdventurerList();
        m_Order.m_bIsMain = bIsMain;
        List<M2C_DB_ADVENTURER_DATA> OrderList = new List<M2C_DB_ADVENTURER_DATA>();

        for (int i = 0; i < OriginList.Count; i++)
        {
            M2C_DB_ADVENTURER_DATA AdventurerData = OriginList[i];

            // The main slot accepts any adventurer without the refine-lock flag, while the
            // sacrifice slot accepts only adventurers with no flags at all. Each excludes the
            // adventurer already chosen for the other slot.
            if (bIsMain)
            {
                if ((AdventurerData.uFlag & ((uint)FLAG.ADVENTURERFLAG_REFINELOCK)) == 0)     // If not lock(is not SACRIFICE)
                {
                    if (m_SacAdventurerData != null)
                    {
                        if (AdventurerData.lUniqueID != m_SacAdventurerData.lUniqueID)
                        {
                            OrderList.Add(AdventurerData);
                        }
                    }
                    else
                    {
                        OrderList.Add(AdventurerData);
                    }
                }
            }
            else
            {
                if (AdventurerData.uFlag == 0)       // Is available
                {
                    if (m_MainAdventurerData != null)
                    {
                        if (AdventurerData.lUniqueID != m_MainAdventurerData.lUniqueID)
                        {
                            OrderList.Add(AdventurerData);
                        }
                    }
                    else
                    {
                        OrderList.Add(AdventurerData);
                    }
                }
            }
        }

        UnityEngine.Object AdventurerObj = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        UnityEngine.Object NotExpandObj = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
        for (int i = 0; i < m_DisplayPage * 20; i++)
        {
            GameObject AdventurerClone = null;

            int nDisplayPage = i / 20;          //Calcu the item is the page
            int nNowPageItem = i % 20;          //Calcu the item index in page
            // Cells are created down each column but keyed by row-major real index: i = 1 gives
            // real 5, i = 4 gives real 1, and i = 21 gives real 25 on page 1. Positions follow the
            // real index: real 27 sits at x = 600 + 2*120 = 840, y = 1 * -115.
            int nRealIndex = (nDisplayPage * 20) + ((nNowPageItem % 4 * 5) + (nNowPageItem / 4));       //Calcu the real item index

            // Real indexes at or past the filtered count get a placeholder cell; only cells
            // holding an adventurer enter m_AdventurerSetList.
            if (nRealIndex < OrderList.Count)       // Is adventurer
            {
                AdventurerClone = (GameObject)Instantiate(AdventurerObj);
                AdventurerClone.transform.parent = m_Grid.transform;
                AdventurerSet AS = AdventurerClone.GetComponent<AdventurerSet>();
                AS.SetData(OrderList[nRealIndex]);
                AS.m_PeculiarityChange = this;
                m_AdventurerSetList.Add(nRealIndex, AS);            // Add in use data class
            }
            else               // Is not adventurer
            {
                AdventurerClone = (GameObject)Instantiate(NotExpandObj);
                AdventurerClone.transform.parent = m_Grid.transform;
            }

            //(Cal item x) + (item is the forth number) + (item is page too)
            AdventurerClone.transform.localPosition = new Vector3((nDisplayPage * 600.0f + (nRealIndex % 5 * 120.0f)), (nRealIndex / 5 % 4) * -115.0f, AdventurerClone.transform.localPosition.z);
            // Prefixes the real index to the object name, which makes cell names distinct per
            // position.
            AdventurerClone.name = nRealIndex.ToString() + AdventurerClone.name;

            // Re-targets every OnRelease button message in the clone to this object, so a tap on a
            // cell is delivered to this script.
            UIButtonMessage[] BtnMsg = AdventurerClone.GetComponentsInChildren<UIButtonMessage>();
            for(int i_BtnMsg=0;i_BtnMsg<BtnMsg.Length;i_BtnMsg++)
            {
                if(BtnMsg[i_BtnMsg].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    BtnMsg[i_BtnMsg].target = this.gameObject;
                }
            }

            // Placeholder cells may have no drag detector, hence the null check.
            ListDragDetection DragDetection = AdventurerClone.GetComponentInChildren<ListDragDetection>();
            if (DragDetection != null)
            {
                DragDetection.m_PeculiarityChange = this;
            }
        }
        #endregion
    }

    /// <summary>
    /// Moves one page left, refusing on the first page or during an animation. The dot and
    /// m_nNowPage are set here, and m_bIsPageBtn stops ListDrageEffect from moving them again.
    /// </summary>
    private void onLeftPageClick()
    {
        if (m_nNowPage <= 0 || m_bIsMoving)
        {
            return;
        }

        m_bIsPageBtn = true;
        int ngoTopage = m_nNowPage - 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(ngoTopage * 22.0f, 0.0f, -5.0f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(ngoTopage * -600.0f), 0.0f, 0.0f), ngoTopage-m_nNowPage));
        m_nNowPage = ngoTopage;
        checkPageBtn();
    }

    /// <summary>
    /// Mirror of onLeftPageClick, refusing on the last page, m_DisplayPage - 1.
    /// </summary>
    private void onRightPageClick()
    {
        if (m_nNowPage >= m_DisplayPage - 1 || m_bIsMoving)
        {
            return;
        }

        m_bIsPageBtn = true;
        int ngoTopage = m_nNowPage + 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(ngoTopage * 22.0f, 0.0f, -5.0f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(ngoTopage * -600.0f), 0.0f, 0.0f), ngoTopage - m_nNowPage));
        m_nNowPage = ngoTopage;
        checkPageBtn();
    }

    /// <summary>
    /// Hides the left arrow on the first page and the right arrow on the last; with a single page
    /// both arrows are hidden.
    /// </summary>
    private void checkPageBtn()
    {
        if (m_nNowPage <= 0)
        {
            NGUITools.SetActive(m_09LeftPageBtn.transform.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_09LeftPageBtn.transform.gameObject, true);
        }

        if (m_nNowPage >= m_DisplayPage - 1)
        {
            NGUITools.SetActive(m_09RightPageBtn.transform.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_09RightPageBtn.transform.gameObject, true);
        }
    }

    /// <summary>
    /// Closing the list returns to MAIN, and ListLeaveEffect with an empty name reopens the main
    /// panels.
    /// </summary>
    private void ListLeave()
    {
        m_NowScene = Scene.MAIN;
        StartCoroutine(ListLeaveEffect(string.Empty));
    }

    /// <summary>
    /// Shows the detail panel for a tapped adventurer; null data is ignored.
    /// </summary>
    public void SelectClick(M2C_DB_ADVENTURER_DATA data)
    {
        if(data == null) { return; }

        m_AdventurerMessageSet.gameObject.SetActive(true);

        MsgOpen(data);
    }

    public void MsgOpen(M2C_DB_ADVENTURER_DATA data)
    {
        m_NowScene = Scene.SELECTMSG;

        m_AdventurerMessageSet.SetData(data);

        StartCoroutine(MessageOpen());
    }

    public void MsgClose()
    {
        m_NowScene = Scene.SELECTADVENTURER;

        StartCoroutine(MessageLeave());
    }

    //Ctrl SetInTheList
    private void MsgSelect()
    {
        // Reads the adventurer before MsgClose starts the panel's slide-out. m_IsMain then decides
        // which slot it fills, and the list closes back to MAIN.
        M2C_DB_ADVENTURER_DATA AdvData = m_AdventurerMessageSet.GetAdventurerData();

        MsgClose();

        if (AdvData == null) { return; }

        if (m_IsMain)
        {
            setPeculiarityChangeData(AdvData, 0);
            ListLeave();
        }
        else
        {
            setPeculiarityChangeData(AdvData, 1);
            ListLeave();
        }
    }
    
    /// <summary>
    /// Fills card slot nIndex (0 main, 1 sacrifice) from the adventurer's static data, its
    /// peculiarity data and the attribute row for its level and rank. It then records the choice
    /// and shows or clears the cost preview. If either static lookup fails, nothing changes.
    /// </summary>
    private void setPeculiarityChangeData(M2C_DB_ADVENTURER_DATA data, int nIndex)
    {
        _ADVENTURERDATA_ AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
        if (AdventurerData == null) { return; }

        _PECULIARITYDATA_ PeculiarityData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
        if (PeculiarityData == null) { return; }

        _ATTRIBDATA_ Attr = AdventurerData.GetAttr(data.cLevel, data.cRank);
        #region Path

        NGUITools.SetActive(m_HeadPhoto[nIndex].transform.gameObject, true);
        m_HeadPhoto[nIndex].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_HeadPhoto[nIndex].spriteName = AdventurerData.pSprite;

        NGUITools.SetActive(m_TypeFrame[nIndex].transform.gameObject, true);
        m_TypeFrame[nIndex].spriteName = "OutsideFrame_" + AdventurerData.cType;

        NGUITools.SetActive(m_Frame[nIndex].transform.gameObject, true);
        m_Frame[nIndex].spriteName = AdventurerData.GetFrameSpriteName(data.cRank);

        NGUITools.SetActive(m_RankStar[nIndex].transform.gameObject, true);
        m_RankStar[nIndex].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
        m_RankStar[nIndex].spriteName = AdventurerData.GetStarSpritName(data.cRank);

        m_Rank[nIndex].text = data.cRank.ToString();
        m_Level[nIndex].text = data.cLevel.ToString();

        m_HP[nIndex].text = Attr.nMaxHP.ToString();
        m_ATK[nIndex].text = Attr.nATK.ToString();
        m_WIS[nIndex].text = Attr.nResume.ToString();

        // Wraps the name in an NGUI colour tag when the adventurer still has its default
        // peculiarity.
        if (data.uPecuiliarity == AdventurerData.uPeculiarity)
        {
            m_Peculiarity[nIndex].text = string.Format("[E4A61B]{0}[-]", PeculiarityData.pName);            // Ur color
        }
        else
        {
            m_Peculiarity[nIndex].text = PeculiarityData.pName;
        }
        m_Description[nIndex].text = PeculiarityData.pDetail;

        NGUITools.SetActive(m_Weekicon[nIndex].transform.gameObject, true);

        // JP servers use icon sprites with a "_JP" suffix; for example, week 3 becomes
        // "PecuiliarityArri3_JP".
        string strJP = string.Empty;
        if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST) strJP = "_JP";

        m_Weekicon[nIndex].spriteName = "PecuiliarityArri" + PeculiarityData.cWeek.ToString() + strJP;
        // Ranges below AtkType.NONE show an icon named after the enum member; NONE or above hides
        // the icon.
        if (PeculiarityData.cRange < (int)_GAMEDATA_.AtkType.NONE)
        {
            NGUITools.SetActive(m_Typeicon[nIndex].transform.gameObject, true);
            m_Typeicon[nIndex].spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)PeculiarityData.cRange;
        }
        else
        {
            NGUITools.SetActive(m_Typeicon[nIndex].transform.gameObject, false);
        }
        #endregion

        if (nIndex == 0)
        {
            m_MainAdventurerData = data;

            // With only the main chosen, slot 1's placeholder head photo is hidden.
            if (m_SacAdventurerData == null)
            {
                m_HeadPhoto[1].gameObject.SetActive(false);
            }
        }
        else
        {
            m_SacAdventurerData = data;
        }

        if (m_MainAdventurerData != null && m_SacAdventurerData != null)
        {
            openChangeData();
        }
        else
        {
            closeChangeData();
        }
    }

    /// <summary>
    /// Shows the base crystal cost and the success chance. The chance is CHANGE_PREPARE plus the
    /// sacrifice rank's probability bonus divided by 10, capped at 100; for example, a bonus of 150
    /// gives 20 + 15 = 35%. A rank with no bonus data adds nothing.
    /// </summary>
    private void openChangeData()
    {
        m_NeedCrystal.text = CHANGE_CYRSTAL.ToString();
        int nProbUp = 0;
        _PROBUPDATA_ ProbupData = _GAMEDATA_<uint, _PROBUPDATA_>.GetData((uint)m_SacAdventurerData.cRank);
        if (ProbupData == null)
        {
            nProbUp = 0;
        }
        else
        {
            nProbUp = ProbupData.GetPecuChangeProbUp() / 10;
        }
        int nChangeProb = CHANGE_PREPARE + (nProbUp);
        if (nChangeProb > 100)
        {
            nChangeProb = 100;
        }
        m_Prepare.text = nChangeProb.ToString() + "%";

        NGUITools.SetActive(m_EnterBtn.transform.gameObject, true);
        NGUITools.SetActive(m_NoEnterBtn.transform.gameObject, false);
    }

    private void closeChangeData()
    {
        m_NeedCrystal.text = string.Empty;
        m_Prepare.text = string.Empty;

        NGUITools.SetActive(m_NoEnterBtn.transform.gameObject, true);
        NGUITools.SetActive(m_EnterBtn.transform.gameObject, false);
    }

    /// <summary>
    /// Called while the list is dragged. A swipe faster than m_fDragSensitivity, or a drag more
    /// than half a page (300) from the resting x, animates to the neighbouring page. Otherwise the
    /// current page is recomputed from the panel position.
    /// </summary>
    public void SelectAdventurerDrag(Vector2 Delta)
    {
        if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600.0f) > 300.0f ||
            Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                // A negative delta (dragging left) goes to the next page and a positive one goes
                // back; neither moves past the first or last page.
                if(Delta.x < -m_fDragSensitivity)
                {
                    if (m_nNowPage != m_PageBtnList.Count - 1)
                    {
                        StartCoroutine(ListDrageEffect(new Vector3((float)(m_nNowPage + 1) * -600.0f, 0.0f, 0.0f), 1));
                    }
                }

                if(Delta.x > m_fDragSensitivity)
                {
                    if (m_nNowPage != 0)
                    {
                        StartCoroutine(ListDrageEffect(new Vector3((float)(m_nNowPage - 1) * -600.0f, 0.0f, 0.0f), -1));
                    }
                }
            }
            else
            {
                if (m_ListPanel.gameObject.transform.localPosition.x <= (float)(m_nNowPage * -600.0f) - 300.0f && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((float)(m_nNowPage + 1) * -600.0f, 0.0f, 0.0f), 1));
                }

                if (m_ListPanel.gameObject.transform.localPosition.x >= (float)(m_nNowPage * -600.0f) + 300.0f && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((float)(m_nNowPage - 1) * -600.0f, 0.0f, 0.0f), -1));
                }
            }
        }
        else
        {
            if (m_bIsOpen)
            {
                if (m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos)
                {
                    // Rounds to the nearest page: x = -800 gives (-1100)/-600 = 1.83, truncated to
                    // 1, and x = -900 gives exactly 2.
                    m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300.0f) / -600.0f);
                    m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3((m_nNowPage) * 22.0f, 0.0f, -5.0f);
                    m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
                    checkPageBtn();
                }
            }
        }
    }

    /// <summary>
    /// Jumps straight to page nPage after a dot tap. The signed page distance passed to
    /// ListDrageEffect only matters for the dot, which is already moved here.
    /// </summary>
    public void PageBtnClick(int nPage)
    {
        if (m_bIsMoving)
        {
            return;
        }
        m_bIsPageBtn = true;
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3((nPage) * 22.0f, 0.0f, -5.0f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600.0f), 0.0f, 0.0f), nPage - m_nNowPage));
        m_nNowPage = nPage;
        checkPageBtn();
    }

    /// <summary>
    /// Snaps the panel to the nearest page boundary after a drag. For example, x = -850 lies 250
    /// from -600 and 350 from -1200, so the panel moves to page 1; a tie goes to the lower page. On
    /// a boundary, nothing happens.
    /// </summary>
    public void Release()
    {
        float flipCount = m_ListPanel.gameObject.transform.localPosition.x;
        if (flipCount % -600.0f != 0.0f)
        {
            float fCloseLow = Mathf.Abs((int)(flipCount / -600.0f) * -600.0f - flipCount);
            float fCloseRight = Mathf.Abs( ((int)(flipCount / -600.0f) + 1) * -600.0f - flipCount);
            if (fCloseLow <= fCloseRight)
            {
                StartCoroutine(ListDrageEffect(new Vector3((int)(flipCount / -600.0f) * -600.0f, 0.0f, 0.0f), (int)(flipCount / -600.0f) - m_nNowPage));
            }
            else
            {
                StartCoroutine(ListDrageEffect(new Vector3((((int)(flipCount / -600.0f) + 1)) * -600.0f, 0.0f, 0.0f), ((int)(flipCount / -600.0f) + 1) - m_nNowPage));
            }
        }
    }
    #endregion

    #region Peculiarity Change

    /// <summary>
    /// Enter button: first asks for both slots to be chosen. With a skill bonus available, it asks
    /// whether to pay crystal * (bonus - 1) for it; for example, bonus 3 costs 5000 * 2 = 10000.
    /// Without a bonus, it checks at once with bonus 0.
    /// </summary>
    private void onClickEnter()
    {
        if(m_MainAdventurerData == null || m_SacAdventurerData == null)          // Donesent choose
        {
            CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.NEED_SELECT).pString, IsCancel, IsCancel);
        }
        else
        {
            if (GData.PlayerParams.GetSkillBonusUp() > 0)
            {
                long lCrystal = 0;
                // The cost is read back from the label that openChangeData filled; an empty label
                // parses to 0.
                long.TryParse(m_NeedCrystal.text, out lCrystal);
                long lNeedCrystal = lCrystal * (GData.PlayerParams.GetSkillBonusUp() - 1);

                CommonAskWnd.CreateCommonYesNoWnd(" ", string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.EAT_CRYSTAL).pString, lNeedCrystal), SetVIPBonusOK, SetVIPBonusNO);
            }
            else
            {
                sendeculiarityChangeReCheck(0);
            }
        }
    }

    /// <summary>
    /// Both answer callbacks return true to the ask window and go on to the checks, one with the
    /// bonus and one without.
    /// </summary>
    private bool SetVIPBonusOK()
    {
        sendeculiarityChangeReCheck(GData.PlayerParams.GetSkillBonusUp());
        return true;
    }
    private bool SetVIPBonusNO()
    {
        sendeculiarityChangeReCheck(0);
        return true;
    }

    /// <summary>
    /// Stores the bonus before the checks, so sendPeculiarityChange sends it whether it is reached
    /// directly or later through IsOK. A shortage of crystals offers the crystal shop instead, and
    /// a sacrifice at WARNING_RANK or above asks for confirmation first.
    /// </summary>
    private void sendeculiarityChangeReCheck(int nBonus)
    {
        #region Lose Check
        long lCrystal = 0;
        long.TryParse(m_NeedCrystal.text, out lCrystal);
        m_nBonus = nBonus;
        if(nBonus > 0)
        {
            lCrystal *= (nBonus - 1);
        }

        // Compares against the cost scaled the same way as in onClickEnter: with bonus 2 it stays
        // 5000 * 1, and with bonus 0 it is the unscaled 5000.
        if (GData.PlayerParams.GetCrystal() < lCrystal)
        {
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.TITLE).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.LESS_CRYSTAL).pString, GoCrystalChange, IsCancel);
            return;
        }

        if (m_SacAdventurerData.cRank >= WARNING_RANK)
        {
            CommonAskWnd.CreateCommonYesNoWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.WARNING).pString, IsOK, IsCancel);
            return;
        }
        #endregion
        sendPeculiarityChange();
    }

    /// <summary>
    /// Leaves for the crystal exchange shop window.
    /// </summary>
    private bool GoCrystalChange()
    {
        m_MainScreenControll.CallLeave("ShopWndCrystalChange");
        return true;
    }

    /// <summary>
    /// Sends the main adventurer as the eater, the sacrifice as the sacrificed one, and the bonus
    /// as the VIP type byte.
    /// </summary>
    private void sendPeculiarityChange()
    {
        C2M_PeculiarityChange Pak = new C2M_PeculiarityChange();

        Pak.lEaterID = m_MainAdventurerData.lUniqueID;
        Pak.lSacrificeID = m_SacAdventurerData.lUniqueID;
        Pak.cVIPType = (byte)m_nBonus;

        NetworkTask.PostPacket(Pak);
    }

    private bool IsOK()
    {
        sendPeculiarityChange();
        return true;
    }

    private bool IsCancel()
    {
        return true;
    }

    /// <summary>
    /// Handles the server's answer. It plays the success or fail sound if the clip loads and shows
    /// the matching message, then clears both slots. Slot 0 is then redrawn from the player's list
    /// entry for the main adventurer's unique ID, so the card shows that entry as it now stands.
    /// </summary>
    public void runPeculiarityChangeResult(bool bSuccess, long lEaterID)
    {
        if(bSuccess)
        {
            AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineSuccess");
            if (clip != null)
            {
                NGUITools.PlaySound(clip);
            }
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.TITLE).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.CHG_SUCCESS).pString, IsCancel, IsCancel);
        }
        else
        {
            AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineFail");
            if (clip != null)
            {
                NGUITools.PlaySound(clip);
            }
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.TITLE).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)PECULIARITYCHANGE_STRING.CHG_FAIL).pString, IsCancel, IsCancel);
        }

        M2C_DB_ADVENTURER_DATA newData = null;

        GData.PlayerParams.m_AdventurerList.TryGetValue(m_MainAdventurerData.lUniqueID, out newData);

        resetPeculiarityChange();

        setPeculiarityChangeData(newData, 0);
    }

    /// <summary>
    /// Hides both cards' images, clears their labels and drops both chosen adventurers. Unlike
    /// resetData, it leaves the type and week icons, the slot-1 placeholder and the cost preview to
    /// the setPeculiarityChangeData call that follows.
    /// </summary>
    private bool resetPeculiarityChange()
    {
        for(int i=0;i<2;i++)
        {
            NGUITools.SetActive(m_HeadPhoto[i].transform.gameObject, false);
            NGUITools.SetActive(m_TypeFrame[i].transform.gameObject, false);
            NGUITools.SetActive(m_Frame[i].transform.gameObject, false);
            NGUITools.SetActive(m_RankStar[i].transform.gameObject, false);

            m_Rank[i].text = string.Empty;
            m_Level[i].text = string.Empty;

            m_HP[i].text = string.Empty;
            m_ATK[i].text = string.Empty;
            m_WIS[i].text = string.Empty;
            m_Peculiarity[i].text = string.Empty;
            m_Description[i].text = string.Empty;
        }
        m_MainAdventurerData = null;
        m_SacAdventurerData = null;

        return true;
    }
    #endregion

    /// <summary>
    /// Rebinds the existing cells to fresh data using the same filter as LoadAdventurer, except
    /// that the sacrifice filter here does not check the chosen main. Cells are rebound only when
    /// the filtered count equals the number of existing cells. Key i then matches filtered index i;
    /// otherwise nothing changes.
    /// </summary>
    public void AdventurerListUpdate(bool bIsMain)
    {
        // Update srcData
        List<M2C_DB_ADVENTURER_DATA> reList = GData.PlayerParams.GetAdventurerList();
        List<M2C_DB_ADVENTURER_DATA> orderList = new List<M2C_DB_ADVENTURER_DATA>();

        for(int i=0;i<reList.Count;i++)
        {
            M2C_DB_ADVENTURER_DATA AdventurerData = reList[i];
            if (bIsMain)
            {
                if ((AdventurerData.uFlag & ((uint)FLAG.ADVENTURERFLAG_REFINELOCK)) == 0)     // If not lock(is not SACRIFICE)
                {
                    if (m_SacAdventurerData != null)
                    {
                        if (AdventurerData.lUniqueID != m_SacAdventurerData.lUniqueID)
                        {
                            orderList.Add(AdventurerData);
                        }
                    }
                    else
                    {
                        orderList.Add(AdventurerData);
                    }
                }
            }
            else
            {
                if (AdventurerData.uFlag == 0)
                {
                    orderList.Add(AdventurerData);
                }
            }
        }

            if (orderList.Count == m_AdventurerSetList.Count)        // The new orderList is same as old data list
            {
                m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
                for (int i = 0; i < m_AdventurerSetList.Count; i++)
                {
                    m_AdventurerSetList[i].SetData(orderList[i]);
                }
            }
    }

    #endregion

    #region TIPS

    /// <summary>
    /// The tips button shows the non-tutorial version of the same tips window.
    /// </summary>
    void onClickTips()
    {
        showTips(false);
    }

    /// <summary>
    /// Creates the tips prefab as a child of this object; the flag selects the tutorial variant
    /// used on a first visit.
    /// </summary>
    void showTips(bool bTurorial)
    {
        GameObject TipWnd = (GameObject)Instantiate(Resources.Load("THSGUIEx/Common/TutorialPic"));
        TipWnd.transform.parent = this.transform;

        TutoriaPic pTutoriaPic = TipWnd.GetComponent<TutoriaPic>();
        pTutoriaPic.setType(1);
        pTutoriaPic.setTutorial(bTurorial);
    }
    #endregion

    #region Effect

    /// <summary>
    /// Slides the main title and menu from their offscreen offset to rest over m_fMoveSpeed
    /// seconds. It uses elapsed time, so the length does not depend on frame rate, then snaps
    /// exactly to rest because the last frame usually stops short.
    /// </summary>
    IEnumerator OpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0.0f, 0.0f);
        Vector3 MenuMoveDis = new Vector3(700, 0.0f, 0.0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();

        }

        m_MainTitle.transform.position = m_TitleStartPos;
        m_MainMenu.transform.position = m_MenuStartPos;

        yield break;
    }

    /// <summary>
    /// Runs the reverse slide, then acts on pNextWnd. "Back" returns to the adventurer main menu
    /// and "AdventurerSelect" opens the main-slot list. Any other name loads that window and
    /// destroys the whole adventurer window object.
    /// </summary>
    IEnumerator LeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0.0f, 0.0f);
        Vector3 MenuMoveDis = new Vector3(700, 0.0f, 0.0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * (fFactor);
            m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis * (fFactor);
            yield return new WaitForEndOfFrame();

        }

        m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis;
        m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis;

        switch (pNextWnd)
        {
            case "Back":
                NGUITools.SetActive(m_MainTitle, false);
                NGUITools.SetActive(m_MainMenu, false);
                m_AdventurerWndControll.OpenAdventurerMainMenuList();   // @ left sence when finish 
                break;

            case "AdventurerSelect":
                NGUITools.SetActive(m_MainTitle, false);
                NGUITools.SetActive(m_MainMenu, false);

                ListOpen(true);

                break;

            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_AdventurerWndControll.gameObject);
                break;
        }

        yield break;
    }

    /// <summary>
    /// Slides the list title in from 400 to the left and the list menu up from 850 below their rest
    /// positions.
    /// </summary>
    IEnumerator ListOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0.0f, 0.0f);
        Vector3 MenuMoveDis = new Vector3(0.0f, -850, 0.0f);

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
        yield break;
    }

    /// <summary>
    /// Slides the list out. An empty name hides the list, restores the panel position and clip to
    /// their Init values so the next list opens on page 0, and reopens the main panels; any other
    /// name loads that window instead.
    /// </summary>
    IEnumerator ListLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0.0f, 0.0f);
        Vector3 MenuMoveDis = new Vector3(0.0f, -850, 0.0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * (fFactor);
            m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
        m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis;

        if (pNextWnd == string.Empty)
        {
            NGUITools.SetActive(m_ListTitle, false);
            NGUITools.SetActive(m_ListMenu, false);

            m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
            m_ListPanel.clipRange = m_ListPanelClip;

            Open();
        }
        else
        {
            m_MainScreenControll.LoadNextWnd(pNextWnd);
            Destroy(m_AdventurerWndControll.gameObject);
        }

        yield break;
    }

    /// <summary>
    /// Animates the list panel to GoToPosition.x and is ignored if a move is already running. For
    /// drags and snaps it also slides the highlight dot by MovePage * 22 and adds MovePage to
    /// m_nNowPage at the end; moves started by page buttons skip both.
    /// </summary>
    IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        if (!m_bIsMoving)
        {
            m_bIsMoving = true;

            Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0.0f, 0.0f);
            Vector3 BtnMovDis = new Vector3(MovePage * 22.0f, 0, 0);

            Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

                m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis * (fFactor);
                // Setting the clip centre to -x keeps the clip window fixed in place while the
                // panel content scrolls under it.
                m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x,
                    m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);

                if (!m_bIsPageBtn)
                {
                    m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * (fFactor);
                }

                yield return new WaitForEndOfFrame();
            }

            if (!m_bIsPageBtn)
            {
                m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowPage += MovePage;
            }
            m_bIsPageBtn = false;

            m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x,
                    m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
            checkPageBtn();
            m_bIsMoving = false;
        }
        yield break;
    }

    /// <summary>
    /// Slides the detail panel in from 700 to the left of its rest position.
    /// </summary>
    IEnumerator MessageOpen()
    {
        Vector3 MovDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_AdventurerMessageSet.transform.position = m_MessageStartPos + MovDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_AdventurerMessageSet.transform.position = m_MessageStartPos;
        yield break;
    }
    /// <summary>
    /// Slides the detail panel back out to 700 left of rest; the panel stays active offscreen.
    /// </summary>
    IEnumerator MessageLeave()
    {
        Vector3 MovDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_AdventurerMessageSet.transform.position = m_MessageStartPos + MovDis * (fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_AdventurerMessageSet.transform.position = m_MessageStartPos + MovDis;
        yield break;
    }
    #endregion
}
