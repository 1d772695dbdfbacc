/*
 * Fills a two-slot team panel, a leader and one teammate, from server adventurer records resolved
 * against the static game-data tables. Unlike SetPVPTeamData there is no index dispatch; callers
 * invoke SetLeader or SetTeammate directly and toggle visibility through the two show methods.
 * Both setters write labels and sprites, and for each of three skill IDs they either show an icon
 * loaded from that skill's own atlas or hide it. Leader skills go to m_MainSkillIcon and teammate
 * skills to m_SacSkillIcon, so both arrays need at least three elements.
 */
using UnityEngine;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class SetTeamData : MonoBehaviour
{
    #region 参数定义 PARAMDEFINE

    /// <summary>
    /// Root objects of the two slot panels; the show methods toggle these and leave slot contents
    /// untouched.
    /// </summary>
    public GameObject m_LeaderData;
    public GameObject m_TMateData;

    public UILabel m_LeaderName;
    public UILabel m_LeaderRank;
    public UILabel m_LeaderLevel;
    public UILabel m_LeaderHP;
    public UILabel m_LeaderATK;
    public UILabel m_LeaderWIS;
    public UILabel m_LeaderPec;
    public UILabel m_LeaderSK1;
    public UILabel m_LeaderSK2;
    public UILabel m_LeaderSK3;
    public UISprite m_LeaderHeadPhoto;
    public UISprite m_LeaderType;
    public UISprite m_LeaderFrame;
    public UISprite m_LeaderSleep;
    public UISprite m_LeaderPecType;
    public UISprite m_LeaderPecWeek;

    public UILabel m_TMateName;
    public UILabel m_TMateRank;
    public UILabel m_TMateLevel;
    public UILabel m_TMateHP;
    public UILabel m_TMateATK;
    public UILabel m_TMateWIS;
    public UILabel m_TMateSK1;
    public UILabel m_TMateSK2;
    public UILabel m_TMateSK3;
    public UISprite m_TMateHeadPhoto;
    public UISprite m_TMateType;
    public UISprite m_TMateFrame;
    public UISprite m_TMateSleep;

    /// <summary>
    /// Skill icon sprites indexed by skill position 0 to 2; the leader setter uses the first array
    /// and the teammate setter the second.
    /// </summary>
    public UISprite[] m_MainSkillIcon;
    public UISprite[] m_SacSkillIcon;
    #endregion

    #region 成员方法 MEMBER METHOD

    public void LeaderDataShow(bool IsShow)
    {
        NGUITools.SetActive(m_LeaderData, IsShow);    
    }

    public void TeammateDataShow(bool IsShow)
    {
        NGUITools.SetActive(m_TMateData, IsShow);
    }

    /// <summary>
    /// A null record, an unknown adventurer ID or an unknown peculiarity ID each return before any
    /// widget is written, leaving the previous leader display in place.
    /// </summary>
    public void SetLeader(M2C_DB_ADVENTURER_DATA data)
    {
        if (data == null)
        {
            return;
        }
        _ADVENTURERDATA_ pDatas = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);

        if (pDatas == null)
        {
            return;
        }

        _PECULIARITYDATA_ pec = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);

        if(pec == null)
        {
            return;
        }

        // Stats are looked up for this adventurer at the record's level and rank; the returned
        // attribute data is used without a null check.
        _ATTRIBDATA_ pDAtas = pDatas.GetAttr(data.cLevel, data.cRank);
        m_LeaderName.text = pDatas.pName;
        m_LeaderRank.text = data.cRank.ToString();
        m_LeaderLevel.text = data.cLevel.ToString();
        m_LeaderHP.text = pDAtas.nMaxHP.ToString();
        m_LeaderATK.text = pDAtas.nATK.ToString();
        m_LeaderWIS.text = pDAtas.nResume.ToString();

        // Highlights the peculiarity name with NGUI colour markup only when it matches the
        // adventurer's own default peculiarity.
        if (pDatas.uPeculiarity == data.uPecuiliarity)
        	m_LeaderPec.text = string.Format("[E4A61B]{0}[-]", pec.pName);
        else
            m_LeaderPec.text = pec.pName;

        #region 头像
        m_LeaderHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_LeaderHeadPhoto.spriteName = pDatas.pSprite;
        #endregion

        #region 类型
        m_LeaderType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_LeaderType.spriteName = "OutsideFrame_" + pDatas.cType;
        #endregion

        #region 头像框
        // No atlas is assigned here, so the frame name must exist in the atlas the sprite already
        // uses.
        m_LeaderFrame.spriteName = pDatas.GetFrameSpriteName(data.cRank);
        #endregion

        #region 特性
        m_LeaderPecType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        // The enum cast makes the sprite name use the AtkType member name, or the plain number for
        // an undefined value.
        m_LeaderPecType.spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)pec.cRange;

        string strSuffix = string.Empty;

        // JP and JP_TEST pick the "_JP" variant, e.g. cWeek 1 gives "PecuiliarityArri1_JP" there
        // and "PecuiliarityArri1" elsewhere.
        if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
        {
            strSuffix = "_JP";
        }

        m_LeaderPecWeek.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").
                                 GetComponent<UIAtlas>();
        m_LeaderPecWeek.spriteName = "PecuiliarityArri" + pec.cWeek + strSuffix;
        #endregion

        #region 技能
        // Reads uSkills[0] to [2] and writes m_MainSkillIcon[0] to [2]; a shorter array on either
        // side throws partway through, after earlier widgets are already updated.
        _MAGICDATA_ magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);

        if (magic != null)
        {
             m_LeaderSK1.text = magic.pName;
             // The atlas path comes from the skill record itself, so icons from different atlases
             // can sit in the same array.
             m_MainSkillIcon[0].gameObject.SetActive(true);
             m_MainSkillIcon[0].atlas = GData.dataLoadManager.LoadObject(magic.pAtlas).GetComponent<UIAtlas>();
             m_MainSkillIcon[0].spriteName = magic.pSprite;
             // The tint comes from the skill's colour code, mapped through PlayerParams.
             m_MainSkillIcon[0].color = GData.PlayerParams.GetSkillIconColor(magic.cColor);
        }
        else
        {
            // Hiding the icon and blanking the label together keeps a missing skill from showing
            // the previous occupant's icon or name.
            m_MainSkillIcon[0].gameObject.SetActive(false);
            m_LeaderSK1.text = string.Empty;
        }

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[1]);

        if (magic != null)
        {
            m_LeaderSK2.text = magic.pName;
            m_MainSkillIcon[1].gameObject.SetActive(true);
            m_MainSkillIcon[1].atlas = GData.dataLoadManager.LoadObject(magic.pAtlas).GetComponent<UIAtlas>();
            m_MainSkillIcon[1].spriteName = magic.pSprite;
            m_MainSkillIcon[1].color = GData.PlayerParams.GetSkillIconColor(magic.cColor);
        }
        else
        {
            m_MainSkillIcon[1].gameObject.SetActive(false);
            m_LeaderSK2.text = string.Empty;
        }

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[2]);

        if (magic != null)
        {
            m_LeaderSK3.text = magic.pName;
            m_MainSkillIcon[2].gameObject.SetActive(true);
            m_MainSkillIcon[2].atlas = GData.dataLoadManager.LoadObject(magic.pAtlas).GetComponent<UIAtlas>();
            m_MainSkillIcon[2].spriteName = magic.pSprite;
            m_MainSkillIcon[2].color = GData.PlayerParams.GetSkillIconColor(magic.cColor);
        }
        else
        {
            m_MainSkillIcon[2].gameObject.SetActive(false);
            m_LeaderSK3.text = string.Empty;
        }

        #endregion

        #region 是否沉睡
        // The sleep marker is set both ways, so it clears when the slot is reused for an awake
        // adventurer.
        if (data.IsSleep())
            m_LeaderSleep.gameObject.SetActive(true);
        else
            m_LeaderSleep.gameObject.SetActive(false);
        #endregion
    }

    /// <summary>
    /// Same flow as SetLeader without the peculiarity lookup; only a null record or an unknown
    /// adventurer ID aborts.
    /// </summary>
    public void SetTeammate(M2C_DB_ADVENTURER_DATA data)
    {
        if (data == null)
        {
            return;
        }

        _ADVENTURERDATA_ pDatas = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);

        if (pDatas == null)
        {
            return;
        }

        _ATTRIBDATA_ pDAtas = pDatas.GetAttr(data.cLevel, data.cRank);
        m_TMateName.text = pDatas.pName;
        m_TMateRank.text = data.cRank.ToString();
        m_TMateLevel.text = data.cLevel.ToString();
        m_TMateHP.text = pDAtas.nMaxHP.ToString();
        m_TMateATK.text = pDAtas.nATK.ToString();
        m_TMateWIS.text = pDAtas.nResume.ToString();

        #region 头像
        m_TMateHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_TMateHeadPhoto.spriteName = pDatas.pSprite;
        #endregion

        #region 类型
        m_TMateType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_TMateType.spriteName = "OutsideFrame_" + pDatas.cType;
        #endregion

        #region 头像框
        m_TMateFrame.spriteName = pDatas.GetFrameSpriteName(data.cRank);
        #endregion

        #region 技能
        // Teammate skills fill m_SacSkillIcon, with the same three-entry requirement on uSkills
        // and on the array.
        _MAGICDATA_ magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);

        if (magic != null)
        {
            m_TMateSK1.text = magic.pName;
            m_SacSkillIcon[0].gameObject.SetActive(true);
            m_SacSkillIcon[0].atlas = GData.dataLoadManager.LoadObject(magic.pAtlas).GetComponent<UIAtlas>();
            m_SacSkillIcon[0].spriteName = magic.pSprite;
            m_SacSkillIcon[0].color = GData.PlayerParams.GetSkillIconColor(magic.cColor);
        }
        else
        {
            m_SacSkillIcon[0].gameObject.SetActive(false);
            m_TMateSK1.text = string.Empty;
        }

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[1]);

        if (magic != null)
        {
            m_TMateSK2.text = magic.pName;
            m_SacSkillIcon[1].gameObject.SetActive(true);
            m_SacSkillIcon[1].atlas = GData.dataLoadManager.LoadObject(magic.pAtlas).GetComponent<UIAtlas>();
            m_SacSkillIcon[1].spriteName = magic.pSprite;
            m_SacSkillIcon[1].color = GData.PlayerParams.GetSkillIconColor(magic.cColor);
        }
        else
        {
            // Hides the icon for a missing skill and blanks its label, matching the leader's
            // handling.
            m_SacSkillIcon[1].gameObject.SetActive(false);
            m_TMateSK2.text = string.Empty;
        }

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[2]);

        if (magic != null)
        {
            m_TMateSK3.text = magic.pName;
            m_SacSkillIcon[2].gameObject.SetActive(true);
            m_SacSkillIcon[2].atlas = GData.dataLoadManager.LoadObject(magic.pAtlas).GetComponent<UIAtlas>();
            m_SacSkillIcon[2].spriteName = magic.pSprite;
            m_SacSkillIcon[2].color = GData.PlayerParams.GetSkillIconColor(magic.cColor);
        }
        else
        {
            m_SacSkillIcon[2].gameObject.SetActive(false);
            m_TMateSK3.text = string.Empty;
        }

        #endregion

        #region 是否沉睡
        // The marker is reset on every call, so a stale sleeping state from an earlier teammate
        // never carries over.
        if (data.IsSleep())
            m_TMateSleep.gameObject.SetActive(true);
        else
            m_TMateSleep.gameObject.SetActive(false);
        #endregion
    }

    #endregion
}
