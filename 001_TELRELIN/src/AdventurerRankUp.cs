/*
 * Runs a Unity/NGUI screen where the player picks one adventurer to rank up, fills up to five
 * material slots from a rank-up table, pays crystals and posts a rank-up packet. Control moves
 * through the Scene states: Open shows the main menu, ListOpen builds a paged 5x4 grid of filtered
 * adventurers, SelectClick and MsgOpen show a detail panel, and MsgSelect commits the choice and
 * returns to the main menu. setMainData and setMaterialData must run in that order after
 * m_RankUpAdventurer is set, because the slot filters read both m_RankUpAdventurer and
 * m_rankupData. Each slide is a coroutine that interpolates over m_fMoveSpeed seconds, and
 * m_BtnLock holds from posting the packet until SueecssEffect has reloaded the adventurer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

public class AdventurerRankUp : MonoBehaviour
{
	/// <summary>
	/// Used as the length in seconds of each slide coroutine, not as a speed: with 0.2, fFactor
	/// reaches 0.5 after 0.1 s.
	/// </summary>
	[Header("動畫移動的速度")]
	public float m_fMoveSpeed = 0.2f;
	/// <summary>
	/// Threshold on the horizontal drag delta in SelectAdventurerDrag; a delta beyond it in either
	/// direction flips one page at once.
	/// </summary>
	[Header("操作滑動的靈敏度")]
	public float m_fDragSensitivity = 10.0f;

	public GameObject m_MainTitle;
	public GameObject m_MainMenu;

	public GameObject m_ListTitle;
	public GameObject m_ListMenu;

	public GameObject m_Page;
	public UIPanel m_ListPanel;
	public GameObject m_Grid;

	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;

	private Vector3 m_ListTitleStartPos;
	private Vector3 m_ListMenuStartPos;

	/// <summary>
	/// This position and m_ListPanelClip are restored by ListLeaveEffect, so the next list opens
	/// showing page 0.
	/// </summary>
	private Vector3 m_ListPanelStartPos;
	/// <summary>
	/// Last panel position seen by SelectAdventurerDrag; when the panel differs from it, the page
	/// index is recomputed from the panel position.
	/// </summary>
	private Vector3 m_DragPanelRecordPos;
	private Vector4 m_ListPanelClip;

	private Vector3 MessageStartPos;

	public MainScreenControll m_MainScreenControll;
	public AdventurerWndControll m_AdventurerWndControll;

	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	private PageBtnOnControll m_PageBtnOnControll;

	/// <summary>
	/// Grid cells keyed by their row-major slot index. Only slots holding an adventurer are added,
	/// so when the filtered list fits the pages the keys run 0..Count-1.
	/// </summary>
	private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();

	/// <summary>
	/// Zero-based page shown in the list; each page is 20 cells and 600 units wide, so page n sits
	/// at panel x = n * -600.
	/// </summary>
	private int m_nNowPage = 0;

	private bool m_bIsOpen = false;
	/// <summary>
	/// Set by arrows and dots, which move the page dot and set m_nNowPage themselves; it tells
	/// ListDrageEffect not to animate the dot or add MovePage a second time.
	/// </summary>
	private bool m_bIsPageBtn = false;
	/// <summary>
	/// True while ListDrageEffect runs. A second call while it is set does nothing, and the arrow
	/// and dot handlers return early.
	/// </summary>
	private bool m_bIsMoving = false;

	private int m_DisplayPage = 0;

	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;

	public GameObject m_EnterBtn;
	public GameObject m_NoEnterBtn;

	/// <summary>
	/// Set when the rank-up packet is posted and cleared at the end of SueecssEffect; Leave and
	/// both list-opening handlers ignore clicks while it is set.
	/// </summary>
	private bool m_BtnLock = false;

	/// <summary>
	/// Which panel is in front; TouchBack dispatches on it. SELECTADVENTURER is the list for the
	/// adventurer to rank up, SELECTADVENTURER2 the list for one material slot, SELECTADVENTURERMSG
	/// the detail panel and TIP the success window.
	/// </summary>
	public enum Scene : int
	{
		MAIN,
		SELECTADVENTURER,
		SELECTADVENTURER2,
		SELECTADVENTURERMSG,
		ORDER1,
		ORDER2,
		TIP,
	}

	public Scene m_NowScene = Scene.MAIN;
	/// <summary>
	/// Scene that MsgClose restores when the detail panel closes.
	/// </summary>
	public Scene m_BeforeScene = Scene.MAIN;

	public GameObject m_SuccessWnd;
	private Vector3 m_SuccessWndStartPos;

	public GameObject m_MsgAdventurerModel;

	private UISprite m_ModelSprite;
	private UISpriteAnimation m_ModelSpriteAnimation;

	public float m_fNextLabelMoveSpeed = 0.5f;
	public UILabel m_OrderLabel;
	public Order m_Order;

	/// <summary>
	/// Unique IDs of the adventurers now placed in material slots. It is posted as lSacrificeID,
	/// and setMaterialData uses it to keep one adventurer out of two slots.
	/// </summary>
	private List<long> m_MaterialData = new List<long>();

	public UISprite[] m_HeadPhoto;
	public UISprite[] m_TypeFrame;
	public UISprite[] m_Frame;
	public UISprite[] m_RankStar;

	public UILabel[] m_Rank;
	public UILabel[] m_Level;
	public UILabel[] m_HP;
	public UILabel[] m_ATK;
	public UILabel[] m_WIS;

	public UILabel m_NeedCrystal;

	public UISprite[] m_SuccessRankStar;
	public UILabel[] m_SuccessRank;

	public AdventurerForShow[] m_MaterialForShow;
	public UILabel[] m_ChangeLabel;

	public AdventurerMessageSet m_AdventurerMessageSet;

	public GameObject m_NeedMessageWnd;
	public UISprite m_NeedHeadPhoto;
	public UISprite m_NeedTypeFrame;
	public UISprite m_NeedFrame;
	public UISprite m_NeedRankStar;
	public UILabel m_NeedRank;
	public UILabel m_NeedName;

	/// <summary>
	/// Adventurer chosen for rank-up. It is null when nothing is selected, which ShowNeedMessage
	/// checks.
	/// </summary>
	private M2C_DB_ADVENTURER_DATA m_RankUpAdventurer = null;

	/// <summary>
	/// Requirements looked up for m_RankUpAdventurer. For each slot, nMaterial is 0 for no
	/// material, -1 for the same adventurer ID as the one being ranked up, or another adventurer
	/// ID; cMRank is the minimum rank for that slot.
	/// </summary>
	private _RANKUPDATA_ m_rankupData;

	/// <summary>
	/// A material at or above this rank makes onClickEnter ask for a yes/no confirmation before
	/// sending.
	/// </summary>
	public static int WARNING_RANK = 7;

	/// <summary>
	/// Material slot the list was opened for; MsgSelect reads it back.
	/// </summary>
	private int m_Select;

	public UILabel m_BackLabel;

	public bool IsBtnLock { get { return m_BtnLock; } }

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
	/// Captures the on-screen positions before moving anything, because every open and leave
	/// coroutine interpolates relative to them. It then shifts the panels off-screen and hides them
	/// until Open is called.
	/// </summary>
	private void Init()
	{
		// 設定動態移動使用的初始位置
		m_TitleStartPos = m_MainTitle.transform.position;
		m_MenuStartPos = m_MainMenu.transform.position;

		m_ListTitleStartPos = m_ListTitle.transform.position;
		m_ListMenuStartPos = m_ListMenu.transform.position;

		m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
		m_ListPanelClip = m_ListPanel.clipRange;

		MessageStartPos = m_AdventurerMessageSet.transform.position;

		m_SuccessWndStartPos = m_SuccessWnd.transform.position;

		// These offsets equal OpenEffect's move distances, so the first Open slides the title and
		// menu in from where they now sit.
		m_MainTitle.transform.position += new Vector3(-400.0f, 0.0f, 0.0f);
		m_MainMenu.transform.position += new Vector3(700.0f, 0.0f, 0.0f);

		m_ListTitle.transform.position += new Vector3(-700.0f, 0.0f, 0.0f);
		m_ListMenu.transform.position += new Vector3(0.0f, -850.0f, 0.0f);


		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);
		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);

		NGUITools.SetActive(m_EnterBtn, false);

		m_Order.gameObject.SetActive(false);

		NGUITools.SetActive(m_SuccessWnd, false);

		NGUITools.SetActive(m_AdventurerMessageSet.transform.gameObject, false);

		// The slot loops here and below assume m_MaterialForShow and m_ChangeLabel hold at least
		// five entries.
		for (int i = 0; i < 5; ++i)
		{
			NGUITools.SetActive(m_MaterialForShow[i].transform.gameObject, false);
			NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
		}

		// Index 0 is the current-rank preview and index 1 the next-rank preview.
		NGUITools.SetActive(m_HeadPhoto[0].transform.gameObject, false);
		NGUITools.SetActive(m_TypeFrame[0].transform.gameObject, false);
		NGUITools.SetActive(m_Frame[0].transform.gameObject, false);
		NGUITools.SetActive(m_RankStar[0].transform.gameObject, false);

		NGUITools.SetActive(m_HeadPhoto[1].transform.gameObject, false);
		NGUITools.SetActive(m_TypeFrame[1].transform.gameObject, false);
		NGUITools.SetActive(m_Frame[1].transform.gameObject, false);
		NGUITools.SetActive(m_RankStar[1].transform.gameObject, false);

		m_RankUpAdventurer = null;

		// 強化時要改變的圖
		m_HeadPhoto[1].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
		// Until setMainData runs, the next-rank photo shows this sprite from atlas2; setMainData
		// then switches it to the headphoto atlas.
		m_HeadPhoto[1].spriteName = "SpaceBtn_NoClick";

        // && binds tighter than ||, so the label is replaced for a LOCAL server with
        // LOCAL_JP_COSMOS settings, and for JP_TEST or JP servers whatever the setting.
        if (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS
                || GData.g_ServerType == GData.SERVERTYPE.JP_TEST
				|| GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            m_BackLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1072).pString;
        }
	}

	/// <summary>
	/// Blanks both stat columns and the crystal cost, and shows the disabled enter button. Leave
	/// calls it so that a reopened screen starts empty.
	/// </summary>
	private void CleanData()
	{
		for (int i = 0; i < 2; ++i)
		{
			m_Rank[i].text = string.Empty;
			m_Level[i].text = string.Empty;
			m_HP[i].text = string.Empty;
			m_ATK[i].text = string.Empty;
			m_WIS[i].text = string.Empty;
		}

		m_NeedCrystal.text = string.Empty;

		closeChangeData();
	}

	// 跳轉畫面
	public void ChangeSence(string pNextWnd)
	{
		m_RankUpAdventurer = null;

		for (int i = 0; i < 5; ++i)
		{
			NGUITools.SetActive(m_MaterialForShow[i].transform.gameObject, false);
			NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
		}

		NGUITools.SetActive(m_HeadPhoto[0].transform.gameObject, false);
		NGUITools.SetActive(m_TypeFrame[0].transform.gameObject, false);
		NGUITools.SetActive(m_Frame[0].transform.gameObject, false);
		NGUITools.SetActive(m_RankStar[0].transform.gameObject, false);

		NGUITools.SetActive(m_HeadPhoto[1].transform.gameObject, false);
		NGUITools.SetActive(m_TypeFrame[1].transform.gameObject, false);
		NGUITools.SetActive(m_Frame[1].transform.gameObject, false);
		NGUITools.SetActive(m_RankStar[1].transform.gameObject, false);

		if (m_NowScene == Scene.MAIN)
		{
			StartCoroutine(LeaveEffect(pNextWnd));
		}
		else
		{
			StartCoroutine(ListLeaveEffect(pNextWnd));
		}
	}

	// 按下上一步, m_NowScene為現任畫面
	public void TouchBack()
	{
		// TIP falls to default, so back does nothing while the success window shows.
		switch (m_NowScene)
		{
			case Scene.MAIN:
				Leave();
				break;
			case Scene.SELECTADVENTURER:
			case Scene.SELECTADVENTURER2:
				ListLeave();
				break;
			case Scene.SELECTADVENTURERMSG:
				MsgClose();
				break;
			case Scene.ORDER1:
			case Scene.ORDER2:
				m_Order.OrderListTouch();
				break;
			default:
				break;
		}
	}

	// 打開列表
	public void Open()
	{
		// m_bIsOpen gates the page recalculation in SelectAdventurerDrag.
		m_NowScene = Scene.MAIN;
		m_bIsOpen = true;

		NGUITools.SetActive(m_MainTitle, true);
		NGUITools.SetActive(m_MainMenu, true);

		StartCoroutine(OpenEffect());
	}

	// 關閉列表
	public void Leave()
	{
		// Ignored while a rank-up request is pending, so the selection cannot be cleared before
		// SueecssEffect reads m_RankUpAdventurer.
		if (m_BtnLock)
		{
			return;
		}

		m_RankUpAdventurer = null;

		for (int i = 0; i < 5; ++i)
		{
			NGUITools.SetActive(m_MaterialForShow[i].transform.gameObject, false);
			NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
		}

		NGUITools.SetActive(m_HeadPhoto[0].transform.gameObject, false);
		NGUITools.SetActive(m_TypeFrame[0].transform.gameObject, false);
		NGUITools.SetActive(m_Frame[0].transform.gameObject, false);
		NGUITools.SetActive(m_RankStar[0].transform.gameObject, false);

		NGUITools.SetActive(m_HeadPhoto[1].transform.gameObject, false);
		NGUITools.SetActive(m_TypeFrame[1].transform.gameObject, false);
		NGUITools.SetActive(m_Frame[1].transform.gameObject, false);
		NGUITools.SetActive(m_RankStar[1].transform.gameObject, false);

		CleanData();

		m_bIsOpen = false;

		StartCoroutine(LeaveEffect("Back"));
	}

	private void onSetMainAdventurer()
	{
		if (m_BtnLock)
		{
			return;
		}

		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);

		// 9 is the index that ListOpen and LoadAdventurer treat as choosing the adventurer to rank
		// up rather than a material slot.
		ListOpen(9);
	}

	// 設定被強化冒險家
	private void onSetSacAdventurer(int nIndex)
	{
		if (m_BtnLock)
		{
			return;
		}

		// setMaterialData locks a slot that has one candidate or none, so the list opens only when
		// there is another adventurer to swap in.
		if (m_MaterialForShow[nIndex].getLockForBtn())
		{
			return;
		}

		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);

		ListOpen(nIndex);
	}

	/// <summary>
	/// One argument-free wrapper per slot, so each slot button can name its own method.
	/// </summary>
	private void MaterialForShowClick1()
	{
		onSetSacAdventurer(0);
	}

	private void MaterialForShowClick2()
	{
		onSetSacAdventurer(1);
	}

	private void MaterialForShowClick3()
	{
		onSetSacAdventurer(2);
	}

	private void MaterialForShowClick4()
	{
		onSetSacAdventurer(3);
	}

	private void MaterialForShowClick5()
	{
		onSetSacAdventurer(4);
	}

	// 打開設定強化冒險家清單
	private void ListOpen(int nIndex)
	{
		NGUITools.SetActive(m_ListTitle, true);
		NGUITools.SetActive(m_ListMenu, true);

		// MsgSelect later uses this index to decide which slot to fill.
		m_Select = nIndex;

		// Indices 0..4 are material slots; any other value, in practice 9, is the main pick.
		if (nIndex >= 0 && nIndex <= 4)
		{
			m_NowScene = Scene.SELECTADVENTURER2;
		}
		else
		{
			m_NowScene = Scene.SELECTADVENTURER;
		}

		LoadAdventurer(nIndex);

		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

		// The page is reset without moving the panel. This relies on ListLeaveEffect having
		// restored the panel to its start position when the list last closed.
		m_nNowPage = 0;
		// Recorded after the grid is built, so SelectAdventurerDrag treats only later moves as
		// drags.
		m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		checkPageBtn();

		StartCoroutine(ListOpenEffect());
	}

	public void OrderClick()
	{
		NGUITools.SetActive(m_Order.gameObject, true);
		m_Order.OrderListTouch();
	}

	// 產生List中的冒險家
	private void LoadAdventurer(int nIndex)
	{
		// Both lists are rebuilt from scratch on each open, together with the grid and page-dot
		// children below.
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();

		// 刪除Grid中的子物件
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			// Destroy is deferred to the end of the frame, so childCount stays the same during the
			// loop and every child is reached. DetachChildren then empties the transform at once,
			// so new cells are not mixed with dying ones.
			Destroy(m_Grid.transform.GetChild(i).gameObject);
		}
		m_Grid.transform.DetachChildren();

		for (int i = 0; i < m_Page.transform.childCount; ++i)
		{
			Destroy(m_Page.transform.GetChild(i).gameObject);
		}
		m_Page.transform.DetachChildren();
		// Moves the dot row to world x 0 before it is re-centred for the new page count.
		m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0.0f, 0.0f);

		m_DisplayPage = 0;
		// Example: a limit of 45 gives 45 % 20 = 5, so 2 + 1 = 3 pages; a limit of 40 gives
		// exactly 2; a limit of 0 still yields 1 page.
		if ((GData.PlayerParams.m_nAdventurerLimit % 20) != 0 || GData.PlayerParams.m_nAdventurerLimit == 0)
		{
			m_DisplayPage = (int)(GData.PlayerParams.m_nAdventurerLimit / 20) + 1;
		}
		else
		{
			m_DisplayPage = (int)(GData.PlayerParams.m_nAdventurerLimit / 20);
		}

		GameObject objPageBtnOn = null;

		objPageBtnOn = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
		objPageBtnOn.transform.parent = m_Page.transform;
		m_PageBtnOnControll = objPageBtnOn.GetComponent<PageBtnOnControll>();
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
		// Local x of the last dot at 22-unit spacing; with 3 pages it is 44.
		m_PageBtnOnControll.m_fLastPointPos = 22.0f * (m_DisplayPage - 1);
		m_PageBtnOnControll.m_AdventurerRankup = this;

		Object PageBtnPrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
		PagePoint PageBtnControll = null;

		for (int i = 0; i < m_DisplayPage; ++i)
		{
			objPageBtnOn = Instantiate(PageBtnPrefab) as GameObject;
			objPageBtnOn.transform.parent = m_Page.transform;
			// Dot i sits at 22 * i. The row is later shifted by -11 per extra dot, so 3 dots end
			// at -22, 0 and 22 around the row's origin.
			objPageBtnOn.transform.localPosition = new Vector3(22.0f * i, 0.0f, -1.0f);

			PageBtnControll = objPageBtnOn.GetComponent<PagePoint>();
			PageBtnControll.m_nPage = i;
			PageBtnControll.m_AdventurerRankup = this;

			m_PageBtnList.Add(PageBtnControll);
		}
		//替換頁面按鈕定位
		m_Page.transform.position += new Vector3(-11.0f * (m_PageBtnList.Count - 1), 0.0f, 0.0f);

		List<M2C_DB_ADVENTURER_DATA> adventurerList = GData.PlayerParams.GetAdventurerList();

		// Passes the slot index to the sort control, so re-sorting can refresh the same filtered
		// list.
		m_Order.m_nIndex = nIndex;

		List<M2C_DB_ADVENTURER_DATA> temptList = new List<M2C_DB_ADVENTURER_DATA>();
		// Index 9 keeps adventurers below rank 10 whose uFlag lacks the 16384 bit. Other indices
		// keep only those with uFlag 0. For slots 0..4 they must also match the slot's ID, be at
		// least its minimum rank and not be the adventurer being ranked up. A slot whose nMaterial
		// is 0 keeps nothing, and the slot case needs setMaterialData to have run first.
		for (int i = 0; i < adventurerList.Count; ++i)
		{
			M2C_DB_ADVENTURER_DATA tempt = adventurerList[i];

			if (nIndex == 9)
			{
				if (tempt.cRank < 10
					&& (tempt.uFlag & 16384u) == 0)
				{
					temptList.Add(tempt);
				}
			}
			else
			{
				if (tempt.uFlag == 0)
				{
					if (nIndex >= 0 && nIndex <= 4)
					{
						if (m_rankupData.nMaterial[nIndex] != 0)
						{
							uint id = 0;

							if (m_rankupData.nMaterial[nIndex] == -1)
							{
								id = m_RankUpAdventurer.uAdventurerID;
							}
							else
							{
								id = (uint)m_rankupData.nMaterial[nIndex];
							}

							if (tempt.uAdventurerID == id
								&& tempt.cRank >= m_rankupData.cMRank[nIndex]
								&& tempt.lUniqueID != m_RankUpAdventurer.lUniqueID)
							{
								temptList.Add(tempt);
							}
						}
					}
					else
					{
						temptList.Add(tempt);
					}
				}
			}
		}

		Object prefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
		Object NonePrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
		GameObject uiObject = null;

		// Builds exactly m_DisplayPage * 20 cells; slots past the end of the list get the
		// NotExpand prefab, so every page shows a full 5x4 grid.
		for (int i = 0; i < m_DisplayPage * 20; ++i)
		{
			uiObject = null;

			int nExpandDisplayPageIndex = i / 20;
			int nExpandIndex = i % 20;
			// The walk k goes down columns while nIndex_ counts across rows: k = 1 gives 5 and k =
			// 4 gives 1. Each page therefore gets a permutation of its 20 indices, and the list
			// reads left to right, row by row.
			int nIndex_ = (nExpandDisplayPageIndex * 20) + ((nExpandIndex % 4) * 5 + (nExpandIndex / 4));

			if (nIndex_ < temptList.Count)
			{
				uiObject = Instantiate(prefab) as GameObject;
				uiObject.transform.parent = m_Grid.transform;

				AdventurerSet Adventurer = uiObject.GetComponent<AdventurerSet>();
				Adventurer.SetData(temptList[nIndex_]);

				Adventurer.m_AdventurerRankup = this;

				// Unless player flag bit 2 is set, every adventurer except ID 3001 is routed to
				// BtnClick, the handler of the prefab's button.
				if ((GData.PlayerParams.m_uFlag & 2u) == 0
					&& temptList[nIndex_].uAdventurerID != 3001)
				{
					uiObject.GetComponent<UIButtonMessage>().functionName = "BtnClick";
				}

				m_AdventurerSetList.Add(nIndex_, Adventurer);
			}
			else
			{
				uiObject = Instantiate(NonePrefab) as GameObject;
				uiObject.transform.parent = m_Grid.transform;
			}

			// Example: nIndex_ 27, reached on page 1, gives x = 600 + (27 % 5) * 120 = 840 and y =
			// ((27 / 5) % 4) * -115 = -115, which is row 1, column 2 of the second page.
			uiObject.transform.localPosition = new Vector3((float)nExpandDisplayPageIndex * 600.0f + ((float)nIndex_ % 5) * 120.0f,
														   ((nIndex_ / 5) % 4) * -115.0f,
														   uiObject.transform.localPosition.z);
			// The slot index is prefixed to the prefab name, so each cell's name starts with its
			// index.
			uiObject.name = nIndex_.ToString() + uiObject.name;

			// Only buttons that trigger on release are pointed at this object, so their function
			// names are sent to this component.
			UIButtonMessage[] temptUI = uiObject.GetComponentsInChildren<UIButtonMessage>();
			for (int j = 0; j < temptUI.Length; ++j)
			{
				if (temptUI[j].trigger == UIButtonMessage.Trigger.OnRelease)
				{
					temptUI[j].target = this.gameObject;
				}
			}

			// Lets the cell's drag detector report drags back to this component.
			ListDragDetection temptUIDD = uiObject.GetComponentInChildren<ListDragDetection>();
			if (temptUIDD != null)
			{
				temptUIDD.m_AdventurerRankup = this;
			}
		}
	}

	// 按下左箭頭, 移動到上一頁, 並判斷頁面按鈕是否要關閉
	private void onLeftPageClick()
	{
		// The dot is moved and the coroutine started while m_nNowPage still holds the old page, so
		// MovePage is -1. m_bIsPageBtn then stops the coroutine from moving the dot again or
		// adding that -1 a second time.
		if (m_nNowPage <= 0 || m_bIsMoving)
		{
			return;
		}

		m_bIsPageBtn = true;

		int nPage = m_nNowPage - 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22.0f, 0.0f, -5.0f);
		StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600.0f), 0.0f, 0.0f), (nPage - m_nNowPage)));
		m_nNowPage = nPage;

		checkPageBtn();
	}

	// 按下右箭頭, 移動到下一頁, 並判斷頁面按鈕是否要關閉
	private void onRightPageClick()
	{
		// The mirror of onLeftPageClick: it stops on the last page, m_DisplayPage - 1.
		if (m_nNowPage >= (m_DisplayPage - 1) || m_bIsMoving)
		{
			return;
		}

		m_bIsPageBtn = true;

		int nPage = m_nNowPage + 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22.0f, 0.0f, -5.0f);
		StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600.0f), 0.0f, 0.0f), (nPage - m_nNowPage)));
		m_nNowPage = nPage;

		checkPageBtn();
	}

	//　判斷除最前和最頁面外，隱藏左右頁面按鈕
	private void checkPageBtn()
	{
		// With a single page, both arrows are hidden.
		if(m_nNowPage <= 0)
		{
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, true);
		}

		if(m_nNowPage >= (m_DisplayPage - 1))
		{
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
		}
	}

	// 關閉列表
	private void ListLeave()
	{
		// The scene is set to MAIN before the slide; ListLeaveEffect, given an empty name, ends by
		// calling Open.
		m_NowScene = Scene.MAIN;
		StartCoroutine(ListLeaveEffect(string.Empty));
	}

	//　詳細介紹
	public void SelectClick(M2C_DB_ADVENTURER_DATA data)
	{
		// In the main-pick list, IDs 4001 to 5000 inclusive get a notice dialog instead of the
		// detail panel; material lists do not check this.
		if (data == null)
			return;

		if (m_NowScene == Scene.SELECTADVENTURER &&
            (data.uAdventurerID >= 4001u
                && data.uAdventurerID <= 5000u))
		{
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
											_GAMEDATA_<uint, _STRINGDATA_>.GetData(480).pString,
											IsCancel, IsCancel);
			return;
		}
		NGUITools.SetActive(m_AdventurerMessageSet.transform.gameObject, true);
		MsgOpen(data);
	}

	public void MsgOpen(M2C_DB_ADVENTURER_DATA data)
	{
		m_AdventurerMessageSet.SetData(data);

		// Saves the list scene so MsgClose can return to it.
		m_BeforeScene = m_NowScene;
		m_NowScene = Scene.SELECTADVENTURERMSG;

		StartCoroutine(MessageOpen());
	}

	public void MsgClose()
	{
		m_NowScene = m_BeforeScene;
		StartCoroutine(MessageLeave());
	}

	private void MsgSelect()
	{
		// MsgClose restores m_NowScene from m_BeforeScene first, so the check below sees which
		// list opened the panel.
		M2C_DB_ADVENTURER_DATA data = m_AdventurerMessageSet.GetAdventurerData();

		MsgClose();

		if (m_NowScene == Scene.SELECTADVENTURER)
		{
			// Main pick: the rank-up data is recomputed for the new adventurer, which also refills
			// every slot.
			m_RankUpAdventurer = data;
			setMainData(data);
			setMaterialData();

			ListLeave();
		}
		else
		{
			// Slot pick: the ID and minimum rank are checked again. On a mismatch nothing changes
			// and the list stays open.
			uint id = 0;

			if (m_rankupData.nMaterial[m_Select] == -1)
			{
				id = m_RankUpAdventurer.uAdventurerID;
			}
			else
			{
				id = (uint)m_rankupData.nMaterial[m_Select];
			}

			if (data.uAdventurerID == id
				&& data.cRank >= m_rankupData.cMRank[m_Select])
			{
				M2C_DB_ADVENTURER_DATA data_ = m_MaterialForShow[m_Select].GetAdventurerData();
				// The old occupant's unique ID is removed and the new one appended, so
				// m_MaterialData is no longer in slot order after a swap.
				m_MaterialData.Remove(data_.lUniqueID);

				m_MaterialForShow[m_Select].setData(data);
				m_MaterialData.Add(data.lUniqueID);

				ListLeave();
			}
		}
	}

	private void setMainData(M2C_DB_ADVENTURER_DATA data)
	{
		// Returns before touching any widget if the adventurer table lacks the ID, or if a
		// non-zero peculiarity ID has no table entry; in either case the previous display remains.
		_ADVENTURERDATA_ data_ = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
		if (data_ == null)
		{
			return;
		}

		_PECULIARITYDATA_ data__ = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
		if (data__ == null && data.uPecuiliarity != 0)
		{
			return;
		}

		_ATTRIBDATA_ temptData = data_.GetAttr(data.cLevel, data.cRank);

		NGUITools.SetActive(m_HeadPhoto[0].transform.gameObject, true);
		m_HeadPhoto[0].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
		m_HeadPhoto[0].spriteName = data_.pSprite;

		NGUITools.SetActive(m_TypeFrame[0].transform.gameObject, true);
		m_TypeFrame[0].spriteName = "OutsideFrame_" + data_.cType;

		NGUITools.SetActive(m_Frame[0].transform.gameObject, true);
		m_Frame[0].spriteName = data_.GetFrameSpriteName(data.cRank);

		NGUITools.SetActive(m_RankStar[0].transform.gameObject, true);
		m_RankStar[0].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
		m_RankStar[0].spriteName = data_.GetStarSpritName(data.cRank);

		m_Rank[0].text = data.cRank.ToString();
		m_Level[0].text = data.cLevel.ToString();
		m_HP[0].text = temptData.nMaxHP.ToString();
		m_ATK[0].text = temptData.nATK.ToString();
		m_WIS[0].text = temptData.nResume.ToString();

		// Column 1 shows the same level at rank + 1. The byte cast selects the byte overload used
		// for the current rank.
		_ATTRIBDATA_ temptDataFstar = data_.GetAttr(data.cLevel, (byte)(data.cRank + 1));

		NGUITools.SetActive(m_HeadPhoto[1].transform.gameObject, true);
		m_HeadPhoto[1].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
		m_HeadPhoto[1].spriteName = data_.pSprite;

		NGUITools.SetActive(m_TypeFrame[1].transform.gameObject, true);
		m_TypeFrame[1].spriteName = "OutsideFrame_" + data_.cType;

		NGUITools.SetActive(m_Frame[1].transform.gameObject, true);
		m_Frame[1].spriteName = data_.GetFrameSpriteName((byte)(data.cRank + 1));

		NGUITools.SetActive(m_RankStar[1].transform.gameObject, true);
		m_RankStar[1].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
		m_RankStar[1].spriteName = data_.GetStarSpritName((byte)(data.cRank + 1));

		m_Rank[1].text = (data.cRank + 1).ToString();
		m_Level[1].text = data.cLevel.ToString();
		m_HP[1].text = temptDataFstar.nMaxHP.ToString();
		m_ATK[1].text = temptDataFstar.nATK.ToString();
		m_WIS[1].text = temptDataFstar.nResume.ToString();
	}

	/// <summary>
	/// Builds the rank-up table key from race, type and current rank. Example: race 2, type 3, rank
	/// 4 gives 2 * 0x10000 + 3 * 0x100 + 4 = 0x20304. Returns 0 when the adventurer table has no
	/// entry.
	/// </summary>
	private uint ChangeAdventurerDataToRankUpKey(M2C_DB_ADVENTURER_DATA data)
	{
		_ADVENTURERDATA_ data_ = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
		if (data_ == null)
		{
			return 0;
		}

		uint uKey = 0;
		uKey = (uint)data_.cRace * 0x10000 + (uint)data_.cType * 0x100 + data.cRank;

		return uKey;
	}

	private void setMaterialData()
	{
		uint uKey = ChangeAdventurerDataToRankUpKey(m_RankUpAdventurer);
		m_rankupData = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(uKey);

		// All five slots are unlocked and hidden first, so slots not named by the new table entry
		// stay hidden.
		for (int i = 0; i < 5; ++i)
		{
			m_MaterialForShow[i].unLock();
			NGUITools.SetActive(m_MaterialForShow[i].transform.gameObject, false);
			NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
		}

		// Cleared before the candidate search, so the filter at the Where call below starts empty
		// for this adventurer.
		m_MaterialData.Clear();

		// With no table entry, for example a rank the table does not cover, no slot is shown and
		// enter stays disabled.
		if (m_rankupData == null)
		{
			m_NeedCrystal.text = string.Empty;
			closeChangeData();
			return;
		}

		M2C_DB_ADVENTURER_DATA temptData = null;
		List<M2C_DB_ADVENTURER_DATA> temptunlockData = new List<M2C_DB_ADVENTURER_DATA>();
		// The loop runs over nMaterial.Length, which must not exceed the five slot widgets.
		for (int i = 0; i < m_rankupData.nMaterial.Length; ++i)
		{
			temptData = null;

			uint id = 0;

			if (m_rankupData.nMaterial[i] == -1)
			{
				id = m_RankUpAdventurer.uAdventurerID;
			}
			else
			{
				id = (uint)m_rankupData.nMaterial[i];
			}

			// 0 leaves the slot hidden. -1 has already become the main adventurer's ID above.
			if (id == 0)
			{
				continue;
			}

			NGUITools.SetActive(m_MaterialForShow[i].transform.gameObject, true);
			NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, true);
			
			temptunlockData.Clear();
			temptunlockData = GData.PlayerParams.FindAdventurer(id, m_rankupData.cMRank[i], m_RankUpAdventurer);
			// Adventurers already placed in earlier slots are dropped, so two slots needing the
			// same ID and rank take different adventurers.
			temptunlockData = temptunlockData.Where(a => !m_MaterialData.Contains(a.lUniqueID)).ToList();

			// Two or more candidates: the first is placed and the slot stays clickable, so the
			// player can swap in another through the list.
			if (temptunlockData.Count >= 2)
			{
				temptData = temptunlockData.ToArray()[0];

				// 變大
				m_ChangeLabel[i].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(465).pString;

                m_ChangeLabel[i].transform.rotation = Quaternion.identity;
				m_ChangeLabel[i].transform.Rotate(new Vector3(0.0f, 0.0f, 0.0f));

				m_MaterialForShow[i].setData(temptData);
				m_MaterialForShow[i].setLockForBtn(false);
				m_MaterialData.Add(temptData.lUniqueID);
			}
			else if (temptunlockData.Count == 1)
			{
				temptData = temptunlockData.ToArray()[0];

				// 沒東西
				m_ChangeLabel[i].text = string.Empty;
                m_ChangeLabel[i].transform.rotation = Quaternion.identity;
				m_ChangeLabel[i].transform.Rotate(new Vector3(0.0f, 0.0f, 0.0f));

				m_MaterialForShow[i].setData(temptData);
				m_MaterialForShow[i].setLockForBtn(true);
				m_MaterialData.Add(temptData.lUniqueID);
			}
			else
			{
				// 未取得
				m_ChangeLabel[i].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(464).pString;
                m_ChangeLabel[i].transform.rotation = Quaternion.identity;
				// Rotate(axis, angle) turns the label 25 degrees about the z axis; the axis length
				// does not matter. Resetting to identity first stops repeated calls from stacking
				// the rotation.
				m_ChangeLabel[i].transform.Rotate(new Vector3(0.0f, 0.0f, 22.0f), 25.0f);

				m_MaterialForShow[i].setLockData(id, m_rankupData.cMRank[i]);
				m_MaterialForShow[i].setLockForBtn(true);
			}
		}

		m_NeedCrystal.text = m_rankupData.lCrystal.ToString();

		// 判斷能否強化
		bool ableChange = true;
		// Enter is enabled only when no slot reports isMask.
		for (int i = 0; i < 5; ++i)
		{
			if (m_MaterialForShow[i].isMask())
			{
				ableChange = false;
			}
		}

		if (ableChange)
		{
			openChangeData();
		}
		else
		{
			closeChangeData();
		}
	}

	// 開啟強化按紐
	private void openChangeData()
	{
		NGUITools.SetActive(m_EnterBtn.transform.gameObject, true);
		NGUITools.SetActive(m_NoEnterBtn.transform.gameObject, false);
	}

	// 關閉強化按鈕
	private void closeChangeData()
	{
		NGUITools.SetActive(m_NoEnterBtn.transform.gameObject, true);
		NGUITools.SetActive(m_EnterBtn.transform.gameObject, false);
	}

	// 拖動或滑動選擇冒險家列表中的冒險家
	public void SelectAdventurerDrag(Vector2 Delta)
	{
		// A page flips when the panel is more than half a page (300) from the current page's
		// origin, or when the drag delta exceeds the sensitivity. Page bounds use
		// m_PageBtnList.Count, which equals m_DisplayPage.
		if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - (m_nNowPage * -600.0f)) > 300.0f
			|| Mathf.Abs(Delta.x) > m_fDragSensitivity)
		{
			if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
			{
				// Flick: a negative delta moves to the next page and a positive one to the
				// previous, except at either end.
				if (Delta.x < -m_fDragSensitivity
					&& m_nNowPage != (m_PageBtnList.Count - 1))
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600.0f, 0.0f, 0.0f), 1));
				}

				if (Delta.x > m_fDragSensitivity
					&& m_nNowPage != 0)
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600.0f, 0.0f, 0.0f), -1));
				}
			}
			else
			{
				// Slow drag past the half-page mark: the page moves in the direction the panel has
				// already travelled.
				if (m_ListPanel.gameObject.transform.localPosition.x <= (m_nNowPage * -600.0f - 300.0f)
					&& m_nNowPage != (m_PageBtnList.Count - 1))
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600.0f, 0.0f, 0.0f), 1));
				}

				if (m_ListPanel.gameObject.transform.localPosition.x >= (m_nNowPage * -600.0f + 300.0f)
					&& m_nNowPage != 0)
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600.0f, 0.0f, 0.0f), -1));
				}
			}
		}
		else
		{
			if (m_bIsOpen == true
				&& m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos)
			{
				// (int) truncates toward zero. Example: x = -650 gives -950 / -600 = 1.58, so page
				// 1; x = -250 gives 0.92, so page 0. The dot and arrows follow.
				m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300.0f) / -600.0f);
				m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22.0f, 0.0f, -5.0f);
				m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
				checkPageBtn();
			}
		}
	}

	// 點擊頁面按鈕
	public void PageBtnClick(int nPage)
	{
		// nPage is not range-checked here; it is used directly as the target page.
		if (m_bIsMoving)
		{
			return;
		}

		m_bIsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22.0f, 0.0f, -5.0f);
		StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -600.0f), 0.0f, 0.0f), (nPage - m_nNowPage)));
		m_nNowPage = nPage;

		checkPageBtn();
	}

	// 拖動放開後回到最近的頁面
	public void Release()
	{
		float y = 0.0f;
		float y1 = 0.0f;

		// Snaps the panel to the nearest multiple of -600. Example: x = -700 gives int(1.17) = 1,
		// a distance of 100 to -600 and 500 to -1200, so it moves to -600 with MovePage 1 -
		// m_nNowPage.
		float x = m_ListPanel.gameObject.transform.localPosition.x;

		// An exact multiple leaves the panel where it is. A tie (y == y1) goes to the lower page
		// index.
		if ((x % -600.0f) != 0.0f)
		{
			y = Mathf.Abs((int)(x / -600.0f) * -600.0f - x);
			y1 = Mathf.Abs((((int)(x / -600.0f)) + 1) * -600.0f - x);

			if (y <= y1)
			{
				StartCoroutine(ListDrageEffect(new Vector3((int)(x / -600.0f) * -600.0f, 0.0f, 0.0f), ((int)(x / -600.0f) - m_nNowPage)));
			}
			else
			{
				StartCoroutine(ListDrageEffect(new Vector3(((int)(x / -600.0f) + 1.0f) * -600.0f, 0.0f, 0.0f), (((int)(x / -600.0f) + 1) - m_nNowPage)));
			}
		}
	}

	/// <summary>
	/// One argument-free wrapper per slot, so each slot's info button can name its own method.
	/// </summary>
	private void ShowNeedMessage1()
	{
		ShowNeedMessage(0);
	}

	private void ShowNeedMessage2()
	{
		ShowNeedMessage(1);
	}

	private void ShowNeedMessage3()
	{
		ShowNeedMessage(2);
	}

	private void ShowNeedMessage4()
	{
		ShowNeedMessage(3);
	}

	private void ShowNeedMessage5()
	{
		ShowNeedMessage(4);
	}

	private void ShowNeedMessage(int nIndex)
	{
		// Shows the popup only when a main adventurer and its table entry exist, and the slot has
		// a non-zero ID and rank. -1 is mapped to the main adventurer's ID before the lookup.
		if (m_RankUpAdventurer == null)
		{
			return;
		}

		if (m_rankupData == null)
		{
			return;
		}

		int nAdventurerID = m_rankupData.nMaterial[nIndex];

		if (nAdventurerID == 0)
		{
			return;
		}

		byte cRank = m_rankupData.cMRank[nIndex];

		if (cRank == 0)
		{
			return;
		}

		if (nAdventurerID == -1)
		{
			nAdventurerID = (int)m_RankUpAdventurer.uAdventurerID;
		}

		_ADVENTURERDATA_ data_ = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData((uint)nAdventurerID);
		if (data_ == null)
		{
			return;
		}

		m_NeedHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
		m_NeedHeadPhoto.spriteName = data_.pSprite;
		m_NeedTypeFrame.spriteName = "OutsideFrame_" + data_.cType;
		m_NeedFrame.spriteName = data_.GetFrameSpriteName(cRank);
		m_NeedRank.text = cRank.ToString();
		m_NeedRankStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
		m_NeedRankStar.spriteName = data_.GetStarSpritName(cRank);
		m_NeedName.text = data_.pName;

		NGUITools.SetActive(m_NeedMessageWnd, true);
	}

	private void closeNeedMessage()
	{
		NGUITools.SetActive(m_NeedMessageWnd, false);
	}

	private void onClickEnter()
	{
		// The first slot reporting isMask shows a notice and stops, even if a high-rank warning
		// was found in an earlier slot.
		bool bIsWarning = false;

		for (int i = 0; i < 5; ++i)
		{
			if (m_MaterialForShow[i].isMask())
			{
				CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
												_GAMEDATA_<uint, _STRINGDATA_>.GetData(451).pString,
												IsCancel, IsCancel);

				return;
			}

			if (m_MaterialForShow[i].GetAdventurerData() != null
				&& m_MaterialForShow[i].GetAdventurerData().cRank >= WARNING_RANK)
			{
				bIsWarning = true;
			}
		}

		// The warning path skips the crystal check; sendRankUpAdventurer repeats it after IsOK.
		if (bIsWarning)
		{
			CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
											_GAMEDATA_<uint, _STRINGDATA_>.GetData(435).pString,
											IsOK, IsCancel);
		}
		else
		{
			if (GData.PlayerParams.GetCrystal() < m_rankupData.lCrystal)
			{
				CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
												  _GAMEDATA_<uint, _STRINGDATA_>.GetData(447).pString,
												  GoCrystalChange, IsCancel);
			}
			else
			{
				sendRankUpAdventurer();
			}
		}
	}

	private void sendRankUpAdventurer()
	{
		// Checked again because IsOK reaches this method without going through the check in
		// onClickEnter.
		if (GData.PlayerParams.GetCrystal() < m_rankupData.lCrystal)
		{
			CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
											  _GAMEDATA_<uint, _STRINGDATA_>.GetData(447).pString,
											  GoCrystalChange, IsCancel);
			return;
		}

		// Locked before posting. Only SueecssEffect clears the lock, after the success window
		// closes.
		m_BtnLock = true;

		C2M_RankUpAdventurer send = new C2M_RankUpAdventurer()
		{
			lEaterID = m_RankUpAdventurer.lUniqueID,
			lSacrificeID = m_MaterialData.ToArray()
		};
		NetworkTask.PostPacket(send);
	}

	private bool GoCrystalChange()
	{
		// Leaves this window for the crystal exchange window, as ChangeSence-style navigation
		// does.
		m_MainScreenControll.CallLeave("ShopWndCrystalChange");
		return true;
	}

	private bool IsOK()
	{
		sendRankUpAdventurer();
		return true;
	}

	private bool IsCancel()
	{
		return true;
	}

	//　回傳成功，更新介面
	public void runRankUpResult()
	{
		// TIP makes TouchBack ignore the back button while the success window shows.
		m_NowScene = Scene.TIP;
		NGUITools.SetActive(m_SuccessWnd, true);

		_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_RankUpAdventurer.uAdventurerID);
		if (data == null)
		{
			return;
		}

		m_ModelSprite = m_MsgAdventurerModel.GetComponent<UISprite>();
		m_ModelSpriteAnimation = m_MsgAdventurerModel.GetComponent<UISpriteAnimation>();
		m_ModelSprite.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
		// The animation frames are those whose names start with the adventurer's sprite name plus
		// "fight".
		m_ModelSpriteAnimation.namePrefix = data.pSprite + "fight";

		// Shows m_RankUpAdventurer.cRank as the old rank and one more as the new rank.
		m_SuccessRank[0].text = m_RankUpAdventurer.cRank.ToString();
		m_SuccessRank[1].text = (m_RankUpAdventurer.cRank + 1).ToString();

		m_SuccessRankStar[0].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
		m_SuccessRankStar[0].spriteName = data.GetStarSpritName(m_RankUpAdventurer.cRank);
		m_SuccessRankStar[1].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
		m_SuccessRankStar[1].spriteName = data.GetStarSpritName((byte)(m_RankUpAdventurer.cRank + 1));

		AudioClip audio = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineSuccess");
		// The sound plays only if the clip loaded; the result window opens either way.
		if (audio != null)
		{
			NGUITools.PlaySound(audio);
		}

		StartCoroutine(SueecssEffect());
	}

	/// <summary>
	/// Rebuilds the filtered list the same way LoadAdventurer does and rewrites the existing cells
	/// in place, without rebuilding the grid.
	/// </summary>
	public void AdventurerListUpdate(int nIndex)
	{
		List<M2C_DB_ADVENTURER_DATA> adventurerList = GData.PlayerParams.GetAdventurerList();

		List<M2C_DB_ADVENTURER_DATA> temptList = new List<M2C_DB_ADVENTURER_DATA>();
		for (int i = 0; i < adventurerList.Count; ++i)
		{
			M2C_DB_ADVENTURER_DATA tempt = adventurerList[i];

			if (nIndex == 9)
			{
				if (tempt.cRank < 10
					&& (tempt.uFlag & 16384u) == 0)
				{
					temptList.Add(tempt);
				}
			}
			else
			{
				if (tempt.uFlag == 0)
				{
					if (nIndex >= 0 && nIndex <= 4)
					{
						if (m_rankupData.nMaterial[nIndex] != 0)
						{
							uint id = 0;

							if (m_rankupData.nMaterial[nIndex] == -1)
							{
								id = m_RankUpAdventurer.uAdventurerID;
							}
							else
							{
								id = (uint)m_rankupData.nMaterial[nIndex];
							}

							// Unlike LoadAdventurer, the rank must equal the slot's minimum
							// exactly.
							if (tempt.uAdventurerID == id
								&& tempt.cRank == m_rankupData.cMRank[nIndex]
								&& tempt.lUniqueID != m_RankUpAdventurer.lUniqueID)
							{
								temptList.Add(tempt);
							}
						}
					}
					else
					{
						temptList.Add(tempt);
					}
				}
			}
		}

		// Cells are refreshed only when the counts match. The SortedList indexer looks up by key,
		// and the keys are 0..Count-1, so cell i receives temptList[i]. When the counts differ,
		// nothing is updated.
		if (m_AdventurerSetList.Count == temptList.Count)
		{
			m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

			for (int i = 0; i < m_AdventurerSetList.Count; ++i)
			{
				m_AdventurerSetList[i].SetData(temptList[i]);
			}
		}
	}

	private IEnumerator OpenEffect()
	{
		Vector3 TitleMoveDis = new Vector3(-400.0f, 0.0f, 0.0f);
		Vector3 MenuMoveDis = new Vector3(700.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;
		// fFactor grows from 0 toward 1 over m_fMoveSpeed, and each position is start + offset *
		// (1 - fFactor), so the panels slide from the offset to their start positions.
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_MainTitle.transform.position = m_TitleStartPos + (TitleMoveDis * (1.0f - fFactor));
			m_MainMenu.transform.position = m_MenuStartPos + (MenuMoveDis * (1.0f - fFactor));

			yield return new WaitForEndOfFrame();
		}

		// The last frame's factor is below 1, so the positions are snapped to their exact start
		// values.
		m_MainTitle.transform.position = m_TitleStartPos;
		m_MainMenu.transform.position = m_MenuStartPos;

		yield break;
	}

	/// <summary>
	/// The reverse of OpenEffect. Once the panels are off-screen, the next window is chosen by
	/// pNextWnd.
	/// </summary>
	private IEnumerator LeaveEffect(string pNextWnd)
	{
		Vector3 TitleMoveDis = new Vector3(-400.0f, 0.0f, 0.0f);
		Vector3 MenuMoveDis = new Vector3(700.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_MainTitle.transform.position = m_TitleStartPos + (TitleMoveDis * fFactor);
			m_MainMenu.transform.position = m_MenuStartPos + (MenuMoveDis * fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis;
		m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis;

		switch (pNextWnd)
		{
			case "Back":
				NGUITools.SetActive(m_MainTitle, false);
				NGUITools.SetActive(m_MainMenu, false);
				m_AdventurerWndControll.OpenAdventurerMainMenuList();
				break;
			case "AdventurerSelect":
				NGUITools.SetActive(m_MainTitle, false);
				NGUITools.SetActive(m_MainMenu, false);
				ListOpen(9);
				break;
			default:
				// Any other name loads that window through the main screen control and destroys
				// the whole adventurer window object.
				m_MainScreenControll.LoadNextWnd(pNextWnd);
				Destroy(m_AdventurerWndControll.gameObject);
				break;
		}

		yield break;
	}

	private IEnumerator ListOpenEffect()
	{
		Vector3 TitleMoveDis = new Vector3(-400.0f, 0.0f, 0.0f);
		// The list menu slides vertically by 850 while its title slides 400 sideways.
		Vector3 MenuMoveDis = new Vector3(0.0f, -850.0f, 0.0f);

		float fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_ListTitle.transform.position = m_ListTitleStartPos + (TitleMoveDis * (1.0f - fFactor));
			m_ListMenu.transform.position = m_ListMenuStartPos + (MenuMoveDis * (1.0f - fFactor));

			yield return new WaitForEndOfFrame();
		}

		m_ListTitle.transform.position = m_ListTitleStartPos;
		m_ListMenu.transform.position = m_ListMenuStartPos;

		yield break;
	}

	private IEnumerator ListLeaveEffect(string pNextWnd)
	{
		Vector3 TitleMoveDis = new Vector3(-400.0f, 0.0f, 0.0f);
		Vector3 MenuMoveDis = new Vector3(0.0f, -850.0f, 0.0f);

		float fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_ListTitle.transform.position = m_ListTitleStartPos + (TitleMoveDis * fFactor);
			m_ListMenu.transform.position = m_ListMenuStartPos + (MenuMoveDis * fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
		m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis;

		// The empty name means a return to the main menu. The panel and its clip are reset so the
		// next ListOpen starts on page 0.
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

	private IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
	{
		if (m_bIsMoving == false)
		{
			m_bIsMoving = true;

			// The move distance is measured from the panel's current position, so a partly dragged
			// panel finishes the remaining distance.
			Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0.0f, 0.0f);
			Vector3 BtnMovDis = new Vector3(MovePage * 22.0f, 0.0f, 0.0f);
			Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;

			float fStartTime = Time.time;
			while ((Time.time - fStartTime) < m_fMoveSpeed)
			{
				float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

				m_ListPanel.gameObject.transform.localPosition = StartPos + (MovDis * fFactor);
				// The clip centre is kept at minus the panel's x, so the clip region stays over
				// the same screen area while the content scrolls.
				m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x,
						m_ListPanel.clipRange.y,
						m_ListPanel.clipRange.z,
						m_ListPanel.clipRange.w);

				if (m_bIsPageBtn == false)
				{
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + (BtnMovDis * fFactor);
				}

				yield return new WaitForEndOfFrame();
			}

			// Only moves not started by an arrow or dot animate the dot and advance m_nNowPage by
			// MovePage. The flag is reset for the next move.
			if (m_bIsPageBtn == false)
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowPage += MovePage;
			}
			m_bIsPageBtn = false;

			m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x,
				m_ListPanel.clipRange.y,
				m_ListPanel.clipRange.z,
				m_ListPanel.clipRange.w);
			checkPageBtn();

			m_bIsMoving = false;
		}

		yield break;
	}

	private IEnumerator MessageOpen()
	{
		// The detail panel slides in from 700 units to the left of its start position.
		Vector3 MovDis = new Vector3(-700.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_AdventurerMessageSet.transform.position = MessageStartPos + (MovDis * (1.0f - fFactor));

			yield return new WaitForEndOfFrame();
		}

		m_AdventurerMessageSet.transform.position = MessageStartPos;

		yield break;
	}

	private IEnumerator MessageLeave()
	{
		// Slides the detail panel back out to the left, where MessageOpen starts from.
		Vector3 MovDis = new Vector3(-700.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_AdventurerMessageSet.transform.position = MessageStartPos + (MovDis * fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis;

		yield break;
	}

	private IEnumerator SueecssEffect()
	{
		// The success window slides in from the right, holds for 3 s and slides out to the left.
		// With a move time of 0.2 s the whole sequence takes about 3.4 s.
		Vector3 MenuMoveDis = new Vector3(700.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_SuccessWnd.transform.position = m_SuccessWndStartPos + (MenuMoveDis * (1.0f - fFactor));

			yield return new WaitForEndOfFrame();
		}

		m_SuccessWnd.transform.position = m_SuccessWndStartPos;

		yield return new WaitForSeconds(3.0f);

		Vector3 MenuMoveDis2 = new Vector3(-700.0f, 0.0f, 0.0f);
		fStartTime = Time.time;
		while ((Time.time - fStartTime) < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_SuccessWnd.transform.position = m_SuccessWndStartPos + (MenuMoveDis2 * fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_SuccessWnd.transform.position = m_SuccessWndStartPos + MenuMoveDis2;

		// After the window leaves, the old slots and the material list are cleared.
		for (int i = 0; i < 5; ++i)
		{
			NGUITools.SetActive(m_MaterialForShow[i].transform.gameObject, false);
			NGUITools.SetActive(m_ChangeLabel[i].transform.gameObject, false);
		}

		m_MaterialData.Clear();

		NGUITools.SetActive(m_SuccessWnd, false);

		M2C_DB_ADVENTURER_DATA data = null;
		// The adventurer is read again by unique ID from the player's list, so the previews and
		// slots are rebuilt from the entry held there. TryGetValue leaves data null if the ID is
		// absent.
		GData.PlayerParams.m_AdventurerList.TryGetValue(m_RankUpAdventurer.lUniqueID, out data);

		m_RankUpAdventurer = data;
		setMainData(data);
		setMaterialData();

		// Unlocking last keeps Leave and the slot handlers blocked until the screen has been
		// rebuilt.
		m_BtnLock = false;
		m_NowScene = Scene.MAIN;
		yield break;
	}
}
