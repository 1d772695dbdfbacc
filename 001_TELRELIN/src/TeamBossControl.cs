/*
 * Runs a paged team-boss selection screen and the flow from choosing a boss into battle and back.
 * Open rebuilds one BossSD card per entry in GData.PlayerParams.m_TeamBoss, places them 640 units
 * apart inside a clipped panel, and shows the selected boss's name, HP and personal damage.
 * Dragging, releasing or the page buttons slide the panel through DragEffect, which updates
 * m_nNowBoss when the slide ends. Server responses switch m_NowScene between BOSS, ADVENTURER and
 * SOLOBOSSAWARD, and TouchBack routes to the matching screen. m_MenuLock blocks repeat actions
 * while a request or dialog is pending, and the door coroutines cover transitions, with
 * BattleOpenEffect waiting until BattleCloseEffect has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class TeamBossControl : MonoBehaviour {
	public GameObject m_LeftPageBtn = null;
	public GameObject m_RightPageBtn = null;
	public GameObject m_BossHPBar = null;
	
	public GameObject m_List = null;
	public GameObject m_SelectBoss = null;
	public GameObject m_TBDoor = null;
	public GameObject m_TBDoorSprite = null;

	public UISprite m_Type = null;
	public UIPanel m_Panel = null;
	public UILabel m_BossName = null;
	public UILabel m_BossIntroduction = null;
	public UILabel m_PersonAddHurt = null;
	public UILabel m_BossHP = null;
	public UILabel m_TeamBossPoint = null;

	/// <summary>
	/// Length in seconds of each page slide and each door animation; DragEffect, BattleCloseEffect
	/// and BattleOpenEffect all divide elapsed Time.time by it.
	/// </summary>
	public float m_fMoveSpeed = 0.1f;
	/// <summary>
	/// Threshold on a single drag event's Delta.x; a faster flick changes page no matter how far
	/// the panel has moved.
	/// </summary>
	public float m_fDragSensitivity = 10f;

	/// <summary>
	/// Panel position when it last settled on a page; OrganizeDrag compares against it to tell
	/// whether the panel has moved.
	/// </summary>
	private Vector3 m_DragPanelRecordPos = Vector3.zero;

	/// <summary>
	/// Door scale when closed; Start widens it by 800 on x so the door starts open, and the door
	/// coroutines lerp between the two scales.
	/// </summary>
	private Vector3 m_DoorStartScale = Vector3.zero;
	
	List<BossSDSet> m_TeamBossList = new List<BossSDSet>();

	public GuildVestigesControl m_GuildVestigesControl = null;
	public TeamBossAdventurer m_TeamBossAdventurer = null;
	public TeamBossAward m_TeamBossAward = null;

	/// <summary>
	/// Index into m_TeamBossList; page i is centred when the panel's local x is -640 * i.
	/// </summary>
	private int m_nNowBoss = 0;		// 現在選取的BOSS
	/// <summary>
	/// Set while DragEffect is sliding, so a second slide started meanwhile does nothing.
	/// </summary>
	private bool m_bIsMoving = false;

	/// <summary>
	/// Set before a request or dialog and cleared by its response, cancel, timeout or purchase
	/// result; while set, Leave, CheckBoss and GoToBattle return immediately.
	/// </summary>
	private bool m_MenuLock = false;

	/// <summary>
	/// True while the door is closing; BattleOpenEffect polls it so opening never overlaps closing.
	/// </summary>
	private bool m_bIsClosing = false;
	/// <summary>
	/// m_bIsBack and m_bIsBattleOver choose what BattleCloseEffect does once the door has closed;
	/// BattleOpenEffect clears both.
	/// </summary>
	private bool m_bIsBack = false;
	private bool m_bIsBattleOver = false;

	public enum Scene{
		BOSS,
		ADVENTURER,
		SOLOBOSSAWARD
	}
	public Scene m_NowScene = Scene.BOSS;

	void Start () {
		m_DoorStartScale = m_TBDoorSprite.transform.localScale;
		m_TBDoorSprite.transform.localScale += new Vector3(800f, 0f, 0f);
	}

	public void TouchBack()
	{
		// Sends Back to whichever sub-screen is showing, so the adventurer and award screens
		// handle their own return.
		switch(m_NowScene)
		{
		case Scene.BOSS:
			Leave("Back");
			break;
		case Scene.ADVENTURER:
			m_TeamBossAdventurer.TouchBack();
			break;
		case Scene.SOLOBOSSAWARD:
			m_TeamBossAward.Back();
			break;
		}
	}

	public void Open()
	{
		m_NowScene = Scene.BOSS;
		// 讀取BOSS
		LoadBoss();
		// Page 0 matches LoadBoss, which moves the panel back to the first card; SetBossData then
		// reads m_TeamBossList[0], so Open expects at least one team boss.
		m_nNowBoss = 0;
		SetBossData(m_nNowBoss);
		SetTeamBossPoint();
		checkPageBtn();

		gameObject.SetActive(true);

		// Taken after LoadBoss has repositioned the panel, so the first drag compares against the
		// first page.
		m_DragPanelRecordPos = m_Panel.gameObject.transform.localPosition;
	}
	
	void Leave(string pNextWnd)
	{
		if(m_MenuLock)
			return;

		m_MenuLock = true;
		switch(pNextWnd)
		{
		case "Back":
			GData.m_CameraMain.gameObject.SetActive(true);
			gameObject.SetActive(false);
			m_SelectBoss.SetActive(true);
			// The lock is released at once because switching back finishes within this call.
			m_MenuLock = false;
			m_GuildVestigesControl.m_NowScene = GuildVestigesControl.Scene.MAIN;
			break;
		}
	}

	public void Back()
	{
		Leave("Back");
	}

	// 打BOSS
	void CheckBoss()
	{
		if(m_MenuLock)
			return;
		
		m_MenuLock = true;

		// Both stored times are ticks; only their calendar dates are compared with today.
		DateTime BossTime = new DateTime(GData.PlayerParams.m_Member.lTeamBossUpdateTime);
		DateTime AddBossTime = new DateTime(GData.PlayerParams.m_Member.lTeamBossAddUpdateTime);

		// 活動挑戰次數
		if(BossTime.Date != DateTime.Now.Date || (BossTime.Date == DateTime.Now.Date && GData.PlayerParams.m_Member.cTeamBossPoint > 0))
		{
			// Sent when the last challenge is from another day or attempts remain today; the boss
			// is identified to the server by its lCreateTime, and the lock stays set until
			// CheckBossResponse or OnTimeout.
			C2M_CheckBoss protocol = new C2M_CheckBoss();
			protocol.lBossID = m_TeamBossList[m_nNowBoss].m_data.lCreateTime;
			protocol.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;

			TELRELIN.NetworkTasks.NetworkTask.PostPacket(protocol, this);
		}
		else
		{
			// 超過次數就問課二次挑戰次數
			if(AddBossTime.Date != DateTime.Now.Date || (AddBossTime.Date == DateTime.Now.Date && GData.PlayerParams.m_Member.cTeamBossPoinAddTimes < 5))
			{
				// Purchases already made today, taken as 0 when the last purchase is from another
				// day; the offer stays open while this is below 5, and the price is (count + 1) *
				// 50, so after two purchases today the third costs 150.
				byte byAddTimes = (AddBossTime.Date != DateTime.Now.Date) ? (byte) 0 : GData.PlayerParams.m_Member.cTeamBossPoinAddTimes;
				// Yes goes to IsAddPointOK and No to IsCancel; in the notice below both buttons go
				// to IsCancel, so every dialog path releases m_MenuLock.
				CommonAskWnd.CreateCommonYesNoWnd(
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
					string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1285).pString, (byAddTimes + 1) * 50), 
					new CommonAskWnd.Func(IsAddPointOK), 
					new CommonAskWnd.Func(IsCancel)
				);
			}
			else 
				CommonAskWnd.CreateCommonAskWnd(
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1274).pString, 
					new CommonAskWnd.Func(IsCancel), 
					new CommonAskWnd.Func(IsCancel)
				);
		}
	}

	/// <summary>
	/// Called once a purchase has gone through; releases the lock that IsAddPointOK left set.
	/// </summary>
	public void AddTeamBossPoint()
	{
		m_MenuLock = false;
		SetTeamBossPoint();
	}

	// 增加挑戰次數
	bool IsAddPointOK()
	{
		DateTime AddBossTime = new DateTime(GData.PlayerParams.m_Member.lTeamBossAddUpdateTime);

		byte byAddTimes = (AddBossTime.Date != DateTime.Now.Date) ? (byte) 0 : GData.PlayerParams.m_Member.cTeamBossPoinAddTimes;
		// Compares the price, worked out the same way as in CheckBoss, with the two point balances
		// together; if too low, a notice whose buttons release the lock is shown, otherwise the
		// purchase request is sent.
		if((byAddTimes + 1) * 50 > GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) 
			CommonAskWnd.CreateCommonAskWnd(
				_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
				_GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, 
				new CommonAskWnd.Func(IsCancel), 
				new CommonAskWnd.Func(IsCancel)
			);
		else
		{
			C2M_AddTeamBossPoint protocol = new C2M_AddTeamBossPoint();
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(protocol, this);
		}

		// Returns true whether or not the purchase request was sent.
		return true;
	}
	
	//---------------------------------------------------------------------------
	// 功 能：返回取消
	// 參 數：無
	//---------------------------------------------------------------------------
	bool IsCancel()
	{
		m_MenuLock = false;
		return true;
	}

	// 挑戰BOSS得到回應
	public void CheckBossResponse(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_TEAMBOSS Boss)
	{
		m_NowScene = Scene.ADVENTURER;

		// Refreshes the selected card with the server's boss data before the adventurer screen
		// opens.
		m_TeamBossList[m_nNowBoss].SetData(Boss);

		m_SelectBoss.SetActive(false);
		m_TeamBossAdventurer.gameObject.SetActive(true);
		m_TeamBossAdventurer.Open();

		m_MenuLock = false;
	}
	
	// 戰鬥
	public void GoToBattle(M2C_DB_ADVENTURER_DATA[] Adventurers)
	{
		if(m_MenuLock)
			return;
		
		m_MenuLock = true;

		C2M_CreateBattle Protocol = new C2M_CreateBattle();
		// Three team slots; a null entry leaves its slot at 0.
		Protocol.Adventurers = new long[3];

		for(int i=0; i<Adventurers.Length; i++)
		{
			if(Adventurers[i] != null)
				Protocol.Adventurers[i] = Adventurers[i].lUniqueID;
		}

		// The request carries the card's current total damage and point ID.
		Protocol.lTotalHurt = m_TeamBossList[m_nNowBoss].m_data.lTotalHurt;
		Protocol.pInvite = string.Empty;
		Protocol.uPoint = m_TeamBossList[m_nNowBoss].m_data.uPoint;
		Protocol.nTeam = 0;
		Protocol.uActivityID = 0;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket( Protocol, this );

		// The door is shown and closes while the request is pending; GoToBattleResponse or
		// OnTimeout opens it again.
		m_TBDoor.SetActive(true);
		StartCoroutine(BattleCloseEffect());
	}

	public void GoToBattleResponse(M2C_CreateBattle protocol)
	{
		m_MenuLock = false;
		// Also releases the adventurer screen's lock, since the battle request may have come from
		// there.
		m_TeamBossAdventurer.m_MenuLock = false;
		StartCoroutine(BattleOpenEffect());
	}

	void OnTimeout()
	{
		// The door is only active while a battle request or return is in progress, so it is
		// reopened only in that case.
		if(m_TBDoor.activeSelf)
			StartCoroutine(BattleOpenEffect());
		
		m_MenuLock = false;
		m_TeamBossAdventurer.m_MenuLock = false;
	}
	
	// 設定周年庆的挑戰次數
	void SetTeamBossPoint()
	{
		DateTime Time = new DateTime(GData.PlayerParams.m_Member.lTeamBossUpdateTime);
		if(Time.Date == DateTime.Now.Date)
			m_TeamBossPoint.text = string.Empty;
		else
			m_TeamBossPoint.text = string.Empty;
	}

	// 讀取BOSS
	void LoadBoss()
	{
		// Rebuilds the card list from GData.PlayerParams.m_TeamBoss and puts the panel back at the
		// first page.
		m_TeamBossList.Clear();

		// Clear List
		for(int i=0; i<m_List.transform.childCount; i++)
			Destroy(m_List.transform.GetChild(i).gameObject);

		// Destroy takes effect at the end of the frame, so children are detached now to keep the
		// old cards out of m_List during the rebuild.
		m_List.transform.DetachChildren();

		// DragEffect keeps clipRange.x equal to -localPosition.x, so adding the clip offset
		// returns the panel to page 0; on page 2, x = -1280 and clip x = 1280, which both become
		// 0.
		m_Panel.gameObject.transform.localPosition +=  new Vector3(m_Panel.clipRange.x, m_Panel.clipRange.y, 0f);
		m_Panel.clipRange = new Vector4(0f, 0f, m_Panel.clipRange.z, m_Panel.clipRange.w);

		
		for(int i = 0 ; i < GData.PlayerParams.m_TeamBoss.Count ; i++)
		{ 
			// 新增一個BossSD.prefab
			BossSDSet boss = (Instantiate(Resources.Load("THSGUIEx/VestigesWnd/BossSD")) as GameObject).GetComponent<BossSDSet>();
			
			// Check Button Delegate
			UIButtonMessage[] ButtonMsg = boss.gameObject.GetComponentsInChildren<UIButtonMessage>();
			for(int j=0; j<ButtonMsg.Length; j++)
			{
				// Only OnRelease button messages on the card are pointed at this object, so those
				// taps reach TeamBossControl.
				if(ButtonMsg[j].trigger == UIButtonMessage.Trigger.OnRelease)
					ButtonMsg[j].target = gameObject;
			}
			
			boss.transform.parent = m_List.transform;
			// Card i sits at x = 640 * i, the opposite of the panel offset that centres it.
			boss.transform.localPosition = new Vector3(640 * i, 0f, 0f);
		
			boss.SetData(GData.PlayerParams.m_TeamBoss[i]);
			boss.m_TeamBossControl = this;

			m_TeamBossList.Add(boss);
		}
	}
	
	// 更新BOSS
	void SetBossData(int nIndex)
	{
		// 周年庆國的挑戰團圖
		_POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_TeamBossList[nIndex].m_data.uPoint);
		// If the point, monster or vestiges entry is missing, the labels keep their previous text.
		if (data != null)
		{
			_MONSTERDATA_ BossData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(data.uBoss);
			_VESTIGESDATA_ VestigesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.ugroup);
			
			if (VestigesData != null && BossData != null)
			{
				m_BossName.text = BossData.pName;
				m_BossIntroduction.text = VestigesData.pExplain;
				
				// Finds the player's own record for this boss by lCreateTime; -1 means the player
				// has not fought it, and 0 damage is shown.
				int index = System.Array.FindIndex(GData.PlayerParams.m_Member.NowMyTeamBoss, 
													x => x.lCreateTime.Equals(m_TeamBossList[nIndex].m_data.lCreateTime));
				// 如果自己有打
				if(index >= 0)
					m_PersonAddHurt.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1270).pString, 
					                                     GData.PlayerParams.m_Member.NowMyTeamBoss[index].lYourHurt);
				else
					m_PersonAddHurt.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1270).pString, 0);
				m_Type.spriteName = "SmallIcon_" + BossData.cType;
				// Remaining HP is max HP minus total damage, and the bar is 526 wide at full HP;
				// with max 10000 and damage 2500 the label reads 7500/10000 and the bar width is
				// 394.5.
				Int64 BossHP = BossData.Attr.nMaxHP - m_TeamBossList[nIndex].m_data.lTotalHurt;
				m_BossHP.text = BossHP.ToString() + "/" + BossData.Attr.nMaxHP.ToString();
				m_BossHPBar.transform.localScale = new Vector3(526 * ((float)BossHP/BossData.Attr.nMaxHP), m_BossHPBar.transform.localScale.y, m_BossHPBar.transform.localScale.z);
			}
		}
	}

	public void TeamBossBack()
	{
		// Restores normal time speed before the door animation, which is timed by Time.time.
		Time.timeScale = 1f;

		// Tells BattleCloseEffect to call TeamBossBackClose once the door has closed.
		m_bIsBack = true;
		m_TBDoor.SetActive(true);
		StartCoroutine(BattleCloseEffect());
	}

	public void TeamBossBackClose()
	{
		m_bIsBack = false;

		// Returns the main screen to the vestiges window and removes the battle window while the
		// door is closed, then opens the door.
		m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
		m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.m_IsBattle = false;
		Destroy(m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.m_BattleWnd.gameObject);
		StartCoroutine(BattleOpenEffect());
	}

	public void BattleResult(M2C_TeamBossBattleResult protocol)
	{
		// Member data is replaced first so SetBossData and SetTeamBossPoint below read the new
		// values.
		GData.PlayerParams.m_Member = protocol.Member;

		if(protocol.Boss.lCreateTime == 0) // 單機周年庆國領取次數到了，譜喔磚回團魂頁面
		{
			// Leaves the boss screen for the award screen; TouchBack now routes to
			// m_TeamBossAward.Back.
			m_NowScene = Scene.SOLOBOSSAWARD;

			m_TeamBossAdventurer.gameObject.SetActive(false);
			m_SelectBoss.SetActive(false);
			m_TeamBossAward.gameObject.SetActive(true);
			m_TeamBossAward.SoloOpen(protocol.MyBoss);
		}
		else
		{
			m_TeamBossAdventurer.gameObject.SetActive(false);
			m_SelectBoss.SetActive(true);
			m_TeamBossList[m_nNowBoss].SetData(protocol.Boss);

			// Also updates the shared boss list so the next Open shows the new data; a boss not
			// found there is left unchanged.
			int index = GData.PlayerParams.m_TeamBoss.FindIndex(x => x.lCreateTime.Equals(protocol.Boss.lCreateTime));
			if(index >= 0)
				GData.PlayerParams.m_TeamBoss[index] = protocol.Boss;

			SetBossData(m_nNowBoss);
			SetTeamBossPoint();
		}
	}

	public void BattleOver()
	{
		m_TBDoor.SetActive(true);
		// BattleCloseEffect tears down the battle window once the door has closed, then opens it
		// again.
		m_bIsBattleOver = true;
		StartCoroutine(BattleCloseEffect());
	}
	
	/// <summary>
	/// Changes page on a fast flick or a drag of more than half a page (320) from the current
	/// page's home x; on page 1 (home -640), a panel at -1000 is 360 away and at or below -960, so
	/// it slides to page 2.
	/// </summary>
	public void OrganizeDrag(Vector2 Delta)
	{
		// 拖曳超過一半+拖曳速度夠快就換下一隊戰鬥
		if(Mathf.Abs(m_Panel.gameObject.transform.localPosition.x - m_nNowBoss * -640f) > 320f || 
		   Mathf.Abs(Delta.x) > m_fDragSensitivity)
		{
			// 不只拖曳量夠多還移動速度快
			if(Mathf.Abs(Delta.x) > m_fDragSensitivity)
			{
				// A negative delta means dragging left, which moves to the next page unless this
				// is the last card.
				if(Delta.x < -m_fDragSensitivity && m_nNowBoss != m_TeamBossList.Count - 1)
					StartCoroutine(DragEffect(new Vector3((m_nNowBoss + 1) * -640f, 0f, 0f), 1));

				if(Delta.x > m_fDragSensitivity && m_nNowBoss != 0)
					StartCoroutine(DragEffect(new Vector3((m_nNowBoss - 1) * -640f, 0f, 0f), - 1));
			}
			// 拖曳量夠多就可滑動
			else
			{
				if(m_Panel.gameObject.transform.localPosition.x <= m_nNowBoss * -640f - 320f && m_nNowBoss != m_TeamBossList.Count - 1)
					StartCoroutine(DragEffect(new Vector3((m_nNowBoss + 1) * -640f, 0f, 0f), 1));
				
				if(m_Panel.gameObject.transform.localPosition.x >= m_nNowBoss * -640f + 320f && m_nNowBoss != 0)
					StartCoroutine(DragEffect(new Vector3((m_nNowBoss - 1) * -640f, 0f, 0f), - 1));
			}
		}
		// 換回本來位置
		else
		{
			// Within half a page, the index is taken from the position: x = -700 gives (int)(-1020
			// / -640) = 1.
			if(m_Panel.gameObject.transform.localPosition != m_DragPanelRecordPos)
			{
				m_nNowBoss = (int)((m_Panel.gameObject.transform.localPosition.x - 320f) / -640f);
				m_DragPanelRecordPos = m_Panel.gameObject.transform.localPosition;
				
				SetBossData(m_nNowBoss);
				checkPageBtn();
			}
		}
	}

	/// <summary>
	/// When the panel is stopped between pages, it snaps to the nearer of the two neighbouring
	/// pages; at x = -900 the distances are 260 to page 1 and 380 to page 2, so it returns to page
	/// 1.
	/// </summary>
	public void OrgRelease()
	{
		float PanelX = m_Panel.gameObject.transform.localPosition.x;

		// 拖曳量不夠位移回來
		if(PanelX % -640 != 0f)
		{
			float LastPageDis = Mathf.Abs((int)(PanelX / -640) * -640 - PanelX);
			float NextPageDis = Mathf.Abs(((int)(PanelX / -640) + 1) * -640 - PanelX);

			// Also picks the lower page when the upper one would be past the last card.
			if(LastPageDis <= NextPageDis || (int)(PanelX / -640) + 1 > m_TeamBossList.Count - 1)
				StartCoroutine(DragEffect(new Vector3((int)(PanelX / -640) * -640, 0f, 0f), (int)(PanelX / -640) - m_nNowBoss));
			else
				StartCoroutine(DragEffect(new Vector3(((int)(PanelX / -640) + 1) * -640, 0f, 0f), (int)(PanelX / -640) + 1 - m_nNowBoss));
		}
	}

	// 翻上一個
	void onLeftPageClick()
	{
		// Already on the first card; DragEffect passes -1 as MoveTeam.
		if(m_nNowBoss <= 0)
			return;

		int NewNowShipIndex = m_nNowBoss - 1;
		StartCoroutine(DragEffect(new Vector3((int)(NewNowShipIndex * -640), 0f, 0f), NewNowShipIndex - m_nNowBoss));
	}

	// 翻下一個
	void onRightPageClick()
	{
		// Already on the last card; otherwise the slide is one page forward.
		if(m_nNowBoss >= (m_TeamBossList.Count - 1))
			return;

		int NewNowShipIndex = m_nNowBoss + 1;
		StartCoroutine(DragEffect(new Vector3((int)(NewNowShipIndex * -640), 0f, 0f), NewNowShipIndex - m_nNowBoss));
	}

	// 確認按鈕
	void checkPageBtn()
	{
		// Hides each arrow at its end of the list, so both are hidden when there is only one card.
		if(m_nNowBoss <= 0)
			m_LeftPageBtn.SetActive(false);
		else
			m_LeftPageBtn.SetActive(true);
		
		if(m_nNowBoss >= (m_TeamBossList.Count - 1))
			m_RightPageBtn.SetActive(false);
		else
			m_RightPageBtn.SetActive(true);
	}
	
	// 拖曳轉換效果
	IEnumerator DragEffect(Vector3 GoToPosition, int MoveTeam)
	{
		// If a slide is already running, this call ends without moving anything or changing the
		// index.
		if(!m_bIsMoving)
		{
			m_bIsMoving = true;
			
			// Slides in a straight line from the current x to the target over m_fMoveSpeed
			// seconds, one step per frame.
			Vector3 MovDis = new Vector3(GoToPosition.x - m_Panel.gameObject.transform.localPosition.x, 0f, 0f);
			Vector3 StartPos = m_Panel.gameObject.transform.localPosition;
			
			float fStartTime = Time.time;
			
			while(Time.time - fStartTime < m_fMoveSpeed)
			{
				float fFactor = (Time.time - fStartTime)/m_fMoveSpeed;

				m_Panel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;

				// The clip window is shifted opposite to the panel so it stays in the same place
				// on screen while the cards move under it.
				m_Panel.clipRange = new Vector4(-m_Panel.gameObject.transform.localPosition.x, m_Panel.clipRange.y, m_Panel.clipRange.z, m_Panel.clipRange.w);

				yield return new WaitForEndOfFrame();
			}
			
			// The index changes only when the slide ends, by MoveTeam pages, which may be
			// negative.
			m_nNowBoss += MoveTeam;

			// Snaps to the exact target, since the last frame of the loop stops short of factor 1.
			m_Panel.gameObject.transform.localPosition = StartPos + MovDis;

			m_Panel.clipRange = new Vector4(-m_Panel.gameObject.transform.localPosition.x, m_Panel.clipRange.y, m_Panel.clipRange.z, m_Panel.clipRange.w);

			SetBossData(m_nNowBoss);
			checkPageBtn();

			m_bIsMoving = false;
		}
	}
	
	IEnumerator BattleCloseEffect()
	{
		// Closes the door by narrowing it from the open width (start + 800 on x) back to its start
		// scale.
		m_bIsClosing = true;

		float fStartTime = Time.time;

		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/m_fMoveSpeed;
			m_TBDoorSprite.transform.localScale = Vector3.Lerp(m_DoorStartScale + new Vector3(800f, 0f, 0f), m_DoorStartScale, fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		m_TBDoorSprite.transform.localScale = m_DoorStartScale;

		m_bIsClosing = false;

		// Once closed, runs whichever step TeamBossBack or BattleOver asked for.
		if(m_bIsBack)
			TeamBossBackClose();
		
		if(m_bIsBattleOver)
		{
			m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
			m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.m_IsBattle = false;
			Destroy(m_GuildVestigesControl.m_VestigesWndControll.m_MainScreenControll.m_BattleWnd.gameObject);
			StartCoroutine(BattleOpenEffect());
		}
	}
	
	IEnumerator BattleOpenEffect()
	{
		// Waits for any close in progress, clears the return flags, pauses 0.5 s, then widens the
		// door and hides it.
		while(m_bIsClosing)
			yield return null;

		m_bIsBack = false;
		m_bIsBattleOver = false;

		yield return new WaitForSeconds(0.5f);

		float fStartTime = Time.time;

		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/m_fMoveSpeed;
			m_TBDoorSprite.transform.localScale = Vector3.Lerp(m_DoorStartScale, m_DoorStartScale + new Vector3(800f, 0f, 0f), fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_TBDoorSprite.transform.localScale = m_DoorStartScale + new Vector3(800f, 0f, 0f);

		m_TBDoor.SetActive(false);
	}
}
