/*
 * Builds a three-slot team for the challenge mode. Owned adventurers are laid out as cards in
 * pages of 20 on a clipped panel; tapping a card opens its details, and confirming places it into
 * the selected slot. Open resets the team and rebuilds the grid, and Leave("Enter") passes m_Team
 * to TeamBossControl.GoToBattle or shows a tip when the leader slot is empty. Arrow buttons,
 * page-point clicks, dragging the page indicator and dragging the list all page through
 * ListDrageEffect, which slides the panel to x = page × -600. Those paths and the coroutine share
 * IsMoving, IsPageBtn and m_nNowPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 挑戦モード編成
/// </summary>
public class TeamBossAdventurer : MonoBehaviour
{
	/// <summary>
	/// Sub-state of the window held in m_NowScene; TouchBack reads it to decide what a back action
	/// does.
	/// </summary>
	public enum Scene
	{
		MAIN,
		MESSAGE,
		ORDER,
		TIP,
	}

	public GameObject			m_GridObj;					// View窓に入れるパネル
	public GameObject			m_Page;						// ページ数表示
	public float				m_fMoveSpeed	= 0.3f;		// ページ移動速度
	public float				m_fDragSensitivity = 10f;	// ドラック移動感度
	public float				m_fPageBtnSensitivity = 2f;	// ページボタンドラッグ移動感度
	/// <summary>
	/// One PagePoint per page, in page order; its Count bounds paging by drag and release.
	/// </summary>
	private List<PagePoint>		m_PageBtnList = new List<PagePoint>();		// 各ページのボタン
	public PageBtnOnControll	m_PageBtnOnControll;						// ページのポイント
	public UIPanel				m_AdventurerPanel;			// 冒険者を保持するパネル
	private Vector3				DragPanelRecordPos;			// ドラック中間点
	public UILabel				m_OrderLabel;				// 整理情報
	/// <summary>
	/// Number of pages, at least 1 even with no adventurers.
	/// </summary>
	private int					m_DisplayPage;				// 所持してるページ枚数
	public GameObject			m_LeftPageBtn;				// 左ページボタン	
	public GameObject			m_RightPageBtn;				// 右ページボタン	
	/// <summary>
	/// Set by button-driven page changes, which already moved the indicator and m_nNowPage;
	/// ListDrageEffect then leaves both alone and clears the flag when done.
	/// </summary>
	private bool				IsPageBtn						// 移動しているのはボタンのクリックかどうか
								{
										set;
										get;
								}
	/// <summary>
	/// True while ListDrageEffect runs; any page change started meanwhile is dropped.
	/// </summary>
	private bool				IsMoving						// 移動中かどうか
								{
										set;
										get;
								}
	
	/// <summary>
	/// Zero-based page; page n rests at panel local x = n × -600.
	/// </summary>
	private int					m_nNowPage;					// 現在ページ
	/// <summary>
	/// Team slot (0 to 2) that the next confirmed adventurer goes into.
	/// </summary>
	private int					m_nSelectNumber;			// 選択番号
	public TeamBossControl		m_TeamBossControl;			// 決戦編成用
	public AdventurerMessageSet	m_AdventurerMessageSet;		// 冒険者情報
	/// <summary>
	/// Cards keyed by their index in the player's adventurer list.
	/// </summary>
	private SortedList<int , AdventurerSet> m_AdventurerSetList = new SortedList<int, AdventurerSet>();
	/// <summary>
	/// The same cards keyed by lUniqueID, used to toggle each card's 1st, 2nd and 3rd slot markers.
	/// </summary>
	private SortedList<long, AdventurerSet> m_AdventurerSetList2 = new SortedList<long, AdventurerSet>();
	/// <summary>
	/// Slot 0 is the leader: only it fills m_LeaderPec and only it is required by Leave("Enter").
	/// </summary>
	private M2C_DB_ADVENTURER_DATA[] m_Team = new M2C_DB_ADVENTURER_DATA[3];

	public Order				m_Order;					// 挑戦モード整理クラス

	/// <summary>
	/// Set while Leave handles a transition so repeated calls return early; the Back path and
	/// IsCancel clear it.
	/// </summary>
	public bool					m_MenuLock;
	
	public GameObject			m_Adventurer01;
	public UISprite				m_HeadPhoto01;
	public UISprite				m_Frame01;
	public UISprite				m_Type01;
	public UISprite				m_Rank01;
	public UILabel				m_RankLabel01;
	public UILabel				m_Level01;
	
	public GameObject			m_Adventurer02;
	public UISprite				m_HeadPhoto02;
	public UISprite				m_Frame02;
	public UISprite				m_Type02;
	public UISprite				m_Rank02;
	public UILabel				m_RankLabel02;
	public UILabel				m_Level02;
	
	public GameObject			m_Adventurer03;
	public UISprite				m_HeadPhoto03;
	public UISprite				m_Frame03;
	public UISprite				m_Type03;
	public UISprite				m_Rank03;
	public UILabel				m_RankLabel03;
	public UILabel				m_Level03;
	
	public GameObject			m_SelectFrame;	// 選択中のフレーム 

	public UILabel				m_LeaderPec;		// リーダー特性

	/// <summary>
	/// Back action: MAIN leaves the window, MESSAGE closes the detail view, ORDER and TIP do
	/// nothing.
	/// </summary>
	public void TouchBack()
	{
		switch (m_NowScene)
		{
			case Scene.MAIN:
				Back();
				break;
			case Scene.MESSAGE:
				MsgClose();
				break;
			case Scene.ORDER:

				break;
			default:
				break;
		}
	}

	public void Open()
	{
		AudioClip a = null;
		a = GData.dataLoadManager.LoadAsAudioClip("Data/mus018");
		if( null != a )
		{
			NGUITools.PlayMusic(a);
		}
		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
		// Clear must run before LoadAdventurer, because it looks up the previous grid's cards to
		// hide their slot markers before the lookups are emptied.
		Clear();
		SetData();

		LoadAdventurer();
	}

	public void Leave( string pNextWnd )
	{
		if( m_MenuLock )
		{
			return;
		}

		m_MenuLock = true;
		switch (pNextWnd)
		{
			// This path unlocks at once, since the window is hidden and control returns to the
			// boss selection.
			case "Back":
				gameObject.SetActive(false);

				m_TeamBossControl.m_SelectBoss.SetActive(true);
				m_TeamBossControl.m_NowScene = TeamBossControl.Scene.BOSS;
				m_MenuLock = false;

				AudioClip a = null;
				a = GData.dataLoadManager.LoadAsAudioClip("Data/mus016");
				if( null != a )
				{
					NGUITools.PlayMusic(a);
				}

				break;
			case "Enter":
				// Only the leader slot is checked; slots 1 and 2 may still be null when the team
				// is passed on.
				if (null == m_Team[0])
				{
					// m_MenuLock stays set until IsCancel runs from either dialog button.
					m_NowScene = Scene.TIP;
					CommonAskWnd.CreateCommonAskWnd(
					_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1011).pString,
					_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)164).pString,
					IsCancel, IsCancel);
				}
				else
				{
					// The lock is left set on this path.
					m_TeamBossControl.GoToBattle(m_Team);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Back this instance.
	/// </summary>
	private void Back()
	{
		Leave("Back");
	}

	/// <summary>
	/// Enter this instance.
	/// </summary>
	private void Enter()
	{
		Leave("Enter");
	}


	/// <summary>
	/// 選択情報をクリアする関数
	/// </summary>
	private void Clear()
	{
		m_nSelectNumber = 0;

		// Each occupied slot hides its marker on the matching card, when that card is still in the
		// lookup, before all three slots are emptied.
		if (null != m_Team[0])
		{
			if (m_AdventurerSetList2.ContainsKey(m_Team[0].lUniqueID))
			{
				m_AdventurerSetList2[m_Team[0].lUniqueID].m_1st.alpha = 0;
			}

			m_Team[0] = null;
		}
		if (null != m_Team[1])
		{
			if (m_AdventurerSetList2.ContainsKey(m_Team[1].lUniqueID))
			{
				m_AdventurerSetList2[m_Team[1].lUniqueID].m_2nd.alpha = 0;
			}
		}
		if (null != m_Team[2])
		{
			if (m_AdventurerSetList2.ContainsKey(m_Team[2].lUniqueID))
			{
				m_AdventurerSetList2[m_Team[2].lUniqueID].m_3rd.alpha = 0;
			}
		}
		m_Team[0] = null;
		m_Team[1] = null;
		m_Team[2] = null;

		// With every slot empty this hides all three slot views and moves the selection frame back
		// to slot 0.
		SetData();
	}

	/// <summary>
	/// m_Teamの情報をネキストビューに設定する関数
	/// </summary>
	private void SetData()
	{
		// Each slot view is shown only when the slot is occupied and its adventurer ID resolves in
		// the game data; otherwise it is hidden.
		if (null != m_Team[0])
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_Team[0].uAdventurerID);
			if (null != data)
			{
				m_HeadPhoto01.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
				m_HeadPhoto01.spriteName = data.pSprite;
				m_Frame01.spriteName = data.GetFrameSpriteName(m_Team[0].cRank);
				m_Type01.spriteName = "OutsideFrame_" + data.cType;
				m_Rank01.spriteName = data.GetStarSpritName(m_Team[0].cRank);
				m_RankLabel01.text = m_Team[0].cRank.ToString();
				m_Level01.text = "Lv." + m_Team[0].cLevel.ToString();
				m_Adventurer01.SetActive(true);

				// Only the leader shows a trait: string 424 is used as a format whose {0} is the
				// trait name, with the trait detail appended after a newline.
				_PECULIARITYDATA_ data2 = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(m_Team[0].uPecuiliarity);
				if( null != data2 )
				{
					m_LeaderPec.text = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)424).pString + "\n" + data2.pDetail, data2.pName);
				}
				else
				{
					m_LeaderPec.text = string.Empty;
				}
			}
			else
			{
				m_LeaderPec.text = string.Empty;
				m_Adventurer01.SetActive(false);
			}			
		}
		else
		{
			m_LeaderPec.text = string.Empty;
			m_Adventurer01.SetActive(false);
		}
		if (null != m_Team[1])
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_Team[1].uAdventurerID);
			if (null != data)
			{
				m_HeadPhoto02.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
				m_HeadPhoto02.spriteName = data.pSprite;
				m_Frame02.spriteName = data.GetFrameSpriteName(m_Team[1].cRank);
				m_Type02.spriteName = "OutsideFrame_" + data.cType;
				m_Rank02.spriteName = data.GetStarSpritName(m_Team[1].cRank);
				m_RankLabel02.text = m_Team[1].cRank.ToString();
				m_Level02.text = "Lv." + m_Team[1].cLevel.ToString();
				m_Adventurer02.SetActive(true);
			}
			else
			{
				m_Adventurer02.SetActive(false);
			}
		}
		else
		{
			m_Adventurer02.SetActive(false);
		}
		if (null != m_Team[2])
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_Team[2].uAdventurerID);
			if (null != data)
			{
				m_HeadPhoto03.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
				m_HeadPhoto03.spriteName = data.pSprite;
				m_Frame03.spriteName = data.GetFrameSpriteName(m_Team[2].cRank);
				m_Type03.spriteName = "OutsideFrame_" + data.cType;
				m_Rank03.spriteName = data.GetStarSpritName(m_Team[2].cRank);
				m_RankLabel03.text = m_Team[2].cRank.ToString();
				m_Level03.text = "Lv." + m_Team[2].cLevel.ToString();
				m_Adventurer03.SetActive(true);
			}
			else
			{
				m_Adventurer03.SetActive(false);
			}
		}
		else
		{
			m_Adventurer03.SetActive(false);
		}

		// Moves the selection to the first empty slot; when all three are filled the previous
		// selection is kept.
		if (null == m_Team[0])
		{
			m_nSelectNumber = 0;
		}
		else if (null == m_Team[1])
		{
			m_nSelectNumber = 1;
		}
		else if (null == m_Team[2])
		{
			m_nSelectNumber = 2;
		}

		// The frame steps 204 units per slot around slot 1: slot 0 → x -204, slot 1 → 0, slot 2 →
		// 204.
		m_SelectFrame.transform.localPosition = new Vector3((204) * (m_nSelectNumber - 1), 5, 0);
	}

	/// <summary>
	/// 一人目が選択された時の関数
	/// </summary>
	private void Select1st()
	{
		m_nSelectNumber = 0;
		m_SelectFrame.transform.localPosition = new Vector3((204) * (m_nSelectNumber - 1), 5, 0);
	}

	/// <summary>
	/// 二人目が選択された時の関数
	/// </summary>
	private void Select2nd()
	{
		m_nSelectNumber = 1;
		m_SelectFrame.transform.localPosition = new Vector3((204) * (m_nSelectNumber - 1), 5, 0);
	}

	/// <summary>
	/// 三人目が選択された時の関数
	/// </summary>
	private void Select3rd()
	{
		m_nSelectNumber = 2;
		m_SelectFrame.transform.localPosition = new Vector3((204) * (m_nSelectNumber - 1), 5, 0);
	}

	public Scene m_NowScene;

	/// <summary>
	/// メッセージを開くときの関数
	/// </summary>
	/// <param name="data"></param>
	public void MsgOpen(M2C_DB_ADVENTURER_DATA data)
	{
		// Sleeping adventurers cannot be picked; string 1272 is shown as a tip instead.
		if (data.IsSleep())
		{
			m_NowScene = Scene.TIP;
			CommonAskWnd.CreateCommonAskWnd(
			_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1011).pString,
			_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1272).pString,
			IsCancel, IsCancel);
		}
		else if (!((null != m_Team[0] && data.lUniqueID == m_Team[0].lUniqueID)
					|| (null != m_Team[1] && data.lUniqueID == m_Team[1].lUniqueID)
					|| (null != m_Team[2] && data.lUniqueID == m_Team[2].lUniqueID)))
		{
			// Reached only when the adventurer is in no slot, so tapping a current team member
			// does nothing.
			m_NowScene = Scene.MESSAGE;
			m_AdventurerMessageSet.SetData(data);
			m_AdventurerMessageSet.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// メッセージを閉じる時の関数
	/// </summary>
	public void MsgClose()
	{
		m_NowScene = Scene.MAIN;
		m_AdventurerMessageSet.gameObject.SetActive(false);
	}

	/// <summary>
	/// なんも出来なくしてメインに戻す関数
	/// </summary>
	/// <returns></returns>
	private bool IsCancel()
	{
		// Callback for both buttons of the tip dialogs; it also releases the lock taken by Leave.
		m_NowScene = Scene.MAIN;
		m_MenuLock = false;
		return true;
	}

	/// <summary>
	/// 編成が選択された時の関数
	/// </summary>
	private void MsgEnter()
	{
		// An occupied selected slot first loses its marker on the old card, so replacing a member
		// leaves a single card marked for that slot.
		if (null != m_Team[m_nSelectNumber])
		{
			if (m_nSelectNumber == 0)
			{
				m_AdventurerSetList2[m_Team[m_nSelectNumber].lUniqueID].m_1st.alpha = 0;
			}
			else if (m_nSelectNumber == 1)
			{
				m_AdventurerSetList2[m_Team[m_nSelectNumber].lUniqueID].m_2nd.alpha = 0;
			}
			else
			{
				m_AdventurerSetList2[m_Team[m_nSelectNumber].lUniqueID].m_3rd.alpha = 0;
			}
		}
		// The new adventurer must have a card in m_AdventurerSetList2, because the lookups below
		// use the indexer without a check.
		m_Team[m_nSelectNumber] = m_AdventurerMessageSet.GetAdventurerData();

		if (m_nSelectNumber == 0)
		{
			m_AdventurerSetList2[m_Team[m_nSelectNumber].lUniqueID].m_1st.alpha = 1;
		}
		else if (m_nSelectNumber == 1)
		{
			m_AdventurerSetList2[m_Team[m_nSelectNumber].lUniqueID].m_2nd.alpha = 1;
		}
		else
		{
			m_AdventurerSetList2[m_Team[m_nSelectNumber].lUniqueID].m_3rd.alpha = 1;
		}

		// SetData then advances the selection to the next empty slot.
		SetData();
		MsgClose();
	}

	/// <summary>
	/// 冒険者ボックスを設定する関数
	/// </summary>
	private void LoadAdventurer()
	{
		// Both lookups and the page points are rebuilt from nothing on every call.
		m_PageBtnList.Clear();
		m_AdventurerSetList.Clear();
		m_AdventurerSetList2.Clear();

		for (int i = 0; i < m_GridObj.transform.childCount; i++)
		{
			GameObject.Destroy(m_GridObj.transform.GetChild(i).gameObject);
		}
		// Destroy takes effect at the end of the frame, so detaching removes the old children from
		// the hierarchy right away.
		m_GridObj.transform.DetachChildren();

		for (int i = 0; i < m_Page.transform.childCount; i++)
		{
			GameObject.Destroy(m_Page.transform.GetChild(i).gameObject);
		}
		m_Page.transform.DetachChildren();
		// 親の座標を一旦変更してから、ページボタンの枚数確定後に子をポイントをセットしていく
		m_Page.transform.position += new Vector3(-m_Page.transform.position.x, 0, 0);

		// 親座標のスタート位置に戻す
		m_AdventurerPanel.gameObject.transform.localPosition += new Vector3(m_AdventurerPanel.clipRange.x, m_AdventurerPanel.clipRange.y, 0);
		// クリップ範囲設定
		m_AdventurerPanel.clipRange = new Vector4(0, 0, m_AdventurerPanel.clipRange.z, m_AdventurerPanel.clipRange.w);

		// 所持ページ数
		m_DisplayPage = 0;
		m_nNowPage = 0;

		// Cards are built for at most m_nAdventurerLimit adventurers.
		int nCount = (GData.PlayerParams.GetAdventurerList().Count >=
								GData.PlayerParams.m_nAdventurerLimit) ?
								GData.PlayerParams.m_nAdventurerLimit :
								GData.PlayerParams.GetAdventurerList().Count;

		// Pages of 20, rounded up, with at least one page: 0 → 1, 40 → 2, 45 → 3.
		if (0 != nCount % 20 || nCount == 0)
		{
			m_DisplayPage = (int)nCount / 20 + 1;
		}
		else
		{
			m_DisplayPage = (int)nCount / 20;
		}

		// 現在ページを表示する○の生成
		GameObject Prefab = null;
		UnityEngine.Object staticObject = Resources.Load("THSGUIEx/AdventurerWnd/PagePointOn");
		Prefab = Instantiate(staticObject) as GameObject;

		m_PageBtnOnControll = Prefab.GetComponentInChildren<PageBtnOnControll>();
		
		Prefab.transform.parent = m_Page.transform;
		Prefab.layer = m_Page.layer;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(0, 0, -5);
		// x of the rightmost page point, e.g. 3 pages → 44.
		m_PageBtnOnControll.m_fLastPointPos = 22 * (m_DisplayPage - 1);
		m_PageBtnOnControll.m_TeamBossAdventurer = this;

		// 各ページポイントの生成
		UnityEngine.Object ppOb = Resources.Load("THSGUIEx/AdventurerWnd/PagePoint");
		PagePoint page=null;
		for ( int i=0 ; i<m_DisplayPage ; i++ )
		{
			Prefab = Instantiate(ppOb) as GameObject;

			page = Prefab.GetComponent<PagePoint>();
			Prefab.transform.parent = m_Page.transform;
			// Points are spaced 22 apart from x 0; after the loop the parent is shifted left by 11
			// per extra point, half a spacing, so the row is centred.
			Prefab.transform.localPosition = new Vector3(22 * i, 0, -1);
			page.m_nPage = i;
			page.m_TeamBossAdventurer = this;
			Prefab.layer = m_Page.layer;

			// リストに追加
			m_PageBtnList.Add(page);
		}
		// 所持ページ数に応じて親座標の位置を変更
		m_Page.transform.position += new Vector3(-11 * (m_PageBtnList.Count - 1), 0, 0);
		// Hides the left arrow on page 0 and the right arrow when the current page is the last.
		checkPageBtn();



		List<M2C_DB_ADVENTURER_DATA> list = GData.PlayerParams.GetAdventurerList();

		UnityEngine.Object obj = Resources.Load("THSGUIEx/VestigesWnd/Adventurer");
		UnityEngine.Object nobj = Resources.Load("THSGUIEx/AdventurerWnd/NotExpand");
		// Every page is filled to 20 cells; indices at or past nCount get the NotExpand
		// placeholder.
		for (int i = 0; i < m_DisplayPage * 20; i++)
		{
			GameObject Grid = null;
			int nPageNo = i / 20;
			int nCell = i % 20;
			// Cells are visited down each column: nCell % 4 gives the row and nCell / 4 the column
			// of a row-major index, e.g. i = 6 → 2 × 5 + 1 = 11, which is column 1, row 2.
			int nIndex = nPageNo * 20 + (nCell % 4 * 5 + nCell / 4);
			if (nIndex < nCount)
			{
				// 生成
				Grid = Instantiate(obj) as GameObject;
				AdventurerSet ad = Grid.GetComponent<AdventurerSet>();

				// 親に入れる
				Grid.transform.parent = this.m_GridObj.transform;
				ad.m_TeamBossAdventurer = this;
				ad.SetData(list[nIndex]);

				// リストに指定してあげる
				m_AdventurerSetList.Add(nIndex, ad);
				m_AdventurerSetList2.Add(list[nIndex].lUniqueID, ad);
			}
			else
			{
				// 生成
				Grid = Instantiate(nobj) as GameObject;

				// 親に入れる
				Grid.transform.parent = this.m_GridObj.transform;
			}
			// Page offset 600, column step 120, row step -115: index 11 on page 0 → (120, -230).
			Grid.transform.localPosition = new Vector3(nPageNo * 600f + nIndex % 5 * 120f, nIndex / 5 % 4 * -115f, Grid.transform.localPosition.z);
			// Prefixing the index gives each cell a distinct name.
			Grid.name = nIndex.ToString() + Grid.name;

			// アタッチ(存在チェック)
			UIButtonMessage[] bn = Grid.GetComponentsInChildren<UIButtonMessage>();
			for (int j = 0; j < bn.Length; j++)
			{
				// Only release-triggered buttons are redirected, so their messages reach this
				// window.
				if( bn[j].trigger == UIButtonMessage.Trigger.OnRelease )
				{
					bn[j].target = this.gameObject;
				}
			}
			ListDragDetection ld = Grid.GetComponentInChildren<ListDragDetection>();
			if (null != ld)
			{
				ld.m_TeamBossAdventurer = this;
			}
		}
	}

	/// <summary>
	/// 左へのページボタンクリック
	/// </summary>
	private void onLeftPageClick()
	{
		// Ignored on the first page or while a slide is running.
		if( m_nNowPage <= 0 || IsMoving )
		{
			return;
		}
		// The indicator jumps to its target and m_nNowPage is set here, so IsPageBtn keeps the
		// coroutine from moving them again.
		IsPageBtn = true;									// ボタンクリック
		int nPage = m_nNowPage - 1;

		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
		// Target x is page × -600, e.g. page 1 → -600.
		StartCoroutine( ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), (nPage - m_nNowPage)));
		m_nNowPage = nPage;
		checkPageBtn();
	}

	/// <summary>
	/// 右ページボタンクリック
	/// </summary>
	private void onRightPageClick()
	{
		// Ignored on the last page or while a slide is running.
		if( m_nNowPage >= m_DisplayPage - 1 || IsMoving )
		{
			return;
		}
		IsPageBtn = true;									// ボタンクリック
		int nPage = m_nNowPage + 1;

		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
		StartCoroutine( ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), (nPage - m_nNowPage)));
		m_nNowPage = nPage;
		checkPageBtn();
	}

	/// <summary>
	/// ページ制限による矢印ボタンの非表示判定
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
	/// ページボタンをドラックで移動している時の関数
	/// </summary>
	public void PageBtnDrag()
	{
		// Snaps the dragged indicator to the nearest point once it is more than half a spacing
		// (11) from the current page's point and not exactly on a point; e.g. x = 30 on page 0:
		// before 8, after 14 → page 1.
		float fDiff = m_PageBtnOnControll.gameObject.transform.localPosition.x;

		if (11 < Mathf.Abs(fDiff - m_nNowPage * 22)
				&& fDiff % 22 != 0)
		{
			float fBefore = Mathf.Abs((int)(fDiff / 22) * 22 - fDiff);
			float fAfter = Mathf.Abs(((int)(fDiff / 22) + 1 ) * 22 - fDiff);

			if ( fBefore <= fAfter )
			{
				PageBtnClick((int)(fDiff / 22));
			}
			else
			{
				PageBtnClick((int)(fDiff / 22) + 1);
			}
		}
	}
	
	/// <summary>
	/// ページボタンをクリックした時の関数
	/// </summary>
	/// <param name="nPage"></param>
	public void PageBtnClick(int nPage)
	{
		// Ignored while a slide runs, so the indicator and page stay unchanged.
		if (IsMoving)
		{
			return;
		}
		IsPageBtn = true;									// ボタンクリック
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3(nPage * 22, 0, -5);
		StartCoroutine( ListDrageEffect(new Vector3((int)(nPage * -600), 0, 0), (nPage - m_nNowPage)));
		m_nNowPage = nPage;
		checkPageBtn();
	}

	/// <summary>
	/// Listをドラックした時の関数
	/// </summary>
	/// <param name="Delta"></param>
	public void Drag(Vector2 Delta)
	{
		// A page change starts when the panel is more than half a page (300) from the current
		// rest, or when one drag step exceeds m_fDragSensitivity; a fast swipe left (negative
		// Delta.x) goes forward, right goes back, within the first and last page.
		if ( 300 < Mathf.Abs(m_AdventurerPanel.gameObject.transform.localPosition.x - m_nNowPage * -600)
				|| m_fDragSensitivity < Mathf.Abs(Delta.x))
		{
			if ( m_fDragSensitivity < Mathf.Abs(Delta.x) )
			{
				if (Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count - 1)
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage + 1) * -600, 0, 0), 1));
				}
				if (Delta.x > m_fDragSensitivity && m_nNowPage != 0)
				{
					StartCoroutine(ListDrageEffect(new Vector3((m_nNowPage - 1) * -600, 0, 0), -1));
				}
			}
			else
			{
				// Slow drags: more than half a page to the left goes forward, more than half to
				// the right goes back.
				if ( m_AdventurerPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600 - 300 && m_nNowPage != m_PageBtnList.Count - 1)
				{
					StartCoroutine( ListDrageEffect( new Vector3((m_nNowPage + 1) * -600, 0, 0), 1 ));
				}
				if ( m_AdventurerPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600 + 300 && m_nNowPage != 0)
				{
					StartCoroutine( ListDrageEffect( new Vector3((m_nNowPage - 1) * -600, 0, 0), -1 ));
				}
			}
		}
		else if ( m_AdventurerPanel.gameObject.transform.localPosition != DragPanelRecordPos )
		{
			// Otherwise the page is read back from the position, truncated: page 1 at x = -700 →
			// -1000 / -600 = 1.67 → page 1.
			m_nNowPage = (int)( (m_AdventurerPanel.gameObject.transform.localPosition.x - 300) / -600);
			m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3( m_nNowPage * 22, 0, -5 );
			DragPanelRecordPos = m_AdventurerPanel.gameObject.transform.localPosition;
			checkPageBtn();
		}
	}

	/// <summary>
	/// ドラックして指を離した時の関数
	/// </summary>
	public void Release()
	{
		// Snaps the released list to the nearest page rest, e.g. x = -700: page 1 is 100 away,
		// page 2 is 500 away → page 1; when the next page would be past the last one, the lower
		// page is used.
		float fDiff = m_AdventurerPanel.gameObject.transform.localPosition.x;

		if( fDiff % -600 != 0 )
		{
			float fBefore = Mathf.Abs((int)(fDiff / -600) * -600 - fDiff);
			float fAfter = Mathf.Abs(((int)(fDiff / -600) + 1 ) * -600 - fDiff);

			if ( fBefore <= fAfter || (int)(fDiff / -600) + 1 > m_PageBtnList.Count - 1 )
			{
				// MovePage is the offset from m_nNowPage, which the coroutine adds when the slide
				// ends.
				StartCoroutine( ListDrageEffect( new Vector3((int)(fDiff / -600) * -600, 0, 0), (int)(fDiff / -600) - m_nNowPage ));
			}
			else
			{
				StartCoroutine( ListDrageEffect( new Vector3((((int)(fDiff / -600) + 1)) * -600, 0, 0), (int)(fDiff / -600) + 1 - m_nNowPage ));
			}
		}
	}

	/// <summary>
	/// 持ってる冒険者情報に合わせて冒険者リストを更新する関数
	/// </summary>
	public void AdventurerListUpdate()
	{
		// Rebinds card i to list entry i in order, keeping the grid, and re-lights the slot
		// markers of current team members; nothing happens unless the list length equals the
		// number of cards.
		List<M2C_DB_ADVENTURER_DATA> list = GData.PlayerParams.GetAdventurerList();

		m_OrderLabel.text = GData.PlayerParams.OrderString("AdventurerOrder");
		if( list.Count == m_AdventurerSetList.Count )
		{
			for ( int i=0 ; i<list.Count ; i++ )
			{
				m_AdventurerSetList[i].SetData(list[i]);
				// Re-keys the unique-ID lookup to the card now showing that adventurer.
				m_AdventurerSetList2[list[i].lUniqueID] = m_AdventurerSetList[i];

				if( ( null != m_Team[0] ) && ( m_Team[0].lUniqueID == list[i].lUniqueID ) )
				{
					m_AdventurerSetList2[list[i].lUniqueID].m_1st.alpha = 1;
				}
				if( ( null != m_Team[1] ) && ( m_Team[1].lUniqueID == list[i].lUniqueID ) )
				{
					m_AdventurerSetList2[list[i].lUniqueID].m_2nd.alpha = 1;
				}
				if( ( null != m_Team[2] ) && ( m_Team[2].lUniqueID == list[i].lUniqueID ) )
				{
					m_AdventurerSetList2[list[i].lUniqueID].m_3rd.alpha = 1;
				}
			}
		}
	}

	/// <summary>
	/// 整理機能開く
	/// </summary>
	private void OrderClick()
	{
		NGUITools.SetActive( m_Order.gameObject, true );
		m_Order.OrderListTouch();
	}

	// ページ変更の際のドラック演出
	private IEnumerator ListDrageEffect( Vector3 GoToPosition, int MovePage)
	{
		// A call made while a slide runs returns immediately, so overlapping page changes are
		// dropped.
		if (false == IsMoving)
		{
			IsMoving = true;

			Vector3 MovDis = new Vector3(GoToPosition.x - m_AdventurerPanel.gameObject.transform.localPosition.x,
										 0.0f, 0.0f);
			Vector3 BtnMovDis = new Vector3(MovePage * 22, 0.0f, 0.0f);

			Vector3 StartPos = m_AdventurerPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;

			float fStartTime = Time.time;

			// Linear slide over m_fMoveSpeed seconds, one step per frame; clip x follows minus the
			// panel x so the clipped window stays fixed while the content moves.
			while (Time.time - fStartTime < m_fMoveSpeed)
			{
				float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

				m_AdventurerPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
				m_AdventurerPanel.clipRange = new Vector4( -m_AdventurerPanel.gameObject.transform.localPosition.x, m_AdventurerPanel.clipRange.y, m_AdventurerPanel.clipRange.z, m_AdventurerPanel.clipRange.w);

				// ボタンクリックによる移動の時はボタンの処理は行わない
				if (false == IsPageBtn)
				{
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				}

				yield return new WaitForEndOfFrame();
			}

			// The end position is set exactly, since the last loop step stops short of factor 1.
			m_AdventurerPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_AdventurerPanel.clipRange = new Vector4( -m_AdventurerPanel.gameObject.transform.localPosition.x, m_AdventurerPanel.clipRange.y, m_AdventurerPanel.clipRange.z, m_AdventurerPanel.clipRange.w);

			// ボタンクリックによる移動の時はボタンの処理は行わない
			if (false == IsPageBtn)
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				// Drag-driven slides update m_nNowPage only here, by MovePage.
				m_nNowPage += MovePage;
			}
			checkPageBtn();

			// Both flags are cleared last, so the next page change can start.
			IsPageBtn = false;
			IsMoving = false;
		}
	}
}
