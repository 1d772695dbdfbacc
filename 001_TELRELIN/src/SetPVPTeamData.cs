/*
 * Fills a three-slot team panel (a leader and two teammates) with adventurer records from the
 * server, resolving each record's IDs against the static game-data tables. Callers can address a
 * slot by index through SetShow and SetData, or call the slot setters directly. Indices 0, 1 and 2
 * map to the leader, the first teammate and the second teammate. Each setter finds the
 * adventurer's static data, derives stats from level and rank, then writes labels and sprite
 * names, loading atlases again on every call. Only the leader slot shows a peculiarity, so only
 * SetLeader needs the peculiarity record.
 */
using UnityEngine;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class SetPVPTeamData : MonoBehaviour
{
    #region 参数定义 PARAMDEFINE

    /// <summary>
    /// Root objects of the three slot panels; toggling one hides or shows a whole slot without
    /// touching its labels or sprites.
    /// </summary>
    public GameObject m_LeaderData;
    public GameObject m_TMateData;
    public GameObject m_TMateData2;

    /// <summary>
    /// Leader slot widgets; unlike the teammate slots, this slot also has a peculiarity name label
    /// and two peculiarity sprites.
    /// </summary>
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

    /// <summary>
    /// First teammate slot widgets, laid out like the leader's but without any peculiarity display.
    /// </summary>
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
    /// Second teammate slot widgets, filled only by SetTeammate2.
    /// </summary>
    public UILabel m_TMate2Name;
    public UILabel m_TMate2Rank;
    public UILabel m_TMate2Level;
    public UILabel m_TMate2HP;
    public UILabel m_TMate2ATK;
    public UILabel m_TMate2WIS;
    public UILabel m_TMate2SK1;
    public UILabel m_TMate2SK2;
    public UILabel m_TMate2SK3;
    public UISprite m_TMate2HeadPhoto;
    public UISprite m_TMate2Type;
    public UISprite m_TMate2Frame;
    public UISprite m_TMate2Sleep;
    #endregion

    #region 成员方法 MEMBER METHOD

    /// <summary>
    /// Hiding a slot keeps its contents, so it reappears showing the last data written to it.
    /// </summary>
    public void LeaderDataShow(bool IsShow)
    {
        NGUITools.SetActive(m_LeaderData, IsShow);    
    }

    public void TeammateDataShow(bool IsShow)
    {
        NGUITools.SetActive(m_TMateData, IsShow);
    }

    public void Teammate2DataShow(bool IsShow)
    {
        NGUITools.SetActive(m_TMateData2, IsShow);
    }

    /// <summary>
    /// Index 0 is the leader, 1 the first teammate and 2 the second; any other index is ignored,
    /// e.g. SetShow(3, true) changes nothing.
    /// </summary>
    public void SetShow(int nIndex,bool IsShow)
    {
        switch(nIndex)
        {
            case 0:
                LeaderDataShow(IsShow);
                break;
            case 1:
                TeammateDataShow(IsShow);
                break;
            case 2:
                Teammate2DataShow(IsShow);
                break;
        }
    }

    /// <summary>
    /// Uses the same index mapping as SetShow; an out-of-range index, or a record the setter
    /// rejects, leaves the slot showing its previous data.
    /// </summary>
    public void SetData(int nIndex,M2C_DB_ADVENTURER_DATA data)
    {
        switch (nIndex)
        {
            case 0:
                SetLeader(data);
                break;
            case 1:
                SetTeammate(data);
                break;
            case 2:
                SetTeammate2(data);
                break;
        }
    }

    /// <summary>
    /// Validates in three steps before writing any widget: a null record, an unknown adventurer ID
    /// or an unknown peculiarity ID each return at once, so a partly resolved record never leaves
    /// the slot half updated.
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

        if (pec == null)
        {
            return;
        }

        // Stats come from the static table for this adventurer at the record's level and rank, not
        // from the record itself; the result is used without a null check.
        _ATTRIBDATA_ pDAtas = pDatas.GetAttr(data.cLevel, data.cRank);
        m_LeaderName.text = pDatas.pName;
        m_LeaderRank.text = data.cRank.ToString();
        m_LeaderLevel.text = data.cLevel.ToString();
        m_LeaderHP.text = pDAtas.nMaxHP.ToString();
        m_LeaderATK.text = pDAtas.nATK.ToString();
        m_LeaderWIS.text = pDAtas.nResume.ToString();

        // When the assigned peculiarity is the adventurer's own, the name is wrapped in NGUI
        // colour markup so it renders highlighted; "[-]" ends the colour run.
        if (pDatas.uPeculiarity == data.uPecuiliarity)
        	m_LeaderPec.text = string.Format("[E4A61B]{0}[-]", pec.pName);
        else
            m_LeaderPec.text = pec.pName;

        #region 头像
        // The atlas is assigned before the sprite name, so the name is looked up in the head photo
        // atlas.
        m_LeaderHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_LeaderHeadPhoto.spriteName = pDatas.pSprite;
        #endregion

        #region 类型
        m_LeaderType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        // The sprite name is built from the adventurer type, e.g. a type of 2 gives
        // "OutsideFrame_2".
        m_LeaderType.spriteName = "OutsideFrame_" + pDatas.cType;
        #endregion

        #region 头像框
        // Only the sprite name changes here; the frame keeps whatever atlas it already has, so the
        // returned name must exist in that atlas.
        m_LeaderFrame.spriteName = pDatas.GetFrameSpriteName(data.cRank);
        #endregion

        #region 特性
        m_LeaderPecType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        // Casting cRange to the AtkType enum makes the concatenation use the member's name; a
        // value with no defined member falls back to its number.
        m_LeaderPecType.spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)pec.cRange;

        string strSuffix = string.Empty;

        // Both JP server types pick the suffixed sprite, e.g. cWeek 3 gives "PecuiliarityArri3_JP"
        // on them and "PecuiliarityArri3" on every other server type.
        if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
        {
            strSuffix = "_JP";
        }

        m_LeaderPecWeek.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").
                                 GetComponent<UIAtlas>();
        m_LeaderPecWeek.spriteName = "PecuiliarityArri" + pec.cWeek + strSuffix;
        #endregion

        #region 技能
        // uSkills must hold at least three entries; a skill ID with no magic record clears its
        // label, so a name from an earlier call does not linger.
        _MAGICDATA_ magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);

        if (magic != null)
            m_LeaderSK1.text = magic.pName;
        else
            m_LeaderSK1.text = string.Empty;

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[1]);

        if (magic != null)
            m_LeaderSK2.text = magic.pName;
        else
            m_LeaderSK2.text = string.Empty;

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[2]);

        if (magic != null)
            m_LeaderSK3.text = magic.pName;
        else
            m_LeaderSK3.text = string.Empty;

        #endregion

        #region 是否沉睡
        // The sleep marker is set both ways on every call, so reusing the slot for an awake
        // adventurer hides it again.
        if (data.IsSleep())
            m_LeaderSleep.gameObject.SetActive(true);
        else
            m_LeaderSleep.gameObject.SetActive(false);
        #endregion
    }

    /// <summary>
    /// Follows the same flow as SetLeader but skips the peculiarity lookup, so a teammate is shown
    /// even when its peculiarity ID has no record; only a null record or an unknown adventurer ID
    /// aborts.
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
        _MAGICDATA_ magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);

        if (magic != null)
            m_TMateSK1.text = magic.pName;
        else
            m_TMateSK1.text = string.Empty;

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[1]);

        if (magic != null)
            m_TMateSK2.text = magic.pName;
        else
            m_TMateSK2.text = string.Empty;

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[2]);

        if (magic != null)
            m_TMateSK3.text = magic.pName;
        else
            m_TMateSK3.text = string.Empty;

        #endregion

        #region 是否沉睡
        if (data.IsSleep())
            m_TMateSleep.gameObject.SetActive(true);
        else
            m_TMateSleep.gameObject.SetActive(false);
        #endregion
    }

    /// <summary>
    /// Mirrors SetTeammate for the third slot, writing to the m_TMate2 widgets with the same
    /// validation and the same three-skill precondition.
    /// </summary>
    public void SetTeammate2(M2C_DB_ADVENTURER_DATA data)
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
        m_TMate2Name.text = pDatas.pName;
        m_TMate2Rank.text = data.cRank.ToString();
        m_TMate2Level.text = data.cLevel.ToString();
        m_TMate2HP.text = pDAtas.nMaxHP.ToString();
        m_TMate2ATK.text = pDAtas.nATK.ToString();
        m_TMate2WIS.text = pDAtas.nResume.ToString();

        #region 头像
        m_TMate2HeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_TMate2HeadPhoto.spriteName = pDatas.pSprite;
        #endregion

        #region 类型
        m_TMate2Type.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
        m_TMate2Type.spriteName = "OutsideFrame_" + pDatas.cType;
        #endregion

        #region 头像框
        m_TMate2Frame.spriteName = pDatas.GetFrameSpriteName(data.cRank);
        #endregion

        #region 技能
        _MAGICDATA_ magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);

        if (magic != null)
            m_TMate2SK1.text = magic.pName;
        else
            m_TMate2SK1.text = string.Empty;

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[1]);

        if (magic != null)
            m_TMate2SK2.text = magic.pName;
        else
            m_TMate2SK2.text = string.Empty;

        magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[2]);

        if (magic != null)
            m_TMate2SK3.text = magic.pName;
        else
            m_TMate2SK3.text = string.Empty;

        #endregion

        #region 是否沉睡
        // As in the other slots, the marker is reset on every call, not only when the adventurer
        // sleeps.
        if (data.IsSleep())
            m_TMate2Sleep.gameObject.SetActive(true);
        else
            m_TMate2Sleep.gameObject.SetActive(false);
        #endregion
    }

    #endregion
}
