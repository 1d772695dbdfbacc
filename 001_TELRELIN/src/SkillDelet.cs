/*
 * Runs an NGUI window for removing one of an adventurer's three skills. The window has a main
 * panel with the selected adventurer and three skill slots, a paged grid of adventurers with drag
 * and dot navigation, a detail pop-up, and a confirmation dialog that posts the delete packet.
 * m_NowScene records which layer is up, and TouchBack routes the back button by it. Every
 * transition is a coroutine that slides widgets between cached resting positions and off-screen
 * offsets over m_fMoveSpeed seconds. Init must run before Open, because it captures those resting
 * positions before moving everything off-screen.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using System.Collections.Generic;

public class SkillDelet : MonoBehaviour
{
	/// <summary>
	/// Tracks which layer currently has input. TIP is set while the confirmation dialog is open,
	/// and TouchBack has no case for it, so back presses are ignored then.
	/// </summary>
	public enum Scene
	{
		MAIN,
		SELECTADVENTURER,
		SELECTMSG,
		ORDER,
		TIP,
	};

	public static int WARNING_RANK = 7;

	public GameObject	m_MainTitle;
	public GameObject	m_MainMenu;
	public GameObject	m_ListTitle;
	public GameObject	m_ListMenu;
	public GameObject	m_Page;
	public UIPanel		m_ListPanel;
	public UILabel		m_OrderLabel;
	public GameObject	m_Grid;
	
	/// <summary>
	/// Used as a duration in seconds, not a speed: each animation divides elapsed time by it, so
	/// 0.2 makes every slide last 0.2 seconds.
	/// </summary>
	private float		m_fMoveSpeed = 0.2f;

	private Vector3		m_TitleStartPos;				// 主標題的起始位置
	private Vector3		m_MenuStartPos;					// 主選單的起始位置
	private Vector3		m_ListTitleStartPos;			// 列表標題的起始位置
	private Vector3		m_ListMenuStartPos;				// 列表選單的起始位置
	private Vector3		m_ListPanelStartPos;			// Panel起始位置
	/// <summary>
	/// Holds the panel position that m_nNowPage was last derived from, so SelectAdventurerDrag
	/// recomputes the page only after the panel has actually moved.
	/// </summary>
	private Vector3		m_DragPanelRecordPos;			// Panel手動換頁的位置記錄
	private Vector4		m_ListPanelClip;				// Panel 範圍

	public MainScreenControll m_MainScreenControll;
	public AdventurerWndControll m_AdventurerWndControll;

	private List<PagePoint> m_PageBtnList = new List<PagePoint>();

	/// <summary>
	/// Keyed by the adventurer's index in GetAdventurerList order and holds only filled cells, so
	/// its keys run 0 to count-1; AdventurerListUpdate relies on this when it indexes by key.
	/// </summary>
	private SortedList<int, AdventurerSet>	m_AdventurerSetList = new SortedList<int, AdventurerSet>();
	private PageBtnOnControll				m_PageBtnOnControll;

	public Order				m_Order;

	// 頁數
	private int				m_nNowPage;
	private bool			m_bIsOpen;
	private int				m_DisplayPage;

	public GameObject		m_LeftPageBtn;   // 左頁鈕
	public GameObject		m_RightPageBtn;  // 右頁鈕
	/// <summary>
	/// Set by button and dot clicks, which move the indicator and update m_nNowPage themselves;
	/// ListDrageEffect reads it so it does neither a second time, then clears it.
	/// </summary>
	private bool			m_bIsPageBtn;
	/// <summary>
	/// True while ListDrageEffect runs; slide requests made during that time are dropped, not
	/// queued.
	/// </summary>
	private bool			m_bIsMoving;			// 防止滑動 & 點換頁暴走

	private float			m_fDragSensitivity = 10f; // 拖曳靈敏度
	public float			m_fNextLabelMoveSpeed = 0.5f;

	/// <summary>
	/// Set when the delete packet is posted and cleared by skillDeleteSuccess; while set, Leave and
	/// onSetMainAdventurer return without acting.
	/// </summary>
	private bool m_BtnLock;

	public Scene m_NowScene;	 												// 現在的場景

	public AdventurerMessageSet m_AdventurerMessageSet;                         // 冒險者詳細資料

	#region MainAdventurerData

	public AdventurerForShow	m_MainAdventurer;
	public UILabel[]			m_MainSkillName
		;
	public UILabel[]			m_MainSkillDescription;
	public UILabel[]			m_MainSkillLevel;
	public UILabel				m_MainDownMessage;

	/// <summary>
	/// The adventurer shown in the main panel, or null before one is picked and after ChangeSence
	/// or a Back leave.
	/// </summary>
	private TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA	m_MainAdventurerData;
	/// <summary>
	/// The skill ID chosen by onClickSkill1..3 and sent only after the dialog's OK callback.
	/// </summary>
	private uint m_uDelSkillID;

	public UISprite[]			m_MainSkillIcon;

	#endregion

	/// <summary>
	/// Resting world position of the detail panel; MessageOpen and MessageLeave animate relative to
	/// it.
	/// </summary>
	private Vector3				MessageStartPos;

	// Use this for initialization
	void Awake ()
	{ 
		// Runs in Awake so that resting positions are cached and widgets hidden before anything
		// can call Open.
		Init(); 
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void Init()
	{
		// The positions must be read before the offsets below are applied, because every animation
		// treats them as the on-screen resting positions.
		m_TitleStartPos		  = m_MainTitle.transform.position;
		m_MenuStartPos		  = m_MainMenu.transform.position;
		m_ListTitleStartPos   = m_ListTitle.transform.position;
		m_ListMenuStartPos	  = m_ListMenu.transform.position;
		m_ListPanelStartPos	  = m_ListPanel.gameObject.transform.localPosition;
		m_ListPanelClip		  = m_ListPanel.clipRange;

		MessageStartPos      =  m_AdventurerMessageSet.transform.position;

		// Open移動的Distance
		m_MainTitle.transform.position += new Vector3( -400.0f, 0.0f, 0.0f );
		m_MainMenu.transform.position  += new Vector3(  700.0f, 0.0f, 0.0f );

		// List移動的Distance
		m_ListTitle.transform.position += new Vector3( -700.0f, 0.0f, 0.0f );
		m_ListMenu.transform.position  += new Vector3(    0.0f, -850.0f, 0.0f );

		NGUITools.SetActive( m_MainTitle, false );
		NGUITools.SetActive( m_MainMenu, false );
		NGUITools.SetActive( m_ListTitle, false );
		NGUITools.SetActive( m_ListMenu, false );

		m_Order.gameObject.SetActive( false );

		initSkillDelet();
	}

	void initSkillDelet()
	{
		NGUITools.SetActive( m_AdventurerMessageSet.transform.gameObject, false );
		NGUITools.SetActive( m_MainAdventurer.transform.gameObject, false );

		// "--" also marks an empty slot: onClickSkill1..3 refuse to act on a slot whose name label
		// reads "--".
		m_MainSkillName[0].text = "--";
		m_MainSkillName[1].text = "--";
		m_MainSkillName[2].text = "--";

		m_MainSkillDescription[0].text = "--";
		m_MainSkillDescription[1].text = "--";
		m_MainSkillDescription[2].text = "--";

		m_MainSkillLevel[0].text = string.Empty;
		m_MainSkillLevel[1].text = string.Empty;
		m_MainSkillLevel[2].text = string.Empty;

		m_MainSkillIcon[0].gameObject.SetActive( false );
		m_MainSkillIcon[1].gameObject.SetActive( false );
		m_MainSkillIcon[2].gameObject.SetActive( false );

		// The default bottom message comes from the game string table; UpdataSkillDeletData
		// replaces it with a different entry once an adventurer is chosen.
		m_MainDownMessage.text = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 475 ).pString;
	}

	// 切換場景 
	public void ChangeSence( string pNextWnd )
	{
		// The selection is cleared before the leave animation, so the main panel is empty if this
		// window is shown again.
		m_MainAdventurerData = null;
		initSkillDelet();

		// LeaveEffect treats "Back" and "AdventurerSelect" specially and loads any other name as
		// the next window; ListLeaveEffect reopens the main panel only for an empty name.
		if( m_NowScene == Scene.MAIN )
		{
			StartCoroutine( LeaveEffect( pNextWnd ) );
		}
		else
		{
			StartCoroutine( ListLeaveEffect( pNextWnd ) );
		}
	}

	// 按下返回按鈕
	public  void TouchBack()
	{
		// Each case steps back exactly one layer: main closes the window, list returns to main,
		// detail returns to list, and order forwards the touch to m_Order.
		switch( m_NowScene )
		{
		// 在主場景按下返回按鈕
		case Scene.MAIN:
			Leave();
			break;
		// 在選擇冒險者場景按下返回按鈕
		case Scene.SELECTADVENTURER:
			ListLeave();
			break;
		// 查看冒險者資料
		case Scene.SELECTMSG:
			MsgClose();
			break;
		case Scene.ORDER:
			m_Order.OrderListTouch();
			break;
		}
	}

	// 打開
	public void Open()
	{
		m_NowScene = Scene.MAIN;
		m_bIsOpen = true;

		NGUITools.SetActive( m_MainTitle, true );
		NGUITools.SetActive( m_MainMenu, true );

		StartCoroutine( OpenEffect() );
	}

	// 關閉
	public void Leave()
	{
		// Leaving is blocked while a delete request is waiting for its reply.
		if( m_BtnLock  )
		{
			return;
		}

		m_bIsOpen = false;
		StartCoroutine( LeaveEffect( "Back" ) );
	}

	// 設定冒險者
	void onSetMainAdventurer()
	{
		// Switches from the main panel to the adventurer list, but not while a delete is pending.
		if( m_BtnLock )
		{
			return;
		}

		NGUITools.SetActive( m_MainTitle, false );
		NGUITools.SetActive( m_MainMenu, false );

		ListOpen();
	}

	void ListOpen()
	{
		NGUITools.SetActive( m_ListTitle, true );
		NGUITools.SetActive( m_ListMenu, true );

		m_NowScene = Scene.SELECTADVENTURER;
		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
		// The page must be reset before LoadAdventurer; the panel position is recorded after the
		// grid is built, and checkPageBtn needs the new m_DisplayPage.
		m_nNowPage = 0;
		LoadAdventurer();
		m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
		checkPageBtn();

		StartCoroutine( ListOpenEffect() );
	}

	void OrderClick()
	{
		// Activates the sort menu and hands the touch to it, as TouchBack does in the ORDER scene.
		NGUITools.SetActive( m_Order.gameObject, true );
		m_Order.OrderListTouch();
	}

	// 讀取冒險者列表
	void LoadAdventurer()
	{
		// Rebuilds the grid and page dots from scratch on each call, so the cell and dot lists
		// must be cleared first.
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();

		// 刪掉原本的格子
		for( int i=0; i<m_Grid.transform.childCount; ++i )
		{
			// Object.Destroy is deferred to the end of the frame, so childCount stays stable
			// during this loop; DetachChildren then removes the dying objects from the hierarchy
			// at once.
			Object.Destroy( m_Grid.transform.GetChild( i ).gameObject );
		}
		m_Grid.transform.DetachChildren();

		// 刪除原本的換頁點
		for( int i=0; i<m_Page.transform.childCount; ++i )
		{
			Object.Destroy( m_Page.transform.GetChild( i ).gameObject );
		}
		m_Page.transform.DetachChildren();

		// Subtracting its own x zeroes the dot row's world x before it is re-centred below.
		m_Page.transform.position += new Vector3( -m_Page.transform.position.x, 0f, 0f );

		// 計算需要幾頁
		m_DisplayPage = 0;
		// Twenty adventurers per page, rounded up, with a minimum of one page: 0 gives 1, 20 gives
		// 1, 21 gives 2, and 45 gives 3.
		if( GData.PlayerParams.m_AdventurerList.Count % 20 != 0
		||  GData.PlayerParams.m_AdventurerList.Count == 0 )
		{
			m_DisplayPage = (int)(GData.PlayerParams.m_AdventurerList.Count / 20) + 1;
		}
		else
		{
			m_DisplayPage = (int)(GData.PlayerParams.m_AdventurerList.Count / 20);
		}

		// 換頁點On
		GameObject PointOn = null;
		// The highlighted dot sits at z -5, in front of the plain dots at z -1, and slides along
		// the row in steps of 22.
		PointOn = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
		PointOn.transform.parent	   = m_Page.transform;
		m_PageBtnOnControll            = PointOn.GetComponent< PageBtnOnControll >();
		PointOn.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );
		// The local x of the last dot, where the highlight stops.
		m_PageBtnOnControll.m_fLastPointPos = (22*(m_DisplayPage-1));
		m_PageBtnOnControll.m_SkillDelet = this;

		// 建立換頁點
		PagePoint OnePoint = null;
		for( int i=0; i<m_DisplayPage; ++i )
		{
			PointOn = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/PagePoint")) as GameObject;
			PointOn.transform.parent				= m_Page.transform;
			PointOn.transform.localPosition			= new Vector3( 22.0f*i, 0.0f, -1.0f );
			OnePoint								= PointOn.GetComponent< PagePoint >();
			OnePoint.m_nPage						= i;
			OnePoint.m_SkillDelet					= this;
			m_PageBtnList.Add( OnePoint );
		}
		// Centres the dot row: with 3 pages the dots sit at 0, 22 and 44, and the shift of -22
		// puts their midpoint at x 0.
		m_Page.transform.position += new Vector3( -11.0f * (m_PageBtnList.Count - 1), 0.0f, 0.0f );

		List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> AdventurerList = GData.PlayerParams.GetAdventurerList();
		List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> SequenceList = new List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA>();
		
		for( int i=0; i<AdventurerList.Count; ++i )
		{
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA AdventurerData;
			AdventurerData = AdventurerList[i];
			
			SequenceList.Add(AdventurerData);
		}
		
		Object	Adventurer = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");

		Object	Nornormal = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");

		// 每頁
		for( int i=0; i<m_DisplayPage*20; ++i )
		{
			GameObject	AdventurerText = null;

			int nPage = i/20;
			int nIndex = i%20;
		

			// 依照欄位讀取
			int nSetIndex = nPage*20+(nIndex%4*5 + (int)(nIndex/4));

			if(nSetIndex < SequenceList.Count)
			{
				AdventurerText = Instantiate(Adventurer) as GameObject;
				AdventurerText.transform.parent = m_Grid.transform;

				AdventurerSet	MainAdventurerSet  = AdventurerText.GetComponent< AdventurerSet >();
				MainAdventurerSet.SetData( SequenceList[nSetIndex] );
				MainAdventurerSet.m_SkillDelet = this;
				m_AdventurerSetList.Add( nSetIndex, MainAdventurerSet );
	        }
			else
			{
				AdventurerText = Instantiate(Nornormal) as GameObject;
				AdventurerText.transform.parent = m_Grid.transform;
			}

			// The layout is 5 columns 120 apart and 4 rows 115 apart, with each page 600 wide; set
			// index 26 lands on page 1 at (720, -115).
			AdventurerText.transform.localPosition = new Vector3( nPage*600.0f + nSetIndex%5 * 120.0f,  nSetIndex/5%4 * -115.0f, AdventurerText.transform.localPosition.z );

			// The set index is prefixed to the object name, which tells cells of the same prefab
			// apart.
			AdventurerText.name = nSetIndex.ToString() + AdventurerText.name;

			UIButtonMessage[] ChildMessages = AdventurerText.GetComponentsInChildren<UIButtonMessage>();
			
			for( int nMessageNum = 0 ; nMessageNum <ChildMessages.Length; ++nMessageNum)
			{
				// OnRelease button messages inside each cell are retargeted to this window, so
				// their releases reach this component.
				if(ChildMessages[nMessageNum].trigger == UIButtonMessage.Trigger.OnRelease )
				{	
					ChildMessages[nMessageNum].target = gameObject;
				}
			}
			// Cells that carry a drag detector report back to this window, which lets
			// SelectAdventurerDrag and Release page the list.
			ListDragDetection Detection = AdventurerText.GetComponentInChildren< ListDragDetection >();
			if(Detection != null)
			{
				Detection.m_SkillDelet = this;
			}
		}
	}

	// 換左頁
	void onLeftPageClick()
	{
		if( m_nNowPage <= 0 || m_bIsMoving )
		{
			return;
		}
		m_bIsPageBtn = true;
		int nPage = m_nNowPage-1;
		// The indicator and m_nNowPage are updated here rather than in the coroutine, which is why
		// m_bIsPageBtn is set first.
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( nPage * 22, 0.0f, -5.0f );
		// The target x is the page times -600; MovePage is -1 here.
		StartCoroutine( ListDrageEffect( new Vector3( (int)(nPage * -600.0f), 0.0f, 0.0f ), (nPage - m_nNowPage) ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}

	// 換右頁
	void onRightPageClick()
	{
		// Mirrors onLeftPageClick but stops at the last page.
		if( m_nNowPage >= m_DisplayPage-1 || m_bIsMoving )
		{
			return;
		}
		m_bIsPageBtn = true;
		int nPage = m_nNowPage+1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( nPage * 22, 0.0f, -5.0f );
		StartCoroutine( ListDrageEffect( new Vector3( (int)(nPage * -600.0f), 0.0f, 0.0f ), (nPage - m_nNowPage) ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}

	// 判斷左右鍵是否出現
	void checkPageBtn()
	{
		// The left button is hidden on page 0 and the right button on the last page; with one
		// page, both are hidden.
		if( m_nNowPage <= 0 )
		{
			NGUITools.SetActive( m_LeftPageBtn.transform.gameObject, false );
		}
		else
		{
			NGUITools.SetActive( m_LeftPageBtn.transform.gameObject, true );
		}

		if( m_nNowPage >= m_DisplayPage-1 )
		{
			NGUITools.SetActive( m_RightPageBtn.transform.gameObject, false );
		}
		else
		{
			NGUITools.SetActive( m_RightPageBtn.transform.gameObject, true );
		}
	}

	void ListLeave()
	{
		// Returns to the main scene; ListLeaveEffect with an empty name hides the list and calls
		// Open.
		m_NowScene = Scene.MAIN;
		StartCoroutine( ListLeaveEffect( string.Empty ) );
	}

	// 冒險者列表點選
	public void SelectClick( TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data )
	{
		// Opens the detail pop-up for a tapped cell; a null entry is ignored.
		if( data == null )
		{
			return;
		}
		// 顯示詳細資料
		NGUITools.SetActive( m_AdventurerMessageSet.transform.gameObject, true );
		MsgOpen(data);
	}

	public void MsgOpen( TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data )
	{
		m_NowScene = Scene.SELECTMSG;
		// The data is handed over before the slide starts, so the pop-up arrives already filled.
		m_AdventurerMessageSet.SetData( data );
		StartCoroutine( MessageOpen() );
	}

	public void MsgClose()
	{
		// Only slides the pop-up away; its object stays active.
		m_NowScene = Scene.SELECTADVENTURER;
		StartCoroutine( MessageLeave() );
	}

	void MsgSelect()
	{
		// The data must be read before MsgClose; the main panel is then filled and ListLeave
		// returns to it.
		TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA Data = m_AdventurerMessageSet.GetAdventurerData();

		MsgClose();
		UpdataSkillDeletData( Data );
		ListLeave();
	}

	void UpdataSkillDeletData( TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA data )
	{
		NGUITools.SetActive( m_MainAdventurer.transform.gameObject, true );
		m_MainAdventurerData = data;
		m_MainAdventurer.setData( data );

		_MAGICDATA_ magicData;
		// Each of the three slots is reset and refilled; a skill ID of 0 marks an empty slot.
		for( int i=0; i < 3; ++i )
		{
			m_MainSkillIcon[i].gameObject.SetActive( false );

			// A non-zero ID is looked up in the magic table, which supplies the slot's name,
			// description, level, icon sprite and tint.
			if( data.uSkills[i] != 0 )
			{
				// 技能名稱
				magicData = _GAMEDATA_<uint, _MAGICDATA_>.GetData( data.uSkills[i] );
				m_MainSkillName[i].text = magicData.pName;
				
				// 技能描述
				m_MainSkillDescription[i].text = magicData.pComment;
				
				// 技能等級
				m_MainSkillLevel[i].text = "Lv." + magicData.cLevel.ToString();

				m_MainSkillIcon[i].gameObject.SetActive( true );
				m_MainSkillIcon[i].atlas = GData.dataLoadManager.LoadObject( magicData.pAtlas ).GetComponent< UIAtlas >();
				m_MainSkillIcon[i].spriteName = magicData.pSprite;

				m_MainSkillIcon[i].color = GData.PlayerParams.GetSkillIconColor( magicData.cColor );
			}
			else
			{
				m_MainSkillName[i].text			= "--";
				m_MainSkillDescription[i].text  = "--";
				m_MainSkillLevel[i].text		= string.Empty;
			}
		}

		// The bottom message is swapped for a different string-table entry once an adventurer is
		// shown.
		m_MainDownMessage.text = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 476 ).pString;
	}

	public void SelectAdventurerDrag( Vector2 Delta )
	{

		// 如果拖曳的位置 > 多少
		if( Mathf.Abs( m_ListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600.0f ) > 300.0f
		|| Mathf.Abs( Delta.x ) > m_fDragSensitivity )
		{
			if( Mathf.Abs( Delta.x ) > m_fDragSensitivity )
			{
				// A fast swipe left (negative delta) advances one page, and a swipe right goes
				// back one; each is blocked at the matching end.
				if( Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count-1 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( (m_nNowPage+1) * -600.0f, 0.0f, 0.0f ), 1 ) );
				}
				
				if( Delta.x > m_fDragSensitivity && m_nNowPage != 0 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( (m_nNowPage-1) * -600.0f, 0.0f, 0.0f ), -1 ) );
				}
			}
			else
			{
				// For slow drags, pulling the panel at least half a page (300) past the rest x
				// turns the page in that direction.
				if( m_ListPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600.0f - 300.0f && m_nNowPage != m_PageBtnList.Count-1 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( (m_nNowPage+1) * -600.0f, 0.0f, 0.0f ), 1 ) );
				}
				
				if( m_ListPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600.0f + 300.0f && m_nNowPage != 0 )
				{
					StartCoroutine( ListDrageEffect( new Vector3( (m_nNowPage-1) * -600.0f, 0.0f, 0.0f ), -1 ) );
				}
			}
		}
		else if( m_bIsOpen )
		{
			// 開啟換頁但不至於移過的情況
			if( m_ListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos )
			{
				// Rounds the panel x to the nearest page: x -700 gives (-1000)/-600 = 1.67,
				// truncated to page 1; x -200 gives 0.83, truncated to page 0.
				m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - 300.0f) / -600.0f);
				m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( m_nNowPage * 22, 0.0f, -5.0f );
				m_DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;

				checkPageBtn();
			}
		}
	}

	public void PageBtnClick( int nPage )
	{
		// Jumps straight to a dot's page, so MovePage can be more than 1.
		if( m_bIsMoving )
		{
			return;
		}
		m_bIsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( nPage * 22, 0.0f, -5.0f );

		StartCoroutine( ListDrageEffect( new Vector3( (int)(nPage * -600.0f), 0.0f, 0.0f ), (nPage - m_nNowPage) ) );
		m_nNowPage = nPage;
		checkPageBtn();
	}

	public void Release()
	{
		// 修正頁面
		float fx = m_ListPanel.gameObject.transform.localPosition.x;

		// Snaps a panel left between pages to the nearer page when the drag ends; positions that
		// are exact multiples of -600 need no move.
		if( fx % -600.0f != 0.0f )
		{
			// For fx -400, the distance to page 0 is 400 and to page 1 is 200, so page 1 is
			// chosen; for fx -250, the distances are 250 and 350, so page 0 is chosen.
			float StartClipMove  = Mathf.Abs((int)(fx / -600.0f) * -600.0f - fx);
			float FinishClipMove = Mathf.Abs((int)(fx / -600.0f + 1) * -600.0f - fx);
			
			// The lower page is also chosen when the next page would be past the last one.
			if( StartClipMove <= FinishClipMove || (int)(fx / -600.0f)+1 > m_PageBtnList.Count-1 )
			{
				StartCoroutine( ListDrageEffect( new Vector3( (int)(fx / -600.0f) * -600.0f, 0.0f, 0.0f ), ((int)(fx / -600.0f) - m_nNowPage) ) );
			}
			else
			{
				StartCoroutine( ListDrageEffect( new Vector3( ((int)(fx / -600.0f)+1) * -600.0f, 0.0f, 0.0f ), ((int)(fx / -600.0f)+1) - m_nNowPage ) );
			}
		}
	}

	// 技能刪除
	void onClickSkill1()
	{
		// Empty slots show "--" and can't be deleted; the slot's skill ID is saved for the
		// confirmation callback.
		if( m_MainSkillName[0].text == "--" )
		{
			return;
		}
		m_uDelSkillID = m_MainAdventurerData.uSkills[0];

		string Mark = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 474 ).pString;
		// The prompt template gets the skill's name and level, for example "Name Lv.3".
		Mark = string.Format( Mark, m_MainSkillName[0].text + " " + m_MainSkillLevel[0].text );

		m_NowScene = Scene.TIP;
		// The dialog calls IsOK or IsCancel, and both return the window to the MAIN scene.
		CommonAskWnd.CreateCommonAskWnd( TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 1011 ).pString, Mark, IsOK, IsCancel );
	}

	/// <summary>
	/// Same as onClickSkill1, for the second slot.
	/// </summary>
	void onClickSkill2()
	{
		if( m_MainSkillName[1].text == "--" )
		{
			return;
		}
		m_uDelSkillID = m_MainAdventurerData.uSkills[1];

		string Mark = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 474 ).pString;
		Mark = string.Format( Mark, m_MainSkillName[1].text + " " + m_MainSkillLevel[1].text );
		m_NowScene = Scene.TIP;
		CommonAskWnd.CreateCommonAskWnd( TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 1011 ).pString, Mark, IsOK, IsCancel );
	}

	/// <summary>
	/// Same as onClickSkill1, for the third slot.
	/// </summary>
	void onClickSkill3()
	{
		if( m_MainSkillName[2].text == "--" )
		{
			return;
		}
		m_uDelSkillID = m_MainAdventurerData.uSkills[2];

		string Mark = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 474 ).pString;
		Mark = string.Format( Mark, m_MainSkillName[2].text + " " + m_MainSkillLevel[2].text );
		m_NowScene = Scene.TIP;
		CommonAskWnd.CreateCommonAskWnd( TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData( 1011 ).pString, Mark, IsOK, IsCancel );
	}

	bool IsOK()
	{
		m_NowScene = Scene.MAIN;
		sendSkillDelet();
		return true;
	}

	bool IsCancel()
	{
		m_NowScene = Scene.MAIN;
		return true;
	}

	void sendSkillDelet()
	{
		// The lock holds until skillDeleteSuccess runs; the packet identifies the adventurer by
		// lUniqueID.
		m_BtnLock = true;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket( new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SkillDelet()
		                                       {
			lEaterID = m_MainAdventurerData.lUniqueID,
			uSkillID = m_uDelSkillID
		}	);
	}

	public void skillDeleteSuccess()
	{
		// Called when a delete succeeds: it releases the lock, plays the success sound if it
		// loads, and redraws the slots.
		m_BtnLock = false;

		// 做完就回到頁面
		AudioClip Effect =  GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/SkillCombineSuccess");
		if(Effect != null)
		{
			NGUITools.PlaySound(Effect);
		}

		TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA Data = null;
		// Fetches the adventurer again by unique ID from the player's adventurer map, so the slots
		// show the data held there after the delete.
		GData.PlayerParams.m_AdventurerList.TryGetValue(m_MainAdventurerData.lUniqueID,out Data);
		m_MainAdventurerData = Data;
		UpdataSkillDeletData( Data );
	}

	public void AdventurerListUpdate()
	{
		List<TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA> AdventurerList = GData.PlayerParams.GetAdventurerList();
		
		// Set停留頁的資料
		if(AdventurerList.Count == m_AdventurerSetList.Count )
		{
			m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
			
			for( int i=0; i<m_AdventurerSetList.Count; ++i )
			{
				m_AdventurerSetList[i].SetData( AdventurerList[i] );
			}
		}
	}

	IEnumerator	OpenEffect()
	{
		Vector3 TitleMoveDis = new Vector3( -400.0f, 0.0f, 0.0f );
		Vector3 MenuMoveDis  = new Vector3( 700.0f, 0.0f, 0.0f );
		float fStartTime = Time.time;

		// Linear slide: fFactor goes from 0 toward 1 over m_fMoveSpeed seconds, moving each widget
		// from start plus offset to its resting position.
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;

			m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);
			m_MainMenu.transform.position  = m_MenuStartPos  + MenuMoveDis * (1.0f - fFactor);

			yield return new WaitForEndOfFrame();
		}

		// The loop stops before fFactor reaches 1, so the final position is set exactly.
		m_MainTitle.transform.position = m_TitleStartPos;
		m_MainMenu.transform.position  = m_MenuStartPos;
	}
	
	IEnumerator	LeaveEffect( string pNextWnd )
	{
		Vector3 TitleMoveDis = new Vector3( -400.0f, 0.0f, 0.0f );
		Vector3 MenuMoveDis  = new Vector3( 700.0f, 0.0f, 0.0f );
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
			m_MainMenu.transform.position = m_MenuStartPos  + MenuMoveDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}
		
		// The widgets end fully off-screen at start plus offset, which is where the next
		// OpenEffect expects them.
		m_MainTitle.transform.position = m_TitleStartPos + TitleMoveDis;
		m_MainMenu.transform.position = m_MenuStartPos + MenuMoveDis;

		// 時間結束後處理
		switch(pNextWnd)
		{
		case "Back":
			NGUITools.SetActive( m_MainTitle, false );
			NGUITools.SetActive( m_MainMenu, false );
			m_MainAdventurerData = null;
			initSkillDelet();
			m_AdventurerWndControll.OpenAdventurerMainMenuList();
			break;
		case "AdventurerSelect":
			NGUITools.SetActive( m_MainTitle, false );
			NGUITools.SetActive( m_MainMenu, false );
			ListOpen();
			break;
		default:
			m_MainScreenControll.LoadNextWnd( pNextWnd );
			// For any other name, the next window is loaded and the whole adventurer window object
			// is destroyed.
			Destroy( m_AdventurerWndControll.gameObject );
			break;
		}
	}

	IEnumerator	ListOpenEffect()
	{
		Vector3 TitleMoveDis = new Vector3( -400.0f, 0.0f, 0.0f );
		Vector3 MenuMoveDis  = new Vector3( 0.0f, -850.0f, 0.0f );
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;

			m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * (1.0f - fFactor);
			m_ListMenu.transform.position  = m_ListMenuStartPos  + MenuMoveDis * (1.0f - fFactor);

			
			yield return new WaitForEndOfFrame();
		}

		m_ListTitle.transform.position = m_ListTitleStartPos;
		m_ListMenu.transform.position  = m_ListMenuStartPos;
	}
	
	IEnumerator	ListLeaveEffect( string pNextWnd )
	{
		Vector3 TitleMoveDis = new Vector3( -400.0f, 0.0f, 0.0f );
		Vector3 MenuMoveDis  = new Vector3( 0.0f, -850.0f, 0.0f );
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis * fFactor;
			m_ListMenu.transform.position  = m_ListMenuStartPos  + MenuMoveDis  * fFactor;

			yield return new WaitForEndOfFrame();
		}
		
		m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
		m_ListMenu.transform.position  = m_ListMenuStartPos  + MenuMoveDis ;


		// An empty name means return to the main panel; the list panel's position and clip are
		// restored so the next ListOpen starts at page 0.
		if( pNextWnd == string.Empty )
		{
			NGUITools.SetActive( m_ListTitle, false );
			NGUITools.SetActive( m_ListMenu, false );

			// 復原
			m_ListPanel.gameObject.transform.localPosition = m_ListPanelStartPos;
			m_ListPanel.clipRange = m_ListPanelClip;
			Open();
		}
		else
		{
			m_MainScreenControll.LoadNextWnd( pNextWnd );
			Destroy( m_AdventurerWndControll.gameObject );
		}
	}

	IEnumerator	ListDrageEffect( Vector3 GoToPosition, int MovePage )
	{
		// A call made while a slide is already running does nothing and finishes at once.
		if(!m_bIsMoving)
		{
			m_bIsMoving = true;
			Vector3 MovDis = new Vector3( GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0.0f, 0.0f ); 
			Vector3 BtnMovDis = new Vector3( (MovePage) * 22, 0.0f, 0.0f );
			Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			
			float fStartTime = Time.time;
			
			while ( Time.time - fStartTime < m_fMoveSpeed )
			{
				float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
				
				m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
				// The clip's x follows the panel's negated x, which keeps the visible window fixed
				// on screen while the content slides.
				m_ListPanel.clipRange = new UnityEngine.Vector4( -m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
				if(!m_bIsPageBtn)
				{
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				}
				yield return new WaitForEndOfFrame();
			}
			// On drag-driven moves the coroutine slides the indicator and applies MovePage to
			// m_nNowPage itself; button-driven moves have already done both.
			if(!m_bIsPageBtn)
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowPage += MovePage;
			}
			m_bIsPageBtn = false;
			m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_ListPanel.clipRange = new Vector4( -m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
			checkPageBtn();
			m_bIsMoving = false;
		}
	}

	IEnumerator	MessageOpen()
	{
		// The pop-up slides in from 700 to the left of its resting position; MessageLeave reverses
		// this.
		Vector3 MovDis = new Vector3( -700.0f, 0.0f, 0.0f );
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis * (1.0f - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		m_AdventurerMessageSet.transform.position = MessageStartPos;
	}

	IEnumerator	MessageLeave()
	{
		Vector3 MovDis = new Vector3( -700.0f, 0.0f, 0.0f );
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}
		
		m_AdventurerMessageSet.transform.position = MessageStartPos + MovDis;
	}

}
