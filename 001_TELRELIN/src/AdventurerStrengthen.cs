using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

/// <summary>
/// Strengthen screen: one adventurer (the eater) takes the experience of up to
/// m_SacAdventurer.Length others, which are used up. Step 1 (SELECTADVENTURER1) picks the eater
/// from the list, step 2 (SELECTADVENTURER2) marks the sacrifices on the same list. The request is
/// C2M_StrengthenAdventurer; MainTask applies the reply and calls runStrengthenEffect.
/// </summary>
public class AdventurerStrengthen : MonoBehaviour
{
	[Header("動畫移動的速度")]
	public float m_fMoveSpeed = 0.2f;
	[Header("操作滑動的靈敏度")]
	public float m_fDragSensitivity = 10.0f;

	public enum Scene : int
	{
		SELECTADVENTURER1,
		SELECTADVENTURER2,
		ORDER1,
		ORDER2,
	}

	public Scene m_NowScene = Scene.SELECTADVENTURER1;

	public GameObject m_ListTitle;
	public GameObject m_ListMenu;

	public GameObject m_Page;
	public UIPanel m_ListPanel;
	public GameObject m_Grid;

	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;

	public GameObject m_EnterBtn;
	public GameObject m_NoEnterBtn;

	public UILabel m_OrderLabel;
	public Order m_Order;

	public MainScreenControll m_MainScreenControll;
	public AdventurerWndControll m_AdventurerWndControll;

	// 被強化冒險家
	public UISprite m_MainHeadPhoto;
	public UISprite m_MainTypeFrame;
	public UISprite m_MainFrame;
	public UISprite m_MainRankStar;
	public UILabel m_MainRank;
	public UILabel m_MainLevel;
	public UILabel m_NextLevel;
	public UISprite m_ExpBar;

	// 素材冒險家
	public AdventurerSet[] m_SacAdventurer;

	public UILabel m_GetExp;
	public UILabel m_NeedCrystal;
	public UILabel m_SelectNum;

	public GameObject m_SuccessWnd;
	public UILabel[] m_SuccessLevel;

	public static int WARNING_RANK = 7;
	/// <summary>
	/// Crystals per sacrifice and per level of the eater, for the preview of the cost.
	/// </summary>
	public static int STRENGTHEN_COST = 100;

	private Vector3 m_ListTitleStartPos;
	private Vector3 m_ListMenuStartPos;
	private Vector3 m_ListPanelStartPos;
	private Vector3 m_DragPanelRecordPos;
	private Vector4 m_ListPanelClip;
	private Vector3 m_SuccessWndStartPos;

	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	private PageBtnOnControll m_PageBtnOnControll;

	private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();

	private int m_nNowPage = 0;
	private int m_DisplayPage = 0;

	private bool m_bIsOpen = false;
	private bool m_bIsPageBtn = false;
	private bool m_bIsMoving = false;

	private bool m_BtnLock = false;

	private M2C_DB_ADVENTURER_DATA m_MainAdventurerData = null;
	private List<M2C_DB_ADVENTURER_DATA> m_SacrificeList = new List<M2C_DB_ADVENTURER_DATA>();

	private long m_lNeedCrystal = 0;
	private byte m_cOldLevel = 0;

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

	private void Init()
	{
		// 設定動態移動使用的初始位置
		m_ListTitleStartPos = m_ListTitle.transform.position;
		m_ListMenuStartPos = m_ListMenu.transform.position;

		m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
		m_ListPanelClip = m_ListPanel.clipRange;

		m_SuccessWndStartPos = m_SuccessWnd.transform.position;

		// Starting offsets match the slide distances of MainOpen, so the panels begin off screen.
		m_ListTitle.transform.position += new Vector3(-700.0f, 0.0f, 0.0f);
		m_ListMenu.transform.position += new Vector3(0.0f, -850.0f, 0.0f);

		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);
		NGUITools.SetActive(m_SuccessWnd, false);

		m_Order.m_AdventurerStrengthen = this;
		m_Order.gameObject.SetActive(false);
	}

	// 跳轉畫面
	public void ChangeSence(string pNextWnd)
	{
		CleanData();
		StartCoroutine(MainLeave(pNextWnd));
	}

	// 按下上一步, m_NowScene為現任畫面
	public void TouchBack()
	{
		if (m_BtnLock)
		{
			return;
		}

		switch (m_NowScene)
		{
			case Scene.SELECTADVENTURER1:
				Leave();
				break;
			case Scene.SELECTADVENTURER2:
				// Back from the sacrifices returns to choosing the eater; the marks are dropped.
				onSetMainAdventurer();
				break;
			case Scene.ORDER1:
			case Scene.ORDER2:
				m_Order.OrderListTouch();
				break;
			default:
				break;
		}
	}

	// 打開畫面
	public void Open()
	{
		m_NowScene = Scene.SELECTADVENTURER1;
		m_bIsOpen = true;

		CleanData();

		NGUITools.SetActive(m_ListTitle, true);
		NGUITools.SetActive(m_ListMenu, true);

		LoadAdventurer();

		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

		m_nNowPage = 0;
		m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		checkPageBtn();

		StartCoroutine(MainOpen());
	}

	// 關閉畫面
	private void Leave()
	{
		if (m_BtnLock)
		{
			return;
		}

		CleanData();

		m_bIsOpen = false;

		StartCoroutine(MainLeave("Back"));
	}

	private void CleanData()
	{
		m_MainAdventurerData = null;
		m_SacrificeList.Clear();

		setMainData();
		UpdateStrengthenTemp();
	}

	private void OrderClick()
	{
		NGUITools.SetActive(m_Order.gameObject, true);
		m_Order.OrderListTouch();
	}

	// 選擇被強化冒險家
	private void onSetMainAdventurer()
	{
		if (m_BtnLock)
		{
			return;
		}

		m_SacrificeList.Clear();
		UpdateStrengthenTemp();

		m_NowScene = Scene.SELECTADVENTURER1;
		ListReload();
	}

	// 選擇素材冒險家
	private void onSetSacAdventurer()
	{
		if (m_BtnLock)
		{
			return;
		}

		// The sacrifices cannot be picked until an eater is chosen.
		if (m_MainAdventurerData == null)
		{
			return;
		}

		m_NowScene = Scene.SELECTADVENTURER2;
		ListReload();
	}

	private void ListReload()
	{
		LoadAdventurer();

		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

		m_nNowPage = 0;
		m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
		m_ListPanel.clipRange = m_ListPanelClip;
		m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		checkPageBtn();
	}

	/// <summary>
	/// Step 1 lists every adventurer without flag bit 0x4000, as the other eater lists do. Step 2
	/// lists the adventurers whose low 28 flag bits are clear (not locked, in a team or away),
	/// without the eater.
	/// </summary>
	private List<M2C_DB_ADVENTURER_DATA> GetListData()
	{
		List<M2C_DB_ADVENTURER_DATA> adventurerList = GData.PlayerParams.GetAdventurerList();

		List<M2C_DB_ADVENTURER_DATA> temptList = new List<M2C_DB_ADVENTURER_DATA>();
		for (int i = 0; i < adventurerList.Count; ++i)
		{
			M2C_DB_ADVENTURER_DATA tempt = adventurerList[i];

			if (m_NowScene == Scene.SELECTADVENTURER1 || m_NowScene == Scene.ORDER1)
			{
				if ((tempt.uFlag & 0x4000u) == 0)
				{
					temptList.Add(tempt);
				}
			}
			else
			{
				if ((tempt.uFlag & 0x0FFFFFFFu) == 0
					&& tempt.lUniqueID != m_MainAdventurerData.lUniqueID)
				{
					temptList.Add(tempt);
				}
			}
		}

		return temptList;
	}

	private bool IsSacrifice(M2C_DB_ADVENTURER_DATA data)
	{
		for (int i = 0; i < m_SacrificeList.Count; ++i)
		{
			if (m_SacrificeList[i].lUniqueID == data.lUniqueID)
			{
				return true;
			}
		}
		return false;
	}

	// 產生List中的冒險家
	private void LoadAdventurer()
	{
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();

		// 刪除Grid中的子物件
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			Destroy(m_Grid.transform.GetChild(i).gameObject);
		}
		// Destroy only takes effect at end of frame, so children are detached now to stop old
		// cells being counted or laid out alongside the new ones.
		m_Grid.transform.DetachChildren();

		for (int i = 0; i < m_Page.transform.childCount; ++i)
		{
			Destroy(m_Page.transform.GetChild(i).gameObject);
		}
		m_Page.transform.DetachChildren();
		m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0.0f, 0.0f);

		// Page count rounds the adventurer limit up to whole pages of 20, and a limit of 0 still
		// yields one page.
		m_DisplayPage = 0;
		if ((GData.PlayerParams.m_nAdventurerLimit % 20) != 0 || GData.PlayerParams.m_nAdventurerLimit == 0)
		{
			m_DisplayPage = (int)(GData.PlayerParams.m_nAdventurerLimit / 20) + 1;
		}
		else
		{
			m_DisplayPage = (int)(GData.PlayerParams.m_nAdventurerLimit / 20);
		}

		GameObject objPageBtnOn = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
		objPageBtnOn.transform.parent = m_Page.transform;
		m_PageBtnOnControll = objPageBtnOn.GetComponent<PageBtnOnControll>();
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
		m_PageBtnOnControll.m_fLastPointPos = 22.0f * (m_DisplayPage - 1);
		m_PageBtnOnControll.m_AdventurerStrengthen = this;

		Object PageBtnPrefab = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
		for (int i = 0; i < m_DisplayPage; ++i)
		{
			objPageBtnOn = Instantiate(PageBtnPrefab) as GameObject;
			objPageBtnOn.transform.parent = m_Page.transform;
			objPageBtnOn.transform.localPosition = new Vector3(22.0f * i, 0.0f, -1.0f);

			PagePoint PageBtnControll = objPageBtnOn.GetComponent<PagePoint>();
			PageBtnControll.m_nPage = i;
			PageBtnControll.m_AdventurerStrengthen = this;

			m_PageBtnList.Add(PageBtnControll);
		}
		//替換頁面按鈕定位
		m_Page.transform.position += new Vector3(-11.0f * (m_PageBtnList.Count - 1), 0.0f, 0.0f);

		List<M2C_DB_ADVENTURER_DATA> temptList = GetListData();

		Object prefab = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
		Object NonePrefab = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
		GameObject uiObject = null;

		for (int i = 0; i < m_DisplayPage * 20; ++i)
		{
			int nExpandDisplayPageIndex = i / 20;
			int nExpandIndex = i % 20;
			// Cells are filled column-major within each 20-slot page, as in the other lists; the
			// position below places list item n at column n%5, row (n/5)%4.
			int nIndex_ = (nExpandDisplayPageIndex * 20) + ((nExpandIndex % 4) * 5 + (nExpandIndex / 4));

			if (nIndex_ < temptList.Count)
			{
				uiObject = Instantiate(prefab) as GameObject;
				uiObject.transform.parent = m_Grid.transform;

				AdventurerSet Adventurer = uiObject.GetComponent<AdventurerSet>();
				Adventurer.SetData(temptList[nIndex_]);
				Adventurer.m_AdventurerStrengthen = this;
				// Sacrifices already marked keep their mask when the list is built again.
				Adventurer.setSelected(IsSacrifice(temptList[nIndex_]));

				m_AdventurerSetList.Add(nIndex_, Adventurer);
			}
			else
			{
				uiObject = Instantiate(NonePrefab) as GameObject;
				uiObject.transform.parent = m_Grid.transform;
			}

			uiObject.transform.localPosition = new Vector3((float)nExpandDisplayPageIndex * 600.0f + ((float)nIndex_ % 5) * 120.0f,
														   ((nIndex_ / 5) % 4) * -115.0f,
														   uiObject.transform.localPosition.z);
			uiObject.name = nIndex_.ToString() + uiObject.name;

			UIButtonMessage[] temptUI = uiObject.GetComponentsInChildren<UIButtonMessage>();
			for (int j = 0; j < temptUI.Length; ++j)
			{
				if (temptUI[j].trigger == UIButtonMessage.Trigger.OnRelease)
				{
					temptUI[j].target = this.gameObject;
				}
			}

			ListDragDetection temptUIDD = uiObject.GetComponentInChildren<ListDragDetection>();
			if (temptUIDD != null)
			{
				temptUIDD.m_AdventurerStrengthen = this;
			}
		}
	}

	/// <summary>
	/// Refreshes the cells in place after the sort order changed. As in the other lists this only
	/// happens when the count is unchanged; the sacrifice marks follow the adventurers.
	/// </summary>
	public void AdventurerListUpdate()
	{
		List<M2C_DB_ADVENTURER_DATA> temptList = GetListData();

		if (m_AdventurerSetList.Count == temptList.Count)
		{
			m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");

			for (int i = 0; i < m_AdventurerSetList.Count; ++i)
			{
				m_AdventurerSetList[i].SetData(temptList[i]);
				m_AdventurerSetList[i].setSelected(IsSacrifice(temptList[i]));
			}
		}
	}

	/// <summary>
	/// A tap on a list cell. In step 1 it makes the adventurer the eater and goes on to step 2,
	/// and returns false so the cell is not marked. In step 2 it marks (bSelect true) or unmarks a
	/// sacrifice and returns true; marking fails once every sacrifice slot is used. With the sort
	/// menu open or a request running nothing is taken.
	/// </summary>
	public bool SelectClick(M2C_DB_ADVENTURER_DATA data, bool bSelect)
	{
		if (m_BtnLock || data == null)
		{
			return false;
		}

		switch (m_NowScene)
		{
			case Scene.SELECTADVENTURER1:
				m_MainAdventurerData = data;
				m_SacrificeList.Clear();
				setMainData();
				UpdateStrengthenTemp();
				onSetSacAdventurer();
				return false;

			case Scene.SELECTADVENTURER2:
				if (bSelect)
				{
					if (m_SacrificeList.Count >= m_SacAdventurer.Length)
					{
						return false;
					}
					m_SacrificeList.Add(data);
				}
				else
				{
					m_SacrificeList.RemoveAll(x => x.lUniqueID == data.lUniqueID);
				}
				return true;

			default:
				return false;
		}
	}

	// 設定被強化冒險家的顯示
	private void setMainData()
	{
		_ADVENTURERDATA_ data_ = null;
		if (m_MainAdventurerData != null)
		{
			data_ = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_MainAdventurerData.uAdventurerID);
		}

		if (data_ == null)
		{
			m_MainHeadPhoto.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
			m_MainHeadPhoto.spriteName = "SpaceBtn_NoClick";

			NGUITools.SetActive(m_MainTypeFrame.transform.gameObject, false);
			NGUITools.SetActive(m_MainFrame.transform.gameObject, false);
			NGUITools.SetActive(m_MainRankStar.transform.gameObject, false);

			m_MainRank.text = string.Empty;
			m_MainLevel.text = string.Empty;
			return;
		}

		m_MainHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
		m_MainHeadPhoto.spriteName = data_.pSprite;

		NGUITools.SetActive(m_MainTypeFrame.transform.gameObject, true);
		m_MainTypeFrame.spriteName = "OutsideFrame_" + data_.cType;

		NGUITools.SetActive(m_MainFrame.transform.gameObject, true);
		m_MainFrame.spriteName = data_.GetFrameSpriteName(m_MainAdventurerData.cRank);

		NGUITools.SetActive(m_MainRankStar.transform.gameObject, true);
		m_MainRankStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
		m_MainRankStar.spriteName = data_.GetStarSpritName(m_MainAdventurerData.cRank);

		m_MainRank.text = m_MainAdventurerData.cRank.ToString();
		m_MainLevel.text = "Lv." + m_MainAdventurerData.cLevel.ToString();
	}

	/// <summary>
	/// Experience one sacrifice gives: level * 100 * (1 + (rank - 1) / 5) times its combine rate,
	/// the shape of the sell price in AdventurerDelet with the combine rate in place of the sell
	/// rate. This is the preview; the server's reply carries the real result.
	/// </summary>
	private long GetSacrificeExp(M2C_DB_ADVENTURER_DATA data)
	{
		_ADVENTURERDATA_ data_ = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
		int nRate = (data_ != null) ? data_.nCombine : 1;

		return (long)(data.cLevel * 100 * (1 + (data.cRank - 1.0f) / 5) * nRate);
	}

	/// <summary>
	/// Refreshes the sacrifice slots and the preview after a change of the marks: count,
	/// experience gained (with the VIP strengthen bonus), the level it reaches (capped by the
	/// eater's rank) and the crystal cost. The enter button shows only with an eater and at least
	/// one sacrifice.
	/// </summary>
	public void UpdateStrengthenTemp()
	{
		for (int i = 0; i < m_SacAdventurer.Length; ++i)
		{
			if (i < m_SacrificeList.Count)
			{
				NGUITools.SetActive(m_SacAdventurer[i].transform.gameObject, true);
				m_SacAdventurer[i].SetData(m_SacrificeList[i]);
			}
			else
			{
				NGUITools.SetActive(m_SacAdventurer[i].transform.gameObject, false);
			}
		}

		m_SelectNum.text = m_SacrificeList.Count.ToString() + "/" + m_SacAdventurer.Length.ToString();

		long lGetExp = 0;
		for (int i = 0; i < m_SacrificeList.Count; ++i)
		{
			lGetExp += GetSacrificeExp(m_SacrificeList[i]);
		}
		lGetExp = (long)(lGetExp * GData.PlayerParams.GetStrengthenBonusUp());

		if (m_MainAdventurerData == null)
		{
			m_lNeedCrystal = 0;
			m_GetExp.text = "0";
			m_NeedCrystal.text = "0";
			m_NextLevel.text = string.Empty;
			m_ExpBar.fillAmount = 0.0f;
			closeChangeData();
			return;
		}

		m_lNeedCrystal = (long)STRENGTHEN_COST * m_MainAdventurerData.cLevel * m_SacrificeList.Count;
		m_GetExp.text = lGetExp.ToString();
		m_NeedCrystal.text = m_lNeedCrystal.ToString();

		// The level reached is read from the adventurer experience table, no higher than the cap
		// of the eater's rank. The bar shows the progress inside that level.
		_EXPDATA_ expData = _EXPDATA_.g_AdventurerExp;
		long lExp = m_MainAdventurerData.lExp + lGetExp;
		if (lExp > expData.GetMaxExpForRank(m_MainAdventurerData.cRank))
		{
			lExp = expData.GetMaxExpForRank(m_MainAdventurerData.cRank);
		}
		byte cNextLevel = expData.FindLevel(lExp);
		if (cNextLevel > expData.GetMaxLevelForRank(m_MainAdventurerData.cRank))
		{
			cNextLevel = expData.GetMaxLevelForRank(m_MainAdventurerData.cRank);
		}
		m_NextLevel.text = "Lv." + cNextLevel.ToString();

		long lLevelExp = expData.GetExp(cNextLevel);
		long lNextLevelExp = expData.GetExp((byte)(cNextLevel + 1));
		m_ExpBar.fillAmount = (lNextLevelExp > lLevelExp) ? (float)(lExp - lLevelExp) / (float)(lNextLevelExp - lLevelExp) : 1.0f;

		if (m_SacrificeList.Count > 0)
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

	private void onClickEnter()
	{
		if (m_BtnLock || m_MainAdventurerData == null || m_SacrificeList.Count == 0)
		{
			return;
		}

		// Sacrificing any adventurer at WARNING_RANK or above asks for confirmation first. The
		// crystal check runs in sendStrengthenAdventurer after that.
		bool bIsWarning = false;
		for (int i = 0; i < m_SacrificeList.Count; ++i)
		{
			if (m_SacrificeList[i].cRank >= WARNING_RANK)
			{
				bIsWarning = true;
			}
		}

		if (bIsWarning)
		{
			CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
											_GAMEDATA_<uint, _STRINGDATA_>.GetData(435).pString,
											IsOK, IsCancel);
		}
		else
		{
			sendStrengthenAdventurer();
		}
	}

	private void sendStrengthenAdventurer()
	{
		if (GData.PlayerParams.GetCrystal() < m_lNeedCrystal)
		{
			CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
											  _GAMEDATA_<uint, _STRINGDATA_>.GetData(447).pString,
											  GoCrystalChange, IsCancel);
			return;
		}

		// Locks the back and selection handlers until the success animation finishes and the
		// screen is refreshed.
		m_BtnLock = true;
		m_cOldLevel = m_MainAdventurerData.cLevel;

		long[] lSacrificeID = new long[m_SacrificeList.Count];
		for (int i = 0; i < m_SacrificeList.Count; ++i)
		{
			lSacrificeID[i] = m_SacrificeList[i].lUniqueID;
		}

		C2M_StrengthenAdventurer send = new C2M_StrengthenAdventurer()
		{
			lEaterID = m_MainAdventurerData.lUniqueID,
			lSacrificeID = lSacrificeID
		};
		NetworkTask.PostPacket(send);
	}

	private bool GoCrystalChange()
	{
		m_MainScreenControll.CallLeave("ShopWndCrystalChange");
		return true;
	}

	private bool IsOK()
	{
		sendStrengthenAdventurer();
		return true;
	}

	private bool IsCancel()
	{
		return true;
	}

	//　回傳成功，更新介面
	public void runStrengthenEffect()
	{
		// MainTask has already put the server's copy of the eater into the player data and removed
		// the sacrifices, so the eater is read again by its unique ID.
		M2C_DB_ADVENTURER_DATA data = null;
		GData.PlayerParams.m_AdventurerList.TryGetValue(m_MainAdventurerData.lUniqueID, out data);
		m_MainAdventurerData = data;

		NGUITools.SetActive(m_SuccessWnd, true);
		m_SuccessLevel[0].text = m_cOldLevel.ToString();
		m_SuccessLevel[1].text = (data != null) ? data.cLevel.ToString() : m_cOldLevel.ToString();

		AudioClip audio = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineSuccess");
		if (audio != null)
		{
			NGUITools.PlaySound(audio);
		}

		StartCoroutine(SuccessEffect());
	}

	// 拖動或滑動選擇冒險家列表中的冒險家
	public void SelectAdventurerDrag(Vector2 Delta)
	{
		// A page turn fires when the panel has been dragged more than half a page (300 of 600
		// units) from the current page, or when one frame's swipe exceeds the sensitivity.
		// Otherwise the current page is recomputed from the panel position.
		if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - (m_nNowPage * -600.0f)) > 300.0f
			|| Mathf.Abs(Delta.x) > m_fDragSensitivity)
		{
			if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
			{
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

		float x = m_ListPanel.gameObject.transform.localPosition.x;

		// Snaps to whichever page boundary is nearer.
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

	// 按下左箭頭, 移動到上一頁
	private void onLeftPageClick()
	{
		if (m_nNowPage <= 0)
		{
			return;
		}

		PageBtnClick(m_nNowPage - 1);
	}

	// 按下右箭頭, 移動到下一頁
	private void onRightPageClick()
	{
		if (m_nNowPage >= (m_DisplayPage - 1))
		{
			return;
		}

		PageBtnClick(m_nNowPage + 1);
	}

	//　判斷除最前和最頁面外，隱藏左右頁面按鈕
	private void checkPageBtn()
	{
		NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, m_nNowPage > 0);
		NGUITools.SetActive(m_RightPageBtn.transform.gameObject, m_nNowPage < (m_DisplayPage - 1));
	}

	private IEnumerator MainOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-700.0f, 0.0f, 0.0f);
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

	/// <summary>
	/// "Back" returns to the adventurer menu and keeps this screen for the next visit; any other
	/// name loads that window and destroys the adventurer window.
	/// </summary>
	private IEnumerator MainLeave(string pNextWnd)
	{
		Vector3 TitleMoveDis = new Vector3(-700.0f, 0.0f, 0.0f);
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

		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);

		m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
		m_ListPanel.clipRange = m_ListPanelClip;

		switch (pNextWnd)
		{
			case "Back":
				NGUITools.SetActive(this.gameObject, false);
				m_AdventurerWndControll.OpenAdventurerMainMenuList();
				break;
			default:
				m_MainScreenControll.LoadNextWnd(pNextWnd);
				Destroy(m_AdventurerWndControll.gameObject);
				break;
		}

		yield break;
	}

	private IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
	{
		// Moves are not queued: a request arriving while another is animating is dropped.
		if (m_bIsMoving == false)
		{
			m_bIsMoving = true;

			Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0.0f, 0.0f);
			Vector3 BtnMovDis = new Vector3(MovePage * 22.0f, 0.0f, 0.0f);
			Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;

			float fStartTime = Time.time;
			while ((Time.time - fStartTime) < m_fMoveSpeed)
			{
				float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

				m_ListPanel.gameObject.transform.localPosition = StartPos + (MovDis * fFactor);
				// The clip region is shifted opposite to the panel so the visible window stays
				// fixed on screen while the contents scroll.
				m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x,
						m_ListPanel.clipRange.y,
						m_ListPanel.clipRange.z,
						m_ListPanel.clipRange.w);

				// A page button has already placed the highlight and set m_nNowPage; only a drag
				// moves them here.
				if (m_bIsPageBtn == false)
				{
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + (BtnMovDis * fFactor);
				}

				yield return new WaitForEndOfFrame();
			}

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

	/// <summary>
	/// Slides the result in, keeps it for 3 seconds and slides it out; then the sacrifices are
	/// cleared, the list of step 2 is built again for the same eater and the lock is released.
	/// </summary>
	private IEnumerator SuccessEffect()
	{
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

		m_SuccessWnd.transform.position = m_SuccessWndStartPos;
		NGUITools.SetActive(m_SuccessWnd, false);

		m_SacrificeList.Clear();
		setMainData();
		UpdateStrengthenTemp();

		m_BtnLock = false;

		// Without the eater (not in the player data any more) the screen goes back to step 1.
		if (m_MainAdventurerData != null)
		{
			onSetSacAdventurer();
		}
		else
		{
			onSetMainAdventurer();
		}

		yield break;
	}
}
