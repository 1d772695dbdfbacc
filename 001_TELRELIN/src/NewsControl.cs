/*
 * Runs a news screen built from the player's government list. Open records the title, menu and
 * message start positions, shifts them off-screen, builds one button per list entry, slides the
 * title and menu in, and sends the highest government ID to the server. Touching a button hides
 * the others, moves it to the panel's clip centre and slides the message in. Going back reverses
 * that chain, or, from the list, slides everything out and returns to whichever of the maid or
 * settings window is set. Leave and NewsTouch ignore calls while m_MenuLock is set, and the final
 * coroutine of each animation chain clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewsControl : MonoBehaviour
{

	/// <summary>
	/// NewsTouch sets NEWSMESSAGE and NewsBack returns to MAIN; TouchBack and ChangeScene branch on
	/// it.
	/// </summary>
	public enum Scene
	{
		MAIN,
		NEWSMESSAGE,
	}
	#region object

	public GameObject m_NewsTitle;
	public GameObject m_NewsMenu;
	public GameObject m_NewsMessage;
	public GameObject m_NewsList;
	public GameObject m_ScrollBarObj;
	/// <summary>
	/// Button picked by NewsTouch; NewsEnd and NewsMsgChangeEffect read it, so a message must have
	/// been opened first.
	/// </summary>
	private GameObject m_NowNews;

	public UIPanel m_NewsPanel;
	public UIDraggablePanel m_ContentPanel;

	/// <summary>
	/// On-screen positions captured by Init; each slide animation adds its offset to these.
	/// </summary>
	private Vector3 m_NewsTitleStartPos = Vector3.zero;
	private Vector3 m_NewsMenuStartPos = Vector3.zero;
	private Vector3 m_NewsMessageStartPos = Vector3.zero;
	/// <summary>
	/// Local position of the touched button before it moved, so it can be returned to its list slot
	/// on close.
	/// </summary>
	private Vector3 m_NewsBtnPos = Vector3.zero;

	#endregion

	public MaidWndControll m_MaidWndControll;
	public SetWndControll m_SetWndControll;

	public NewsMessageSet m_NewsMessageSet;

	#region value
	private bool m_MenuLock = false;
	public Scene m_NowScene = Scene.MAIN;
	#endregion

	#region const value
	/// <summary>
	/// Duration in seconds of every slide: with 0.1, a frame 0.05 s in gives fFactor 0.5.
	/// </summary>
	public float m_fMoveTimeDelta = 0.05f;
	public float m_fMoveSpeed = 0.1f;
	#endregion

	#region function

	/// <summary>
	/// Keyed by index into m_GovernmentList.Values, so a key can be passed straight to NewsTouch.
	/// </summary>
	private SortedList<int, GameObject> m_NewsDataList = new SortedList<int, GameObject>();
	
	
	/// <summary>
	/// From the message view this skips the lock and always destroys the calling window, since
	/// bIsDestory is true.
	/// </summary>
	public void ChangeScene(string pNextWnd)
	{
		switch(m_NowScene)
		{
		case Scene.MAIN:
			this.Leave(pNextWnd);
			break;
		case Scene.NEWSMESSAGE:
			StartCoroutine(this.NewsMsgChangeEffect(pNextWnd, true));
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Both states go through NewsBack, which chooses by m_NowScene.
	/// </summary>
	public void TouchBack()
	{
		switch(m_NowScene)
		{
		case Scene.MAIN:
			NewsBack();
			break;
		case Scene.NEWSMESSAGE:
			NewsBack();
			break;
		default:
			break;
			
		}
	}

	/// <summary>
	/// The offsets equal the move distances in NewsOpen and NewsMessageOpen, so each slide-in
	/// starts exactly where Init left the object.
	/// </summary>
	private void Init()
	{
		m_NewsTitleStartPos = m_NewsTitle.transform.position;
		m_NewsMenuStartPos = m_NewsMenu.transform.position;
		m_NewsMessageStartPos = m_NewsMessage.transform.position;

		m_NewsTitle.transform.position += new Vector3(-370,0,0);
		m_NewsMenu.transform.position += new Vector3(0,-800,0);
		m_NewsMessage.transform.position += new Vector3(-670,0,0);
	}

	/// <summary>
	/// Restores on-screen positions so a later Init captures correct start positions again.
	/// </summary>
	private void Resume()
	{
		m_NewsTitle.SetActive(false);
		m_NewsMenu.SetActive(false);
		m_NewsMessage.SetActive(false);
		
		m_NewsTitle.transform.position =  m_NewsTitleStartPos;
		m_NewsMenu.transform.position = m_NewsMenuStartPos;
		m_NewsMessage.transform.position = m_NewsMessageStartPos;
	}

	public void Open()
	{
		m_NowScene = Scene.MAIN;
		// Init must run before NewsOpen, which animates from the positions it stores.
		this.Init();
		m_NewsTitle.SetActive(true);
		m_NewsMenu.SetActive(true);
		this.LoadNews();
		StartCoroutine(NewsOpen());
		GData.PlayerParams.m_lgovernment = GData.PlayerParams.GetGovernmentMaxID();
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UpdateGovernment() { lgovernment = GData.PlayerParams.m_lgovernment });
		//新聞既読送信
		GData.PostMessage(TELRELIN.Tasks.Base.TaskType.NetworkTask, 20004, null);
	}

	private void Leave(string pNextWnd)
	{
		if(m_MenuLock == true)
		{
			return;
		}
		m_MenuLock = true;
		StartCoroutine(NewsLeave(pNextWnd));
	}

	/// <summary>
	/// Builds buttons newest first: with 3 entries, i=0 gets index 2 at y 0, i=1 index 1 at -155,
	/// i=2 index 0 at -310.
	/// </summary>
	private void LoadNews()
	{
		int nCount = 0;
		int governmentCout = GData.PlayerParams.m_GovernmentList.Count;
		m_NewsDataList.Clear();
		nCount = governmentCout;


		for(int i = 0;i < nCount;i++)
		{
			GameObject LoadNewsBtn = Instantiate(Resources.Load("THSGUIEx/MaidWnd/NewsBtn")) as GameObject;

			LoadNewsBtn.transform.parent = m_NewsList.transform;
			LoadNewsBtn.transform.localPosition = new Vector3(0,-155*i,0);

			//NewsBtnSet
			NewsBtnSet LoadNewsBtnSet = LoadNewsBtn.GetComponent<NewsBtnSet>();
			// Same index used as the dictionary key below.
			LoadNewsBtnSet.m_nGovernmentNumber = governmentCout - i - 1;
			
			switch(GData.g_ServerType)
			{
				case GData.SERVERTYPE.JP_TEST:
				case GData.SERVERTYPE.JP:
					LoadNewsBtnSet.m_Picture.atlas = 
						GData.dataLoadManager.LoadObject("Data/government_jp/government_jp").GetComponent<UIAtlas>();
					break;
				case GData.SERVERTYPE.CN_TEST:
				case GData.SERVERTYPE.CN:
					LoadNewsBtnSet.m_Picture.atlas = 
						GData.dataLoadManager.LoadObject("Data/government_cn/government_cn").GetComponent<UIAtlas>();
					break;
				default:
					LoadNewsBtnSet.m_Picture.atlas = 
						GData.dataLoadManager.LoadObject("Data/government/government").GetComponent<UIAtlas>();
					break;
			}
			
			// Falls back to sprite "1" when the entry's uPic has no sprite in the chosen atlas.
			if(LoadNewsBtnSet.m_Picture.atlas.GetSprite(GData.PlayerParams.m_GovernmentList.Values[governmentCout-i-1].uPic.ToString()) != null)
			{
				LoadNewsBtnSet.m_Picture.spriteName = GData.PlayerParams.m_GovernmentList.Values[governmentCout-i-1].uPic.ToString();
			}
			else
			{
				LoadNewsBtnSet.m_Picture.spriteName = "1";
			}
			
			
			
			LoadNewsBtnSet.m_NewsControl = this;
			m_NewsDataList.Add(governmentCout - i - 1, LoadNewsBtn);
		}
	}

	/// <summary>
	/// From the list this leaves to the previous window; from a message it closes the message
	/// without leaving.
	/// </summary>
	private void NewsBack()
	{
		if(m_NowScene == Scene.MAIN)
		{
			Leave("Back");
		}
		else
		{
			m_NowScene = Scene.MAIN;
			NewsEnd();
		}
	}

	/// <summary>
	/// nNumber indexes m_GovernmentList.Values and is a key of m_NewsDataList; the lock is cleared
	/// only when NewsMessageOpen finishes.
	/// </summary>
	public void NewsTouch(int nNumber)
	{
		if(m_MenuLock == true)
		{
			return;
		}
		m_MenuLock = true;
		m_NowScene = Scene.NEWSMESSAGE;
		NGUITools.SetActive(m_NewsMessage, true);
		TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GOVERNMENT_DATA tempdata = GData.PlayerParams.m_GovernmentList.Values[nNumber];
		m_NewsMessageSet.m_Title.text = tempdata.title;
		m_NewsMessageSet.m_Content.text = tempdata.content;


		foreach(int nKey in m_NewsDataList.Keys)
		{
			if(nKey != nNumber)
			{
				m_NewsDataList[nKey].SetActive(false);
			}
		}
		m_NowNews = m_NewsDataList[nNumber];
		// Disables the open button's collider so it cannot be touched again while moved.
		BoxCollider NewsBoxCollider = m_NowNews.GetComponentInChildren<BoxCollider>();
		NewsBoxCollider.enabled = false;


		m_NewsBtnPos = m_NowNews.transform.localPosition;
		// Moves the button to the panel's clip centre y; IsOpen true chains into NewsMessageOpen.
		StartCoroutine(NewsBtnMove(m_NowNews, new Vector3(0,m_NewsPanel.clipRange.y,0), true));
	}

	/// <summary>
	/// Resets the list scroll to its start, then closes the message; NewsMessageClose chains into
	/// NewsBtnMove, which reactivates all buttons and unlocks.
	/// </summary>
	private void NewsEnd()
	{
		BoxCollider NewsBoxCollider = m_NowNews.GetComponentInChildren<BoxCollider>();
		NewsBoxCollider.enabled = true;
		m_ScrollBarObj.SetActive(true);
		
		m_ContentPanel.SetDragAmount(0f, 0f, false);
		StartCoroutine(NewsMessageClose());
	}

	#region coroutine

	IEnumerator NewsOpen()
	{
		Vector3 NewsMenuMoveDis = new Vector3(0,-800,0);
		Vector3 NewsTitleMoveDis = new Vector3(-370,0,0);
		float fStartTime = Time.time;
		// fFactor rises from 0 toward 1, so at 0.5 the menu is at start plus (0,-400,0).
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_NewsMenu.transform.position = m_NewsMenuStartPos + NewsMenuMoveDis * (1-fFactor);
			m_NewsTitle.transform.position = m_NewsTitleStartPos + NewsTitleMoveDis * (1-fFactor);
			yield return new WaitForEndOfFrame();
		}
		// The loop exits before fFactor reaches 1, so the end positions are set explicitly.
		m_NewsMenu.transform.position = m_NewsMenuStartPos;
		m_NewsTitle.transform.position = m_NewsTitleStartPos;
		
		if(m_MaidWndControll != null && GData.PlayerParams.m_GovernmentList.Count > 0)
		{
			// Only when opened from the maid window, the newest notice (last list index) opens
			// right after the slide-in. An empty list opens nothing, since -1 is not a key in
			// m_NewsDataList.
			this.NewsTouch(GData.PlayerParams.m_GovernmentList.Count-1);
		}
		yield break;
	}

	/// <summary>
	/// Reverse of NewsOpen; afterwards Resume hides the panels and resets their positions before
	/// the next window is chosen.
	/// </summary>
	IEnumerator NewsLeave(string pNextWnd)
	{
		Vector3 NewsMenuMoveDis = new Vector3(0,-800,0);
		Vector3 NewsTitleMoveDis = new Vector3(-370,0,0);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_NewsMenu.transform.position = m_NewsMenuStartPos + NewsMenuMoveDis * fFactor;
			m_NewsTitle.transform.position = m_NewsTitleStartPos + NewsTitleMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_NewsMenu.transform.position = m_NewsMenuStartPos + NewsMenuMoveDis;
		m_NewsTitle.transform.position = m_NewsTitleStartPos + NewsTitleMoveDis;
		this.Resume();
		m_MenuLock = false;
		switch(pNextWnd)
		{
			// Reopens the maid or settings window and destroys only this news object.
			case "Back":
				if(m_MaidWndControll != null)
				{
					m_MaidWndControll.StartOpen();
					Destroy(this.gameObject);
				}
				else if(m_SetWndControll != null)
				{
					m_SetWndControll.Open();
					Destroy(this.gameObject);
				}
				break;
			default:
				// Any other name asks that window's main screen to load pNextWnd and destroys the
				// window's object.
				if(m_MaidWndControll != null)
				{
					m_MaidWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
					Destroy(m_MaidWndControll.gameObject);
				}
				else if(m_SetWndControll != null)
				{
					m_SetWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
					Destroy(m_SetWndControll.gameObject);	
				}
				
				break;
		}
		yield break;
	}

	/// <summary>
	/// Lerps in local space. Opening chains to the message slide, and closing reactivates every
	/// button and clears the lock.
	/// </summary>
	IEnumerator NewsBtnMove(GameObject Obj,Vector3 ToPosition,bool IsOpen)
	{
		Vector3 StartPos = Obj.transform.localPosition;
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			Obj.transform.localPosition = Vector3.Lerp(StartPos,ToPosition,fFactor);
			yield return new WaitForEndOfFrame();
		}
		
		Obj.transform.localPosition = ToPosition;
		if(IsOpen ==true )
		{
			StartCoroutine(NewsMessageOpen());
		}
		else
		{
			foreach(GameObject News in m_NewsDataList.Values)
			{
				NGUITools.SetActive(News,true);
			}
			m_MenuLock = false;
		}
		yield break;
	}

	IEnumerator NewsMessageOpen()
	{
		Vector3 MoveDis = new Vector3(-670,0,0);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_NewsMessage.transform.position = m_NewsMessageStartPos + MoveDis * (1 - fFactor);
			yield return new WaitForEndOfFrame();
		}
		// The lock is released at the end of the open chain, once the message is fully in.
		m_MenuLock = false;
		m_NewsMessage.transform.position = m_NewsMessageStartPos;
		yield break;
	}

	IEnumerator NewsMessageClose()
	{
		Vector3 MoveDis = new Vector3(-670,0,0);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_NewsMessage.transform.position = m_NewsMessageStartPos + MoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_NewsMessage.transform.position = m_NewsMessageStartPos + MoveDis;

		m_NewsMessage.SetActive(false);
		StartCoroutine(NewsBtnMove(m_NowNews, m_NewsBtnPos, false));
		yield break;
	}

	/// <summary>
	/// Slides the title, message and open button 700 left together; the settings window is checked
	/// first, and this object is destroyed in every case.
	/// </summary>
	IEnumerator NewsMsgChangeEffect(string pNextWnd, bool bIsDestory)
	{
		Vector3 NewsTitleMoveDis = new Vector3(-370,0,0);
		Vector3 MoveDis = new Vector3(-700,0,0);
		// Uses world position, unlike NewsBtnMove, because the offset is applied to world
		// positions here.
		Vector3 NewsStartPos = m_NowNews.transform.position;
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_NewsTitle.transform.position = m_NewsTitleStartPos + NewsTitleMoveDis * fFactor;
			m_NewsMessage.transform.position = m_NewsMessageStartPos + MoveDis * fFactor;
			m_NowNews.transform.position = NewsStartPos + MoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_NewsTitle.transform.position = m_NewsTitleStartPos + NewsTitleMoveDis;
		m_NewsMessage.transform.position = m_NewsMessageStartPos + MoveDis;
		m_NowNews.transform.position = NewsStartPos + MoveDis;
		if(m_SetWndControll != null)
		{
			m_SetWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
			Destroy(m_SetWndControll.gameObject);		
		}
		else
		if(m_MaidWndControll != null)
		{
			if(bIsDestory == true)
			{
				m_MaidWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
				Destroy(m_MaidWndControll.gameObject);
			}
			else
			{
				m_MaidWndControll.StartOpen();
			}
		}
		Destroy(this.gameObject);
		yield break;
	}
	#endregion
	#endregion
}
