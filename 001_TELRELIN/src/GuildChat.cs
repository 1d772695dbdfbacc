/*
 * Runs the guild message board: a list of post rows, a reply view for one post, and a form for new
 * posts. LoadChat and LoadReply rebuild the rows from GData.PlayerParams.m_GuildMsgList. Open,
 * Leave and OpenReply start coroutines that slide buttons and rows over m_fMoveSpeed seconds.
 * m_MenuLock blocks new actions while an animation or request is running; coroutines, reloads,
 * server responses and dialog callbacks clear it. m_NowScene decides what TouchBack, ChangeScene
 * and ChatMove do.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class GuildChat : MonoBehaviour {

	public GameObject	m_ChatBack;
	public GameObject	m_ChatPost;

	public GameObject	m_NewPost;
	public GameObject	m_Reply;

	public UIPanel		m_ChatPanel;
	public GameObject	m_ChatGrid;
	public UIPanel		m_ReplyPanel;
	public GameObject	m_ReplyGrid;

	public UIInput		m_NewChatTitle;
	public UIInput		m_NewChatContent;

	public UIInput		m_ReplyLabel;

	public GameObject	m_DelPost;

	private	Vector3		ChatTitleStartPos;
	private	Vector3		ChatBackStartPos;
	private	Vector3		ChatPostStartPos;

	private	Vector3		PositionRecord;

	/// <summary>
	/// Extra start delay per row index, so rows slide one after another.
	/// </summary>
	public	float		m_fMoveTimeDelta	= 0.05f;

	/// <summary>
	/// Length of every slide animation in seconds; each coroutine divides elapsed time by it to get
	/// a 0..1 factor.
	/// </summary>
	public	float		m_fMoveSpeed		= 0.1f;

	/// <summary>
	/// TIP is set while the delete-confirmation dialog is open, so TouchBack and ChangeScene ignore
	/// input then.
	/// </summary>
	public  enum Scene
	{
		MAIN=0,
		REPLY,
		NEWCHAT,
		TIP
	}

	private List<ChatSet> m_ChatList		= new List<ChatSet>();
	private List<ChatReplySet> m_ReplyList	= new List<ChatReplySet>();

	/// <summary>
	/// Key at the last position of m_GuildMsgList as of the last LoadChat; Open sends it in
	/// C2M_ReadPost, so it stays 0 until LoadChat has run once.
	/// </summary>
	private	long lMaxPostID					= 0;

	public	MyGuildControl	m_MyGuildControl;
	
	private	ChatSet	m_NowReadPost;

	/// <summary>
	/// Set when an animation or network request starts and cleared when it ends, so taps can't
	/// start a second one on top.
	/// </summary>
	private	bool	m_MenuLock				= false;

	public	Scene	m_NowScene				= Scene.MAIN; 

	/// <summary>
	/// Only the main list can leave for another window; in the other scenes the request is ignored.
	/// </summary>
	public void ChangeScene(string pNextWnd)
	{
		switch ( m_NowScene ) 
		{
		case Scene.MAIN:
			Leave(pNextWnd);
			break;
		case Scene.REPLY:
			break;
		case Scene.NEWCHAT:
			break;
		case Scene.TIP:
			break;
		}
	}

	public void TouchBack()
	{
		switch ( m_NowScene ) 
		{
		case Scene.MAIN:
			Back();
			break;
		case Scene.REPLY:
			Back();
			break;
		case Scene.NEWCHAT:
			CancelNewChat();
			break;
		case Scene.TIP:
			break;
		}
	}

	/// <summary>
	/// Records the buttons' resting positions, then pushes them 370 units off each side so
	/// ChatTitleOpen can slide them back in.
	/// </summary>
	private void Init()
	{
		ChatBackStartPos	= m_ChatBack.transform.position;
		ChatPostStartPos	= m_ChatPost.transform.position;

		m_ChatBack.transform.position += new Vector3( -370f, 0f, 0f);

		m_ChatPost.transform.position += new Vector3( 370f, 0f, 0f);
	}

	/// <summary>
	/// Puts the buttons back at their resting positions after hiding, so the next Init records real
	/// resting positions and not off-screen ones.
	/// </summary>
	private void Resume()
	{
		gameObject.SetActive(false);

		m_ChatBack.transform.position	= ChatBackStartPos;
		m_ChatPost.transform.position	= ChatPostStartPos;
	}

	public void Open()
	{
		if ( m_MenuLock )
			return;

		m_MenuLock = true;

		m_NowScene = Scene.MAIN;

		// Rows are shifted 670 units left before the object is shown, so they start hidden and
		// ChatMenuOpen brings them in.
		Init();
		
		foreach (ChatSet chat in m_ChatList) 
		{
			chat.gameObject.transform.localPosition	+= new Vector3( -670f, 0f, 0f);
		}

		gameObject.SetActive(true);

		StartCoroutine( ChatTitleOpen() );
		
		// Row i waits i × m_fMoveTimeDelta; with 0.05 the fourth row (i = 3) starts 0.15 s after
		// the first.
		for ( int i = 0; i < m_ChatList.Count; i++ )
			StartCoroutine( ChatMenuOpen( i, m_fMoveTimeDelta * i ) );

		NetworkTask.PostPacket( new C2M_ReadPost(){ lGuildID = GData.PlayerParams.m_Guild.lUniqueID, lReadPostID = lMaxPostID } );
	}


	public void LoadChat()
	{
		m_MenuLock = false;
		
		// Moves the panel by its clip offset and then zeroes the offset, so the list opens
		// unscrolled.
		m_ChatPanel.transform.localPosition += new Vector3( m_ChatPanel.clipRange.x, m_ChatPanel.clipRange.y, 0 );
		
		m_ChatPanel.clipRange = new Vector4( 0, 0, m_ChatPanel.clipRange.z, m_ChatPanel.clipRange.w );
		
		m_ChatList.Clear();
		
		for ( int i = 0; i < m_ChatGrid.transform.childCount ; i++ )
		{
			Destroy( m_ChatGrid.transform.GetChild(i).gameObject );
		}
		
		// Destroy only takes effect at the end of the frame, so the old rows are also detached now
		// and the new rows become the grid's only children.
		m_ChatGrid.transform.DetachChildren();
		
		// Walks the entries from the last position to the first, so the last entry ends up at the
		// top row (y = 0). With 3 entries, i = 2 goes to y = 0, i = 1 to y = -130 and i = 0 to y =
		// -260.
		for ( int i = GData.PlayerParams.m_GuildMsgList.Count - 1; i >= 0 ; i-- )
		{
			long lKey = GData.PlayerParams.m_GuildMsgList.Keys[i];

			if ( i ==  GData.PlayerParams.m_GuildMsgList.Count - 1 )
				lMaxPostID = lKey;

			// Each entry holds a list of messages; the row shows the one whose lPostID matches the
			// entry key, and entries without one are skipped.
			M2C_DB_GUILDMSG_DATA data = GData.PlayerParams.m_GuildMsgList.Values[i].Find( x => x.lPostID.Equals(lKey) );

			if ( data == null )
				continue;

			ChatSet Chat			= new ChatSet();
			Object ui				= Instantiate( Resources.Load("THSGUIEx/GuildWnd/Chat") );
			GameObject ChatObject	= ui as GameObject;
			Chat					= ChatObject.GetComponent<ChatSet>();
			Chat.gameObject.transform.parent		= m_ChatGrid.transform;
			Chat.gameObject.transform.localPosition	= new Vector3( 0f, -130f * (GData.PlayerParams.m_GuildMsgList.Count - 1 - i), 0f );

			Chat.SetData( data );

			m_ChatList.Add( Chat );
			Chat.m_GuildChat = this;
		}

		
	}

	private void Leave( string pNextWnd )
	{
		if ( m_MenuLock )
			return;

		m_MenuLock = true;

		if ( m_ChatList.Count > 0 )
		{
			// Converts the scroll offset into the index of the first visible row, with 130 units
			// per row; iMax is five rows further down.
			int iMin = (int)( m_ChatPanel.clipRange.y / -130 );

			int iMax = (int)( m_ChatPanel.clipRange.y / -130) + 5;

			float fdelay = 0;

			// Rows below the view leave at once, rows in view leave bottom-up, and rows above the
			// view wait longest. With clipRange.y = -260, iMin = 2 and iMax = 7: row 10 waits 0,
			// row 5 waits 2 × m_fMoveTimeDelta, and row 1 waits 5 × m_fMoveTimeDelta. When
			// clipRange.y is at or below zero, row 0 always gets the largest delay. Row 0 is the
			// one that starts ChatTitleLeave.
			for ( int i = m_ChatList.Count - 1; i >= 0; i-- )
			{
				if ( i < iMin )
					fdelay = m_fMoveTimeDelta * 5;
				else if ( i > iMax )
					fdelay = m_fMoveTimeDelta * 0;
				else
					fdelay = m_fMoveTimeDelta * ( iMax - i );

				StartCoroutine( ChatMenuLeave( i, pNextWnd, fdelay ) );
			}
		}
		else
		{
			StartCoroutine( ChatTitleLeave(pNextWnd) );
		}
	}

	/// <summary>
	/// From the reply view this sets MAIN first, so ChatMove reads the scene and slides the post
	/// back down instead of up.
	/// </summary>
	private void Back()
	{
		if ( m_NowScene == Scene.MAIN )
		{
			Leave("Back");
		}
		else
		{
			m_NowScene = Scene.MAIN;

			m_ReplyLabel.text	= m_ReplyLabel.defaultText;

			m_Reply.SetActive(false);

			StartCoroutine( ChatMove( m_NowReadPost.gameObject ) );
		}
	}

	/// <summary>
	/// Fills both inputs with text from the string table and uses the same text as their default,
	/// which CancelNewChat and NewChatResponse restore.
	/// </summary>
	private void NewChat()
	{
		m_NewChatTitle.defaultText	= _GAMEDATA_<uint,_STRINGDATA_>.GetData(1290).pString;
		m_NewChatTitle.text			= _GAMEDATA_<uint,_STRINGDATA_>.GetData(1290).pString;
		m_NewChatContent.defaultText= _GAMEDATA_<uint,_STRINGDATA_>.GetData(1291).pString;
		m_NewChatContent.text		= _GAMEDATA_<uint,_STRINGDATA_>.GetData(1291).pString;

		m_NowScene					= Scene.NEWCHAT;

		m_NewPost.SetActive(true);
	}

	private void SendNewChat()
	{
		if ( m_MenuLock )
			return;

		// Filtered words stop the send before the lock is taken; both dialog buttons call
		// IsCancel.
		if( _FILTERDATA_.IsFilterWord(m_NewChatTitle.text) || _FILTERDATA_.IsFilterWord(m_NewChatContent.text) )
		{
			CommonAskWnd.CreateCommonAskWnd( string.Empty, _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString,	IsCancel,	IsCancel );
			return;
		}

		m_MenuLock = true;

		C2M_PostGuildMsg Send 		= new C2M_PostGuildMsg();

		// A post ID of 0 with bIsPost true asks for a new thread; ReplyPost sends the thread's own
		// ID with bIsPost false.
		Send.lPostID				= 0;

		Send.lGuildID				= GData.PlayerParams.m_Guild.lUniqueID;
		
		Send.pTitle					= m_NewChatTitle.text;
		
		Send.pContent				= m_NewChatContent.text;

		Send.bIsPost				= true;

		NetworkTask.PostPacket( Send, this );
	}

	private void CancelNewChat()
	{
		m_NowScene					= Scene.MAIN;

		m_NewChatTitle.text			= m_NewChatTitle.defaultText;
		m_NewChatContent.text		= m_NewChatContent.defaultText;
		
		m_NewPost.SetActive(false);
	}

	/// <summary>
	/// Handles the result of both new posts and replies. In the reply view it resets the input,
	/// refreshes the open post row and reloads replies; LoadReply releases the lock. Otherwise it
	/// closes the form and rebuilds the list.
	/// </summary>
	public void NewChatResponse()
	{
		if ( m_NowScene != Scene.REPLY ) 
		{
			m_MenuLock					= false;

			m_NowScene					= Scene.MAIN;

			m_NewChatTitle.text			= m_NewChatTitle.defaultText;
			m_NewChatContent.text		= m_NewChatContent.defaultText;
			
			m_NewPost.SetActive(false);

			LoadChat();
		}
		else
		{
			m_ReplyLabel.text			= m_ReplyLabel.defaultText;

			m_NowReadPost.SetData( m_NowReadPost.MsgData );

			LoadReply();
		}


	}

	public void OpenReply( ChatSet Msg )
	{
		if ( m_MenuLock )
			return;

		m_MenuLock = true;

		m_NowScene	= Scene.REPLY;

		m_NowReadPost = Msg;

		m_ChatPost.SetActive(false);

		// The delete button appears for the post's author or when the member's cType is above 1.
		if ( Msg.MsgData.pPostName == GData.PlayerParams.m_pName || GData.PlayerParams.m_Member.cType > 1 )
			m_DelPost.SetActive(true);
		else
			m_DelPost.SetActive(false);
		
		m_ReplyLabel.defaultText = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1292).pString;
		m_ReplyLabel.text		 = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1292).pString;

		LoadReply();

		PositionRecord		= m_NowReadPost.gameObject.transform.position;

		// Turns off the post's collider so the open post can't be tapped again; ChatMove turns it
		// back on after returning.
		BoxCollider Box		= m_NowReadPost.gameObject.GetComponentInChildren<BoxCollider>();

		Box.enabled			= false;

		// Every row is hidden and only the chosen one is shown again, so it slides alone into the
		// header spot.
		for ( int i = 0; i < m_ChatGrid.transform.childCount ; i++ )
			m_ChatGrid.transform.GetChild(i).gameObject.SetActive(false);

		m_NowReadPost.gameObject.SetActive(true);

		StartCoroutine( ChatMove( m_NowReadPost.gameObject ) );
	}

	private void LoadReply()
	{
		m_MenuLock = false;

		m_ReplyPanel.transform.localPosition	+= new Vector3( m_ReplyPanel.clipRange.x, m_ReplyPanel.clipRange.y, 0 );

		m_ReplyPanel.clipRange			= new Vector4( 0, 0, m_ReplyPanel.clipRange.z, m_ReplyPanel.clipRange.w );

		m_ReplyList.Clear();

		for ( int i = 0; i < m_ReplyGrid.transform.childCount ; i++ )
		{
			Destroy( m_ReplyGrid.transform.GetChild(i).gameObject );
		}

		m_ReplyGrid.transform.DetachChildren();

		// A post with no entry left in m_GuildMsgList shows an empty reply list.
		M2C_DB_GUILDMSG_DATA[] Replys = new M2C_DB_GUILDMSG_DATA[0];

		if ( GData.PlayerParams.m_GuildMsgList.ContainsKey( m_NowReadPost.MsgData.lPostID ) )
			Replys = GData.PlayerParams.m_GuildMsgList[ m_NowReadPost.MsgData.lPostID ].ToArray();
		else
			Replys = new M2C_DB_GUILDMSG_DATA[0];

		// Replies are shown oldest first by lPostTime; each row sits 150 units below the previous
		// one and gets a 1-based number.
		System.Array.Sort( Replys, delegate( M2C_DB_GUILDMSG_DATA x, M2C_DB_GUILDMSG_DATA y )
		                  {
			return x.lPostTime.CompareTo( y.lPostTime );
		});

		for ( int i = 0; i < Replys.Length; i++ )
		{
			ChatReplySet Chat		= new ChatReplySet();
			Object ui				= Instantiate( Resources.Load("THSGUIEx/GuildWnd/ChatReply") );
			GameObject ChatObject	= ui as GameObject;
			Chat					= ChatObject.GetComponent<ChatReplySet>();
			Chat.gameObject.transform.parent		= m_ReplyGrid.transform;
			Chat.gameObject.transform.localPosition	= new Vector3( 0f, -150 * i, 0f );
			
			Chat.SetData( Replys[i], i + 1 );

			Chat.m_GuildChat = this;
		}
	}

	private void ReplyPost()
	{
		int nReplyCount = GData.PlayerParams.m_GuildMsgList[ m_NowReadPost.MsgData.lPostID ].Count;

		if ( m_MenuLock )
			return;
		
		m_MenuLock = true;

		// Replies are sent only while the thread holds fewer than 100 messages; otherwise a dialog
		// appears and both buttons call IsCancel to release the lock.
		if ( nReplyCount < 100 ) 
		{
			C2M_PostGuildMsg Send 		= new C2M_PostGuildMsg();
			
			Send.lPostID				= m_NowReadPost.MsgData.lPostID;
			
			Send.lGuildID				= GData.PlayerParams.m_Guild.lUniqueID;
			
			Send.pTitle					= m_NowReadPost.MsgData.pPostTitle;
			
			Send.pContent				= m_ReplyLabel.text;

			Send.bIsPost				= false;
			
			NetworkTask.PostPacket( Send );
		}
		else
		{
			CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint,_STRINGDATA_>.GetData(1239).pString, IsCancel, IsCancel );
		}
	}

	private void DelPost()
	{
		m_NowScene	= Scene.TIP;

		CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint,_STRINGDATA_>.GetData(1224).pString, IsDelPostOK, IsDelPostCancel );
	}

	/// <summary>
	/// Sends the open post's ID together with its lUniqueID; DelPosResponse tells a whole-thread
	/// delete from a single-reply delete by comparing these two values.
	/// </summary>
	private bool IsDelPostOK()
	{
		m_NowScene				= Scene.REPLY;

		C2M_DelMsg send			= new C2M_DelMsg();

		send.lPostID			= m_NowReadPost.MsgData.lPostID;

		send.lUniqueID			= m_NowReadPost.MsgData.lUniqueID;

		send.lGuildID			= GData.PlayerParams.m_Guild.lUniqueID;

		SendDelMsg( send );

		return true;
	}

	private bool IsDelPostCancel()
	{
		m_NowScene				= Scene.REPLY;

		return true;
	}

	public void DelPosResponse( M2C_DelMsg protocol )
	{
		m_MenuLock = false;

		// Equal IDs mean the thread's root message was deleted, so the whole entry is dropped and
		// the view returns to the list.
		if( protocol.lUniqueID == protocol.lPostID )
		{
			m_NowScene			= Scene.MAIN;

			m_Reply.SetActive(false);

			m_ChatPost.SetActive(true);

			if ( GData.PlayerParams.m_GuildMsgList.ContainsKey( protocol.lPostID ) )
				GData.PlayerParams.m_GuildMsgList.Remove( protocol.lPostID );

			LoadChat();
		}
		else if ( GData.PlayerParams.m_GuildMsgList.ContainsKey( protocol.lPostID ) )
		{
			int index = GData.PlayerParams.m_GuildMsgList[ protocol.lPostID ].FindIndex( x => x.lUniqueID.Equals( protocol.lUniqueID ) );

			if ( index >= 0 )
			{
				GData.PlayerParams.m_GuildMsgList[ protocol.lPostID ].RemoveAt( index );

				m_NowReadPost.SetData( m_NowReadPost.MsgData );

				LoadReply();
			}
		}
		else
		{
			m_NowScene			= Scene.MAIN;

			m_Reply.SetActive(false);

			LoadChat();
		}
	}

	public void SendDelMsg( C2M_DelMsg send )
	{
		if ( m_MenuLock )
			return;

		m_MenuLock = true;

		NetworkTask.PostPacket( send, this );
	}

	/// <summary>
	/// Dialog callback that only releases the lock; returning true is handed back to CommonAskWnd.
	/// </summary>
	private bool IsCancel()
	{
		m_MenuLock = false;
		
		return true;
	}

	private void OnTimeout()
	{
		m_MenuLock = false;
	}

	private IEnumerator ChatTitleOpen()
	{
		Vector3 BackMoveDis		= new Vector3( -370f, 0f, 0f );
		Vector3 NewChatMoveDis	= new Vector3( 370f, 0f, 0f );

		// The factor runs from 0 to 1, so the buttons move from 370 units off-screen to their
		// resting place. The final assignments snap them exactly there, because the loop can end
		// before the factor reaches 1.
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed) 
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_ChatBack.transform.position	= ChatBackStartPos + BackMoveDis * (1.0f - fFactor);
			m_ChatPost.transform.position	= ChatPostStartPos + NewChatMoveDis * (1.0f - fFactor);
			
			yield return new WaitForEndOfFrame();
		}

		m_MenuLock						= false;

		m_ChatBack.transform.position	= ChatBackStartPos;
		m_ChatPost.transform.position	= ChatPostStartPos;

		yield break;
	}

	private IEnumerator ChatMenuOpen( int nIndex, float fDelayTime )
	{
		yield return new WaitForSeconds( fDelayTime );
		
		Vector3 MovDis		= new Vector3( -670f, 0f, 0f );
		// Rows rest at local x = 0; each row animates from x = -670 back to 0 and keeps its y and
		// z.
		Vector3 StartPos	= new Vector3( 0, m_ChatList[nIndex].gameObject.transform.localPosition.y, m_ChatList[nIndex].gameObject.transform.localPosition.z );
		
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed) 
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_ChatList[nIndex].gameObject.transform.localPosition					= StartPos + MovDis * (1.0f - fFactor);

			yield return new WaitForEndOfFrame();
		}
		
		m_ChatList[nIndex].gameObject.transform.localPosition						= StartPos;

		yield break;
	}

	private IEnumerator ChatTitleLeave( string pNextWnd )
	{
		Vector3 BackMoveDis	= new Vector3( -370f, 0f, 0f );
		Vector3 NewChatMoveDis	= new Vector3( 370f, 0f, 0f );
		
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed) 
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_ChatBack.transform.position	= ChatBackStartPos + BackMoveDis * fFactor;
			m_ChatPost.transform.position	= ChatPostStartPos + NewChatMoveDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}


		m_MenuLock = false;

		// Snaps to fully off-screen, hides the window through Resume, then opens the guild screen
		// for "Back" or loads the named window.
		m_ChatBack.transform.position	= ChatBackStartPos + BackMoveDis;
		m_ChatPost.transform.position	= ChatPostStartPos + NewChatMoveDis;

		Resume();

		switch ( pNextWnd ) 
		{
		case "Back":
			m_MyGuildControl.Open();
			break;
		default:
			m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.LoadNextWnd( pNextWnd );
			Destroy( m_MyGuildControl.m_GuildWndControl.m_FriendWndControll.gameObject );
			break;
		}

		yield break;
	}

	private IEnumerator ChatMenuLeave( int nIndex, string pNextWnd, float fDelayTime )
	{
		yield return new WaitForSeconds( fDelayTime );

		Vector3 MovDis		= new Vector3( -670f, 0f, 0f );
		Vector3 StartPos	= new Vector3( 0, m_ChatList[nIndex].gameObject.transform.localPosition.y, m_ChatList[nIndex].gameObject.transform.localPosition.z );

		float fStartTime = Time.time;

		while ( Time.time - fStartTime < m_fMoveSpeed) 
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_ChatList[nIndex].gameObject.transform.localPosition						= StartPos + MovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}

		m_ChatList[nIndex].gameObject.transform.localPosition	= StartPos + MovDis;

		// Row 0 has the longest delay in the usual case, so the buttons leave after the rows.
		if ( nIndex == 0 )
			StartCoroutine( ChatTitleLeave(pNextWnd) );

		yield break;
	}

	private IEnumerator ChatMove( GameObject Obj )
	{
		// Vertical distance between the post's position recorded in OpenReply and y = 210. If
		// PositionRecord.y = -50, the post moves 260 up, from -50 to 210, and later 260 down back
		// to -50.
		Vector3 MovDis		= new Vector3( 0, 210 - PositionRecord.y, 0 );

		Vector3 StartPos	= Obj.transform.position;
		
		float fStartTime = Time.time;
		
		while ( Time.time - fStartTime < m_fMoveSpeed) 
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			// The scene is read on every frame, so a change of m_NowScene during the slide
			// reverses its direction.
			if ( m_NowScene != Scene.REPLY ) 
				Obj.transform.position = StartPos - MovDis * fFactor;
			else
				Obj.transform.position = StartPos + MovDis * fFactor;

			yield return new WaitForEndOfFrame();
		}

		// When going back down, the post button, the collider and all rows come back; when going
		// up, the reply panel is shown.
		if( m_NowScene != Scene.REPLY ) 
		{
			m_ChatPost.SetActive(true);

			Obj.transform.position	= StartPos - MovDis;

			BoxCollider Box			= m_NowReadPost.gameObject.GetComponentInChildren<BoxCollider>();
			
			Box.enabled				= true;

			for( int i = 0; i < m_ChatGrid.transform.childCount; i++ )
				m_ChatGrid.transform.GetChild(i).gameObject.SetActive(true);
		}
		else
		{
			Obj.transform.position	= StartPos + MovDis;

			m_Reply.SetActive(true);
		}

		m_MenuLock = false;

		yield break;
	}
}
