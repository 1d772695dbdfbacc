/*
 * Runs a screen where the player picks up to MAX_DELETE_NUM adventurers from a paged grid and
 * sells them for money. Open rebuilds the grid from GData.PlayerParams in LoadAdventurer and
 * slides the menus in. Flicks, slow drags, page points and arrow buttons all scroll the clipped
 * panel through ListDrageEffect, and they share m_nNowPage, IsMoving and IsPageBtn. Card
 * selections pass through OnSelectedAdventurer and UpdateSellMoneyTemp, which keep m_NowSelect and
 * the money label in step. onSelectOK and the alert handlers confirm the sale, sendSellAdventurer
 * posts the unique IDs and sets the button lock, and resetDeletData clears that lock and rebuilds
 * the grid.
 */
using System;
using System.Linq;
using UnityEngine;

using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class AdventurerDelet : MonoBehaviour
{
	/// <summary>
	/// Chooses what TouchBack does: MAINMENU leaves the screen, ORDER hands the touch to the
	/// sort-order list, and TIP, which is set while a confirmation dialog is up, makes TouchBack do
	/// nothing.
	/// </summary>
	public enum Scene
	{
		MAINMENU,
		ORDER,
		TIP
	}

    public GameObject m_ListBlackMark;

    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public GameObject m_MainMenu;

    public GameObject m_GridObj;
    public GameObject m_Page;

    public UILabel m_AdventurerCounter;
    public UILabel m_OrderLabel;
    public UIPanel m_AdventurerDeletPanel;
    public UIGrid m_Grid;

    /// <summary>
    /// Duration in seconds of every slide in MainOpen, MainLeave and ListDrageEffect, so a larger
    /// value gives slower motion.
    /// </summary>
    public float m_fMoveSpeed = 0.3f;
    /// <summary>
    /// Recorded in Init before the menus are pushed off screen; the open and leave slides
    /// interpolate relative to these.
    /// </summary>
    private Vector3 ListTitleStartPos;
    private Vector3 ListMenuStartPos;
    private Vector3 MessageStartPos;

    /// <summary>
    /// Last panel position seen by Drag's slow-drag branch, which recomputes the page only when the
    /// panel has moved since this value was stored.
    /// </summary>
    private Vector3 DragPanelRecordPos;
    private Vector3 PanelStartPos;

    /// <summary>
    /// Horizontal delta per drag event above which Drag treats the motion as a flick and turns the
    /// page at once.
    /// </summary>
    public float m_fDragSensitivity = 10f;
    public float m_fPageBtnSensitivity = 2f;
    public MainScreenControll m_MainScreenControll;
    public AdventurerWndControll m_AdventurerWndControll;
    public PageBtnOnControll m_PageBtnOnControll;

    public Order m_Order;
    /// <summary>
    /// Selection cap for one sale, and also the number of m_SelectAdventurer preview slots that
    /// onSelectOK walks, so that array must hold at least this many entries.
    /// </summary>
    public static int MAX_DELETE_NUM = 10;
    /// <summary>
    /// onAlert2OK asks for a second confirmation when any chosen card has a rank at or above this
    /// value.
    /// </summary>
    public static int WARNING_RANK = 7;

    private bool IsOpen;
    /// <summary>
    /// Set by button-driven page changes, which move the indicator and update m_nNowPage
    /// themselves, so ListDrageEffect must neither move the indicator nor add MovePage again.
    /// </summary>
    private bool IsPageBtn;
    /// <summary>
    /// Keeps only one ListDrageEffect running; a call made while this is set returns without moving
    /// anything.
    /// </summary>
    private bool IsMoving;
    private int m_nNowPage;

    public UILabel m_GetMoney;
    public UILabel m_SelectNum;

    public GameObject m_DeleteAlert1;
    public GameObject m_DeleteAlert2;

    public UILabel m_AlertGetMoney;
    public UILabel m_Alert1Text;

    public AdventurerSet[] m_SelectAdventurer;
    /// <summary>
    /// Number of currently selected cards, kept between 0 and MAX_DELETE_NUM by
    /// OnSelectedAdventurer.
    /// </summary>
    private int m_NowSelect;
    /// <summary>
    /// Number of 20-slot pages built by LoadAdventurer; it is at least 1.
    /// </summary>
    private int m_DisplayPage;

    public GameObject m_LeftPageBtn;
    public GameObject m_RightPageBtn;
    public GameObject m_AutoBtn;
    public GameObject m_CleanBtn;

    /// <summary>
    /// Set while a sale request is outstanding and exposed as IsBtnLock; resetDeletData clears it.
    /// </summary>
    private bool m_TutorialFlag;

    public Scene m_NowScene;

    public bool IsBtnLock { get { return m_TutorialFlag; } }

    /// <summary>
    /// One PagePoint per page, so Count - 1 is the index of the last page.
    /// </summary>
    private System.Collections.Generic.List<PagePoint> m_PageBtnList = new System.Collections.Generic.List<PagePoint>();
    private System.Collections.Generic.List<AdventurerSet> m_AdventurerSetData = new System.Collections.Generic.List<AdventurerSet>();
    /// <summary>
    /// Unique IDs gathered by onSelectOK and sent by sendSellAdventurer.
    /// </summary>
    private System.Collections.Generic.List<long> m_SellAdventurerList = new System.Collections.Generic.List<long>();
    /// <summary>
    /// Cards keyed by their list index n; because n covers every index below the eligible count
    /// exactly once, the keys run 0..Count-1.
    /// </summary>
    private System.Collections.Generic.SortedList<int, AdventurerSet> m_AdventurerSetList = new System.Collections.Generic.SortedList<int, AdventurerSet>();

    void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// An empty name is ignored; any other name slides the menus out, and MainLeave then acts on
    /// that name.
    /// </summary>
    public void ChangeSence(string pNextWnd)
    {
        if (pNextWnd != string.Empty)
        {
            StartCoroutine(MainLeave(pNextWnd));
        }
    }

    /// <summary>
    /// In the TIP scene no case matches, so a back touch is ignored while a dialog is open.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
                Back();
                break;
            case Scene.ORDER:
                m_Order.OrderListTouch();
                break;
        }
    }

    // メニューリストの初期化処理
    void Init()
    {
        // 初期位置の記録
        ListTitleStartPos = m_ListTitle.transform.position;
        ListMenuStartPos = m_ListMenu.transform.position;
        PanelStartPos = m_AdventurerDeletPanel.transform.localPosition;

        // メニューの非アクティブ化
        m_ListTitle.transform.position += new Vector3(-700f, 0.0f, 0.0f);
        // Uses the same offsets as MainOpen and MainLeave, so the menus start where a leave slide
        // ends.
        m_ListMenu.transform.position += new Vector3(0.0f, -850.0f, 0.0f);
        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);
        NGUITools.SetActive(m_ListBlackMark, false);
        NGUITools.SetActive(m_DeleteAlert1, false);
        NGUITools.SetActive(m_DeleteAlert2, false);

        m_Order.gameObject.SetActive(false);

        m_TutorialFlag = false;

        m_CleanBtn.SetActive(false);
    }

    // メインメニューの演出
    public void Open()
    {
        m_NowScene = Scene.MAINMENU;

        // メニューの初期化
        NGUITools.SetActive(m_ListTitle, true);
        NGUITools.SetActive(m_ListMenu, true);

        // ページの初期化
        m_nNowPage = 0;

        // Shows the full adventurer count over the limit, including flagged adventurers that the
        // grid leaves out.
        m_AdventurerCounter.text = GData.PlayerParams.m_AdventurerList.Count + "/" + GData.PlayerParams.m_nAdventurerLimit;

        LoadAdventurer();

        // 並び順の表示
        m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

        IsOpen = true;

        // Storing the current position stops Drag's slow-drag branch from recomputing the page
        // until the panel really moves.
        DragPanelRecordPos = m_AdventurerDeletPanel.gameObject.transform.localPosition;

        checkPageBtn();

        StartCoroutine(MainOpen());
    }

    // 戻る
    void Back()
    {
        // トップページ表示へ
        IsOpen = false;

        onSelectReset();

        StartCoroutine(MainLeave("Back"));
    }

    void OrderClick()
    {
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch();
    }

    // データのロード表示
    void LoadAdventurer()
    {
        // Tears down and rebuilds the whole grid and page row; it runs on every Open and after a
        // sale.
        m_PageBtnList.Clear();
        m_AdventurerSetList.Clear();
        m_AdventurerSetData.Clear();
        for (int i = 0; i < m_GridObj.transform.childCount; i++)
        {
            Destroy(m_GridObj.transform.GetChild(i).gameObject);
        }
        // Destroy takes effect only at the end of the frame, so detaching keeps the old children
        // out of childCount and out of the new layout.
        m_GridObj.transform.DetachChildren();
        for (int i = 0; i < m_Page.transform.childCount; i++)
        {
            Destroy(m_Page.transform.GetChild(i).gameObject);
        }
        m_Page.transform.DetachChildren();
        // Moves the page row back to x = 0 before it is re-centred on the new page count further
        // down.
        m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0.0f, 0.0f);

        // ページオブジェクトの表示
        m_DisplayPage = 0;
        int llCount = 0;
        foreach (var dat in GData.PlayerParams.m_AdventurerList)
        {
            // Only adventurers whose low 28 bits of uFlag are all zero are counted and shown.
            var temp = dat.Value.uFlag & 0xFFFFFFF;
            if (temp == 0)
            {
                llCount++;
            }
        }
        // This is a ceiling division with a minimum of one page, for example 0 gives 1, 20 gives
        // 1, 21 gives 2 and 40 gives 2.
        if ((llCount % 20) != 0 || llCount == 0)
        {
            m_DisplayPage = (llCount / 20) + 1;
        }
        else
        {
            m_DisplayPage = (llCount / 20);
        }

        GameObject tempObj = null;

        tempObj = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        tempObj.transform.parent = m_Page.transform;
        m_PageBtnOnControll = tempObj.GetComponentInChildren<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
        // The x of the last page point at 22 units per page; three pages give 44.
        m_PageBtnOnControll.m_fLastPointPos = 22.0f * (m_DisplayPage - 1);
        m_PageBtnOnControll.m_AdventurerDelet = this;
        var pagePoint = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        for (int i = 0; i < m_DisplayPage; i++)
        {
            tempObj = Instantiate(pagePoint) as GameObject;
            tempObj.transform.parent = m_Page.transform;
            tempObj.transform.localPosition = new Vector3(22.0f * i, 0.0f, -1.0f);
            PagePoint tempPP = tempObj.GetComponent<PagePoint>();
            tempPP.m_nPage = i;
            tempPP.m_AdventurerDelet = this;
            m_PageBtnList.Add(tempPP);
        }
        // Shifts the row left by half its width; three points span 44 units, so the row moves by
        // -22.
        m_Page.transform.position += new Vector3(-11.0f * (m_PageBtnList.Count - 1), 0.0f, 0.0f);

        System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA> tempAdventurer = GData.PlayerParams.GetAdventurerList();
        var AdventurerList = new System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA>();
        for (int i = 0; i < tempAdventurer.Count; i++)
        {
            var eachAdventurer = tempAdventurer[i];
            var temp = eachAdventurer.uFlag & 0xFFFFFFF;
            if (temp == 0)
            {
                AdventurerList.Add(eachAdventurer);
            }
        }
        var prefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        var nullPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NullAdventurer");
        var blackPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");

        // Fills every slot of every page, which is m_DisplayPage * 20 slots, with a card, an empty
        // slot or a blocked slot.
        for (int i = 0; i < m_DisplayPage * 20; i++)
        {
            GameObject obj = null;

            int nPage = i / 20;
            int no = i % 20;
            // Maps creation order to a row-major index n in a 5 x 4 page, walking down each
            // column, for example i = 6 gives no = 6 and n = 10 + 1 = 11, which is column 1, row
            // 2.
            int n = nPage * 20 + (((no % 4) * 5) + (no / 4));
            // With no eligible adventurers, every slot on the single page is a blocked slot.
            if (llCount == 0)
            {
                obj = Instantiate(blackPrefab) as GameObject;
                obj.transform.parent = m_GridObj.transform;
            }
            else if (n < AdventurerList.Count)
            {
                obj = Instantiate(prefab) as GameObject;

                obj.transform.parent = m_GridObj.transform;
                AdventurerSet tempSet = obj.GetComponent<AdventurerSet>();
                tempSet.SetData(AdventurerList[n]);
                tempSet.m_AdventurerDelet = this;
                // Cards get the BtnClick handler only while bit 0x02 of the player flag is clear,
                // and never for adventurer 4001.
                if ((GData.PlayerParams.m_uFlag & 0x02) == 0 && AdventurerList[n].uAdventurerID != 4001)
                {
                    obj.GetComponent<UIButtonMessage>().functionName = "BtnClick";
                }
				// Only cards created here can be selected, auto-selected or refreshed later.
				m_AdventurerSetData.Add(tempSet);
				m_AdventurerSetList.Add(n, tempSet);
			}
            else if (n < GData.PlayerParams.m_nAdventurerLimit)
            {
                obj = Instantiate(nullPrefab) as GameObject;

                obj.transform.parent = m_GridObj.transform;
            }
            else
            {
                obj = Instantiate(blackPrefab) as GameObject;

                obj.transform.parent = m_GridObj.transform;
            }
            // Each page is 600 wide with 120 per column and -115 per row; n = 11 on page 0 lands
            // at (120, -230).
            obj.transform.localPosition = new Vector3((nPage * 600) + ((n % 5) * 120), ((n / 5) % 4) * -115, obj.transform.localPosition.z);

            // Prefixing n keeps each slot name distinct within the grid.
            obj.name = n.ToString() + obj.name;

            // Release-triggered button messages are sent to this component's GameObject, so
            // handlers on this component receive them.
            UIButtonMessage[] temp = obj.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < temp.Length; j++)
            {
                if (temp[j].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    temp[j].target = this.gameObject;
                }
            }

            ListDragDetection ldd = obj.GetComponentInChildren<ListDragDetection>();
            if(ldd!=null)
            {
                ldd.m_AdventurerDelet = this;
            }
        }
    }

    void onLeftPageClick()
    {
        // Ignored on the first page or while a slide is running.
        if (m_nNowPage <= 0 || IsMoving)
        {
            return;
        }
        IsPageBtn = true;
        int goPage = m_nNowPage - 1;

        // The indicator jumps straight to the target point, and IsPageBtn stops the slide from
        // moving it again; m_nNowPage changes before the slide ends.
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(goPage * 22.0f, 0.0f, -5.0f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(goPage * -600.0f), 0.0f, 0.0f), (goPage - m_nNowPage)));
        m_nNowPage = goPage;

        checkPageBtn();
    }

    void onRightPageClick()
    {
        // Ignored on the last page or while a slide is running.
        if(m_nNowPage >= m_DisplayPage-1 || IsMoving)
        {
            return;
        }

        IsPageBtn = true;
        int goPage = m_nNowPage + 1;

        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(goPage * 22.0f, 0.0f, -5.0f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(goPage * -600.0f), 0.0f, 0.0f), (goPage - m_nNowPage)));
        m_nNowPage = goPage;

        checkPageBtn();
    }

    // ページボタン表示の更新
    void checkPageBtn()
    {
        // Hides the left arrow on the first page and the right arrow on the last, so a single page
        // hides both.
        if (m_nNowPage <= 0)
        {
            NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, true);
        }

        if (m_nNowPage >= (m_DisplayPage - 1))
        {
            NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
        }
    }

    public void PageBtnDrag()
    {
        float x = m_PageBtnOnControll.gameObject.transform.localPosition.x;
        // Snaps the dragged indicator to the nearest point once it is more than half a spacing
        // (11) away from the current page; from page 0 with x = 30, the distances are 8 to 22 and
        // 14 to 44, so page 1 is chosen.
        if (Mathf.Abs(x - (m_nNowPage * 22.0f)) > 11.0f && x % 22.0f != 0)
        {
            float oMath = Mathf.Abs(((int)(x / 22.0f) * 22.0f) - x);
            float iMath = Mathf.Abs((((int)(x / 22.0f) + 1) * 22.0f) - x);
            if (oMath <= iMath)
            {
                PageBtnClick((int)(x / 22.0f));
            }
            else
            {
                PageBtnClick((int)(x / 22.0f) + 1);
            }
        }
    }

    public void PageBtnClick(int nPage)
    {
        // The target x is the page index times -600; MovePage is passed but does not move the
        // indicator, because IsPageBtn is set.
        if (IsMoving)
        {
            return;
        }
        IsPageBtn = true;
        
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22.0f, 0.0f, -5.0f);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600.0f), 0.0f, 0.0f), (nPage - m_nNowPage)));
        m_nNowPage = nPage;

        checkPageBtn();
    }

    // ドラッグした時の処理
    public void Drag(Vector2 Delta)
    {
        // A page turns on a flick (|Delta.x| above the sensitivity) or once the panel is more than
        // half a page (300) from the current page's rest x; on page 1, resting at -600, a panel at
        // -950 moves on to page 2.
        if (Mathf.Abs((m_AdventurerDeletPanel.gameObject.transform.localPosition.x) - (m_nNowPage * -600f)) > 300f ||
            Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                // A negative delta drags the content left, which shows the next page.
                if (Delta.x < -m_fDragSensitivity && m_nNowPage != (m_PageBtnList.Count - 1))
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600.0f, 0.0f, 0.0f), 1));
                }
                if (Delta.x > m_fDragSensitivity && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600.0f, 0.0f, 0.0f), -1));
                }
            }
            else
            {
                if (m_AdventurerDeletPanel.gameObject.transform.localPosition.x <= (m_nNowPage * -600f) - 300f && m_nNowPage != (m_PageBtnList.Count - 1))
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600.0f, 0.0f, 0.0f), 1));
                }
                if (m_AdventurerDeletPanel.gameObject.transform.localPosition.x >= (m_nNowPage * -600f) + 300f && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600.0f, 0.0f, 0.0f), -1));
                }
            }
        }
        else
        {
            // For slow drags within half a page, the page follows the panel by truncating (x -
            // 300) / -600, for example x = -310 gives page 1 and x = -250 gives page 0, so the
            // page changes at the halfway point.
            if (IsOpen && m_AdventurerDeletPanel.gameObject.transform.localPosition != DragPanelRecordPos)
            {
                m_nNowPage = (int)((m_AdventurerDeletPanel.gameObject.transform.localPosition.x - 300f) / -600.0f);
                m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22.0f, 0.0f, -5.0f);
                DragPanelRecordPos = m_AdventurerDeletPanel.gameObject.transform.localPosition;
                checkPageBtn();
            }
        }
    }

    // 指を離した時の処理
    public void Release()
    {
        // Snaps to the nearer page boundary unless the panel already sits on one; x = -700 is 100
        // from -600 and 500 from -1200, so it slides to page 1 with MovePage = 1 - m_nNowPage.
        float x = m_AdventurerDeletPanel.gameObject.transform.localPosition.x;
        if (x % -600.0f != 0)
        {
            float oMath = Mathf.Abs(((int)(x / -600.0f) * -600.0f) - x);
            float iMath = Mathf.Abs((((int)(x / -600.0f) + 1) * -600.0f) - x);
            if (oMath <= iMath)
            {
                StartCoroutine(ListDrageEffect(new Vector3((int)(x / -600.0f) * -600.0f, 0.0f, 0.0f), (int)(x / -600.0f) - m_nNowPage));
            }
            else
            {
                StartCoroutine(ListDrageEffect(new Vector3(((int)(x / -600.0f) + 1) * -600.0f, 0.0f, 0.0f), ((int)(x / -600.0f) + 1) - m_nNowPage));
            }
        }
    }

    void onSelectAuto()
    {
		// Auto-select runs only when nothing is selected yet.
		if (m_NowSelect != 0)
        {
            return;
        }
		
		var sellAdventurers = new System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA>();
		_ADVENTURERDATA_ adv = null;
		// Candidates come from all of the player's adventurers, but only those that have a card in
		// the grid can be selected below.
		int n_Max = GData.PlayerParams.m_AdventurerList.Values.Count;
		for (int i = 0; i < n_Max; i++)
		{
			var data = GData.PlayerParams.m_AdventurerList.Values.ElementAt(i);
			adv = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
			// First pass: CRYSTAL race, level 3 or lower, rank 4 or lower, and not ID 5049.
			if(adv.cRace != _GAMEDATA_.Race.CRYSTAL)
			{
				continue;
			}
			if(data.cLevel > 3)
			{
				continue;
			}
			if(data.cRank > 4)
			{
				continue;
			}
			if(data.uAdventurerID == 5049)
			{
				continue;
			}
			
			sellAdventurers.Add(data);
		}
        // With fewer than 10 crystal candidates, FIRE-race adventurers under the same level and
        // rank limits are added, except the listed IDs.
        if (sellAdventurers.Count < 10)
        {
            for (int i = 0; i < n_Max; i++)
            {
                var data = GData.PlayerParams.m_AdventurerList.Values.ElementAt(i);
                adv = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
                if (adv.cRace != _GAMEDATA_.Race.FIRE)
                {
                    continue;
                }
                if (data.cLevel > 3)
                {
                    continue;
                }
                if (data.cRank > 4)
                {
                    continue;
                }
                switch (data.uAdventurerID)
                {
                    case 4004:
                    case 4005:
                    case 4006:
                    case 4010:
                    case 4011:
                    case 4012:
                    case 4016:
                    case 4017:
                    case 4018:
                        continue;
                }

                sellAdventurers.Add(data);
            }
        }
		
		// Rank昇順でソート
		sellAdventurers.Sort((x, y) => x.cRank.CompareTo(y.cRank));
		
		// 選択候補の順番に自動選択処理
		foreach(var adv_data in sellAdventurers)
		{
			// 選択上限に達したら終了
			if(m_NowSelect == MAX_DELETE_NUM)
			{
				break;
			}
			// カードにｄｕｌｌをかける
			foreach(var card in m_AdventurerSetData)
			{
				// Selects the matching card directly, counts it and adds its price, without going
				// through OnSelectedAdventurer.
				if(card.GetAdventurerData().lUniqueID == adv_data.lUniqueID)
				{
					card.setSelected(true);
					m_NowSelect++;
					UpdateSellMoneyTemp(card, true);
				}
			}
		}
		
        // The Auto button is hidden and the Clean button shown even when no candidate matched.
        m_SelectNum.text = m_NowSelect.ToString();

        m_AutoBtn.SetActive(false);
        m_CleanBtn.SetActive(true);
    }

    void onSelectReset()
    {
        // Clears all selections and the money total, and restores the Auto/Clean button state.
        foreach (var v in m_AdventurerSetData)
        {
            if (v.m_bSelect)
            {
                v.setSelected(false);
            }
        }
        m_NowSelect = 0;

        m_AdventurerCounter.text = GData.PlayerParams.m_AdventurerList.Count + "/" + GData.PlayerParams.m_nAdventurerLimit;
        m_SelectNum.text = m_NowSelect.ToString();
        // UpdateSellMoneyTemp parses this label, so it must stay an integer string.
        m_GetMoney.text = "0";

        m_AutoBtn.SetActive(true);
        m_CleanBtn.SetActive(false);
    }

    void onSelectOK()
    {
        // Moves to TIP so that TouchBack is ignored while the confirmation is open.
        m_NowScene = Scene.TIP;
        // 選択したのを登録
        bool break_point = false;

        // Hides every preview slot, then fills them in grid creation order; the index j depends on
        // the selection count staying within MAX_DELETE_NUM.
        for (int i = 0; i < MAX_DELETE_NUM; i++)
        {
            NGUITools.SetActive(m_SelectAdventurer[i].transform.gameObject, false);
        }

        m_SellAdventurerList.Clear();
        int j = 0;
        foreach (var v in m_AdventurerSetData)
        {
            if (v.m_bSelect)
            {
                NGUITools.SetActive(m_SelectAdventurer[j].transform.gameObject, true);
                m_SelectAdventurer[j++].SetData(v.GetAdventurerData());
                m_SellAdventurerList.Add(v.GetAdventurerData().lUniqueID);
                break_point = true;             // ブレークポイント通過
            }
        }

        m_AlertGetMoney.text = m_GetMoney.text;

        // アクセサーが選択されているか
        if (break_point)
        {
            NGUITools.SetActive(m_ListBlackMark, true);
            NGUITools.SetActive(m_DeleteAlert2, true);
        }
        // 選択されていない場合
        else
        {
            // With nothing selected, shows a prompt built from strings 1011 and 436, and both of
            // its callbacks return the scene to MAINMENU.
            CommonAskWnd.CreateCommonAskWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(436).pString,
                IsCancel, IsCancel);
        }
    }

    bool IsCancel()
    {
        m_NowScene = Scene.MAINMENU;
        return true;
    }

    /// <summary>
    /// Returns whether the change was accepted: a select succeeds only below MAX_DELETE_NUM and a
    /// deselect only when the count is above 0, so at 10 selected a new select returns false and
    /// the count stays at 10.
    /// </summary>
    public bool OnSelectedAdventurer(bool bSelect)
    {
        bool result = false;
        if (bSelect)
        {
            if (m_NowSelect <= (MAX_DELETE_NUM - 1))
            {
                result = true;
                m_NowSelect++;
                m_SelectNum.text = m_NowSelect.ToString();
            }
        }
        else
        {
            if (m_NowSelect > 0)
            {
                result = true;
                m_NowSelect--;
                m_SelectNum.text = m_NowSelect.ToString();
            }
        }

        // Auto-select is offered only while nothing is selected; otherwise Clean is shown instead.
        if (m_NowSelect > 0)
        {
            m_AutoBtn.SetActive(false);
            m_CleanBtn.SetActive(true);
        }
        else
        {
            m_AutoBtn.SetActive(true);
            m_CleanBtn.SetActive(false);
        }
        return result;
    }

    public void UpdateSellMoneyTemp(AdventurerSet data, bool bIsAdd)
    {
        int nLevel = 0;
        int nRank = 0;
        int nRate = 1;
        // The label text is the only store of the running total.
        int nMoney = System.Convert.ToInt32(m_GetMoney.text);

        nLevel = data.GetAdventurerLevel();
        nRank = data.GetAdventurerRank();
        nRate = data.GetCrystalRate();

        // The price is level * 100 * (1 + (rank - 1) / 5) * rate, truncated, so level 3, rank 6,
        // rate 2 gives 300 * 2 * 2 = 1200; removal uses the same formula, so the total returns to
        // its earlier value.
        if (bIsAdd)
            nMoney += (int)(nLevel * 100 * (1 + (nRank - 1.0f) / 5) * nRate);
        else
            nMoney -= (int)(nLevel * 100 * (1 + (nRank - 1.0f) / 5) * nRate);

        m_GetMoney.text = nMoney.ToString();
    }

    void onAlert2OK()
    {
        bool isWarning = false;
        foreach (var v in m_SelectAdventurer)
        {
            // Only slots that onSelectOK activated are checked; any rank at or above WARNING_RANK
            // swaps to the second alert instead of sending.
            if (v.transform.gameObject.activeInHierarchy &&
                v.GetAdventurerRank() >= WARNING_RANK)
            {
                isWarning = true;
            }
        }
        if (isWarning)
        {
            NGUITools.SetActive(m_DeleteAlert2, false);
            NGUITools.SetActive(m_DeleteAlert1, true);
        }
        else
        {
            sendSellAdventurer();
        }
    }

    /// <summary>
    /// Closes the confirmation and returns to the grid, keeping the current selection.
    /// </summary>
    void onAlert2Cancel()
    {
        NGUITools.SetActive(m_ListBlackMark, false);
        NGUITools.SetActive(m_DeleteAlert2, false);

        m_NowScene = Scene.MAINMENU;
    }

    void onAlert1OK()
    {
        sendSellAdventurer();
    }

    void onAlert1Cancel()
    {
        NGUITools.SetActive(m_ListBlackMark, false);
        NGUITools.SetActive(m_DeleteAlert1, false);
    }

    void sendSellAdventurer()
    {
        // A list longer than 10 is not sent.
        if (m_SellAdventurerList.Count > 10)
        {
            return;
        }

        // Locks the buttons until resetDeletData runs.
        m_TutorialFlag = true;
        NGUITools.SetActive(m_ListBlackMark, false);
        NGUITools.SetActive(m_DeleteAlert1, false);
        NGUITools.SetActive(m_DeleteAlert2, false);

        m_NowScene = Scene.MAINMENU;

       // Sends the unique IDs gathered by onSelectOK in a single request.
       NetworkTask.PostPacket(new C2M_SellAdventurers() { lUniqID = m_SellAdventurerList.ToArray() });
    }

    public void resetDeletData()
    {
        AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
        if (clip != null)
        {
            NGUITools.PlaySound(clip);
        }
        // Clears the sale lock and selection, then rebuilds the grid, which puts the indicator
        // back at local x 0.
        m_TutorialFlag = false;
        onSelectReset();
        LoadAdventurer();
        // If selling removed the current page, slides to the new last page.
        if (m_nNowPage > m_PageBtnList.Count - 1)
        {
            IsPageBtn = true;
            m_nNowPage = m_PageBtnList.Count - 1;

            // Adds the page offset to the rebuilt indicator; IsPageBtn keeps the slide from moving
            // it a second time, so the -1 passed as MovePage only affects the clip and panel.
            m_PageBtnOnControll.gameObject.transform.localPosition += new Vector3((m_PageBtnList.Count - 1) * 22.0f, 0.0f, 0.0f);
            StartCoroutine(ListDrageEffect(new Vector3((int)((m_PageBtnList.Count - 1) * -600.0f), 0.0f, 0.0f), -1));
        }
        else
        {
            m_PageBtnOnControll.gameObject.transform.localPosition += new Vector3(m_nNowPage * 22.0f, 0.0f, 0.0f);
        }
    }

    public void AdventurerListUpdate()
    {
        System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA> tempAdventurer = GData.PlayerParams.GetAdventurerList();
        var AdventurerList = new System.Collections.Generic.List<M2C_DB_ADVENTURER_DATA>();
        for (int i = 0; i < tempAdventurer.Count; i++)
        {
            var eachAdventurer = tempAdventurer[i];
            // Unlike LoadAdventurer, which checks only the low 28 bits, this requires the whole
            // uFlag to be zero, so the counts can differ and the refresh is then skipped.
            var temp = eachAdventurer.uFlag;
            if (temp == 0)
            {
                AdventurerList.Add(eachAdventurer);
            }
        }
        // Data is refreshed in place only when the eligible count still matches the existing
        // cards; otherwise nothing changes.
        if (AdventurerList.Count == m_AdventurerSetList.Count)
        {
            m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

            for(int i = 0; i < m_AdventurerSetList.Count; i++)
            {
                // The SortedList indexer takes a key, and because keys run 0..Count-1, key i is
                // the card at list index n = i.
                m_AdventurerSetList[i].SetData(AdventurerList[i]);
            }
            onSelectReset();
        }
    }

    System.Collections.IEnumerator MainOpen()
    {
        // A linear slide from the off-screen offsets back to the recorded starts; with
        // m_fMoveSpeed 0.3, the title sits 350 left of its start at 0.15 s, and the final
        // assignment snaps it exactly into place.
        Vector3 TitleMovDis = new Vector3(-700f, 0.0f, 0.0f);
        Vector3 MenuMovDis = new Vector3(0.0f, -850f, 0.0f);
        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * (1.0f - fFactor);
            m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_ListTitle.transform.position = ListTitleStartPos;
        m_ListMenu.transform.position = ListMenuStartPos;
    }

    System.Collections.IEnumerator MainLeave(string pNextWnd)
    {
        Vector3 TitleMovDis = new Vector3(-700f, 0.0f, 0.0f);
        Vector3 MenuMovDis = new Vector3(0.0f, -850f, 0.0f);
        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * fFactor;
            m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis;
        m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis;

        // After sliding out, hides the screen and resets the panel position and clip centre,
        // keeping the clip size, so the next Open starts on page 0.
        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);
        NGUITools.SetActive(this.gameObject, false);

        m_AdventurerDeletPanel.gameObject.transform.localPosition = PanelStartPos;
        m_AdventurerDeletPanel.clipRange = new Vector4(0.0f, 0.0f, m_AdventurerDeletPanel.clipRange.z, m_AdventurerDeletPanel.clipRange.w);

        switch (pNextWnd)
        {
            // "Back" returns to the adventurer main menu list; any other name loads that window
            // and destroys this screen's parent object.
            case "Back":
                m_AdventurerWndControll.OpenAdventurerMainMenuList();
                break;
            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(this.gameObject.transform.parent.gameObject);
                break;
        }
    }

    System.Collections.IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        // Calls made during a running slide are dropped entirely.
        if (!IsMoving)
        {
            IsMoving = true;

            Vector3 MovDis = new Vector3(GoToPosition.x - m_AdventurerDeletPanel.gameObject.transform.localPosition.x, 0.0f, 0.0f);
            Vector3 BtnMovDis = new Vector3(MovePage * 22.0f, 0.0f, 0.0f);
            Vector3 StartPos = m_AdventurerDeletPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;

            while ((Time.time - fStartTime) < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_AdventurerDeletPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
                // The clip centre is set to the negative of the panel's x, so the clipping window
                // stays fixed while the contents scroll beneath it.
                m_AdventurerDeletPanel.clipRange = new Vector4(-m_AdventurerDeletPanel.gameObject.transform.localPosition.x, m_AdventurerDeletPanel.clipRange.y, m_AdventurerDeletPanel.clipRange.z, m_AdventurerDeletPanel.clipRange.w);
                if (!IsPageBtn)
                {
                    m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
                }
                yield return new WaitForEndOfFrame();
            }
            // For drag and release slides, the indicator ends MovePage * 22 further along and
            // m_nNowPage advances by MovePage, for example from page 1 with MovePage 1 to page 2.
            if (!IsPageBtn)
            {
                m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowPage += MovePage;
            }
            // The flag is cleared after every slide, so each button-driven change has to set it
            // again.
            IsPageBtn = false;
            m_AdventurerDeletPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_AdventurerDeletPanel.clipRange = new Vector4(-m_AdventurerDeletPanel.gameObject.transform.localPosition.x, m_AdventurerDeletPanel.clipRange.y, m_AdventurerDeletPanel.clipRange.z, m_AdventurerDeletPanel.clipRange.w);

            checkPageBtn();
            IsMoving = false;
        }
    }
}
