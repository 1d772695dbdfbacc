/*
 * Renders one row of a ranking list and keeps the record it shows, so tapping the row's detail
 * icon opens the matching detail view through RankWndControl. Three setters cover person, guild
 * and PvP rankings. Each one stores its record and highlights the row when it is the local
 * player's or guild's. Each also derives the row's background and displayed rank from its vertical
 * position, taking rows as 70 units apart going down from y = 0.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class RankSet : MonoBehaviour
{
    public UISprite m_RankSetBackground;
    public UILabel m_RankSetRank;
    public UILabel m_RankSetName;
    public UILabel m_RankSetLevel;
    public UILabel m_RankSetInfo;
    public GameObject m_RankDetail;

    /// <summary>
    /// Each setter fills only its own field, and DetailTouch acts on whichever fields are non-null.
    /// </summary>
    private M2C_DB_RANKPERSON_DATA RankPerson = null;
    private M2C_DB_GUILD_DATA Guild = null;
    private M2C_DB_RANKPVP_DATA pvpInfo = null;
    public RankWndControl m_RankWndControl;

    /// <summary>
    /// 导入人员数据
    /// </summary>
    public void SetPerson(M2C_DB_RANKPERSON_DATA data) 
    {
        RankPerson = data;
        if (data.pInviteCode == GData.PlayerParams.m_pInviteId)
        {
            m_RankSetBackground.spriteName = "RankShowSelf";
        }
        else {
            // Row index is y / -70, and even indexes alternate with odd ones. For example, y =
            // -140 gives index 2 and "RankShow1", while y = -70 gives index 1 and "RankShow2". A
            // position that is not a multiple of -70 gives a non-zero remainder and "RankShow2".
            m_RankSetBackground.spriteName = (transform.localPosition.y / -70f) % 2 == 0 ? "RankShow1" : "RankShow2";
        }
        // The displayed rank is index + 1, so y = 0 shows "1" and y = -140 shows "3".
        m_RankSetRank.text = ((int)(transform.localPosition.y / -70f + 1)).ToString();
        m_RankSetName.text = data.pName;
        m_RankSetLevel.text = "Lv." + data.cLevel.ToString();
        m_RankSetInfo.text = data.lTotalBattle.ToString();
    }

    /// <summary>
    /// 导入帮会数据
    /// </summary>
    /// <param name="data"></param>
    public void SetGuild(M2C_DB_GUILD_DATA data) 
    {
        Guild = data;
        if (data.lUniqueID == GData.PlayerParams.m_Member.lGuildID)
        {
            m_RankSetBackground.spriteName = "RankShowSelf";
        }
        else {
            m_RankSetBackground.spriteName = (transform.localPosition.y / -70f) % 2 == 0 ? "RankShow1" : "RankShow2";
        }
        m_RankSetRank.text = ((int)(transform.localPosition.y / -70f + 1)).ToString();
        m_RankSetName.text = data.pName;
        m_RankSetLevel.text = "Lv." + data.cLevel.ToString();
        m_RankSetInfo.text = data.nTotalTerritory.ToString();
    }

    /// <summary>
    /// 导入pvp数据
    /// </summary>
    /// <param name="data"></param>
    public void SetPVP(M2C_DB_RANKPVP_DATA data)
    {
        pvpInfo = data;
        // PvP rows are matched to the local player by name, not by invite code.
        if (data.pName == GData.PlayerParams.m_pName)
        {
            m_RankSetBackground.spriteName = "RankShowSelf";
        }
        else
        {
            m_RankSetBackground.spriteName = (transform.localPosition.y / -70f) % 2 == 0 ? "RankShow1" : "RankShow2";
        }
        m_RankSetRank.text = ((int)(transform.localPosition.y / -70f + 1)).ToString();
        m_RankSetName.text = data.pName;
        // In PvP mode the level and info labels show uWin and uOldScore.
        m_RankSetLevel.text = data.uWin.ToString();
        m_RankSetInfo.text = data.uOldScore.ToString();
    }

    /// <summary>
    /// 触摸详情图标
    /// </summary>
    private void DetailTouch()
    {
        // Checks each record in turn: person, then guild, then PvP. Every non-null record opens
        // its own detail view.
        if (m_RankWndControl != null && RankPerson != null)
        {
            m_RankWndControl.ShowPersonDetail(RankPerson);
        }
        if (m_RankWndControl != null && Guild != null) {
            m_RankWndControl.ShowGuildDetail(Guild);
        }
        if (m_RankWndControl != null && pvpInfo != null)
        {
            m_RankWndControl.ShowPVPDetail(pvpInfo);
        }
    }
}
