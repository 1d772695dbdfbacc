/*
 * Shows one guild board post in the topic list: title, author, date, author portrait, reply count
 * and a new-post marker. The reply count and the marker both come from shared player state, namely
 * the per-post message list and the member's read marker. A click hands this row to
 * GuildChat.OpenReply.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ChatSet : MonoBehaviour {
  public UILabel m_ChatSetTitle;
  public UILabel m_ChatSetName;
  public UILabel m_ChatSetDate;
  public UISprite m_ChatSetPic;
  public GuildChat m_GuildChat;
  public M2C_DB_GUILDMSG_DATA MsgData;
  public UILabel m_ReplyNumber;
  public GameObject m_ReplyNumberObj;
  public GameObject m_NewObj;

  public void SetData(M2C_DB_GUILDMSG_DATA data) {
    MsgData = data;
    m_ChatSetTitle.text = MsgData.pPostTitle;
    m_ChatSetName.text = MsgData.pPostName;

    DateTime temp = new DateTime(MsgData.lPostTime);
    m_ChatSetDate.text = temp.ToString("yyyy/MM/dd");

    // When uPic matches no adventurer entry, a fixed sprite name is used instead.
    _ADVENTURERDATA_ pAdventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(MsgData.uPic);
    m_ChatSetPic.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
    if (pAdventurer != null) {
      m_ChatSetPic.spriteName = pAdventurer.pSprite;
    } else {
      m_ChatSetPic.spriteName = "155";
    }

    // The post's own entry in m_GuildMsgList counts as one, so replies are count - 1. For example,
    // 3 entries show "2", while 1 entry or no entry hides the badge.
    if (GData.PlayerParams.m_GuildMsgList.ContainsKey(MsgData.lPostID)) {
      int count =  GData.PlayerParams.m_GuildMsgList[MsgData.lPostID].Count;
      if (count > 1) {
        m_ReplyNumberObj.SetActive(true);
        m_ReplyNumber.text = (count - 1).ToString();
      } else {
        m_ReplyNumberObj.SetActive(false);
      }
      
    } else {
      m_ReplyNumberObj.SetActive(false);
    }

    // A post is marked new when its ID is numerically greater than the member's lRead value.
    if (data.lPostID > GData.PlayerParams.m_Member.lRead) {
      m_NewObj.SetActive(true);
    } else {
      m_NewObj.SetActive(false);
    }
    
  }

  private void BtnClick() {
    m_GuildChat.OpenReply(this);
  }
}
