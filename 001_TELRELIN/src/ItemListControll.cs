/*
 * Runs an item-list screen and a paged adventurer picker that opens from it. Open picks a mode
 * from 0 to 4, rebuilds the item rows from GData.PlayerParams using that mode's filter, and slides
 * the title and menu in. LeaveEffect slides them out and then acts on a string: go back, open the
 * picker, reopen the list, hand an item to the workshop, or load another screen. The picker lays
 * out 20 slots per page, with pages 600 units apart, and ListDrageEffect moves between them. Awake
 * must run Init first, because every slide animation returns to the start positions that Init
 * records.
 */
using UnityEngine;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;

public class ItemListControll : MonoBehaviour {
	//指向 Main
	public MainScreenControll m_MainScreenControll;
	public AdventurerWndControll m_AdventurerWndControll;
	public AdventurerList m_AdventurerList;
	public ItemWorkShopControll m_ItemWorkShopControll;
	//////////////////

	public GameObject m_ItemAlert;///物品提示

	public GameObject	m_MainTitle;
	public GameObject	m_MainMenu;	
	////////////主要清單部分
	public GameObject	m_ItemListGrid;
	/// <summary>
	/// Resting positions saved by Init. Each slide moves a panel relative to these, not relative to
	/// where it currently is.
	/// </summary>
	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;
	
	/// <summary>
	/// Length of every slide in seconds. The blend factor is elapsed time divided by this value, so
	/// it reaches 1 after 0.2 s.
	/// </summary>
	private float m_fMoveSpeed = 0.2f;	///移動速度
	
	/// <summary>
	/// Set by LeaveItemList so repeated leave presses are ignored. Only the "Back" branch of
	/// LeaveEffect clears it.
	/// </summary>
	private bool m_MenuLock = false;

	///物品陣列
	private List<GameObject> m_ItemArray = new List<GameObject>();
	
	//記住 MainMenu 給予的型式
	private int m_nBackType = 0;
	public M2C_DB_ADVENTURER_DATA m_dbAdventurerData = null;
	public UILabel m_TitleLabel;//裝備
	public UILabel m_ItemTotalCount;//物品總數
	public SellItemCheckWnd m_SellItemCheckWnd;//賣出的警告視窗
	
	public Order m_Order;///排序
	public UILabel m_OrderLabel;
	public long m_lInputAdventurerID;//外部指向的冒險者 唯一ID
	//冒險者部分
	//畫面切換狀態
	public enum Scene{
		MAIN,//	主畫面
		ITEMORDER,//	冒險者排序
		SELECTADVENTURER, //武器選擇目標冒險者
		SELECTMSG,	//冒險者訊息窗
	}
	/// <summary>
	/// Number of rows that passed the current filter. setItemTotalCount reads it.
	/// </summary>
	private int m_nNowTypeCount = 0;
	public Scene m_NowScene = Scene.MAIN;//預設模式
	public GameObject m_ListTitle;
	public GameObject m_ListMenu;
	public GameObject m_Page;
	public float m_fDragSensitivity = 10f;//拖動的靈敏度

	public AdventurerMessageSet m_AdventurerMessageSet;
	PageBtnOnControll m_PageBtnOnControll;//頁數顯示
	public UIPanel m_ListPanel;//拖曳物件
	public UILabel m_OrderLabel2;
	public GameObject m_Grid;
	private Vector3 m_ListTitleStartPos;
	private Vector3 m_ListMenuStartPos;
	private Vector3 m_ListPanelStartPos;
	/// <summary>
	/// Panel position at the last time SelectAdventurerDrag recomputed the page. A different
	/// position means the panel has moved since then.
	/// </summary>
	private Vector3 m_DragPanelRecordPos;
	/// <summary>
	/// Clip range saved by Init. It is restored whenever the picker closes, because ListDrageEffect
	/// shifts the clip while paging.
	/// </summary>
	private Vector4 m_ListPanelClip;//滾輪範圍
	
	/// <summary>
	/// Keyed by the adventurer's index in the filtered picker list. Keys run 0..n-1 without gaps,
	/// so AdventurerListUpdate can use a loop index as the key.
	/// </summary>
	SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();//冒險者List
	Vector3 m_MessageStartPos;///訊息初始位置
	
	public Order m_Order2;///排序2

	//--------------------------
	//滾輪
	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;
	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	/// <summary>
	/// Zero-based picker page. Page p puts the panel at local x = p * -600.
	/// </summary>
	private int m_nNowPage = 0;//現在的所在頁數
	/// <summary>
	/// Picker page count, never less than 1. LoadAdventurer sets it.
	/// </summary>
	private int m_DisplayPage = 0;
	/// <summary>
	/// Item chosen in OpenAdventurerSelect. It decides which adventurers the picker lists and
	/// supplies the item ID for the equip packet in MsgSelect.
	/// </summary>
	private DB_ITEM_DATA m_WantToEquipItem;
	private bool m_bIsOpen = false;
	/// <summary>
	/// Set by the page-button handlers. They place the highlight and set m_nNowPage themselves, so
	/// ListDrageEffect must skip both steps and only move the panel.
	/// </summary>
	private bool m_bIsPageBtn = false;
	/// <summary>
	/// True while a ListDrageEffect runs. Any other call made during the move ends at once without
	/// effect.
	/// </summary>
	private bool m_bIsMoving = false;

	private static Dictionary<string, int> s_LoadMarks;

	/// <summary>
	/// Init runs here, before any Open, so the recorded start positions are the editor layout and
	/// not an animated position.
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
	/// Slides the main panels out and passes the name to LeaveEffect. A name matching none of its
	/// cases goes to MainScreenControll.LoadNextWnd.
	/// </summary>
	public void ChangeSence(string NextWnd){
		StartCoroutine(LeaveEffect(NextWnd));
	}

	public void TouchBack()
	{
	}
//開啟並指定物品清單的模式
	public void Open(int nType){
		// Returning to MAIN here means a reopen from the picker (ListLeave calls Open(4)) also
		// resets the scene state.
		m_NowScene = Scene.MAIN;
		m_nBackType = nType;
		NGUITools.SetActive(m_MainTitle, true);
		NGUITools.SetActive(m_MainMenu, true);
		InitItemList();
		StartCoroutine(OpenEffect());
	}
	
//初始化初始位置
	private void Init(){
		// Records the resting positions first. It then pushes each panel off screen by the same
		// offsets the open animations start from, so the first slide-in begins where the panel
		// already is.
		m_TitleStartPos = m_MainTitle.transform.position;
		m_MenuStartPos = m_MainMenu.transform.position;

		m_ListTitleStartPos = m_ListTitle.transform.position;
		m_ListMenuStartPos = m_ListMenu.transform.position;
		m_ListPanelStartPos = m_ListPanel.gameObject.transform.localPosition;
		m_ListPanelClip = m_ListPanel.clipRange;
		m_MessageStartPos = m_AdventurerMessageSet.transform.position;

		m_MainTitle.transform.position += new Vector3(-400, 0, 0);
		m_MainMenu.transform.position += new Vector3(700, 0, 0);
		m_ListTitle.transform.position += new Vector3(-700, 0, 0);
		m_ListMenu.transform.position += new Vector3(0, -850, 0);
		m_AdventurerMessageSet.transform.position += new Vector3(-700, 0, 0);
		
		
		NGUITools.SetActive(m_MainTitle, false);
		NGUITools.SetActive(m_MainMenu, false);
		NGUITools.SetActive(m_ListTitle, false);
		NGUITools.SetActive(m_ListMenu, false);
	}
	
//初始化物品清單	
	private void InitItemList(){
		//refresh
		for(int i = 0; i < m_ItemListGrid.transform.childCount; ++i )
		{
			// Destroy is deferred to the end of the frame, so childCount does not shrink during
			// this loop and every existing row is visited.
			Destroy(m_ItemListGrid.transform.GetChild(i).gameObject );
		}
		m_ItemArray.Clear();

		// The title is a string-table entry chosen by mode. Modes 1 and 4 share one entry, and a
		// mode outside 0–4 keeps the previous text.
		switch(m_nBackType){
		case 0:
			m_TitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1628u).pString;
			break;
		case 1:
		case 4:
			m_TitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1629u).pString;
			break;
		case 2:
			m_TitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1627u).pString;
			break;
		case 3:
			m_TitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1626u).pString;
			break;
		}

		// Filters by mode. Mode 0 drops cType 1 and 2. Mode 1 keeps only cType 1 and 2, and keeps
		// a cType 2 item only if its uProto equals the adventurer's uWeapon. Mode 2 keeps items
		// with lAdventurer 0. Mode 3 keeps items that have table data, a nonzero GetReinMaterial
		// and nExp at or above nExpLimit. Mode 4 keeps cType 1 and 2. Example: in mode 1 with
		// uWeapon 3001, a cType 2 item with proto 3002 is skipped and any cType 1 item is kept.
		List<DB_ITEM_DATA> data = GData.PlayerParams.GetItemList();
		int nCount = 0;
		for( int i = 0; i < data.Count; i++ )
		{
			if( 0 == m_nBackType )
			{
				if( ( 1 == data[i].cType ) || ( 2 == data[i].cType ) )
				{
					continue;
				}
			}
			else if( 1 == m_nBackType )
			{ 
				if( !( ( 1 == data[i].cType ) || ( 2 == data[i].cType ) ))
				{
					continue;
				}
				else
				{
					// If there is no adventurer, or its table entry is missing, the weapon check
					// is skipped and every cType 2 item passes.
					if( null != m_dbAdventurerData )
					{
						_ADVENTURERDATA_ dbAdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_dbAdventurerData.uAdventurerID );
						if( null != dbAdventurerData )
						{
							if( 2 == data[i].cType )
							{
								if( data[i].uProto != dbAdventurerData.uWeapon )
								{
									continue;
								}
							}
						}
					}
				}
			}
			else if( 2 == m_nBackType )
			{ 
				if( 0 != data[i].lAdventurer )
				{
					continue;
				}
			}
			else if( 3 == m_nBackType )
			{
				_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData( data[i].uProto );
				if( null == itemData )
				{
					continue;
				}

				if( 0 == itemData.GetReinMaterial() )
				{
					continue;
				}

				if( data[i].nExp < itemData.nExpLimit )
				{
					continue;
				}
			}
			else if( 4 == m_nBackType )
			{
				if( ( 1 != data[i].cType ) && ( 2 != data[i].cType ) )
				{
					continue;
				}
			}
			
			GameObject obj = Instantiate(Resources.Load("THSGUIEx/ItemWnd/Item")) as GameObject;
			obj.transform.parent = m_ItemListGrid.transform;
			// Rows are placed by nCount, which counts only kept items, so they stack 130 units
			// apart with no gaps. The third kept row sits at y = -260 however many items were
			// skipped.
			obj.transform.localPosition = new Vector3(0, -130 * nCount, 0);
			ItemControll script = obj.GetComponent<ItemControll>();
			// Only mode 2 shows the sell button and wires the row back through
			// m_SellItemListControll. Every other mode uses m_ItemListControll.
			if( 2 != m_nBackType )
			{
				script.setSellBtn(false);
				script.m_ItemListControll = this;
			}
			else
			{
				script.setSellBtn(true);
				script.m_SellItemListControll = this;
			}
			
			// The flag is true in modes 1, 3 and 4 and false in modes 0 and 2.
			switch(m_nBackType)
			{
				case 0:
					script.SetData(data[i], false);
					break;
				case 1:
					script.SetData(data[i], true);
					break;
				case 2:
					script.SetData(data[i],false);
					break;
				case 3:
					script.SetData(data[i], true);
					break;
				case 4:
					script.SetData(data[i], true);
					break;
			}
			++nCount;
			m_ItemArray.Add(obj);
		}
		m_nNowTypeCount = nCount;
		// After a full rebuild the order label shows one fixed entry. ItemListUpdate instead
		// chooses it from the saved "ItemOrder" preference.
		m_OrderLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(418u).pString;
		setItemTotalCount();
	}
	
	private void setItemTotalCount()
	{
		string sDataLimit = GData.PlayerParams.m_nItemLimit.ToString();
		// Shows the shown rows plus all other items against the item limit. Example: 12 rows shown
		// and m_Items.Count of 30 gives "12 + 18".
		string sNowTypeCount = m_nNowTypeCount.ToString() + " + " + (GData.PlayerParams.m_Items.Count - m_nNowTypeCount).ToString();
		m_ItemTotalCount.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1604u).pString, sNowTypeCount, sDataLimit);
	}
	
	/// <summary>
	/// The mode decides the exit. Mode 1 hands closing to AdventurerList, mode 3 hands it to the
	/// workshop, and the others slide out to "Back".
	/// </summary>
	public void LeaveItemList(){
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		if(m_nBackType == 1){
			m_AdventurerList.EquipClose();
		}
		else if(m_nBackType == 3)
		{
			m_ItemWorkShopControll.ItemClose();
		}
		else
		{
			StartCoroutine(LeaveEffect("Back"));
		}
	}

/*#################################################################*/
	public void ItemClickToEquip(DB_ITEM_DATA data)
	{
		// Mode 1 posts an equip request straight away and needs m_dbAdventurerData to be set. Mode
		// 3 passes the item to the workshop. Other modes do nothing here.
		if(1 == m_nBackType)
		{
			C2M_ItemEquip msg = new C2M_ItemEquip();
			msg.lItemUniqueID = data.lUniqueID;
			// If the item already belongs to this adventurer, the request carries adventurer ID 0;
			// otherwise it carries that adventurer's ID.
			if( data.lAdventurer == m_dbAdventurerData.lUniqueID )
			{
				msg.lAdventurerUniqueID = 0;
			}
			else
			{
				msg.lAdventurerUniqueID = m_dbAdventurerData.lUniqueID;
			}
			NetworkTask.PostPacket(msg);
		}
		else if( 3 == m_nBackType )
		{
			m_ItemWorkShopControll.setMainItemData(data);
			// "Destroy" notifies the workshop through ListLeave and then removes this object.
			StartCoroutine(LeaveEffect("Destroy"));
		}
	}
/*#################################################################*/
	public void ItemClickToSell(DB_ITEM_DATA data)
	{
		// Creates a confirmation window as a child of this object and hands it the item.
		GameObject resObj = Instantiate(Resources.Load("THSGUIEx/ItemWnd/SellItemCheckWnd")) as GameObject;
		resObj.transform.parent = this.transform;
		SellItemCheckWnd script = resObj.GetComponent<SellItemCheckWnd>();
		script.setData(data);
	}

	void OrderClick()
	{	
		NGUITools.SetActive(m_Order.gameObject, true);
		// The order popup receives the current mode as its index.
		m_Order.m_nIndex = m_nBackType;
		m_Order.OrderListTouch();
	}

	/// <summary>
	/// Repeats InitItemList's filtering and row building, but leaves the title unchanged. The
	/// nIndex argument is not read.
	/// </summary>
	public void ItemListUpdate(int nIndex)
	{
		for(int i = 0; i < m_ItemListGrid.transform.childCount; ++i )
		{
			Destroy(m_ItemListGrid.transform.GetChild(i).gameObject );
		}
		m_ItemArray.Clear();
		
		List<DB_ITEM_DATA> data = GData.PlayerParams.GetItemList();
		int nCount = 0;
		for( int i = 0; i < data.Count; i++ )
		{
			if( 0 == m_nBackType )
			{
				if( ( 1 == data[i].cType ) || ( 2 == data[i].cType ) )
				{
					continue;
				}
			}
			else if( 1 == m_nBackType )
			{ 
				if( !( ( 1 == data[i].cType ) || ( 2 == data[i].cType ) ))
				{
					continue;
				}
				else
				{
					if( null != m_dbAdventurerData )
					{
						_ADVENTURERDATA_ dbAdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_dbAdventurerData.uAdventurerID );
						if( null != dbAdventurerData )
						{
							if( 2 == data[i].cType )
							{
								if( data[i].uProto != dbAdventurerData.uWeapon )
								{
									continue;
								}
							}
						}
					}
				}
			}
			else if( 2 == m_nBackType )
			{ 
				if( 0 != data[i].lAdventurer )
				{
					continue;
				}
			}
			else if( 3 == m_nBackType )
			{
				_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData( data[i].uProto );
				if( null == itemData )
				{
					continue;
				}

				if( 0 == itemData.GetReinMaterial() )
				{
					continue;
				}

				if( data[i].nExp < itemData.nExpLimit )
				{
					continue;
				}
			}
			else if( 4 == m_nBackType )
			{
				if( ( 1 != data[i].cType ) && ( 2 != data[i].cType ) )
				{
					continue;
				}
			}
			
			GameObject obj = Instantiate(Resources.Load("THSGUIEx/ItemWnd/Item")) as GameObject;
			obj.transform.parent = m_ItemListGrid.transform;
			obj.transform.localPosition = new Vector3(0, -130 * nCount, 0);
			ItemControll script = obj.GetComponent<ItemControll>();
			if( 2 != m_nBackType )
			{
				script.setSellBtn(false);
				script.m_ItemListControll = this;
			}
			else
			{
				script.setSellBtn(true);
				script.m_SellItemListControll = this;
			}
			
			switch(m_nBackType)
			{
				case 0:
					script.SetData(data[i], false);
					break;
				case 1:
					script.SetData(data[i], true);
					break;
				case 2:
					script.SetData(data[i], false);
					break;
				case 3:
					script.SetData(data[i], true);
					break;
				case 4:
					script.SetData(data[i], true);
					break;
			}
			++nCount;
			m_ItemArray.Add(obj);
		}
		
		// Label comes from the saved "ItemOrder" preference, defaulting to 1. A value outside 1–5
		// leaves the label unchanged.
		switch(PlayerPrefs.GetInt("ItemOrder", 1))
		{
			case 1:
				m_OrderLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1631u).pString;
				break;
			case 2:
				m_OrderLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1630u).pString;
				break;
			case 3:
				m_OrderLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1634u).pString;
				break;
			case 4:
				m_OrderLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1635u).pString;
				break;			
			case 5:
				m_OrderLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1632u).pString;
				break;
		}
		setItemTotalCount();
	}		
	
	public int GetBackType()
	{
		return m_nBackType;
	}
	void OrderClick2()
	{	
		NGUITools.SetActive(m_Order2.gameObject, true);
		m_Order2.m_nIndex = m_nBackType;
		m_Order2.OrderListTouch();
	}

	/// <summary>
	/// A null item does nothing. Otherwise the item is stored before the slide-out, because
	/// LeaveEffect's "AdventurerSelect" case calls ListOpenAdventurerSelect, and that filters by
	/// this item.
	/// </summary>
	public void OpenAdventurerSelect(DB_ITEM_DATA data)
	{
		if( null == data )
		{
			return;
		}
		m_WantToEquipItem = data;
		StartCoroutine(LeaveEffect("AdventurerSelect"));
	}

	public void ListOpenAdventurerSelect()
	{
		NGUITools.SetActive(m_ListTitle, true);
		NGUITools.SetActive(m_ListMenu, true);
		m_NowScene = Scene.SELECTADVENTURER;
		// The page resets to 0 before LoadAdventurer. checkPageBtn must run after LoadAdventurer,
		// because LoadAdventurer sets m_DisplayPage.
		m_nNowPage = 0;
		LoadAdventurer();
		m_OrderLabel2.text = GData.PlayerParams.OrderString("AdventurerOrder");
		m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		checkPageBtn();
		StartCoroutine(ListOpenEffect());		
	}

	/// <summary>
	/// The left arrow is hidden on page 0 and the right arrow on the last page. With a single page,
	/// both are hidden.
	/// </summary>
	private void checkPageBtn()
	{
		if( m_nNowPage <= 0 )
		{
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_LeftPageBtn.transform.gameObject, true);
		}
		
		if( m_nNowPage >= m_DisplayPage - 1 )
		{
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_RightPageBtn.transform.gameObject, true);
		}
	}
	
	private void LoadAdventurer()
	{
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();

		//清除子物件
		for(int i = 0; i < m_Grid.transform.childCount; ++i )
		{
			Destroy(m_Grid.transform.GetChild(i).gameObject );
		}
		// DetachChildren empties the grid now, while Destroy is deferred, so the new slots added
		// below are the only children.
		m_Grid.transform.DetachChildren();

		//更新驅除頁面按鈕
		for(int i = 0; i < m_Page.transform.childCount; ++i )
		{
			Destroy(m_Page.transform.GetChild(i).gameObject );
		}
		m_Page.transform.DetachChildren();
		m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0, 0);
		m_DisplayPage = 0;
		// Page count is the number of adventurers divided by 20, rounded up, with a minimum of 1.
		// For 0 adventurers it is 1, for 20 it is 1, and for 21 it is 2.
		if( ( 0 == GData.PlayerParams.m_AdventurerList.Count % 20 )
			&& ( 0 != GData.PlayerParams.m_AdventurerList.Count ) )
		{
			m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20;
		}
		else
		{
			m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20 + 1;
		}

		GameObject resObj = null;

		resObj = Instantiate( Resources.Load( "THSGUIEx/AdventurerWnd/PagePointOn" ) ) as GameObject;
		resObj.transform.parent = m_Page.transform;
		m_PageBtnOnControll = resObj.GetComponent<PageBtnOnControll>();
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0 , -5);
		// X of the last dot, 22 units per page. With 3 pages that is 44.
		m_PageBtnOnControll.m_fLastPointPos = 22.0f * ( m_DisplayPage - 1 );
		m_PageBtnOnControll.m_ItemListControll = this;
		
		Object preObj = Resources.Load( "THSGUIEx/AdventurerWnd/PagePoint" );
		PagePoint script = null;
		for( int i = 0; i < m_DisplayPage; i++ )
		{
			resObj = Instantiate(preObj)as GameObject;
			resObj.transform.parent = m_Page.transform;
			resObj.transform.localPosition = new Vector3( 22 * i, 0, -1 );
			script = resObj.GetComponent<PagePoint>();
			script.m_nPage = i;
			script.m_ItemListControll = this;
			m_PageBtnList.Add(script);
		}
		m_Page.transform.position += new Vector3(-11.0f * ( m_PageBtnList.Count - 1 ), 0, 0);


		//更新冒險者List
		List<M2C_DB_ADVENTURER_DATA>Data = GData.PlayerParams.GetAdventurerList();
		List<M2C_DB_ADVENTURER_DATA> TempData = new List<M2C_DB_ADVENTURER_DATA>();
		
		for( int i = 0; i < Data.Count; ++i )
		{
			M2C_DB_ADVENTURER_DATA dbAdventurerData = Data[ i ];
		
			if( null == dbAdventurerData )
			{
				continue;
			}
			
			_ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData( dbAdventurerData.uAdventurerID );
			if( null == adventurerData )
			{
				continue;
			}

			// This lookup does not depend on the adventurer, so a missing item entry skips every
			// adventurer.
			_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData( m_WantToEquipItem.uProto );
			if( null == itemData )
			{
				continue;
			}

			if( ( dbAdventurerData.uFlag & (uint)ADVENTURERFLAG.ADVENTURERFLAG_REMOVELOCATE ) == 0 )
			{
				if ((  2 == m_WantToEquipItem.cType ) && ( adventurerData.uWeapon == m_WantToEquipItem.uProto ))
				{
					TempData.Add(dbAdventurerData);
				}

				if( 1 == m_WantToEquipItem.cType )
				{
					TempData.Add(dbAdventurerData);
				}
			}
		}
		
		//object
		Object preAdObj = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
		Object preNotExpandObj = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
		// Fills every slot on every page. Slots with no adventurer get the NotExpand prefab, so
		// each page always has 20 objects.
		for( int i = 0; i < ( m_DisplayPage * 20 ); i++ )
		{
			GameObject obj = null;
			int nPage = i / 20;
			int nCount = i % 20;
			// The loop walks each page column by column, 4 rows per column. TempCount converts
			// that to a row-major index over 5 columns. Example: i = 1 gives TempCount 5, at
			// column 0 and row 1, placed at (0, -115); i = 4 gives TempCount 1, placed at (120,
			// 0).
			int TempCount = nPage * 20 + ( nCount % 4 * 5 + nCount / 4 );
			if( TempCount < TempData.Count )
			{
				obj = Instantiate(preAdObj)as GameObject;
				obj.transform.parent = m_Grid.transform;
				AdventurerSet setScript = obj.GetComponent<AdventurerSet>();
				setScript.SetData(TempData[TempCount]);
				setScript.m_ItemListControll = this;	//指向主框控制
				// Keyed by TempCount, which equals the adventurer's index in TempData.
				m_AdventurerSetList.Add(TempCount, setScript);
			}
			else
			{
				obj = Instantiate( preNotExpandObj ) as GameObject;
				obj.transform.parent = m_Grid.transform;
			}
			obj.transform.localPosition = new Vector3((nPage*600) + ( ( TempCount ) % 5 ) * 120 , ( ( TempCount) / 5 ) % 4 * -115, obj.transform.localPosition.z );
			// The slot index is prefixed to the object name.
			obj.name = TempCount.ToString() + obj.name;
			
			// Buttons that fire on release send their messages to this object, so their handlers
			// must be methods here.
			UIButtonMessage[] buttons = obj.GetComponentsInChildren<UIButtonMessage>();
			for( int j = 0; j < buttons.Length; j++ )
			{
				if( buttons[j].trigger == UIButtonMessage.Trigger.OnRelease )
				{
					buttons[j].target = this.gameObject;
				}
			}
			
			// Slots with drag detection report drags back to this controller.
			ListDragDetection dragScript = obj.GetComponentInChildren<ListDragDetection>();
			if( null != dragScript )
			{
				dragScript.m_ItemListControll = this;
			}
		}
	}

///冒險者List更新
	public void AdventurerListUpdate()
	{
		List<M2C_DB_ADVENTURER_DATA>Data = GData.PlayerParams.GetAdventurerList();
		List<M2C_DB_ADVENTURER_DATA> TempData = new List<M2C_DB_ADVENTURER_DATA>();
		
		for( int i = 0; i < Data.Count; ++i )
		{
			M2C_DB_ADVENTURER_DATA dbAdventurerData = Data[ i ];
		
			if( null == dbAdventurerData )
			{
				continue;
			}
			
			_ADVENTURERDATA_ adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData( dbAdventurerData.uAdventurerID );
			if( null == adventurerData )
			{
				continue;
			}

			_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData( m_WantToEquipItem.uProto );
			if( null == itemData )
			{
				continue;
			}

			if( ( dbAdventurerData.uFlag & (uint)ADVENTURERFLAG.ADVENTURERFLAG_REMOVELOCATE ) == 0 )
			{
				if ((  2 == m_WantToEquipItem.cType ) && ( adventurerData.uWeapon == m_WantToEquipItem.uProto ))
				{
					TempData.Add(dbAdventurerData);
				}

				if( 1 == m_WantToEquipItem.cType )
				{
					TempData.Add(dbAdventurerData);
				}
			}
		}
		
		if( TempData.Count == m_AdventurerSetList.Count )
		{
			m_OrderLabel2.text = GData.PlayerParams.OrderString("AdventurerOrder");
			//列表更新
			for( int i = 0; i < m_AdventurerSetList.Count; i++ )
			{
				m_AdventurerSetList[i].SetData(TempData[i]);
			}
		}
	}

	/// <summary>
	/// Ignored on page 0 or while a move runs. This handler places the highlight and sets the page
	/// itself, so m_bIsPageBtn stops ListDrageEffect from doing either again.
	/// </summary>
	void onLeftPageClick()
	{
		if( m_nNowPage <= 0 || m_bIsMoving )
		{
			return;
		}
		
		m_bIsPageBtn = true;
		int nPage = m_nNowPage - 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
		StartCoroutine(ListDrageEffect(new Vector3( (int)( nPage * -600 ), 0, 0 ), nPage - m_nNowPage ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}

	/// <summary>
	/// Mirrors onLeftPageClick, but is ignored on the last page.
	/// </summary>
	void onRightPageClick()
	{
		if( m_nNowPage >= ( m_DisplayPage - 1 ) || m_bIsMoving )
		{
			return;
		}

		m_bIsPageBtn = true;
		int nPage = m_nNowPage + 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
		StartCoroutine(ListDrageEffect(new Vector3( (int)( nPage * -600 ), 0, 0 ), nPage - m_nNowPage ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}


////關閉冒險者訊息窗回主清單
	void ListLeave(){
		m_NowScene = Scene.MAIN;
		StartCoroutine(ListLeaveEffect(string.Empty));
	}
	
	/// <summary>
	/// "waitServer" hides the picker and restores the panel but does not reopen the item list.
	/// </summary>
	void ListLeave2(){
		m_NowScene = Scene.MAIN;
		StartCoroutine(ListLeaveEffect("waitServer"));
	}

/////選中冒險者進入冒險者訊息窗
	public void SelectClick(M2C_DB_ADVENTURER_DATA data){
		if( null == data )
		{
			return;
		}
		// The message window is activated before MsgOpen starts its slide-in.
		m_AdventurerMessageSet.gameObject.SetActive(true);
		MsgOpen(data);
	}

	public void MsgOpen(M2C_DB_ADVENTURER_DATA data){
		m_NowScene = Scene.SELECTMSG;
		m_AdventurerMessageSet.SetData(data);
		StartCoroutine(MessageOpen());
	}

	public void MsgClose(){
		m_NowScene = Scene.SELECTADVENTURER;
		StartCoroutine(MessageLeave());
	}

////冒險者訊息上確定按鈕
	void MsgSelect(){
		M2C_DB_ADVENTURER_DATA data = m_AdventurerMessageSet.GetAdventurerData();
		MsgClose();
		if( null == data )
		{
			return;
		}
		//關閉list
		ListLeave2();
		//自傳送 選中冒險者的物品資訊
		C2M_ItemEquip msg = new C2M_ItemEquip();
		msg.lItemUniqueID = m_WantToEquipItem.lUniqueID;
		msg.lAdventurerUniqueID = data.lUniqueID;
		// Sends the stored item together with the chosen adventurer.
		NetworkTask.PostPacket(msg);

	}

	/// <summary>
	/// Jumps straight to any page. The highlight is placed here, so the move animates only the
	/// panel.
	/// </summary>
	public void PageBtnClick( int nPage )
	{
		if( m_bIsMoving )
		{
			return;
		}
		m_bIsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
		StartCoroutine(ListDrageEffect(new Vector3( (int)( nPage * -600 ), 0, 0 ), nPage - m_nNowPage ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}

	/// <summary>
	/// Snaps the panel to the nearer page boundary after a drag; an exact multiple of -600 is left
	/// as is. Example: x = -750 truncates to page 1, fL = 150 and fR = 450, so it snaps to -600.
	/// Example: x = 100 truncates to 0, so it snaps back to 0. Without m_bIsPageBtn, the coroutine
	/// also moves the highlight and updates m_nNowPage.
	/// </summary>
	public void Release()
	{
		float fNowPos = m_ListPanel.gameObject.transform.localPosition.x;
		if( ( ( fNowPos ) % -600 ) != 0 )
		{
			float fL = Mathf.Abs( ( (int)( fNowPos / -600 ) ) * -600 - fNowPos );
			float fR = Mathf.Abs( ( ( (int)( fNowPos / -600 ) ) + 1 ) * -600 - fNowPos );
			
			if( fL <= fR )
			{
				StartCoroutine(ListDrageEffect(new Vector3( (int)( fNowPos / -600 ) * -600, 0, 0 ), (int)( fNowPos / -600 ) - m_nNowPage ) );
			}
			else
			{
				StartCoroutine(ListDrageEffect(new Vector3( ( ( (int)( fNowPos / -600 ) ) + 1 ) * -600, 0, 0 ), (int)( fNowPos / -600 ) + 1 - m_nNowPage ) );
			}
		}
	}
	
	public void SelectAdventurerDrag( Vector2 Delta )
	{
		// A flick faster than m_fDragSensitivity, or a panel more than 300 units from the current
		// page, turns the page. A negative delta goes forward and a positive one goes back. The
		// first and last pages block turning past the ends.
		if( ( Mathf.Abs( m_ListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600 ) > 300 )
			|| ( Mathf.Abs( Delta.x ) > m_fDragSensitivity ) )
		{
			if( Mathf.Abs( Delta.x ) > m_fDragSensitivity )
			{
				if( Delta.x < -m_fDragSensitivity )
				{
					if( m_nNowPage != m_PageBtnList.Count - 1 )
					{
						StartCoroutine(ListDrageEffect(new Vector3( ( m_nNowPage + 1 ) * -600, 0, 0 ), 1 ) );
					}
				}
				
				if( Delta.x > m_fDragSensitivity )
				{
					if( m_nNowPage != 0 )
					{
						StartCoroutine(ListDrageEffect(new Vector3( ( m_nNowPage - 1 ) * -600, 0, 0 ), -1 ) );
					}
				}
			}
			else
			{
				if( m_ListPanel.gameObject.transform.localPosition.x <= ( m_nNowPage * -600 - 300 ) && m_nNowPage != m_PageBtnList.Count - 1 )
				{
					StartCoroutine(ListDrageEffect(new Vector3( ( m_nNowPage + 1 ) * -600, 0, 0 ), 1 ) );
				}
				
				if( m_ListPanel.gameObject.transform.localPosition.x >= ( m_nNowPage * -600 + 300 ) && m_nNowPage != 0 )
				{
					StartCoroutine(ListDrageEffect(new Vector3( ( m_nNowPage - 1 ) * -600, 0, 0 ), -1 ) );
				}
			}	
		}
		else
		{
			if( ( true == m_bIsOpen )
				 && ( m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos ) )
			{

				// Derives the page from the position: (x - 300) / -600, truncated. Example: x =
				// -850 gives 1.91, which is page 1.
				m_nNowPage = (int)( ( m_ListPanel.gameObject.transform.localPosition.x - 300 ) / -600 );
				m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(m_nNowPage * 22, 0, -5);	
				m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
				checkPageBtn();
			}
		}
	}

//開啟效果
	IEnumerator OpenEffect(){
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(700, 0, 0);
		float fStartTime = Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * ( 1 - fFactor );
			m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis * ( 1 - fFactor );
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_TitleStartPos;
		m_MainMenu.transform.position = m_MenuStartPos;
	}

//結束效果
	IEnumerator LeaveEffect( string pNextWnd ){
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(700, 0, 0);
		float fStartTime = Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
			m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis;
		m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis;

		switch( pNextWnd )
		{
			// Clears the leave lock, has the adventurer window show its item menu, and destroys
			// this object.
			case "Back":
				NGUITools.SetActive(m_MainTitle,false);
				NGUITools.SetActive(m_MainMenu,false);
				m_MenuLock = false;
				//寫上ItemList關閉 MainWnd 顯示
				m_AdventurerWndControll.OpenItemMainMenuList();
				Destroy(this.gameObject);
				break;
			case "AdventurerSelect":
				NGUITools.SetActive(m_MainTitle,false);
				NGUITools.SetActive(m_MainMenu,false);
				ListOpenAdventurerSelect();
				break;
			// Reopens the list in the same mode, rebuilding the rows.
			case "Reset":
				//切回頁面
				Open(m_nBackType);
				break;
			case "Destroy":
				if( null != m_ItemWorkShopControll )
				{
					m_ItemWorkShopControll.ListLeave();
				}
				Destroy(this.gameObject);
				break;
			// Any other name loads that screen and destroys the adventurer window object.
			default:
				//初始化MainScreenControll
				m_MainScreenControll.LoadNextWnd( pNextWnd );
				Destroy(this.m_AdventurerWndControll.gameObject);
				break;
		}
	}
	
	//冒險者選取清單開啟效果
	IEnumerator ListOpenEffect(){
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(0, -850, 0);
		float fStartTime = Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * ( 1 - fFactor );
			m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * ( 1 - fFactor );
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = m_ListTitleStartPos;
		m_ListMenu.transform.position = m_ListMenuStartPos;
	}

	/// <summary>
	/// Both closing paths reset the panel position and clip, so the next picker opens at page 0.
	/// </summary>
	IEnumerator ListLeaveEffect( string pNextWnd ){
		Vector3 TitleMoveDis = new Vector3(-400, 0, 0);
		Vector3 MenuMoveDis = new Vector3(0, -850, 0);
		float fStartTime = Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * fFactor;
			m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
		m_ListMenu.transform.position = m_ListMenuStartPos + MenuMoveDis;

		if( pNextWnd == string.Empty )
		{
			NGUITools.SetActive(m_ListTitle, false);
			NGUITools.SetActive(m_ListMenu, false);
			m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
			m_ListPanel.clipRange = m_ListPanelClip;
			Open(4);
		}
		else if( "waitServer" == pNextWnd )
		{
			NGUITools.SetActive(m_ListTitle, false);
			NGUITools.SetActive(m_ListMenu, false);
			m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
			m_ListPanel.clipRange = m_ListPanelClip;
		}
		else
		{
			//初始化MainScreenControll
			m_MainScreenControll.LoadNextWnd( pNextWnd );
			Destroy(this.m_AdventurerWndControll.gameObject);
		}
	}
	
	IEnumerator ListDrageEffect( Vector3 GoToPosition, int MovePage ){
		if( false == m_bIsMoving )
		{
			m_bIsMoving = true;
			// Only x changes. The highlight moves 22 units per page, so a MovePage of -2 moves it
			// 44 units left.
			Vector3 MovDis = new Vector3( GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0, 0 );
			Vector3 BtnMovDis = new Vector3( MovePage * 22, 0, 0 );
			Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			float fStartTime = Time.time;
			while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
				float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
				m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
				// Setting the clip x to minus the panel x keeps the clipped window fixed on screen
				// while the contents slide under it.
				m_ListPanel.clipRange = new Vector4( -m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w );
				if( false == m_bIsPageBtn )
				{
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				}
				yield return new WaitForEndOfFrame();
			}
			if( false == m_bIsPageBtn )
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				// Only moves that did not come from a page button apply the page change here;
				// button moves set m_nNowPage before the move starts.
				m_nNowPage = m_nNowPage + MovePage;
			}
			m_bIsPageBtn = false;
			m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_ListPanel.clipRange = new Vector4( -m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w );
			checkPageBtn();
			m_bIsMoving = false;
		}
	}
	
	//開啟冒險者訊息效果
	IEnumerator MessageOpen(){
		// The message window slides in from 700 units left of its saved position.
		Vector3 MovDis = new Vector3(-700, 0, 0);
		float fStartTime = Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_AdventurerMessageSet.transform.position = m_MessageStartPos + MovDis * ( 1 - fFactor );
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessageSet.transform.position = m_MessageStartPos;
	}
	
	//離開冒險者訊息效果
	IEnumerator MessageLeave(){
		// Slides the message window back 700 units left and leaves it there.
		Vector3 MovDis = new Vector3(-700, 0, 0);
		float fStartTime = Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed ){
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_AdventurerMessageSet.transform.position = m_MessageStartPos + MovDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessageSet.transform.position = m_MessageStartPos + MovDis;
	}
}
