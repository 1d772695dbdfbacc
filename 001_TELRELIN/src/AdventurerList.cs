/*
 * Shows the player's adventurers as a paged grid of slots and handles paging and the list's
 * sub-screens. LoadAdventurer builds slot objects and page-point markers from GData.PlayerParams.
 * Timed coroutines slide the title, menu and message panel in and out, and ListDrageEffect moves
 * the clipped panel in 600-unit steps per page. Arrow clicks, page points, dragging the highlight
 * marker, and swipes all end in ListDrageEffect, which IsMoving keeps to one run at a time.
 * m_NowScene records the open sub-screen so TouchBack and ChangeSence route to the right handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Each page holds 20 slots in 5 columns by 4 rows; the panel sits at x = page * -600 and the
/// highlight marker at x = page * 22.
/// </summary>
public class AdventurerList : MonoBehaviour {
	// UI 動畫移動速度
	public float m_fMoveSpeed = 0.1f;
	// 傳輸感應極限距離
	public float m_fDragSensitivity = 10;
	// 觸發翻頁按鈕的極限
	public float m_fPageBtnSensitivity = 2;
	// 點點頁數標記
	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	// 冒險者物件列表
	private SortedList<int, AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();
	// 黑色半透明背景
	public GameObject m_ListBlackMark;
	// 介面物件
	public GameObject m_ListTitle;
	public GameObject m_ListMenu;
	public GameObject m_AdventurerMessage;
	public GameObject m_MainMenu;
	public GameObject m_DetailUI;
	// 主要Grid收納位置
	public GameObject m_GridObj;
	// 翻頁物件收納位置
	public GameObject m_Page;
	// 文字物件
	public UILabel m_AdventurerCounter;
	public UILabel m_OrderLabel;
	// 滑動介面與位移 TABLE
	public UIPanel m_AdventurerListPanel;
	public UIGrid m_Grid;
	// 滑動介面開始位置
	private Vector3 ListTitleStartPos;
	private Vector3 ListMenuStartPos;
	private Vector3 MessageStartPos;
	private Vector3 DragPanelRecordPos;
	private Vector3 PanelStartPos;
	// 主背景
	public MainScreenControll m_MainScreenControll;
	// 冒險者主介面
	public AdventurerWndControll m_AdventurerWndControll;
	public AdventurerDetail m_AdventurerDetail;
	// 分頁更新中心
	public PageBtnOnControll m_PageBtnOnControll;
	// 目前被選取的冒險者
	public AdventurerSet m_SelectAdventurer;
	// 排序介面
	public Order m_Order;
	// 介面狀態設定
	public enum Scene
	{
		MAINMENU,
		MESSAGE,
		DETAIL,
		ORDER,
		ITEMLIST,
	};
	/// <summary>
	/// Open sets this true and Back sets it false; Drag only resyncs the page index from the panel
	/// position while it is true.
	/// </summary>
	private bool IsOpen = false;
	/// <summary>
	/// Set by callers that have already placed the marker and updated m_nNowPage, so
	/// ListDrageEffect neither animates the marker nor adds MovePage a second time.
	/// </summary>
	private bool IsPageBtn = false;
	/// <summary>
	/// True while ListDrageEffect is animating; any call to it during that time returns without
	/// doing anything.
	/// </summary>
	private bool IsMoving = false;

	/// <summary>
	/// Zero-based index of the page the panel is settled on.
	/// </summary>
	private int m_nNowPage = 0;
	/// <summary>
	/// Number of pages built by LoadAdventurer, at least one.
	/// </summary>
	private int m_DisplayPage = 0;
	// 首末頁
	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;
	// 模仿ItemList，自製裝備頁面
	public ItemListControll m_ItemListControll;
	private GameObject m_ItemListControllBtn;
	// 目前所在之介面
	public Scene m_NowScene = Scene.MAINMENU;

	void Awake()
	{
		Init();
	}

	public void ChangeSence( string pNextWnd )
	{
		if( pNextWnd == string.Empty )
			return;
		// In the item screen that screen handles the switch; otherwise the list slides out first
		// and MainLeave opens the target afterwards.
		switch( m_NowScene )
		{
		case Scene.ITEMLIST:
			m_ItemListControll.ChangeSence( pNextWnd );
			break;
		default:
			StartCoroutine( MainLeave( pNextWnd ) );
			break;
		}
	}

	public void TouchBack()
	{
		switch( m_NowScene )
		{
		case Scene.MAINMENU:
			Back();
			break;
		case Scene.MESSAGE:
			MsgClose();
			break;
		case Scene.DETAIL:
			DetailClose();
			break;
		case Scene.ORDER:
			m_Order.OrderListTouch();
			break;
		case Scene.ITEMLIST:
			m_ItemListControll.LeaveItemList();
			break;
		}
	}

	void Init()
	{
		// Start positions are captured before the widgets are pushed off screen; MainOpen,
		// MainLeave and the message coroutines move between these positions and the offsets, so
		// Init must run first, as it does from Awake.
		ListTitleStartPos = m_ListTitle.transform.position;
		ListMenuStartPos = m_ListMenu.transform.position;
		MessageStartPos = m_AdventurerMessage.transform.position;
		PanelStartPos = m_AdventurerListPanel.transform.localPosition;

		m_ListTitle.transform.position += new Vector3( -700, 0, 0 );
		m_ListMenu.transform.position += new Vector3( 0, -850, 0 );
		m_AdventurerMessage.transform.position += new Vector3( -700, 0, 0 );

		NGUITools.SetActive( m_ListTitle, false );
		NGUITools.SetActive( m_ListMenu, false );
		m_AdventurerMessage.SetActive( false );
		m_DetailUI.SetActive( false );
		m_ListBlackMark.SetActive( false );
		m_Order.gameObject.SetActive( false );

		m_AdventurerDetail = m_DetailUI.GetComponent< AdventurerDetail >();
	}

	public void Open()
	{
		m_nNowPage = 0;
		m_ListTitle.SetActive( true );
		m_ListMenu.SetActive( true );
		// Shows the owned count over the capacity, for example "12/20".
		m_AdventurerCounter.text = GData.PlayerParams.m_AdventurerList.Count + "/" + GData.PlayerParams.m_nAdventurerLimit;
		LoadAdventurer();

		m_OrderLabel.text = GData.PlayerParams.OrderString( "AdventurerOrder" );
		IsOpen = true;
		// Records the panel position so that Drag does not treat the starting position as a user
		// move.
		DragPanelRecordPos = m_AdventurerListPanel.gameObject.transform.localPosition;
		checkPageBtn();
		StartCoroutine( MainOpen() );
	}

	void Back()
	{
		IsOpen = false;
		StartCoroutine( MainLeave( "Back" ) );
	}

	void OrderClick()
	{
		// The order panel starts inactive after Init, so it is activated before OrderListTouch is
		// called.
		NGUITools.SetActive( m_Order.gameObject, true );
		m_Order.OrderListTouch();
	}

	public void LoadAdventurer()
	{
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();
		// 清空舊物件
		for( int i = 0; i < m_GridObj.transform.childCount; ++i )
			Destroy( m_GridObj.transform.GetChild( i ).gameObject );
		// Destroy takes effect later, so detaching removes the old children from the hierarchy
		// right away and keeps them out of the rebuilt grid.
		m_GridObj.transform.DetachChildren();
		for( int i = 0; i < m_Page.transform.childCount; ++i )
			Destroy( m_Page.transform.GetChild( i ).gameObject );
		m_Page.transform.DetachChildren();
		// Resets the page-point row to world x 0 so the centering shift below does not add to an
		// earlier one.
		m_Page.transform.position += new Vector3( -m_Page.transform.position.x, 0, 0 );
		// 設定頁數
		m_DisplayPage = 0;
		// Takes the ceiling of count/20 but never less than one page: 0 gives 1, 20 gives 1, 21
		// gives 2, 40 gives 2.
		if( GData.PlayerParams.m_AdventurerList.Count % 20 != 0 ||
			GData.PlayerParams.m_AdventurerList.Count == 0 )
			m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20 + 1;
		else
			m_DisplayPage = GData.PlayerParams.m_AdventurerList.Count / 20;
		// 生產首先頁
		GameObject Obj = null;
		// The highlight marker that shows the current page; it is moved by 22 units per page.
		Obj = Instantiate( Resources.Load( "THSGUIEx/AdventurerWnd/PagePointOn" ) ) as GameObject;
		Obj.transform.parent = m_Page.transform;
		m_PageBtnOnControll = Obj.GetComponentInChildren< PageBtnOnControll >();
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( 0, 0, -5 );
		// X of the last page point, for example 44 when there are 3 pages.
		m_PageBtnOnControll.m_fLastPointPos = ( 22 ) * ( m_DisplayPage - 1 );
		m_PageBtnOnControll.m_AdventurerList = this;
		// 生產頁數標記
		Object pointbtn = Resources.Load( "THSGUIEx/AdventurerWnd/PagePoint" );
		PagePoint Page = null;
		for( int i = 0; i < m_DisplayPage; ++i )
		{
			Obj = Instantiate( pointbtn ) as GameObject;
			Obj.transform.parent = m_Page.transform;
			Obj.transform.localPosition = new Vector3( 22 * i, 0, -1 );
			Page = Obj.GetComponent< PagePoint >();
			Page.m_nPage = i;
			Page.m_AdventurerList = this;
			m_PageBtnList.Add( Page );
		}
		// Shifts the row left by half its width so it is centered: 3 points at 0, 22 and 44 move
		// by -22.
		m_Page.transform.position += new Vector3( -11 * ( m_PageBtnList.Count - 1 ), 0, 0 );
		// 生產冒險者、空白冒險者、封印格
		var Adventurerlist = GData.PlayerParams.GetAdventurerList();
		Object AdventurerObj = Resources.Load( "THSGUIEx/AdventurerWnd/Adventurer" );
		Object NullObj = Resources.Load( "THSGUIEx/AdventurerWnd/NullAdventurer" );
		Object CloseObj = Resources.Load( "THSGUIEx/AdventurerWnd/NotExpand" );
		// Covers every slot on every page, so empty and locked slots fill out the final page.
		for( int i = 0; i < m_DisplayPage * 20; ++i )
		{
			GameObject AdventurerInstantiate = null;
			int nPage = i / 20;
			int nId = i % 20;
			// Reorders the 20 slots of a page: nId 0..3 map to 0, 5, 10, 15 and nId 4 maps to 1.
			// Each index still appears once, and the position below comes from nIndex, so the
			// layout itself is unchanged.
			int nIndex = ( nPage * 20 ) + ( ( nId % 4 ) * 5 + ( nId / 4 ) );

			// Indexes below the owned count get an adventurer slot, keyed by its data index. The
			// others get an empty slot below the capacity and a locked slot from the capacity
			// onward.
			if( nIndex < Adventurerlist.Count )
			{
				AdventurerInstantiate = Instantiate( AdventurerObj ) as GameObject;
				AdventurerInstantiate.transform.parent = m_GridObj.transform;
				var adventurer = AdventurerInstantiate.GetComponent< AdventurerSet >();
				adventurer.SetData( Adventurerlist[ nIndex ] );
				adventurer.m_AdventurerList = this;
				m_AdventurerSetList.Add( nIndex, adventurer );
			}
			else
			{
				if( nIndex < GData.PlayerParams.m_nAdventurerLimit )
				{
					AdventurerInstantiate = Instantiate( NullObj ) as GameObject;
					AdventurerInstantiate.transform.parent = m_GridObj.transform;
				}
				else
				{
					AdventurerInstantiate = Instantiate( CloseObj ) as GameObject;
					AdventurerInstantiate.transform.parent = m_GridObj.transform;
				}
			}
			// Column is nIndex % 5 at 120 units and row is nIndex / 5 % 4 at -115 units, plus 600
			// per page; nIndex 7 on page 0 gives (240, -115).
			AdventurerInstantiate.transform.localPosition = new Vector3( nPage * 600 + ( nIndex % 5 ) * 120, ( nIndex / 5 % 4 ) * -115, AdventurerInstantiate.transform.localPosition.z );
			// Adds the slot index to the front of the instance name.
			AdventurerInstantiate.name = nIndex.ToString() + AdventurerInstantiate.name;
			// 侦测按钮事件
			UIButtonMessage[] button = AdventurerInstantiate.GetComponentsInChildren< UIButtonMessage >();
			for( int j = 0; j < button.Length; ++j )
			{
				// Only release-triggered buttons are redirected to send their message to this
				// object.
				if( button[ j ].trigger == UIButtonMessage.Trigger.OnRelease )
				{
					button[ j ].target = gameObject;
				}
			}
			// 侦测传输事件
			ListDragDetection DragDetect = AdventurerInstantiate.GetComponentInChildren< ListDragDetection >();
			if( DragDetect != null )
				DragDetect.m_AdventurerList = this;
		}
	}

	void onLeftPageClick()
	{
		// Does nothing on the first page or while a page animation is running.
		if( m_nNowPage <= 0 || IsMoving )
			return;
		// The marker and page index are updated here, before the animation, which is why IsPageBtn
		// is set.
		IsPageBtn = true;
		int NextPage = m_nNowPage - 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( NextPage * 22, 0, -5 );
		StartCoroutine( ListDrageEffect(
			new Vector3( (int)(NextPage * -600), 0, 0 ),
			NextPage - m_nNowPage ) );
		m_nNowPage = NextPage;
		checkPageBtn();
	}
	void onRightPageClick()
	{
		// Does nothing on the last page or while a page animation is running.
		if( m_nNowPage >= m_DisplayPage - 1 || IsMoving )
			return;
		IsPageBtn = true;
		int NextPage = m_nNowPage + 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( NextPage * 22, 0, -5 );
		StartCoroutine( ListDrageEffect(
			new Vector3( (int)(NextPage * -600), 0, 0 ),
			NextPage - m_nNowPage ) );
		m_nNowPage = NextPage;
		checkPageBtn();
	}
	public void MsgOpen( M2C_DB_ADVENTURER_DATA data )
	{
		// Sets the scene so that TouchBack closes the message panel.
		m_NowScene = Scene.MESSAGE;
		AdventurerMessageSet adventurerdata = m_AdventurerMessage.GetComponent< AdventurerMessageSet >();
		NGUITools.SetActive( m_ListBlackMark, true );
		NGUITools.SetActive( m_AdventurerMessage, true );
		adventurerdata.SetData( data );
		adventurerdata.m_AdventurerList = this;
		StartCoroutine( MessageOpen() );
	}

	public void MsgClose()
	{
		m_NowScene = Scene.MAINMENU;
		StartCoroutine( MessageLeave() );
	}
	// 呼叫裝備冒險者介面
	public void EquipOpen( M2C_DB_ADVENTURER_DATA data )
	{
		// Returns without any effect while GData.g_cItemSwitch is 0.
		if( GData.g_cItemSwitch == 0 ) // 臨時開關
			return;
		StartCoroutine( MessageLeave() );
		// The "Item" branch of MainLeave only hides the list; the item screen created below takes
		// over.
		StartCoroutine( MainLeave( "Item" ) );
		m_NowScene = Scene.ITEMLIST;
		// The item list is created under the adventurer window and given the references it needs
		// to return through EquipClose.
		m_ItemListControllBtn = Instantiate( Resources.Load( "THSGUIEx/ItemWnd/ItemList" ) ) as GameObject;
		m_ItemListControll = m_ItemListControllBtn.GetComponent< ItemListControll >();
		m_ItemListControllBtn.transform.parent = m_AdventurerWndControll.transform;
		m_ItemListControll.m_AdventurerList = this;
		m_ItemListControll.m_AdventurerWndControll = m_AdventurerWndControll;
		m_ItemListControll.m_dbAdventurerData = data;
		m_ItemListControll.m_MainScreenControll = m_MainScreenControll;
		m_ItemListControll.m_lInputAdventurerID = data.lUniqueID;
		m_ItemListControll.Open( 1 );
	}
	// 離開裝備冒險者介面
	public void EquipClose()
	{
		// Removes the item screen instance, then brings the list menus back and slides them in.
		Destroy( m_ItemListControllBtn );
		m_NowScene = Scene.MAINMENU;
		NGUITools.SetActive( m_ListTitle, true );
		NGUITools.SetActive( m_ListMenu, true );
		NGUITools.SetActive( gameObject, true );

		StartCoroutine( MainOpen() );
	}
	// 呼叫冒險者詳細
	public void DetailOpen( M2C_DB_ADVENTURER_DATA data )
	{
		NGUITools.SetActive( m_MainScreenControll.MainBG2, false );
		GData.m_CameraMain.gameObject.SetActive( false );
		m_AdventurerDetail.SetData( data );
		NGUITools.SetActive( m_DetailUI, true );
		// MsgClose sets the scene to MAINMENU, so DETAIL must be assigned after it.
		MsgClose();
		m_NowScene = Scene.DETAIL;
	}
	// 離開冒險者詳細
	void DetailClose()
	{
		m_NowScene = Scene.MESSAGE;
		// Brings back the background and the main camera that DetailOpen hid.
		NGUITools.SetActive( m_MainScreenControll.MainBG2, true );
		GData.m_CameraMain.gameObject.SetActive( true );
		NGUITools.SetActive( m_DetailUI, false );
		m_AdventurerDetail.DetailClose();
		m_NowScene = Scene.MAINMENU;
	}

	public void PageBtnDrag()
	{
		// Runs after the marker is dragged. If it lies more than half a step (11) from the current
		// page's point and is not exactly on a point, it snaps to the nearest one. With fTop 50 on
		// page 0, the left distance is 6 and the right is 16, so it goes to page 2.
		float fTop = m_PageBtnOnControll.gameObject.transform.localPosition.x;
		if( Mathf.Abs( fTop - m_nNowPage * 22 ) > 11 && fTop % 22 != 0 )
		{
			float fLeftDis = Mathf.Abs( ( (int)(fTop / 22) ) * 22 - fTop );
			float fRightDis = Mathf.Abs( ( (int)(fTop / 22) + 1 ) * 22 - fTop );
			if( fLeftDis <= fRightDis )
				PageBtnClick( (int)( fTop / 22 ) );
			else
				PageBtnClick( (int)( fTop / 22 ) + 1 );
		}
	}

	public void PageBtnClick( int nPage )
	{
		// Ignored while a page animation is running; otherwise the marker jumps at once and the
		// panel animates to the chosen page.
		if( IsMoving )
			return;
		IsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( nPage * 22, 0, -5 );
		StartCoroutine( ListDrageEffect(
			new Vector3( (int)(nPage * -600), 0, 0 ),
			nPage - m_nNowPage ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}

	void checkPageBtn()
	{
		// Hides the left arrow on the first page and the right arrow on the last.
		if( m_nNowPage <= 0 )
			NGUITools.SetActive( m_LeftPageBtn.transform.gameObject, false );
		else
			NGUITools.SetActive( m_LeftPageBtn.transform.gameObject, true );
		if( m_nNowPage >= m_DisplayPage - 1 )
			NGUITools.SetActive( m_RightPageBtn.transform.gameObject, false );
		else
			NGUITools.SetActive( m_RightPageBtn.transform.gameObject, true );
	}

	public void Drag( Vector2 Delta )
	{
		// A page change happens when the panel is more than half a page (300) from the current
		// page or the swipe delta is larger than m_fDragSensitivity.
		if( Mathf.Abs( m_AdventurerListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600 ) > 300 ||
			Mathf.Abs( Delta.x) > m_fDragSensitivity )
		{
			if( Mathf.Abs( Delta.x ) > m_fDragSensitivity )
			{
				// A fast swipe left (negative x) goes to the next page and a fast swipe right to
				// the previous one, but never past either end.
				if( Delta.x < -m_fDragSensitivity &&
					m_nNowPage != m_PageBtnList.Count - 1 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( ( m_nNowPage + 1 ) * -600, 0, 0 ), 1 ) );
				}
				if( Delta.x > m_fDragSensitivity &&
					m_nNowPage != 0 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( ( m_nNowPage - 1 ) * -600, 0, 0 ), -1 ) );
				}
			}
			else
			{
				// A slow drag changes page only once the panel has been pulled past the halfway
				// point.
				if( m_AdventurerListPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600 - 300 &&
					m_nNowPage != m_PageBtnList.Count - 1 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( ( m_nNowPage + 1 ) * -600, 0, 0 ), 1 ) );
				}
				if( m_AdventurerListPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600 + 300 &&
					m_nNowPage != 0 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( ( m_nNowPage - 1 ) * -600, 0, 0 ), -1 ) );
				}
			}
		}
		else
		{
			if( IsOpen && m_AdventurerListPanel.gameObject.transform.localPosition != DragPanelRecordPos )
			{
				// Turns the panel x into the nearest page: x = -700 gives -1000 / -600 = 1.67,
				// which truncates to page 1.
				m_nNowPage = (int)( ( m_AdventurerListPanel.gameObject.transform.localPosition.x - 300 ) / -600 );
				m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( m_nNowPage * 22, 0, -5 );
				DragPanelRecordPos = m_AdventurerListPanel.gameObject.transform.localPosition;
				checkPageBtn();
			}
		}
	}

	public void Release()
	{
		// Runs on release and snaps the panel to the nearest multiple of -600. With f = -650 the
		// left distance is 50 and the right is 550, so it settles on page 1 and the marker moves
		// by 1 - m_nNowPage.
		float f = m_AdventurerListPanel.gameObject.transform.localPosition.x;
		if( f % -600 != 0 )
		{
			float LeftDis = Mathf.Abs( ( (int)( f / -600 ) ) * -600 - f );
			float RightDis = Mathf.Abs( ( (int)( f / -600 ) + 1 ) * -600 - f );
			if( LeftDis <= RightDis )
				StartCoroutine( ListDrageEffect(
					new Vector3( (int)( f / -600 ) * -600, 0, 0 ),
					(int)( f / -600 ) - m_nNowPage ) );
			else
				StartCoroutine( ListDrageEffect(
					new Vector3( ( (int)( f / -600 ) + 1 ) * -600, 0, 0 ),
					(int)( f / -600 ) + 1 - m_nNowPage ) );
		}
	}

	public void AdventurerListUpdate()
	{
		var Adventurerlist = GData.PlayerParams.GetAdventurerList();
		m_OrderLabel.text = GData.PlayerParams.OrderString( "AdventurerOrder" );
		// Refreshes the slots in place only when the counts match, looking each slot up by its
		// data index. Otherwise only the order label changes.
		if( Adventurerlist.Count == m_AdventurerSetList.Count )
		{
			for( int i = 0; i < Adventurerlist.Count; ++i )
				m_AdventurerSetList[ i ].SetData( Adventurerlist[ i ] );
			return;
		}
	}

	/////////////////////////////////////////////////
	// Main Menu Function
	// 開啟Menu動畫
	IEnumerator MainOpen()
	{
		// Slides the title and menu from their off-screen offsets back to their start positions
		// over m_fMoveSpeed seconds, with fFactor going from 0 to 1.
		var TitleMovDis = new Vector3( -700, 0, 0 );
		var MenuMovDis = new Vector3( 0, -850, 0 );
		float fStartTime = Time.time;
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * ( 1.0f - fFactor );
			m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * ( 1.0f - fFactor );
			yield return new WaitForEndOfFrame();
		}
		// Snaps to the exact end position, since the last frame of the loop can stop short of it.
		m_ListTitle.transform.position = ListTitleStartPos;
		m_ListMenu.transform.position = ListMenuStartPos;
	}
	// 關閉Menu動畫
	IEnumerator MainLeave( string pNextWnd )
	{
		// The reverse of MainOpen: the title and menu move from their start positions out to their
		// offsets.
		var TitleMovDis = new Vector3( -700, 0, 0 );
		var MenuMovDis = new Vector3( 0, -850, 0 );
		float fStartTime = Time.time;
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * fFactor;
			m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis;
		m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis;
		NGUITools.SetActive( m_ListTitle, false );
		NGUITools.SetActive( m_ListMenu, false );
		// The steps below still run after the object is deactivated, because there is no further
		// yield.
		NGUITools.SetActive( gameObject, false );
		m_AdventurerListPanel.gameObject.transform.localPosition = PanelStartPos;
		// Resets the clip offset to match the reset panel position, as ListDrageEffect keeps clip
		// x equal to minus the panel x.
		m_AdventurerListPanel.clipRange = new Vector4( 0, 0, m_AdventurerListPanel.clipRange.z, m_AdventurerListPanel.clipRange.w );
		m_nNowPage = 0;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( 0, 0, -5 );
		checkPageBtn();
		// 切換場景
		switch( pNextWnd )
		{
		// "Back" returns to the adventurer window. "Item" leaves the switch to EquipOpen. Any
		// other name loads that window and destroys the parent of this list.
		case "Back":
			m_AdventurerWndControll.StartOpen();
			break;
		case "Item":
			break;
		default:
			m_MainScreenControll.LoadNextWnd( pNextWnd );
			Destroy( transform.parent.gameObject );
			break;
		}

	}
	/////////////////////////////////////////////////
	// Message Function
	// 開啟Message動畫
	IEnumerator MessageOpen()
	{
		// Slides the message panel in from 700 units to the left of its start position.
		var MovDis = new Vector3( -700, 0, 0 );
		float fStartTime = Time.time;
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_AdventurerMessage.transform.position = MessageStartPos + MovDis * ( 1.0f - fFactor );
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessage.transform.position = MessageStartPos;
	}
	// 關閉Message動畫
	IEnumerator MessageLeave()
	{
		// Slides the message panel out to the left, then hides it together with the dark backdrop.
		var MovDis = new Vector3( -700, 0, 0 );
		float fStartTime = Time.time;
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_AdventurerMessage.transform.position = MessageStartPos + MovDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_AdventurerMessage.transform.position = MessageStartPos + MovDis;
		NGUITools.SetActive( m_AdventurerMessage, false );
		NGUITools.SetActive( m_ListBlackMark, false );
	}
	/////////////////////////////////////////////////
	// Drag Function
	IEnumerator ListDrageEffect( Vector3 GoToPosition, int MovePage )
	{
		// Moves the panel linearly to GoToPosition and shifts the clip window by the opposite
		// amount, so the visible area stays in place on screen. When IsPageBtn is false it also
		// moves the marker by 22 * MovePage and adds MovePage to m_nNowPage at the end. Both flags
		// are cleared when it finishes.
		if(!IsMoving)
		{
			IsMoving = true;
			var MovDis = new Vector3( GoToPosition.x - m_AdventurerListPanel.gameObject.transform.localPosition.x, 0, 0 );
			var BtnMovDis = new Vector3( MovePage * 22, 0, 0 );
			var StartPos = m_AdventurerListPanel.gameObject.transform.localPosition;
			var BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			float fStartTime = Time.time;
			while( Time.time - fStartTime < m_fMoveSpeed )
			{
				float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
				m_AdventurerListPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
				m_AdventurerListPanel.clipRange = new Vector4( -m_AdventurerListPanel.gameObject.transform.localPosition.x, m_AdventurerListPanel.clipRange.y, m_AdventurerListPanel.clipRange.z, m_AdventurerListPanel.clipRange.w );
				if( !IsPageBtn )
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				yield return new WaitForEndOfFrame();
			}
			// Sets the final position and clip exactly, since the loop can stop short of the
			// target.
			m_AdventurerListPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_AdventurerListPanel.clipRange = new Vector4( -m_AdventurerListPanel.gameObject.transform.localPosition.x, m_AdventurerListPanel.clipRange.y, m_AdventurerListPanel.clipRange.z, m_AdventurerListPanel.clipRange.w );
			if( !IsPageBtn )
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowPage += MovePage;
			}
			checkPageBtn();
			IsPageBtn = false;
			IsMoving = false;
		}
	}
}
