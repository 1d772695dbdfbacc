/*
 * Runs a Unity screen where the player picks a main adventurer and a sacrifice adventurer,
 * previews how the sacrifice's first skill would change the main's skills, and then posts a
 * C2M_SkillCombine request. Open slides in the main menu. onSetMainAdventurer and
 * onSetSacAdventurer call ListOpen, and LoadAdventurer builds a paged grid of candidate cells for
 * that slot. A cell calls SelectClick, the message panel opens, and MsgSelect stores the pick
 * through UpdataSkillCombineData. That method calls SetMergeData, which fills the preview and
 * cLockType. onClickEnter checks the lock, bonus and crystals before sendSkillCombine sets
 * m_BtnLock, and runSkillCombineResult plus SueecssEffect show the outcome, reload the main pick
 * and release the lock. m_NowScene records which layer is on top so TouchBack can close it, and
 * every slide is a coroutine lasting m_fMoveSpeed seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;


public class SkillCombine : MonoBehaviour {
	/// <summary>
	/// Values of m_NowScene. TIP marks that a dialog or the result window is up, and TouchBack
	/// ignores it.
	/// </summary>
	public enum Scene {
		MAIN,
		SELECTADVENTURER,
		SELECTMSG,
		ORDER,
		TIP
	}

	/// <summary>
	/// Duration in seconds, not a speed: each slide computes factor = elapsed / 0.2, so it ends
	/// after 0.2 s whatever the frame rate.
	/// </summary>
	private float m_fMoveSpeed = 0.2f;
	/// <summary>
	/// Horizontal drag delta, in SelectAdventurerDrag, above which a flick turns one page whatever
	/// the panel offset is.
	/// </summary>
	private float m_fDragSensitivity = 10;
	public float m_fNextLabelMoveSpeed = 0.5f;
	public GameObject m_MainTitle;
	public GameObject m_MainMenu;
	public GameObject m_ListTitle;
	public GameObject m_ListMenu;
	public GameObject m_Page;
	public UIPanel m_ListPanel;
	public UILabel m_OrderLabel;
	public UILabel m_SkillUpTitle;
	public GameObject m_Grid;
	/// <summary>
	/// On-screen resting positions, recorded in Init before the panels are moved away; every slide
	/// coroutine interpolates relative to these, so Init must run before any effect.
	/// </summary>
	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;
	private Vector3 m_ListTitleStartPos;
	private Vector3 m_ListMenuStartPos;
	private Vector3 m_ListPanelStartPos;
	/// <summary>
	/// Last panel position seen by the slow-drag branch of SelectAdventurerDrag, used to tell
	/// whether the panel has moved since.
	/// </summary>
	private Vector3 m_DragPanelRecordPos;
	private Vector4 m_ListPanelClip;
	private Vector3 MessageStartPos;
	public MainScreenControll m_MainScreenControll;
	public AdventurerWndControll m_AdventurerWndControll;
	private PageBtnOnControll m_PageBtnOnControll;
	/// <summary>
	/// One PagePoint per page; its Count serves as the page count for the drag and release bounds.
	/// </summary>
	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	/// <summary>
	/// Real grid cells keyed by their index in the filtered list; NotExpand placeholders are never
	/// added.
	/// </summary>
	private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();
	public Order m_Order;
	/// <summary>
	/// Zero-based page currently shown; the panel's resting x for page n is n * -600.
	/// </summary>
	int m_nNowPage = 0;
	/// <summary>
	/// Set by Open and cleared by Leave; the page resync in SelectAdventurerDrag runs only while it
	/// is true.
	/// </summary>
	bool m_bIsOpen = false;
	/// <summary>
	/// Set by arrow and page-dot navigation, which already update m_nNowPage and the highlight; it
	/// tells ListDrageEffect not to move the highlight or add MovePage again, and the effect clears
	/// it.
	/// </summary>
	bool m_bIsPageBtn = false;
	/// <summary>
	/// True while ListDrageEffect runs; any further call to it returns without moving.
	/// </summary>
	bool m_bIsMoving = false;
	/// <summary>
	/// Number of 20-cell pages, computed in LoadAdventurer.
	/// </summary>
	int m_DisplayPage = 0;
	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;
	public GameObject m_EnterBtn;
	public GameObject m_NoEnterBtn;
	/// <summary>
	/// Set when the request is posted; cleared at the end of SueecssEffect or by outLock. While it
	/// is set, Leave and both slot pickers do nothing.
	/// </summary>
	bool m_BtnLock = false;
	public bool IsBtnLock
	{
		get { return m_BtnLock; }
	}
	/// <summary>
	/// Bonus value chosen for the pending request, sent as cVIPType.
	/// </summary>
	int m_nBonus = 0;
	/// <summary>
	/// Sacrifices whose cRank is at least this value need one extra confirmation before sending.
	/// </summary>
	public static int WARNING_RANK = 7;
	/// <summary>
	/// Written into m_NeedCrystal once both slots are filled; the crystal checks later parse it
	/// back from that label's text.
	/// </summary>
	public static int SKILLCOMBINE_COST = 1000;
	public Scene m_NowScene;
	public GameObject m_SuccessWnd;
	public GameObject m_SuccessWndMark;
	private Vector3 m_SuccessWndStartPos;
	/// <summary>
	/// True while the list picks the main adventurer, false while it picks the sacrifice.
	/// </summary>
	bool m_IsMain = false;
	public AdventurerMessageSet m_AdventurerMessageSet;
	public AdventurerForShow m_MainAdventurer;
	public AdventurerForShow m_SacAdventurer;
	public UILabel[] m_MainSkillName;
	public UILabel[] m_MainSkillDescription;
	public UILabel[] m_MainSkillLevel;
	public UILabel[] m_SacSkillName;
	public UILabel[] m_SacSkillDescription;
	public UILabel[] m_Prepare;
	public UILabel m_NeedCrystal;
	public UILabel m_DownMessage;
	public UILabel m_SuccessSkillName;
	public UILabel m_SuccessSkillLevel;

	/// <summary>
	/// Current picks; null means the slot is empty. Each list leaves out the other slot's
	/// lUniqueID, so one adventurer cannot fill both slots.
	/// </summary>
	M2C_DB_ADVENTURER_DATA m_MainAdventurerData = null;	
	M2C_DB_ADVENTURER_DATA m_SacAdventurerData = null;
	/// <summary>
	/// Set by SetMergeData and read by onClickEnter: 0 lets the request go on, 1 blocks it (the
	/// matched skill is level 10), 2 blocks it (no skill group matched and the main's three slots
	/// are full).
	/// </summary>
	byte cLockType = 0;
	public GameObject m_TipBtn;
	public UISprite[] m_MainSkillIcon;
	public UISprite[] m_SacSkillIcon;
	public UILabel m_BackLabel;

	

	/// <summary>
	/// Init runs in Awake so the resting positions are captured before any other script can call
	/// Open.
	/// </summary>
	void Awake() {
		Init();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Records every resting position, then moves the panels off-screen (title -400 x, menu +700 x,
	/// list title -700 x, list menu -850 y) and hides them, so the open effects can slide them back
	/// in.
	/// </summary>
	void Init() {
		m_TitleStartPos = m_MainTitle.transform.position;
		m_MenuStartPos = m_MainMenu.transform.position;
		m_ListTitleStartPos = m_ListTitle.transform.position;
		m_ListMenuStartPos = m_ListMenu.transform.position;
		m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
		m_ListPanelClip = m_ListPanel.clipRange;
		MessageStartPos = m_AdventurerMessageSet.transform.position;
		m_SuccessWndStartPos = m_SuccessWnd.transform.position;

		m_MainTitle.transform.position = m_MainTitle.transform.position + new Vector3(-400, 0, 0);
		m_MainMenu.transform.position = m_MainMenu.transform.position + new Vector3(700, 0, 0);
		m_ListTitle.transform.position = m_ListTitle.transform.position + new Vector3(-700, 0, 0);
		m_ListMenu.transform.position = m_ListMenu.transform.position + new Vector3(0, -850, 0);

		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);
		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);
		NGUITools.SetActive(m_EnterBtn, false);
		m_Order.gameObject.SetActive(false);
		initSkillcombine();
		// initSkillcombine has just hidden the sacrifice display; it is shown again here with
		// empty data, so the slot appears blank at startup.
		m_SacAdventurer.gameObject.SetActive(true);
		m_SacAdventurer.setNullData();
		m_TipBtn.SetActive(true);
		// && binds tighter than ||, so this reads (LOCAL and LOCAL_JP_COSMOS) or JP_TEST or JP.
		if (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS || (GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)) {
			m_BackLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1074).pString;
		}
	}

	/// <summary>
	/// Resets all three rows of each column to "--", sets the crystal cost to "0", and hides the
	/// icons, the result window, the message panel and both adventurer displays. The pick fields
	/// are left alone; callers null them when needed. Each label and icon array needs at least
	/// three entries.
	/// </summary>
	void initSkillcombine() {
		NGUITools.SetActive(m_SuccessWnd, false);
		NGUITools.SetActive(m_SuccessWndMark, false);
		NGUITools.SetActive(m_AdventurerMessageSet.transform.transform.gameObject, false);
		NGUITools.SetActive(m_MainAdventurer.transform.transform.gameObject, false);
		NGUITools.SetActive(m_SacAdventurer.transform.transform.gameObject, false);

		m_MainSkillName[0].text = "--";
		m_MainSkillName[1].text = "--";
		m_MainSkillName[2].text = "--";
		m_MainSkillDescription[0].text = "--";
		m_MainSkillDescription[1].text = "--";
		m_MainSkillDescription[2].text = "--";
		m_MainSkillLevel[0].text = string.Empty;
		m_MainSkillLevel[1].text = string.Empty;
		m_MainSkillLevel[2].text = string.Empty;

		m_SacSkillName[0].text = "--";
		m_SacSkillName[1].text = "--";
		m_SacSkillName[2].text = "--";
		m_SacSkillDescription[0].text = "--";
		m_SacSkillDescription[1].text = "--";
		m_SacSkillDescription[2].text = "--";

		m_Prepare[0].text = "--";
		m_Prepare[1].text = "--";
		m_Prepare[2].text = "--";
		m_NeedCrystal.text = "0";

		m_MainSkillIcon[0].gameObject.SetActive(false);
		m_MainSkillIcon[1].gameObject.SetActive(false);
		m_MainSkillIcon[2].gameObject.SetActive(false);
		m_SacSkillIcon[0].gameObject.SetActive(false);
		m_SacSkillIcon[1].gameObject.SetActive(false);
		m_SacSkillIcon[2].gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears both picks, then plays the leave slide for the current layer; the target name is then
	/// handled by LeaveEffect or ListLeaveEffect.
	/// </summary>
	public void ChangeSence(string pNextWnd) {
		m_MainAdventurerData = null;
		m_SacAdventurerData = null;
		initSkillcombine();

		if (m_NowScene == Scene.MAIN)
			StartCoroutine(LeaveEffect(pNextWnd));
		else
			StartCoroutine(ListLeaveEffect(pNextWnd));
	}

	/// <summary>
	/// In TIP, or any other scene not listed, the back action does nothing.
	/// </summary>
	public void TouchBack() {
		switch (m_NowScene)
		{
			case Scene.MAIN:
				Leave();
				break;
			case Scene.SELECTADVENTURER:
				ListLeave();
				break;
			case Scene.SELECTMSG:
				MsgClose();
				break;
			case Scene.ORDER:
				m_Order.OrderListTouch();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The panels are activated first so that OpenEffect can slide them in from their off-screen
	/// offsets.
	/// </summary>
	public void Open() {
		m_NowScene = Scene.MAIN;
		m_bIsOpen = true;
		NGUITools.SetActive(m_MainTitle, true);
		NGUITools.SetActive(m_MainMenu, true);
		StartCoroutine(OpenEffect());
	}

	public void Leave() {
		if (m_BtnLock)
			return;

		m_bIsOpen = false;
		// SkillLevelUp is started with the string overload, and StopCoroutine by name stops only
		// coroutines started that way, so the name must match.
		StopCoroutine("SkillLevelUp");
		StartCoroutine(LeaveEffect("Back"));
	}

	/// <summary>
	/// Hides the main screen, shows the prompt for this slot, and opens the list in main-adventurer
	/// mode.
	/// </summary>
	void onSetMainAdventurer() {
		if (m_BtnLock) {
			return;
		}
		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);
		m_IsMain = true;
		m_DownMessage.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(468).pString;
		ListOpen(m_IsMain);
	}

	void onSetSacAdventurer() {
		if (m_BtnLock) {
			return;
		}
		// The sacrifice can be chosen only after a main adventurer is set; otherwise the call is
		// ignored.
		if (m_MainAdventurerData == null) {
			return;
		}
		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);
		m_IsMain = false;
		m_DownMessage.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(469).pString;
		ListOpen(m_IsMain);
	}

	/// <summary>
	/// Returns to page 0, rebuilds the grid for the given mode, records the panel position for drag
	/// detection, updates the arrows and slides the list in. The panel itself is put back to page 0
	/// only by ListLeaveEffect.
	/// </summary>
	void ListOpen(bool bIsMain) {
		NGUITools.SetActive(m_ListTitle, true);
		NGUITools.SetActive(m_ListMenu, true);
		m_NowScene = Scene.SELECTADVENTURER;
		m_nNowPage = 0;
		m_IsMain = bIsMain;
		LoadAdventurer(m_IsMain);
		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
		m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		checkPageBtn();
		StartCoroutine(ListOpenEffect());
	}

	void OrderClick() {
		NGUITools.SetActive(m_Order.gameObject, true);
		m_Order.OrderListTouch();
	}

	/// <summary>
	/// Rebuilds the page dots and the grid from GData.PlayerParams. Candidates are filtered by mode
	/// and laid out 20 per page, with placeholders filling the rest of the last page.
	/// </summary>
	void LoadAdventurer(bool bIsMain) {
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();
		for (int i = 0; i < m_Grid.transform.childCount; i++) {
			Destroy(m_Grid.transform.GetChild(i).gameObject);
		}
		// Destroy takes effect only at the end of the frame, so the old children are detached now
		// to leave only the new cells under the grid.
		m_Grid.transform.DetachChildren();
		for (int i = 0; i < m_Page.transform.childCount; i++) {
			Destroy(m_Page.transform.GetChild(i).gameObject);
		}
		m_Page.transform.DetachChildren();
		m_Page.gameObject.transform.position = m_Page.gameObject.transform.position + new Vector3(-m_Page.transform.position.x, 0, 0);

		m_DisplayPage = 0;
		// The page count uses the unfiltered list, rounded up and never below 1: 45 adventurers
		// give 45/20+1 = 3 pages, 40 give 2 pages, and 0 give 1 page.
		if (GData.PlayerParams.m_AdventurerList.Count % 20 != 0 || GData.PlayerParams.m_AdventurerList.Count == 0)
			m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20 + 1;
		else
			m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20;

		GameObject PagePointObj = null;
		PagePointObj = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
		PagePointObj.transform.parent = m_Page.transform;
		m_PageBtnOnControll = PagePointObj.GetComponent<PageBtnOnControll>();
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
		// Highlight travel limit: dots are 22 apart, so 3 pages give 22 * 2 = 44.
		m_PageBtnOnControll.m_fLastPointPos = 22.0f * (m_DisplayPage - 1);
		m_PageBtnOnControll.m_SkillCombine = this;

		Object AdvPointPrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
		PagePoint pagePoint = null;
		for (int i = 0; i < m_DisplayPage; i++) {
			PagePointObj = Instantiate(AdvPointPrefab) as GameObject;
			PagePointObj.transform.parent = m_Page.transform;
			PagePointObj.transform.localPosition = new Vector3(22.0f * i, 0, -1);
			pagePoint = PagePointObj.GetComponent<PagePoint>();
			pagePoint.m_nPage = i;
			pagePoint.m_SkillCombine = this;
			m_PageBtnList.Add(pagePoint);
		}
		// Shifts the row left by half its width (11 per gap) to centre it: with 3 dots at 0, 22
		// and 44 the shift is -22.
		m_Page.gameObject.transform.position = m_Page.gameObject.transform.position + new Vector3(-11 * (m_PageBtnList.Count - 1), 0, 0);
		
		List<M2C_DB_ADVENTURER_DATA> list = GData.PlayerParams.GetAdventurerList();
		m_Order.m_bIsMain = bIsMain;
		
		List<M2C_DB_ADVENTURER_DATA> tempList = new List<M2C_DB_ADVENTURER_DATA>();
		for (int i = 0; i < list.Count; i++) {
			M2C_DB_ADVENTURER_DATA data = list[i];
			// Main mode accepts entries whose 0x4000 bit is clear; sacrifice mode needs all bits
			// under mask 0x0FFFFFFF to be clear. Both modes drop the adventurer already chosen for
			// the other slot.
			if (bIsMain) {
				if ((data.uFlag & 0x4000) == 0) {
					if (m_SacAdventurerData != null) {
						if (data.lUniqueID != m_SacAdventurerData.lUniqueID)
							tempList.Add(data);
					}
					else
						tempList.Add(data);
				}
			}
			else if ((data.uFlag & 0x0FFFFFFF) == 0) {
				if (m_MainAdventurerData != null) {
					if (data.lUniqueID != m_MainAdventurerData.lUniqueID)
						tempList.Add(data);
				}
				else
					tempList.Add(data);
			}
		}
		Object AdvPrefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
		Object NotExpandPrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
		// Each page's 20 cells are created in column order (i=0..3 give indices 0, 5, 10, 15).
		// Position comes from nShowListIndex, so entry k lands on page k/20, column k%5, row
		// k%20/5. Example: i=1 gives 1%4*5 + 1/4 = 5, placed at x=0, y=-115. The mapping covers
		// 0..19 once per page.
		for (int i = 0; i < m_DisplayPage * 20; i++) {
			GameObject AdvObj = null;
			int nForwardPage = i / 20;
			int nLastPageIndex = i % 20;//轉換每一頁的index
			int nShowListIndex = nForwardPage * 20 + (nLastPageIndex % 4 * 5 + nLastPageIndex / 4);//轉換陣列+下一頁index
			// Indices past the filtered list get a NotExpand placeholder, which is not stored in
			// m_AdventurerSetList.
			if (nShowListIndex < tempList.Count) {
				AdvObj = Instantiate(AdvPrefab) as GameObject;
				AdvObj.transform.parent = m_Grid.transform;
				AdventurerSet advequip = AdvObj.GetComponent<AdventurerSet>();
				advequip.SetData(tempList[nShowListIndex]);
				advequip.m_SkillCombine = this;
				
				// If player flag bit 0x02 is clear, cells other than adventurers 3016 and 3001
				// send BtnClick, the cell's own handler.
				if ((GData.PlayerParams.m_uFlag & 0x02) == 0 && tempList[nShowListIndex].uAdventurerID != 3016 && tempList[nShowListIndex].uAdventurerID != 3001) {
					AdvObj.GetComponent<UIButtonMessage>().functionName = "BtnClick";
				}

				// Real cells are exactly the indices below tempList.Count, so the keys are
				// 0..Count-1 with no gaps; AdventurerListUpdate indexes this list by key on that
				// basis.
				m_AdventurerSetList.Add(nShowListIndex, advequip);
			}
			else {
				AdvObj = Instantiate(NotExpandPrefab) as GameObject;
				AdvObj.transform.parent = m_Grid.transform;
			}

			AdvObj.transform.localPosition = new Vector3(nForwardPage * 600f + (nShowListIndex % 5) * 120f, (nShowListIndex / 5 % 4) * -115f, AdvObj.transform.localPosition.z);
			AdvObj.name = nShowListIndex.ToString() + AdvObj.name;

			// Only OnRelease button messages are retargeted to this object; other triggers keep
			// the targets set in the prefab.
			UIButtonMessage[] UIBMs = AdvObj.GetComponentsInChildren<UIButtonMessage>() as UIButtonMessage[];
			for (int j = 0; j < UIBMs.Length; j++) {
				if (UIBMs[j].trigger == UIButtonMessage.Trigger.OnRelease)
					UIBMs[j].target = this.gameObject;
			}

			ListDragDetection LDD = AdvObj.GetComponentInChildren<ListDragDetection>();
			if (LDD != null)
				LDD.m_SkillCombine = this;
		}
	}

	/// <summary>
	/// Refuses on the first page or during a slide. The highlight and m_nNowPage are updated at
	/// once, and m_bIsPageBtn stops the effect from moving them again; the target x is page * -600,
	/// so page 2 gives -1200.
	/// </summary>
	void onLeftPageClick() {
		if (m_nNowPage <= 0 || m_bIsMoving) {
			return;
		}

		m_bIsPageBtn = true;
		int nMovePageIndex = m_nNowPage - 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nMovePageIndex * 22.0f, 0, -5);
		StartCoroutine(ListDrageEffect(new Vector3((int)(nMovePageIndex * -600), 0, 0), nMovePageIndex - m_nNowPage));
		m_nNowPage = nMovePageIndex;
		checkPageBtn();
	}

	/// <summary>
	/// Same as the left click, bounded by the last page m_DisplayPage - 1.
	/// </summary>
	void onRightPageClick() {
		if (m_nNowPage >= m_DisplayPage - 1 || m_bIsMoving) {
			return;
		}

		m_bIsPageBtn = true;
		int nMovePageIndex = m_nNowPage + 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nMovePageIndex * 22.0f, 0, -5);
		StartCoroutine(ListDrageEffect(new Vector3((int)(nMovePageIndex * -600), 0, 0), nMovePageIndex - m_nNowPage));
		m_nNowPage = nMovePageIndex;
		checkPageBtn();
	}

	/// <summary>
	/// Hides the left arrow on the first page and the right arrow on the last; with a single page
	/// both are hidden.
	/// </summary>
	void checkPageBtn() {
		if (m_nNowPage <= 0)
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, false);
		else {
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, true);
		}

		if (m_nNowPage >= m_DisplayPage - 1) {
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
		}
		else {
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
		}
	}

	/// <summary>
	/// The empty target makes ListLeaveEffect reset the panel and call Open.
	/// </summary>
	void ListLeave() {
		m_NowScene = Scene.MAIN;
		StartCoroutine(ListLeaveEffect(string.Empty));
	}

	/// <summary>
	/// A null entry is ignored; the message panel is activated before MsgOpen slides it in.
	/// </summary>
	public void SelectClick(M2C_DB_ADVENTURER_DATA data) {
		if (data == null)
			return;

		NGUITools.SetActive(m_AdventurerMessageSet.transform.transform.gameObject, true);
		MsgOpen(data);
	}

	public void MsgOpen(M2C_DB_ADVENTURER_DATA data) {
		m_NowScene = Scene.SELECTMSG;
		m_AdventurerMessageSet.SetData(data);
		StartCoroutine(MessageOpen());
	}

	public void MsgClose() {
		m_NowScene = Scene.SELECTADVENTURER;
		StartCoroutine(MessageLeave());
	}

	/// <summary>
	/// The data is read before MsgClose; slot 0 is the main, slot 1 the sacrifice. Both paths then
	/// leave the list, so the main screen comes back with the updated slots.
	/// </summary>
	void MsgSelect() {
		M2C_DB_ADVENTURER_DATA data = m_AdventurerMessageSet.GetAdventurerData();
		MsgClose();
		if (m_IsMain) {
			UpdataSkillCombineData(data, 0);
			ListLeave();
		}
		else {
			UpdataSkillCombineData(data, 1);
			ListLeave();
		}
	}

	/// <summary>
	/// Stores data in the main slot (nIndex 0) or the sacrifice slot (any other value) and rebuilds
	/// the preview. With both slots filled it shows the cost, and SetMergeData chooses between the
	/// enter button and the disabled button; otherwise the disabled one is shown.
	/// </summary>
	void UpdataSkillCombineData(M2C_DB_ADVENTURER_DATA data, int nIndex) {
		// Stops the level blink first, because the loop below rewrites the same level labels.
		StopCoroutine("SkillLevelUp");
		for (int i = 0; i < 3; i++) {
			m_SacSkillName[i].text = "--";
			m_SacSkillDescription[i].text = "--";
			m_Prepare[i].text = "--";
			// Uses the main pick held before this call to undo what SkillLevelUp may have left in
			// the level labels: green tint, faded alpha or the next level's number.
			if (m_MainAdventurerData != null) {
				m_MainSkillIcon[i].gameObject.SetActive(false);
				if (m_MainAdventurerData.uSkills[i] == 0)
					continue;
				
				_MAGICDATA_ pData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(m_MainAdventurerData.uSkills[i]);
				m_MainSkillLevel[i].text = "Lv." + pData.cLevel.ToString();
				m_MainSkillLevel[i].color = new Color(1, 1, 1, 1);
				m_MainSkillIcon[i].gameObject.SetActive(true);
				m_MainSkillIcon[i].atlas = GData.dataLoadManager.LoadObject(pData.pAtlas).GetComponent<UIAtlas>();
				m_MainSkillIcon[i].spriteName = pData.pSprite;
				m_MainSkillIcon[i].color = GData.PlayerParams.GetSkillIconColor(pData.cColor);
			}
		}
		if (nIndex == 0) {
			NGUITools.SetActive(m_MainAdventurer.transform.transform.gameObject, true);
			m_MainAdventurerData = data;
			m_MainAdventurer.setData(data);
			for (int i = 0; i < 3; i++) {
				if (data.uSkills[i] != 0) {
					_MAGICDATA_ pData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[i]);
					m_MainSkillName[i].text = pData.pName;
					m_MainSkillDescription[i].text = pData.pComment;
					m_MainSkillLevel[i].text = "Lv." + pData.cLevel.ToString();
					m_MainSkillLevel[i].color = new Color(1, 1, 1, 1);
					m_MainSkillIcon[i].gameObject.SetActive(true);
					m_MainSkillIcon[i].atlas = GData.dataLoadManager.LoadObject(pData.pAtlas).GetComponent<UIAtlas>();
					m_MainSkillIcon[i].spriteName = pData.pSprite;
					m_MainSkillIcon[i].color = GData.PlayerParams.GetSkillIconColor(pData.cColor);
				}
				else {
					m_MainSkillName[i].text = "--";
					m_MainSkillDescription[i].text = "--";
					m_MainSkillLevel[i].text = string.Empty;
					m_MainSkillIcon[i].gameObject.SetActive(false);
				}
			}
			// Choosing a main adventurer with no sacrifice yet hides the sacrifice display.
			if (m_SacAdventurerData == null) {
				m_SacAdventurer.gameObject.SetActive(false);
			}
		}
		else {
			NGUITools.SetActive(m_SacAdventurer.transform.transform.gameObject, true);
			m_SacAdventurerData = data;
			m_SacAdventurer.setData(data);
		}

		if (m_MainAdventurerData != null && m_SacAdventurerData != null) {
			m_NeedCrystal.text = SKILLCOMBINE_COST.ToString();
			if (SetMergeData()) {
				openChangeData();
			}
			else {
				closeChangeData();
			}
		}
		else {
			closeChangeData();
		}
	}

	/// <summary>
	/// Looks up the sacrifice's first skill (uSkills[0]) and the merge entry for that skill's
	/// group; if either is missing it returns false and entry is disabled. Otherwise it fills the
	/// sacrifice column with a level-up or learn preview and sets cLockType.
	/// </summary>
	bool SetMergeData() {
		int nProb = 0;
		int nUpProb = 0;
		bool bFlag = false;
		cLockType = 0;
		_MAGICDATA_ SacSkill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(m_SacAdventurerData.uSkills[0]);
		if (SacSkill == null)
			return false;
		_MERGEDATA_ MergeData = _GAMEDATA_<uint, _MERGEDATA_>.GetData(SacSkill.uGroup);
		if (MergeData == null)
			return false;

		uint[] uSkills = new uint[3] {0, 0, 0};
		// Branch for a sacrifice whose uAdventurerID is 5049: every non-empty main skill is
		// previewed as a level-up.
		if (m_SacAdventurerData.uAdventurerID == 5049) {//專屬合成
			bFlag = true;
			_ADVENTURERDATA_ MainAdvData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_MainAdventurerData.uAdventurerID);
			uint Skill = MainAdvData.uSkill;
			int isLockCount = 0;
			_PROBUPDATA_ PUPData = _GAMEDATA_<uint, _PROBUPDATA_>.GetData(m_SacAdventurerData.cRank);
			if (PUPData == null) {
				nUpProb = 0;
			}
			else {
				// Rank bonus in whole percent with integer division: 150 becomes 15.
				nUpProb = PUPData.GetSkillLevelUpProbUp() / 10;
			}
			for (int i = 0; i < 3; i++) {
				m_SacSkillIcon[i].gameObject.SetActive(false);
				cLockType = 0;
				if (m_MainAdventurerData.uSkills[i] == 0)
					continue;
				_MAGICDATA_ MainSkill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(m_MainAdventurerData.uSkills[i]);
				// Rate is 5 plus the bonus when the main is Holy race and the skill's group equals
				// its data's uSkill, otherwise nLevelUpProb plus the bonus (20 + 15 = 35%). This
				// branch has no cap at 100.
				if (MainAdvData.cRace == _GAMEDATA_.Race.Holy && MainSkill.uGroup == Skill)
					nProb = 5 + nUpProb;
				else
					nProb = MergeData.nLevelUpProb + nUpProb;
				// Level-10 skills are counted and do not blink. cLockType is reset at each step
				// and after the loop, so this branch never blocks onClickEnter.
				if (MainSkill.cLevel == 10) {
					isLockCount++;
					cLockType = 1;
				}
				m_SacSkillName[i].text = MainSkill.pName;
				m_SacSkillDescription[i].text = MainSkill.pComment;
				m_Prepare[i].text = nProb.ToString() + "%";
				int[] nLockInfo = new int[2] {i, MainSkill.cLevel};
				if (cLockType == 0) {
					StartCoroutine("SkillLevelUp", nLockInfo);
				}
				m_SkillUpTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(483).pString;
				m_SacSkillIcon[i].gameObject.SetActive(true);
				m_SacSkillIcon[i].atlas = GData.dataLoadManager.LoadObject(MainSkill.pAtlas).GetComponent<UIAtlas>();
				m_SacSkillIcon[i].spriteName = MainSkill.pSprite;
				m_SacSkillIcon[i].color = GData.PlayerParams.GetSkillIconColor(MainSkill.cColor);
			}
			cLockType = 0;
			// Returns false only when all three slots hold level-10 skills.
			if (isLockCount >= 3) {
				return false;
			}
		}
		else {
			// Other sacrifices: the main's skill groups are collected into uSkills, and a slot
			// whose group equals MergeData.id is previewed as a level-up.
			for (int i = 0; i < 3; i++) {
				m_SacSkillIcon[i].gameObject.SetActive(false);
				if (m_MainAdventurerData.uSkills[i] == 0) {
					uSkills[i] = 0;
					continue;
				}
				_MAGICDATA_ MainSkill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(m_MainAdventurerData.uSkills[i]);
				uSkills[i] = MainSkill.uGroup;
				if (MainSkill.uGroup == MergeData.id) {
					bFlag = true;
					_PROBUPDATA_ PUPData = _GAMEDATA_<uint, _PROBUPDATA_>.GetData(MainSkill.cLevel);
					if (PUPData == null) {
						nProb = 0;
						nUpProb = 0;
					}
					else {
						// Rate is the level-based value/10 plus the rank-based value/10, capped at
						// 100: 600 and 450 give 60 + 45 = 105, shown as 100%.
						nProb = PUPData.GetSkillLevelUpProb() / 10;
						_PROBUPDATA_ PUPData2 = _GAMEDATA_<uint, _PROBUPDATA_>.GetData(m_SacAdventurerData.cRank);
						if (PUPData2 == null) {
							nUpProb = 0;
						}
						else {
							nUpProb = PUPData2.GetSkillLevelUpProbUp() / 10;
						}
					}
					nProb += nUpProb;
					if (nProb > 100) {
						nProb = 100;
					}
					if (MainSkill.cLevel == 10) {
						cLockType = 1;
					}
					// Each match rewrites all three columns, so the last matching slot decides
					// what they show.
					for (int j = 0; j < 3; j++) {
						if (j == i) {
							m_SacSkillName[j].text = MainSkill.pName;
							m_SacSkillDescription[j].text = MainSkill.pComment;
							m_Prepare[j].text = nProb.ToString() + "%";
							int[] nLockInfo = new int[2] { j, MainSkill.cLevel };
							if (cLockType == 0) {
								StartCoroutine("SkillLevelUp", nLockInfo);
							}
							m_SkillUpTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(483).pString;
							m_SacSkillIcon[j].gameObject.SetActive(true);
							m_SacSkillIcon[j].atlas = GData.dataLoadManager.LoadObject(MainSkill.pAtlas).GetComponent<UIAtlas>();
							m_SacSkillIcon[j].spriteName = MainSkill.pSprite;
							m_SacSkillIcon[j].color = GData.PlayerParams.GetSkillIconColor(MainSkill.cColor);
						}
						else {
							m_SacSkillName[j].text = "--";
							m_SacSkillDescription[j].text = "--";
							m_Prepare[j].text = "--";
						}
					}
				}
			}
			// No group matched: candidates from uMergeSkill (up to five, in order) whose entry is
			// not among the collected groups fill up to three columns at 50%, 30% and 20%. If
			// candidate 0 is already held, candidate 1 takes column 0 at 50%. Unused columns keep
			// "--".
			if (!bFlag) {
				m_SkillUpTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(470).pString;
				bool bIsHaving = false;
				int nIndex = 0;

				for (int i = 0; i < 5; i++) {
					bIsHaving = false;
					for (int j = 0; j < 3; j++) {
						if (m_MainAdventurerData.uSkills[j] == 0)
							continue;
						if (uSkills[j] == MergeData.uMergeSkill[i]) {
							bIsHaving = true;
							break;
						}
					}
					if (!bIsHaving) {
						_MAGICDATA_ MainSkill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(MergeData.uMergeSkill[i]);
						m_SacSkillName[nIndex].text = MainSkill.pName;
						m_SacSkillDescription[nIndex].text = MainSkill.pComment;
						m_SacSkillIcon[nIndex].gameObject.SetActive(true);
						m_SacSkillIcon[nIndex].atlas = GData.dataLoadManager.LoadObject(MainSkill.pAtlas).GetComponent<UIAtlas>();
						m_SacSkillIcon[nIndex].spriteName = MainSkill.pSprite;
						m_SacSkillIcon[nIndex].color = GData.PlayerParams.GetSkillIconColor(MainSkill.cColor);
						if(nIndex == 0)
							nProb = 50;
						else if(nIndex == 1)
							nProb = 30;
						else
							nProb = 20;
						m_Prepare[nIndex].text = nProb.ToString() + "%";
						nIndex++;
					}
					if (nIndex >= 3)
						break;
				}

				// A main with all three slots filled cannot learn a new skill, so cLockType 2 lets
				// onClickEnter block the request with a message.
				if (m_MainAdventurerData.uSkills[0] != 0 && m_MainAdventurerData.uSkills[1] != 0 && m_MainAdventurerData.uSkills[2] != 0) {
					cLockType = 2;
				}
			}
		}
		// True is also returned when cLockType is set, so the enter button shows and onClickEnter
		// explains the block.
		return true;
	}

	/// <summary>
	/// The enter button and the disabled button are swapped so that only one of the two is visible.
	/// </summary>
	void openChangeData() {
		NGUITools.SetActive(m_EnterBtn.transform.gameObject, true);
		NGUITools.SetActive(m_NoEnterBtn.transform.gameObject, false);
	}

	void closeChangeData() {
		NGUITools.SetActive(m_NoEnterBtn.transform.gameObject, true);
		NGUITools.SetActive(m_EnterBtn.transform.gameObject, false);
	}

	/// <summary>
	/// A flick (|Delta.x| &gt; 10) or a panel more than 300 past its resting x moves one page; a
	/// negative delta or offset goes to the next page, unless already at the end. Otherwise, while
	/// open and the panel has moved, the page is taken from the nearest resting point: x=-250 gives
	/// (-550)/-600 = 0.91, so page 0, and x=-350 gives page 1.
	/// </summary>
	public void SelectAdventurerDrag(Vector2 Delta) {
		if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - (m_nNowPage * -600)) > 300 || Mathf.Abs(Delta.x) > m_fDragSensitivity) {
			if (Mathf.Abs(Delta.x) > m_fDragSensitivity) {
				if (Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count - 1) {
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
				}
				if (Delta.x > m_fDragSensitivity && m_nNowPage != 0) {
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
				}
			}
			else {
				if (m_ListPanel.gameObject.transform.localPosition.x <= ((m_nNowPage * -600) - 300) && m_nNowPage != m_PageBtnList.Count - 1) {
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
				}
				if (m_ListPanel.gameObject.transform.localPosition.x >= ((m_nNowPage * -600) + 300) && m_nNowPage != 0) {
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
				}
			}
		}
		else {
			if (m_bIsOpen) {
				if (m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos) {
					m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300) / -600);
					m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22.0f, 0, -5);
					m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
					checkPageBtn();
				}
			}
		}
	}

	/// <summary>
	/// Jumps straight to any page; MovePage is the difference from the current page.
	/// </summary>
	public void PageBtnClick(int nPage) {
		if (m_bIsMoving) {
			return;
		}
		m_bIsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22.0f, 0, -5);
		StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
		m_nNowPage = nPage;
		checkPageBtn();
	}

	/// <summary>
	/// Snaps a panel left between resting points to the nearer one. With x=-1000, (int)(1.67) = 1,
	/// the left distance is 400 and the right is 200, so it goes to page 2 if that exists,
	/// otherwise page 1. The float % keeps the dividend's sign, so x=100 also snaps back to page 0.
	/// </summary>
	public void Release() {
		float fReleasePos = m_ListPanel.gameObject.transform.localPosition.x;
		if (fReleasePos % -600 != 0) {
			float fDisLeft = Mathf.Abs((int)(fReleasePos / -600) * -600 - fReleasePos);
			float fDisRight = Mathf.Abs(((int)(fReleasePos / -600) + 1) * -600 - fReleasePos);
			if (fDisLeft <= fDisRight || (int)(fReleasePos / -600) + 1 > m_PageBtnList.Count - 1) {
				StartCoroutine(ListDrageEffect(new Vector3((int)(fReleasePos / -600) * -600, 0, 0), ((int)(fReleasePos / -600)) - m_nNowPage));
			}
			else {
				StartCoroutine(ListDrageEffect(new Vector3(((int)(fReleasePos / -600) + 1) * -600, 0, 0), ((int)(fReleasePos / -600) + 1) - m_nNowPage));
			}
		}
	}

	/// <summary>
	/// Checks run in order (both picks, lock 1, lock 2); each failure shows a message in TIP scene,
	/// and IsCancel returns to MAIN. With a bonus above 0 the player is asked about the extra cost,
	/// cost * (bonus - 1): 1000 * (3 - 1) = 2000.
	/// </summary>
	void onClickEnter() {

		if (m_MainAdventurerData == null || m_SacAdventurerData == null) {
			m_NowScene = Scene.TIP;
			CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(451).pString, IsCancel, IsCancel);
			return;
		}
		if (cLockType == 1) {
			m_NowScene = Scene.TIP;
			CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(472).pString, IsCancel, IsCancel);
			return;
		}
		if (cLockType == 2) {
			m_NowScene = Scene.TIP;
			CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(473).pString, IsCancel, IsCancel);
			return;
		}

		if (GData.PlayerParams.GetSkillBonusUp() > 0) {
			long nCrystalCost = 0;
			// The cost is read back from the label; a failed parse leaves it at 0.
			long.TryParse(m_NeedCrystal.text, out nCrystalCost);

			long nUpCrystalCost = nCrystalCost * (GData.PlayerParams.GetSkillBonusUp() - 1);

			CommonAskWnd.CreateCommonYesNoWnd(" ", string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(494).pString, nUpCrystalCost), SetVIPBonusOK, SetVIPBonusNO);
		}
		else {
			sendSkillCombineReCheck(0);
		}
	}

	bool SetVIPBonusOK() {
		sendSkillCombineReCheck(GData.PlayerParams.GetSkillBonusUp());
		return true;
	}

	bool SetVIPBonusNO() {
		sendSkillCombineReCheck(0);
		return true;
	}

	bool IsOK() {
		m_NowScene = Scene.MAIN;
		sendSkillCombine();
		return true;
	}

	bool IsCancel() {
		m_NowScene = Scene.MAIN;
		return true;
	}

	bool GoCrystalChange() {
		m_MainScreenControll.CallLeave("ShopWndCrystalChange");
		return true;
	}

	/// <summary>
	/// Checks only the crystals that will be charged: the full label value with no bonus, otherwise
	/// cost * (bonus - 1), so bonus 1 checks 0. If there are too few, GoCrystalChange can move to
	/// the crystal exchange. A sacrifice of rank WARNING_RANK or higher needs IsOK before sending.
	/// </summary>
	private void sendSkillCombineReCheck(int nBonus) {
		long nCrystalCost = 0;
		long.TryParse(m_NeedCrystal.text, out nCrystalCost);
		m_nBonus = nBonus;
		if (nBonus > 0) {
			nCrystalCost = nCrystalCost * (nBonus - 1);
		}

		if (GData.PlayerParams.GetCrystal() < nCrystalCost) {
			m_NowScene = Scene.TIP;

			CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(447).pString, GoCrystalChange, IsCancel);
		}
		else if (m_SacAdventurerData.cRank >= WARNING_RANK) {
			m_NowScene = Scene.TIP;
			CommonAskWnd.CreateCommonYesNoWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(435).pString, IsOK, IsCancel);
		}
		else {
			sendSkillCombine();
		}
	}

	/// <summary>
	/// Locks the buttons until the result animation ends; m_nBonus, set by the recheck, is sent as
	/// a byte.
	/// </summary>
	private void sendSkillCombine() { 
		m_BtnLock = true;
		cLockType = 0;

		NetworkTask.PostPacket(new C2M_SkillCombine() { lEaterID = m_MainAdventurerData.lUniqueID, lSacrificeID = m_SacAdventurerData.lUniqueID, cVIPType = (byte)m_nBonus });
	}

	/// <summary>
	/// Shows the outcome: on success the name and level of uSkillID, otherwise a failure string.
	/// Only the sacrifice pick is dropped; the main is kept so SueecssEffect can reload it. The
	/// sound plays only if its clip loaded.
	/// </summary>
	public void runSkillCombineResult(bool bSuccess, uint uSkillID) {
		AudioClip outSound = null;
		if (bSuccess) {
			_MAGICDATA_ pData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(uSkillID);
			m_SuccessSkillName.text = pData.pName;
			m_SuccessSkillLevel.text = "Lv." + pData.cLevel.ToString();
			outSound = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineSuccess");
		}
		else {
			m_SuccessSkillName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(466).pString;
			m_SuccessSkillLevel.text = string.Empty;
			outSound = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineFail");
		}
		initSkillcombine();
		m_SacAdventurerData = null;
		NGUITools.SetActive(m_SuccessWnd, true);
		NGUITools.SetActive(m_SuccessWndMark, true);
		m_NowScene = Scene.TIP;
		if (outSound != null) {
			NGUITools.PlaySound(outSound);
		}
		StartCoroutine(SueecssEffect());
	}

	/// <summary>
	/// Clears the lock without running the result animation.
	/// </summary>
	public void outLock() {
		m_BtnLock = false;
	}

	/// <summary>
	/// Rebuilds the filtered list (in sacrifice mode the whole uFlag must be 0) and rewrites the
	/// existing cells in place. It does so only when the cell count equals the filtered count;
	/// otherwise nothing changes.
	/// </summary>
	public void AdventurerListUpdate(bool bIsMain) {
		List<M2C_DB_ADVENTURER_DATA> list = GData.PlayerParams.GetAdventurerList();
		List<M2C_DB_ADVENTURER_DATA> tempList = new List<M2C_DB_ADVENTURER_DATA>();
		for (int i = 0; i < list.Count; i++) {
			M2C_DB_ADVENTURER_DATA data = list[i];
			if (bIsMain) {
				if ((data.uFlag & 0x4000) == 0) {
					if (m_SacAdventurerData != null) {
						if (data.lUniqueID != m_SacAdventurerData.lUniqueID)
							tempList.Add(data);
					}
					else
						tempList.Add(data);
				}
			}
			else if (data.uFlag == 0) {
				if (m_MainAdventurerData != null) {
					if (data.lUniqueID != m_MainAdventurerData.lUniqueID)
						tempList.Add(data);
				}
				else
					tempList.Add(data);
			}
		}
		if (m_AdventurerSetList.Count == tempList.Count) {
			m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
			for (int i = 0; i < m_AdventurerSetList.Count; i++) {
				m_AdventurerSetList[i].SetData(tempList[i]);
			}
		}
	}

	void onClickTips() {
		showTips(false);
	}

	/// <summary>
	/// Creates the tutorial picture under this object and sets it to type 2.
	/// </summary>
	void showTips(bool bTurorial) {
		GameObject pResWnd = Instantiate(Resources.Load("THSGUIEx/Common/TutorialPic")) as GameObject;
		pResWnd.transform.parent = transform;
		TutoriaPic m_pTutoriaPic_FUNC = pResWnd.GetComponent<TutoriaPic>();
		m_pTutoriaPic_FUNC.setType(2);
		m_pTutoriaPic_FUNC.setTutorial(m_pTutoriaPic_FUNC);
	}

	/// <summary>
	/// Linear slide from the offsets to the resting positions: at 0.1 s the factor is 0.5, so the
	/// title is 200 left of rest. The loop ends before the factor reaches 1, so the last lines snap
	/// exactly into place.
	/// </summary>
	IEnumerator OpenEffect() {
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(700, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
			m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis * (1 - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_TitleStartPos;
		m_MainMenu.transform.position = m_MenuStartPos;
	}

	/// <summary>
	/// Slides out along the same offsets. "Back" clears the picks and reopens the adventurer menu,
	/// "AdventurerSelect" opens the main-mode list, and any other name loads that window and
	/// destroys the AdventurerWndControll object.
	/// </summary>
	IEnumerator LeaveEffect(string pNextWnd) {
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(700, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
			m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis;
		m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis;
		switch (pNextWnd) {
			case "Back":
				NGUITools.SetActive(m_MainTitle, false);
				NGUITools.SetActive(m_MainMenu, false);
				m_MainAdventurerData = null;
				m_SacAdventurerData = null;
				initSkillcombine();
				m_AdventurerWndControll.OpenAdventurerMainMenuList();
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
	/// Slides the list in: the title from -400 x, the menu from -850 y.
	/// </summary>
	IEnumerator ListOpenEffect() {
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(0, -850, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * (1 - fFactor);
			m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * (1 - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = m_ListTitleStartPos;
		m_ListMenu.transform.position = m_ListMenuStartPos;
	}

	/// <summary>
	/// An empty target puts the panel and its clip back to their page-0 state and reopens the main
	/// menu; any other name loads that window.
	/// </summary>
	IEnumerator ListLeaveEffect(string pNextWnd) {
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(0, -850, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * fFactor;
			m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
		m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis;
		if (pNextWnd == string.Empty) {
			NGUITools.SetActive(m_ListTitle, false);
			NGUITools.SetActive(m_ListMenu, false);
			m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
			m_ListPanel.clipRange = m_ListPanelClip;
			Open();
		}
		else {
			m_MainScreenControll.LoadNextWnd(pNextWnd);
			Destroy(m_AdventurerWndControll.gameObject);
		}
		yield break;
	}

	/// <summary>
	/// Slides the panel to GoToPosition over m_fMoveSpeed. The clip x is kept at minus the panel x,
	/// so the visible window follows: going from page 0 to page 2 (MovDis -1200), at the halfway
	/// point x is -600 and clip x is 600. m_nNowPage grows by MovePage only on the drag path.
	/// </summary>
	IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage) {
		if (!m_bIsMoving) {
			m_bIsMoving = true;
			Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0, 0);
			Vector3 BtnMovDis = new Vector3(MovePage * 22.0f, 0, 0);
			Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			float fStartTime = Time.time;
			while (Time.time - fStartTime < m_fMoveSpeed) {
				float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
				m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
				m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
				if (!m_bIsPageBtn) {
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				}
				yield return new WaitForEndOfFrame();
			}
			if (!m_bIsPageBtn) {
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowPage += MovePage;
			}
			m_bIsPageBtn = false;
			m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
			checkPageBtn();
			m_bIsMoving = false;
		}
	}

	/// <summary>
	/// Slides the message panel in from 700 to the left of its resting position.
	/// </summary>
	IEnumerator MessageOpen() {
		Vector3 MovDis = new Vector3(-700, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis * (1 - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessageSet.transform.position = MessageStartPos;
	}

	/// <summary>
	/// Slides the message panel out to 700 left of rest, where MessageOpen will start it next time.
	/// </summary>
	IEnumerator MessageLeave() {
		Vector3 MovDis = new Vector3(-700, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis;
	}

	/// <summary>
	/// Slides the result window in from +700, holds it 1 s, slides it out to -700 and hides it. The
	/// main adventurer is then fetched again by lUniqueID from GData.PlayerParams.m_AdventurerList
	/// and redrawn, the lock is released and the scene returns to MAIN.
	/// </summary>
	IEnumerator SueecssEffect() {
		Vector3 MenuMoveDis1 = new Vector3(700, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_SuccessWnd.transform.position = m_SuccessWndStartPos + MenuMoveDis1 * (1 - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_SuccessWnd.transform.position = m_SuccessWndStartPos;
		yield return new WaitForSeconds(1);
		Vector3 MenuMoveDis2 = new Vector3(-700, 0, 0);
		fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_SuccessWnd.transform.position = m_SuccessWndStartPos + MenuMoveDis2 * (fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_SuccessWnd.transform.position = m_SuccessWndStartPos + MenuMoveDis2;
		NGUITools.SetActive(m_SuccessWnd, false);
		M2C_DB_ADVENTURER_DATA data = null;
		GData.PlayerParams.m_AdventurerList.TryGetValue(m_MainAdventurerData.lUniqueID, out data);
		m_MainAdventurerData = data;
		UpdataSkillCombineData(data, 0);
		NGUITools.SetActive(m_SuccessWnd, false);
		NGUITools.SetActive(m_SuccessWndMark, false);
		m_BtnLock = false;
		m_NowScene = Scene.MAIN;
	}

	/// <summary>
	/// Runs until it is stopped by name. sin((t % 3) / 1.5 * PI) has a 3 s period: during its
	/// positive half the current level shows in white, during the negative half the next level
	/// shows in green, with alpha |sin|. At t=0.75 that is the current level at full alpha, at
	/// t=2.25 the next level at full alpha. nParam holds {slot, current level}.
	/// </summary>
	IEnumerator SkillLevelUp(int[] nParam) {
		float fStartTime = Time.time;
		while (true) {
			if (Mathf.Sin((Time.time - fStartTime) % 3 / 1.5f * Mathf.PI) > 0) {
				m_MainSkillLevel[nParam[0]].color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin((Time.time - fStartTime) % 3 / 1.5f * Mathf.PI)));
				m_MainSkillLevel[nParam[0]].text = "Lv." + nParam[1].ToString();
			}
			else {
				m_MainSkillLevel[nParam[0]].color = new Color(0, 1, 0, Mathf.Abs(Mathf.Sin((Time.time - fStartTime) % 3 / 1.5f * Mathf.PI)));
				m_MainSkillLevel[nParam[0]].text = "Lv." + (nParam[1] + 1).ToString();
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
