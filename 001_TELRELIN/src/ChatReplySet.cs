/*
 * Shows one reply in a guild board thread and lets it be deleted after a yes/no prompt. SetData
 * fills the row and decides whether the delete button appears. DelReply switches the shared
 * GuildChat scene to TIP while the prompt is open, and both answers switch it back to REPLY.
 * Deletion goes through GuildChat.SendDelMsg, not straight to the network.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ChatReplySet : MonoBehaviour {
  public UILabel m_floor;
  public UILabel m_Content;
  public UILabel m_PostName;
  public UILabel m_PostTime;
  public GameObject DelecteBtn;
  public GuildChat m_GuildChat;
  public M2C_DB_GUILDMSG_DATA MsgData;

  public void SetData(M2C_DB_GUILDMSG_DATA data, int nIndex) {
    MsgData = data;
    m_floor.text = "#" + nIndex;
    m_Content.text = MsgData.pPostContent;
    m_PostName.text = MsgData.pPostName;
    // lPostTime is read as DateTime ticks.
    m_PostTime.text = new System.DateTime(MsgData.lPostTime).ToString("MM/dd HH:mm");

    // The button appears only when the row index is not 1 and the player either wrote it (names
    // compared as strings) or has a member cType above 1.
    if (nIndex != 1 && (MsgData.pPostName == GData.PlayerParams.m_pName || GData.PlayerParams.m_Member.cType > 1)) {
      DelecteBtn.SetActive(true);
    } else {
      DelecteBtn.SetActive(false);
    }
  }

  private void DelReply() {
    m_GuildChat.m_NowScene = GuildChat.Scene.TIP;
    CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1223u).pString, IsOk, IsCancel);
  }

  /// <summary>
  /// The scene is restored first. The delete request then carries the guild ID and this message's
  /// post and unique IDs.
  /// </summary>
  private bool IsOk() {
    m_GuildChat.m_NowScene = GuildChat.Scene.REPLY;
    C2M_DelMsg del = new C2M_DelMsg();
    del.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
    del.lPostID = MsgData.lPostID;
    del.lUniqueID = MsgData.lUniqueID;
    m_GuildChat.SendDelMsg(del);
    return true;
  }

  private bool IsCancel() {
    m_GuildChat.m_NowScene = GuildChat.Scene.REPLY;
    return true;
  }
}
