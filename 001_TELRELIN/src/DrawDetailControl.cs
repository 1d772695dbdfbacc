/*
 * Shows which adventurers a chosen draw can yield, as pages of 20 cards in a horizontally
 * scrolling panel, with a row of page dots, arrow buttons and a detail view. DrawData rebuilds the
 * list, dots and cards from the static draw tables for one draw type. Open and Leave slide the
 * title and menu in and out over m_fMoveSpeed seconds, and Init must run first so their rest
 * positions are recorded. Page changes from arrows, dots, flicks and releases animate through
 * ListDrageEffect, which shares the IsMoving and IsPageBtn flags and m_nNowPage with those
 * handlers. Leaving either reopens the draw window for the current scene or hands off to another
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class DrawDetailControl : MonoBehaviour {

	public GameObject m_Title;
	public GameObject m_Menu;
	public GameObject m_GridObj;
	public GameObject m_Page;
	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;
	public GameObject m_AdventurerDetail;
	public UIPanel m_AdventurerListPanel;
	public UILabel m_AdventurerMessage;
	public UISprite m_SD;
	public UISprite m_SDType;
	public UISpriteAnimation m_SDAnime;
	public UILabel m_SDName;
	public UILabel m_SDSkill;

	/// <summary>
	/// Rest positions captured by Init; MainOpen animates toward them and Resume restores them.
	/// </summary>
	Vector3 TitleStartPos;
	Vector3 MenuStartPos;
	/// <summary>
	/// Panel local position at the last page resync in Drag, used to skip recomputing the page when
	/// the panel has not moved since.
	/// </summary>
	Vector3 DragPanelRecordPos;

	/// <summary>
	/// Page dot components in page order; Drag uses its Count as the page count.
	/// </summary>
	List<PagePoint> m_PageBtnList = new List<PagePoint>();
	/// <summary>
	/// Adventurer ID to the ranks it can be drawn at, sorted ascending by DrawData; the SortedList
	/// keeps IDs ascending, so grid index n shows the n-th smallest ID.
	/// </summary>
	SortedList<uint, List<int>> m_Adventurers = new SortedList<uint, List<int>>();

	/// <summary>
	/// Duration in seconds of every slide animation, not a speed: larger values make the slides
	/// slower.
	/// </summary>
	public float m_fMoveSpeed = 0.1f;
	/// <summary>
	/// Horizontal drag delta above which Drag treats the gesture as a flick to the neighbouring
	/// page.
	/// </summary>
	public float m_fDragSensitivity = 10f;
	public float m_fPageBtnSensitivity = 2f;

	public PageBtnOnControll m_PageBtnOnControll;
	public ShopWndControll m_ShopWndControll;
	public DrawControll m_PointDraw;
	public DrawControll m_HighPointDraw;
	public DrawControll m_ReputationDraw;

	/// <summary>
	/// Zero-based index of the page shown; page n rests with the panel at local x = -600 * n.
	/// </summary>
	int m_nNowPage;
	/// <summary>
	/// Number of pages, at least 1 even when there are no adventurers.
	/// </summary>
	int m_DisplayPage;
	/// <summary>
	/// True while ListDrageEffect animates; new page moves are dropped until it ends.
	/// </summary>
	bool IsMoving = false;
	/// <summary>
	/// Set by the arrow and dot handlers, which move the marker and update m_nNowPage themselves,
	/// so ListDrageEffect must not do either again.
	/// </summary>
	bool IsPageBtn = false;
	bool IsOpen = false;
	/// <summary>
	/// Blocks a second Leave until MainLeave has finished.
	/// </summary>
	bool m_MenuLock = false;
    public Scene m_NowScene;
	public enum Scene 
	{
		POINT_DRAW,
		REPUTATION_DRAW,
		HIGHPOINT_DRAW,
	}

	public void ChangeScene (string pNextWnd)
	{
		Leave (pNextWnd);
	}
	
	public void TouchBack()
	{
		Back ();
	}
	/// <summary>
	/// Must run before Open: it records the on-screen positions, then parks the title 370 units
	/// left and the menu 850 units down so MainOpen can slide them in.
	/// </summary>
	public void Init()
	{
		TitleStartPos = m_Title.transform.position;
		MenuStartPos = m_Menu.transform.position;
		m_Title.transform.position += new Vector3(-370, 0, 0);
		m_Menu.transform.position += new Vector3(0, -850, 0);
	}

	/// <summary>
	/// Runs at the end of MainLeave: hides this window and puts the title and menu back at rest
	/// while it is hidden.
	/// </summary>
	void Resume()
	{
		base.gameObject.SetActive (false);
		
		m_Title.transform.position = TitleStartPos;
		m_Menu.transform.position = MenuStartPos;
	}

	/// <summary>
	/// Resets to page 0 and the default message, and records the panel position as the baseline for
	/// Drag's resync.
	/// </summary>
	public void Open ()
	{
		m_nNowPage = 0;
		m_AdventurerMessage.text = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData (361).pString;
		IsOpen = true;
		DragPanelRecordPos = m_AdventurerListPanel.gameObject.transform.localPosition;
		StartCoroutine (MainOpen ());
	}

	/// <summary>
	/// Ignored while a leave is in progress; MainLeave releases the lock when it finishes.
	/// </summary>
	void Leave (string pNextWnd)
	{
		if (m_MenuLock) return;
		m_MenuLock = true;
		IsOpen = false;
		StartCoroutine (MainLeave (pNextWnd));
	}

	void Back()
	{
		Leave ("Back");
	}
     
   

    //cType:C2M_DB_DRAWDATA_EXTのcType1:ポイント排卵2:桂冠排卵3:上位ポイント排卵
    public void DrawData(byte cType)
    {
        // Values outside 1 to 3 leave m_NowScene unchanged.
        switch(cType)
        {
            case 1:
                m_NowScene = Scene.POINT_DRAW;
                break;
            case 2:
                m_NowScene = Scene.REPUTATION_DRAW;
                break;
            case 3:
                m_NowScene = Scene.HIGHPOINT_DRAW;
                break;
        }

		// ページ預けるやつを消して初期化
		m_PageBtnList.Clear ();

		// 冒険者データを入れるやつ消して初期化
		m_Adventurers.Clear ();

		// スクロールされる範囲にある冒険者を消して初期化
		for(int i = 0; i < m_GridObj.transform.childCount;i++)
			Destroy (m_GridObj.transform.GetChild(i).gameObject);
		// Destroy only takes effect at the end of the frame, so DetachChildren takes the old
		// objects out of the hierarchy now, keeping them out of the new layout and child counts.
		m_GridObj.transform.DetachChildren ();

		// ページをめくる方を消して初期化
		for(int i = 0; i < m_Page.transform.childCount;i++)
			Destroy (m_Page.transform.GetChild(i).gameObject);
		m_Page.transform.DetachChildren ();
		// Sets the page row's world x to 0 before the new dots are added and centred.
		m_Page.transform.position += new Vector3( -m_Page.transform.position.x ,0,0);

        // Each table index i is one draw entry: g_Adventurer gives its ID and g_Rank its rank,
        // entries with zero probability in the chosen draw are skipped, and entries sharing an ID
        // collect their ranks in one list.
        if (cType == 1)
        {
            for (int i = 0; i < TELRELIN.GameData._DRAWCARDDATA_.g_PointOneDraw.nProbs.Length; ++i)
            {
                if (TELRELIN.GameData._DRAWCARDDATA_.g_PointOneDraw.nProbs[i] != 0)
                {
                    if (m_Adventurers.ContainsKey((uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i]))
                    {
                        m_Adventurers[(uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i]].Add(TELRELIN.GameData._DRAWCARDDATA_.g_Rank.nProbs[i]);
                    }
                    else
                    {
                        List<int> pTemp = new List<int>();
                        pTemp.Add(TELRELIN.GameData._DRAWCARDDATA_.g_Rank.nProbs[i]);
                        m_Adventurers.Add((uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i], pTemp);
                    }

                }
            }

        }
        else if (cType == 2)
        {
            for (int i = 0; i < TELRELIN.GameData._DRAWCARDDATA_.g_FreeOneDraw.nProbs.Length; ++i)
            {
                if (TELRELIN.GameData._DRAWCARDDATA_.g_FreeOneDraw.nProbs[i] != 0)
                {
                    if (m_Adventurers.ContainsKey((uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i]))
                    {
                        m_Adventurers[(uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i]].Add(TELRELIN.GameData._DRAWCARDDATA_.g_Rank.nProbs[i]);
                    }
                    else
                    {
                        List<int> pTemp = new List<int>();
                        pTemp.Add(TELRELIN.GameData._DRAWCARDDATA_.g_Rank.nProbs[i]);
                        m_Adventurers.Add((uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i], pTemp);
                    }
                }
            }
        }
        else {
            // Any type other than 1 or 2 reads the high point table.
            for (int i = 0; i < TELRELIN.GameData._DRAWCARDDATA_.g_HighPointOneDraw.nProbs.Length; ++i)
            {
                if (TELRELIN.GameData._DRAWCARDDATA_.g_HighPointOneDraw.nProbs[i] != 0)
                {
                    if (m_Adventurers.ContainsKey((uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i]))
                    {
                        m_Adventurers[(uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i]].Add(TELRELIN.GameData._DRAWCARDDATA_.g_Rank.nProbs[i]);
                    }
                    else
                    {
                        List<int> pTemp = new List<int>();
                        pTemp.Add(TELRELIN.GameData._DRAWCARDDATA_.g_Rank.nProbs[i]);
                        m_Adventurers.Add((uint)TELRELIN.GameData._DRAWCARDDATA_.g_Adventurer.nProbs[i], pTemp);
                    }
                }
            }
        }
        

		// ランクのリストソート
		foreach (List<int> pTemp in m_Adventurers.Values)
			pTemp.Sort( (x, y) => x.CompareTo (y) );

		// Pages are the adventurer count divided by 20 rounded up, with a minimum of one: 45 gives
		// 3, 40 gives 2, 0 gives 1.
		m_DisplayPage = 0;

		// ページ(ポイント)の数
		if (m_Adventurers.Count % 20 != 0 || m_Adventurers.Count == 0)
			m_DisplayPage = m_Adventurers.Count / 20 + 1;
		else
			m_DisplayPage = m_Adventurers.Count / 20;

		GameObject pTempObj = null;

		// 【Page班】
		// 現在のページ選択オブジェクトの生成とページの位置の調整
		pTempObj = Instantiate( Resources.Load( "THSGUIEx/AdventurerWnd/PagePointOn" ) ) as GameObject;
		// The marker sits at z -5, in front of the dots at z -1, and m_fLastPointPos is the x of
		// the last dot at 22 units per page.
		m_PageBtnOnControll = pTempObj.GetComponentInChildren<PageBtnOnControll> ();
		pTempObj.transform.parent = m_Page.transform;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (0, 0, -5);
		m_PageBtnOnControll.m_fLastPointPos = 22 * (m_DisplayPage - 1);
		m_PageBtnOnControll.m_DrawDetailControl = this;

		// ページ選択オブジェクトの生成
		Object pObj = Resources.Load( "THSGUIEx/AdventurerWnd/PagePoint" );
		PagePoint pPageTemp = null;

		// ページ選択オブジェクトの生成
		for (int i = 0; i < m_DisplayPage; i++) {
			pTempObj = Instantiate( pObj ) as GameObject;
			pTempObj.transform.parent = m_Page.transform;
			pTempObj.transform.localPosition = new Vector3(22 * i, 0, -1);
			pPageTemp = pTempObj.GetComponent<PagePoint>();
			pPageTemp.m_nPage = i;
			pPageTemp.m_DrawDetailControl = this;
			m_PageBtnList.Add (pPageTemp);
		}
		// Shifts the row left by half its span, so 3 dots at 0, 22 and 44 move 22 left and centre
		// on the row's origin.
		m_Page.transform.position += new Vector3(-11 * (m_PageBtnList.Count - 1),0,0);

		// 【冒険者wnd班】
		// スクロール範囲の冒険者オブジェクトの生成
		Object pAdvObj = Resources.Load( "THSGUIEx/ShopWnd/Adventurer" );
		Object pNotExpandAdvObj = Resources.Load( "THSGUIEx/AdventurerWnd/NotExpand" );

		// 一つのページに20枚ずつ配置
		for (int i = 0; i < m_DisplayPage * 20; i++) {
			pTempObj = null;
			M2C_DB_ADVENTURER_DATA pSendTemp = M2C_DB_ADVENTURER_DATA.Empty;

			// Pages are 600 units apart, with 5 columns 120 apart and 4 rows 115 apart: index 27
			// (page 1) lands at x 600 + 240, y -115.
			int nPage = i / 20;
			int nTemp = i % 20;
			// Walks a page's 20 slots column by column and maps them to a row-major index: nTemp
			// 0, 1, 2, 3 give 0, 5, 10, 15 and nTemp 4 gives 1, so each index 0 to 19 on a page is
			// visited once.
			int nAdvSample = nPage * 20 + (nTemp % 4 * 5 + nTemp / 4);
			// Slots past the last adventurer get the NotExpand placeholder so every page is
			// filled.
			if (nAdvSample < m_Adventurers.Count) {
				pTempObj = Instantiate( pAdvObj ) as GameObject;
				pTempObj.transform.parent = m_GridObj.transform;
				
				// 冒険者のデータ格納
				AdventurerSet pTempAdvClass = pTempObj.GetComponent<AdventurerSet>();
				// ElementAt walks the sorted keys, giving the nAdvSample-th smallest ID.
				pSendTemp.uAdventurerID = m_Adventurers.Keys.ElementAt (nAdvSample);
				// The card shows the highest rank, which is last after the ascending sort.
				pSendTemp.cRank = (byte)(m_Adventurers[pSendTemp.uAdventurerID])[m_Adventurers[pSendTemp.uAdventurerID].Count - 1];
				pTempAdvClass.m_DrawDetailControl = this;
				pTempAdvClass.SetData (pSendTemp);
			}
			else {
				pTempObj = Instantiate( pNotExpandAdvObj ) as GameObject;
				pTempObj.transform.parent = m_GridObj.transform;
			}
			// リストされた冒険者オブジェクトを配置
			pTempObj.transform.localPosition = new Vector3(nPage * 600 + nAdvSample % 5 * 120, nAdvSample / 5 % 4 * -115, pTempObj.transform.localPosition.z);

			// Prefixing the index gives each instance a distinct name.
			pTempObj.name = nAdvSample + pTempObj.name;
			
			// 各オブジェクトのクリックメッセージを割り当てる
			UIButtonMessage[] pBtns = pTempObj.GetComponentsInChildren<UIButtonMessage> ();
			for (int j = 0; j < pBtns.Length; j++) {
				if (pBtns[j].trigger == UIButtonMessage.Trigger.OnRelease)
					pBtns[j].target = base.gameObject;
			}
			
			// The null check covers objects without a ListDragDetection.
			ListDragDetection pTempDetection = pTempObj.GetComponentInChildren<ListDragDetection>();
			if (pTempDetection != null) pTempDetection.m_DrawDetailControl = this;
		}
	}

	public void SelectClick( M2C_DB_ADVENTURER_DATA data )
	{
		_ADVENTURERDATA_ pTemp = TELRELIN.GameData._GAMEDATA_<uint, _ADVENTURERDATA_>.GetData (data.uAdventurerID);
		// Ignores IDs with no adventurer data or not in the current draw list; the message gets
		// the name, a type label from string 488 plus the type, and the lowest and highest rank
		// from the sorted list.
		if (pTemp != null && m_Adventurers.ContainsKey(data.uAdventurerID)) {
			SetSDData ( pTemp );
			m_AdventurerDetail.SetActive( true );
			m_AdventurerMessage.text = string.Format (TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData (360).pString, pTemp.pName, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData (488 + (uint)pTemp.cType).pString, m_Adventurers[data.uAdventurerID][0], m_Adventurers[data.uAdventurerID][m_Adventurers[data.uAdventurerID].Count - 1]);
		}
	}
	void SetSDData( _ADVENTURERDATA_ data )
	{
		m_SDName.text = data.pName;
		m_SDType.spriteName = "SmallIcon_" + data.cType;
		
		// Loads the object named by the adventurer's atlas field and uses its UIAtlas; the
		// animation uses the sprite name plus a fight suffix as its frame prefix.
		m_SD.atlas = (GData.dataLoadManager.LoadObject( data.pAtlas )).GetComponent<UIAtlas>();
		m_SD.spriteName = data.pSprite;
		m_SDAnime.namePrefix = data.pSprite + "fight";
		// The skill label is emptied when the skill ID has no magic data.
		_MAGICDATA_ t = TELRELIN.GameData._GAMEDATA_<uint,_MAGICDATA_>.GetData (data.uSkill);
		if( t != null)
		{
			m_SDSkill.text = t.pName;
		}
		else
		{
			m_SDSkill.text = string.Empty;
		}
	}

	void CloseDetail()
	{
		m_AdventurerDetail.SetActive( false );
	}
	void onLeftPageClick()
	{
		// Blocked on the first page or during an animation.
		if (m_nNowPage <= 0 || IsMoving) return;
		// StartCoroutine runs ListDrageEffect up to its first yield, so it captures start
		// positions and sets IsMoving before m_nNowPage changes below.
		IsPageBtn = true;
		int nResultPage = m_nNowPage - 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (nResultPage * 22, 0, -5);
		StartCoroutine (ListDrageEffect (new Vector3 ((int)(nResultPage * -600), 0, 0), nResultPage - m_nNowPage));
		m_nNowPage = nResultPage;
		checkPageBtn ();
	}

	void onRightPageClick()
	{
		if (m_nNowPage >= m_DisplayPage - 1 || IsMoving) return;
		IsPageBtn = true;
		int nResultPage = m_nNowPage + 1;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (nResultPage * 22, 0, -5);
		StartCoroutine (ListDrageEffect (new Vector3 ((int)(nResultPage * -600), 0, 0), nResultPage - m_nNowPage));
		m_nNowPage = nResultPage;
		checkPageBtn ();
	}

	/// <summary>
	/// Expects nPage from 0 to m_DisplayPage - 1; MovePage is the signed distance from the current
	/// page.
	/// </summary>
	public void PageBtnClick(int nPage)
	{
		if (IsMoving) return;
		IsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (nPage * 22, 0, -5);
		StartCoroutine (ListDrageEffect (new Vector3 ((int)(nPage * -600), 0, 0), nPage - m_nNowPage));
		m_nNowPage = nPage;
		checkPageBtn ();
	}

	/// <summary>
	/// Hides the left arrow on the first page and the right arrow on the last.
	/// </summary>
	void checkPageBtn()
	{
		if (m_nNowPage <= 0) NGUITools.SetActive (m_LeftPageBtn.transform.gameObject, false);
		else NGUITools.SetActive (m_LeftPageBtn.transform.gameObject, true);

		if (m_nNowPage >= m_DisplayPage - 1) NGUITools.SetActive (m_RightPageBtn.transform.gameObject, false);
		else NGUITools.SetActive (m_RightPageBtn.transform.gameObject, true);
	}

	/// <summary>
	/// A flick beyond m_fDragSensitivity moves one page in its direction, with negative x meaning
	/// the next page; otherwise a panel more than 300 units, half a page, past the current page
	/// moves to the neighbour on that side. Small drags only resync the page index when the panel
	/// has moved.
	/// </summary>
	public void Drag(Vector2 Delta)
	{
		if (Mathf.Abs (m_AdventurerListPanel.gameObject.transform.localPosition.x - m_nNowPage * -600) > 300
		    || (Mathf.Abs (Delta.x) > m_fDragSensitivity)) {
			if ( Mathf.Abs( Delta.x ) > m_fDragSensitivity ) {
				if (Delta.x < -m_fDragSensitivity && m_nNowPage != m_PageBtnList.Count - 1)
					StartCoroutine (ListDrageEffect (new Vector3 ((m_nNowPage + 1) * -600, 0, 0), 1));
				if (Delta.x > m_fDragSensitivity && m_nNowPage != 0)
					StartCoroutine (ListDrageEffect (new Vector3 ((m_nNowPage - 1) * -600, 0, 0), -1));
			} else {
				if (m_AdventurerListPanel.gameObject.transform.localPosition.x <= m_nNowPage * -600 - 300 && m_nNowPage != m_PageBtnList.Count - 1)
					StartCoroutine (ListDrageEffect (new Vector3 ((m_nNowPage + 1) * -600, 0, 0), 1));
				if (m_AdventurerListPanel.gameObject.transform.localPosition.x >= m_nNowPage * -600 + 300 && m_nNowPage != 0)
					StartCoroutine (ListDrageEffect (new Vector3 ((m_nNowPage - 1) * -600, 0, 0), -1));
			}
		} else {
			if( IsOpen && m_AdventurerListPanel.gameObject.transform.localPosition != DragPanelRecordPos)
			{
				// Rounds to the nearest page: x -850 gives -1150 / -600 = 1.9, truncated to 1, and
				// x -1000 gives 2.
				m_nNowPage = (int)((m_AdventurerListPanel.gameObject.transform.localPosition.x - 300) / -600);
				m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (m_nNowPage * 22, 0, -5);
				DragPanelRecordPos = m_AdventurerListPanel.gameObject.transform.localPosition;
				checkPageBtn();
			}
		}
	}
	public void Release()
	{
		float m_posx = m_AdventurerListPanel.gameObject.transform.localPosition.x;
		// The truncated quotient k is the page at or right of the panel: at x -1000, k is 1,
		// distances are 400 to page 1 and 200 to page 2, so the panel snaps to page 2.
		if( m_posx % -600 != 0 ) //動いているとき
		{
			float m_fMod = Mathf.Abs((int)(m_posx / -600) * -600 - m_posx);
			float m_fMod2 = Mathf.Abs(((int)(m_posx / -600) + 1) * -600 - m_posx);
			if( m_fMod <= m_fMod2 )
			{
				StartCoroutine(ListDrageEffect( new Vector3((int)(m_posx / -600) * -600,0,0) ,(int)(m_posx / -600) - m_nNowPage ));
			}
			else
			{
				StartCoroutine(ListDrageEffect( new Vector3(((int)(m_posx / -600) + 1) * -600,0,0) , (int)(m_posx / -600) + 1 - m_nNowPage ));
			}
		}
	}
	/// <summary>
	/// Interpolates linearly from the parked offset back to rest as the factor rises from 0 to 1,
	/// then sets the exact rest position because the last frame stops short of it.
	/// </summary>
	IEnumerator MainOpen ()
	{
		Vector3 TitleMovDis = new Vector3 (-370, 0, 0);
		Vector3 MenuMovDis = new Vector3 (0, -850, 0);
		
		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_Title.transform.position = TitleStartPos + TitleMovDis * (1 - fFactor);
			m_Menu.transform.position = MenuStartPos + MenuMovDis * (1 - fFactor);
			
			yield return new WaitForEndOfFrame ();
		}

		m_Title.transform.position = TitleStartPos;
		m_Menu.transform.position = MenuStartPos;
		yield break;
	}

	/// <summary>
	/// Mirrors MainOpen, sliding from rest to the parked offset before hiding the window.
	/// </summary>
	IEnumerator MainLeave (string pNextWnd)
	{
		Vector3 TitleMovDis = new Vector3 (-370, 0, 0);
		Vector3 MenuMovDis = new Vector3 (0, -850, 0);

		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed) {
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;

			m_Title.transform.position = TitleStartPos + TitleMovDis * fFactor;
			m_Menu.transform.position = MenuStartPos + MenuMovDis * fFactor;

			yield return new WaitForEndOfFrame ();
		}

		m_Title.transform.position = TitleStartPos + TitleMovDis;
		m_Menu.transform.position = MenuStartPos + MenuMovDis;
		Resume ();

		// スクロールパネルの描画範囲のリセット
		m_AdventurerListPanel.gameObject.transform.localPosition += new Vector3 (m_AdventurerListPanel.clipRange.x, m_AdventurerListPanel.clipRange.y, 0);
		// Together with the line above, folds the clip offset back into the panel position: a
		// panel at -1200 with clip x 1200 ends at 0 with clip 0, showing page 0.
		m_AdventurerListPanel.clipRange += new Vector4 (-m_AdventurerListPanel.clipRange.x, -m_AdventurerListPanel.clipRange.y, 0, 0);
		m_MenuLock = false;

		// Back reopens the draw window for m_NowScene, with the reputation draw as the fallback;
		// any other name is loaded by the main screen and the whole shop window is destroyed.
		switch (pNextWnd) {
		case "Back":
			if(m_NowScene == Scene.POINT_DRAW)
				m_PointDraw.Open();
			else if(m_NowScene == Scene.HIGHPOINT_DRAW)
				m_HighPointDraw.Open();
			else
				m_ReputationDraw.Open();
			break;
		default:
			m_ShopWndControll.m_MainScreenControll.LoadNextWnd (pNextWnd);
			Destroy(m_ShopWndControll.gameObject);
			break;
		}

		yield break;
	}

	/// <summary>
	/// Slides the panel to GoToPosition and, for drags, the page marker by MovePage dots, over
	/// m_fMoveSpeed seconds. Calls made while IsMoving do nothing. Clip x is kept at minus the
	/// panel x so the visible window stays fixed while the content scrolls.
	/// </summary>
	IEnumerator ListDrageEffect (Vector3 GoToPosition, int MovePage)
	{
		if (!IsMoving) {
			IsMoving = true;
			
			Vector3 MovDis = new Vector3 (GoToPosition.x - m_AdventurerListPanel.gameObject.transform.localPosition.x, 0, 0);
			Vector3 BtnMovDis = new Vector3 (MovePage * 22, 0, 0);
			
			Vector3 StartPos = m_AdventurerListPanel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			
			float fStartTime = Time.time;

			// 移動処理
			while (Time.time - fStartTime < m_fMoveSpeed) {
				float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
				m_AdventurerListPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;

				m_AdventurerListPanel.clipRange = new Vector4 (-m_AdventurerListPanel.gameObject.transform.localPosition.x, m_AdventurerListPanel.clipRange.y,m_AdventurerListPanel.clipRange.z,m_AdventurerListPanel.clipRange.w);

				if (!IsPageBtn) m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				yield return new WaitForEndOfFrame ();
			}

			m_AdventurerListPanel.gameObject.transform.localPosition = StartPos + MovDis;
			m_AdventurerListPanel.clipRange = new Vector4 (-m_AdventurerListPanel.gameObject.transform.localPosition.x, m_AdventurerListPanel.clipRange.y, m_AdventurerListPanel.clipRange.z, m_AdventurerListPanel.clipRange.w);

			// Drag-started moves advance m_nNowPage only here, once the slide ends.
			if (!IsPageBtn) {
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowPage += MovePage;
			}
			checkPageBtn();

			// Cleared last so the flags apply to the whole slide; the next page move can then
			// start.
			IsPageBtn = false;
			IsMoving = false;
		}

		yield break;
	}
}
