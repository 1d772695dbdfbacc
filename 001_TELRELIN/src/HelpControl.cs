/*
 * Drives a three-level help browser (topic list, subtopic list, text page) that slides in and out.
 * Awake fills HelpList from a range of string records, and LoadMain and LoadSub build one button
 * row per key from it. Each transition sets m_MenuLock, runs staggered slide coroutines, and
 * clears the lock when the last animation ends. The leave coroutines then open the next level,
 * reopen the previous one, or hand a window name to the settings window's screen controller.
 * HelpSet buttons call GotoSub and GotoContent with their label text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;

public class HelpControl : MonoBehaviour 
{
	/// <summary>
	/// Which level is on screen; ChangeWnd and TouchBack dispatch on it, and SubOpen, ContentOpen
	/// and Open set it.
	/// </summary>
	public enum Scene
	{
		MAIN = 0,
		SUB,
		CONTENT,
	}
	
	/// <summary>
	/// Title objects slide horizontally in world space; menu rows slide in local space inside their
	/// panels.
	/// </summary>
	public GameObject m_MainTitle;
	public GameObject m_MainMenu;
	public GameObject m_SubTitle;
	public GameObject m_SubMenu;
	public GameObject m_ContentTitle;
	public GameObject m_ContentMenu;
	
	public UILabel m_MainTitleLabel;
	public UILabel m_SubTitleLabel;
	public UILabel m_ContentTitleLabel;
	public UILabel m_Content;
	public UILabel m_ContentBigTitle;

	/// <summary>
	/// Parents of the generated button rows; LoadMain and LoadSub destroy and rebuild their
	/// children on each visit.
	/// </summary>
	public Transform m_MainMenuTrans;
	public Transform m_SubMenuTrans;
	
	/// <summary>
	/// The main and sub panels are scrolled lists; clipRange.y divided by -130, the row spacing,
	/// gives the index of the topmost visible row.
	/// </summary>
	public UIPanel m_MainPanel;
	public UIPanel m_SubPanel;
	public UIDraggablePanel m_ContentPanel;
	
	// 记录起始位置
	private Vector3 m_MainTitleStartPos;
	private Vector3 m_SubTitleStartPos;
	private Vector3 m_MainPanelStartPos;
	private Vector3 m_SubPanelStartPos;
	private Vector3 m_ContentTitleStartPos;
	private Vector3 m_ContentMenuStartPos;
	
	// 其他界面链接
	public SetWndControll m_SetWndControll;
	
	// 动画参数
	public float m_fMoveDeltaTime = 0.05f;
	/// <summary>
	/// Duration in seconds of every slide; m_fMoveDeltaTime is the stagger between neighbouring
	/// rows.
	/// </summary>
	public float m_fMoveSpeed = 0.1f;
	
	/// <summary>
	/// Row objects in index order, so row i sits at local y = i * -130 and the coroutines address
	/// rows by index.
	/// </summary>
	List<GameObject> m_MainList = new List<GameObject>();
	List<GameObject> m_SubList = new List<GameObject>();

	/// <summary>
	/// True from the start of a transition until its last coroutine finishes; every entry point
	/// returns early while it is set, so taps during an animation are dropped.
	/// </summary>
	private bool m_MenuLock;

	public Scene m_NowScene;
	
	// 帮助内容
	protected Dictionary<string, Dictionary<string, string>> HelpList = new Dictionary<string, Dictionary<string, string>>();
	
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	/// <summary>
	/// Leaves the current level toward a named window; the name travels through the leave
	/// coroutines and reaches the switch in MainTitleLeave, SubTitleLeave or ContentLeave.
	/// </summary>
	public void ChangeWnd( string pNextWnd )
	{
		switch(m_NowScene)
		{
			case Scene.MAIN:
				if(m_MenuLock)
				{
					return;
				}
				m_MenuLock = true;
				Leave( pNextWnd );
				break;
			case Scene.SUB:
				if(m_MenuLock)
				{
					return;
				}
				m_MenuLock = true;
				SubLeave( pNextWnd );
				break;
			case Scene.CONTENT:
				if(m_MenuLock)
				{
					return;
				}
				m_MenuLock = true;
				StartCoroutine( ContentLeave(pNextWnd));
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Back from the main level leaves the help screen, from SUB returns to MAIN, and from CONTENT
	/// returns to SUB.
	/// </summary>
	public void TouchBack()
	{
		switch(m_NowScene)
		{
		   case Scene.MAIN:
			Close();
			break;
		case Scene.SUB:
			SubClose();
			break;
		case Scene.CONTENT:
			ContentClose();
			break;
		default:
			break;
		}
	}
	
	
	/// <summary>
	/// Runs from Start, after Awake has parsed the help text; the positions saved here are the
	/// resting positions the open coroutines animate back to.
	/// </summary>
	void Init()
	{
		m_MainTitleStartPos = m_MainTitle.transform.position;
		m_SubTitleStartPos = m_SubTitle.transform.position;
		m_ContentTitleStartPos = m_ContentTitle.transform.position;
		m_ContentMenuStartPos = m_ContentMenu.transform.position;
		m_MainPanelStartPos = m_MainPanel.gameObject.transform.position;
		m_SubPanelStartPos = m_SubPanel.gameObject.transform.position;
		
		// Parks the titles and the content page off screen by the same offsets the open and leave
		// coroutines use.
		m_MainTitle.transform.position += new Vector3( -370.0f, 0, 0 );
		m_SubTitle.transform.position += new Vector3( -370.0f, 0, 0 );
		m_ContentTitle.transform.position += new Vector3( -370.0f, 0, 0 );
		m_ContentMenu.transform.position += new Vector3( 700.0f, 0, 0 );

		m_MainTitle.SetActive( false );
		m_MainMenu.SetActive( false );	
		m_SubTitle.SetActive( false );
		m_SubMenu.SetActive( false );
		m_ContentTitle.SetActive( false );
		m_ContentMenu.SetActive( false );
	}

	/// <summary>
	/// Shows the main level and is also reached from SubTitleLeave on Back, so the list is rebuilt
	/// on every entry.
	/// </summary>
	public void Open()
	{
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		
		m_NowScene = Scene.MAIN;
		
		// Sets the main title text from string record 702.
		m_MainTitleLabel.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(702u).pString;
		
		LoadMain();
		
		foreach(GameObject btn in m_MainList)
		{
			// Each row starts 670 units left of its resting x of 0, matching the offset
			// MainMenuOpen slides it in from.
			btn.transform.localPosition = new Vector3( -670.0f, btn.transform.localPosition.y, btn.transform.localPosition.z );
		}
		
		m_MainTitle.SetActive( true );
		m_MainMenu.SetActive( true );
		
		// Example: clipRange.y = -260 gives rows 2 to 7 as the window; rows 0 and 1 get delay 0,
		// rows 2 to 7 get 0 to 5 stagger steps, and later rows get 5.
		int nStartIndex = (int)( m_MainPanel.clipRange.y / -130 );
		int nEndIndex = (int)( m_MainPanel.clipRange.y / -130 ) + 5;

		float fDelayTime = 0.0f;
		StartCoroutine( MainTitleOpen() );		
		for(int i=0; i<m_MainList.Count; i++)
		{
			if(i < nStartIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 0;
			}
			else if(i > nEndIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 5;
			}
			else
			{
				fDelayTime = m_fMoveDeltaTime * (i - nStartIndex);
			}

			StartCoroutine( MainMenuOpen( i, fDelayTime) );
		}		
	}
	
	/// <summary>
	/// Mirror of Open: rows slide out from the bottom of the window up, so row 0 gets the largest
	/// delay and finishes last.
	/// </summary>
	void Leave(string pNextWnd)
	{
		int nStartIndex = (int)( m_MainPanel.clipRange.y / -130 );
		int nEndIndex = (int)( m_MainPanel.clipRange.y / -130 ) + 5;
		
		float fDelayTime = 0.0f;
		for(int i=m_MainList.Count-1; i>=0; i--)
		{
			if(i < nStartIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 5;
			}
			else if(i > nEndIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 0;
			}
			else
			{
				// With the window 2 to 7, row 7 leaves at once and row 2 after 5 steps; rows above
				// the window also wait 5 steps.
				fDelayTime = m_fMoveDeltaTime * (nEndIndex - i);
			}
			
			StartCoroutine( MainMenuLeave( i, fDelayTime, pNextWnd ) );
		}
	}
	
	/// <summary>
	/// Back from the main level; the name "Back" makes MainTitleLeave reopen the settings window.
	/// </summary>
	void Close()
	{
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		
		Leave("Back");
	}
	
	void LoadMain()
	{
		m_MainList.Clear();
		for(int i=0; i<m_MainMenuTrans.childCount; i++)
		{
			Destroy( m_MainMenuTrans.GetChild(i).gameObject );
		}
		// Destroy takes effect only at the end of the frame, so the old rows are detached now to
		// keep them out of the parent while the new rows are added.
		m_MainMenuTrans.DetachChildren();
		
		m_MainPanel.gameObject.transform.position = m_MainPanelStartPos;
		// Resets the list to its top so the row indexes computed from clipRange.y start at 0.
		m_MainPanel.clipRange = new Vector4( 0.0f, 0.0f, m_MainPanel.clipRange.z, m_MainPanel.clipRange.w );
		
		string[] BigTitleList = GetBigTitle();
		for(int i=0; i<BigTitleList.Length; i++)
		{
			// One button per topic key, in the order HelpList.Keys returns them.
			GameObject go = Instantiate( Resources.Load( "THSGUIEx/SetWnd/Help" ) ) as GameObject;
			go.transform.parent = m_MainMenuTrans;
			go.transform.localPosition = new Vector3( 0.0f, i * -130.0f, 0.0f );
			HelpSet hs = go.GetComponent<HelpSet>();
			hs.m_BtnTitle.text = BigTitleList[i];
			hs.m_HelpControl = this;
			m_MainList.Add( go );
		}
	}
	
	/// <summary>
	/// Awake runs before Start, so HelpList is complete before Init or any Open. Odd ids are
	/// headers of the form topic, literal backslash-n, subtopic; each even id is the body for the
	/// header just before it.
	/// </summary>
	void Awake()
	{
		string strBigTitle = string.Empty;
		string strSmallTitle = string.Empty;
		foreach(TELRELIN.GameData._STRINGDATA_ data in TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.RangeData(801u, 1000u))
		{
			if(data.id % 2 == 1)
			{
				// The verbatim @"\n" splits on the two characters backslash and n, not on a
				// newline.
				string[] strData = data.pString.Split( new string[]{ @"\n" }, System.StringSplitOptions.RemoveEmptyEntries );
				if(strData.Length >= 2)
				{
					strBigTitle = strData[0];
					strSmallTitle = strData[1];
					// A repeated topic adds its subtopic to the existing inner dictionary; a
					// repeated subtopic clears strBigTitle, so the body that follows is dropped
					// and the first body kept.
					if(HelpList.ContainsKey( strBigTitle ))
					{
						if(!HelpList[strBigTitle].ContainsKey( strSmallTitle ))
						{
							HelpList[strBigTitle].Add(strSmallTitle, string.Empty );
						}
						else
						{
							strBigTitle = string.Empty;
						}
					}
					else
					{
						Dictionary<string, string> SmallTitleList = new Dictionary<string, string>();
						SmallTitleList.Add( strSmallTitle, string.Empty );
						HelpList.Add( strBigTitle, SmallTitleList );
					}
				}
			}
			else
			{
				// The body is stored only if the preceding header set both titles and registered
				// them, so a header with fewer than two parts loses its body.
				if(strBigTitle != string.Empty &&
					strSmallTitle != string.Empty &&
					HelpList.ContainsKey(strBigTitle) &&
					HelpList[strBigTitle].ContainsKey(strSmallTitle))
				{
					HelpList[strBigTitle][strSmallTitle] = data.pString;
				}
				
				// Clearing after each body keeps it from attaching to a later header.
				strBigTitle = string.Empty;
				strSmallTitle = string.Empty;
			}
		}
	}
	
	string[] GetBigTitle()
	{
		return HelpList.Keys.ToArray();
	}
	
	/// <summary>
	/// Returns an empty array for an unknown topic, so LoadSub then builds no rows.
	/// </summary>
	string[] GetSmallTitle( string pBigTitle )
	{
		if(HelpList.ContainsKey(pBigTitle))
		{
			return HelpList[pBigTitle].Keys.ToArray();
		}
		else
		{
			return new string[0];
		}
	}
	
	/// <summary>
	/// Returns an empty string when either key is missing.
	/// </summary>
	string GetHelpContent( string pBigTitle, string pSmallTitle )
	{
		if(HelpList.ContainsKey(pBigTitle))
		{
			if(HelpList[pBigTitle].ContainsKey(pSmallTitle))
			{
				return HelpList[pBigTitle][pSmallTitle];
			}
		}
		return string.Empty;
	}
	
	// ==================二级界面控制=======================
	public void GotoSub(string pBigTitle)
	{
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		
		// The sub title label keeps the topic name; GotoContent later reads it back as the
		// HelpList key.
		m_SubTitleLabel.text = pBigTitle;
		
		LoadSub(pBigTitle);
		
		foreach(GameObject btn in m_SubList)
		{
			btn.transform.localPosition = new Vector3( -670.0f, btn.transform.localPosition.y, btn.transform.localPosition.z );
		}
		
		// Rows are built and parked before the main level leaves; MainTitleLeave then calls
		// SubOpen for the name "Sub".
		Leave( "Sub" );
	}
	
	/// <summary>
	/// Lock check works here because the leave coroutines clear m_MenuLock just before calling
	/// this.
	/// </summary>
	void SubOpen()
	{
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		
		m_NowScene = Scene.SUB;
		
		m_SubTitle.SetActive( true );
		m_SubMenu.SetActive( true );

		// Same window and stagger rule as Open, applied to the sub panel.
		int nStartIndex = (int)( m_SubPanel.clipRange.y / -130 );
		int nEndIndex = (int)( m_SubPanel.clipRange.y / -130 ) + 5;
		
		float fDelayTime = 0.0f;
		StartCoroutine( SubTitleOpen() );		
		for(int i=0; i<m_SubList.Count; i++)
		{
			if(i < nStartIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 0;
			}
			else if(i > nEndIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 5;
			}
			else
			{
				fDelayTime = m_fMoveDeltaTime * (i - nStartIndex);
			}
			
			StartCoroutine( SubMenuOpen( i, fDelayTime) );
		}
	}
	
	/// <summary>
	/// Same reverse stagger as Leave; SubMenuLeave starts SubTitleLeave once row 0 has finished.
	/// </summary>
	void SubLeave(string pNextWnd)
	{
		int nStartIndex = (int)( m_SubPanel.clipRange.y / -130 );
		int nEndIndex = (int)( m_SubPanel.clipRange.y / -130 ) + 5;
		
		float fDelayTime = 0.0f;
		StartCoroutine( MainTitleOpen() );		
		for(int i=m_SubList.Count-1; i>=0; i--)
		{
			if(i < nStartIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 5;
			}
			else if(i > nEndIndex)
			{
				fDelayTime = m_fMoveDeltaTime * 0;
			}
			else
			{
				fDelayTime = m_fMoveDeltaTime * (nEndIndex - i);
			}
			
			StartCoroutine( SubMenuLeave( i, fDelayTime, pNextWnd) );
		}	
	}
	
	/// <summary>
	/// Back from the sub level; SubTitleLeave calls Open for "Back", which rebuilds the main list.
	/// </summary>
	void SubClose()
	{
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		
		SubLeave("Back");
	}
	
	
	/// <summary>
	/// Same rebuild as LoadMain, using the subtopics of the given topic and the sub-row prefab.
	/// </summary>
	void LoadSub(string pBigTitle)
	{
		m_SubList.Clear();
		for(int i=0; i<m_SubMenuTrans.childCount; i++)
		{
			Destroy( m_SubMenuTrans.GetChild(i).gameObject );
		}
		m_SubMenuTrans.DetachChildren();

		m_SubPanel.gameObject.transform.position = m_SubPanelStartPos;
		m_SubPanel.clipRange = new Vector4( 0.0f, 0.0f, m_SubPanel.clipRange.z, m_SubPanel.clipRange.w );
		
		string[] BigTitleList = GetSmallTitle(pBigTitle);
		for(int i=0; i<BigTitleList.Length; i++)
		{
			GameObject go = Instantiate( Resources.Load( "THSGUIEx/SetWnd/SubHelp" ) ) as GameObject;
			go.transform.parent = m_SubMenuTrans;
			go.transform.localPosition = new Vector3( 0.0f, i * -130.0f, 0.0f );
			HelpSet hs = go.GetComponent<HelpSet>();
			hs.m_BtnTitle.text = BigTitleList[i];
			hs.m_HelpControl = this;
			m_SubList.Add( go );
		}		
	}
	
	// ===================帮助控制==========================
	public void GotoContent( string SmallTilte )
	{
		if( m_MenuLock )
		{
			return;
		}
		m_MenuLock = true;
		
		// The clicked subtopic is shown as both title and heading, and the body is looked up under
		// the topic still held in m_SubTitleLabel.
		m_ContentTitleLabel.text = SmallTilte;
		m_ContentBigTitle.text = SmallTilte;
		m_Content.text = GetHelpContent( m_SubTitleLabel.text, m_ContentTitleLabel.text );
		
		SubLeave( "Content" );
	}
	
	/// <summary>
	/// Reached from SubTitleLeave after m_MenuLock has been cleared, so the lock check passes.
	/// </summary>
	void ContentOpen()
	{
		if(m_MenuLock)
		{
			return;
		}
		m_MenuLock = true;
		
		m_NowScene = Scene.CONTENT;
		
		m_ContentTitle.SetActive( true );
		m_ContentMenu.SetActive( true );
		
		StartCoroutine( ContentOpenEffect() );
	}

	void ContentClose()
	{
		if(m_MenuLock)
		{
			return;
		}
		m_MenuLock = true;
		
		// Resets the content scroll to zero drag before the page slides out.
		m_ContentPanel.SetDragAmount( 0.0f, 0.0f, true );
		StartCoroutine( ContentLeave( "Back" ) );
	}

	#region 动作效果协程
	// ================动作效果============================
	IEnumerator MainTitleOpen()
	{
		// Slides the title from start + (-370, 0, 0) back to its start: factor rises from 0 to 1
		// over m_fMoveSpeed seconds and the offset is scaled by 1 - factor.
		Vector3 MoveDis = new Vector3( -370.0f, 0, 0 );
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			// Example: m_fMoveSpeed 0.1 and 0.05 s elapsed give factor 0.5, so the title sits 185
			// units left of rest.
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis * (1.0f - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_MainTitleStartPos;
	}
	
	/// <summary>
	/// Waits its stagger delay, then slides one row from x = -670 to x = 0; the final assignment
	/// snaps it exactly to rest because the loop stops short of factor 1.
	/// </summary>
	IEnumerator MainMenuOpen( int nIndex, float fDelayTime )
	{
		yield return new WaitForSeconds(fDelayTime);
		
		Vector3 MoveDis = new Vector3( -670.0f, 0, 0 );
		Vector3 StartPos = new Vector3(0.0f, m_MainList[nIndex].transform.localPosition.y, m_MainList[nIndex].transform.localPosition.z);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MainList[nIndex].transform.localPosition = StartPos + MoveDis * (1.0f - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_MainList[nIndex].transform.localPosition = StartPos;
		
		// Only the last row releases the lock; its delay is never smaller than any other row's, so
		// it ends last.
		if(nIndex == m_MainList.Count-1)
		{
			m_MenuLock = false;
		}
	}
	
	/// <summary>
	/// Runs after every row has left, then hides the main level and routes by name.
	/// </summary>
	IEnumerator MainTitleLeave(string pNextWnd)
	{
		Vector3 MoveDis = new Vector3( -370.0f, 0, 0 );
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis;

		// Cleared before the switch because SubOpen and the settings window's Open are reached
		// next, and SubOpen returns early while the lock is set.
		m_MenuLock = false;
		m_MainTitle.SetActive( false );
		m_MainMenu.SetActive( false );
		
		switch(pNextWnd)
		{
		case "Sub":
			SubOpen();
			break;
		case "Back":
			m_SetWndControll.Open();
			break;
		// Any other name goes to the main screen controller, and the settings window object is
		// destroyed.
		default:
				m_SetWndControll.m_MainScreenControll.LoadNextWnd( pNextWnd );
				Destroy( m_SetWndControll.gameObject );
				break;			
		}
	}
	
	/// <summary>
	/// Slides one row from x = 0 to x = -670 after its delay; the scale runs from 0 to 1, the
	/// reverse of MainMenuOpen.
	/// </summary>
	IEnumerator MainMenuLeave( int nIndex, float fDelayTime, string pNextWnd )
	{
		yield return new WaitForSeconds(fDelayTime);
		
		Vector3 MoveDis = new Vector3( -670.0f, 0, 0 );
		Vector3 StartPos = new Vector3(0.0f, m_MainList[nIndex].transform.localPosition.y, m_MainList[nIndex].transform.localPosition.z);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MainList[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_MainList[nIndex].transform.localPosition = StartPos + MoveDis;
		
		// Row 0 carries the largest leave delay, so the title leaves and routing happens after the
		// other rows are gone.
		if(nIndex == 0)
		{
			StartCoroutine( MainTitleLeave( pNextWnd ) );
		}
	}
	
	/// <summary>
	/// Sub-level counterpart of MainTitleOpen.
	/// </summary>
	IEnumerator SubTitleOpen()
	{
		Vector3 MoveDis = new Vector3( -370.0f, 0, 0 );
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_SubTitle.transform.position = m_SubTitleStartPos + MoveDis * (1.0f - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_SubTitle.transform.position = m_SubTitleStartPos;
	}
	
	/// <summary>
	/// Sub-level counterpart of MainMenuOpen; the last row releases the lock.
	/// </summary>
	IEnumerator SubMenuOpen( int nIndex, float fDelayTime )
	{
		yield return new WaitForSeconds(fDelayTime);
		
		Vector3 MoveDis = new Vector3( -670.0f, 0, 0 );
		Vector3 StartPos = new Vector3(0.0f, m_SubList[nIndex].transform.localPosition.y, m_SubList[nIndex].transform.localPosition.z);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_SubList[nIndex].transform.localPosition = StartPos + MoveDis * (1.0f - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_SubList[nIndex].transform.localPosition = StartPos;
		
		if(nIndex == m_SubList.Count-1)
		{
			m_MenuLock = false;
		}
	}
	
	/// <summary>
	/// Sub-level counterpart of MainTitleLeave; it hides the sub level and then routes.
	/// </summary>
	IEnumerator SubTitleLeave(string pNextWnd)
	{
		Vector3 MoveDis = new Vector3( -370.0f, 0, 0 );
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_SubTitle.transform.position = m_SubTitleStartPos + MoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_SubTitle.transform.position = m_SubTitleStartPos + MoveDis;

		m_MenuLock = false;
		m_SubTitle.SetActive( false );
		m_SubMenu.SetActive( false );
		
		// "Content" opens the page, "Back" reopens the main level, and any other name leaves the
		// help screen as in MainTitleLeave.
		switch(pNextWnd)
		{
		case "Content":
			ContentOpen();
			break;
		case "Back":
			Open();
			break;
		default:
				m_SetWndControll.m_MainScreenControll.LoadNextWnd( pNextWnd );
				Destroy( m_SetWndControll.gameObject );
				break;			
		}
	}
	
	/// <summary>
	/// Sub-level counterpart of MainMenuLeave; row 0 starts SubTitleLeave.
	/// </summary>
	IEnumerator SubMenuLeave( int nIndex, float fDelayTime, string pNextWnd )
	{
		yield return new WaitForSeconds(fDelayTime);
		
		Vector3 MoveDis = new Vector3( -670.0f, 0, 0 );
		Vector3 StartPos = new Vector3(0.0f, m_SubList[nIndex].transform.localPosition.y, m_SubList[nIndex].transform.localPosition.z);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_SubList[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_SubList[nIndex].transform.localPosition = StartPos + MoveDis;
		
		if(nIndex == 0)
		{
			StartCoroutine( SubTitleLeave( pNextWnd ) );
		}	
	}
	
	
	/// <summary>
	/// Slides the title in from the left and the page in from the right over the same duration,
	/// then releases the lock; this finishes the opening started by ContentOpen.
	/// </summary>
	IEnumerator ContentOpenEffect()
	{
		Vector3 TitleMoveDis = new Vector3( -370.0f, 0, 0 );
		Vector3 MenuMoveDis = new Vector3( 700.0f, 0, 0 );
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_ContentTitle.transform.position = m_ContentTitleStartPos + TitleMoveDis * (1.0f - fFactor);
			m_ContentMenu.transform.position = m_ContentMenuStartPos + MenuMoveDis * (1.0f - fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_ContentTitle.transform.position = m_ContentTitleStartPos;
		m_ContentMenu.transform.position = m_ContentMenuStartPos;
		
		m_MenuLock = false;
	}

	/// <summary>
	/// Reverses ContentOpenEffect, hides the page and routes: "Back" reopens the sub level, and any
	/// other name leaves the help screen.
	/// </summary>
	IEnumerator ContentLeave(string pNextWnd)
	{
		Vector3 TitleMoveDis = new Vector3( -370.0f, 0, 0 );
		Vector3 MenuMoveDis = new Vector3( 700.0f, 0, 0 );

		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_ContentTitle.transform.position = m_ContentTitleStartPos + TitleMoveDis * fFactor;
			m_ContentMenu.transform.position = m_ContentMenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_ContentTitle.transform.position = m_ContentTitleStartPos + TitleMoveDis;
		m_ContentMenu.transform.position = m_ContentMenuStartPos + MenuMoveDis;

		// Cleared before SubOpen is called below, since SubOpen returns early while the lock is
		// set.
		m_MenuLock = false;
		
		m_ContentTitle.SetActive( false );
		m_ContentMenu.SetActive( false );
		
		switch(pNextWnd)
		{
		case "Back":
			SubOpen();
			break;
		default:
				m_SetWndControll.m_MainScreenControll.LoadNextWnd( pNextWnd );
				Destroy( m_SetWndControll.gameObject );
				break;	
		}
	}
	#endregion
}
