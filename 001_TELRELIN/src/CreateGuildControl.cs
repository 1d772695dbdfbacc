/*
 * Runs the guild form in two modes, set by SetData: creating a new guild or editing the player's
 * current one. In create mode the emblem cycles between nPicMiniID and nPicMaxID by buttons or
 * drags; in edit mode the name, the arrows and dragging are locked. OnEnter validates and posts a
 * C2M_CreateGuild packet, with bIsCreate telling the two modes apart and the emblem ID parsed back
 * out of the sprite name. m_MenuLock blocks repeat submits until a notice is dismissed or
 * OnTimeout runs.
 */
using System;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class CreateGuildControl : MonoBehaviour {
  public UILabel m_CreateTitle;
  public UIInput m_GuildName;
  public UIInput m_GuildIntroduction;
  public GameObject m_Tip;
  public UISprite m_GuildPic;
  /// <summary>
  /// Set by SetData; decides the packet flag and which screen OnCancle closes.
  /// </summary>
  private bool m_bIsEdit = false;
  private bool m_MenuLock = false;
  public GameObject m_RightBtn;
  public GameObject m_LeftBtn;
  /// <summary>
  /// Emblem IDs double as sprite names in the guild-picture atlas.
  /// </summary>
  public int nPicMiniID = 1;
  public int nPicMaxID = 10;
  private int m_nNowPic = 1;
  public GuildWndControl m_GuildWndControl;
  public MyGuildControl m_MyGuildControl;

  public void SetData(bool bIsEdit) {
    // Each opening of the form releases any lock left from an earlier submit.
    m_MenuLock = false;

    m_bIsEdit = bIsEdit;
    if (bIsEdit) {
      m_RightBtn.SetActive(false);
      m_LeftBtn.SetActive(false);

      m_CreateTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(98u).pString;
      m_GuildName.text = GData.PlayerParams.m_Guild.pName;
      // An empty introduction is replaced by the default text, which then becomes the field's
      // actual text.
      if (GData.PlayerParams.m_Guild.pIntroduction != string.Empty) {
        m_GuildIntroduction.text = GData.PlayerParams.m_Guild.pIntroduction;
      } else {
        m_GuildIntroduction.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1289u).pString;
        m_GuildIntroduction.text = m_GuildIntroduction.defaultText;
      }
      m_GuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
      m_GuildPic.spriteName = GData.PlayerParams.m_Guild.uPic.ToString();
      // Under NGUI, a disabled collider stops this object getting touch events, so the emblem
      // cannot be dragged while editing.
      GetComponent<BoxCollider>().enabled = false;

      m_GuildName.enabled = false;
      m_Tip.SetActive(false);

    } else {
      m_RightBtn.SetActive(true);
      m_LeftBtn.SetActive(true);
      // Create mode always starts from the lowest emblem ID.
      m_nNowPic = nPicMiniID;

      m_CreateTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(49u).pString;
      m_GuildName.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1288u).pString;
      m_GuildName.text = string.Empty;
      m_GuildIntroduction.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1289u).pString;
      m_GuildIntroduction.text = m_GuildIntroduction.defaultText;
      m_GuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
      GetComponent<BoxCollider>().enabled = true;
      m_GuildPic.spriteName = nPicMiniID.ToString();

      m_GuildName.enabled = true;
      m_Tip.SetActive(true);
    }
  }

  private void LeftChange() {
    // Wraps around: stepping left from nPicMiniID jumps to nPicMaxID, e.g. 1 to 10 with the
    // default values.
    m_nNowPic = (m_nNowPic <= nPicMiniID) ? nPicMaxID : m_nNowPic - 1;
    m_GuildPic.spriteName = m_nNowPic.ToString();
  }

  private void RightChange() {
    // Wraps the other way, e.g. 10 to 1.
    m_nNowPic = (m_nNowPic >= nPicMaxID) ? nPicMiniID : m_nNowPic + 1;
    m_GuildPic.spriteName = m_nNowPic.ToString();
  }

  /// <summary>
  /// A horizontal drag beyond 10 units steps the emblem: a rightward drag goes to the previous ID
  /// and a leftward drag to the next. Smaller movements are ignored.
  /// </summary>
  private void OnDrag(Vector2 Delta) {
    if (Delta.x > 10.0f) {
      m_nNowPic = (m_nNowPic <= nPicMiniID) ? nPicMaxID : m_nNowPic - 1;
      m_GuildPic.spriteName = m_nNowPic.ToString();
    } else if (Delta.x < (-10f)) {
      m_nNowPic = (m_nNowPic >= nPicMaxID) ? nPicMiniID : m_nNowPic + 1;
      m_GuildPic.spriteName = m_nNowPic.ToString();
    }
  }

  private void OnCancle() {
    if (m_bIsEdit) {
      m_MyGuildControl.EditClose();
    } else {
      m_GuildWndControl.CloseCreatePage();
    }
  }

  private void OnEnter() {
    if (m_MenuLock) {
      return;
    }

    m_MenuLock = true;

    // Edits skip every check and send the current guild ID with bIsCreate false.
    if (m_bIsEdit) {
      C2M_CreateGuild createguild = new C2M_CreateGuild();
      createguild.lGuildID = GData.PlayerParams.m_Member.lGuildID;
      createguild.bIsCreate = false;
      createguild.pGuildName = m_GuildName.text;
      createguild.pGuildIntroduction = m_GuildIntroduction.text;
      // The sprite name holds the emblem number as text, so it parses back to the ID.
      createguild.uGuildPic = Convert.ToUInt32(m_GuildPic.spriteName);
      NetworkTask.PostPacket(createguild, this);
    } else {
      // Checks run in order and stop at the first failure, each opening a notice whose buttons
      // release the lock. The order is: already in a guild, level below 10, crystal below 10000,
      // name length outside 1 to 8 characters (so a 9-character name fails), then either
      // word-filter table.
      if (GData.PlayerParams.m_Member.lGuildID != 0) {
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(99u).pString, IsCancel, IsCancel);
      } else if (GData.PlayerParams.m_cLevel < 10) {
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1238u).pString, IsCancel, IsCancel);
      } else if (GData.PlayerParams.GetCrystal() < 10000) {
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(447u).pString, IsCancel, IsCancel);
      } else if (m_GuildName.text.Length < 1 || m_GuildName.text.Length > 8) {
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1202u).pString, IsCancel, IsCancel);
      } else if (_STRINGDATA_.IsFilterWord(m_GuildName.text)) {
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(613u).pString, IsCancel, IsCancel);
      } else if (_FILTERDATA_.IsFilterWord(m_GuildName.text)) {
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(613u).pString, IsCancel, IsCancel);
      } else {
        C2M_CreateGuild cg = new C2M_CreateGuild();
        cg.bIsCreate = true;
        cg.pGuildName = m_GuildName.text;
        cg.pGuildIntroduction = m_GuildIntroduction.text;
        cg.uGuildPic = Convert.ToUInt32(m_GuildPic.spriteName);
        NetworkTask.PostPacket(cg, this);
      }
    }
  }

  /// <summary>
  /// Shows the given failure message; closing it releases the lock so the form can be submitted
  /// again.
  /// </summary>
  public void CreateFail(string pMsg) {
    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, pMsg, IsCancel, IsCancel);
  }

  private void OnTimeout()  {
    m_MenuLock = false;
  }

  /// <summary>
  /// Posts a creation packet built the same way as the last branch of OnEnter, without its checks.
  /// </summary>
  private bool IsEnter() {
    C2M_CreateGuild cg = new C2M_CreateGuild();
    cg.bIsCreate = true;
    cg.pGuildName = m_GuildName.text;
    cg.pGuildIntroduction = m_GuildIntroduction.text;
    cg.uGuildPic = Convert.ToUInt32(m_GuildPic.spriteName);
    NetworkTask.PostPacket(cg, this);
    return true;
  }

  private bool IsCancel() {
    m_MenuLock = false;
    return true;
  }
}
