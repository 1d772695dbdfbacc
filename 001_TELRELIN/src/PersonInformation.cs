/*
 * Fills a profile panel with the player's name, level and description, and with the stats, art and
 * skills of the adventurer in the player's first team slot. Live values come from
 * GData.PlayerParams and static ones from the game data tables. initAdventurer resets the
 * adventurer area, and UpdateInfoData falls back to that reset whenever the slot is empty or a
 * record is missing. Update keeps the placeholder hint in step with the description label, and
 * onDescriptionSubmit screens new text before sending it.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class PersonInformation : MonoBehaviour {

	//个人图标
	public UISprite m_AdventurerPic;
	//头像
	public UISprite m_AdventurerIcon;
	//类型icon外框
	public UISprite m_TypeFrame;
	//边框
	public UISprite m_Frame;
	//特性说明
	public UISprite m_PeculiartyArri;
	//类型图标
	public UISprite m_TypeIcon;
	public UISprite m_AdventurerRankStar;

	//用户描述
	public UILabel m_UserDescription;
	//用户等级
	public UILabel m_UserLevel;
	//用户名
	public UILabel m_UserName;
	//默认提示文字
	public UILabel m_UserDescriptionInit;

	//精灵名
	public UILabel m_AdventurerName;
	//精灵级别
	public UILabel m_AdventurerRank;
	//精灵等级
	public UILabel m_AdventurerLevel;
	//精灵生命值
	public UILabel m_AdventurerHP;
	//精灵攻击力
	public UILabel m_AdventurerATK;
	//精灵智慧
	public UILabel m_AdventurerWIS;
	//精灵情义
	public UILabel m_AdventurerFeeling;
	//精灵特性
	public UILabel m_AdventurerPeculiarty;
	//精灵技能名
	public UILabel[] m_AdventurerSkill;
	/// <summary>
	/// Number of skill labels filled and cleared; m_AdventurerSkill and the saved uSkills list must
	/// each hold at least this many entries.
	/// </summary>
	private int m_SkillNum = 3;

	//不带动画的图片
	public GameObject m_Pic;
	//有动画的图片
	public GameObject m_Model;

	public UISprite m_PhotoPageModel;

	public UISpriteAnimation m_PhotoPageModelAnimation;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Works as a placeholder: the hint from string entry 509 shows only while the description
		// label is empty, whoever last set that label.
		if(m_UserDescription.text != string.Empty)
		{
			m_UserDescriptionInit.text = string.Empty;
		}
		else
		{
			m_UserDescriptionInit.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(509).pString;
		}
	}

	void init()
	{
		initPlayer();
		initAdventurer();
	}

	//主要表达初始状态
	void initPlayer()
	{
		m_UserDescription.text = string.Empty;
		m_UserDescriptionInit.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(509).pString;
		m_UserLevel.text = string.Empty;
		m_UserName.text = string.Empty;
	}

	/// <summary>
	/// Puts the adventurer area into its empty state: a default name from string entry 514, blank
	/// stats and skills, and every sprite hidden. UpdateInfoData shows the sprites again only once
	/// it has the full data.
	/// </summary>
	void initAdventurer()
	{
		m_AdventurerName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(514).pString;
		m_AdventurerRank.text = string.Empty;
		m_AdventurerLevel.text = string.Empty;
		m_AdventurerHP.text = string.Empty;
		m_AdventurerATK.text = string.Empty;
		m_AdventurerWIS.text = string.Empty;
		m_AdventurerFeeling.text = string.Empty;
		m_AdventurerPeculiarty.text = string.Empty;
		for(int i = 0; i < m_SkillNum; ++i)
		{
			m_AdventurerSkill[i].text = string.Empty;
		}

		NGUITools.SetActive(m_AdventurerPic.gameObject, false);
		NGUITools.SetActive(m_AdventurerIcon.gameObject, false);
		NGUITools.SetActive(m_TypeFrame.gameObject, false);
		NGUITools.SetActive(m_Frame.gameObject, false);
		NGUITools.SetActive(m_PeculiartyArri.gameObject, false);
		NGUITools.SetActive(m_TypeIcon.gameObject, false);
		NGUITools.SetActive(m_AdventurerRankStar.gameObject, false);
	}

	public void UpdateInfoData()
	{
		m_UserName.text = GData.PlayerParams.m_pName;
		m_UserLevel.text = GData.PlayerParams.m_cLevel.ToString();
		// A null or empty stored message leaves the description blank and shows the hint instead.
		if(GData.PlayerParams.m_pMessage == null || GData.PlayerParams.m_pMessage == string.Empty)
		{
			m_UserDescription.text = string.Empty;
			m_UserDescriptionInit.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(509).pString;
		}
		else
		{
			m_UserDescriptionInit.text = string.Empty;
			m_UserDescription.text = GData.PlayerParams.m_pMessage;
		}

		// Only the first team slot is shown; an ID of 0 there means no adventurer, so the area is
		// reset.
		long teamFirst = GData.PlayerParams.m_Team[0];

		if(teamFirst == 0)
		{
			initAdventurer();
			return;
		}

		M2C_DB_ADVENTURER_DATA data = new M2C_DB_ADVENTURER_DATA();
		
		// The team slot holds a key into the player's adventurer list; a key not found there also
		// resets the area.
		if(GData.PlayerParams.m_AdventurerList.TryGetValue(teamFirst, out data))
		{
			_ADVENTURERDATA_ Adventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
			
			_ATTRIBDATA_ AdventurerAttr = Adventurer.GetAttr(data.cLevel, data.cRank);
			
			_PECULIARITYDATA_ AdventurerPeculiarty = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
			// Without the peculiarity record its name and sprite can't be set, so the area is
			// reset rather than left partly filled.
			if(AdventurerPeculiarty == null)
			{
				initAdventurer();
				return;
			}
			
			NGUITools.SetActive(m_AdventurerPic.gameObject, true);
			NGUITools.SetActive(m_AdventurerIcon.gameObject, true);
			NGUITools.SetActive(m_TypeFrame.gameObject, true);
			NGUITools.SetActive(m_Frame.gameObject, true);
			NGUITools.SetActive(m_PeculiartyArri.gameObject, true);
			NGUITools.SetActive(m_TypeIcon.gameObject, true);
			NGUITools.SetActive(m_AdventurerRankStar.gameObject, true);
			
			m_AdventurerName.text = Adventurer.pName;
			m_AdventurerRank.text = data.cRank.ToString();
			m_AdventurerLevel.text = data.cLevel.ToString();
			m_AdventurerHP.text = AdventurerAttr.nMaxHP.ToString();
			m_AdventurerATK.text = AdventurerAttr.nATK.ToString();
			m_AdventurerWIS.text = AdventurerAttr.nResume.ToString();
			m_AdventurerFeeling.text = data.uFeeling.ToString();

			// Elf and elite races use the animated model, whose frames are the sprites named with
			// the adventurer's sprite name plus "fight". All others show the static "head1"
			// portrait, sized to its pixels.
			if(Adventurer.cRace == _GAMEDATA_.Race.elf || Adventurer.cRace == _GAMEDATA_.Race.elite)
			{
				NGUITools.SetActive(m_Pic, false);
				NGUITools.SetActive(m_Model, true);
				
				m_PhotoPageModel.atlas = GData.dataLoadManager.LoadObject(Adventurer.pAtlas).GetComponent<UIAtlas>();
				
				m_PhotoPageModelAnimation.namePrefix = Adventurer.pSprite+"fight";

			}
			else
			{
				NGUITools.SetActive(m_Pic, true);
				NGUITools.SetActive(m_Model, false);
				
				m_AdventurerPic.atlas = GData.dataLoadManager.LoadObject(Adventurer.pAtlas).GetComponent<UIAtlas>();
				m_AdventurerPic.spriteName = Adventurer.pSprite + "head1";
				m_AdventurerPic.MakePixelPerfect();

			}

			m_AdventurerIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
			m_AdventurerIcon.spriteName = Adventurer.pSprite;
			// Type sprites are built from cType, e.g. cType 2 gives SmallIcon_2 and
			// OutsideFrame_2.
			m_TypeIcon.spriteName = "SmallIcon_"+Adventurer.cType;
			m_TypeFrame.spriteName = "OutsideFrame_"+Adventurer.cType;
			m_Frame.spriteName = Adventurer.GetFrameSpriteName(data.cRank);

			// The peculiarity name gets NGUI colour markup when it matches the adventurer's
			// default peculiarity, and plain text when it differs.
			if(data.uPecuiliarity == Adventurer.uPeculiarity)
			{
				m_AdventurerPeculiarty.text = string.Format("[E4A61B]{0}[-]", AdventurerPeculiarty.pName);
			}
			else
			{
				m_AdventurerPeculiarty.text = AdventurerPeculiarty.pName;
			}
			m_PeculiartyArri.spriteName = "PecuiliarityArri"+AdventurerPeculiarty.cWeek.ToString();
			

			_MAGICDATA_ Magic;
			// An ID with no magic record leaves its skill label blank.
			for(int i = 0; i < m_SkillNum; i++)
			{
				Magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[i]);
				if(Magic != null)
				{
					m_AdventurerSkill[i].text = Magic.pName;
				}
				else
				{
					m_AdventurerSkill[i].text = string.Empty;
				}
			}

			// Ranks map in pairs to star sprites, e.g. cRank 5 fails the first two tests and gives
			// 5_6Star; anything above 8 gives 9_10Star.
			if(data.cRank <= 2)
			{
				m_AdventurerRankStar.spriteName = "1_2Star";
			}
			else if(data.cRank <= 4)
			{
				m_AdventurerRankStar.spriteName = "3_4Star";
			}
			else if(data.cRank <= 6)
			{
				m_AdventurerRankStar.spriteName = "5_6Star";
			}
			else if(data.cRank <= 8)
			{
				m_AdventurerRankStar.spriteName = "7_8Star";
			}
			else
			{
				m_AdventurerRankStar.spriteName = "9_10Star";
			}
		}
		else
		{
			initAdventurer();
		}
	}
	/// <summary>
	/// Checks the SQL word list first, then the word filter; a hit opens a notice window and sends
	/// nothing. Otherwise posts the raw input in C2M_UpdateMessage. No label changes here, since
	/// UpdateInfoData reads the text from PlayerParams.m_pMessage.
	/// </summary>
	void onDescriptionSubmit(string inputString)
	{
		if(_STRINGDATA_.IsSQLFilterWord(inputString))
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(613).pString, this.IsCancel, this.IsCancel);
			return;
		}

		if(_FILTERDATA_.IsFilterWord(inputString))
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString, this.IsCancel, this.IsCancel);
			return;
		}

		C2M_UpdateMessage C2M = new C2M_UpdateMessage();

		C2M.pMessage = inputString;

		NetworkTask.PostPacket(C2M);
	}


	/// <summary>
	/// Passed as both callbacks of the notice window; it only returns true.
	/// </summary>
	bool IsCancel()
	{
		return true;
	}


}
