/*
 * Shows a paged grid of book entries, 25 per page in a 5-by-5 layout with pages 600 units apart,
 * and turns pages from the arrows, the page dots, a draggable indicator dot or drags on the list.
 * Open rebuilds the grid in LoadAdventurer, fills the tokens with the player's records by book id,
 * then slides the title and menu in; Back and ChangeWnd slide them out and hand over to another
 * window. Every page slide runs through ListDrageEffect, with IsMoving allowing one at a time, and
 * m_nNowPage and IsPageBtn are shared between the input handlers and that coroutine. Owned entries
 * open a detail view with a talk window.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;
using UnityEngine;

public class AdventurerBook : MonoBehaviour
{
    public UIPanel m_AdventurerBookPanel;
    public UIGrid m_Grid;

    /// <summary>
    /// Used as a duration in seconds, not a speed: every slide animation in this class lasts this
    /// long.
    /// </summary>
    public float m_fMoveSpeed = 0.3f;
    /// <summary>
    /// Minimum horizontal delta for one drag event to count as a flick that turns a page at once.
    /// </summary>
    public float m_fDragSensitivity = 9.0f;
    public float m_fPageBtnSensitivity = 2.0f;

    /// <summary>
    /// Number of pages, set by LoadAdventurer; the arrow checks use m_DisplayPage - 1 as the last
    /// page index.
    /// </summary>
    private int m_DisplayPage = 0;

    public GameObject m_LeftPageBtn;
    public GameObject m_RightPageBtn;

    private Vector3 PhotoPageStartPos = new Vector3();
    private Vector3 ModelPageStartPos = new Vector3();

    /// <summary>
    /// World positions of the title and menu at rest, captured in Init before any animation so that
    /// slide-in and slide-out always return to the same spot.
    /// </summary>
    private Vector3 ListTitleStartPos = new Vector3();
    private Vector3 ListMenuStartPos = new Vector3();
    /// <summary>
    /// Last panel position seen by the page tracking in Drag and SelectAdventurerDrag; Open resets
    /// it so a freshly opened list does not look moved.
    /// </summary>
    private Vector3 DragPanelRecordPos = new Vector3();

    public GameObject m_ListTitle;
    public GameObject m_ListMenu;

    public GameObject m_GridObj;

    public GameObject m_Page;

    /// <summary>
    /// One dot per page; the drag handlers use its Count as the page count.
    /// </summary>
    private System.Collections.Generic.List<PagePoint> m_PageBtnList = new System.Collections.Generic.List<PagePoint>();
    /// <summary>
    /// Index of the page shown, from 0; the panel rests at x = m_nNowPage * -600 and the indicator
    /// dot at x = m_nNowPage * 22.
    /// </summary>
    private int m_nNowPage = 0;

    /// <summary>
    /// Tokens keyed by book id so the player's records can be matched to their token;
    /// SortedList.Add throws on a duplicate id.
    /// </summary>
    private System.Collections.Generic.SortedList<uint, AdventurerBookToken> m_AdventurerBookToken = new System.Collections.Generic.SortedList<uint, AdventurerBookToken>();

    /// <summary>
    /// Set by the arrow and dot handlers, which update m_nNowPage and the dot themselves; it tells
    /// ListDrageEffect not to move the dot or add MovePage again, and the coroutine clears it when
    /// the slide ends.
    /// </summary>
    private bool IsPageBtn = false;
    /// <summary>
    /// True from Open until Back or ChangeWnd starts; the small-drag page tracking only runs while
    /// it is set.
    /// </summary>
    private bool IsOpen = false;
    /// <summary>
    /// Set while ListDrageEffect is sliding; the arrow and dot handlers return early, and
    /// coroutines started meanwhile end at once.
    /// </summary>
    private bool IsMoving = false;

    public MainScreenControll m_MainScreenControll;
    public MaidWndControll m_MaidWndControll;

    public PageBtnOnControll m_PageBtnOnControll;

    public UIPanel m_ListPanel;

    private void Awake()
    {
        // Runs in Awake so the rest positions are recorded before Open can start the slide-in.
        Init();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void Init()
    {
        ListTitleStartPos = m_ListTitle.transform.position;
        ListMenuStartPos = m_ListMenu.transform.position;

        // The detail view starts hidden; TouchBack uses its active state to choose between closing
        // it and leaving the window.
        m_DetailUI.SetActive(false);

        m_AdventurerDetail = m_DetailUI.GetComponent<AdventurerBookDetail>();
    }

    public void Open()
    {
        // Reset to the first page: the panel and its clip centre both go back to x 0, the rest
        // position of page 0.
        m_nNowPage = 0;
        Vector3 panelPos = m_AdventurerBookPanel.gameObject.transform.localPosition;
        m_AdventurerBookPanel.gameObject.transform.localPosition = new Vector3(0, panelPos.y, panelPos.z);
        m_AdventurerBookPanel.clipRange = new Vector4(0, m_AdventurerBookPanel.clipRange.y, m_AdventurerBookPanel.clipRange.z, m_AdventurerBookPanel.clipRange.w);
        this.gameObject.SetActive(true);

        NGUITools.SetActive(m_ListTitle, true);
        NGUITools.SetActive(m_ListMenu, true);

        // LoadAdventurer must run before checkPageBtn because it sets m_DisplayPage, which the
        // arrow visibility depends on.
        LoadAdventurer();
        checkPageBtn();

        IsOpen = true;

        // Recording the reset position makes the next drag event compare against the page-0 rest
        // position.
        DragPanelRecordPos = m_AdventurerBookPanel.gameObject.transform.localPosition;

        StartCoroutine(MainOpen());
    }

    private void Back()
    {
        // Clearing IsOpen first stops the drag handlers from re-reading the page while the exit
        // animation runs.
        IsOpen = false;

        StartCoroutine(MainLeave("Back"));
    }

    public void TouchBack()
    {
        // A back press first closes an open detail view; only when none is shown does it leave the
        // window.
        if (m_DetailUI.activeInHierarchy)
        {
            DetailClose();
        }
        else
        {
            Back();
        }
    }

    public void ChangeWnd(string pNextWnd)
    {
        IsOpen = false;

        // The value "Back" makes MainLeave reopen the maid window; any other name is loaded as the
        // next window.
        StartCoroutine(MainLeave(pNextWnd));
    }

    private void LoadAdventurer()
    {
        // Rebuilds from scratch each time: old dots and tokens are destroyed and also detached,
        // because Destroy only takes effect at the end of the frame and the old children would
        // still sit under the parents.
        m_PageBtnList.Clear();
        m_AdventurerBookToken.Clear();


        for (int i = 0; i < m_GridObj.transform.childCount; i++)
        {
            Destroy(m_GridObj.transform.GetChild(i).gameObject);
        }
        m_GridObj.transform.DetachChildren();
        for (int i = 0; i < m_Page.transform.childCount; i++)
        {
            Destroy(m_Page.transform.GetChild(i).gameObject);
        }
        m_Page.transform.DetachChildren();
        // Moves the dot row back to world x 0 so the centring shift below does not build up over
        // repeated opens.
        m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0, 0);

        m_DisplayPage = 0;


        int TotalCount = _GAMEDATA_<uint, _BOOKDATA_>.GetMaxCount();

        // Pages needed for TotalCount entries, rounding up, with at least one page: 0 entries give
        // 1 page, 30 give 2, 50 give 2.
        if (TotalCount % 25 != 0 || TotalCount == 0)
        {
            m_DisplayPage = (TotalCount / 25) + 1;
        }
        else
        {
            m_DisplayPage = (TotalCount / 25);
        }

        GameObject Obj = null;

        // The highlighted indicator dot; m_fLastPointPos gives it the x of the last dot with dots
        // 22 units apart, so 3 pages give 44.
        Obj = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        Obj.transform.parent = m_Page.transform;
        m_PageBtnOnControll = Obj.GetComponentInChildren<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
        m_PageBtnOnControll.m_fLastPointPos = 22f * (m_DisplayPage - 1);
        m_PageBtnOnControll.m_AdventurerBook = this;


        Object PagePointPrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");

        PagePoint pagepoint = null;
        // One dot per page, 22 units apart, each holding its page index and a reference back to
        // this window.
        for (int i = 0; i < m_DisplayPage; i++)
        {
            Obj = Instantiate(PagePointPrefab) as GameObject;
            Obj.transform.parent = m_Page.transform;
            Obj.transform.localPosition = new Vector3(22 * i, 0, -1);

            pagepoint = Obj.GetComponent<PagePoint>();
            pagepoint.m_nPage = i;
            pagepoint.m_AdventurerBook = this;

            m_PageBtnList.Add(pagepoint);
        }
        // Shifts the row left by 15 world units per extra dot.
        m_Page.transform.position += new Vector3(-15f * (m_PageBtnList.Count - 1), 0, 0);

        Object TokenPrefab = Resources.Load("THSGUIEx/AdventurerWnd/AdventurBookToken");
        Object NotExpandPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");

        int n = 0;

        // Fills every page except the last with entries taken by index, stopping early at an index
        // with no data; the next loop fills the last page.
        for (int i = 0; i < (m_DisplayPage - 1) * 25; i++)
        {
            var data = _GAMEDATA_<uint, _BOOKDATA_>.GetByIndex(i);

            if (data == null)
                break;

            GameObject mTokenObj = null;

            // n is the running slot number and Num transposes it inside its 5-by-5 page: n 7 gives
            // nInPage 7 and Num 2*5+1 = 11. The position reads the column from Num / 5 and the row
            // from Num % 5, so Num 11 lands in column 2, row 1, which puts the slots n in
            // row-major order.
            int nNowPage = n / 25;
            int nInPage = n % 25;
            int Num = nNowPage * 25 + (nInPage % 5 * 5 + nInPage / 5);

            if (TotalCount == 0)
            {
                mTokenObj = Instantiate(NotExpandPrefab) as GameObject;
                mTokenObj.transform.parent = m_GridObj.transform;
            }
            else
            {
                if (Num < TotalCount)
                {
                    mTokenObj = Instantiate(TokenPrefab) as GameObject;
                    mTokenObj.transform.parent = m_GridObj.transform;

                    AdventurerBookToken mAdventurerToken = mTokenObj.GetComponent<AdventurerBookToken>();
                    mAdventurerToken.SetData(data);
                    mAdventurerToken.m_AdventurerBook = this;

                    m_AdventurerBookToken.Add(data.id, mAdventurerToken);
                }
                else
                {
                    mTokenObj = Instantiate(NotExpandPrefab) as GameObject;
                    mTokenObj.transform.parent = m_GridObj.transform;
                }
            }

            
            // Pages sit 600 units apart, columns 120 apart and rows 115 apart going down; page 1
            // with Num 36 gives x 600 + 240 and y -115.
            mTokenObj.transform.localPosition = new Vector3(nNowPage * 600 + (Num / 5) % 5 * 120, Num % 5 * -115, mTokenObj.transform.localPosition.z);
            mTokenObj.name = Num.ToString() + mTokenObj.name;

            // Buttons that fire on release send their message to this object, so this window's
            // handlers receive the click.
            UIButtonMessage[] mButton = mTokenObj.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < mButton.Length; j++)
            {
                if (mButton[j].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    mButton[j].target = this.gameObject;
                }
            }

            // A token that has a drag detector forwards its drags to this window.
            ListDragDetection detection = mTokenObj.GetComponentInChildren<ListDragDetection>();
            if (detection != null)
            {
                detection.m_AdventurerBook = this;
            }

            n++;
        }

        // Fills the last page up to m_DisplayPage * 25 slots, carrying on from wherever the first
        // loop stopped; indices with no data get a NotExpand placeholder, so the last page always
        // holds 25 slots.
        for (int i = n; i < m_DisplayPage * 25; i++)
        {
            var data = _GAMEDATA_<uint, _BOOKDATA_>.GetByIndex(i);

            GameObject mTokenObj = null;

            int nNowPage = n / 25;
            int nInPage = n % 25;
            int Num = nNowPage * 25 + (nInPage % 5 * 5 + nInPage / 5);

            if (data != null)
            {
                mTokenObj = Instantiate(TokenPrefab) as GameObject;
                mTokenObj.transform.parent = m_GridObj.transform;

                AdventurerBookToken mAdventurerToken = mTokenObj.GetComponent<AdventurerBookToken>();
                mAdventurerToken.SetData(data);
                mAdventurerToken.m_AdventurerBook = this;
                m_AdventurerBookToken.Add(data.id, mAdventurerToken);
            }
            else
            {
                mTokenObj = Instantiate(NotExpandPrefab) as GameObject;
                mTokenObj.transform.parent = m_GridObj.transform;
            }

            mTokenObj.transform.localPosition = new Vector3(nNowPage * 600 + (Num / 5) % 5 * 120, Num % 5 * -115, mTokenObj.transform.localPosition.z);
            mTokenObj.name = Num.ToString() + mTokenObj.name;

            UIButtonMessage[] mButton = mTokenObj.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < mButton.Length; j++)
            {
                if (mButton[j].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    mButton[j].target = this.gameObject;
                }
            }

            ListDragDetection detection = mTokenObj.GetComponentInChildren<ListDragDetection>();
            if (detection != null)
            {
                detection.m_AdventurerBook = this;
            }

            n++;
        }


        // Copies the player's saved records into matching tokens; records whose id has no token
        // are skipped.
        var booklist = GData.PlayerParams.m_AdventurerBookList;
        foreach (var item in booklist)
        {
            AdventurerBookToken token;
            if(m_AdventurerBookToken.TryGetValue(item.Value.uBookID,out token))
            {
                token.inputData(item.Value);
            }
        }
    }

    /// <summary>
    /// Moves one page left unless already on the first page or a slide is running. The dot jumps
    /// straight to its target and m_nNowPage is set here, with IsPageBtn telling ListDrageEffect
    /// not to do either.
    /// </summary>
    private void onLeftPageClick()
    {
        if (m_nNowPage <= 0)
            return;

        if (IsMoving)
            return;

        IsPageBtn = true;

        int nExpPage = m_nNowPage - 1;
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nExpPage * 22, 0, -5);

        // StartCoroutine runs the coroutine up to its first yield at once, so the slide is
        // measured from the current panel position and IsMoving is set before m_nNowPage changes
        // below.
        StartCoroutine(ListDrageEffect(new Vector3((int)(nExpPage * -600), 0, 0), nExpPage - m_nNowPage));
        m_nNowPage = nExpPage;
        checkPageBtn();
    }

    private void onRightPageClick()
    {
        // Same as onLeftPageClick but one page right; the last page is m_DisplayPage - 1.
        if (m_nNowPage >= m_DisplayPage - 1)
            return;

        if (IsMoving)
            return;

        IsPageBtn = true;

        int nExpPage = m_nNowPage + 1;
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nExpPage * 22, 0, -5);

        StartCoroutine(ListDrageEffect(new Vector3((int)(nExpPage * -600), 0, 0), nExpPage - m_nNowPage));
        m_nNowPage = nExpPage;
        checkPageBtn();
    }

    /// <summary>
    /// Hides the left arrow on the first page and the right arrow on the last; with a single page
    /// both are hidden.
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
    /// Called while the indicator dot is dragged. Once the dot is more than half a spacing, 11
    /// units, from the current page's dot and not exactly on a dot, it snaps to the nearer of the
    /// dots below and above: at x 50 with page 0 shown, bac is 6 and nex 16, so page 2 is chosen.
    /// </summary>
    public void PageBtnDrag()
    {
        float DragPos = m_PageBtnOnControll.gameObject.transform.localPosition.x;
        if (Mathf.Abs(DragPos - m_nNowPage * 22f) > 11f && DragPos % 22 != 0f)
        {
            float bac = Mathf.Abs(((int)(DragPos / 22) * 22) - DragPos);
            float nex = Mathf.Abs((((int)(DragPos / 22) + 1) * 22) - DragPos);

            if (bac <= nex)
            {
                PageBtnClick((int)(DragPos / 22));
            }
            else
            {
                PageBtnClick((int)(DragPos / 22) + 1);
            }
        }
    }

    /// <summary>
    /// Slides to any page, ignored while a slide runs; the dot jumps there and m_nNowPage is set
    /// here, so with IsPageBtn set the coroutine does not apply MovePage.
    /// </summary>
    public void PageBtnClick(int nPage)
    {
        if (IsMoving)
            return;

        IsPageBtn = true;
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);

        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
        m_nNowPage = nPage;
        checkPageBtn();
    }

    /// <summary>
    /// Turns a page when the drag event is a flick faster than m_fDragSensitivity or the panel is
    /// pulled more than 250 units from the current page's rest x; a negative delta or a pull to the
    /// left goes to the next page, and there is no turn past the first or last page.
    /// </summary>
    public void Drag(Vector2 Delta)
    {
        if (Mathf.Abs(m_AdventurerBookPanel.gameObject.transform.localPosition.x - (m_nNowPage * -600)) > 250f || Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                if ((Delta.x < -m_fDragSensitivity) && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    // IsPageBtn is false here, so ListDrageEffect moves the dot along and adds
                    // MovePage to m_nNowPage when the slide ends.
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
                }

                if ((Delta.x > m_fDragSensitivity) && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
                }
            }
            else
            {
                if (m_AdventurerBookPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600 - 250 && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
                }
                if (m_AdventurerBookPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600 + 250 && m_nNowPage != 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
                }
            }
        }
        else if (IsOpen && m_AdventurerBookPanel.gameObject.transform.localPosition != DragPanelRecordPos)
        {
            // A small drag only re-reads the page from the panel x, rounding to the nearest page:
            // x -700 gives -1000 / -600 = 1.67, truncated to page 1. Recording the position makes
            // later events with no movement do nothing.
            m_nNowPage = (int)((m_AdventurerBookPanel.gameObject.transform.localPosition.x - 300) / -600);
            m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22, 0, -5);
            DragPanelRecordPos = m_AdventurerBookPanel.gameObject.transform.localPosition;

            checkPageBtn();
        }
    }

    /// <summary>
    /// Called when a drag ends: a panel between pages slides to the nearer multiple of -600. At x
    /// -700, (int)(-700 / -600) is 1, the distance to -600 is 100 and to -1200 is 500, so it goes
    /// to page 1 with MovePage 1 - m_nNowPage. A positive x, such as 100, slides back to 0.
    /// </summary>
    public void Release()
    {
        float DragPos = m_AdventurerBookPanel.gameObject.transform.localPosition.x;
        if ((DragPos) % -600 != 0)
        {
            float bac = Mathf.Abs(((int)(DragPos / -600) * -600) - DragPos);
            float nex = Mathf.Abs((((int)(DragPos / -600) + 1) * -600) - DragPos);

            if (bac <= nex)
            {
                StartCoroutine(ListDrageEffect(new Vector3((int)(DragPos / -600) * -600, 0, 0), (int)(DragPos / -600) - m_nNowPage));
                
            }
            else
            {
                StartCoroutine(ListDrageEffect(new Vector3(((int)(DragPos / -600) + 1) * -600, 0, 0), ((int)(DragPos / -600) + 1) - m_nNowPage));
                
            }


        }
    }

    /// <summary>
    /// Same flick and pull logic as Drag for drags on the list, but the pull distance and page
    /// re-reading use m_ListPanel's position with a 300-unit threshold, while the slide still moves
    /// m_AdventurerBookPanel.
    /// </summary>
    public void SelectAdventurerDrag(Vector2 Delta)
    {
        if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - (m_nNowPage * -600)) > 300f || Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                if ((Delta.x < -m_fDragSensitivity) && m_nNowPage != m_PageBtnList.Count - 1)
                {
                    StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
                }

                if ((Delta.x > m_fDragSensitivity) && m_nNowPage != 0)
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
        else if (IsOpen && m_ListPanel.gameObject.transform.localPosition != DragPanelRecordPos)
        {
            m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300) / -600);
            m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22, 0, -5);
            DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
            checkPageBtn();
        }
    }

    public UILabel m_NameTip;
    public GameObject m_DetailUI;
    public AdventurerBookDetail m_AdventurerDetail;

    /// <summary>
    /// Opens the detail view only for books the player has a record for; other ids do nothing.
    /// </summary>
    public void SelectClick(uint uBookID)
    {
        M2C_DB_ADVENTURERBOOK_DATA data;

        if (GData.PlayerParams.m_AdventurerBookList.TryGetValue(uBookID, out data))
        {
            DetailOpen(data);
        }
    }

    /// <summary>
    /// Shows pName in red through NGUI colour tags for one second; calls while the tip is visible
    /// are ignored, so only one TipOff runs at a time.
    /// </summary>
    public void showNameTip(string pName)
    {
        if (!m_NameTip.gameObject.activeSelf)
        {
            m_NameTip.text = "[FF0000]" + pName + "[-]";
            m_NameTip.gameObject.SetActive(true);
            StartCoroutine(TipOff(1.0f));
        }
    }

    private IEnumerator TipOff(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_NameTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// The main background and main camera are off while the detail view is up and DetailClose
    /// turns them back on; m_NowScene records which layer the back and dialog actions apply to.
    /// </summary>
    public void DetailOpen(M2C_DB_ADVENTURERBOOK_DATA data)
    {
        NGUITools.SetActive(m_MainScreenControll.MainBG2, false);
        GData.m_CameraMain.gameObject.SetActive(false);

        NGUITools.SetActive(m_DetailUI, true);

        m_AdventurerDetail.SetData(data);
        m_AdventurerDetail.SetButtonPhoto(data);

        m_NowScene = Scene.DETAIL;
    }

    private void DetailClose()
    {
        NGUITools.SetActive(m_MainScreenControll.MainBG2, true);
        GData.m_CameraMain.gameObject.SetActive(true);

        NGUITools.SetActive(m_DetailUI, false);

        m_AdventurerDetail.DetailClose();

        m_NowScene = Scene.MAINMENU;
    }

    public enum Scene
    {
            MAINMENU,
            DETAIL,
            TALK,
            RELATION,
    }

    public Scene m_NowScene;

    public GameObject m_TalkWnd;
    public UILabel m_TalkName;
    public UILabel m_TalkContext;
    public UISprite m_TalkPic;

     static System.Collections.Generic.Dictionary<string, int> qq;
     public UISprite[] m_TalkFeeling;

    /// <summary>
    /// In the detail view it opens the talk window for the shown book; from any other scene it
    /// closes the talk window and returns to DETAIL. A missing record, book or dialog entry returns
    /// without changing anything.
    /// </summary>
    private void DialogInner()
    {
        if(m_NowScene == Scene.DETAIL)
        {
            M2C_DB_ADVENTURERBOOK_DATA dbData = m_AdventurerDetail.GetDBBookData();
            if (dbData == null)
                return;

            _BOOKDATA_ bookData = _GAMEDATA_<uint, _BOOKDATA_>.GetData(dbData.uBookID);
            if (bookData == null)
                return;

            _FDIALOGDATA_ dialogData = _GAMEDATA_<uint, _FDIALOGDATA_>.GetData(bookData.uFDialog);
            if (dialogData == null)
                return;

            NGUITools.SetActive(m_TalkWnd, true);
            m_NowScene = Scene.TALK;

            m_TalkPic.atlas = GData.dataLoadManager.LoadObject(bookData.pAtlas).GetComponent<UIAtlas>();
            // The portrait uses the book's sprite name with the head1 suffix and slides in from
            // 650 units left to x 0.
            m_TalkPic.spriteName = bookData.pSprite + "head1";
            m_TalkPic.MakePixelPerfect();
            StartCoroutine(DialogLeftInto(m_TalkPic.transform.gameObject, new Vector3(0, m_TalkPic.transform.localPosition.y, m_TalkPic.transform.localPosition.z), new Vector3(-650, 0, 0)));

            int nOpenCount = 0;
            int nSelect = 0;
            int[] FeelingStep = new int[] { 20, 60, 90, 150, 200, 300, 500, 9999 };

            // nOpenCount counts the leading dialog lines whose uGP threshold is at most the
            // record's nMaxFeeling, stopping at the first one above it: thresholds 0, 50, 100 with
            // feeling 60 give 2. That count bounds the random line choice.
            for (nOpenCount = 0; nOpenCount < dialogData.uGP.Length; nOpenCount++)
            {
                if (dbData.nMaxFeeling < dialogData.uGP[nOpenCount])
                    break;
            }

            nSelect = TELRELIN.Utility.GetRandomInt(0, nOpenCount);

            m_TalkName.text = bookData.pName;
            m_TalkContext.text = dialogData.pDialog[nSelect];

            // The first icon always shows; icon i + 1 shows when the chosen line's uGP exceeds
            // FeelingStep[i] for i from 0 to 6, so the final 9999 is never compared. A uGP of 100
            // passes 20, 60 and 90, lighting icons 0 to 3; m_TalkFeeling needs at least eight
            // entries.
            m_TalkFeeling[0].gameObject.SetActive(true);
            for (int i = 0; i < FeelingStep.Length - 1; i++)
            {
                if (dialogData.uGP[nSelect] > FeelingStep[i])
                {
                    m_TalkFeeling[i + 1].gameObject.SetActive(true);
                }
                else
                {
                    m_TalkFeeling[i + 1].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_NowScene = Scene.DETAIL;
            NGUITools.SetActive(m_TalkWnd, false);
        }
    }

    /// <summary>
    /// Moves Adventurer linearly from StartPos + MoveDis to StartPos over m_fMoveSpeed seconds,
    /// then sets StartPos exactly, since the last frame's factor stays below 1.
    /// </summary>
    private IEnumerator DialogLeftInto(GameObject Adventurer,Vector3 StartPos,Vector3 MoveDis)
    {
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        Adventurer.transform.localPosition = StartPos;
    }

    /// <summary>
    /// Slides the title in from 700 units left and the menu from 850 units below to the world
    /// positions recorded in Init.
    /// </summary>
    private IEnumerator MainOpen()
    {
        Vector3 TitleMovDis = new Vector3(-700, 0, 0);
        Vector3 MenuMovDis = new Vector3(0, -850, 0);

        float fStartTime = Time.time;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {

            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * (1f - fFactor);
            m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * (1f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = ListTitleStartPos;
        m_ListMenu.transform.position = ListMenuStartPos;
    }

    /// <summary>
    /// Reverse of MainOpen, then hides the title, menu and this object. A pNextWnd of "Back"
    /// reopens the maid window; any other value goes to LoadNextWnd and this object's parent is
    /// destroyed.
    /// </summary>
    private IEnumerator MainLeave(string pNextWnd)
    {
        Vector3 TitleMovDis = new Vector3(-700, 0, 0);
        Vector3 MenuMovDis = new Vector3(0, -850, 0);

        float fStartTime = Time.time;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * (fFactor);
            m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis;
        m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis;

        //최종위치 이동후 비활성화
        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);
        this.gameObject.SetActive(false);

        switch (pNextWnd)
        {
            case "Back":
                m_MaidWndControll.StartOpen();
                break;
            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(this.gameObject.transform.parent.gameObject);
                break;
        }
    }

    /// <summary>
    /// Slides the list panel to GoToPosition's x over m_fMoveSpeed seconds; a call made while
    /// IsMoving is set ends at once without effect. MovePage is the page difference, and the dot
    /// travels 22 units per page.
    /// </summary>
    private IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        if (IsMoving == false)
        {
            IsMoving = true;
            Vector3 MovDis = new Vector3(GoToPosition.x - m_AdventurerBookPanel.gameObject.transform.localPosition.x, 0, 0);
            Vector3 BtnMovDis = new Vector3(MovePage * 22, 0, 0);

            Vector3 StartPos = m_AdventurerBookPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;

            float fStartTime = Time.time;
            while ((Time.time - fStartTime) < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_AdventurerBookPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
                // The clip centre is kept at minus the panel x, so the visible window stays put in
                // the parent while the content slides under it.
                m_AdventurerBookPanel.clipRange = new Vector4(-m_AdventurerBookPanel.gameObject.transform.localPosition.x, m_AdventurerBookPanel.clipRange.y, m_AdventurerBookPanel.clipRange.z, m_AdventurerBookPanel.clipRange.w);

                if (!IsPageBtn)
                {
                    m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
                }
                yield return new WaitForEndOfFrame();
            }

            // For a slide started by a drag, the dot lands exactly on its target and the page
            // index moves here; the button handlers already did both.
            if (!IsPageBtn)
            {
                m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowPage += MovePage;
            }
            IsPageBtn = false;

            // Sets the exact target, since the last frame's factor stays below 1.
            m_AdventurerBookPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_AdventurerBookPanel.clipRange = new Vector4(-m_AdventurerBookPanel.gameObject.transform.localPosition.x, m_AdventurerBookPanel.clipRange.y, m_AdventurerBookPanel.clipRange.z, m_AdventurerBookPanel.clipRange.w);
            
            checkPageBtn();
            IsMoving = false;
        }


    }



}
