/*
 * Runs the main screen. It keeps one child window, such as Maid, Vestiges, Adventurer, Friend,
 * Shop, Set or Battle, instantiated from a Resources prefab under its own transform, and keeps the
 * header labels and bars in step with GData.PlayerParams. A button handler calls CallLeave, which
 * shows TransparentMark and hands the target name to the current window's ChangeScene.
 * DestroyNowWnd and LoadNextWnd swap the window itself, and both rely on m_NowWnd to know which
 * window is live. Server responses come in through the public forwarding methods, which pass each
 * one to whichever window controllers still exist.
 */
using System;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using UnityEngine;

public class MainScreenControll : MonoBehaviour
{
	public GameObject TransparentMark;
	public GameObject MainBG2;
	public enum Wnd
	{
		MAID = 0,
		VESTIGES = 1,
		ADVENTURER = 2,
		STORY = 3,
		FRIEND = 4,
		SHOP = 5,
		SET = 6,
		BATTLE = 7
	}

	/// <summary>
	/// Which window is current. DestroyNowWnd, TouchBack and CallLeave all branch on it, so it must
	/// match the object held in m_NowWndObj.
	/// </summary>
	public MainScreenControll.Wnd m_NowWnd;
	/// <summary>
	/// The instance made by the last Resources.Load and Instantiate. Every load path overwrites it.
	/// </summary>
	private GameObject m_NowWndObj;
	public MaidWndControll m_MaidWndControll;
	public FriendWndControll m_FriendWndControll;
	public VestigesWndControll m_VestigesWndControll;
	public AdventurerWndControll m_AdventurerWndControll;
	public BattleWnd m_BattleWnd;
	public ShopWndControll m_ShopWndControll;
	public ChatWndControll m_ChatWnd;
	public SetWndControll m_SetWndControll;
	public TutorialWnd m_TutorialWnd;
	public InviteCodeControl m_InviteCodeControl;
	public UILabel m_MainServant;
	public UILabel m_MainName;
	public UILabel m_MainLevel;
	public UILabel m_MainCystal;
	public UILabel m_MainReputation;
	public UILabel m_MainPoint;
	public UILabel m_MainEnergy;
	public UILabel m_MainAddTime;
	public UISprite m_MainEnergyBar;
	public UISprite m_MainExpBar;
	public UISprite m_MainServantIcon;
	public UISprite m_MainLeaderIcon;
	public UILabel m_AdventurerBtnLabel;
	public UILabel m_FriendBtnLabel;
	/// <summary>
	/// Set while the quit Yes/No dialog is open, so that pressing Escape again does not open a
	/// second dialog.
	/// </summary>
	private bool m_IsShowTip;
	public bool m_IsBattle;
	public uint m_ActivityBattleID;
	public uint m_uBattlePoint;
	/// <summary>
	/// Real time of the last energy refresh in Update, used to throttle that refresh to once per
	/// second.
	/// </summary>
	private float m_fRsLastUpdateTime;
	public bool m_IsWin;
	public bool m_bIsGuildBattle;
	public bool m_bIsYourTerritory;
	public bool m_bVestigesGoToGuild;
	public GameObject m_VIPMark;
	public UISprite m_VIPIcon;
	public UILabel m_VIPText;
	/// <summary>
	/// Full-length x scales of the two bars, captured in Awake. Bars are drawn as this value times
	/// a 0..1 ratio.
	/// </summary>
	private float m_fExpBarStartScale;
	private float m_fEnergyBarStartScale;
	private NetworkTask m_NetworkTask;

	private void Awake()
	{
		// Read in Awake, before Start, Update or LoadSelfData can shrink the bars, so the stored
		// value is the full length.
		this.m_fExpBarStartScale = this.m_MainExpBar.transform.localScale.x;
		this.m_fEnergyBarStartScale = this.m_MainEnergyBar.transform.localScale.x;
	}

	private void Start()
	{
		// Seeds the one-second throttle so the first refresh in Update comes one second after
		// start.
		this.m_fRsLastUpdateTime = UnityEngine.Time.realtimeSinceStartup;
		this.TransparentMark.SetActive(false);
		// When the 2 bit of m_uFlag is clear, the tutorial prefab is opened instead of a main
		// window, and m_NowWnd is left as it was.
		if ((GData.PlayerParams.m_uFlag & 2u) == 0u)
		{
			UnityEngine.Object original = Resources.Load("THSGUIEx/CreateCharacterWnd/TutorialWnd");
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWndObj.SetActive(true);
			this.m_TutorialWnd = this.m_NowWndObj.GetComponent<TutorialWnd>();
			// Gives the tutorial a back-reference to this screen, and its tutorial list is taken
			// from the tutorial data.
			this.m_TutorialWnd.m_MainScreen = this;
			this.m_TutorialWnd.m_Tutorials = _TUTORIALDATA_.Range(2u);
		}
		else if (this.m_BattleWnd != null)
		{
			this.m_IsBattle = true;
			this.m_uBattlePoint = this.m_BattleWnd.m_PointData.id;
			UnityEngine.Object original2 = Resources.Load("THSGUIEx/VestigesWnd/VestigesWnd");
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original2);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_VestigesWndControll = this.m_NowWndObj.GetComponent<VestigesWndControll>();
			this.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
		}
		else
		{
			UnityEngine.Object original3 = Resources.Load("THSGUIEx/MaidWnd/MaidWnd");
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original3);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_MaidWndControll = this.m_NowWndObj.GetComponent<MaidWndControll>();
			// SetServant is called right after GetComponent, so the maid window is filled in
			// before its first frame.
			this.m_MaidWndControll.SetServant();
			this.m_NowWnd = MainScreenControll.Wnd.MAID;
		}
		// Startup requests are queued in a fixed order. Only the activity request passes this
		// screen along with the packet, and the guild member request is sent only when guilds are
		// open.
		NetworkTask.PostPacket(new C2M_GetActivity
		{
			uDegree = 40u
		}, this);
		C2M_GetSwitch protocol = new C2M_GetSwitch();
		NetworkTask.PostPacket(protocol);
		C2M_GetStory protocol2 = new C2M_GetStory();
		NetworkTask.PostPacket(protocol2);
		C2M_GetAward protocol3 = new C2M_GetAward();
		NetworkTask.PostPacket(protocol3);
		C2M_GetNotifyData protocol4 = new C2M_GetNotifyData();
		NetworkTask.PostPacket(protocol4);
		C2M_GetGovernment protocol5 = new C2M_GetGovernment();
		NetworkTask.PostPacket(protocol5);
		if (GData.g_OpenGuild)
		{
			C2M_SelfMember protocol6 = new C2M_SelfMember();
			NetworkTask.PostPacket(protocol6);
		}
		// The network task is cached here because Update uses its m_NowLoading to block Escape
		// while something is loading.
		if (GData.TryGetTask(TaskType.NetworkTask))
		{
			this.m_NetworkTask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
		}
		// This repeats the tutorial test from the top of Start, so message 20004 goes to the
		// network task only when the tutorial window was created.
		if ((GData.PlayerParams.m_uFlag & 2u) == 0u)
		{
			GData.PostMessage(TaskType.NetworkTask, 20004, null);
		}
		// The friend button shows string 1051 when either guild or rank is open, and string 1005
		// only when both are closed.
		this.m_FriendBtnLabel.text = ((!GData.g_OpenGuild && !GData.g_OpenRank) ? TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(1005u).pString : TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(1051u).pString);
		if (GData.g_FontType == GData.FontType.JP)
		{
			this.m_FriendBtnLabel.shrinkToFit = true;
			this.m_AdventurerBtnLabel.shrinkToFit = true;
		}
		else
		{
			this.m_FriendBtnLabel.shrinkToFit = false;
			this.m_AdventurerBtnLabel.shrinkToFit = false;
		}
		// The VIP mark is filled in only for the CN, CN_TEST and LOCAL server types. For every
		// other type it is hidden.
		if (GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.LOCAL)
		{
			int vipLevel = (int)GData.PlayerParams.GetVIPLevel();
			// VIP level 0 shows the vip01 sprite with an empty number. Any other level shows vip02
			// with the level as text.
			if (vipLevel == 0)
			{
				this.m_VIPIcon.spriteName = "vip01";
				this.m_VIPText.text = string.Empty;
			}
			else
			{
				this.m_VIPIcon.spriteName = "vip02";
				this.m_VIPText.text = vipLevel.ToString();
			}
		}
		else
		{
			this.m_VIPMark.SetActive(false);
		}
	}

	private void Update()
	{
		// realtimeSinceStartup is unaffected by Time.timeScale, so the refresh keeps its
		// one-second pace even when the game is paused through timeScale.
		if (UnityEngine.Time.realtimeSinceStartup - this.m_fRsLastUpdateTime >= 1f)
		{
			// The resume time is split into whole minutes and leftover seconds. For example, 125
			// gives 2 and 5, which are shown as 02:05.
			int minutes = (int)(GData.PlayerParams.GetResumeTime() / 60L);
			int seconds = (int)(GData.PlayerParams.GetResumeTime() % 60L);
			this.m_MainEnergy.text = GData.PlayerParams.GetEnergy().ToString() + "/" + GData.PlayerParams.GetEnergyLimit().ToString();
			// The energy ratio scales the bar. For example, energy 30 with limit 60 gives 0.5, so
			// the bar is drawn at half its starting x scale.
			float energyRatio = (float)GData.PlayerParams.GetEnergy() / (float)GData.PlayerParams.GetEnergyLimit();
			this.m_MainEnergyBar.transform.localScale = new Vector3(this.m_fEnergyBarStartScale * energyRatio, this.m_MainEnergyBar.transform.localScale.y, this.m_MainEnergyBar.transform.localScale.z);
			this.m_MainAddTime.text = string.Format("{0:00}", minutes) + ":" + string.Format("{0:00}", seconds);
			this.m_fRsLastUpdateTime = UnityEngine.Time.realtimeSinceStartup;
		}
		// Escape does nothing until the network task has been cached and only while no loading is
		// in progress.
		if (Input.GetKeyDown(KeyCode.Escape) && this.m_NetworkTask != null && this.m_NetworkTask.m_NowLoading == null)
		{
			// With the 2 bit set, the current window handles Back. With it clear, which is the
			// tutorial state, Escape goes straight to the quit prompt.
			if ((GData.PlayerParams.m_uFlag & 2u) != 0u)
			{
				this.TouchBack();
			}
			else
			{
				this.AppQuit();
			}
		}
	}

	public void AppQuit()
	{
		// This guard is reset only by IsCancle, the No callback, so repeated calls while the
		// dialog is open do nothing.
		if (!this.m_IsShowTip)
		{
			this.m_IsShowTip = true;
			CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(1023u).pString, new CommonAskWnd.Func(this.IsQuit), new CommonAskWnd.Func(this.IsCancle));
		}
	}

	private bool IsQuit()
	{
		// Kills the running process at once, so no further Unity shutdown callbacks run after this
		// line.
		System.Diagnostics.Process.GetCurrentProcess().Kill();
		return true;
	}

	private bool IsCancle()
	{
		this.m_IsShowTip = false;
		return true;
	}

	private void TouchBack()
	{
		// Each case forwards Back to that window's own controller. STORY has no case, so it falls
		// to default and opens the quit prompt.
		switch (this.m_NowWnd)
		{
		case MainScreenControll.Wnd.MAID:
		{
			if (this.m_MaidWndControll != null)
			{
				this.m_MaidWndControll.TouchBack();
			}
			break;
		}
		case MainScreenControll.Wnd.VESTIGES:
		{
			if (this.m_VestigesWndControll != null)
			{
				this.m_VestigesWndControll.TouchBack();
			}
			break;
		}
		case MainScreenControll.Wnd.ADVENTURER:
		{
			if (this.m_AdventurerWndControll != null)
			{
				this.m_AdventurerWndControll.TouchBack();
			}
			break;
		}
		case MainScreenControll.Wnd.FRIEND:
		{
			if (this.m_FriendWndControll != null)
			{
				this.m_FriendWndControll.TouchBack();
			}
			break;
		}
		case MainScreenControll.Wnd.SHOP:
		{
			if (this.m_ShopWndControll != null)
			{
				this.m_ShopWndControll.TouchBack();
			}
			break;
		}
		case MainScreenControll.Wnd.SET:
		{
			if (this.m_SetWndControll != null)
			{
				this.m_SetWndControll.TouchBack();
			}
			break;
		}
		case MainScreenControll.Wnd.BATTLE:
		{
			if (this.m_BattleWnd != null)
			{
				this.m_BattleWnd.TouchBack();
			}
			break;
		}
		default:
		{
			this.AppQuit();
			break;
		}
		}
	}

	private void MaidOnClick()
	{
		// Switching happens when another window is current, or when the Maid window is in a
		// sub-scene. Tapping Maid while the Maid window is at its main menu does nothing.
		if (this.m_NowWnd != MainScreenControll.Wnd.MAID || (this.m_MaidWndControll != null && this.m_MaidWndControll.m_NowScene != MaidWndControll.Scene.MAINMENU))
		{
			this.CallLeave("MaidWnd");
		}
	}

	private void VestigesOnClick()
	{
		// The ruins window counts as at its root when its scene is MAINMENU.
		if (this.m_NowWnd != MainScreenControll.Wnd.VESTIGES || (this.m_VestigesWndControll != null && this.m_VestigesWndControll.m_NowScene != VestigesWndControll.Scene.MAINMENU))
		{
			this.CallLeave("VestigesWnd");
		}
	}

	private void AdventurerOnClick()
	{
		// Same rule as MaidOnClick for the Adventurer window: the window is reloaded only when it
		// isn't current or isn't at MAINMENU.
		if (this.m_NowWnd != MainScreenControll.Wnd.ADVENTURER || (this.m_AdventurerWndControll != null && this.m_AdventurerWndControll.m_NowScene != AdventurerWndControll.Scene.MAINMENU))
		{
			this.CallLeave("AdventurerWnd");
		}
	}

	private void FriendOnClick()
	{
		if (this.m_NowWnd != MainScreenControll.Wnd.FRIEND || (this.m_FriendWndControll != null && this.m_FriendWndControll.m_NowScene != FriendWndControll.Scene.MAINMENU))
		{
			this.CallLeave("FriendWnd");
		}
	}

	private void ShopOnClick()
	{
		// The shop controller's scene field is spelled m_NowSence, unlike the other controllers.
		// Its root scene is still MAINMENU.
		if (this.m_NowWnd != MainScreenControll.Wnd.SHOP || (this.m_ShopWndControll != null && this.m_ShopWndControll.m_NowSence != ShopWndControll.Scene.MAINMENU))
		{
			this.CallLeave("ShopWnd");
		}
	}

	private void SetOnClick()
	{
		// The Set window's root scene is MAIN rather than MAINMENU.
		if (this.m_NowWnd != MainScreenControll.Wnd.SET || (this.m_SetWndControll != null && this.m_SetWndControll.m_NowScene != SetWndControll.Scene.MAIN))
		{
			this.CallLeave("SetWnd");
		}
	}

	public void CallLeave(string NextWnd)
	{
		// The mark is shown before the current window is asked to change scene. With BATTLE or
		// STORY current, no case matches, so only the mark changes.
		this.TransparentMark.SetActive(true);
		// NextWnd is passed unchanged to the current window's ChangeScene, which gets the name of
		// the window to open.
		switch (this.m_NowWnd)
		{
		case MainScreenControll.Wnd.MAID:
		{
			if (this.m_MaidWndControll != null)
			{
				this.m_MaidWndControll.ChangeScene(NextWnd);
			}
			break;
		}
		case MainScreenControll.Wnd.VESTIGES:
		{
			if (this.m_VestigesWndControll != null)
			{
				this.m_VestigesWndControll.ChangeScene(NextWnd);
			}
			break;
		}
		case MainScreenControll.Wnd.ADVENTURER:
		{
			if (this.m_AdventurerWndControll != null)
			{
				this.m_AdventurerWndControll.ChangeScene(NextWnd);
			}
			break;
		}
		case MainScreenControll.Wnd.FRIEND:
		{
			if (this.m_FriendWndControll != null)
			{
				this.m_FriendWndControll.ChangeScene(NextWnd);
			}
			break;
		}
		case MainScreenControll.Wnd.SHOP:
		{
			if (this.m_ShopWndControll != null)
			{
				this.m_ShopWndControll.ChangeScene(NextWnd);
			}
			break;
		}
		case MainScreenControll.Wnd.SET:
		{
			if (this.m_SetWndControll != null)
			{
				this.m_SetWndControll.ChangeScene(NextWnd);
			}
			break;
		}
		}
	}

	/// <summary>
	/// This must run while m_NowWnd still names the outgoing window, so call it before LoadNextWnd,
	/// which overwrites m_NowWnd.
	/// </summary>
	public void DestroyNowWnd()
	{
		// BATTLE and STORY have no case here, so a Battle window is not destroyed by this method.
		switch (this.m_NowWnd)
		{
		case MainScreenControll.Wnd.MAID:
		{
			// In Unity a destroyed component compares equal to null. After this, the null checks
			// in the forwarding methods skip the old window even though the field still holds it.
			if (this.m_MaidWndControll != null)
			{
				UnityEngine.Object.Destroy(this.m_MaidWndControll.gameObject);
			}
			break;
		}
		case MainScreenControll.Wnd.VESTIGES:
		{
			if (this.m_VestigesWndControll != null)
			{
				UnityEngine.Object.Destroy(this.m_VestigesWndControll.gameObject);
			}
			break;
		}
		case MainScreenControll.Wnd.ADVENTURER:
		{
			if (this.m_AdventurerWndControll != null)
			{
				UnityEngine.Object.Destroy(this.m_AdventurerWndControll.gameObject);
			}
			break;
		}
		case MainScreenControll.Wnd.FRIEND:
		{
			if (this.m_FriendWndControll != null)
			{
				UnityEngine.Object.Destroy(this.m_FriendWndControll.gameObject);
			}
			break;
		}
		case MainScreenControll.Wnd.SHOP:
		{
			if (this.m_ShopWndControll != null)
			{
				UnityEngine.Object.Destroy(this.m_ShopWndControll.gameObject);
			}
			break;
		}
		case MainScreenControll.Wnd.SET:
		{
			if (this.m_SetWndControll != null)
			{
				UnityEngine.Object.Destroy(this.m_SetWndControll.gameObject);
			}
			break;
		}
		}
		// Unloading unused assets and forcing a collection lets the outgoing prefab's textures and
		// other assets be released.
		UnityEngine.Resources.UnloadUnusedAssets();
		global::System.GC.Collect();
	}

	public void LoadNextWnd(string WndName)
	{
		// Most names map to the prefab path THSGUIEx/Name/Name. For example, "ShopWnd" loads
		// THSGUIEx/ShopWnd/ShopWnd.
		switch (WndName)
		{
		case "MaidWnd":
		{
			UnityEngine.Object original = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.MAID;
			this.m_MaidWndControll = this.m_NowWndObj.GetComponent<MaidWndControll>();
			this.m_MaidWndControll.SetServant();
			// Only the Maid case also refreshes the story marker and the award panel after
			// SetServant.
			this.m_MaidWndControll.UpdateStoryNew();
			this.m_MaidWndControll.m_AwardControl.UpdateAward();
			break;
		}
		case "VestigesWnd":
		{
			UnityEngine.Object original2 = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original2);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.VESTIGES;
			this.m_VestigesWndControll = this.m_NowWndObj.GetComponent<VestigesWndControll>();
			break;
		}
		case "AdventurerWnd":
		{
			UnityEngine.Object original3 = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original3);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.ADVENTURER;
			this.m_AdventurerWndControll = this.m_NowWndObj.GetComponent<AdventurerWndControll>();
			break;
		}
		case "FriendWnd":
		{
			UnityEngine.Object original4 = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original4);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.FRIEND;
			this.m_FriendWndControll = this.m_NowWndObj.GetComponent<FriendWndControll>();
			break;
		}
		case "ShopWnd":
		{
			UnityEngine.Object original5 = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original5);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.SHOP;
			this.m_ShopWndControll = this.m_NowWndObj.GetComponent<ShopWndControll>();
			break;
		}
		case "SetWnd":
		{
			UnityEngine.Object original6 = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original6);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.SET;
			this.m_SetWndControll = this.m_NowWndObj.GetComponent<SetWndControll>();
			break;
		}
		case "BattleWnd":
		{
			UnityEngine.Object original7 = Resources.Load("THSGUIEx/" + WndName + "/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original7);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.BATTLE;
			this.m_BattleWnd = this.m_NowWndObj.GetComponent<BattleWnd>();
			break;
		}
		// The Cosmos battle prefab lives in the BattleWnd folder under its own name, but it is
		// still driven as a BattleWnd with m_NowWnd set to BATTLE.
		case "BattleWnd_Cosmos":
		{
			UnityEngine.Object original8 = Resources.Load("THSGUIEx/BattleWnd/" + WndName);
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original8);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.BATTLE;
			this.m_BattleWnd = this.m_NowWndObj.GetComponent<BattleWnd>();
			break;
		}
		// Both ShopWndBuyPoint and ShopWndCrystalChange load the ordinary shop prefab. They differ
		// only in nNextAction, which is 1 here and 2 in the next case.
		case "ShopWndBuyPoint":
		{
			UnityEngine.Object original9 = Resources.Load("THSGUIEx/ShopWnd/ShopWnd");
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original9);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.SHOP;
			this.m_ShopWndControll = this.m_NowWndObj.GetComponent<ShopWndControll>();
			this.m_ShopWndControll.nNextAction = 1;
			break;
		}
		case "ShopWndCrystalChange":
		{
			UnityEngine.Object original10 = Resources.Load("THSGUIEx/ShopWnd/ShopWnd");
			this.m_NowWndObj = (GameObject)UnityEngine.Object.Instantiate(original10);
			this.m_NowWndObj.transform.parent = base.transform;
			this.m_NowWnd = MainScreenControll.Wnd.SHOP;
			this.m_ShopWndControll = this.m_NowWndObj.GetComponent<ShopWndControll>();
			this.m_ShopWndControll.nNextAction = 2;
			break;
		}
		// An unrecognised name loads nothing. It treats the existing m_NowWndObj as the Maid
		// window and takes its MaidWndControll.
		default:
		{
			this.m_NowWnd = MainScreenControll.Wnd.MAID;
			this.m_MaidWndControll = this.m_NowWndObj.GetComponent<MaidWndControll>();
			this.m_MaidWndControll.SetServant();
			this.m_MaidWndControll.UpdateStoryNew();
			break;
		}
		}
		UnityEngine.Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Fills the whole header: name, level, currencies, energy, both bars, servant name and icon,
	/// and the leader portrait. UpdatePlayer refreshes only the numeric subset.
	/// </summary>
	public void LoadSelfData()
	{
		this.m_MainName.text = GData.PlayerParams.m_pName;
		this.m_MainLevel.text = GData.PlayerParams.m_cLevel.ToString();
		UILabel mainPoint = this.m_MainPoint;
		// The displayed point total is the paid and free points added as long. For example, 120
		// plus 30 shows 150.
		long totalPoint = GData.PlayerParams.GetPoint() + (long)GData.PlayerParams.GetFreePoint();
		mainPoint.text = totalPoint.ToString();
		UILabel mainEnergy = this.m_MainEnergy;
		long energy = GData.PlayerParams.GetEnergy();
		string energyText = energy.ToString();
		string separator = "/";
		int energyLimit = GData.PlayerParams.GetEnergyLimit();
		mainEnergy.text = energyText + separator + energyLimit.ToString();
		UILabel mainCystal = this.m_MainCystal;
		long crystal = GData.PlayerParams.GetCrystal();
		mainCystal.text = crystal.ToString();
		UILabel mainReputation = this.m_MainReputation;
		long reputation = GData.PlayerParams.GetReputation();
		mainReputation.text = reputation.ToString();
		this.m_MainServantIcon.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/MainScreen/MainSreenBtn").GetComponent<UIAtlas>();
		// m_cServant equal to 1 selects the Magic icon and string 1002. Any other value selects
		// the Maid icon and string 1001.
		this.m_MainServantIcon.spriteName = ((GData.PlayerParams.m_cServant != 1) ? "Down_ICON_Maid" : "Down_ICON_Magic");
		float ratio = 0f;
		// The experience bar shows progress inside the current level band. For example, exp 150
		// with bounds 100 and 300 gives 50/200 = 0.25.
		ratio = (float)(GData.PlayerParams.m_lExp - GData.PlayerParams.m_lExpLowerBoundary) / (float)(GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExpLowerBoundary);
		// Only values below zero are clamped. A ratio above 1 is applied as it is.
		if (ratio < 0f)
		{
			ratio = 0f;
		}
		this.m_MainExpBar.transform.localScale = new Vector3(this.m_fExpBarStartScale * ratio, this.m_MainExpBar.transform.localScale.y, this.m_MainExpBar.transform.localScale.z);
		ratio = (float)GData.PlayerParams.GetEnergy() / (float)GData.PlayerParams.GetEnergyLimit();
		this.m_MainEnergyBar.transform.localScale = new Vector3(this.m_fEnergyBarStartScale * ratio, this.m_MainEnergyBar.transform.localScale.y, this.m_MainEnergyBar.transform.localScale.z);
		this.m_MainCystal.text = GData.PlayerParams.GetCrystal().ToString();
		uint uID = (uint)((GData.PlayerParams.m_cServant == 1) ? 1002 : 1001);
		_STRINGDATA_ stringData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uID);
		// If string data is missing, the servant label keeps its previous text.
		if (stringData != null)
		{
			this.m_MainServant.text = stringData.pString;
		}
		long lLeader = GData.PlayerParams.m_lLeader;
		M2C_DB_ADVENTURER_DATA adventurerData = new M2C_DB_ADVENTURER_DATA();
		// TryGetValue replaces the object created on the line above. The leader portrait is hidden
		// when the leader id is not in the adventurer list, or when its adventurer id has no data
		// entry.
		if (GData.PlayerParams.m_AdventurerList.TryGetValue(lLeader, out adventurerData))
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(GData.PlayerParams.m_AdventurerList[lLeader].uAdventurerID);
			if (data != null)
			{
				this.m_MainLeaderIcon.gameObject.SetActive(true);
				this.m_MainLeaderIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
				this.m_MainLeaderIcon.spriteName = data.pSprite;
			}
			else
			{
				this.m_MainLeaderIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_MainLeaderIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Cheaper refresh than LoadSelfData, for numeric changes. Name, servant, icons and leader
	/// portrait are left untouched.
	/// </summary>
	public void UpdatePlayer()
	{
		this.m_MainLevel.text = GData.PlayerParams.m_cLevel.ToString();
		this.m_MainPoint.text = (GData.PlayerParams.GetPoint() + (long)GData.PlayerParams.GetFreePoint()).ToString();
		this.m_MainEnergy.text = GData.PlayerParams.GetEnergy().ToString() + "/" + GData.PlayerParams.GetEnergyLimit().ToString();
		this.m_MainCystal.text = GData.PlayerParams.GetCrystal().ToString();
		this.m_MainReputation.text = GData.PlayerParams.GetReputation().ToString();
		float ratio = 0f;
		ratio = (float)(GData.PlayerParams.m_lExp - GData.PlayerParams.m_lExpLowerBoundary) / (float)(GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExpLowerBoundary);
		if (ratio < 0f)
		{
			ratio = 0f;
		}
		this.m_MainExpBar.transform.localScale = new Vector3(this.m_fExpBarStartScale * ratio, this.m_MainExpBar.transform.localScale.y, this.m_MainExpBar.transform.localScale.z);
		ratio = (float)GData.PlayerParams.GetEnergy() / (float)GData.PlayerParams.GetEnergyLimit();
		this.m_MainEnergyBar.transform.localScale = new Vector3(this.m_fEnergyBarStartScale * ratio, this.m_MainEnergyBar.transform.localScale.y, this.m_MainEnergyBar.transform.localScale.z);
	}

	public void SetNewsIcon()
	{
		if (this.m_SetWndControll != null)
		{
			// The Set window's news marker is shown while the player's government value is below
			// the newest government id, and hidden once it reaches that id.
			if (GData.PlayerParams.m_lgovernment < GData.PlayerParams.GetGovernmentMaxID())
			{
				this.m_SetWndControll.m_NewsNew.SetActive(true);
			}
			else
			{
				this.m_SetWndControll.m_NewsNew.SetActive(false);
			}
		}
	}

	public void IDSearch(M2C_FriendIDSearch protocol)
	{
		if (this.m_FriendWndControll != null)
		{
			this.m_FriendWndControll.FriendSearchResponse(protocol);
		}
	}

	public void AddFriendApplyResponse(bool IsSucced, string pMsg)
	{
		// The friend reply goes to the sub-panel of the current Friend scene: guild, rank, or the
		// friend window itself.
		if (this.m_FriendWndControll != null)
		{
			if (this.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.GUILD)
			{
				this.m_FriendWndControll.m_GuildWndControl.m_MyGuildControl.AddFriendApplyResponse(IsSucced, pMsg);
			}
			else if (this.m_FriendWndControll.m_NowScene == FriendWndControll.Scene.RANK)
			{
				this.m_FriendWndControll.m_RankWndControl.AddFriendApplyResponse(IsSucced, pMsg);
			}
			else
			{
				this.m_FriendWndControll.AddFriendApplyResponse(IsSucced, pMsg);
			}
		}
		// This test is separate from the friend test, so when both windows exist, the Vestiges
		// window also gets the message text, but not the success flag.
		if (this.m_VestigesWndControll != null)
		{
			this.m_VestigesWndControll.AddFriendApplyResponse(pMsg);
		}
	}

	public void UpdateCheckFriendList()
	{
		if (this.m_FriendWndControll != null)
		{
			this.m_FriendWndControll.UpdateInviteCheckList();
			this.m_FriendWndControll.m_CheckDragPanel.ResetPosition();
		}
	}

	public void NewFriendNumber()
	{
		if (this.m_FriendWndControll != null)
		{
			this.m_FriendWndControll.NewFriendNumber();
		}
	}

	public void InviteNumber()
	{
		if (this.m_FriendWndControll != null)
		{
			this.m_FriendWndControll.InviteNumber();
		}
	}

	public void UpdateFriendMessage(M2C_DB_FRIEND_DATA data)
	{
		if (this.m_FriendWndControll != null)
		{
			this.m_FriendWndControll.UpdateFriendMessage(data);
		}
	}

	/// <summary>
	/// After a deletion, the list is rebuilt first and the open message view is then closed. The
	/// new-friend count is refreshed last.
	/// </summary>
	public void DelFriend()
	{
		if (this.m_FriendWndControll != null)
		{
			this.m_FriendWndControll.UpdateFriendList();
			this.m_FriendWndControll.FriendMessageEnd();
			this.m_FriendWndControll.NewFriendNumber();
		}
	}

	public void DrawResult(M2C_DrawCard protocol)
	{
		if (this.m_ShopWndControll != null)
		{
			this.m_ShopWndControll.DrawResult(protocol);
		}
	}

	public void EnergyResumeResponse()
	{
		// LoadSelfData runs inside each branch, so it runs twice when both the Shop and Vestiges
		// controllers still exist, and not at all when neither does.
		if (this.m_ShopWndControll != null)
		{
			this.LoadSelfData();
			this.m_ShopWndControll.OpenEnergyResumeSuccess();
		}
		if (this.m_VestigesWndControll != null)
		{
			this.LoadSelfData();
			this.m_VestigesWndControll.GetResponseEnergyResume();
		}
	}

	public void FenceExpandResponse(M2C_FenceExpand data)
	{
		if (this.m_ShopWndControll != null)
		{
			this.m_ShopWndControll.OpenFenceExpandSuccess(data);
		}
		// The Vestiges side is told only when its sally sub-controller exists. The Shop window is
		// told independently.
		if (this.m_VestigesWndControll != null && this.m_VestigesWndControll.m_SallyControll != null)
		{
			this.m_VestigesWndControll.m_SallyControll.GetFenceExpandResponse(data);
		}
	}

	/// <summary>
	/// Same lookup and hiding rules as the leader block in LoadSelfData, but for the id given,
	/// which lets the portrait change without a full header refresh.
	/// </summary>
	public void UpdateLeader(long lUniqeID)
	{
		M2C_DB_ADVENTURER_DATA adventurerData = new M2C_DB_ADVENTURER_DATA();
		if (GData.PlayerParams.m_AdventurerList.TryGetValue(lUniqeID, out adventurerData))
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurerData.uAdventurerID);
			if (data != null)
			{
				this.m_MainLeaderIcon.gameObject.SetActive(true);
				this.m_MainLeaderIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
				this.m_MainLeaderIcon.spriteName = data.pSprite;
			}
			else
			{
				this.m_MainLeaderIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_MainLeaderIcon.gameObject.SetActive(false);
		}
	}

	public void GetStranger(M2C_RequestMate protocol)
	{
		if (this.m_VestigesWndControll != null)
		{
			this.m_VestigesWndControll.IntoSelectMate(protocol);
		}
	}

	public void BattleStart()
	{
		if (this.m_VestigesWndControll != null)
		{
			this.m_VestigesWndControll.BattleStart();
		}
	}

	public void PVPBattleStart()
	{
		if (this.m_VestigesWndControll != null)
		{
			this.m_VestigesWndControll.PVPBattleStart();
		}
	}

	public void SellAdventurer()
	{
		if (this.m_AdventurerWndControll != null)
		{
			this.m_AdventurerWndControll.StartOpen();
		}
	}

	/// <summary>
	/// "Sell" reopens the Adventurer window's list. "Strengthen" plays the effect only if the
	/// strengthen panel exists. Null or any other string does nothing.
	/// </summary>
	public void UpdateAdvennturerWnd(string pWnd)
	{
		if (pWnd != null)
		{
			if (!(pWnd == "Sell"))
			{
				if (pWnd == "Strengthen")
				{
					if (this.m_AdventurerWndControll != null && this.m_AdventurerWndControll.m_AdventurerStrengthen != null)
					{
						this.m_AdventurerWndControll.m_AdventurerStrengthen.runStrengthenEffect();
					}
				}
			}
			else if (this.m_AdventurerWndControll != null)
			{
				this.m_AdventurerWndControll.StartOpen();
			}
		}
	}

	public void GetStory()
	{
		if (this.m_MaidWndControll != null)
		{
			this.m_MaidWndControll.UpdateStoryNew();
		}
	}

	/// <summary>
	/// The story id goes to the Maid window's award display. Nothing happens when the Maid window
	/// is not loaded.
	/// </summary>
	public void SaveStory(uint uStoryID)
	{
		if (this.m_MaidWndControll != null)
		{
			this.m_MaidWndControll.ShowStoryAward(uStoryID);
		}
	}
}
