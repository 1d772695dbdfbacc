/*
 * Runs a workshop screen with two modes held in m_cWorkShopType: mode 1 works on an adventurer
 * picked from a paged grid built here, and any other mode works on an item picked from a
 * separately instantiated ItemListControll. Open slides the main title and menu in, and
 * onSetMainAdventurer hands off to ListOpen or ItemOpen. A pick lands in setMainData (via
 * SelectClick) or in setMainItemData; each fills the detail labels and resolves a _WORKSHOPDATA_
 * recipe into m_WorkShopData. That recipe is the shared state read by setMaterialData,
 * ShowNeedMessage and both make buttons, which check materials, bag space and reinforce level, set
 * m_BtnLock and post C2M_MakeWeapon; MakeWeaponSuccess shows the outcome, redraws the detail and
 * clears the lock. Grid paging runs through ListDrageEffect, which m_bIsMoving keeps to one
 * animation at a time.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;

public class ItemWorkShopControll : MonoBehaviour {

    /// <summary>
    /// The screen the Back key acts on, read by TouchBack and ChangeSence. This class only ever
    /// assigns MAIN and SELECTADVENTURER, and TouchBack does nothing for SELECTADVENTURERMSG and
    /// TIP.
    /// </summary>
    public enum Scene
    {
        MAIN,
        SELECTADVENTURER,
        SELECTADVENTURERMSG,
        ORDER,
        TIP
    }


    public GameObject m_MainTitle;
    public GameObject m_MainMenu;
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public GameObject m_Page;
    /// <summary>
    /// Duration in seconds of every slide, not a speed. Each effect coroutine divides elapsed time
    /// by it, so with 0.2 the factor reaches 1 after 0.2 s, and a larger value gives a slower
    /// slide.
    /// </summary>
    public float m_fMoveSpeed = 0.2f;
    public UIPanel m_ListPanel;
    public GameObject m_Grid;
    /// <summary>
    /// Drag delta in x beyond which SelectAdventurerDrag treats a drag as a flick and turns one
    /// page whatever the panel's offset. At 10, a delta of -12 moves to the next page.
    /// </summary>
    public float m_fDragSensitivity = 10f;
    

    //基礎座標
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;
    private Vector3 m_ListTitleStartPos;
    private Vector3 m_ListMenuStartPos;
    private Vector3 m_ListPanelStartPos;
    /// <summary>
    /// Panel position from which SelectAdventurerDrag last synced the page. The page is recomputed
    /// only when the panel has moved away from it, and ListOpen resets it.
    /// </summary>
    private Vector3 m_DragPanelRecordPos;
    /// <summary>
    /// Clip range captured in Init. ListDrageEffect shifts the clip's x along with the panel, so
    /// ListLeaveEffect restores this together with m_ListPanelStartPos.
    /// </summary>
    private Vector4 m_ListPanelClip;

    public MainScreenControll m_MainScreenControll;
    public AdventurerWndControll m_AdventurerWndControll;

    /// <summary>
    /// Highlight marker over the current page dot, placed at local x = page * 22 to line up with
    /// the dots LoadAdventurer lays out.
    /// </summary>
    private PageBtnOnControll m_PageBtnOnControll;
    /// <summary>
    /// Zero-based page on show. Page p sits at list panel local x = -600 * p, so page 2 is at
    /// -1200.
    /// </summary>
    private int m_nNowPage;
    /// <summary>
    /// True from Open until Leave. SelectAdventurerDrag only resyncs m_nNowPage from the panel
    /// position while it is set.
    /// </summary>
    private bool m_bIsOpen;
    /// <summary>
    /// Set by arrow and dot clicks, which move the marker and set m_nNowPage themselves. It tells
    /// ListDrageEffect not to animate the marker or add MovePage again, and the effect clears it
    /// when it ends.
    /// </summary>
    private bool m_bIsPageBtn;
    /// <summary>
    /// True while ListDrageEffect is animating. A second effect started meanwhile does nothing, and
    /// the click handlers return early.
    /// </summary>
    private bool m_bIsMoving;

    /// <summary>
    /// One PagePoint per page, in page order. Its Count is the page count the drag handler tests
    /// for the last page.
    /// </summary>
    private System.Collections.Generic.List<PagePoint> m_PageBtnList = new System.Collections.Generic.List<PagePoint>();
    /// <summary>
    /// AdventurerSet cells keyed by their index in the filtered adventurer list. LoadAdventurer
    /// gives every index below the list count a cell, so the keys run from 0 to Count - 1.
    /// </summary>
    private System.Collections.Generic.SortedList<int, AdventurerSet> m_AdventurerSetList = new System.Collections.Generic.SortedList<int, AdventurerSet>();

    public static int WARNING_RANK = 7;
    /// <summary>
    /// Number of grid pages, 20 cells each, derived from the player's adventurer limit in
    /// LoadAdventurer.
    /// </summary>
    private int m_DisplayPage;
    public float m_fNextLabelMoveSpeed = 0.5f;

    public GameObject m_LeftPageBtn;
    public GameObject m_RightPageBtn;

    public GameObject m_NormalReinBtn;
    public GameObject m_PointReinBtn;

    /// <summary>
    /// Set when a make packet is posted and cleared by MakeWeaponSuccess. While it is set, Leave
    /// and onSetMainAdventurer do nothing.
    /// </summary>
    private bool m_BtnLock;

    /// <summary>
    /// 1 works on an adventurer and 2 on an item; ChangeTypeBtnClick flips it. It decides the label
    /// strings, which picker onSetMainAdventurer opens, which redraw MakeWeaponSuccess runs and
    /// which id the packet carries.
    /// </summary>
    private byte m_cWorkShopType = 1;

    public GameObject m_MsgAdventurerModel;
    public UILabel m_OrderLabel;
    public Order m_Order;

    public UISprite m_HeadPhoto;
    public UISprite m_TypeFrame;
    public UISprite m_Frame;
    public UISprite m_RankStar;
    public UILabel m_Rank;
    public UILabel m_Level;
    public UILabel m_HP;
    public UILabel m_ATK;
    public UILabel m_WIS;
    public UILabel m_NeedCrystal;
    public UILabel m_LevelTitle;
    public UILabel m_HPTitle;
    public UILabel m_ATKTitle;
    public UILabel m_WISTitle;

    public UISprite[] m_SuccessRankStar;
    public UILabel[] m_SuccessRank;
    /// <summary>
    /// Material slot widgets indexed 0 to 4, in step with m_ItemProto, m_ChangeLabel and the
    /// recipe's nMaterial entries. The fixed i &lt; 5 loops in Init, CleanData and setMaterialData
    /// need at least five entries here and in m_ChangeLabel.
    /// </summary>
    public GameObject[] m_MaterialForShow;
    public UISprite[] m_ItemProto;
    public UILabel[] m_ChangeLabel;

    public GameObject m_NeedMessageWnd;
    public UISprite m_NeedHeadPhoto;
    public UISprite m_NeedTypeFrame;
    public UISprite m_NeedFrame;
    public UISprite m_NeedRankStar;
    public UILabel m_NeedRank;
    public UILabel m_NeedName;

    public UISprite m_WeaponIcon;
    public UILabel m_WeaponDescription;
    public UILabel m_WorkShopTypeLabel;
    public UISprite m_ItemRank;
    public UILabel m_ItemRankLabel;

    public GameObject m_ItemTip;
    public UILabel m_TipTitle;
    public UISprite m_TipIcon;
    public UILabel m_TipLabel;
    public GameObject m_ItemTip2;
    public UILabel m_TipTitle2;
    public UISprite m_TipIcon2;
    public UILabel m_TipLabel2;

    /// <summary>
    /// The adventurer picked in mode 1. sendWorkShopMakeWeapon reads its lUniqueID, so it must be
    /// set before a mode 1 make.
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA m_MainAdventurer;
    /// <summary>
    /// The item picked in mode 2. Its cReinforce gates both make buttons and indexes the percentage
    /// tables, and sendWorkShopMakeWeapon reads its lUniqueID in mode 2.
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA m_MainItem;
    /// <summary>
    /// Recipe behind the material slots, set only when a pick resolves one. While it is null, both
    /// make buttons and ShowNeedMessage return at once.
    /// </summary>
    private TELRELIN.GameData._WORKSHOPDATA_ m_WorkShopData;

    public UILabel m_NormalReinBtnLabel;
    public UILabel m_PointReinBtnLabel;

    /// <summary>
    /// Unique ids of the first free owned item found for each material slot that has one, rebuilt
    /// by setMaterialData.
    /// </summary>
    private System.Collections.Generic.List<long> m_MaterialData = new System.Collections.Generic.List<long>();

    /// <summary>
    /// Runs Init as soon as the component wakes, so the on-screen positions are captured and every
    /// panel is hidden before Open can be called.
    /// </summary>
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

    /// <summary>
    /// Captures each panel's laid-out position as the on-screen target the slide effects return to,
    /// then shifts the panels off-screen and hides them. The capture must come first: taken after
    /// the shift, the targets would themselves be off-screen. The list panel's local position and
    /// clip are saved as well, for ListLeaveEffect to restore.
    /// </summary>
    void Init()
    {
        //紀錄基礎座標
        m_TitleStartPos = m_MainTitle.transform.position;
        m_MenuStartPos = m_MainMenu.transform.position;
        m_ListTitleStartPos = m_ListTitle.transform.position;
        m_ListMenuStartPos = m_ListMenu.transform.position;
        m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;

        m_ListPanelClip = m_ListPanel.clipRange;

        //開啟前預先設定位置於畫面外
        m_MainTitle.transform.position += new Vector3(-400f, 0f, 0f);
        m_MainMenu.transform.position += new Vector3(700f, 0f, 0f);
        m_ListTitle.transform.position += new Vector3(-700f, 0f, 0f);
        m_ListMenu.transform.position += new Vector3(0f, -850f, 0f);

        NGUITools.SetActive(m_MainTitle, false);
        NGUITools.SetActive(m_MainMenu, false);
        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);
        m_Order.gameObject.SetActive(false);

        // Fixed count of five material slots; see m_MaterialForShow.
        for (int i = 0; i < 5; i++)
        {
            m_MaterialForShow[i].SetActive(false);
        }

        NGUITools.SetActive(m_HeadPhoto.transform.gameObject, false);
        NGUITools.SetActive(m_TypeFrame.transform.gameObject, false);
        NGUITools.SetActive(m_Frame.transform.gameObject, false);

        CleanData();

        m_MainAdventurer = null;
        m_MainItem = null;
    }

    /// <summary>
    /// Blanks the detail area: it empties every stat and title label and the crystal cost, hides
    /// the weapon, item-rank and material widgets, and drops the selection and recipe. Init, Leave
    /// and ChangeTypeBtnClick call it. Afterwards the make buttons return early because
    /// m_WorkShopData is null.
    /// </summary>
    void CleanData()
    {
        m_Rank.text = string.Empty;
        m_Level.text = string.Empty;
        m_HP.text = string.Empty;
        m_ATK.text = string.Empty;
        m_WIS.text = string.Empty;

        m_LevelTitle.text = string.Empty;
        m_HPTitle.text = string.Empty;
        m_ATKTitle.text = string.Empty;
        m_WISTitle.text = string.Empty;

        m_NeedCrystal.text = string.Empty;

        m_WeaponIcon.gameObject.SetActive(false);
        m_WeaponDescription.gameObject.SetActive(false);

        m_MainAdventurer = null;
        m_MainItem = null;
        m_WorkShopData = null;

        NGUITools.SetActive(m_HeadPhoto.transform.gameObject, false);

        m_ItemRank.gameObject.SetActive(false);
        m_ItemRankLabel.gameObject.SetActive(false);

        for (int i = 0; i < 5; i++)
        {
            m_MaterialForShow[i].SetActive(false);
            NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
        }

        m_MaterialData.Clear();
    }

    /// <summary>
    /// Leaves for another window named by pNextWnd. It clears the selection and detail widgets,
    /// then runs the exit animation for the screen on show: LeaveEffect from MAIN, ListLeaveEffect
    /// from the grid. Each routes the name when its slide ends; LeaveEffect also handles "Back" and
    /// "AdventurerSelect", and any other name loads that window and destroys the adventurer window
    /// object.
    /// </summary>
    public void ChangeSence(string pNextWnd)
    {
        m_MainAdventurer = null;
        m_MainItem = null;

        for (int i = 0; i < 5; i++)
        {
            m_MaterialForShow[i].SetActive(false);
            NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
        }

        NGUITools.SetActive(m_HeadPhoto.transform.gameObject, false);
        NGUITools.SetActive(m_TypeFrame.transform.gameObject, false);
        NGUITools.SetActive(m_Frame.transform.gameObject, false);
        NGUITools.SetActive(m_RankStar.transform.gameObject, false);

        if (m_NowScene == Scene.MAIN)
        {
            StartCoroutine(LeaveEffect(pNextWnd));
        }
        else
        {
            StartCoroutine(ListLeaveEffect(pNextWnd));
        }
    }

    //遊戲內按下後退
    public void TouchBack()
    {
        // MAIN leaves the workshop, the grid goes back to MAIN, and ORDER calls OrderListTouch on
        // the sort popup. Every other value ignores the key.
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave();
                break;
            case Scene.SELECTADVENTURER:
                ListLeave();
                break;
            case Scene.SELECTADVENTURERMSG:
                break;
            case Scene.ORDER:
                m_Order.OrderListTouch();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Set to MAIN by Open and ListLeave and to SELECTADVENTURER by ListOpen. ListLeave sets it
    /// before its slide, so TouchBack and ChangeSence already treat the screen as MAIN while the
    /// list slides out.
    /// </summary>
    public Scene m_NowScene;
    public Scene m_BeforeScene;

    /// <summary>
    /// Shows the main title and menu and slides them in. Mode 2 takes the label strings 1613, 1639
    /// and 1640, and any other mode takes 1612, 1610 and 1611, the same sets ChangeTypeBtnClick
    /// applies. ListLeaveEffect and ItemClose call it again to return from a picker.
    /// </summary>
    public void Open()
    {
        m_NowScene = Scene.MAIN;
        m_bIsOpen = true;

        NGUITools.SetActive(m_MainTitle, true);
        NGUITools.SetActive(m_MainMenu, true);

        if (m_cWorkShopType == 2)
        {
            m_WorkShopTypeLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1613).pString;
            m_NormalReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1639).pString;
            m_PointReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1640).pString;
        }
        else
        {
            m_WorkShopTypeLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1612).pString;
            m_NormalReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1610).pString;
            m_PointReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1611).pString;
        }

        StartCoroutine(OpenEffect());
    }

    /// <summary>
    /// Ignored while a make request is pending. Otherwise it clears the selection and the detail
    /// widgets, marks the screen closed and slides out with "Back". In LeaveEffect, "Back" hides
    /// the main panels and asks m_AdventurerWndControll for its item main menu list.
    /// </summary>
    public void Leave()
    {
        if (m_BtnLock)
        {
            return;
        }

        m_MainAdventurer = null;
        m_MainItem = null;

        for (int i = 0; i < 5; i++)
        {
            m_MaterialForShow[i].SetActive(false);
            NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
        }

        NGUITools.SetActive(m_HeadPhoto.transform.gameObject, false);
        NGUITools.SetActive(m_TypeFrame.transform.gameObject, false);
        NGUITools.SetActive(m_Frame.transform.gameObject, false);
        NGUITools.SetActive(m_RankStar.transform.gameObject, false);

        CleanData();

        m_bIsOpen = false;

        StartCoroutine(LeaveEffect("Back"));
    }


    /// <summary>
    /// Hides the main title and menu and opens the picker for the mode: mode 1 builds the
    /// adventurer grid with filter 9, and any other mode loads the item list. Ignored while a make
    /// request is pending.
    /// </summary>
    void onSetMainAdventurer()
    {
        if (m_BtnLock)
        {
            return;
        }

        NGUITools.SetActive(m_MainTitle, false);
        NGUITools.SetActive(m_MainMenu, false);

        if (m_cWorkShopType == 1)
        {
            ListOpen(9);
        }
        else
        {
            ItemOpen();
        }

    }


    /// <summary>
    /// Shows the list panels and rebuilds the grid, then starts on page 0 with the current panel
    /// position as the drag baseline. LoadAdventurer must run before checkPageBtn, because it sets
    /// the m_DisplayPage the arrows are tested against.
    /// </summary>
    void ListOpen(int nIndex)
    {
        NGUITools.SetActive(m_ListTitle, true);
        NGUITools.SetActive(m_ListMenu, true);

        m_NowScene = Scene.SELECTADVENTURER;

        LoadAdventurer(nIndex);

        m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

        m_nNowPage = 0;
        m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
        checkPageBtn();

        StartCoroutine(ListOpenEffect());
    }

    /// <summary>
    /// Instantiates the item list prefab under the adventurer window, gives it back references to
    /// this controller and the main screen, and opens it with argument 3. ItemClose destroys the
    /// instance held in m_ItemListControllBtn.
    /// </summary>
    void ItemOpen()
    {
        m_ItemListControllBtn = Instantiate(Resources.Load("THSGUIEx/ItemWnd/ItemList")) as GameObject;
        m_ItemListControll = m_ItemListControllBtn.GetComponent<ItemListControll>();
        m_ItemListControllBtn.transform.parent = m_AdventurerWndControll.transform;

        m_ItemListControll.m_ItemWorkShopControll = this;
        m_ItemListControll.m_MainScreenControll = m_MainScreenControll;

        m_ItemListControll.Open(3);
    }

    /// <summary>
    /// Shows the sort popup and calls its OrderListTouch, the same call TouchBack makes in the
    /// ORDER scene.
    /// </summary>
    public void OrderClick()
    {
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch();
    }


    public ItemListControll m_ItemListControll;
    GameObject m_ItemListControllBtn;

    /// <summary>
    /// Returns from the item list: it shows the main screen again, then destroys the list instance
    /// that ItemOpen created.
    /// </summary>
    public void ItemClose()
    {
        Open();
        Destroy(m_ItemListControllBtn);
    }

    //載入選單內容
    void LoadAdventurer(int nIndex)
    {
        // Everything is rebuilt from scratch, so both lookups start empty.
        m_PageBtnList.Clear();
        m_AdventurerSetList.Clear();

        //刪除舊有
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        // Destroy takes effect only at the end of the frame, so the children above are still
        // attached and the loop can index by childCount. Detaching them empties the grid now,
        // before the new cells are added beside them.
        m_Grid.transform.DetachChildren();

        for (int i = 0; i < m_Page.transform.childCount; i++)
        {
            Destroy(m_Page.transform.GetChild(i).gameObject);
        }
        m_Page.transform.DetachChildren();

        //Grid內容物初始移動置Page中心
        m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0f, 0f);

        m_DisplayPage = 0;

        // Pages of 20 cells cover the adventurer limit, rounding up, with at least one page. A
        // limit of 45 gives 3 pages, 40 gives 2, and 0 gives 1.
        if (GData.PlayerParams.m_nAdventurerLimit % 20 != 0 || GData.PlayerParams.m_nAdventurerLimit == 0)
            m_DisplayPage = GData.PlayerParams.m_nAdventurerLimit / 20 + 1;
        else
            m_DisplayPage = GData.PlayerParams.m_nAdventurerLimit / 20;

        //載入分頁點底圖並綁緊腳本
        GameObject go = null;
        // Page marker instance, at z -5 in front of the dots at z -1. Its m_fLastPointPos is the x
        // of the last dot, for example 44 for 3 pages.
        go = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        go.transform.parent = m_Page.transform;
        m_PageBtnOnControll = go.GetComponent<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0f, 0f, -5f);
        m_PageBtnOnControll.m_fLastPointPos = (22 * (m_DisplayPage - 1));
        m_PageBtnOnControll.m_ItemWorkShopControll = this;

        //載入各分頁點
        Object pagePrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint pp = null;
        for (int i = 0; i < m_DisplayPage; i++)
        {
            go = Instantiate(pagePrefab) as GameObject;
            go.transform.parent = m_Page.transform;
            // Dots sit 22 apart starting at x 0. The row is then shifted left by 11 * (count - 1),
            // half its span, so three dots at 0, 22 and 44 end up centred on the page object.
            go.transform.localPosition = new Vector3(22 * i, 0f, -1f);

            pp = go.GetComponent<PagePoint>();
            pp.m_nPage = i;
            pp.m_ItemWorkShopControll = this;

            m_PageBtnList.Add(pp);
        }

        //分頁點置中
        m_Page.transform.position += new Vector3(-11*(m_PageBtnList.Count - 1), 0f, 0f);


        System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> adventurerList = GData.PlayerParams.GetAdventurerList();

        // The sort popup gets the same filter index the grid uses.
        m_Order.m_nIndex = nIndex;

        System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> sortAdventurerList = new System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA>();

        for (int i = 0; i < adventurerList.Count; i++)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data = adventurerList[i];
            // Only filter 9 admits anyone. Any other index leaves the list empty and the grid
            // filled with placeholders.
            if (nIndex == 9)
            {
                // An adventurer is eligible with rank at least 7, level at least 65, bit 0x4000 of
                // uFlag clear, and a table row with a non-zero uWeapon, which setWorkShopData
                // needs to find a recipe. AdventurerListUpdate repeats this test and must stay in
                // step with it.
                if (data.cRank >= 7 && data.cLevel >= 65 && (data.uFlag & 0x00004000) == 0)
                {
                    _ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);

                    if (adventurerData == null)
                        continue;

                    if (adventurerData.uWeapon != 0)
                    {
                        sortAdventurerList.Add(data);
                    }
                }
            }
        }

        Object grandsonPrefab = (Object)Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        Object notexpandPrefab = (Object)Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
        // Every cell of every page is created, filled or placeholder, so each page shows 20 cells.
        for (int i = 0; i < m_DisplayPage * 20; i++)
        {
            GameObject go2 = null;
            int n1 = i / 20;
            int n2 = i % 20;
            // Cells are created column by column, but the list fills the 5 x 4 grid row by row.
            // Within a page, cell n2 maps to index (n2 % 4) * 5 + n2 / 4, which hits each of 0 to
            // 19 exactly once. For n2 = 6 on page 1 (i = 26), that is 20 + 2 * 5 + 1 = 31.
            int nAdvertureIndex = n1 * 20 + (n2 % 4 * 5 + n2 / 4);
            if (nAdvertureIndex < sortAdventurerList.Count)
            {
                go2 = (GameObject)Instantiate(grandsonPrefab);
                go2.transform.parent = m_Grid.transform;
                AdventurerSet setData = go2.GetComponent<AdventurerSet>();
                setData.SetData(sortAdventurerList[nAdvertureIndex]);
                setData.m_ItemWorkShopControll = this;

                // Keyed by list index, which AdventurerListUpdate reads back with keys 0 to Count
                // - 1.
                m_AdventurerSetList.Add(nAdvertureIndex, setData);
            }
            else
            {
                go2 = (GameObject)Instantiate(notexpandPrefab);
                go2.transform.parent = m_Grid.transform;
            }
            // x = page * 600 + column * 120 and y = row * -115, with column = index % 5 and row =
            // index / 5 % 4. Index 31 on page 1 lands at x 600 + 120 = 720, y -230.
            go2.transform.localPosition = new Vector3(n1 * 600 + nAdvertureIndex % 5 * 120, nAdvertureIndex / 5 % 4 * -115, go2.transform.localPosition.z);
            // Prefixes the list index to the clone's name, so index 31 puts "31" in front of the
            // prefab's clone name.
            go2.name = nAdvertureIndex.ToString() + go2.name;

            //統一更改綁定對象為此腳本
            UIButtonMessage[] bms = go2.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < bms.Length; j++)
            {
                // Only release-triggered button messages are retargeted, so a tap on a cell is
                // delivered to this component. Other triggers keep their prefab targets.
                if (bms[j].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    bms[j].target = gameObject;
                }
            }

            //替導線綁controll
            ListDragDetection ac = null;
            ac = go2.GetComponentInChildren<ListDragDetection>();
            if(ac != null)
            {
                // Lets the cell's drag detector report to this controller; cells without a
                // detector are skipped.
                ac.m_ItemWorkShopControll = this;
            }
        }
    }

    /// <summary>
    /// Arrow to the previous page; ignored on page 0 or while a slide runs. It sets m_nNowPage and
    /// the marker itself and raises m_bIsPageBtn, so ListDrageEffect only moves the panel, to x =
    /// target * -600, and does not count the page again.
    /// </summary>
    void onLeftPageClick()
    {
        if (m_nNowPage <= 0 || m_bIsMoving)
            return;

        m_bIsPageBtn = true;

        int nTarget = m_nNowPage - 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nTarget * 22, 0f, -5f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nTarget * -600), 0f, 0f), nTarget - m_nNowPage));
        m_nNowPage = nTarget;

        checkPageBtn();
    }

    /// <summary>
    /// Mirror of onLeftPageClick. It is ignored on the last page (m_DisplayPage - 1) or during a
    /// slide; otherwise it slides to the next page.
    /// </summary>
    void onRightPageClick()
    {
        if (m_nNowPage >= m_DisplayPage - 1 || m_bIsMoving)
            return;

        m_bIsPageBtn = true;

        int nTarget = m_nNowPage + 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nTarget * 22, 0f, -5f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nTarget * -600), 0f, 0f), nTarget - m_nNowPage));
        m_nNowPage = nTarget;

        checkPageBtn();
    }

    /// <summary>
    /// Hides the left arrow on page 0 and the right arrow on the last page. With a single page,
    /// both are hidden.
    /// </summary>
    void checkPageBtn()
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
    /// Returns from the grid to the main screen. ListLeaveEffect, given an empty name, hides the
    /// list, restores the panel and calls Open.
    /// </summary>
    public void ListLeave()
    {
        m_NowScene = Scene.MAIN;
        StartCoroutine(ListLeaveEffect(string.Empty));
    }

    
    /// <summary>
    /// Picks an adventurer from the grid; a null record is ignored. The grid's exit slide runs over
    /// the following frames, while setMainData fills the detail at once.
    /// </summary>
    public void SelectClick(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data)
    {
        if (data == null)
        {
            return;
        }

        ListLeave();
        setMainData(data);
    }

    /// <summary>
    /// Shows an item as the selection; a proto with no item row returns before anything changes.
    /// The item sprite takes the head photo slot with the adventurer frames and star hidden, and
    /// its name goes in m_Rank. The ATK and WIS title rows are hidden, so of the stat lines
    /// showItemData writes, only the first two are visible. showItemData and setWorkShopData then
    /// fill in the stats and recipe.
    /// </summary>
    public void setMainItemData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA data)
    {
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(data.uProto);

        if (itemData == null)
            return;

        m_MainItem = data;
        NGUITools.SetActive(m_HeadPhoto.transform.gameObject, true);
        m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_HeadPhoto.spriteName = itemData.pSprite;

        //隱藏職業框
        NGUITools.SetActive(m_TypeFrame.transform.gameObject, false);

        //隱藏稀有度框
        NGUITools.SetActive(m_Frame.transform.gameObject, false);

        //關閉稀有度
        NGUITools.SetActive(m_RankStar.transform.gameObject, false);
        m_Rank.text = itemData.pName;

        m_Level.text = string.Empty;
        m_HP.text = string.Empty;
        m_ATK.text = string.Empty;
        m_WIS.text = string.Empty;

        m_LevelTitle.text = string.Empty;
        m_HPTitle.text = string.Empty;
        m_ATKTitle.gameObject.SetActive(false);
        m_WISTitle.gameObject.SetActive(false);


        // Only amulets and weapons show a reinforce level; other types hide it.
        if (itemData.type == _ITEMDATA_.Type.AMULET || itemData.type == _ITEMDATA_.Type.WEAPON)
        {
            m_ItemRank.gameObject.SetActive(true);
            m_ItemRankLabel.gameObject.SetActive(true);

            m_ItemRankLabel.text = data.cReinforce.ToString();
        }
        else
        {
            m_ItemRank.gameObject.SetActive(false);
            m_ItemRankLabel.gameObject.SetActive(false);
        }

        showItemData(data);
        setWorkShopData(data);
    }

    private void showItemData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA itemData)
    {
        int nCount = 0;
        if (itemData.nHP != 0)
        {
            showItemAttrData(itemData.nHP, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1028).pString);
        }
        if (itemData.nAtk != 0)
        {
            showItemAttrData(itemData.nAtk, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1027).pString);
        }
        if (itemData.nResume != 0)
        {
            showItemAttrData(itemData.nResume, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1029).pString);
        }
        if (itemData.nDef != 0)
        {
            showItemAttrData(itemData.nDef, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1621).pString);
        }
        if (itemData.nHit != 0)
        {
            showItemAttrData(itemData.nHit, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1622).pString);
        }
        if (itemData.nDodge != 0)
        {
            showItemAttrData(itemData.nDodge, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1623).pString);
        }
        if (itemData.nCritical != 0)
        {
            showItemAttrData(itemData.nCritical, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1624).pString);
        }
        if (itemData.nResistance != 0)
        {
            showItemAttrData(itemData.nResistance, nCount++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1625).pString);
        }
    }

    private void showItemAttrData(int nNum, int nCount, string pString)
    {
        switch (nCount)
        {
            case 0:
                {
                    m_LevelTitle.text = pString + " + " + nNum.ToString();
                    m_Level.text = string.Empty;
                    break;
                }

            case 1:
                {
                    m_HPTitle.text = pString + " + " + nNum.ToString();
                    m_HP.text = string.Empty;
                    break;
                }

            case 2:
                {
                    m_ATKTitle.text = pString + " + " + nNum.ToString();
                    m_ATK.text = string.Empty;
                    break;
                }
            case 3:
                {
                    m_WISTitle.text = pString + " + " + nNum.ToString();
                    m_WIS.text = string.Empty;
                    break;
                }
        }
    }

    /// <summary>
    /// Shows an adventurer as the selection. Both its adventurer row and its _PECULIARITYDATA_ row
    /// must exist; otherwise it returns before anything changes, m_MainAdventurer included. The
    /// stats come from GetAttr(level, rank), the frames and star from the type and rank, and the
    /// recipe from the adventurer's weapon through setWorkShopData.
    /// </summary>
    private void setMainData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data)
    { 
        _ADVENTURERDATA_ adv = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);

        if (adv == null)
            return;

        _PECULIARITYDATA_ pq = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);

        if (pq == null)
            return;

        m_MainAdventurer = data;

        _ATTRIBDATA_ att = adv.GetAttr(data.cLevel, data.cRank);
        NGUITools.SetActive(m_HeadPhoto.transform.gameObject, true);
        m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_HeadPhoto.spriteName = adv.pSprite;

        //開啟職業框
        NGUITools.SetActive(m_TypeFrame.transform.gameObject, true);
        // The type frame sprite is named by the type number, so cType 3 gives "OutsideFrame_3".
        m_TypeFrame.spriteName = "OutsideFrame_" + adv.cType.ToString();

        //開啟稀有度框
        NGUITools.SetActive(m_Frame.transform.gameObject, true);
        m_Frame.spriteName = adv.GetFrameSpriteName(data.cRank);

        //開啟稀有度
        NGUITools.SetActive(m_RankStar.transform.gameObject, true);
        m_RankStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
        
        m_RankStar.spriteName = adv.GetStarSpritName(data.cRank);

        m_Rank.text = data.cRank.ToString();

        m_Level.text = data.cLevel.ToString();
        m_HP.text = att.nMaxHP.ToString();
        m_ATK.text = att.nATK.ToString();
        m_WIS.text = att.nResume.ToString();

        m_LevelTitle.text = "LV";
        m_HPTitle.text = "HP";
        m_ATKTitle.text = "ATK";
        m_WISTitle.text = "WIS";

        // Reshows the ATK and WIS titles that setMainItemData hides, and hides the item reinforce
        // widgets.
        m_ATKTitle.gameObject.SetActive(true);
        m_WISTitle.gameObject.SetActive(true);

        m_ItemRank.gameObject.SetActive(false);
        m_ItemRankLabel.gameObject.SetActive(false);

        setWorkShopData(adv);
    }

    /// <summary>
    /// Resolves the adventurer's weapon row, then the recipe from that weapon's make group. If
    /// either is missing, it returns without touching m_WorkShopData or the widgets, so whatever
    /// they showed stays. On success it shows the weapon icon and description and rebuilds the
    /// material slots.
    /// </summary>
    private void setWorkShopData(TELRELIN.GameData._ADVENTURERDATA_ adventurerData)
    {
        _ITEMDATA_ weapon = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)adventurerData.uWeapon);

        if (weapon == null)
            return;

        _WORKSHOPDATA_ workShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData((uint)weapon.GetWeaponMakeGroup());

        if (workShopData == null)
            return;

        m_WorkShopData = workShopData;

        m_WeaponIcon.gameObject.SetActive(true);
        m_WeaponIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_WeaponIcon.spriteName = weapon.pSprite;

        m_WeaponDescription.gameObject.SetActive(true);
        m_WeaponDescription.text = weapon.pDescription;

        setMaterialData();
    }

    /// <summary>
    /// Resolves the recipe for reinforcing an item from its GetReinMaterial and shows the item
    /// icon. Below reinforce level 3, the description formats string 1619 with two percentages from
    /// the tables; from 3 on, it shows 1618, the same string the make buttons give when they
    /// refuse. m_MainItem is this same record, set by setMainItemData just before, so level 1 gives
    /// "20%" and "50%".
    /// </summary>
    private void setWorkShopData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA mainItemData)
    {
        int[] itemPercentAry = {50, 20, 50, 20, 50, 20, 70};
        int[] itemMakePercentAry = { 80, 50, 80, 50, 80, 50, 100 };

        TELRELIN.GameData._ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(mainItemData.uProto);

        if(itemData == null)
        {
            return;
        }

        TELRELIN.GameData._WORKSHOPDATA_ workShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData((uint)itemData.GetReinMaterial());

        if (workShopData == null)
        {
            Debug.Log(workShopData);
            return;
        }

        m_WorkShopData = workShopData;

        m_WeaponIcon.gameObject.SetActive(true);
        m_WeaponIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_WeaponIcon.spriteName = itemData.pSprite;

        m_WeaponDescription.gameObject.SetActive(true);

        if (mainItemData.cReinforce < 3)
        {
            string sDescription = string.Format(_GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1619).pString, (itemPercentAry[m_MainItem.cReinforce] + "%"), (itemMakePercentAry[m_MainItem.cReinforce] + "%"));
            m_WeaponDescription.text = sDescription;
        }
        else
        {
            string sDescription = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1618).pString;
            m_WeaponDescription.text = sDescription;
        }

        setMaterialData();
    }

    /// <summary>
    /// Rebuilds the five material slots from m_WorkShopData, which callers set just before, so it
    /// must not be null. Slots with a zero material id stay hidden, which keeps slot i aligned with
    /// nMaterial[i]. The crystal cost is shown last.
    /// </summary>
    void setMaterialData()
    {
        for (int i = 0; i < 5; i++)
        {
            m_MaterialForShow[i].SetActive(false);
            NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
        }

        m_MaterialData.Clear();

        TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA adventurerMaterial = null;
        System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA> itemDataList = new System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA>();

        for (int i = 0; i < m_WorkShopData.nMaterial.Length; i++)
        {
            adventurerMaterial = null;
            if (m_WorkShopData.nMaterial[i] == 0)
                continue;

            m_MaterialForShow[i].SetActive(true);
            NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, true);
            itemDataList.Clear();

            // An item counts as free material only when no adventurer holds it (lAdventurer 0).
            foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA itemdata in GData.PlayerParams.m_Items)
            {
                if (itemdata.uProto == m_WorkShopData.nMaterial[i] && itemdata.lAdventurer == 0)
                {
                    itemDataList.Add(itemdata);
                }
            }

            TELRELIN.GameData._ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData((uint)m_WorkShopData.nMaterial[i]);

            if (itemData == null)
                continue;

            // If the material is owned, the slot shows its sprite plain and records the first free
            // item's id. If not, the label shows string 464 tilted 25 degrees about z. In both
            // branches the rotation is reset to identity first, so redrawing a slot does not stack
            // tilts.
            if (itemDataList.Count >= 1)
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA[] itemDatas = itemDataList.ToArray();
                adventurerMaterial = itemDatas[0];
                m_ChangeLabel[i].text = string.Empty;
                m_ChangeLabel[i].transform.rotation = Quaternion.identity;
                m_ChangeLabel[i].transform.Rotate(new Vector3(0, 0, 0));
                m_ItemProto[i].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_ItemProto[i].spriteName = itemData.pSprite;

                m_MaterialData.Add(adventurerMaterial.lUniqueID);
            }
            else
            {
                //加工材料
                m_ChangeLabel[i].text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(464).pString;
                m_ChangeLabel[i].transform.rotation = Quaternion.identity;
                m_ChangeLabel[i].transform.Rotate(new Vector3(0, 0, 22), 25);
                m_ItemProto[i].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_ItemProto[i].spriteName = itemData.pSprite;
            }
        }

        m_NeedCrystal.text = m_WorkShopData.lCrystal.ToString();
    }

    void openChangeData()
    {

    }


    void closeChangeData()
    {

    }

    /// <summary>
    /// Called by the cells' drag detector. If the panel is more than half a page (300) from the
    /// current page, or the delta is a flick beyond m_fDragSensitivity, it starts a one-page slide
    /// in that direction, never past the first or last page. Otherwise, while the screen is open
    /// and the panel has moved, it recomputes the page from the panel's x and moves the marker.
    /// </summary>
    public void SelectAdventurerDrag(Vector2 Delta)
    {
        //要拖超過半格且超過靈敏度才回彈
        if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - (m_nNowPage * -600)) > 300 || Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                // On a flick, a negative delta goes forward and a positive one goes back. These
                // slides pass MovePage ±1 with m_bIsPageBtn clear, so ListDrageEffect animates the
                // marker and updates m_nNowPage when it ends.
                if (Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0f, 0f), 1));
                }

                if (Delta.x > m_fDragSensitivity && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0f, 0f), -1));
                }
            }
            else
            {
                // Distance rule: at page 1 (x -600), x <= -900 goes to page 2, and x >= -300 goes
                // back to page 0.
                if (m_ListPanel.gameObject.transform.localPosition.x <= (m_nNowPage * -600) - 300 && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0f, 0f), 1));
                }

                if (m_ListPanel.gameObject.transform.localPosition.x >= (m_nNowPage * -600) + 300 && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0f, 0f), -1));
                }
            }
        }
        else if (m_bIsOpen)
        {
            if (m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos)
            {
                // (x - 300) / -600, truncated, rounds to the nearest page with halfway going up: x
                // -700 gives 1, x -900 gives 2, and x 0 gives 0.
                m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300) / -600);
                m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22, 0f, -5f);
                m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;

                checkPageBtn();
            }
        }
    }

    /// <summary>
    /// Jumps straight to the clicked dot's page, however far; ignored while a slide runs. Like the
    /// arrows, it sets the marker and m_nNowPage itself. Clicking the current page slides the panel
    /// back onto it.
    /// </summary>
    public void PageBtnClick(int nPage)
    {
        if (m_bIsMoving)
            return;

        m_bIsPageBtn = true;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0f, -5f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0f, 0f), nPage - m_nNowPage));
        m_nNowPage = nPage;

        checkPageBtn();
    }

    /// <summary>
    /// If the panel is off a 600 boundary, snaps it to the nearer of the two pages around it, with
    /// a tie going to the lower page. At x -1000 the candidates are page 1 (400 away) and page 2
    /// (200 away), so it slides to page 2 with MovePage 2 - m_nNowPage.
    /// </summary>
    public void Release()
    {
        float fNowPos = m_ListPanel.gameObject.transform.localPosition.x;

        if (fNowPos % 600 != 0)
        {

            float fPos1 = Mathf.Abs((int)(fNowPos / -600) * -600 - fNowPos);
            float fPos2 = Mathf.Abs(((int)(fNowPos / -600) + 1) * -600 - fNowPos);

            if (fPos1 <= fPos2)
            {
                StartCoroutine(ListDrageEffect(new Vector3((int)(fNowPos / -600) * -600, 0f, 0f), (int)(fNowPos / -600) - m_nNowPage));
            }
            else
            {
                StartCoroutine(ListDrageEffect(new Vector3(((int)(fNowPos / -600) + 1) * -600, 0f, 0f), (int)(fNowPos / -600) + 1 - m_nNowPage));
            }
        }
    }


    /// <summary>
    /// Parameterless wrappers for slots 0 to 4; each passes its slot index to ShowNeedMessage.
    /// </summary>
    void ShowNeedMessage1()
    {
        ShowNeedMessage(0);
    }

    void ShowNeedMessage2()
    {
        ShowNeedMessage(1);
    }

    void ShowNeedMessage3()
    {
        ShowNeedMessage(2);
    }

    void ShowNeedMessage4()
    {
        ShowNeedMessage(3);
    }

    void ShowNeedMessage5()
    {
        ShowNeedMessage(4);
    }

    /// <summary>
    /// Opens the material popup for slot nIndex, which must be below the recipe's nMaterial length.
    /// It shows the material's icon and name with the frames, star and rank hidden. The icon comes
    /// from the item's own pAtlas rather than the head photo atlas the slots use. Nothing opens
    /// without a recipe or an item row.
    /// </summary>
    void ShowNeedMessage(int nIndex)
    {
        if (m_WorkShopData == null)
        {
            return;
        }

        TELRELIN.GameData._ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData((uint)m_WorkShopData.nMaterial[nIndex]);

        if (itemData == null)
            return;

        m_NeedHeadPhoto.atlas = GData.dataLoadManager.LoadObject(itemData.pAtlas).GetComponent<UIAtlas>();
        m_NeedHeadPhoto.spriteName = itemData.pSprite;

        m_NeedTypeFrame.gameObject.SetActive(false);
        m_NeedFrame.gameObject.SetActive(false);

        m_NeedRank.text = string.Empty;

        m_NeedRankStar.gameObject.SetActive(false);

        m_NeedName.text = itemData.pName;


        NGUITools.SetActive(m_NeedMessageWnd, true);
    }

    void closeNeedMessage()
    {
        NGUITools.SetActive(m_NeedMessageWnd, false);
    }
    #region "發送修改訊息"

    /// <summary>
    /// Free make (pay type 1). The checks run in this order: a recipe with materials; a free owned
    /// item for each non-zero material among the first five; a bag count below m_nItemLimit; no
    /// selected item at reinforce 3 or more. The first failed check shows its message (464, 1615 or
    /// 1618) under title 1011 and stops. If all pass, the request is sent straight away with no
    /// confirmation.
    /// </summary>
    private void onClickNormalMake()
    {
        bool bCheck = true;
        long[] uniqueIDAry = new long[5];
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA itemData = null;
        bool bCheck2 = false;

        if (m_WorkShopData == null)
        {
            return;
        }

        if (m_WorkShopData.nMaterial.Length == 0)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            // Only the first five recipe entries are checked; a shorter array skips the missing
            // indices.
            if (m_WorkShopData.nMaterial.Length <= i)
                continue;

            if (m_WorkShopData.nMaterial[i] == 0)
                continue;

            itemData = null;
            foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA _itemData in GData.PlayerParams.m_Items)
            {
                if (_itemData.uProto == m_WorkShopData.nMaterial[i] && _itemData.lAdventurer == 0)
                {
                    bCheck2 = false;
                    for (int j = 0; j < 5; j++)
                    {
                        if (_itemData.lUniqueID == uniqueIDAry[j])
                            bCheck2 = true;
                    }

                    if (bCheck2)
                        continue;

                    itemData = _itemData;
                }
            }

            if (itemData == null)
            {
                bCheck = false;
            }
        }

        if (bCheck == false)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(464).pString, IsCancel, IsCancel);
            return;
        }

        // The bag is full once the count reaches the limit: 100 items with a limit of 100 are
        // refused.
        if (GData.PlayerParams.m_Items.Count >= GData.PlayerParams.m_nItemLimit)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1615).pString, IsCancel, IsCancel);
            return;
        }

        if (m_MainItem != null && m_MainItem.cReinforce >= 3)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1618).pString, IsCancel, IsCancel);
            return;
        }

        sendWorkShopMakeWeapon();
    }

    /// <summary>
    /// Yes callback of the point shortage prompt; it leaves for the shop window "ShopWndBuyPoint".
    /// </summary>
    private bool GoBuyPoint()
    {
        m_MainScreenControll.CallLeave("ShopWndBuyPoint");
        return true;
    }

    /// <summary>
    /// Paid make (pay type 2). It first prices the make with GetMallCost(10) and compares paid plus
    /// free points; a shortfall opens a yes/no prompt whose Yes goes to the shop. Then the same
    /// checks as onClickNormalMake run. Instead of sending at once, it asks for confirmation with
    /// the cost formatted into string 1641, and Yes runs IsOK2.
    /// </summary>
    private void onClickPointMake()
    {
        bool bCheck = true;
        long[] uniqueIDAry = new long[5];
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA itemData = null;
        bool bCheck2 = false;

        if (m_WorkShopData == null)
        {
            return;
        }

        if (m_WorkShopData.nMaterial.Length == 0)
        {
            return;
        }

        int nePoint = _EXPDATA_.g_MallCost.GetMallCost(10);

        // Paid and free points are added together: 30 + 25 against a cost of 50 passes.
        if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < nePoint)
        {
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, GoBuyPoint, IsCancel);
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            if (m_WorkShopData.nMaterial.Length <= i)
                continue;

            if (m_WorkShopData.nMaterial[i] == 0)
                continue;

            itemData = null;
            foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA _itemData in GData.PlayerParams.m_Items)
            {
                if (_itemData.uProto == m_WorkShopData.nMaterial[i] && _itemData.lAdventurer == 0)
                {
                    bCheck2 = false;
                    for (int j = 0; j < 5; j++)
                    {
                        if (_itemData.lUniqueID == uniqueIDAry[j])
                            bCheck2 = true;
                    }

                    if (bCheck2)
                        continue;

                    itemData = _itemData;
                }
            }

            if (itemData == null)
            {
                bCheck = false;
            }
        }

        if (bCheck == false)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(464).pString, IsCancel, IsCancel);
            return;
        }

        if (GData.PlayerParams.m_Items.Count >= GData.PlayerParams.m_nItemLimit)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1615).pString, IsCancel, IsCancel);
            return;
        }

        if (m_MainItem != null && m_MainItem.cReinforce >= 3)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1618).pString, IsCancel, IsCancel);
            return;
        }

        string sMsg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1641).pString, nePoint);
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, sMsg, IsOK2, IsCancel);
    }

    /// <summary>
    /// Yes callback of the paid confirmation.
    /// </summary>
    private bool IsOK2()
    {
        sendWorkShopMakeWeapon2();

        return true;
    }

    /// <summary>
    /// Flips between mode 1 and mode 2, swapping the title and button label strings as Open does
    /// and hiding the rank star in mode 2. CleanData then drops the selection and recipe, so
    /// nothing picked in one mode can be sent in the other.
    /// </summary>
    private void ChangeTypeBtnClick()
    {
        if(m_cWorkShopType == 1)
        {
            m_cWorkShopType = 2;
            m_WorkShopTypeLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1613).pString;
            NGUITools.SetActive(m_RankStar.transform.gameObject, false);

            m_NormalReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1639).pString;
            m_PointReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1640).pString;
        }
        else
        {
            m_cWorkShopType = 1;
            m_WorkShopTypeLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1612).pString;
            NGUITools.SetActive(m_RankStar.transform.gameObject, true);

            m_NormalReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1610).pString;
            m_PointReinBtnLabel.text = _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1611).pString;
        }

        CleanData();
    }

    /// <summary>
    /// Locks the buttons until MakeWeaponSuccess and posts the request with pay type 1. Mode 1
    /// sends the adventurer's id with item id 0, and mode 2 sends the item's id with adventurer id
    /// 0, so the selection for the current mode must be set.
    /// </summary>
    private void sendWorkShopMakeWeapon()
    {
        m_BtnLock = true;

        if (m_cWorkShopType == 1)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon packet = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon();
            packet.lAdventurerID = m_MainAdventurer.lUniqueID;
            packet.lItemID = 0;
            packet.cType = m_cWorkShopType;
            packet.cPayType = 1;

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
        }
        else
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon packet = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon();
            packet.lAdventurerID = 0;
            packet.lItemID = m_MainItem.lUniqueID;
            packet.cType = m_cWorkShopType;
            packet.cPayType = 1;

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
        }

    }

    /// <summary>
    /// Same request as sendWorkShopMakeWeapon, with pay type 2.
    /// </summary>
    private void sendWorkShopMakeWeapon2()
    {
        m_BtnLock = true;

        if (m_cWorkShopType == 1)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon packet = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon();
            packet.lAdventurerID = m_MainAdventurer.lUniqueID;
            packet.lItemID = 0;
            packet.cType = m_cWorkShopType;
            packet.cPayType = 2;

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
        }
        else
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon packet = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MakeWeapon();
            packet.lAdventurerID = 0;
            packet.lItemID = m_MainItem.lUniqueID;
            packet.cType = m_cWorkShopType;
            packet.cPayType = 2;

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
        }
    }

    private bool IsOK()
    {
        sendWorkShopMakeWeapon();

        return true;
    }

    /// <summary>
    /// Dialog callback that only closes the dialog.
    /// </summary>
    private bool IsCancel()
    {
        return true;
    }

    private bool IsFailedCancel()
    {
        setMainItemData(m_MainItem);
        return true;
    }

    #endregion

    #region "接收訊息"
    /// <summary>
    /// Server answer to a make request. An empty array shows failure string 1620 and redraws the
    /// current selection, which also recounts the materials. Otherwise the first record is the
    /// result. In mode 1 its icon and name go in the first tip and the adventurer is redrawn; in
    /// mode 2 the added stats go in the second tip, and the returned item becomes the selection.
    /// </summary>
    public void MakeWeaponSuccess(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA[] itemDataAry, string pAdd)
    {
        if (itemDataAry.Length == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1620).pString, IsCancel, IsCancel);
            if (m_cWorkShopType == 1)
            {
                setMainData(m_MainAdventurer);
            }
            else
            {
                setMainItemData(m_MainItem);
            }
        }
        else
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA itemData = itemDataAry[0];

            if (itemData == null)
                return;

            TELRELIN.GameData._ITEMDATA_ finalItem = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(itemData.uProto);

            if (finalItem == null)
                return;

            if (m_cWorkShopType == 1)
            {
                m_ItemTip2.SetActive(false);
                m_ItemTip.SetActive(true);
                m_TipIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_TipIcon.spriteName = finalItem.pSprite;
                m_TipLabel.text = finalItem.pName;

                setMainData(m_MainAdventurer);
            }
            else
            {
                m_ItemTip.SetActive(false);
                m_ItemTip2.SetActive(true);
                m_TipIcon2.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_TipIcon2.spriteName = finalItem.pSprite;

                m_TipLabel2.text = string.Empty;

                // pAdd holds the added values separated by '-' in the stat order showItemData
                // uses, HP through resistance; parts past the eighth are ignored. "4-5" gives the
                // 1028 title with +4, then, on a new line, the 1027 title with +5.
                string[] strAdd = pAdd.Split('-');
                int nShowIndex = 0;

                for (int i = 0; i < strAdd.Length; i++ )
                {
                    switch(i)
                    {
                        case 0:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1028).pString);
                                break;
                            }
                        case 1:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1027).pString);
                                break;
                            }
                        case 2:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1029).pString);
                                break;
                            }
                        case 3:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1621).pString);
                                break;
                            }
                        case 4:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1622).pString);
                                break;
                            }
                        case 5:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1623).pString);
                                break;
                            }
                        case 6:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1624).pString);
                                break;
                            }
                        case 7:
                            {
                                showItemAttrData2(strAdd[i], nShowIndex++, _GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1625).pString);
                                break;
                            }
                    }
                }

                setMainItemData(itemData);
            }
        }

        // Releases the lock that sendWorkShopMakeWeapon set.
        m_BtnLock = false;
    }

    /// <summary>
    /// A "0" part adds nothing. Any line after index 0 starts with a newline, so each stat gets its
    /// own line.
    /// </summary>
    private void showItemAttrData2(string pStr, int nCount, string pString)
    {
        if (pStr == "0")
        {
            return;
        }

        string pTemp = pString + "+" + pStr;

        if (nCount == 0)
        {
            m_TipLabel2.text += pTemp;
        }
        else
        {
            m_TipLabel2.text += "\n" + pTemp;
        }
    }

    /// <summary>
    /// Closes whichever result tip is open.
    /// </summary>
    private void ItemTipClick()
    {
        m_ItemTip.SetActive(false);
        m_ItemTip2.SetActive(false);
    }

    /// <summary>
    /// The cells are updated in place only when the count is unchanged. The filter is the one that
    /// LoadAdventurer applies.
    /// </summary>
    public void AdventurerListUpdate(int nIndex)
    {
        System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> adventurerList = GData.PlayerParams.GetAdventurerList();
        System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> sortAdventurerList = new System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA>();

        for (int i = 0; i < adventurerList.Count; i++)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data = adventurerList[i];
            if (nIndex == 9)
            {
                if (data.cRank >= 7 && data.cLevel >= 65 && (data.uFlag & 0x00004000) == 0)
                {
                    _ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);

                    if (adventurerData != null && adventurerData.uWeapon != 0)
                    {
                        sortAdventurerList.Add(data);
                    }
                }
            }
        }

        if (m_AdventurerSetList.Count == sortAdventurerList.Count)
        {
            m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

            for (int i = 0; i < m_AdventurerSetList.Count; i++)
            {
                // Cell i gets record i: the SortedList indexer takes i as a key, and
                // LoadAdventurer gave the keys 0 to Count - 1.
                m_AdventurerSetList[i].SetData(sortAdventurerList[i]);
            }
        }
    }

    #endregion

    /// <summary>
    /// Slides the main title and menu in from the offsets Init applied, with position = start +
    /// offset * (1 - f), where f is elapsed / m_fMoveSpeed. With 0.2 s and 0.1 s gone, the menu is
    /// 350 right of its place. The loop stops just short of f = 1, so the final assignment puts
    /// both exactly in place.
    /// </summary>
    private IEnumerator OpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-400f, 0f, 0f);
        Vector3 MenuMoveDis = new Vector3(700f, 0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MainTitle.transform.position = (m_TitleStartPos + TitleMoveDis * (1f - fFactor));
            m_MainMenu.transform.position = (m_MenuStartPos + MenuMoveDis * (1f - fFactor));

            yield return new WaitForEndOfFrame();
        }

        m_MainTitle.transform.position = m_TitleStartPos;
        m_MainMenu.transform.position = m_MenuStartPos;
    }

    /// <summary>
    /// Reverse of OpenEffect: position = start + offset * f, ending off-screen. It then routes
    /// pNextWnd. "Back" hides the panels and opens the item main menu list, "AdventurerSelect"
    /// hides them and opens the grid, and any other name loads that window and destroys the
    /// adventurer window object.
    /// </summary>
    private IEnumerator LeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-400f, 0f, 0f);
        Vector3 MenuMoveDis = new Vector3(700f, 0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MainTitle.transform.position = (m_TitleStartPos + TitleMoveDis * fFactor);
            m_MainMenu.transform.position = (m_MenuStartPos + MenuMoveDis * fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis;
        m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis;

        switch (pNextWnd)
        {
            case "Back":            
                    NGUITools.SetActive(m_MainTitle, false);
                    NGUITools.SetActive(m_MainMenu, false);
                    m_AdventurerWndControll.OpenItemMainMenuList();
                break;
            case "AdventurerSelect":
                {
                    NGUITools.SetActive(m_MainTitle, false);
                    NGUITools.SetActive(m_MainMenu, false);
                    ListOpen(9);
                }
                break;
            default:
                    m_MainScreenControll.LoadNextWnd(pNextWnd);
                    Destroy(m_AdventurerWndControll.gameObject);
                break;
        }
    }

    /// <summary>
    /// Slides the list title in from 400 to the left and the list menu up from 850 below, then
    /// snaps both into place.
    /// </summary>
    private IEnumerator ListOpenEffect()
    {

        Vector3 TitleMoveDis = new Vector3(-400f, 0f, 0f);
        Vector3 MenuMoveDis = new Vector3(0f, -850f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_ListTitle.transform.position = (m_ListTitleStartPos + TitleMoveDis * (1f - fFactor));
            m_ListMenu.transform.position = (m_ListMenuStartPos + MenuMoveDis * (1f - fFactor));

            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = m_ListTitleStartPos;
        m_ListMenu.transform.position = m_ListMenuStartPos;
    }

    /// <summary>
    /// Slides the list out. An empty name hides it, restores the list panel's position and clip
    /// from Init (undoing any paging) and reopens the main screen. Any other name loads that window
    /// and destroys the adventurer window object.
    /// </summary>
    private IEnumerator ListLeaveEffect(string pNextWnd)
    {

        Vector3 TitleMoveDis = new Vector3(-400f, 0f, 0f);
        Vector3 MenuMoveDis = new Vector3(0f, -850f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_ListTitle.transform.position = (m_ListTitleStartPos + TitleMoveDis * fFactor);
            m_ListMenu.transform.position = (m_ListMenuStartPos + MenuMoveDis * fFactor);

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
    }

    /// <summary>
    /// Scrolls the list panel to GoToPosition over m_fMoveSpeed; a call made while another is
    /// running does nothing at all. The clip's x tracks the panel's -x, so the visible window stays
    /// put while the content moves: panel 0 to -600 takes the clip from 0 to 600. For drags and
    /// releases, the marker slides MovePage * 22 and m_nNowPage advances by MovePage at the end;
    /// the click paths already did both. It finishes by updating the arrows and clearing
    /// m_bIsMoving.
    /// </summary>
    IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        if (!m_bIsMoving)
        {
            m_bIsMoving = true;
            Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0f, 0f);
            Vector3 BtnMovDis = new Vector3(MovePage * 22, 0f, 0f);
            Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_ListPanel.gameObject.transform.localPosition = (StartPos + MovDis * fFactor);
                m_ListPanel.clipRange = new Vector4((-m_ListPanel.gameObject.transform.localPosition.x), m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
                if (!m_bIsPageBtn)
                {
                    m_PageBtnOnControll.gameObject.transform.localPosition = (BtnStartPos + BtnMovDis * fFactor);
                }

                yield return new WaitForEndOfFrame();
            }
            if (!m_bIsPageBtn)
            {
                m_PageBtnOnControll.gameObject.transform.localPosition = (BtnStartPos + BtnMovDis);
                m_nNowPage += MovePage;
            }

            m_bIsPageBtn = false;

            m_ListPanel.gameObject.transform.localPosition = (StartPos + MovDis);
            m_ListPanel.clipRange = new Vector4((-m_ListPanel.gameObject.transform.localPosition.x), m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);

            checkPageBtn();
            m_bIsMoving = false;
        }

    }    
}
