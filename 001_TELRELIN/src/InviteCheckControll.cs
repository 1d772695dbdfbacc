/*
 * Shows one incoming friend request and forwards the player's answer to FriendWndControll. SetData
 * keeps the sender's invite ID, and both answers pass it along with the displayed name.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class InviteCheckControll : MonoBehaviour {
  public UILabel m_CKName;
  public UILabel m_Level;
  public UILabel m_Logintime;
  public UISprite m_Leader;
  public string m_pInvite = string.Empty;
  public FriendWndControll m_FriendWndControll;

  void Start() {
  }

	void Update () {
	
	}

  public void SetData(M2C_DB_CHECKFRIEND_DATA data) {
    m_CKName.text = data.pInviteName;
    m_Level.text = "LV."+ data.cInviteLevel.ToString();
    m_pInvite = data.pInviteID;

    // The leader portrait is shown only when the sender's leader adventurer ID matches an
    // adventurer entry; otherwise it is hidden.
    _ADVENTURERDATA_ pAdventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.InviteLeader.uAdventurerID);
    if (pAdventurer != null) {
      NGUITools.SetActive(m_Leader.gameObject, true);
      m_Leader.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
      m_Leader.spriteName = pAdventurer.pSprite;
    } else {
      NGUITools.SetActive(m_Leader.gameObject, false)  ;
    }
  }

  private void AgreeInvite() {
    m_FriendWndControll.AgreeInvite(m_pInvite, m_CKName.text);
  }

  private void RejectInvite() {
    m_FriendWndControll.RejectInvite(m_pInvite, m_CKName.text);
  }
}
