/*
 * Drives the guild vestiges screen. Open slides a title panel and a menu panel in, sets the leader
 * and mate animations from the player's first two team slots, and shows a countdown to Saturday
 * 23:00. m_NowScene records which sub-view is up, and TouchBack and ChangeScene route input by it,
 * either handling it here or forwarding it to the team boss controllers. m_MenuLock guards the
 * actions: it is set when a slide or server request starts, and cleared when the coroutine ends, a
 * response method runs or a dialog calls back. Leaving slides the panels out first and then acts
 * on the requested destination name.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System;
using System.Collections.Generic;

public class GuildVestigesControl : MonoBehaviour {
	/// <summary>
	/// This is the current sub-view. TEAMBOSSAWARD has no case in TouchBack or ChangeScene, so both
	/// do nothing while it is up.
	/// </summary>
	public enum Scene
	{
		MAIN,
		TERRITORY_RESULT,
		HELP,
        TEAMBOSSCALL,//加入召唤BOSS的界面
        TEAMBOSS,//BOSS入侵界面
        TEAMBOSSAWARD,//领取奖励
	}
	public UISprite m_Background;
	public GameObject m_GuildTitle;
	public GameObject m_GuildMenu;
	public GameObject m_Help;
	public GameObject m_TeamBossBtn;
	public GameObject m_TeamBossResult;
	public GameObject m_TeamBossCall;
	public UISprite m_GuildLeaderSprite;
	public UISprite m_GuildMateSprite;
	public UISpriteAnimation m_GuildLeaderAnime;
	public UISpriteAnimation m_GuildMateAnime;
	public UILabel m_TerritoryEndTime;
	private Vector3 TitleStartPos;
	private Vector3 MenuStartPos;
	public float m_fMoveTimeDelta = 0.05f;
	/// <summary>
	/// This is used as the slide duration in seconds: fFactor = elapsed / m_fMoveSpeed, so with
	/// 0.1, a frame 0.05 s in puts the panels halfway.
	/// </summary>
	public float m_fMoveSpeed = 0.1f;
	/// <summary>
	/// While this is set, every method that checks it returns at once, so taps during a slide or a
	/// pending request are ignored.
	/// </summary>
	private bool m_MenuLock = false;
	public VestigesWndControll m_VestigesWndControll;
	public VestigesMenuControll m_VestigesMenuControll;
	public TerritoryResultSet m_TerritoryResultSet;
	public TeamBossCallControl m_TeamBossCallControl;
	public TeamBossControl m_TeamBossControl;
	public TeamBossAward m_TeamBossAward;
	/// <summary>
	/// GoToMap stores this, and GuildLeaveEffect's "Map" case reads it after the slide finishes.
	/// </summary>
	private uint m_uDegree;
	public Scene m_NowScene = Scene.MAIN;

    /// <summary>
    /// Only the main view leaves through the slide-out; the boss call view gets the request
    /// forwarded, and other views ignore it.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave(pNextWnd);
                break;
            case Scene.TEAMBOSSCALL:
                m_TeamBossCallControl.ChangeScene(pNextWnd);
                break;
            default:
                break;
        }
    }

	public void TouchBack ()
	{
		switch (m_NowScene)
		{
		case Scene.MAIN:
			Back();
			break;
		case Scene.TERRITORY_RESULT:
			ResultClose();
			break;
		case Scene.HELP:
			HelpTouch();
			break;
        case Scene.TEAMBOSSCALL:
            m_TeamBossCallControl.TouchBack();
            break;
        case Scene.TEAMBOSS:
            m_TeamBossControl.TouchBack();
            break;
		default:
			break;
		}
	}

	/// <summary>
	/// Captures the panels' resting positions, then parks the title 670 units left and the menu 450
	/// right. GuildOpenEffect lerps back toward the saved positions, so this must run first.
	/// </summary>
	private void Init()
	{
		TitleStartPos = m_GuildTitle.transform.position;
		MenuStartPos = m_GuildMenu.transform.position;
		m_GuildTitle.transform.position += new Vector3 (-670, 0, 0);
		m_GuildMenu.transform.position += new Vector3 (450, 0, 0);
		m_GuildTitle.SetActive (true);
		m_GuildMenu.SetActive (true);
	}

	/// <summary>
	/// Hides both panels and restores their resting positions, so the next Init captures the real
	/// start points rather than the slid-out ones.
	/// </summary>
	private void Resume()
	{
		m_GuildTitle.SetActive (false);
		m_GuildMenu.SetActive (false);
		m_GuildTitle.transform.position = TitleStartPos;
		m_GuildMenu.transform.position = MenuStartPos;
	}

	public void Open()
	{
		if (m_MenuLock)
			return;

		m_MenuLock = true;
        // Member types above 3 show the boss call button, with the result button at x -40.
        // Otherwise the call button is hidden and the result button sits at x 0.
        if(GData.PlayerParams.m_Member.cType > 3)
        {
            m_TeamBossResult.transform.localPosition = new Vector3(-40.0f, -120.0f, -1.0f);
            m_TeamBossCall.SetActive(true);
        }
        else
        {
            m_TeamBossResult.transform.localPosition = new Vector3(0.0f, -120.0f, -1.0f);
            m_TeamBossCall.SetActive(false);
        }

        m_TeamBossBtn.SetActive(GData.g_cTeamBossSwitch == 1);

		m_VestigesWndControll.m_NowScene = VestigesWndControll.Scene.GUILD_BATTLE;
		m_NowScene = Scene.MAIN;
		m_Background.atlas = GData.dataLoadManager.LoadObject( "Data/ves002/ves002" ).GetComponent<UIAtlas> ();
		m_Background.spriteName = "014";

		// Init must precede the coroutine, which reads TitleStartPos and MenuStartPos.
		Init ();
		SetLeader ();
		SetTerritory ();
		gameObject.SetActive (true);
		StartCoroutine (GuildOpenEffect ());
	}

	private void Leave(string pNextWnd)
	{
		if (m_MenuLock)
			return;

		m_MenuLock = true;
		StartCoroutine (GuildLeaveEffect (pNextWnd));
	}

	private void Back()
	{
		Leave ("Back");
	}

	//设置队长头像
	private void SetLeader()
	{
		// Team slots 0 and 1 are looked up in the adventurer list; a missing adventurer or missing
		// static data hides that slot's sprite.
		long keyLeader = GData.PlayerParams.m_Team [0];
		M2C_DB_ADVENTURER_DATA tmp_LeaderData = new M2C_DB_ADVENTURER_DATA ();
		if(GData.PlayerParams.m_AdventurerList.TryGetValue(keyLeader,out tmp_LeaderData))
		{
			_ADVENTURERDATA_ tmp_AdvD = _GAMEDATA_ < uint, _ADVENTURERDATA_ >.GetData(tmp_LeaderData.uAdventurerID);
			if(tmp_AdvD != null)
			{
				NGUITools.SetActive(m_GuildLeaderSprite.gameObject,true);
				m_GuildLeaderSprite.atlas = GData.dataLoadManager.LoadObject(tmp_AdvD.pAtlas).GetComponent<UIAtlas>();
				m_GuildLeaderAnime.namePrefix = tmp_AdvD.pSprite + "fight";
				// Only an exact table scale of 0.75 shrinks the animation parent to 0.6; other
				// scales leave the parent's scale as it was.
				if(tmp_AdvD.fScale == 0.75f)
				{
					m_GuildLeaderAnime.transform.parent.localScale = new Vector3(0.6f,0.6f,1.0f);
				}
			}
			else
			{
				NGUITools.SetActive(m_GuildLeaderSprite.gameObject,false);
			}
		}
		else
		{
			NGUITools.SetActive(m_GuildLeaderSprite.gameObject,false);
		}

		long keyMate = GData.PlayerParams.m_Team [1];
		M2C_DB_ADVENTURER_DATA tmp_MateData = new M2C_DB_ADVENTURER_DATA ();
		if(GData.PlayerParams.m_AdventurerList.TryGetValue(keyMate,out tmp_MateData))
		{
			_ADVENTURERDATA_ tmp_AdvD = _GAMEDATA_ < uint, _ADVENTURERDATA_ >.GetData(tmp_MateData.uAdventurerID);
			if(tmp_AdvD != null)
			{
				NGUITools.SetActive(m_GuildMateSprite.gameObject,true);
				m_GuildMateSprite.atlas = GData.dataLoadManager.LoadObject(tmp_AdvD.pAtlas).GetComponent<UIAtlas>();
				m_GuildMateAnime.namePrefix = tmp_AdvD.pSprite + "fight";
				if(tmp_AdvD.fScale == 0.75f)
				{
					m_GuildMateAnime.transform.parent.localScale = new Vector3(0.6f,0.6f,1.0f);
				}
			}
			else
			{
				NGUITools.SetActive(m_GuildMateSprite.gameObject,false);
			}
		}
		else
		{
			NGUITools.SetActive(m_GuildMateSprite.gameObject,false);
		}
	}
	//设置领地战的等级和持续时间
	private void SetTerritory()
	{
		m_VestigesMenuControll.m_DegreeName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(139).pString;
		m_VestigesMenuControll.m_Degree = 39;
		m_VestigesMenuControll.m_VestigesWndControll = m_VestigesWndControll;
		// From Saturday 23:00 until midnight the label shows string 1245 instead of a countdown,
		// and GoToMap blocks entry over the same hour.
		if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
		{
			if(DateTime.Now.Hour >= 23)
			{
				m_TerritoryEndTime.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1245).pString;
				return;
			}
		}

		// The end time is the coming Saturday 23:00. DayOfWeek counts Sunday as 0, so on Wednesday
		// (3) this adds 6 - 3 + 1 = 4 days to reach Sunday 00:00, then subtracts one hour. On
		// Sunday it adds 7 days, and on Saturday 1, giving 23:00 that same day.
		DateTime endTime = DateTime.Now.Date.AddDays (6 - (int)DateTime.Now.DayOfWeek + 1).AddHours (-1);
		TimeSpan span = endTime - DateTime.Now;
		m_TerritoryEndTime.text = string.Format (_GAMEDATA_<uint, _STRINGDATA_>.GetData(1248).pString,TimeCal(span.TotalSeconds));
	}

	/// <summary>
	/// Splits seconds into hours, minutes and seconds without wrapping hours at 24. For 90061 this
	/// gives 25 hours, (90061 - 90000) / 60 = 1 minute and 1 second, so "25:01:01"; the int casts
	/// drop fractions.
	/// </summary>
	private string TimeCal(double Times)
	{
		int nHour = 0;
		int nMinute = 0;
		int nSeconds = 0;
		nHour = (int)(Times/3600);
		nMinute = (int)((Times - (nHour * 3600))/60);
		nSeconds = (int)((Times - (nHour * 3600) - (nMinute * 60)));
		return string.Format ("{0}:{1}:{2}", nHour.ToString ("00"),nMinute.ToString ("00"),nSeconds.ToString ("00"));
	}

	//前往领地战
	public void GoToMap(uint uDegree)
	{
		if (m_MenuLock)
			return;

		m_MenuLock = true;

		if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
		{
			if(DateTime.Now.Hour >= 23)
			{
				// The dialog leaves m_MenuLock set; IsCancel, passed as both callbacks, releases
				// it.
				CommonAskWnd.CreateCommonAskWnd (_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
				                                 _GAMEDATA_<uint, _STRINGDATA_>.GetData(1245).pString,
				                                 IsCancel,
				                                 IsCancel);
				return;
			}
		}

		// During a battle the request is dropped and the lock released at once.
		if (m_VestigesWndControll.m_MainScreenControll.m_IsBattle) {
			this.m_MenuLock = false;
			return;
		}
		// This must be set before the coroutine starts, because its "Map" case reads it.
		m_uDegree = uDegree;
		StartCoroutine(GuildLeaveEffect("Map"));
	}
	//领地战结果
	private void GetTerritoryResult()
	{
		if (m_MenuLock)
			return;
		
		m_MenuLock = true;
		// The lock stays set until ShowTerritoryResult or OnTimeout clears it.
		C2M_GetTerritoryResult protocol = new C2M_GetTerritoryResult ();
		protocol.lGuildID = GData.PlayerParams.m_Member.lGuildID;
		NetworkTask.PostPacket (protocol, this);
	}

	/// <summary>
	/// Switches to the result view and passes the protocol to TerritoryResultSet; ResultClose
	/// undoes both.
	/// </summary>
	public void ShowTerritoryResult(M2C_GetTerritoryResult protocol)
	{
		m_MenuLock = false;
		m_NowScene = Scene.TERRITORY_RESULT;
		m_TerritoryResultSet.SetData (protocol);
		m_TerritoryResultSet.gameObject.SetActive (true);
	}
	private void ResultClose()
	{
		m_NowScene = Scene.MAIN;
		m_TerritoryResultSet.gameObject.SetActive (false);
	}

	private void HelpTouch()
	{
		// Toggles between MAIN and HELP; from any other scene it does nothing.
		if(m_NowScene == GuildVestigesControl.Scene.MAIN)
		{
			m_NowScene = GuildVestigesControl.Scene.HELP;
			m_Help.SetActive(true);
		}
		else if(m_NowScene == GuildVestigesControl.Scene.HELP)
		{
			m_NowScene = GuildVestigesControl.Scene.MAIN;
			m_Help.SetActive(false);
		}
	}
    //发起场景的时候,先获取发起次数
    private void BossCall()
    {
        if (m_MenuLock)
            return;

        m_MenuLock = true;

        C2M_GetGuild protocol = new C2M_GetGuild();
        protocol.lGuildID = GData.PlayerParams.m_Member.lGuildID;
        NetworkTask.PostPacket(protocol, this);
    }

    public void BossCallResponse()
    {
        // The lock must be cleared first, because Leave returns at once while it is set.
        m_MenuLock = false;
        Leave("TeamBossCall");

    }

    private void GetBoss()
    {
        if (m_MenuLock)
            return;

        m_MenuLock = true;

        C2M_GetBoss protocol = new C2M_GetBoss();
        protocol.lGuildID = GData.PlayerParams.m_Member.lGuildID;
        NetworkTask.PostPacket(protocol, this);
    }

    public void GetBossResponse()
    {
        // With no bosses, the lock stays set behind the dialog until IsCancel runs.
        if (GData.PlayerParams.m_TeamBoss.Count > 0)
        {
            m_MenuLock = false;
            // The boss view is created from Resources once, parented under this object and given a
            // back reference; later calls reuse it.
            if (m_TeamBossControl == null)
            {
                m_TeamBossControl = ((GameObject)Instantiate(Resources.Load("THSGUIEx/VestigesWnd/TeamBoss")))
                    .GetComponent<TeamBossControl>();
                m_TeamBossControl.gameObject.transform.parent = transform;

                m_TeamBossControl.m_GuildVestigesControl = this;
            }

            // The main camera is hidden while the boss view is open.
            GData.m_CameraMain.gameObject.SetActive(false);
            m_NowScene = Scene.TEAMBOSS;
            m_TeamBossControl.Open();
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,//战斗提示
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1286).pString,//抱歉, 当前无战团入侵者战斗
                IsCancel,
                IsCancel);
        }
    }

    private void GetTeamBossResult()
    {
        if (m_MenuLock)
            return;

        m_MenuLock = true;
        C2M_GetTeamBossAward protocol = new C2M_GetTeamBossAward();
        protocol.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
        NetworkTask.PostPacket(protocol, this);
    }

    public void GetTeamBossResultResponse()
    {
        m_MenuLock = false;

        // The lock is already cleared here, so this dialog path does not rely on IsCancel to
        // unlock.
        if (GData.PlayerParams.m_Member.MyTeamBosses.Length <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,//战斗提示
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1284).pString,//目前无入侵者战斗结果。
                IsCancel,
                IsCancel);
            return;
        }

        // The award view is created and reused the same way as the boss view.
        if (m_TeamBossAward == null)
        {
            m_TeamBossAward = ((GameObject)Instantiate(Resources.Load("THSGUIEx/VestigesWnd/BossAward")))
                .GetComponent<TeamBossAward>();
            m_TeamBossAward.gameObject.transform.parent = transform;
            m_TeamBossAward.m_GuildVestigesControl = this;
        }

        GData.m_CameraMain.gameObject.SetActive(false);
        m_NowScene = Scene.TEAMBOSSAWARD;
        m_TeamBossAward.Open();
    }

	private bool IsCancel()
	{
		m_MenuLock = false;
		return true;
	}

	private void OnTimeout()
	{
		m_MenuLock = false;
	}

	/// <summary>
	/// Moves the panels from start plus offset (factor 0) to start (factor 1). The loop exits
	/// before the factor reaches 1, so the final assignments snap the panels exactly into place
	/// before the lock is released.
	/// </summary>
	private IEnumerator GuildOpenEffect()
	{
		Vector3 TitleMoveDis = new Vector3 (-670, 0, 0);
		Vector3 MenuMoveDis = new Vector3 (450, 0, 0);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_GuildTitle.transform.position = TitleStartPos + TitleMoveDis * (1-fFactor);
			m_GuildMenu.transform.position = MenuStartPos + MenuMoveDis * (1-fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_GuildTitle.transform.position = TitleStartPos;
		m_GuildMenu.transform.position = MenuStartPos;
		
		m_MenuLock = false;

		m_VestigesWndControll.m_MainScreenControll.m_bIsGuildBattle = false;
		yield break;
	}
	
	/// <summary>
	/// Mirrors GuildOpenEffect, moving the panels from start to start plus offset. It releases the
	/// lock and then acts on pNextWnd.
	/// </summary>
	private IEnumerator GuildLeaveEffect(string pNextWnd)
	{
		Vector3 TitleMoveDis = new Vector3 (-670, 0, 0);
		Vector3 MenuMoveDis = new Vector3 (450, 0, 0);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_GuildTitle.transform.position = TitleStartPos + TitleMoveDis * fFactor;
			m_GuildMenu.transform.position = MenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_GuildTitle.transform.position = TitleStartPos + TitleMoveDis;
		m_GuildMenu.transform.position = MenuStartPos + MenuMoveDis;
		
		m_MenuLock = false;

		switch (pNextWnd)
		{
		// Returns to FriendWnd with the main screen flagged as coming from vestiges, then destroys
		// the whole vestiges window.
		case "Back":
			gameObject.SetActive(false);
			Resume();
			m_VestigesWndControll.m_MainScreenControll.m_bVestigesGoToGuild = true;
			m_VestigesWndControll.m_MainScreenControll.LoadNextWnd ("FriendWnd");
			Destroy(m_VestigesWndControll.gameObject);
			break;
		case "Map":
			gameObject.SetActive(false);
			Resume();
			m_VestigesWndControll.IntoMap(m_uDegree);
			break;
        // This object stays active; only the background is hidden before the call view opens.
        case "TeamBossCall":
            Resume();
            m_Background.gameObject.SetActive(false);
            m_TeamBossCallControl.Open();
            break;
		// Any other name is loaded as a window, then the vestiges window is destroyed.
		default:
			m_VestigesWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
			Destroy(m_VestigesWndControll.gameObject);
			break;
		}
		yield break;
	}
}
