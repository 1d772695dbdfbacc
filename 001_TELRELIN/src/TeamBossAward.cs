/*
 * Shows the rewards for the player's guild team boss fights and lets the player claim them. Open
 * builds one BossSD card per entry in MyTeamBosses, 600 units apart inside a clipped panel, plus a
 * row of page dots 30 units apart. SoloOpen shows a single card instead. Paging by drag, arrow or
 * dot all runs through the DragEffect coroutine, which slides the panel, keeps its clip range
 * aligned and then refreshes the labels for m_nNowBoss. m_MenuLock blocks repeated Back and claim
 * actions until a dialog, the award tip or a timeout releases it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class TeamBossAward : MonoBehaviour {
	public float m_fMoveSpeed = 0.1f;		//移動速度
	public float m_fDragSensitivity = 10.0f;	//拖曳敏感度 超過此值會判斷為是想翻頁
	public GameObject m_GetAward;
	public GameObject m_Egg;
	public UILabel m_BossData;
	public UILabel m_GuildHurt;
	public UILabel m_TotalTime;
	public UILabel m_YourHurt;
	public UILabel m_Crystal;
	public UILabel m_Reputation;
	public UILabel m_EggLabel;
	public GameObject m_AwardTip;
	public GameObject m_TipCrystal;
	public GameObject m_TipReputation;
	public AdventurerForShow m_Adventurer01;
	public AdventurerForShow m_Adventurer02;
	public UILabel m_CrystalLabel;
	public UILabel m_ReputationLabel;

	public GameObject m_Page;
	public GameObject m_LeftPageBtn;
	public GameObject m_RightPageBtn;
	public GameObject m_LeftPageBtn2;
	public GameObject m_RightPageBtn2;
	public GameObject m_List;				
	public UIPanel m_Panel;
	/// <summary>
	/// Page dots in page order; dot i sits at local x 30*i under m_Page.
	/// </summary>
	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	private PageBtnOnControll m_PageBtnOnControll;
	/// <summary>
	/// Boss cards in page order, indexed by m_nNowBoss; card i sits at local x 600*i, so page i is
	/// showing when the panel's local x is -600*i.
	/// </summary>
	private List<BossSDSet> m_TeamBossList = new List<BossSDSet>();
	/// <summary>
	/// Panel position when OrganizeDrag last recalculated the page; a settle with no movement since
	/// then changes nothing.
	/// </summary>
	private Vector3 m_DragPanelRecordPos;
	private int m_nNowBoss;
	/// <summary>
	/// True while DragEffect is animating; a DragEffect started in the meantime does nothing.
	/// </summary>
	private bool m_bIsMoving = false;
	/// <summary>
	/// Set by PageBtnClick, which has already updated m_nNowBoss and the highlight dot, so
	/// DragEffect must not change them a second time.
	/// </summary>
	private bool IsPageBtn = false;
	/// <summary>
	/// Blocks Back and GetAward while one is in progress; released by IsCancel, TipEnter, OnTimeout
	/// or Back's own branches.
	/// </summary>
	private bool m_MenuLock = false;
	public TeamBossControl m_TeamBossControl;
	public GuildVestigesControl m_GuildVestigesControl;
	//==============================================================================

	public void Open()
	{
		m_MenuLock = false;
		m_nNowBoss = 0;
		gameObject.SetActive(true);
		LoadBoss();
		// Index 0 is read straight after LoadBoss, so MyTeamBosses must hold at least one fight.
		SetAwardData(m_TeamBossList[0].m_MyData);
		checkPageBtn();
	}
	/// <summary>
	/// Shows a single fight with no paging. It replaces any entries in m_TeamBossList, so index 0
	/// is the fight displayed.
	/// </summary>
	public void SoloOpen(M2C_DB_MYTEAMBOSS data)
	{
		m_MenuLock = false;
		// The card is parented to this object rather than m_List, so it does not scroll with the
		// paged panel.
		BossSDSet Boss_MY = (Instantiate(Resources.Load("THSGUIEx/VestigesWnd/BossSD")) as GameObject).GetComponent<BossSDSet>();
		Boss_MY.SetData(data);
		Boss_MY.gameObject.transform.parent = this.transform;
		Boss_MY.transform.localPosition = new Vector3(0, 25, -1);
		// Cards from an earlier Open are destroyed before the list is cleared so none stays on
		// screen.
		for (int i = 0; i < m_TeamBossList.Count; i++)
		{
			if (m_TeamBossList[i] != null)
				Destroy (m_TeamBossList[i].gameObject);
		}
		m_TeamBossList.Clear();
		m_TeamBossList.Add(Boss_MY);
		m_nNowBoss = 0;
		gameObject.SetActive(true);
		SetAwardData(m_TeamBossList[0].m_MyData);
	}
	public void Back(){
		// The two controls are checked separately; if both are set, both branches run.
		if (m_MenuLock) return;
		m_MenuLock = true;
		if (m_TeamBossControl != null)
		{
			gameObject.SetActive (false);
			m_MenuLock = false;
			m_TeamBossControl.Back();
		} 
		if ( m_GuildVestigesControl != null )
		{
			gameObject.SetActive (false);
			m_MenuLock = false;
			GData.m_CameraMain.gameObject.SetActive(true);
			m_GuildVestigesControl.m_NowScene =  GuildVestigesControl.Scene.MAIN;
		}
	}
	/// <summary>
	/// Rebuilds the dots and the cards from MyTeamBosses and returns the panel to page 0.
	/// </summary>
	private void LoadBoss()
	{
		m_PageBtnList.Clear ();
		m_TeamBossList.Clear();

		for (int i = 0; i < m_List.transform.childCount; i++)
		{
			Destroy (m_List.transform.GetChild(i).gameObject);
		}
		// Destroy takes effect only at the end of the frame, so the children are detached now to
		// leave childCount at zero straight away.
		m_List.transform.DetachChildren();

		for (int i = 0; i < m_Page.transform.childCount; i++) 
		{
			Destroy (m_Page.transform.GetChild(i).gameObject);
		}

		m_Page.transform.DetachChildren ();
		// Moves m_Page back to world x 0 before the dots are re-added and re-centred below.
		m_Page.transform.position += new Vector3 (-m_Page.transform.position.x, 0, 0);
		// DragEffect keeps clipRange.x equal to minus the panel's local x, so adding the clip
		// offset back and zeroing it returns the panel to page 0 with no leftover scroll.
		m_Panel.gameObject.transform.localPosition += new Vector3 (m_Panel.clipRange.x, m_Panel.clipRange.y, 0);
		m_Panel.clipRange = new Vector4 (0, 0, m_Panel.clipRange.z, m_Panel.clipRange.w);

		GameObject tmp = null;
		tmp = Instantiate (Resources.Load ("THSGUIEx/AdventurerWnd/PagePointOn")) as GameObject;
		tmp.transform.parent = m_Page.transform;
		m_PageBtnOnControll = tmp.GetComponent<PageBtnOnControll> ();
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (0, 0, -5);
		// Highlight dot's last allowed position, the x of the final dot; for 4 fights it is 90.
		m_PageBtnOnControll.m_fLastPointPos = 30 * (GData.PlayerParams.m_Member.MyTeamBosses.Length - 1);
		m_PageBtnOnControll.m_TeamBossAward = this;

		UnityEngine.Object PREFEB = Resources.Load ("THSGUIEx/AdventurerWnd/PagePoint");
		PagePoint PREFEBCLONE = null;

		for ( int i = 0; i < GData.PlayerParams.m_Member.MyTeamBosses.Length; i ++ )
		{
			tmp = Instantiate (PREFEB) as GameObject;
			PREFEBCLONE = tmp.GetComponent<PagePoint> ();
			tmp.transform.parent = m_Page.transform;
			tmp.transform.localPosition = new Vector3 (30 * i, 0, -1);
			PREFEBCLONE.m_nPage = i;
			PREFEBCLONE.m_TeamBossAward = this;
			m_PageBtnList.Add (PREFEBCLONE);

		}
		// Centres the dot row: 4 dots at 0..90 shift by -45, putting the row's middle at the
		// parent's origin.
		m_Page.transform.position += new Vector3 (-15 * (m_PageBtnList.Count - 1), 0, 0);

		for ( int i = 0; i < GData.PlayerParams.m_Member.MyTeamBosses.Length; i ++ )
		{
			BossSDSet Boss_MY = (Instantiate(Resources.Load("THSGUIEx/VestigesWnd/BossSD")) as GameObject).GetComponent<BossSDSet>();
			// Buttons triggered on release send their message to this object, so releases on a
			// card reach this component.
			var childButtonArray50 = Boss_MY.gameObject.GetComponentsInChildren<UIButtonMessage>();
			for(int j = 0;j<childButtonArray50.Length;j++){
				if(childButtonArray50[j].trigger == UIButtonMessage.Trigger.OnRelease){
					childButtonArray50[j].target = this.gameObject;
				}
			}
			Boss_MY.transform.parent = m_List.transform;
			Boss_MY.transform.localPosition = new Vector3(600*i,0,0);
			Boss_MY.SetData(GData.PlayerParams.m_Member.MyTeamBosses[i]);
			Boss_MY.m_TeamBossAward = this;
			m_TeamBossList.Add(Boss_MY);
		}
	}

	private void GetAward()
	{
		if (m_MenuLock)
			return;
		m_MenuLock = true;

		// The cast to long keeps the sum in signed 64-bit arithmetic. If the fight's eggs plus the
		// adventurers already owned exceed m_nAdventurerLimit, a dialog is shown instead of a
		// request, and both its buttons only release the lock.
		if ((long)m_TeamBossList[m_nNowBoss].m_MyData.uEgg + GData.PlayerParams.m_AdventurerList.Count > GData.PlayerParams.m_nAdventurerLimit)
		{
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<UInt32, _STRINGDATA_>.GetData(1283).pString, 
			                               new CommonAskWnd.Func (IsCancel), new CommonAskWnd.Func (IsCancel));
		}
		else
		{
			// m_MenuLock stays set after posting; TipEnter releases it once the tip is closed, or
			// OnTimeout does.
			NetworkTask.PostPacket( new C2M_SaveTeamBossAward()
			                       {
				lBossID		= m_TeamBossList[m_nNowBoss].m_MyData.lCreateTime,
				lGuildID	= GData.PlayerParams.m_Guild.lUniqueID
			},this);
		}
	}
	/// <summary>
	/// Handles the server's reply: shows the tip with what was granted, adds crystal, reputation
	/// and each returned adventurer to the player's data, then refreshes whichever screen owns this
	/// one.
	/// </summary>
	public void GetAwardResponse(M2C_SaveTeamBossAward protocol)
	{
		m_AwardTip.SetActive(true);
		SetAwardTipData(protocol);
		
		GData.PlayerParams.AddCrystal (protocol.uCrystal);
		GData.PlayerParams.AddReputation (protocol.uReputation);

		for (int i = 0; i < protocol.Adventurers.Length; i++)
		{
			GData.PlayerParams.m_AdventurerList.Add (protocol.Adventurers[i].lUniqueID, protocol.Adventurers[i]);
		}
		if (m_GuildVestigesControl != null)
		{
			m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.UpdatePlayer();
			// Marks the fight as claimed locally so SetAwardData hides the claim button.
			m_TeamBossList[m_nNowBoss].m_MyData.cGet = 1;
			SetAwardData(m_TeamBossList[m_nNowBoss].m_MyData);
		} 
		else if (m_TeamBossControl != null)
		{
			// In this path the claim button is hidden directly and the vestiges scene is set back
			// to MAIN.
			m_TeamBossControl.m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.UpdatePlayer();
			m_GetAward.SetActive(false);
			m_TeamBossControl.m_GuildVestigesControl.m_NowScene = GuildVestigesControl.Scene.MAIN;
		}
	}
	private void TipEnter()
	{
		m_MenuLock = false;
		m_AwardTip.SetActive (false);
	}

	/// <summary>
	/// Crystal and reputation start from the point's uOwnCrystal and uOwnReputation and grow with
	/// the player's share of the boss's max HP: above 20% they become 2.5 times, above 10% 2 times,
	/// above 5% 1.5 times, otherwise unchanged. For example, 12,000 damage on a 100,000 HP boss is
	/// 12%, so 100 crystal shows as 200. If the point or monster is missing, those three labels
	/// keep their old text.
	/// </summary>
	private void SetAwardData(M2C_DB_MYTEAMBOSS data)
	{
		_POINTDATA_ p = _POINTDATA_.GetData(data.uPoint);
		if (p != null)
		{
			_MONSTERDATA_ m = _MONSTERDATA_.GetData(p.uBoss);
			if (m != null)
			{
				float Damage_rate = (float)data.lYourHurt / (float)m.Attr.nMaxHP * 100;
				float dCrystal = (float)p.uOwnCrystal;
				float dReputation = (float)p.uOwnReputation;
				if ( Damage_rate > 20 )
				{
					dCrystal = ( dCrystal * 1.5f ) + dCrystal;
					dReputation = ( dReputation * 1.5f ) + dReputation;
				}
				else if ( Damage_rate > 10 )
				{
					dCrystal = ( dCrystal * 1.0f ) + dCrystal;
					dReputation = ( dReputation * 1.0f ) + dReputation;
				}
				else if ( Damage_rate > 5 )
				{
					dCrystal = ( dCrystal * 0.5f ) + dCrystal;
					dReputation = ( dReputation * 0.5f ) + dReputation;
				}
				m_Crystal.text = string.Format (_GAMEDATA_<UInt32, _STRINGDATA_>.GetData (520).pString, (int)dCrystal);
				m_Reputation.text = string.Format (_GAMEDATA_<UInt32, _STRINGDATA_>.GetData (521).pString, (int)dReputation);
				m_BossData.text = string.Format (_GAMEDATA_<UInt32, _STRINGDATA_>.GetData (1278).pString, GData.PlayerParams.m_Guild.pName, m.pName);
			}
		}
		m_GuildHurt.text = string.Format (_GAMEDATA_<UInt32, _STRINGDATA_>.GetData (1279).pString, data.lGuildHurt);
		m_YourHurt.text = string.Format (_GAMEDATA_<UInt32, _STRINGDATA_>.GetData (1281).pString, data.lYourHurt);
		// lTotalTime is read as seconds and shown as hours:minutes:seconds, with days folded into
		// hours and no zero padding; 90061 seconds shows as 25:1:1.
		TimeSpan t = new TimeSpan (0, 0, (int)data.lTotalTime);
		m_TotalTime.text = string.Format (_GAMEDATA_<UInt32, _STRINGDATA_>.GetData (1280).pString, (t.Days * 24 + t.Hours).ToString () + ":" + t.Minutes.ToString () + ":" + t.Seconds.ToString ());

		if (data.uEgg > 0) 
		{
			m_Egg.SetActive (true);
			m_EggLabel.text = "X " + data.uEgg.ToString ();
		} 
		else 
		{
			m_Egg.SetActive (false);
		}

		// cGet of 0 means the fight is not yet claimed, so the claim button is shown.
		if (data.cGet == 0) 
		{
			m_GetAward.SetActive (true);
		} 
		else
		{
			m_GetAward.SetActive (false);
		}
	}
	/// <summary>
	/// Lays out the tip by how many adventurers came back. One puts crystal, reputation and the
	/// adventurer in a row. Two puts crystal and reputation above the two adventurers. Any other
	/// count shows only crystal and reputation.
	/// </summary>
	private void SetAwardTipData( M2C_SaveTeamBossAward protocol)
	{
		m_CrystalLabel.text = protocol.uCrystal.ToString ();
		m_ReputationLabel.text = protocol.uReputation.ToString ();
		
		switch ( protocol.Adventurers.Length )
		{
		case 1:
			m_TipCrystal.transform.localPosition = new Vector3 (-120, 0, -2);
			m_TipReputation.transform.localPosition = new Vector3 (0, 0, -2);
			m_Adventurer01.gameObject.transform.localPosition = new Vector3 (120, 0, -2);
			m_Adventurer01.setData (protocol.Adventurers [0]);
			m_Adventurer01.gameObject.SetActive (true);
			m_Adventurer02.gameObject.SetActive (false);
			break;		
		case 2:
			m_TipCrystal.transform.localPosition = new Vector3 (-75, 55, -2);
			m_TipReputation.transform.localPosition = new Vector3 (75, 55, -2);
			m_Adventurer01.gameObject.transform.localPosition = new Vector3 (-75, -55, -2);
			m_Adventurer02.gameObject.transform.localPosition = new Vector3 (75, -55, -2);
			m_Adventurer01.setData (protocol.Adventurers [0]);
			m_Adventurer02.setData (protocol.Adventurers [1]);
			m_Adventurer01.gameObject.SetActive (true);
			m_Adventurer02.gameObject.SetActive (true);
			break;
		default:
			m_TipCrystal.transform.localPosition = new Vector3 (-60, 0, -2);
			m_TipReputation.transform.localPosition = new Vector3 (60, 0, -2);
			m_Adventurer01.gameObject.SetActive (false);
			m_Adventurer02.gameObject.SetActive (false);
			break;
		}
	}
	//對話框用
	private bool IsCancel()
	{
		m_MenuLock = false;
		return true;
	}
	private void OnTimeout()
	{
		m_MenuLock = false;
	}
	//拖拽後座標補正 超過門檻就翻頁 否則補正回去
	public void OrganizeDrag(Vector2 Delta)
	{
		// Called after a drag with the drag's Delta. A page turn is considered when the panel is
		// over 300 units from the current page's x (-600*m_nNowBoss) or when |Delta.x| exceeds
		// m_fDragSensitivity; otherwise the panel is taken as settled on a page.
		if ( ( Mathf.Abs (m_Panel.gameObject.transform.localPosition.x - m_nNowBoss * -600 ) > 300  ) || Mathf.Abs ( Delta.x ) > m_fDragSensitivity )
		{
			if ( Mathf.Abs ( Delta.x ) > m_fDragSensitivity)
			{
				// A leftward flick (negative Delta.x) goes to the next page and a rightward one to
				// the previous page, never past either end.
				if (Delta.x < -m_fDragSensitivity)
				{
					if ( m_nNowBoss != m_TeamBossList.Count - 1 )
						StartCoroutine (DragEffect (new Vector3 (( m_nNowBoss + 1 ) * -600, 0, 0), 1)) ;
				}
				if (Delta.x > m_fDragSensitivity)
				{
					if ( m_nNowBoss != 0 )
						StartCoroutine (DragEffect (new Vector3 (( m_nNowBoss - 1 ) * -600, 0, 0), -1)) ;
				}
			}
			else
			{
				// Past the 320 mark the page turns one step even with a slow drag. Like the
				// flick branch above, it does not turn past the first or last page.
				if (m_Panel.gameObject.transform.localPosition.x <= m_nNowBoss * -600 - ( 320 ) && m_nNowBoss != m_TeamBossList.Count - 1)
				{
					StartCoroutine (DragEffect (new Vector3 (( m_nNowBoss + 1 ) * -600, 0, 0), 1)) ;
				}
				if (m_Panel.gameObject.transform.localPosition.x >= m_nNowBoss * -600 + ( 320 ) && m_nNowBoss != 0)
				{
					StartCoroutine (DragEffect (new Vector3 (( m_nNowBoss - 1 ) * -600, 0, 0), -1)) ;
				}

			}
		}
		else 
		{
			if (m_Panel.gameObject.transform.localPosition != m_DragPanelRecordPos)
			{
				// Picks the page by truncation: x = -650 gives (-950)/-600 = 1.58, so page 1, and
				// x = -250 gives 0.92, so page 0.
				m_nNowBoss = (int)((m_Panel.gameObject.transform.localPosition.x - 300 ) / -600);
				m_DragPanelRecordPos = m_Panel.gameObject.transform.localPosition;
				SetAwardData (m_TeamBossList[m_nNowBoss].m_MyData);
				checkPageBtn ();
			}
		}
	}
	//判斷左右按鈕要不要顯示
	private void checkPageBtn()
	{
		if ( m_nNowBoss <= 0 )
		{
			m_LeftPageBtn.SetActive(false);
			m_LeftPageBtn2.SetActive(false);
		}
		else
		{
			m_LeftPageBtn.SetActive(true);
			m_LeftPageBtn2.SetActive(true);

		}
		if ( m_nNowBoss >= m_TeamBossList.Count - 1 )
		{
			m_RightPageBtn.SetActive(false);
			m_RightPageBtn2.SetActive(false);

		}
		else
		{
			m_RightPageBtn.SetActive(true);
			m_RightPageBtn2.SetActive(true);
		}
	}
	//拖拽中手指放開後的流動效果
	public void OrgRelease()
	{
		// Snaps the panel to the nearer of the two pages around it. For NowPos = -800, page 1 is
		// 200 away and page 2 is 400 away, so it snaps to page 1. If the next page does not exist
		// it snaps to the lower one. A position already on a multiple of -600 is left as it is.
		float NowPos= m_Panel.gameObject.transform.localPosition.x;
		if ( NowPos % -600 != 0 )
		{
			
			float f = Mathf.Abs((int)(NowPos / -600) * -600 - NowPos);
			float l = Mathf.Abs(( (int)(NowPos / -600)+1) * -600 - NowPos);
			
			if ( f <= l || (int)(NowPos / -600) + 1 > m_TeamBossList.Count - 1 )
			{
				StartCoroutine (DragEffect(new Vector3((int)(NowPos/-600)*-600,0,0), (int)(NowPos/-600)-m_nNowBoss));
				
			}
			else
			{
				StartCoroutine (DragEffect(new Vector3(((int)(NowPos/-600)+1)*-600,0,0), (int)(NowPos/-600)+1-m_nNowBoss));
			}
		}
	}
	//左箭頭
	private void onLeftPageClick()
	{
		if ( m_nNowBoss <= 0 )
			return;
		int MoveTo = m_nNowBoss - 1;
		// MoveTo - m_nNowBoss is -1, so DragEffect moves the highlight dot one place left and
		// lowers m_nNowBoss when it finishes.
		StartCoroutine (DragEffect(new Vector3((int)(MoveTo*-600),0,0), MoveTo - m_nNowBoss));
	}
	//右箭頭
	private void onRightPageClick()
	{
		if ( m_nNowBoss >= m_TeamBossList.Count - 1 )
			return;
		int MoveTo = m_nNowBoss + 1;
		StartCoroutine (DragEffect(new Vector3((int)(MoveTo*-600),0,0), MoveTo - m_nNowBoss));
	}
	//下方圓點
	public void PageBtnClick( int nPage )
	{
		if ( m_bIsMoving )
			return;
		// The dot click sets the highlight dot and m_nNowBoss at once. The coroutine reads the
		// panel position before its first yield, so the later change to m_nNowBoss does not alter
		// its target.
		IsPageBtn = true;
		m_PageBtnOnControll.gameObject.transform.localPosition = new Vector3 (nPage * 30 , 0, -5);
		StartCoroutine (DragEffect(new Vector3 (nPage * -600, 0, 0), nPage - m_nNowBoss)) ;
		m_nNowBoss = nPage;
		checkPageBtn ();
	}
	//移動過程
	//輸入 一個座標 MoveTeam要往左或往右各是-1 1
	private IEnumerator  DragEffect(Vector3 GoToPosition, int MoveTeam)
	{
		// The move runs only if no other move is active; a call made during a move ends at once
		// without moving.
		if ( !m_bIsMoving)
		{
			m_bIsMoving = true;
			Vector3 MovDis = new Vector3(GoToPosition.x - m_Panel.gameObject.transform.localPosition.x,0,0);
			Vector3 BtnMovDis = new Vector3( MoveTeam * 30, 0, 0);

			Vector3 StartPos = m_Panel.gameObject.transform.localPosition;
			Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
			float fStartTime = Time.time;
			
			// m_fMoveSpeed serves as the duration in seconds, and the motion is linear, so at half
			// that time the panel has covered half of MovDis.
			while ( Time.time - fStartTime  < m_fMoveSpeed ){
				float fFactor = (Time.time -fStartTime)/ m_fMoveSpeed;
				m_Panel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
				// The clip offset is kept at minus the panel's x so the visible window stays fixed
				// on screen while the content slides beneath it.
				m_Panel.clipRange = new Vector4 ( -m_Panel.gameObject.transform.localPosition.x , m_Panel.clipRange.y, m_Panel.clipRange.z, m_Panel.clipRange.w);
				if ( !IsPageBtn)
					m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
				yield return new WaitForEndOfFrame();
			}
			if ( !IsPageBtn)
			{
				m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
				m_nNowBoss += MoveTeam;
			}
			// The loop stops before fFactor reaches 1, so the exact target is set here.
			m_Panel.gameObject.transform.localPosition = StartPos + MovDis;
			m_Panel.clipRange = new Vector4 ( -m_Panel.gameObject.transform.localPosition.x , m_Panel.clipRange.y, m_Panel.clipRange.z, m_Panel.clipRange.w);

			// Refreshes the labels and arrow visibility for the page just reached.
			SetAwardData (m_TeamBossList[m_nNowBoss].m_MyData);
			checkPageBtn ();
			// Cleared only when the move completes. Dot clicks are ignored while another move is
			// running.
			IsPageBtn = false;
			m_bIsMoving = false;
			yield break;
		}
	}
	//==============================================================================
}
