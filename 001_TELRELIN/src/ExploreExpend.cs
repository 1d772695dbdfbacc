/*
 * Drives an NGUI exploration window with three views: a paged 5-by-4 grid of adventurers, a detail
 * panel with two swipeable carousels for picking a destination and a duration, and a report view
 * that previews what an exploration returns. Open builds the grid and slides it in. Picking an
 * adventurer calls MsgOpen, which rebuilds both carousels, and MsgSelect turns the two current
 * carousel pages into an explore ID that IsOKGoExplore posts to the server. Open2 shows the report
 * instead: its random values come from a generator seeded by the adventurer record, and onGetBonus
 * checks capacity before requesting the result. The grid and both carousels share the IsMoving and
 * IsPageBtn flags, so only one slide runs at a time, and every exit goes through MainLeave, which
 * destroys the window.
 */
using UnityEngine;
using System.Collections;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class ExploreExpend : MonoBehaviour {
    public enum Scene {
        MAINMENU,
        SELECTMSG,
        ORDER,
        TIP,
        REPORT
    }

	public GameObject m_AdventurerSelect;	// 探索選擇畫面
	public GameObject m_Report;				// 探索報告畫面

    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public GameObject m_Page;
    public GameObject m_LeftPageBtn;
    public GameObject m_RightPageBtn;
    public GameObject m_GridObj;

    public GameObject m_AdventurerMessage;
    public UILabel m_OrderLabel;

    public VestigesWndControll m_VestigesWndControll;

	public UIPanel m_AdventurerDeletPanel;
    public PageBtnOnControll m_PageBtnOnControll;

	/// <summary>
	/// Resting positions captured in Init before the pieces are pushed off-screen; the open and
	/// leave coroutines slide between these and the same offsets (-700 in x, -850 in y).
	/// </summary>
	private Vector3 ListTitleStartPos;
	private Vector3 ListMenuStartPos;
    private Vector3 MessageStartPos;
    private Vector3 TargetStartPos;
    private Vector3 TimeStartPos;

	/// <summary>
	/// Used as the duration in seconds of every slide coroutine; each frame's fFactor is elapsed
	/// time divided by this value.
	/// </summary>
	public float m_fMoveSpeed = 0.3f;

	/// <summary>
	/// Last panel positions seen by Drag, ExploreTargetDrag and ExploreTimeDrag. A slow drag
	/// recomputes the page only when its panel has moved since this record, and Open refreshes all
	/// three.
	/// </summary>
	private Vector3 DragPanelRecordPos;
    private Vector3 TargetDragPanelRecordPos;
    private Vector3 TimeDragPanelRecordPos;
	/// <summary>
	/// Adventurer list panel position that MainLeave restores, so a later open begins at page 0.
	/// </summary>
	private Vector3 PanelStartPos;

    /// <summary>
    /// Absolute Delta.x above which a drag counts as a swipe that turns one page at once, rather
    /// than following the finger.
    /// </summary>
    public float m_fDragSensitivity = 10f;
    public float m_fPageBtnSensitivity = 2f;

    /// <summary>
    /// Grid page now shown; page k sits at panel local x -600 * k and its dot at x 22 * k.
    /// </summary>
    private int m_nNowPage;
    private bool IsOpen;
    /// <summary>
    /// IsPageBtn marks a move started by an arrow or dot, which has already placed the indicator
    /// and set the page index, so the slide coroutine must do neither. IsMoving blocks a new slide
    /// while one runs. Both flags are shared by the grid, destination and duration carousels.
    /// </summary>
    private bool IsPageBtn;
    private bool IsMoving;

    /// <summary>
    /// Number of grid pages built by LoadAdventurer, at 20 slots each.
    /// </summary>
    private int m_DisplayPage;

    public Order m_Order;
    public UILabel m_DownMessage;

    /// <summary>
    /// Reward count that setReportData hands to onGetBonus; it is -1 when the explore type produces
    /// no count. n_GetType 1 makes onGetBonus check adventurer capacity and 2 makes it check item
    /// capacity.
    /// </summary>
    private int m_GetCount = -1;
    private int n_GetType = 1;

    private System.Collections.Generic.List<PagePoint> m_PageBtnList = new System.Collections.Generic.List<PagePoint>();

    public UILabel m_ReportTitle;
    public UILabel m_GetCrystal;
    public UILabel m_CostTime;
    public UISprite m_AdventurerSprite;
    public UILabel m_TalkName;
    public UILabel m_TalkContent;
    public UIGrid m_CardGrid;
    public UISprite m_CachedDrop;
    public UILabel m_GetEggNum;
    public UILabel m_GetFeelingNum;
    public GameObject m_GetEggObject;
    public GameObject m_GetFeelingObject;
    public GameObject m_GetAdventurerMessage;
    public GameObject m_GetItemMessage;
    public UISprite m_ReportAwardBackground;

    public MainScreenControll m_MainScreenControll;
	public AdventurerForShow m_MsgAdventurerForShow;

    public GameObject m_BlackMark;

    public GameObject m_ExploreAward;

    // Adventurer Message
    public ExploreTarget m_ExploreTarget;
    public ExploreTime m_ExploreTime;

    private GameObject m_TargetMessage;
    private int m_nNowTargetPage;

    public UIPanel m_ExploreTargetPanel;
    public GameObject m_TargetGrid;
    public UILabel m_MsgLevel;
    public UILabel m_MsgAdventurerName;
    public UILabel m_MsgExploreTimes;

    /// <summary>
    /// Number of destination cards; each card is one 400-wide page with one dot.
    /// </summary>
    private int m_nTargetCount;

    public GameObject m_TargetPage;
    public PageBtnOnControll m_TargetPageBtnOnControll;
    public GameObject m_TargetLeftPageBtn;
    public GameObject m_TargetRightPageBtn;
    private System.Collections.Generic.List<PagePoint> m_TargetPageBtnList = new System.Collections.Generic.List<PagePoint>();

    private int m_nNowTimePage;
    public UIPanel m_ExploreTimePanel;
    public GameObject m_TimeGrid;
    /// <summary>
    /// Number of duration cards, at most six; each is one 400-wide page.
    /// </summary>
    private int m_nTimeCount;
    public GameObject m_TimePage;
    public PageBtnOnControll m_TimePageBtnOnControll;
    public GameObject m_TimeLeftPageBtn;
    public GameObject m_TimeRightPageBtn;
    private System.Collections.Generic.List<PagePoint> m_TimePageBtnList = new System.Collections.Generic.List<PagePoint>();

    /// <summary>
    /// Grid cells holding an adventurer, keyed by slot index realIndex, which runs from 0 to the
    /// filtered adventurer count minus 1 with no gaps.
    /// </summary>
    private System.Collections.Generic.SortedList<int, AdventurerSet> m_AdventurerSetList = new System.Collections.Generic.SortedList<int, AdventurerSet>();

    public GameObject m_Pic;
    public GameObject m_Model;
    public UISprite m_PhotoPageModel;
    public UISpriteAnimation m_PhotoPageModelAnimation;

    private bool IsMsgOpen;
    public Scene m_NowScene = Scene.MAINMENU;
    /// <summary>
    /// Adventurer that the pending request applies to: MsgSelect sets it for the go-explore request
    /// and Open2 for the result request.
    /// </summary>
    private M2C_DB_ADVENTURER_DATA m_AdventurerData;

	/// <summary>
	/// Init runs here so positions are recorded and the pieces are parked off-screen as soon as the
	/// component loads, ahead of Open.
	/// </summary>
	void Awake () {
		Init();
	}
	void Start () {
		
	}
	void Update () {
        
    }

	private void Init() {
		// Positions must be read before the offsets below are applied, because MainOpen and
		// MessageOpen animate back to exactly these values.
		ListTitleStartPos = m_ListTitle.transform.position;
		ListMenuStartPos = m_ListMenu.transform.position;
		PanelStartPos = m_AdventurerDeletPanel.transform.localPosition;
        MessageStartPos = m_AdventurerMessage.transform.position;
        TargetStartPos = m_ExploreTargetPanel.transform.localPosition;
        TimeStartPos = m_ExploreTimePanel.transform.localPosition;
		
		// These offsets equal the ones MainOpen and MessageOpen start from, so the first opening
		// slides in from where the pieces were parked.
		m_ListTitle.transform.position = m_ListTitle.transform.position + new Vector3(- 700, 0, 0);
		m_ListMenu.transform.position = m_ListMenu.transform.position + new Vector3(0, - 850, 0);
        m_AdventurerMessage.transform.position = m_AdventurerMessage.transform.position + new Vector3(-700, 0, 0);

		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);
        NGUITools.SetActive(m_AdventurerMessage, false);

        m_Order.gameObject.SetActive(false);
	}

	#region === Main ===
	public void Open() {
	    m_NowScene = Scene.MAINMENU;
		NGUITools.SetActive(m_ListTitle, true);
		NGUITools.SetActive(m_ListMenu, true);

        // LoadAdventurer must run before checkPageBtn so that m_DisplayPage is known when the
        // arrows are updated.
        m_nNowPage = 0;

		LoadAdventurer();

        // Gives the sort menu a back-reference to this window and shows the current sort order
        // text.
        m_Order.m_ExploreExpend = this;
        m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

	    IsOpen = true;

		// These records are the baseline the three drag handlers compare against to detect
		// movement.
		DragPanelRecordPos = m_AdventurerDeletPanel.gameObject.transform.localPosition;
        TargetDragPanelRecordPos = m_ExploreTargetPanel.gameObject.transform.localPosition;
        TimeDragPanelRecordPos = m_ExploreTimePanel.gameObject.transform.localPosition;

        checkPageBtn();

		StartCoroutine(MainOpen());

        m_AdventurerSelect.gameObject.SetActive(true);
        m_Report.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clearing IsOpen stops the slow-drag branches from re-deriving page indices while the window
	/// slides out.
	/// </summary>
	private void Back() {
        IsOpen = false;
        StartCoroutine(MainLeave("Back"));
    }

    private void OrderClick() {
        // 設定排序Menu物件顯示
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch();
    }

	/// <summary>
	/// Rebuilds the grid from scratch. It removes old cells and dots and counts adventurers with
	/// uFlag 0 or 1. It then creates the movable indicator plus one PagePoint dot per page, and
	/// fills every slot of every page with an adventurer, a NullAdventurer cell or a NotExpand
	/// cell.
	/// </summary>
	private void LoadAdventurer() {
        m_PageBtnList.Clear();
        m_AdventurerSetList.Clear();
        for(int i = 0; i < m_GridObj.transform.childCount; ++i)
            Destroy(m_GridObj.transform.GetChild(i).gameObject);
        // DetachChildren empties the child list at once, while Destroy takes effect only later in
        // the frame; without it, childCount would still include the old cells.
        m_GridObj.transform.DetachChildren();
        for(int i = 0; i < m_Page.transform.childCount; ++i)
            Destroy(m_Page.transform.GetChild(i).gameObject);
        m_Page.transform.DetachChildren();
		// Moves the dot strip to world x 0 before dots are added, so the centring shift below does
		// not pile up over repeated opens.
		m_Page.transform.position = m_Page.transform.position + new Vector3(-m_Page.transform.position.x, 0, 0);

        m_DisplayPage = 0;
        int nAdventurerCount = 0;
        foreach(System.Collections.Generic.KeyValuePair<long, M2C_DB_ADVENTURER_DATA> kvp in GData.PlayerParams.m_AdventurerList)
        {
            if(kvp.Value.uFlag == 0 || kvp.Value.uFlag == 1)
                nAdventurerCount++;
        }

        // Page count rounds up and is never zero: 0 adventurers gives 1 page, 20 gives 1, and 21
        // gives 2. The count here includes uFlag 0 and uFlag 1, matching the entries the grid
        // below lists.
        if (nAdventurerCount % 20 != 0 || nAdventurerCount == 0)
            m_DisplayPage = nAdventurerCount / 20 + 1;
        else
            m_DisplayPage = nAdventurerCount / 20;

        GameObject Ball = null;
        Ball = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        Ball.transform.parent = m_Page.transform;
        m_PageBtnOnControll = Ball.GetComponentInChildren<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
        // Local x of the last dot, handed to the indicator.
        m_PageBtnOnControll.m_fLastPointPos = 22 * (m_DisplayPage - 1);
        m_PageBtnOnControll.m_ExploreExpend = this;

        Object PagePrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint tmpPage = null;
        for (int i = 0; i < m_DisplayPage; i++) {
            Ball = Instantiate(PagePrefab) as GameObject;
            Ball.transform.parent = m_Page.transform;
            // Dots are spaced 22 apart in local x, in page order.
            Ball.transform.localPosition = new Vector3(22*i, 0, -1);

            tmpPage = Ball.GetComponent<PagePoint>();
            tmpPage.m_nPage = i;
            tmpPage.m_ExploreExpend = this;

            m_PageBtnList.Add(tmpPage);
        }

        // Shifts the strip left by 11 per extra dot, half its span; three dots at 0, 22 and 44
        // shift by -22.
        m_Page.transform.position = m_Page.transform.position + new Vector3(-11 * (m_PageBtnList.Count - 1), 0, 0);

        System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA> allAdventurer = GData.PlayerParams.GetAdventurerList();
        // 做出一個不包含已解除的冒險者清單
        System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA> adventurer = new System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA>();
        // Same uFlag 0/1 filter as the page count, so slot indices line up with the list positions
        // AdventurerListUpdate uses.
        for (int i = 0; i < allAdventurer.Count; i++)
        {
            M2C_DB_ADVENTURER_DATA Data = allAdventurer[i];
            if (Data.uFlag == 0 || Data.uFlag == 1)
                adventurer.Add(Data);
        }

        Object AdventurerPrefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        Object NoAdventurerPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NullAdventurer");
        Object NotExpandPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");

        // Every page is filled completely, so a partial last page gets NullAdventurer or NotExpand
        // cells after the adventurers.
        for (int i = 0; i < m_DisplayPage * 20; i++)
        {
            GameObject Adventurer = null;
            int nPage = i/20;
            int nInPage = i%20;
            // Cells are created column by column: realIndex = page * 20 + nInPage % 4 * 5 +
            // nInPage / 4, so nInPage 1 becomes slot 5 and nInPage 4 becomes slot 1. Each page
            // still covers slots page*20 to page*20+19 exactly once.
            int realIndex = nPage*20+(nInPage%4*5+nInPage/4);

            // With no uFlag 0 or uFlag 1 adventurers, every slot on the single page is a NotExpand
            // cell.
            if (nAdventurerCount == 0)
            {
                Adventurer = Instantiate(NotExpandPrefab) as GameObject;
                Adventurer.transform.parent = m_GridObj.transform;
            }
            else if (realIndex < adventurer.Count)
            {
                // Registering under realIndex lets AdventurerListUpdate rebind cell i to list
                // entry i.
                Adventurer = Instantiate(AdventurerPrefab) as GameObject;
                Adventurer.transform.parent = m_GridObj.transform;

                AdventurerSet AdventurerSetScript = Adventurer.GetComponent<AdventurerSet>();
                AdventurerSetScript.SetData(adventurer[realIndex]);
                AdventurerSetScript.m_ExploreExpend = this;
                m_AdventurerSetList.Add(realIndex, AdventurerSetScript);
            }
            else if (realIndex < GData.PlayerParams.m_nAdventurerLimit)
            {
                // Slots past the adventurers but below m_nAdventurerLimit get a NullAdventurer
                // cell. With a limit of 15 and 3 adventurers on one page, slots 0-2 are
                // adventurers, 3-14 NullAdventurer and 15-19 NotExpand.
                Adventurer = Instantiate(NoAdventurerPrefab) as GameObject;
                Adventurer.transform.parent = m_GridObj.transform;
            }
            else
            {
                Adventurer = Instantiate(NotExpandPrefab) as GameObject;
                Adventurer.transform.parent = m_GridObj.transform;
            }

            // Layout is 5 columns of 120 and 4 rows of -115 on each 600-wide page. Since 20 is a
            // multiple of 5, realIndex % 5 is the column and realIndex / 5 % 4 the row; slot 27
            // lands at x 600 + 240, y -115.
            Adventurer.transform.localPosition = new Vector3(nPage * 600 + (realIndex % 5 * 120), (realIndex / 5 % 4) * -115, Adventurer.transform.localPosition.z);
            // Prefixing the slot number gives each cell a distinct name.
            Adventurer.name = realIndex.ToString() + Adventurer.name;

            // Only OnRelease button messages are pointed at this window, so a released tap on a
            // cell calls a handler here.
            UIButtonMessage[] AdventurerMessage = Adventurer.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < AdventurerMessage.Length; j++)
            {
                if (AdventurerMessage[j].trigger == UIButtonMessage.Trigger.OnRelease)
                    AdventurerMessage[j].target = this.gameObject;
            }

            // Cells that carry a drag detector report drags back to this window, which drives the
            // paging.
            ListDragDetection DragControll = Adventurer.GetComponentInChildren<ListDragDetection>();
            if (DragControll != null)
                DragControll.m_ExploreExpend = this;
        }
    }

	private void onLeftPageClick() {
		// Places the indicator at once and sets IsPageBtn, so ListDrageEffect only slides the
		// panel. m_nNowPage is set after the coroutine starts, which works because the coroutine
		// reads it only after its first yield.
		if(m_nNowPage > 0 && !IsMoving) {
			IsPageBtn = true;
			int Index = m_nNowPage - 1;
			m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(Index * 22, 0, -5);
			StartCoroutine(ListDrageEffect(new Vector3((int)(Index * -600), 0, 0), (Index - m_nNowPage)));
			m_nNowPage = Index;

			checkPageBtn();
		}
	}

	private void onRightPageClick() {
		// Mirror of the left arrow, bounded by the last page index m_DisplayPage - 1.
		if(m_nNowPage < m_DisplayPage - 1 && !IsMoving) {
			IsPageBtn = true;
			int Index = m_nNowPage  + 1;
			m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(Index * 22, 0, -5);
			StartCoroutine(ListDrageEffect(new Vector3((int)(Index * -600), 0, 0), (Index - m_nNowPage)));
			m_nNowPage = Index;

			checkPageBtn();
		}
	}

	private void checkPageBtn() {
		// Hides the left arrow on the first page and the right arrow on the last; with a single
		// page both are hidden.
		if(m_nNowPage <= 0) {
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, false);
		}
		else {
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, true);
		}
		if(m_nNowPage >= m_DisplayPage - 1) {
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
		}
		else {
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
		}
	}
	#endregion

	// PageBtn
	#region === PageBtn ===
	public void PageBtnDrag() {
		// Snaps a dragged indicator to the nearest dot once it is more than half a spacing (11)
		// from the current one. At x 30 on page 0, dot 1 (22) is 8 away and dot 2 (44) is 14 away,
		// so page 1 is chosen.
		float ListPos = m_PageBtnOnControll.gameObject.transform.localPosition.x;
        if (Mathf.Abs(ListPos - m_nNowPage * 22) > 11 && (ListPos % 22) != 0) { // 翻頁情況
            float LeftDis = Mathf.Abs((int)(ListPos / 22) * 22 - ListPos);
            float RightDis = Mathf.Abs(((int)(ListPos / 22) + 1) * 22 - ListPos);
			if (LeftDis <= RightDis)
				PageBtnClick((int)(ListPos / 22));
            else
				PageBtnClick((int)(ListPos / 22) + 1);
		}
	}

    /// <summary>
    /// Entry point for dot taps and indicator snaps; it is ignored while any slide runs. Because
    /// IsPageBtn is set, the coroutine ignores MovePage, and the index is assigned here directly.
    /// </summary>
    public void PageBtnClick(int nPage) {
        if(IsMoving)
            return;
        IsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), (nPage - m_nNowPage)));
        m_nNowPage = nPage;
        checkPageBtn();
    }
	#endregion

	// ListDrag
	#region === ListDrag ===
	public void Drag(Vector2 Delta) {
		// First case: the panel is still within 300 of the current page and the drag is slow. The
		// page is re-derived from panel x as (int)((x - 300) / -600), so -850 gives 1 and -250
		// gives 0, and the indicator follows.
		if(Mathf.Abs(this.m_AdventurerDeletPanel.gameObject.transform.localPosition.x - m_nNowPage * -600) <= 300 && !(Mathf.Abs(Delta.x) > m_fDragSensitivity)) {
			if(IsOpen && this.m_AdventurerDeletPanel.gameObject.transform.localPosition != DragPanelRecordPos) {
				m_nNowPage = (int)((this.m_AdventurerDeletPanel.gameObject.transform.localPosition.x - 300) / -600);
				m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22, 0, -5);
				DragPanelRecordPos = m_AdventurerDeletPanel.gameObject.transform.localPosition;
				
				checkPageBtn();
			}
		}
		else {
			// A fast drag turns exactly one page. Negative Delta.x goes to the next page and
			// positive to the previous; the first and last pages ignore an outward swipe. Repeat
			// calls during a slide are dropped by the IsMoving check in ListDrageEffect.
			if(Mathf.Abs(Delta.x) > m_fDragSensitivity) {
				if(Delta.x < -m_fDragSensitivity) {
                    if(m_nNowPage != m_PageBtnList.Count - 1)
						StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
				}
				if(Delta.x > m_fDragSensitivity) {
                    if(m_nNowPage != 0)
						StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
				}
			}
			else {
				// A slow drag past half a page (300) flips the page, bounded by the page-dot count.
				if(this.m_AdventurerDeletPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600 - 300) {
					if(m_nNowPage != m_PageBtnList.Count - 1)
						StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
				}
				if(this.m_AdventurerDeletPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600 + 300) {
					if(m_nNowPage != 0)
						StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
				}
			}
		}
	}

	/// <summary>
	/// On release, a panel caught between pages snaps to the nearer one. (int)(x / -600) truncates
	/// toward zero, so x -700 compares -600 (100 away) with -1200 (500 away) and settles on page 1,
	/// while -1000 goes on to page 2. MovePage is the target page minus m_nNowPage, so the
	/// coroutine steps the indicator and index by that amount.
	/// </summary>
	public void Release() {
		float ListPos = m_AdventurerDeletPanel.gameObject.transform.localPosition.x;
		if((ListPos % -600) != 0) { // 回復原頁面
            float LeftDis = Mathf.Abs((int)(ListPos / -600) * -600 - ListPos);
            float RightDis = Mathf.Abs(((int)(ListPos / -600) + 1) * -600 - ListPos);
			if (LeftDis <= RightDis)
				StartCoroutine(ListDrageEffect(new Vector3((int)(ListPos / -600) * -600, 0, 0), ((int)(ListPos / -600) - m_nNowPage)));
			else
				StartCoroutine(ListDrageEffect(new Vector3(((int)(ListPos / -600) + 1) * -600, 0, 0), ((int)(ListPos / -600) + 1 - m_nNowPage)));
		}
	}
	#endregion

    /// <summary>
    /// Refreshes cell contents in place, for example after a re-sort. It acts only when the
    /// filtered list has as many entries as there are adventurer cells; otherwise nothing changes.
    /// </summary>
    public void AdventurerListUpdate() {
        System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA> allAdventurer = GData.PlayerParams.GetAdventurerList();
        // 做出一個不包含已解除的冒險者清單
        System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA> adventurer = new System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA>();
        for (int i = 0; i < allAdventurer.Count; i++)
        {
            M2C_DB_ADVENTURER_DATA Data = allAdventurer[i];
            if (Data.uFlag == 0 || Data.uFlag == 1)
                adventurer.Add(Data);
        }

        if(adventurer.Count == m_AdventurerSetList.Count) {
            m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
            for(int i = 0; i < m_AdventurerSetList.Count; ++i)
            {
                // The SortedList indexer takes a key, and the keys are slot indices 0..n-1, so
                // cell i gets entry i.
                m_AdventurerSetList[i].SetData(adventurer[i]);
            }
        }
    }

    /// <summary>
    /// Null data is ignored; otherwise the detail panel and m_BlackMark are shown before MsgOpen
    /// fills them.
    /// </summary>
    public void SelectClick(M2C_DB_ADVENTURER_DATA data) {
        if(data == null)
            return;
        m_AdventurerMessage.gameObject.SetActive(true);
        m_BlackMark.gameObject.SetActive(true);

        MsgOpen(data);
    }

    /// <summary>
    /// Both carousels restart at page 0 before they are rebuilt. The arrow checks run after the
    /// rebuild because they read m_nTargetCount and m_nTimeCount, which the rebuild sets.
    /// </summary>
    public void MsgOpen(M2C_DB_ADVENTURER_DATA data) {
        IsMsgOpen = true;
        m_NowScene = Scene.SELECTMSG;

        m_nNowTargetPage = 0;
        m_nNowTimePage = 0;

        setMsgData(data);
        ExploreTargetClick(data);
        ExploreTimeClick();

        checkTargetPageBtn();
        checkTimePageBtn();

        StartCoroutine(MessageOpen());
    }

    /// <summary>
    /// MessageLeave hides the panel and resets the carousels once the slide finishes.
    /// </summary>
    public void MsgClose() {
        IsMsgOpen = false;
        m_NowScene = Scene.MAINMENU;
        StartCoroutine(MessageLeave());
    }

	/// <summary>
	/// Reads the adventurer from the portrait and closes the panel before asking for confirmation.
	/// MsgClose leaves the carousel page indices alone, so the explore ID still reflects the
	/// player's choice.
	/// </summary>
	private void MsgSelect() {
        M2C_DB_ADVENTURER_DATA tmpdbData = m_MsgAdventurerForShow.GetAdventurerData();
        MsgClose();

        _ADVENTURERDATA_ adventuerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(tmpdbData.uAdventurerID);
        if(adventuerData == null)
            return;

        if(tmpdbData == null)
            return;

        uint uExploreID = GetExploreID();
        if(uExploreID == 0) // 未選擇地點和時間
            return;

        _EXPLOREDATA_ exploreData = _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(uExploreID);
        if(exploreData == null)
            return;

        m_AdventurerData = tmpdbData;

        // Whole hours for the prompt; integer division drops the minutes, so 150 minutes shows as
        // 2.
        int HourExplore = (int)(exploreData.uMinute / 60);

        string contentString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1318).pString, adventuerData.pName, exploreData.pName, HourExplore);
        // Confirming runs IsOKGoExplore; cancelling runs IsCancel, which only returns true.
        CommonAskWnd.CreateCommonYesNoWnd(" ", contentString, IsOKGoExplore, IsCancel);
	}

    private uint GetExploreID() {
        // Each destination page owns six consecutive explore IDs, and the duration page picks one
        // of them counting from 1. Destination page 1 with duration page 2 gives 1 * 6 + 3 = 9.
        uint uExploreID = (uint)(m_nNowTargetPage * 6 + (m_nNowTimePage + 1));// 目前的選擇，對到探索資料編號
        return uExploreID;
    }

	/// <summary>
	/// Posts the go-explore request for the adventurer stored by MsgSelect. The ID is recomputed
	/// from the current page indices, so they must stay put while the dialog is open; afterwards
	/// both are reset to 0.
	/// </summary>
	private bool IsOKGoExplore() {
        uint uExploreID = GetExploreID();
        if(uExploreID == 0) // 未選擇地點和時間
            return false;

        NetworkTask.PostPacket(new C2M_AdventurerGoExplore()
        {
            lAdventurerID = m_AdventurerData.lUniqueID,
            uExploreID = uExploreID
        });

        m_nNowTargetPage = 0;
        m_nNowTimePage = 0;

		return true;
	}

	/// <summary>
	/// Returns true; it also serves as both buttons of the capacity notices in onGetBonus.
	/// </summary>
	private bool IsCancel() {
		return true;
	}

	#region === mainOepn,mainLeave ===   
	/// <summary>
	/// Linear slide from the parked offsets to the resting positions over m_fMoveSpeed seconds.
	/// fFactor rises from 0 to just under 1 and the offset is scaled by 1 - fFactor. The
	/// assignments after the loop snap to the exact resting positions, since the loop exits before
	/// fFactor reaches 1.
	/// </summary>
	IEnumerator MainOpen() {
		Vector3 TitleMovDis = new Vector3(-700, 0, 0);
		Vector3 MenuMovDis = new Vector3(0 , -850, 0);

		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * (1 - fFactor);
			m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * (1 - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = ListTitleStartPos;
		m_ListMenu.transform.position = ListMenuStartPos;
	}
	
	/// <summary>
	/// Reverse slide out, then teardown. pNextWnd picks the exit: "Back" only destroys this object,
	/// "Return" first calls m_VestigesWndControll.goExplore(), and any other name asks the main
	/// screen to load that window and destroys this object's parent instead.
	/// </summary>
	IEnumerator MainLeave(string pNextWnd) {
		Vector3 TitleMovDis = new Vector3(-700, 0, 0);
		Vector3 MenuMovDis = new Vector3(0 , -850, 0);
		
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * (fFactor);
			m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * (fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis;
		m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis;

		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);
		// Nothing after this point yields, so the reset and destroy below run in this same step
		// even though the object is now inactive.
		NGUITools.SetActive(this.gameObject, false);
        // Panel and clip offset go back to page 0 so a later open shows the first page.
        m_AdventurerDeletPanel.gameObject.transform.localPosition = PanelStartPos;
		m_AdventurerDeletPanel.clipRange = new Vector4(0, 0, m_AdventurerDeletPanel.clipRange.z, m_AdventurerDeletPanel.clipRange.w);

		// 開啟指定的視窗
		if(pNextWnd == "Back") {
			Destroy(this.gameObject);
		}
        else if(pNextWnd == "Return") {
            m_VestigesWndControll.goExplore();
            Destroy(this.gameObject);
        }
		else {
			m_MainScreenControll.LoadNextWnd(pNextWnd);
			Destroy(this.transform.parent.gameObject);
		}
	}
	#endregion

	#region === adventureExpend ===
	// ListDrageEffect
	IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage) {
		// Slides the adventurer panel to GoToPosition over m_fMoveSpeed seconds; a call made while
		// another slide runs does nothing. The clip range x is kept at minus the panel x, so the
		// visible window stays fixed on screen while the content moves beneath it.
		if(!IsMoving) {
			IsMoving = true;
			Vector3 MovDis = new Vector3(GoToPosition.x - this.m_AdventurerDeletPanel.gameObject.transform.localPosition.x, 0, 0);
			// The indicator moves 22 per page; a swipe from page 0 to 1 gives MovDis -600 and
			// BtnMovDis 22.
			Vector3 BtnMovDis = new Vector3(MovePage * 22, 0, 0);
			
			Vector3 StartPos = this.m_AdventurerDeletPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			float fStartTime = Time.time;
			while (Time.time - fStartTime < m_fMoveSpeed)
			{
				float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
				m_AdventurerDeletPanel.gameObject.transform.localPosition = StartPos + (MovDis * fFactor);
				m_AdventurerDeletPanel.clipRange = new Vector4(-m_AdventurerDeletPanel.gameObject.transform.localPosition.x, m_AdventurerDeletPanel.clipRange.y, m_AdventurerDeletPanel.clipRange.z, m_AdventurerDeletPanel.clipRange.w);
				if (!IsPageBtn)
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + (BtnMovDis * fFactor);
				
				yield return new WaitForEndOfFrame();
			}
			// For drag-driven moves the coroutine owns the indicator and page index and applies
			// MovePage at the end. For button moves the caller has already done both, so only the
			// flag is cleared.
			if(!IsPageBtn) {
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowPage += MovePage;
			}
			IsPageBtn = false;
			m_AdventurerDeletPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_AdventurerDeletPanel.clipRange = new Vector4(-m_AdventurerDeletPanel.gameObject.transform.localPosition.x, m_AdventurerDeletPanel.clipRange.y, m_AdventurerDeletPanel.clipRange.z, m_AdventurerDeletPanel.clipRange.w);
			checkPageBtn();
			
			
			IsMoving = false;
		}
	}
	#endregion

    #region === Message ===
	/// <summary>
	/// Slides the detail panel in from 700 units to the left, the same way MainOpen moves the list.
	/// </summary>
	IEnumerator MessageOpen() {
		Vector3 MovDis = new Vector3(-700, 0, 0);
		
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_AdventurerMessage.transform.position = MessageStartPos + MovDis * (1 - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessage.transform.position = MessageStartPos;
	}
	
	IEnumerator MessageLeave() {
		Vector3 MovDis = new Vector3(-700, 0, 0);
		
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_AdventurerMessage.transform.position = MessageStartPos + MovDis * (fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		// After sliding out, hides the panel and m_BlackMark and puts both carousels back at page
		// 0 with zero clip offset, so the next MsgOpen starts from a known state.
		m_AdventurerMessage.transform.position = MessageStartPos + MovDis;
        m_AdventurerMessage.gameObject.SetActive(false);
        m_BlackMark.gameObject.SetActive(false);

        m_ExploreTargetPanel.gameObject.transform.localPosition = TargetStartPos;
		m_ExploreTargetPanel.clipRange = new Vector4(0, 0, m_ExploreTargetPanel.clipRange.z, m_ExploreTargetPanel.clipRange.w);

        m_ExploreTimePanel.gameObject.transform.localPosition = TimeStartPos;
        m_ExploreTimePanel.clipRange = new Vector4(0, 0, m_ExploreTimePanel.clipRange.z, m_ExploreTimePanel.clipRange.w);
	}

    #region === ExploreTarget ===
    /// <summary>
    /// Rebuilds the destination carousel. It clears old cards and dots, creates one card 400 apart
    /// for each explore table entry whose uMinute is 120, then adds one dot per card.
    /// </summary>
    private void ExploreTargetClick(M2C_DB_ADVENTURER_DATA data) {
        m_ExploreTargetPanel.gameObject.SetActive(true);

        int exploreMaxcount = _GAMEDATA_<uint, _EXPLOREDATA_>.GetMaxCount();
        int i = 0;
        int ExploreLevel = 0;
        // 清空
        m_TargetPageBtnList.Clear();
        for(int n = 0; n < m_TargetGrid.transform.childCount; ++n)
            Destroy(m_TargetGrid.transform.GetChild(n).gameObject);
        m_TargetGrid.transform.DetachChildren();
        for(int n = 0; n < m_TargetPage.transform.childCount; ++n)
            Destroy(m_TargetPage.transform.GetChild(n).gameObject);
        m_TargetPage.transform.DetachChildren();
        // Sets the dot strip to world x -700 before adding dots, so the centring shift at the end
        // starts from the same place on every rebuild.
        m_TargetPage.transform.position = m_TargetPage.transform.position + new Vector3(-m_TargetPage.transform.position.x - 700, 0, 0);

        m_nTargetCount = 0;

        // i walks the explore table by index and stops at its count or at the first null entry; j
        // counts the cards placed and sets their x.
        for(int j = 0; i < exploreMaxcount; ++i)
        {
            _EXPLOREDATA_ exploreData = _GAMEDATA_<uint, _EXPLOREDATA_>.GetByIndex(i);

            if(exploreData == null)
                break;

            if(exploreData.uMinute == 120)
            { // 2 hr
                m_TargetMessage = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/ExploreTarget")) as GameObject;
                m_TargetMessage.transform.parent = m_TargetGrid.transform;
                m_TargetMessage.transform.localPosition = new Vector3(j * 400, -180, 0);

                ExploreTarget TargetScript = m_TargetMessage.GetComponent<ExploreTarget>();
                TargetScript.m_Target.text = exploreData.pName;

                UIButtonMessage Tmessage = m_TargetMessage.GetComponent<UIButtonMessage>();
                // Clicks on the card are sent to this window.
                Tmessage.target = this.gameObject;

                // The level shown depends on the destination type: CRYSTAL shows double the
                // adventurer level (level 7 shows 14), and other types show the level itself.
                if(exploreData.type == _EXPLOREDATA_.Type.CRYSTAL)
                {
                    ExploreLevel = data.cLevel * 2;
                    TargetScript.m_Type.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1311).pString, ExploreLevel);
                }
                else
                {
                    ExploreLevel = data.cLevel;
                    TargetScript.m_Type.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1312).pString, ExploreLevel);
                }

                TargetScript.m_ExploreExpend = this;
                j++;
                m_nTargetCount++;
            }
        }

        GameObject TarBall = null;
        TarBall = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        TarBall.transform.parent = m_TargetPage.transform;
        m_TargetPageBtnOnControll = TarBall.GetComponentInChildren<PageBtnOnControll>();
        m_TargetPageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
        // Local x of the last destination dot.
        m_TargetPageBtnOnControll.m_fLastPointPos = 22 * (m_nTargetCount - 1);
        m_TargetPageBtnOnControll.m_ExploreExpend = this;

        Object TarPagePrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint TartmpPage = null;
        for (int n = 0; n < m_nTargetCount; n++) {
            TarBall = Instantiate(TarPagePrefab) as GameObject;
            TarBall.transform.parent = m_TargetPage.transform;
            TarBall.transform.localPosition = new Vector3(22 * n, 0, -1);

            TartmpPage = TarBall.GetComponent<PagePoint>();
            TartmpPage.m_nPage = n;
            TartmpPage.m_ExploreExpend2 = this;

            // Destination dots get a button message that pages the destinations (PagePoint.OnClick) on press.
            TarBall.AddComponent<UIButtonMessage>();
            UIButtonMessage TarMessage = TarBall.GetComponent<UIButtonMessage>();
            TarMessage.functionName = "OnClick";
            TarMessage.trigger = UIButtonMessage.Trigger.OnPress;

            m_TargetPageBtnList.Add(TartmpPage);
        }

        // Centres the strip by shifting it 11 per extra dot, as LoadAdventurer does.
        m_TargetPage.transform.position = m_TargetPage.transform.position + new Vector3(-11 * (m_TargetPageBtnList.Count - 1), 0, 0);
    }
    #endregion

    #region === ExploreTime ===
    private void setExploreTimeInfo() {
        m_MsgExploreTimes.text = string.Empty;
    }
    #endregion

    #endregion

    /// <summary>
    /// Fills the panel header, and returns without changes when the record or its static adventurer
    /// entry is missing. The level shows as "Lv." plus cLevel, for example Lv.12.
    /// </summary>
    private void setMsgData(M2C_DB_ADVENTURER_DATA data) {
        if(data == null)
            return;

        _ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
        if(adventurerData == null)
            return;

        // 大頭貼
        m_MsgAdventurerForShow.setData(data);

        m_MsgLevel.text = "Lv." + data.cLevel.ToString();
        m_MsgAdventurerName.text = adventurerData.pName;

        setExploreTimeInfo();
    }

    /// <summary>
    /// Works like Drag, but on 400-wide destination pages. A slow drag near the current page
    /// re-derives the index and clamps it to 0..m_nTargetCount-1. A swipe, or a slow drag past 300,
    /// at either end restarts a slide to the current page with MovePage 0, which springs the panel
    /// back.
    /// </summary>
    public void ExploreTargetDrag(Vector2 Delta) {
        if(Mathf.Abs(this.m_ExploreTargetPanel.gameObject.transform.localPosition.x - m_nNowTargetPage * -400) <= 300 && !(Mathf.Abs(Delta.x) > m_fDragSensitivity)) {
            if(IsOpen && this.m_ExploreTargetPanel.gameObject.transform.localPosition != TargetDragPanelRecordPos) {
                m_nNowTargetPage = (int)((this.m_ExploreTargetPanel.gameObject.transform.localPosition.x - 300) / -400);
                if(m_nNowTargetPage < 0)
                    m_nNowTargetPage = 0;
                else if(m_nNowTargetPage > m_nTargetCount - 1)
                    m_nNowTargetPage = m_nTargetCount - 1;
                m_TargetPageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowTargetPage * 22, 0, -5);
                TargetDragPanelRecordPos = m_ExploreTargetPanel.gameObject.transform.localPosition;

                checkTargetPageBtn();
            }
        }
        else {
            if(Mathf.Abs(Delta.x) > m_fDragSensitivity) {
                if(Delta.x < -m_fDragSensitivity) {
                    if(m_nNowTargetPage < m_nTargetCount - 1)
                        StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage + 1) * -400, 0, 0), 1));
                    else
                        StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage) * -400, 0, 0), 0));
                }
                if(Delta.x > m_fDragSensitivity) {
                    if(m_nNowTargetPage > 0)
						StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage - 1) * -400, 0, 0), -1));
                    else
                        StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage) * -400, 0, 0), 0));
                }
            }
            else {
                if(this.m_ExploreTargetPanel.gameObject.transform.localPosition.x <= m_nNowTargetPage * -400 - 300) {
                    if(m_nNowTargetPage < m_nTargetCount - 1)
                        StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage + 1) * -400, 0, 0), 1));
                    else
                        StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage) * -400, 0, 0), 0));
                }
                if(this.m_ExploreTargetPanel.gameObject.transform.localPosition.x >= m_nNowTargetPage * -400 + 300) {
                    if(m_nNowTargetPage > 0)
						StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage - 1) * -400, 0, 0), -1));
                    else
                        StartCoroutine(ListTargetDrageEffect(new Vector3((m_nNowTargetPage) * -400, 0, 0), 0));
                }
            }
        }
    }

    private void onLeftTargetPageClick() {
        // Arrow paging for destinations works like onLeftPageClick with 400-wide pages, and shares
        // IsMoving with the grid.
        if(m_nNowTargetPage <= 0 || IsMoving)
            return;

        IsPageBtn = true;
        int Index = m_nNowTargetPage - 1;
        m_TargetPageBtnOnControll.gameObject.transform.localPosition = new Vector3(Index * 22, 0, -5);
        StartCoroutine(ListTargetDrageEffect(new Vector3((int)(Index * -400), 0, 0), (Index - m_nNowTargetPage)));
        m_nNowTargetPage = Index;

        checkTargetPageBtn();
    }

    private void onRightTargetPageClick() {
        if(m_nNowTargetPage >= m_nTargetCount - 1 || IsMoving)
            return;

        IsPageBtn = true;
        int Index = m_nNowTargetPage + 1;
        m_TargetPageBtnOnControll.gameObject.transform.localPosition = new Vector3(Index * 22, 0, -5);
        StartCoroutine(ListTargetDrageEffect(new Vector3((int)(Index * -400), 0, 0), (Index - m_nNowTargetPage)));
        m_nNowTargetPage = Index;

        checkTargetPageBtn();
    }

    /// <summary>
    /// Hides the destination arrows at the ends; with a single card both are hidden.
    /// </summary>
    private void checkTargetPageBtn() {
        if(m_nNowTargetPage <= 0)
            NGUITools.SetActive(m_TargetLeftPageBtn.transform.gameObject, false);
        else
            NGUITools.SetActive(m_TargetLeftPageBtn.transform.gameObject, true);

        if(m_nNowTargetPage >= m_nTargetCount - 1)
            NGUITools.SetActive(m_TargetRightPageBtn.transform.gameObject, false);
        else
            NGUITools.SetActive(m_TargetRightPageBtn.transform.gameObject, true);
    }

    #region === TargetPageBtn ===
    /// <summary>
    /// Snaps the destination indicator to the nearest dot with the same 22-unit rule as
    /// PageBtnDrag.
    /// </summary>
    public void TargetPageBtnDrag() {
        float ListPos = m_TargetPageBtnOnControll.gameObject.transform.localPosition.x;
        if(Mathf.Abs(ListPos - m_nNowTargetPage * 22) > 11 && (ListPos % 22) != 0) { // 翻頁情況
            float LeftDis = Mathf.Abs((int)(ListPos / 22) * 22 - ListPos);
            float RightDis = Mathf.Abs(((int)(ListPos / 22) + 1) * 22 - ListPos);
            if(LeftDis <= RightDis)
                TargetPageBtnClick((int)(ListPos / 22));
            else
                TargetPageBtnClick((int)(ListPos / 22) + 1);
        }
    }

    /// <summary>
    /// Dot tap or snap on the destination carousel; it is ignored while any slide runs.
    /// </summary>
    public void TargetPageBtnClick(int nPage) {
        if(IsMoving)
            return;
        IsPageBtn = true;
        m_TargetPageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
        StartCoroutine(ListTargetDrageEffect(new Vector3((int)(nPage * -400), 0, 0), (nPage - m_nNowTargetPage)));
        m_nNowTargetPage = nPage;
        checkTargetPageBtn();
    }
    #endregion

    #region === TargetDrag ===
    /// <summary>
    /// Snaps the destination panel to the nearer multiple of -400: x -500 truncates to page 1 at
    /// -400 (100 away) rather than -800 (300 away). ListTargetDrageEffect then clamps the target to
    /// the valid range.
    /// </summary>
    public void onTargetRelease() {
        float ListPos = m_ExploreTargetPanel.gameObject.transform.localPosition.x;
        if((ListPos % -600) != 0) { // 回復原頁面
            float LeftDis = Mathf.Abs((int)(ListPos / -400) * -400 - ListPos);
            float RightDis = Mathf.Abs(((int)(ListPos / -400) + 1) * -400 - ListPos);
            if(LeftDis <= RightDis)
                StartCoroutine(ListTargetDrageEffect(new Vector3((int)(ListPos / -400) * -400, 0, 0), ((int)(ListPos / -400) - m_nNowTargetPage)));
            else
                StartCoroutine(ListTargetDrageEffect(new Vector3(((int)(ListPos / -400) + 1) * -400, 0, 0), ((int)(ListPos / -400) + 1 - m_nNowTargetPage)));
        }
    }
    #endregion

    #region === ListTargetEffect ===
    /// <summary>
    /// Destination version of ListDrageEffect. Before animating, it clamps both the page step and
    /// the target x to the card range. With 3 cards and page 2 showing, a step of +1 becomes 0 and
    /// x -1200 becomes -800; any x above 0 becomes 0.
    /// </summary>
    IEnumerator ListTargetDrageEffect(Vector3 GoToPosition, int MovePage) {
        if(!IsMoving) {
            IsMoving = true;

            // 處理左右極限
            if(m_nNowTargetPage + MovePage < 0)
                MovePage = -m_nNowTargetPage;
            else if(m_nNowTargetPage + MovePage > m_nTargetCount - 1)
                MovePage = (m_nTargetCount - 1) - m_nNowTargetPage;
            
            if(GoToPosition.x > 0) {
                GoToPosition = new Vector3(0, 0, 0);
            }
            else if(GoToPosition.x < -400 * (m_nTargetCount - 1)) {
                GoToPosition = new Vector3((int)((m_nTargetCount - 1) * -400), 0, 0);
            }
            Vector3 MovDis = new Vector3(GoToPosition.x - this.m_ExploreTargetPanel.gameObject.transform.localPosition.x, 0, 0);
            Vector3 BtnMovDis = new Vector3(MovePage * 22, 0, 0);

            Vector3 StartPos = this.m_ExploreTargetPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_TargetPageBtnOnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;
            while(Time.time - fStartTime < m_fMoveSpeed) {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_ExploreTargetPanel.gameObject.transform.localPosition = StartPos + (MovDis * fFactor);
                m_ExploreTargetPanel.clipRange = new Vector4(-m_ExploreTargetPanel.gameObject.transform.localPosition.x, m_ExploreTargetPanel.clipRange.y, m_ExploreTargetPanel.clipRange.z, m_ExploreTargetPanel.clipRange.w);
                if(!IsPageBtn)
                    m_TargetPageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + (BtnMovDis * fFactor);

                yield return new WaitForEndOfFrame();
            }
            // As in ListDrageEffect, only drag-driven moves advance m_nNowTargetPage here.
            if(!IsPageBtn) {
                m_TargetPageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowTargetPage += MovePage;
            }
            IsPageBtn = false;
            m_ExploreTargetPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_ExploreTargetPanel.clipRange = new Vector4(-m_ExploreTargetPanel.gameObject.transform.localPosition.x, m_ExploreTargetPanel.clipRange.y, m_ExploreTargetPanel.clipRange.z, m_ExploreTargetPanel.clipRange.w);
            checkTargetPageBtn();


            IsMoving = false;
        }
    }
    #endregion

    #region === ExploreTime ===
    /// <summary>
    /// Rebuilds the duration carousel from the first six explore table entries in index order,
    /// whatever their destination; it builds fewer if the table ends early. Each card shows uMinute
    /// / 60 followed by a suffix string, so 180 minutes shows 3 and the suffix.
    /// </summary>
    private void ExploreTimeClick() {
        m_ExploreTimePanel.gameObject.SetActive(true);

        int exploreMaxcount = _GAMEDATA_<uint, _EXPLOREDATA_>.GetMaxCount();
        int i = 0;

        // 清空
        m_TimePageBtnList.Clear();
        for(int n = 0; n < m_TimeGrid.transform.childCount; ++n)
            Destroy(m_TimeGrid.transform.GetChild(n).gameObject);
        m_TimeGrid.transform.DetachChildren();
        for(int n = 0; n < m_TimePage.transform.childCount; ++n)
            Destroy(m_TimePage.transform.GetChild(n).gameObject);
        m_TimePage.transform.DetachChildren();
        m_TimePage.transform.position = m_TimePage.transform.position + new Vector3(-m_TimePage.transform.position.x - 700, 0, 0);

        m_nTimeCount = 0;

        for(int j = 0; i < exploreMaxcount; ++i) {
            _EXPLOREDATA_ exploreData = _GAMEDATA_<uint, _EXPLOREDATA_>.GetByIndex(i);

            if(exploreData == null) 
                break;

            if(j < 6) { // 6個探索時間
                m_TargetMessage = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/ExploreTime")) as GameObject;
                m_TargetMessage.transform.parent = m_TimeGrid.transform;
                m_TargetMessage.transform.localPosition = new Vector3(j * 400, -180, 0);

                ExploreTime TargetScript = m_TargetMessage.GetComponent<ExploreTime>();
                TargetScript.m_Time.text = (exploreData.uMinute/60).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(205).pString;
                
                UIButtonMessage Tmessage = m_TargetMessage.GetComponent<UIButtonMessage>();
                Tmessage.target = this.gameObject;

                TargetScript.m_ExploreExpend = this;
                j++;
                m_nTimeCount++;
            }
        }

        GameObject TarBall = null;
        TarBall = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        TarBall.transform.parent = m_TimePage.transform;
        m_TimePageBtnOnControll = TarBall.GetComponentInChildren<PageBtnOnControll>();
        m_TimePageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
        m_TimePageBtnOnControll.m_fLastPointPos = 22 * (m_nTimeCount - 1);
        m_TimePageBtnOnControll.m_ExploreExpend = this;

        Object TarPagePrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint TartmpPage = null;
        for (int n = 0; n < m_nTimeCount; n++) {
            TarBall = Instantiate(TarPagePrefab) as GameObject;
            TarBall.transform.parent = m_TimePage.transform;
            TarBall.transform.localPosition = new Vector3(22 * n, 0, -1);

            TartmpPage = TarBall.GetComponent<PagePoint>();
            TartmpPage.m_nPage = n;
            // Duration dots get their back-reference through m_ExploreExpend3, destination dots
            // through m_ExploreExpend2, and grid dots through m_ExploreExpend.
            TartmpPage.m_ExploreExpend3 = this;

            m_TimePageBtnList.Add(TartmpPage);
        }

        m_TimePage.transform.position = m_TimePage.transform.position + new Vector3(-11 * (m_TimePageBtnList.Count - 1), 0, 0);
    }

    /// <summary>
    /// Duration version of ExploreTargetDrag, clamped to 0..m_nTimeCount-1 and springing back at
    /// either end.
    /// </summary>
    public void ExploreTimeDrag(Vector2 Delta) {
        if(Mathf.Abs(this.m_ExploreTimePanel.gameObject.transform.localPosition.x - m_nNowTimePage * -400) <= 300 && !(Mathf.Abs(Delta.x) > m_fDragSensitivity)) {
            if(IsOpen && this.m_ExploreTimePanel.gameObject.transform.localPosition != TimeDragPanelRecordPos) {
                m_nNowTimePage = (int)((this.m_ExploreTimePanel.gameObject.transform.localPosition.x - 300) / -400);
                if(m_nNowTimePage < 0)
                    m_nNowTimePage = 0;
                else if(m_nNowTimePage > m_nTimeCount - 1)
                    m_nNowTimePage = m_nTimeCount - 1;
                m_TimePageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowTimePage * 22, 0, -5);
                TimeDragPanelRecordPos = m_ExploreTimePanel.gameObject.transform.localPosition;

                checkTimePageBtn();
            }
        }
        else {
            if(Mathf.Abs(Delta.x) > m_fDragSensitivity) {
                if(Delta.x < -m_fDragSensitivity) {
                    if(m_nNowTimePage < m_nTimeCount - 1)
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage + 1) * -400, 0, 0), 1));
                    else
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage) * -400, 0, 0), 0));
                }
                if(Delta.x > m_fDragSensitivity) {
                    if(m_nNowTimePage > 0)
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage - 1) * -400, 0, 0), -1));
                    else
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage) * -400, 0, 0), 0));
                }
            }
            else {
                if(this.m_ExploreTimePanel.gameObject.transform.localPosition.x <= m_nNowTimePage * -400 - 300) {
                    if(m_nNowTimePage < m_nTimeCount - 1)
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage + 1) * -400, 0, 0), 1));
                    else
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage) * -400, 0, 0), 0));
                }
                if(this.m_ExploreTimePanel.gameObject.transform.localPosition.x >= m_nNowTimePage * -400 + 300) {
                    if(m_nNowTimePage > 0)
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage - 1) * -400, 0, 0), -1));
                    else
                        StartCoroutine(ListTimeDrageEffect(new Vector3((m_nNowTimePage) * -400, 0, 0), 0));
                }
            }
        }
    }

    /// <summary>
    /// Arrow paging for durations; the resulting page index is the second term of GetExploreID.
    /// </summary>
    private void onLeftTimePageClick() {
        if(m_nNowTimePage <= 0 || IsMoving)
            return;

        IsPageBtn = true;
        int Index = m_nNowTimePage - 1;
        m_TimePageBtnOnControll.gameObject.transform.localPosition = new Vector3(Index * 22, 0, -5);
        StartCoroutine(ListTimeDrageEffect(new Vector3((int)(Index * -400), 0, 0), (Index - m_nNowTimePage)));
        m_nNowTimePage = Index;

        checkTimePageBtn();
    }

    private void onRightTimePageClick() {
        if(m_nNowTimePage >= m_nTimeCount - 1 || IsMoving)
            return;

        IsPageBtn = true;
        int Index = m_nNowTimePage + 1;
        m_TimePageBtnOnControll.gameObject.transform.localPosition = new Vector3(Index * 22, 0, -5);
        StartCoroutine(ListTimeDrageEffect(new Vector3((int)(Index * -400), 0, 0), (Index - m_nNowTimePage)));
        m_nNowTimePage = Index;

        checkTimePageBtn();
    }

    /// <summary>
    /// Arrow visibility for the duration carousel, hidden at either end.
    /// </summary>
    private void checkTimePageBtn() {
        if(m_nNowTimePage <= 0)
            NGUITools.SetActive(m_TimeLeftPageBtn.transform.gameObject, false);
        else
            NGUITools.SetActive(m_TimeLeftPageBtn.transform.gameObject, true);

        if(m_nNowTimePage >= m_nTimeCount - 1)
            NGUITools.SetActive(m_TimeRightPageBtn.transform.gameObject, false);
        else
            NGUITools.SetActive(m_TimeRightPageBtn.transform.gameObject, true);
    }

    #region === TimePageBtn ===
    /// <summary>
    /// Same nearest-dot snap as PageBtnDrag, applied to the duration indicator.
    /// </summary>
    public void TimePageBtnDrag() {
        float ListPos = m_TimePageBtnOnControll.gameObject.transform.localPosition.x;
        if(Mathf.Abs(ListPos - m_nNowTimePage * 22) > 11 && (ListPos % 22) != 0) { // 翻頁情況
            float LeftDis = Mathf.Abs((int)(ListPos / 22) * 22 - ListPos);
            float RightDis = Mathf.Abs(((int)(ListPos / 22) + 1) * 22 - ListPos);
            if(LeftDis <= RightDis)
                TimePageBtnClick((int)(ListPos / 22));
            else
                TimePageBtnClick((int)(ListPos / 22) + 1);
        }
    }

    public void TimePageBtnClick(int nPage) {
        if(IsMoving)
            return;
        IsPageBtn = true;
        m_TimePageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
        StartCoroutine(ListTimeDrageEffect(new Vector3((int)(nPage * -400), 0, 0), (nPage - m_nNowTimePage)));
        m_nNowTimePage = nPage;
        checkTimePageBtn();
    }
    #endregion

    #region === TimeDrag ===
    /// <summary>
    /// Snaps the duration panel to the nearer multiple of -400, as onTargetRelease does.
    /// </summary>
    public void onTimeRelease() {
        float ListPos = m_ExploreTimePanel.gameObject.transform.localPosition.x;
        if((ListPos % -600) != 0) { // 回復原頁面
            float LeftDis = Mathf.Abs((int)(ListPos / -400) * -400 - ListPos);
            float RightDis = Mathf.Abs(((int)(ListPos / -400) + 1) * -400 - ListPos);
            if(LeftDis <= RightDis)
                StartCoroutine(ListTimeDrageEffect(new Vector3((int)(ListPos / -400) * -400, 0, 0), ((int)(ListPos / -400) - m_nNowTimePage)));
            else
                StartCoroutine(ListTimeDrageEffect(new Vector3(((int)(ListPos / -400) + 1) * -400, 0, 0), ((int)(ListPos / -400) + 1 - m_nNowTimePage)));
        }
    }
    #endregion

    #region === ListTimeEffect ===
    /// <summary>
    /// Duration version of ListTargetDrageEffect with the same clamping to m_nTimeCount pages; six
    /// cards limit x to -2000 and the index to 5.
    /// </summary>
    IEnumerator ListTimeDrageEffect(Vector3 GoToPosition, int MovePage) {
        if(!IsMoving) {
            IsMoving = true;

            // 處理左右極限
            if(m_nNowTimePage + MovePage < 0)
                MovePage = -m_nNowTimePage;
            else if(m_nNowTimePage + MovePage > m_nTimeCount - 1)
                MovePage = (m_nTimeCount - 1) - m_nNowTimePage;
            
            if(GoToPosition.x > 0) {
                GoToPosition = new Vector3(0, 0, 0);
            }
            else if(GoToPosition.x < -400 * (m_nTimeCount - 1)) {
                GoToPosition = new Vector3((int)((m_nTimeCount - 1) * -400), 0, 0);
            }
            Vector3 MovDis = new Vector3(GoToPosition.x - this.m_ExploreTimePanel.gameObject.transform.localPosition.x, 0, 0);
            Vector3 BtnMovDis = new Vector3(MovePage * 22, 0, 0);

            Vector3 StartPos = this.m_ExploreTimePanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_TimePageBtnOnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;
            while(Time.time - fStartTime < m_fMoveSpeed) {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_ExploreTimePanel.gameObject.transform.localPosition = StartPos + (MovDis * fFactor);
                m_ExploreTimePanel.clipRange = new Vector4(-m_ExploreTimePanel.gameObject.transform.localPosition.x, m_ExploreTimePanel.clipRange.y, m_ExploreTimePanel.clipRange.z, m_ExploreTimePanel.clipRange.w);
                if(!IsPageBtn)
                    m_TimePageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + (BtnMovDis * fFactor);

                yield return new WaitForEndOfFrame();
            }
            if(!IsPageBtn) {
                m_TimePageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowTimePage += MovePage;
            }
            IsPageBtn = false;
            m_ExploreTimePanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_ExploreTimePanel.clipRange = new Vector4(-m_ExploreTimePanel.gameObject.transform.localPosition.x, m_ExploreTimePanel.clipRange.y, m_ExploreTimePanel.clipRange.z, m_ExploreTimePanel.clipRange.w);
            checkTimePageBtn();


            IsMoving = false;
        }
    }
    #endregion
    #endregion

    // Report
    // 選擇探險員後，進行Report
    #region === Report ===
    

    public void Open2(M2C_DB_ADVENTURER_DATA data) {
        // Switches the window to the report view for a returned adventurer. The record is kept for
        // onGetBonus, which sends its unique ID.
        m_NowScene = Scene.MAINMENU;

        m_AdventurerSelect.gameObject.SetActive(false);
        m_Report.gameObject.SetActive(true);

        m_AdventurerData = data;
        setReportData(data);
    }

	/// <summary>
	/// Builds the report from the static adventurer and explore entries; if either lookup fails,
	/// the view is left unchanged.
	/// </summary>
	private void setReportData(M2C_DB_ADVENTURER_DATA data) {
		// data內容
		_ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
		if(adventurerData == null)
			return;

		_EXPLOREDATA_ exploreData = _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(data.uExplore);
		if(exploreData == null)
			return;

        m_ExploreAward.gameObject.SetActive(false);

        int seed = data.nSeed;
        // The random draws below all come from one generator created from the record's nSeed. They
        // happen in code order, the egg roll first and the feeling value last, so reordering them
        // changes which value each draw gets.
        TELRELIN.Random random = new TELRELIN.Random(seed);

		int readyGetGold = 0;
        int readyGetEgg = 0;
        // Reset here, so a report whose type sets no count leaves onGetBonus with -1.
        m_GetCount = -1;
        m_ReportTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1308).pString, exploreData.pName);

        // 判斷冒險者頭像種類
        if(adventurerData.cRace == _GAMEDATA_.Race.Doll_1 || adventurerData.cRace == _GAMEDATA_.Race.Doll_2) {
            NGUITools.SetActive(m_Pic, false);
            NGUITools.SetActive(m_Model, true);

            m_PhotoPageModel.atlas = GData.dataLoadManager.LoadObject(adventurerData.pAtlas).GetComponent<UIAtlas>();
            m_PhotoPageModelAnimation.namePrefix = adventurerData.pSprite + "fight";
        }
        else {
            NGUITools.SetActive(m_Pic, true);
            NGUITools.SetActive(m_Model, false);

            m_AdventurerSprite.atlas = GData.dataLoadManager.LoadObject(adventurerData.pAtlas).GetComponent<UIAtlas>();
            m_AdventurerSprite.spriteName = adventurerData.pSprite + "head1";
            // 像素設定
            m_AdventurerSprite.MakePixelPerfect();
        }

        switch (exploreData.type)
        {
        case _EXPLOREDATA_.Type.CRYSTAL:
            // Crystals grow by 2 % per level in integer math: nParam[0] 500 at level 10 gives 500
            // * 120 / 100 = 600. The bonus multiplier is then applied and the result truncated.
            readyGetGold = exploreData.nParam[0] * (100 + data.cLevel * 2) / 100;
            if(readyGetGold < 0)
                readyGetGold = 0;
            readyGetGold = (int)(readyGetGold * GData.PlayerParams.GetExploreBonusUp());
            n_GetType = 1;
            break;
        case _EXPLOREDATA_.Type.SNAKE_BOSS:
        case _EXPLOREDATA_.Type.EGG:
        case _EXPLOREDATA_.Type.ITEM:
            readyGetGold = 0;
            // Egg points grow by 10 per level before the bonus multiplier; nParam[0] 1000 at level
            // 35 gives 1350.
            readyGetEgg = exploreData.nParam[0] + data.cLevel * 10;
            readyGetEgg = (int)(readyGetEgg * GData.PlayerParams.GetExploreBonusUp());

            int num = 0;
            m_CachedDrop.gameObject.SetActive(true);
            // Each full 1000 points adds one to the count, and any remainder gets one Prob1000
            // roll. So 2350 points give 2 plus a roll with 350, and zero or negative points give
            // none.
            for(; readyGetEgg > 0; readyGetEgg -= 1000)
            {
                if(readyGetEgg >= 1000)
                    num ++;
                else if(TELRELIN.Utility.Prob1000(random, readyGetEgg))
                    num ++;
            }
            m_CachedDrop.gameObject.SetActive(false);
            m_GetCount = num;
            m_GetEggNum.text = "x " + num.ToString();


            // ITEM results are checked against item capacity (type 2); the other types in this
            // branch are checked against adventurer capacity (type 1).
            if(exploreData.type == _EXPLOREDATA_.Type.ITEM)
                n_GetType = 2;
            else
                n_GetType = 1;
            break;
        }

        m_GetCrystal.text = readyGetGold.ToString();
        // Duration in whole hours plus the same suffix string the duration cards use.
        m_CostTime.text = (exploreData.uMinute / 60).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(205).pString;

        // 對白
        m_TalkName.text = adventurerData.pName;
        m_TalkContent.text = adventurerData.pExplore;

        // Final draw from the seeded generator, between the explore entry's lower and upper
        // feeling values; the upper argument is GetAddFeelingUp() + 1.
        int addFeeling = TELRELIN.Utility.GetRandomInt(random, exploreData.GetAddFeelingDown(), exploreData.GetAddFeelingUp() + 1);
        m_GetFeelingNum.text = "+ " + addFeeling.ToString();
	}

    /// <summary>
    /// Leaves the report through MainLeave("Back"), which only destroys this window.
    /// </summary>
    private void EndCalculation() {
        // 回到主畫面
        StartCoroutine(MainLeave("Back"));
    }

    private void onGetBonus() {
        // Shows a notice instead of claiming when capacity would overflow. Type 1 adds m_GetCount
        // to the size of m_AdventurerList, which counts every flag: 48 held plus 3 eggs against a
        // limit of 50 gives 51 and a notice. Type 2 does the same with m_Items and m_nItemLimit.
        // Otherwise the result request is posted for the stored adventurer.
        if(n_GetType == 1 && GData.PlayerParams.m_AdventurerList.Count + m_GetCount > GData.PlayerParams.m_nAdventurerLimit)
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(168).pString, IsCancel, IsCancel);
        else if(n_GetType == 2 && GData.PlayerParams.m_Items.Count + m_GetCount > GData.PlayerParams.m_nItemLimit)
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1615).pString, IsCancel, IsCancel);
        else
        {
            NetworkTask.PostPacket(new C2M_GetExploreResult()
            {
                lAdventurerID = m_AdventurerData.lUniqueID
            });
        }
    }
    #endregion

    /// <summary>
    /// Back action: it closes the detail panel if one is open, otherwise it leaves the window with
    /// "Return".
    /// </summary>
    public void ListLeave() {
        if(IsMsgOpen) {
            MsgClose();
        }
        else {
            StartCoroutine(MainLeave("Return"));
        }
    }

    /// <summary>
    /// Leaves to a named window; MainLeave decides how "Back", "Return" and other names are
    /// handled.
    /// </summary>
    public void ListLeave2(string NextWnd) {
        StartCoroutine(MainLeave(NextWnd));
    }

    /// <summary>
    /// Receives what was claimed. With nothing in either array the window leaves at once. Otherwise
    /// the award panel lists the results, and the caption shows the adventurer message when any
    /// adventurer arrived and the item message when none did.
    /// </summary>
    public void showAward(M2C_DB_ADVENTURER_DATA[] data, DB_ITEM_DATA[] dbitemData) {
        if(data.Length == 0 && dbitemData.Length == 0) {
            StartCoroutine(MainLeave("Return"));
            return;
        }

        m_ExploreAward.gameObject.SetActive(true);
        ExploreAward script = m_ExploreAward.GetComponent<ExploreAward>();
        script.SetData(data, dbitemData);

        if(data.Length == 0) {
            m_GetAdventurerMessage.SetActive(false);
            m_GetItemMessage.SetActive(true);
        }
        else {
            m_GetAdventurerMessage.SetActive(true);
            m_GetItemMessage.SetActive(false);
        }
    }

    /// <summary>
    /// Closing the award panel also leaves the window via "Return".
    /// </summary>
    private void AwardOK() {
        m_ExploreAward.gameObject.SetActive(false);
        StartCoroutine(MainLeave("Return"));
    }
}
