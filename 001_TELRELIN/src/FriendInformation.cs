/*
 * Shows a player's profile and the stats of one adventurer from an M2C_RequestFriendInfo reply.
 * UpdateInfoData always fills the player name, level and message. It resets the adventurer half
 * through initAdventurer when the adventurer's lUniqueID is zero or its peculiarity has no table
 * entry. Otherwise it fills that half from the adventurer, attribute, peculiarity and magic
 * tables. Boss races swap the still portrait for an animated model. init clears both halves
 * through initPlayer and initAdventurer.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class FriendInformation : MonoBehaviour {

    public UISprite m_AdventurerPic;                        // 冒险家照片
    public UISprite m_AdventurerIcon;                       // 冒险家头像
    public UISprite m_TypeFrame;                            // 类型外框
    public UISprite m_Frame;                                // 冒险家头像外框
    public UISprite m_PeculiartyArri;                       // 特性
    public UISprite m_TypeIcon;                             // 类型父类
    public UISprite m_AdventurerRankStar;                   // 冒险家星级
    public UILabel m_UserDescription;                       // 用户简介
    public UILabel m_UserLevel;                             // 用户等级
    public UILabel m_UserName;                              // 用户名
    public UILabel m_AdventurerName;                        // 冒险家名字
    public UILabel m_AdventurerRank;                        // 冒险家星级
    public UILabel m_AdventurerLevel;                       // 冒险家等级
    public UILabel m_AdventurerHP;                          // 冒险家HP
    public UILabel m_AdventurerATK;                         // 冒险家ATK
    public UILabel m_AdventurerWIS;                         // 冒险家WIS
    public UILabel m_AdventurerFeeling;                     // 冒险家感情
    public UILabel m_AdventurerPeculiarty;                  // 冒险家特性
    public UILabel[] m_AdventurerSkill;                     // 冒险家技能
    public GameObject m_Pic;
    public GameObject m_Model;
    public UISprite m_PhotoPageModel;
    public UISpriteAnimation m_PhotoPageModelAnimation;
    /// <summary>
    /// Number of skill slots filled; m_AdventurerSkill and the reply's uSkills need at least this
    /// many entries.
    /// </summary>
    private int m_SkillNum = 3;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void init()
    {
        initPlayer();
        initAdventurer();
    }

    void initPlayer()
    {
        m_UserDescription.text = string.Empty;
        m_UserLevel.text = string.Empty;
        m_UserName.text = string.Empty;
    }

    void initAdventurer()
    {
        // Shows string entry 514 in place of an adventurer name.
        m_AdventurerName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(514).pString;
        m_AdventurerRank.text = string.Empty;
        m_AdventurerLevel.text = string.Empty;
        m_AdventurerHP.text = string.Empty;
        m_AdventurerATK.text = string.Empty;
        m_AdventurerWIS.text = string.Empty;
        m_AdventurerFeeling.text = string.Empty;
        m_AdventurerPeculiarty.text = string.Empty;
        for (int i = 0; i < m_SkillNum; i++)
        {
            m_AdventurerSkill[i].text = string.Empty;
        }

        // Hides every adventurer image so only placeholder text remains.
        NGUITools.SetActive(m_AdventurerPic.gameObject, false);
        NGUITools.SetActive(m_AdventurerIcon.gameObject, false);
        NGUITools.SetActive(m_TypeFrame.gameObject, false);
        NGUITools.SetActive(m_Frame.gameObject, false);
        NGUITools.SetActive(m_PeculiartyArri.gameObject, false);
        NGUITools.SetActive(m_TypeIcon.gameObject, false);
        NGUITools.SetActive(m_AdventurerRankStar.gameObject, false);
    }

    public void UpdateInfoData(M2C_RequestFriendInfo data)
    {
        m_UserName.text = data.pPlayerName;
        m_UserLevel.text = data.cPlayerLevel.ToString();
        // A null or empty message both leave the description blank.
        if (data.pPlayerMessage == null || data.pPlayerMessage == string.Empty)
        {
            m_UserDescription.text = string.Empty;
        }
        else
        {
            m_UserDescription.text = data.pPlayerMessage;
        }
        // A zero unique id means no adventurer is attached, and the card falls back to
        // placeholders.
        long uniqueId = data.adventurerData.lUniqueID;
        if (uniqueId == 0)
        {
            initAdventurer();
        }
        else
        {
            // 冒险家数据
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA adventurerData = data.adventurerData;
            TELRELIN.GameData._ADVENTURERDATA_ cmaData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurerData.uAdventurerID);
            // HP, ATK and the WIS value come from the table for the reply's level and rank, not
            // from the reply itself.
            TELRELIN.GameData._ATTRIBDATA_ _AdventurerAttributeData = cmaData.GetAttr((int)adventurerData.cLevel, adventurerData.cRank);
            TELRELIN.GameData._PECULIARITYDATA_ peculiarityData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(adventurerData.uPecuiliarity);
            // A missing peculiarity entry resets the whole adventurer half even though the
            // adventurer entry was found.
            if (peculiarityData == null)
            {
                initAdventurer();
            }
            else
            {
                // Re-enables images that an earlier placeholder call may have hidden.
                NGUITools.SetActive(m_AdventurerPic.gameObject, true);
                NGUITools.SetActive(m_AdventurerIcon.gameObject, true);
                NGUITools.SetActive(m_TypeFrame.gameObject, true);
                NGUITools.SetActive(m_Frame.gameObject, true);
                NGUITools.SetActive(m_PeculiartyArri.gameObject, true);
                NGUITools.SetActive(m_TypeIcon.gameObject, true);
                NGUITools.SetActive(m_AdventurerRankStar.gameObject, true);
                m_AdventurerName.text = cmaData.pName;
                m_AdventurerRank.text = adventurerData.cRank.ToString();
                m_AdventurerLevel.text = adventurerData.cLevel.ToString();
                m_AdventurerHP.text = _AdventurerAttributeData.nMaxHP.ToString();
                m_AdventurerATK.text = _AdventurerAttributeData.nATK.ToString();
                // The WIS label shows the table's nResume value.
                m_AdventurerWIS.text = _AdventurerAttributeData.nResume.ToString();
                m_AdventurerFeeling.text = adventurerData.uFeeling.ToString();
                // Both boss races show an animated model with frames named pSprite + "fight".
                // Other races get the still portrait pSprite + "head1" at pixel-perfect size.
                if (cmaData.cRace == TELRELIN.GameData._GAMEDATA_.Race.RACE_BOSS || cmaData.cRace == TELRELIN.GameData._GAMEDATA_.Race.FreeBoss)
                {
                    NGUITools.SetActive(m_Pic, false);
                    NGUITools.SetActive(m_Model, true);
                    m_PhotoPageModel.atlas = GData.dataLoadManager.LoadObject(cmaData.pAtlas).GetComponent<UIAtlas>();
                    m_PhotoPageModelAnimation.namePrefix = cmaData.pSprite + "fight";
                }
                else
                {
                    NGUITools.SetActive(m_Pic, true);
                    NGUITools.SetActive(m_Model, false);
                    m_AdventurerPic.atlas = GData.dataLoadManager.LoadObject(cmaData.pAtlas).GetComponent<UIAtlas>();
                    m_AdventurerPic.spriteName = cmaData.pSprite + "head1";
                    m_AdventurerPic.MakePixelPerfect();
                }
                m_AdventurerIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AdventurerIcon.spriteName = cmaData.pSprite;
                // Sprite names are built from cType: type 2 uses "SmallIcon_2" and
                // "OutsideFrame_2".
                m_TypeIcon.spriteName = "SmallIcon_" + cmaData.cType;
                m_TypeFrame.spriteName = "OutsideFrame_" + cmaData.cType;
                m_Frame.spriteName = cmaData.GetFrameSpriteName(adventurerData.cRank);
                // A peculiarity equal to the table's own uPeculiarity gets the colour tag; any
                // other shows plain.
                if (adventurerData.uPecuiliarity == cmaData.uPeculiarity)
                {
                    m_AdventurerPeculiarty.text = string.Format("[E4A61B]{0}[-]", peculiarityData.pName);
                }
                else
                {
                    m_AdventurerPeculiarty.text = peculiarityData.pName;
                }
                // The arrow sprite appends peculiarity cWeek, e.g. 3 gives "PecuiliarityArri3".
                m_PeculiartyArri.spriteName = "PecuiliarityArri" + peculiarityData.cWeek.ToString();
                {
                    TELRELIN.GameData._MAGICDATA_ magicInfo;
                    for (int i = 0; i < m_SkillNum; i++)
                    {
                        // Skill ids with no magic table entry leave that slot blank.
                        magicInfo = _GAMEDATA_<uint, _MAGICDATA_>.GetData(adventurerData.uSkills[i]);
                        if (magicInfo != null)
                        {
                            m_AdventurerSkill[i].text = magicInfo.pName;
                        }
                        else
                        {
                            m_AdventurerSkill[i].text = string.Empty;
                        }
                    }
                }
                // Ranks pair onto star sprites 1–2, 3–4, 5–6 and 7–8, and anything above 8 uses
                // "9_10Star". Rank 5 gives "5_6Star", and rank 0 gives "1_2Star".
                if (adventurerData.cRank <= 2)
                {
                    m_AdventurerRankStar.spriteName = "1_2Star";
                }
                else if (adventurerData.cRank <= 4)
                {
                    m_AdventurerRankStar.spriteName = "3_4Star";
                }
                else if (adventurerData.cRank <= 6)
                {
                    m_AdventurerRankStar.spriteName = "5_6Star";
                }
                else if (adventurerData.cRank <= 8)
                {
                    m_AdventurerRankStar.spriteName = "7_8Star";
                }
                else 
                {
                    m_AdventurerRankStar.spriteName = "9_10Star";
                }
            }
        }
    }

    void onDescriptionClick()
    {
        // Only writes a fixed debug line.
        Debug.Log("314159");
    }
}
