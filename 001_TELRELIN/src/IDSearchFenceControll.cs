/*
 * Fills in the player's name, invite ID and friend count against the friend limit once, at Start;
 * this script does not pick up later changes.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class IDSearchFenceControll : MonoBehaviour {
  public UILabel MyName;
  public UILabel MyID;
  public UILabel MyFriendNubmer;

	void Start () {
    MyName.text = GData.PlayerParams.m_pName;
    MyID.text = "ID:" + GData.PlayerParams.m_pInviteId;
    MyFriendNubmer.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(36u).pString, 
      GData.PlayerParams.m_FriendList.Count, GData.PlayerParams.GetFriendLimit());
  }
	
	void Update () {
	
	}
}
