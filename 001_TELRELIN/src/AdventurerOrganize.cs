/*
 * Runs the adventurer team-organizing screen, which has two views: a swipeable strip of ten
 * two-slot teams (one leader and one mate each) and a paged grid for picking an adventurer to
 * place into a slot. Open shows the team strip. Choosing a leader or mate slot slides the strip
 * out and builds the picker grid through LoadAdventurer. A pick posts a C2M_Organize packet, and
 * UpdateOrganize applies the reply to GData.PlayerParams.m_Team before returning to the team
 * strip. Both views move through coroutines that share the m_bIsMoving and m_bIsPageBtn flags, so
 * only one slide runs at a time and the page index is advanced exactly once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
public class AdventurerOrganize : MonoBehaviour {

    /// <summary>
    /// Team index range is 0..9. Several methods hard-code 9 as the last team instead of using this
    /// constant.
    /// </summary>
    private const int MAX_TEAM_NUMBER = 10;

    /// <summary>
    /// One display widget per team, indexed by team number. SetTeamData fills the leader and mate
    /// halves from the 20 entries of PlayerParams.m_Team.
    /// </summary>
    public SetTeamData[] m_TeamList = new SetTeamData[MAX_TEAM_NUMBER];

    /// <summary>
    /// Used as a duration in seconds for every slide animation, not as a speed. Each coroutine
    /// divides elapsed time by it to get a 0..1 progress factor.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    /// <summary>
    /// Decides what TouchBack and ChangeScene do. Open sets ORGANIZE and ListOpen sets
    /// SELECTADVENTURER.
    /// </summary>
    public enum Scene
    {
        ORGANIZE = 0, SELECTADVENTURER,ORDER
    }
    #region Components Reference
    public GameObject m_OrgTitle;
    public GameObject m_OrgMenu;
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public GameObject m_Page;
    public UIPanel m_OrgPanel;
    public UIPanel m_ListPanel;
    public UILabel m_OrderLabel;
    public GameObject m_Grid;
    public UILabel m_TeamEffect;
    public UILabel m_TeamEffectExplain;
    #endregion
    #region ReferenceValues
    /// <summary>
    /// Captured once in Init before the panels are pushed off-screen. The open/leave coroutines
    /// slide between these resting positions and offset copies of them.
    /// </summary>
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;
    private Vector3 m_ListTitleStartPos;
    private Vector3 m_ListMenuStartPos;
    private Vector3 m_OrgPanelStartPos;
    private Vector3 m_ListPanelStartPos;
    /// <summary>
    /// Last panel position that the drag handlers acted on. A drag callback recomputes the current
    /// team or page only when the panel has moved from here.
    /// </summary>
    private Vector3 m_DragPanelRecordPos;
    /// <summary>
    /// Original NGUI clip rectangles. They are restored when a view is closed so the next open
    /// starts unscrolled.
    /// </summary>
    private Vector4 m_OrgPanelClip;
    private Vector4 m_ListPanelClip;
	#endregion
    #region LinkItem
    public MainScreenControll m_MainScreenControll;
    public AdventurerWndControll m_AdventurerWndControll;
    public PageBtnOnControll m_OrgPageBtnControll;
	public Order m_Order;
	#endregion
	#region Values
	/// <summary>
	/// True when the picker was entered for the leader slot and false for the mate slot.
	/// SelectClick uses it to choose the even or odd m_Team position.
	/// </summary>
	private bool m_bIsLeader = true;
    private List<PagePoint> m_PageBtnList = new List<PagePoint>();
    /// <summary>
    /// Keyed by the adventurer's index in the filtered list, so keys run 0..count-1.
    /// AdventurerListUpdate relies on this to rebind sets by position.
    /// </summary>
    private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>(); 
    private PageBtnOnControll m_PageBtnOnControll;
    public float m_fDragSensitivity = 10.0f;
    /// <summary>
    /// Team currently centred in the strip. The strip panel rests at x = m_nNowTeam * -650.
    /// </summary>
    private int m_nNowTeam;
    /// <summary>
    /// Picker page currently shown. The list panel rests at x = m_nNowPage * -600.
    /// </summary>
    private int m_nNowPage;
	private bool m_bIsOpen;
	/// <summary>
	/// Set by page-button handlers that have already moved the indicator and assigned the new
	/// index. It tells the drag coroutines not to animate the indicator or add the move count
	/// again.
	/// </summary>
	private bool m_bIsPageBtn;
	/// <summary>
	/// Guard shared by DragEffect and ListDrageEffect. While it is set, a new slide request does
	/// nothing and the button handlers return early.
	/// </summary>
	private bool m_bIsMoving;
    /// <summary>
    /// Number of picker pages. It is computed from the total adventurer count, not from the
    /// filtered list.
    /// </summary>
    private int m_DisplayPage;
	#endregion
	
	//	UIGRID增加page按鈕
	public  GameObject m_LeftPageBtn;
    public  GameObject m_RightPageBtn;	
	public  GameObject m_LeftPageBtn2;
    public  GameObject m_RightPageBtn2;
	public  UILabel m_BackLabel;
	
	public Scene m_NowScene;
	
	public float m_fMoveSpeed2 = 0.25f;
	
    /// <summary>
    /// All start positions must be captured before anything moves, so Init runs in Awake rather
    /// than in Open.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Records the resting layout, then pushes both titles and menus off-screen and hides them. The
    /// open coroutines slide them back from these offsets.
    /// </summary>
    private void Init()
    {
        m_TitleStartPos = m_OrgTitle.transform.position;
        m_MenuStartPos = m_OrgMenu.transform.position;
        m_ListTitleStartPos = m_ListTitle.transform.position;
        m_ListMenuStartPos = m_ListMenu.transform.position;
        m_OrgPanelStartPos = m_OrgPanel.gameObject.transform.localPosition;
        m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
        m_OrgPanelClip = m_OrgPanel.clipRange;
        m_ListPanelClip = m_ListPanel.clipRange;
        m_OrgTitle.transform.position += new Vector3(-400, 0, 0);
        m_OrgMenu.transform.position += new Vector3(700, 0, 0);
        m_ListTitle.transform.position += new Vector3(-700, 0, 0);
        m_ListMenu.transform.position += new Vector3(0, -850, 0);
        NGUITools.SetActive(m_OrgTitle, false);
        NGUITools.SetActive(m_OrgMenu, false);
        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);
		m_Order.gameObject.SetActive(false);
        // For the listed Japanese server and setting combinations only, the back button's label is
        // replaced with string-table entry 1070.
        if ((GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS)
            || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            m_BackLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1070).pString;
        }
    }

    /// <summary>
    /// Plays the leave animation of whichever view is showing. The target window name is then
    /// passed to the main screen, and this window is destroyed.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        if (m_NowScene == Scene.ORGANIZE)
            StartCoroutine(LeaveEffect(pNextWnd));
        else
            StartCoroutine(ListLeaveEffect(pNextWnd));
    }

    /// <summary>
    /// The back button's effect depends on the view: it leaves the screen from the team strip,
    /// returns to the strip from the picker, or toggles the order list.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.ORGANIZE:
                Leave();
                break;
            case Scene.SELECTADVENTURER:
                ListLeave();
                break;
			case Scene.ORDER:
				m_Order.OrderListTouch();
				break;
            default:
                break;
        }
    }

    /// <summary>
    /// Entry point for the team strip. It saves the panel position as the drag baseline, refreshes
    /// all ten team widgets and the current team's effect text, then slides the title and menu in.
    /// </summary>
    public void Open()
    {
        m_NowScene = Scene.ORGANIZE;
        m_bIsOpen = true;
        m_DragPanelRecordPos = m_OrgPanel.gameObject.transform.localPosition;
        NGUITools.SetActive(m_OrgTitle, true);
        NGUITools.SetActive(m_OrgMenu, true);
        SetTeamData();
        SetTeamEffect(m_nNowTeam);
		//	UIGRID換頁
        checkPageBtn2();
        StartCoroutine(OpenEffect());
    }

    /// <summary>
    /// Walks all 20 team slots. _ADVENTURERDATA_ maps each slot to its team widget and to the
    /// leader or mate half. A slot whose stored ID is not in the adventurer list, including an ID
    /// of 0, has that half hidden.
    /// </summary>
    private void SetTeamData()
    {
        for (int i = 0; i < 20; i++)
        {
            M2C_DB_ADVENTURER_DATA data = new M2C_DB_ADVENTURER_DATA();
            int nTeamNumber = _ADVENTURERDATA_.GetTeamNumber(i);
            if(GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[i], out data))
            {
                if (_ADVENTURERDATA_.IsLeader(i))
                {
                    m_TeamList[nTeamNumber].LeaderDataShow(true);
                    m_TeamList[nTeamNumber].SetLeader(data);
                }
                else
                {
                    m_TeamList[nTeamNumber].TeammateDataShow(true);
                    m_TeamList[nTeamNumber].SetTeammate(data);
                }
            }
            else if (_ADVENTURERDATA_.IsLeader(i))
            {
                m_TeamList[nTeamNumber].LeaderDataShow(false);
            }
            else
            {
                m_TeamList[nTeamNumber].TeammateDataShow(false);
            }
        }
    }

    /// <summary>
    /// Shows the order panel and toggles its sort list.
    /// </summary>
    private void OrderClick()
    {
		NGUITools.SetActive(m_Order.gameObject,true);
        m_Order.OrderListTouch();
    }

    /// <summary>
    /// Clearing m_bIsOpen stops OrganizeDrag and SelectAdventurerDrag from updating the current
    /// team during the exit slide.
    /// </summary>
    public void Leave()
    {
        m_bIsOpen = false;
        StartCoroutine(LeaveEffect("Back"));
    }

    /// <summary>
    /// Called with the drag delta while the strip is dragged. A fast swipe (|Delta.x| above the
    /// sensitivity) or a drag past half a team width (325) slides to the neighbouring team.
    /// Otherwise the current team is recomputed from the panel position.
    /// </summary>
    public void OrganizeDrag(Vector2 Delta)
    {
        // Example: with m_nNowTeam 2 the resting x is -1300. At x -1700 the offset is 400, which
        // is over 325, so the strip moves on to team 3.
        if (Mathf.Abs(m_OrgPanel.gameObject.transform.localPosition.x - m_nNowTeam * -650) > 325 || Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
			if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
			{
				// A negative delta means the finger moved left, which reveals the next team. Teams
				// 9 and 0 block further movement in each direction.
				if(Delta.x < -m_fDragSensitivity && m_nNowTeam != 9)
				{
					StartCoroutine(DragEffect(new Vector3((m_nNowTeam + 1) * -650, 0, 0), 1));
				}
				if(Delta.x > m_fDragSensitivity && m_nNowTeam != 0)
				{
					StartCoroutine(DragEffect(new Vector3((m_nNowTeam - 1) * -650, 0, 0), -1));
				}
			}
			else
			{
		        if (m_OrgPanel.gameObject.transform.localPosition.x <= m_nNowTeam * -650 - 325 && m_nNowTeam != 9)
                {
					StartCoroutine(DragEffect(new Vector3((m_nNowTeam + 1) * -650, 0, 0), 1));
                }
		        if (m_OrgPanel.gameObject.transform.localPosition.x >= m_nNowTeam * -650 + 325 && m_nNowTeam != 0)
                {
					StartCoroutine(DragEffect(new Vector3((m_nNowTeam - 1) * -650, 0, 0), -1));
                }
			}
        }
        else if (m_bIsOpen && m_OrgPanel.gameObject.transform.localPosition != m_DragPanelRecordPos)
        {
            // Subtracting half a width before dividing by -650 rounds to the nearest team.
            // Example: x -900 gives (-900-325)/-650 = 1.88, which truncates to team 1.
            m_nNowTeam = (int)((m_OrgPanel.gameObject.transform.localPosition.x - 325) / -650);
			m_OrgPageBtnControll.gameObject.transform.localPosition = new Vector3(m_nNowTeam * 30, 0, -5);
            m_DragPanelRecordPos = m_OrgPanel.gameObject.transform.localPosition;
            SetTeamEffect(m_nNowTeam);
			checkPageBtn2();
        }
    }

    /// <summary>
    /// Pressing a page dot jumps straight to a team. The dot and m_nNowTeam are set here, so
    /// m_bIsPageBtn stops DragEffect from applying nTeam - m_nNowTeam a second time.
    /// </summary>
    public void OrgPageBtnClick(int nTeam)
    {
        if (m_bIsMoving)
            return;
		//	UIGRID換頁
        m_bIsPageBtn = true;
		m_OrgPageBtnControll.gameObject.transform.localPosition = new Vector3(nTeam * 30, 0, -5);
        // DragEffect runs up to its first yield inside StartCoroutine, so it reads the panel start
        // position before m_nNowTeam changes below.
        StartCoroutine(DragEffect(new Vector3((int)(nTeam * -650), 0, 0), nTeam - m_nNowTeam));
        m_nNowTeam = nTeam;
		checkPageBtn2();
    }
	
	//	UIGRID換頁
	private void onLeftPageClick2()
	{
		if(m_nNowTeam <= 0 || m_bIsMoving)
			return;
		
		m_bIsPageBtn = true;
		int nTeam = m_nNowTeam - 1;
		
		m_OrgPageBtnControll.gameObject.transform.localPosition = new Vector3(nTeam * 30, 0, -5);
        StartCoroutine(DragEffect(new Vector3((int)(nTeam * -650), 0, 0), nTeam - m_nNowTeam));
        m_nNowTeam = nTeam;
		checkPageBtn2();
	}
	
	//	UIGRID換頁
	private void onRightPageClick2()
	{
		if(m_nNowTeam >= 9 || m_bIsMoving)
			return;
		
		m_bIsPageBtn = true;
		int nTeam = m_nNowTeam + 1;
		
		m_OrgPageBtnControll.gameObject.transform.localPosition = new Vector3(nTeam * 30, 0, -5);
        StartCoroutine(DragEffect(new Vector3((int)(nTeam * -650), 0, 0), nTeam - m_nNowTeam));
        m_nNowTeam = nTeam;
		checkPageBtn2();
	}
	
	//	UIGRID換頁
	private void checkPageBtn2()
	{
		if (m_nNowTeam <= 0)
		{
			NGUITools.SetActive(m_LeftPageBtn2.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_LeftPageBtn2.transform.gameObject, true);
		}
		
		if (m_nNowTeam >= 9 )
		{
			NGUITools.SetActive(m_RightPageBtn2.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_RightPageBtn2.transform.gameObject, true);
		}
	}

    /// <summary>
    /// On release, snaps the strip to the nearer whole team. Example: x -900 truncates to 1; the
    /// distance to -650 is 250 and to -1300 is 400, so it snaps to -650 and the team changes by 1 -
    /// m_nNowTeam.
    /// </summary>
    public void OrgRelease()
    {
        float fPosition = m_OrgPanel.gameObject.transform.localPosition.x;
        // A position that is an exact multiple of -650 is already at rest, so no slide starts.
        if (fPosition % -650 != 0)
        {
            float fRight = Mathf.Abs(((int)(fPosition / -650)) * -650 - fPosition);
            float fLeft = Mathf.Abs((((int)(fPosition / -650)) + 1) * -650 - fPosition);
            if (fRight <= fLeft)
            {
				StartCoroutine(DragEffect(new Vector3((int)(fPosition / -650) * -650, 0, 0), (int)(fPosition / -650) - m_nNowTeam));
            }
            else
            {
				StartCoroutine(DragEffect(new Vector3(((int)(fPosition / -650) + 1) * -650, 0, 0), ((int)(fPosition / -650) + 1) - m_nNowTeam));
            }
        }
    }

    /// <summary>
    /// Records that the leader slot is being filled, then leaves the strip. LeaveEffect opens the
    /// picker through ListOpen.
    /// </summary>
    private void LeaderSelect()
    {
        m_bIsLeader = true;
        StartCoroutine(LeaveEffect("AdventurerSelect"));
    }

    private void MateSelect()
    {
        m_bIsLeader = false;
        StartCoroutine(LeaveEffect("AdventurerSelect"));
    }

    /// <summary>
    /// Shows the team effect from the leader slot (index nTeamNumber * 2). String 424 is formatted
    /// with the leader's peculiarity name. The name is wrapped in an NGUI colour tag when it equals
    /// the adventurer's own base peculiarity. Both labels are cleared when there is no leader or
    /// the data is missing.
    /// </summary>
    private void SetTeamEffect(int nTeamNumber)
    {
        M2C_DB_ADVENTURER_DATA data = new M2C_DB_ADVENTURER_DATA();
        if (GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[nTeamNumber * 2],out data))
        {
            _PECULIARITYDATA_ pec = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
            _ADVENTURERDATA_ add = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
            _STRINGDATA_ str = _GAMEDATA_<uint, _STRINGDATA_>.GetData(424);
            if (str != null && pec != null)
            {
                string PecUliarityTex = pec.pName;
				if (data.uPecuiliarity == add.uPeculiarity)
					PecUliarityTex = "[E4A61B]" + PecUliarityTex + "[-]";
                m_TeamEffect.text = string.Format(str.pString, PecUliarityTex);
                m_TeamEffectExplain.text = pec.pDetail;
            }
            else
            {
                m_TeamEffect.text = string.Empty;
                m_TeamEffectExplain.text = string.Empty;
            }
        }
        else
        {
            m_TeamEffect.text = string.Empty;
            m_TeamEffectExplain.text = string.Empty;
        }
    }
	
	#region AdventurerList  

    /// <summary>
    /// Opens the picker at page 0. It rebuilds the grid, shows the current sort order label,
    /// records the drag baseline and slides the list in.
    /// </summary>
    private void ListOpen()
    {
        NGUITools.SetActive(m_ListTitle, true);
		NGUITools.SetActive(m_ListMenu, true);
        m_NowScene = Scene.SELECTADVENTURER;
        m_nNowPage = 0;
        LoadAdventurer();
        m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
        m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		//	UIGRID換頁
		checkPageBtn();
        StartCoroutine(ListOpenEffect());
    }

    /// <summary>
    /// Rebuilds the picker from scratch. It creates a page-dot row and a sliding indicator, then 20
    /// cells per page: an adventurer cell for each entry of the filtered list and a placeholder
    /// cell after it. Every cell's release buttons and drag detector are pointed back at this
    /// component.
    /// </summary>
    private void LoadAdventurer()
    {
        m_PageBtnList.Clear();
        m_AdventurerSetList.Clear();
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame. Detaching the children makes sure the
        // new cells below are the only children the loops and grid see.
        m_Grid.transform.DetachChildren();
        for (int i = 0; i < m_Page.transform.childCount; i++)
        {
            Destroy(m_Page.transform.GetChild(i).gameObject);
        }
        m_Page.transform.DetachChildren();
        // Adding the negated x moves the dot row back to world x 0 before it is re-centred for the
        // new page count.
        m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0, 0);
        m_DisplayPage = 0;
        // Rounds up to whole pages of 20 and keeps at least one page. Example: 45 adventurers give
        // 3 pages, 40 give 2, and 0 gives 1.
        if(GData.PlayerParams.m_AdventurerList.Count % 20 != 0 || GData.PlayerParams.m_AdventurerList.Count == 0)
        {
            m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20 + 1;
        }
        else
        {
            m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20;
        }
        GameObject instance = null;
        instance = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
        instance.transform.parent = m_Page.transform;
        m_PageBtnOnControll = instance.GetComponent<PageBtnOnControll>();
        m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
        // Tells the indicator where the last dot sits. Dots are 30 apart, so with 3 pages this is
        // 60.
        m_PageBtnOnControll.m_fLastPointPos = 30 * (m_DisplayPage - 1);
        m_PageBtnOnControll.m_AdventurerOrganize = this;
        Object PagePointPrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
        PagePoint pagePoint = null;
        for (int i = 0; i < m_DisplayPage; i++)
        {
            instance = Instantiate(PagePointPrefab) as GameObject;
            instance.transform.parent = m_Page.transform;
            instance.transform.localPosition = new Vector3(30 * i, 0, -1);
            pagePoint = instance.GetComponent<PagePoint>();
            pagePoint.m_nPage = i;
            pagePoint.m_AdventurerOrganize = this;
            m_PageBtnList.Add(pagePoint);
        }
        // Centres the dot row. Example: 3 dots at 0, 30 and 60 shift left by 30, ending at -30, 0
        // and 30.
        m_Page.transform.position += new Vector3(-15 * (m_PageBtnList.Count - 1), 0, 0);
        List<M2C_DB_ADVENTURER_DATA> allAdventurerList = GData.PlayerParams.GetAdventurerList();
        List<M2C_DB_ADVENTURER_DATA> otherAdventurerList = new List<M2C_DB_ADVENTURER_DATA>();
        bool isOrg = false;
        // Keeps only adventurers that appear in no team slot and do not have flag bit 16384 set.
        // The flag is tested inside the slot loop.
        foreach (M2C_DB_ADVENTURER_DATA data in allAdventurerList)
        {
            isOrg = false;
            for (int i = 0; i < GData.PlayerParams.m_Team.Length; i++)
            {
                if (GData.PlayerParams.m_Team[i] == data.lUniqueID || (data.uFlag & 16384u) != 0)
                {
                    isOrg = true;
                    break;
                }
            }
            if (!isOrg)
            {
                otherAdventurerList.Add(data);
            }
        }
        int nNowLoadPage = 0;

        Object AdventurerPrefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        Object NotExpand = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
        for (int i = 0; i < m_DisplayPage * 20; i++)
        {
            instance = null;
            nNowLoadPage = i / 20;
            int nNowLoad = i % 20;
            // Cells are created down each column (4 rows) and then across 5 columns, but the list
            // index is row-major. Example: the 6th cell (nNowLoad 5) is row 1, column 1, which is
            // list index 6.
            int nAdventurerListNumber = nNowLoadPage * 20 + (nNowLoad % 4 * 5 + nNowLoad / 4);
            if (nAdventurerListNumber < otherAdventurerList.Count)
            {
                instance = Instantiate(AdventurerPrefab) as GameObject;
                instance.transform.parent = m_Grid.transform;
                AdventurerSet Adv_Set = instance.GetComponent<AdventurerSet>();
                Adv_Set.m_AdventurerOrganize = this;
                Adv_Set.SetData(otherAdventurerList[nAdventurerListNumber]);
                m_AdventurerSetList.Add(nAdventurerListNumber,Adv_Set);
            }
            else
            {
                instance = Instantiate(NotExpand) as GameObject;
                instance.transform.parent = m_Grid.transform;
            }
            // Places a cell at column index % 5 times 120 and row (index / 5) % 4 times -115,
            // offset by 600 per page. Example: index 26 sits on page 1 at x 720, y -115.
            instance.transform.localPosition = new Vector3(nNowLoadPage * 600 + nAdventurerListNumber % 5 * 120, nAdventurerListNumber / 5 % 4 * -115, instance.transform.localPosition.z);
            // Prefixing the list index keeps the names of the recreated cells distinct.
            instance.name = nAdventurerListNumber.ToString() + instance.name;
            UIButtonMessage[] btnMessages = instance.GetComponentsInChildren<UIButtonMessage>();
            for (int j = 0; j < btnMessages.Length; j++)
            {
                // Only release-triggered button messages are redirected here, so a tap on a cell
                // reaches this component's handlers.
                if (btnMessages[j].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    btnMessages[j].target = this.gameObject;
                }
            }
            ListDragDetection mDrag = instance.GetComponentInChildren<ListDragDetection>();
            if (mDrag != null)
            {
                mDrag.m_AdventurerOrganize = this;
            }
        }
    }
	
	// UIGrid add page button
	private void onLeftPageClick ()
	{
		if(m_nNowPage <= 0 || m_bIsMoving)
		{
			return;
		}
		
		m_bIsPageBtn = true;
		int nPage = m_nNowPage - 1;
		
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 30, 0, -5);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
        m_nNowPage = nPage;
		checkPageBtn();
	}
	
	// UIGrid add page button
	private void onRightPageClick()
	{
		if(m_nNowPage >= m_DisplayPage - 1 || m_bIsMoving)
		{
			return;
		}
		
		m_bIsPageBtn = true;
		int nPage = m_nNowPage + 1;
		
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 30, 0, -5);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
        m_nNowPage = nPage;
		checkPageBtn();
	}
	
	//	UIGrid add page button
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
		
		if (m_nNowPage >= m_DisplayPage- 1 )
		{
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
		}
	}

    /// <summary>
    /// Returns from the picker to the team strip. ListLeaveEffect with an empty name resets the
    /// list panel and calls Open.
    /// </summary>
    private void ListLeave()
    {
        m_NowScene = Scene.ORGANIZE;
        StartCoroutine(ListLeaveEffect(string.Empty));
    }

    /// <summary>
    /// Sends the placement request. The slot index is team * 2 plus 1 for the mate. Example: the
    /// mate of team 3 is slot 7. Local state changes only in UpdateOrganize.
    /// </summary>
    public void SelectClick(M2C_DB_ADVENTURER_DATA data)
    {
        if (data == null)
        {
            return;
        }
        int nTeamNextLast = m_bIsLeader ? 0 : 1;
        C2M_Organize c2mOrganize = new C2M_Organize() { lAdventurerID = data.lUniqueID, nTeamPos = m_nNowTeam * 2 + nTeamNextLast };
        NetworkTask.PostPacket(c2mOrganize);
    }

    /// <summary>
    /// Applies a confirmed placement. It clears the team flag of whoever held the slot, stores the
    /// new ID, marks the newcomer's flag and returns to the strip. Slot 0 is the main leader, so
    /// that case also updates the main screen and m_lLeader.
    /// </summary>
    public void UpdateOrganize(M2C_Organize data)
    {
        M2C_DB_ADVENTURER_DATA tokenPrevious = new M2C_DB_ADVENTURER_DATA();
        if (GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[data.nTeamPos], out tokenPrevious))
        {
			_ADVENTURERDATA_.SetTeam(data.nTeamPos, false, ref tokenPrevious.uFlag);
        }
        GData.PlayerParams.m_Team[data.nTeamPos] = data.lAdventurerID;
        if (data.nTeamPos == 0)
        {
            m_MainScreenControll.UpdateLeader(data.lAdventurerID);
            GData.PlayerParams.m_lLeader = data.lAdventurerID;
        }
		_ADVENTURERDATA_.SetTeam(data.nTeamPos, true, ref GData.PlayerParams.m_AdventurerList[data.lAdventurerID].uFlag);
        ListLeave();
    }

    /// <summary>
    /// Picker counterpart of OrganizeDrag. Pages are 600 wide with a 300 half-width threshold, and
    /// the last page is m_PageBtnList.Count - 1 instead of a fixed 9.
    /// </summary>
    public void SelectAdventurerDrag(Vector2 Delta)
    {
        if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600) > 300 || Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
			if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
			{
				if(Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count - 1)
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
				}
				if(Delta.x > m_fDragSensitivity && m_nNowPage != 0)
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
		else if (m_bIsOpen && m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos)
        {
		    // Rounds to the nearest page as in OrganizeDrag. Example: x -700 gives (-700-300)/-600
		    // = 1.67, which truncates to page 1.
		    m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300) / -600);
			m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 30, 0, -5);
            m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
			//	UIGRID換頁
			checkPageBtn();
		}
    }

    /// <summary>
    /// Dot-button jump to a page. As with OrgPageBtnClick, the indicator and m_nNowPage are set
    /// here, so the slide does not add the page difference again.
    /// </summary>
    public void PageBtnClick(int nPage)
    {
        if (m_bIsMoving)
            return;
		//	UIGRID換頁
        m_bIsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 30, 0, -5);
        StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
        m_nNowPage = nPage;
		checkPageBtn();
    }

    /// <summary>
    /// Snaps the picker to the nearer whole page on release. Example: x -1000 truncates to 1; the
    /// distance to -600 is 400 and to -1200 is 200, so it snaps to -1200.
    /// </summary>
    public void Release()
    {
        float fPosition = m_ListPanel.gameObject.transform.localPosition.x;
        if (fPosition % -600 != 0)
        {
            float fRight = Mathf.Abs(((int)(fPosition / -600)) * -600 - fPosition);
            float fLeft = Mathf.Abs((((int)(fPosition / -600)) + 1) * -600 - fPosition);
            if (fRight <= fLeft)
            {
				StartCoroutine(ListDrageEffect(new Vector3((int)(fPosition / -600) * -600, 0, 0), (int)(fPosition / -600) - m_nNowPage));
			}
            else
            {
				StartCoroutine(ListDrageEffect(new Vector3(((int)(fPosition / -600) + 1) * -600, 0, 0), ((int)(fPosition / -600) + 1) - m_nNowPage));
            }
        }
    }
	#endregion

    /// <summary>
    /// Asks the server to empty the team currently shown. Local state is changed by
    /// UpdateClearTeam.
    /// </summary>
    private void ClearTeam()
    {
        C2M_ClearTeam c2mClearTeam = new C2M_ClearTeam() { nTeam = m_nNowTeam };
        NetworkTask.PostPacket(c2mClearTeam);
    }

    /// <summary>
    /// Clears the leader and mate slots of the reported team by resetting their flags and setting
    /// the IDs to 0. Team 0's leader is kept, so only its mate is removed. Afterwards the widgets
    /// and the effect text are redrawn.
    /// </summary>
    public void UpdateClearTeam(M2C_ClearTeam protocol)
    {
        M2C_DB_ADVENTURER_DATA removeleader = new M2C_DB_ADVENTURER_DATA();
        if (protocol.nTeam != 0 && GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[protocol.nTeam * 2], out removeleader))
        {
			_ADVENTURERDATA_.SetTeam(protocol.nTeam * 2, false, ref removeleader.uFlag);
            GData.PlayerParams.m_Team[protocol.nTeam * 2] = 0;
        }
        M2C_DB_ADVENTURER_DATA removemate = new M2C_DB_ADVENTURER_DATA();
        if (GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[protocol.nTeam * 2 + 1], out removemate))
        {
			_ADVENTURERDATA_.SetTeam(protocol.nTeam * 2 + 1, false, ref removemate.uFlag);
            GData.PlayerParams.m_Team[protocol.nTeam * 2 + 1] = 0;
        }
        SetTeamData();
        SetTeamEffect(m_nNowTeam);
    }

    /// <summary>
    /// Re-binds the existing cells to a freshly ordered filtered list, for example after the sort
    /// order changes, without rebuilding the grid. When the filtered count differs from the number
    /// of cells, nothing is updated.
    /// </summary>
    public void AdventurerListUpdate()
    {
        List<M2C_DB_ADVENTURER_DATA> allAdventurerList = GData.PlayerParams.GetAdventurerList();
        List<M2C_DB_ADVENTURER_DATA> otherAdventurerList = new List<M2C_DB_ADVENTURER_DATA>();
        bool isOrg = false;
        foreach (M2C_DB_ADVENTURER_DATA data in allAdventurerList)
        {
            isOrg = false;
            for (int i = 0; i < GData.PlayerParams.m_Team.Length; i++)
            {
                if (GData.PlayerParams.m_Team[i] == data.lUniqueID || (data.uFlag & 16384u) != 0)
                {
                    isOrg = true;
                    break;
                }
            }
            if (!isOrg)
            {
                otherAdventurerList.Add(data);
            }
        }

        if (otherAdventurerList.Count == m_AdventurerSetList.Count)
        {
            m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
            for (int i = 0; i < m_AdventurerSetList.Count; i++)
            {
                // SortedList's indexer takes a key. The keys are the list indices 0..count-1, so
                // this matches cell i with entry i.
                m_AdventurerSetList[i].SetData(otherAdventurerList[i]);
            }
        }
    }

    /// <summary>
    /// Slides the strip's title and menu from their Init offsets back to rest. Example: with
    /// m_fMoveSpeed 0.1, after 0.05 s the factor is 0.5 and the title sits 200 units left of rest.
    /// </summary>
    private IEnumerator OpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
        Vector3 MenuMoveDis = new Vector3(700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_OrgTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_OrgMenu.transform.position = m_MenuStartPos + MenuMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        // The loop ends before the factor reaches 1, so the final positions are set exactly here.
        m_OrgTitle.transform.position = m_TitleStartPos;
        m_OrgMenu.transform.position = m_MenuStartPos;
        yield break;
    }

    /// <summary>
    /// Slides the strip out, then routes by name: "Back" resets the strip to team 0 and reopens the
    /// adventurer window, "AdventurerSelect" opens the picker, and any other name loads that window
    /// and destroys this one.
    /// </summary>
    private IEnumerator LeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
        Vector3 MenuMoveDis = new Vector3(700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_OrgTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            m_OrgMenu.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_OrgTitle.transform.position = m_TitleStartPos + TitleMoveDis;
        m_OrgMenu.transform.position = m_MenuStartPos + MenuMoveDis;
        switch (pNextWnd)
        {
            case "Back":
                NGUITools.SetActive(m_OrgTitle, false);
                NGUITools.SetActive(m_OrgMenu, false);
                m_OrgPanel.transform.localPosition = m_OrgPanelStartPos;
                m_OrgPanel.clipRange = m_OrgPanelClip;
                m_nNowTeam = 0;
                m_AdventurerWndControll.StartOpen();
                break;
            case "AdventurerSelect":
                NGUITools.SetActive(m_OrgTitle, false);
                NGUITools.SetActive(m_OrgMenu, false);
                ListOpen();
                break;
            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_AdventurerWndControll.gameObject);
                break;
        }
        yield break;
    }

    /// <summary>
    /// Slides the strip panel to GoToPosition over m_fMoveSpeed. MoveTeam is the number of teams
    /// moved, used for the indicator and the team index. A call that arrives while another slide is
    /// running ends at once without moving anything.
    /// </summary>
    private IEnumerator DragEffect(Vector3 GoToPosition, int MoveTeam)
    {
        if (!m_bIsMoving)
        {
            m_bIsMoving = true;
            Vector3 MovDis = new Vector3(GoToPosition.x - m_OrgPanel.gameObject.transform.localPosition.x, 0, 0);
			Vector3 BtnMovDis = new Vector3(MoveTeam * 30, 0, 0);
            Vector3 StartPos = m_OrgPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_OrgPageBtnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_OrgPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
                // NGUI clipping is in the panel's local space. Setting the clip centre x to
                // -localPosition.x keeps the visible window fixed on screen while the content
                // moves.
                m_OrgPanel.clipRange = new Vector4(-m_OrgPanel.gameObject.transform.localPosition.x, m_OrgPanel.clipRange.y, m_OrgPanel.clipRange.z, m_OrgPanel.clipRange.w);
				if(!m_bIsPageBtn)
					m_OrgPageBtnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
                yield return new WaitForEndOfFrame();
            }
			// In a drag-driven slide the team index is advanced only after the motion finishes. A
			// button-driven slide has already set it.
			if(!m_bIsPageBtn)
			{
				m_OrgPageBtnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
	            m_nNowTeam += MoveTeam;
			}
			m_bIsPageBtn = false;
            m_OrgPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_OrgPanel.clipRange = new Vector4(-m_OrgPanel.gameObject.transform.localPosition.x, m_OrgPanel.clipRange.y, m_OrgPanel.clipRange.z, m_OrgPanel.clipRange.w);
            SetTeamEffect(m_nNowTeam);
			//	UIGRID換頁
			checkPageBtn2();
			m_bIsMoving = false;
        }
        yield break;
    }

    /// <summary>
    /// Slides the picker's title and menu in from their offsets.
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
        yield break;
    }

    /// <summary>
    /// Slides the picker out. An empty name resets the list panel and reopens the strip, and any
    /// other name loads that window and destroys this one.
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
            m_ListPanel.transform.localPosition = m_ListPanelStartPos;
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
    /// Picker version of DragEffect. It moves the list panel and page indicator by 600 and 30 per
    /// page and follows the same m_bIsMoving and m_bIsPageBtn rules.
    /// </summary>
    private IEnumerator ListDrageEffect(Vector3 GoToPosition,int MovePage)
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
                m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
				if(!m_bIsPageBtn)
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				yield return new WaitForEndOfFrame();
            }
			if(!m_bIsPageBtn)
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowPage += MovePage;
			}
			m_bIsPageBtn = false;
            m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
			//	UIGRID換頁
			checkPageBtn();
			m_bIsMoving = false;
        }
        yield break;
    }
}
