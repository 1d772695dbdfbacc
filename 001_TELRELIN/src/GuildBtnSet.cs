/*
 * Shows one guild in a list row (emblem, name, level, master and member count) and opens that
 * guild when the row is touched.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildBtnSet : MonoBehaviour {
  public UISprite m_GuildPic;
  public UILabel m_GuildName;
  public UILabel m_GuildLevel;
  public UILabel m_GuildMaster;
  public UILabel m_GuildNumber;
  M2C_DB_GUILD_DATA m_GuildData;
  public GuildWndControl m_GuildWndControl;
    
  public void SetGuild(M2C_DB_GUILD_DATA data) {
    m_GuildData = data;
    m_GuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
    m_GuildPic.spriteName = data.uPic.ToString();
    m_GuildName.text = data.pName;
    m_GuildLevel.text = string.Format("LV.{0}",data.cLevel);
    m_GuildMaster.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(46u).pString, data.pMasterName);
    m_GuildNumber.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(47u).pString, data.uMemberNumber);
  }

  /// <summary>
  /// The shared PlayerParams.m_Guild is overwritten with this row's guild before IntoMyGuild runs,
  /// so that call sees the selected guild. With no window controller assigned, nothing happens.
  /// </summary>
  private void GuildTouch() {
    if (m_GuildWndControl != null) {
      GData.PlayerParams.m_Guild = m_GuildData;
      m_GuildWndControl.IntoMyGuild();
    }
  }

}
