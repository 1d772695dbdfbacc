/*
 * Fills a guild detail panel from one guild record and keeps that record so the panel's
 * GuildActive handler can hand it back to RankWndControl. SetData loads the guild picture atlas,
 * fills each label through a string-table format, and sets the apply button from the local
 * player's guild membership.
 */
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;

public class GuildDetail : MonoBehaviour
{
    public UISprite m_GuildPic;
    public UILabel m_GuildName;
    public UILabel m_GuildMaster;
    public UILabel m_GuildLevel;
    public UILabel m_GuildNumber;
    public UILabel m_GuildTerritoryScore;
    public UILabel m_GuildTeamBoss;
    public UILabel m_GuildContribution;
    public UILabel m_GuildApply;
    public GameObject m_GuildApplyBtn;
    public RankWndControl m_RankWndControl;

    /// <summary>
    /// Starts as an empty record, so GuildActive passes a non-null value even if it runs before
    /// SetData. SetData then replaces it with the caller's reference.
    /// </summary>
    public M2C_DB_GUILD_DATA GuildData = new M2C_DB_GUILD_DATA();

    public void SetData(M2C_DB_GUILD_DATA data)
    {
        GuildData = data;
        m_GuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
        m_GuildPic.spriteName = data.uPic.ToString();
        m_GuildName.text = data.pName;
        m_GuildMaster.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)46)).pString,data.pMasterName);
        m_GuildLevel.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1416)).pString,data.cLevel);
        // Shows members against the cap for the guild's level. For example, 18 members and a level
        // cap of 30 put "18/30" into the format string.
        m_GuildNumber.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)47)).pString, data.uMemberNumber.ToString() + "/" + _GUILDDATA_.g_MemberNumber.GetExp(data.cLevel).ToString());
        m_GuildTerritoryScore.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1417)).pString,data.nTotalTerritory);
        m_GuildTeamBoss.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1418)).pString,data.uTeamBossNumber);
        m_GuildContribution.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)95)).pString,data.uContribution);
        // A guild ID of 0 marks a player with no guild, who sees the button with one text. A
        // member of this guild whose cType is 0 sees it with another text. Every other player has
        // it hidden.
        if (GData.PlayerParams.m_Member.lGuildID == 0)
        {
            m_GuildApplyBtn.SetActive(true);
            m_GuildApply.text = (_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1419)).pString;
        }
        else
        {
            if (GData.PlayerParams.m_Member.lGuildID == data.lUniqueID && GData.PlayerParams.m_Member.cType == 0)
            {
                m_GuildApplyBtn.SetActive(true);
                m_GuildApply.text = (_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)93)).pString;
            }
            else {
                m_GuildApplyBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 进入帮会界面
    /// </summary>
    private void GuildActive()
    {
        m_RankWndControl.GuildActive(GuildData);
    }
}
