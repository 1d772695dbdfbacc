/*
 * Shows one pending guild applicant in a list row and lets the player accept or refuse them.
 * SetData copies the applicant record into the labels and portrait and keeps it, because Agree and
 * Reject later read its invite code for the C2M_GuildApplyCheck packet. m_MenuLock stops a second
 * packet while one is pending, and only OnTimeout and IsCancel clear it again.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class ApplyBtnSet : MonoBehaviour {
  public UILabel m_ApplyName;
  public UILabel m_ApplyLoginTime;
  public UILabel m_ApplyLevel;
  public UISprite m_ApplyHead;
  /// <summary>
  /// Applicant record kept by SetData; Agree and Reject read its invite code, so SetData must run
  /// before either.
  /// </summary>
  private M2C_DB_GUILDMEMBER_DATA apply;
  /// <summary>
  /// Set when a request is posted or the full-guild notice opens; cleared by OnTimeout or IsCancel.
  /// </summary>
  private bool m_MenuLock = false;

  void Start() {}

  void Update() {}

  public void SetData(M2C_DB_GUILDMEMBER_DATA data) {
    apply = data;
    m_ApplyName.text = apply.pName;
    m_ApplyLevel.text = "Lv." + apply.cLevel;
    
    // lLoginTime is read as DateTime ticks, and the elapsed time is measured against the local
    // clock.
    DateTime logintime = new DateTime(apply.lLoginTime);
    TimeSpan totaltime = DateTime.Now - logintime;
    
    // The label gets a fixed prefix string followed by the elapsed time in its largest unit, as
    // built by TimeCal.
    m_ApplyLoginTime.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1u).pString + TimeCal(totaltime.TotalSeconds);

    m_ApplyHead.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
    _ADVENTURERDATA_ pAdventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(apply.uPic);
    // When uPic matches no adventurer entry, a fixed sprite name is used instead.
    if (pAdventurer != null) {
      m_ApplyHead.spriteName = pAdventurer.pSprite;
    } else {
      m_ApplyHead.spriteName = "155";
    }
  }

  /// <summary>
  /// Turns seconds into a truncated whole count of the largest unit the value strictly exceeds,
  /// followed by that unit's string. For example 90000 s is over 86400 and gives 1 day, while
  /// exactly 86400 is not greater and gives 24 hours. A negative value, from a login time ahead of
  /// the clock, lands in the last branch.
  /// </summary>
  private string TimeCal(double time) {
    string s = string.Empty;
    if (time > 24*3600) {
      s = ((int) (time/(24*3600))) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(5u).pString;
    } else if (time > 3600) {
      s = ((int) (time/3600)) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(4u).pString;
    } else if (time > 60) {
      s = ((int) (time/60)) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(3u).pString;
    } else {
      s = ((int) (time)) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(2u).pString;
    }
    return s;
  }

  private void Agree() {
    if (m_MenuLock) {
      return;
    }

    m_MenuLock = true;

    M2C_DB_GUILD_DATA myguild = GData.PlayerParams.m_Guild;
    // The member cap is looked up from the guild-level table for the current guild's level.
    int iMax = (int) _GUILDDATA_.g_MemberNumber.GetExp(myguild.cLevel);

    // Acceptance is only sent while the guild is below the cap; otherwise a notice opens whose two
    // buttons both run IsCancel and release the lock.
    if (myguild.uMemberNumber < iMax) {
      C2M_GuildApplyCheck check = new C2M_GuildApplyCheck();
      check.bIsAgree = true;
      check.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
      check.pApplyInviteCode = apply.pInviteCode;
      NetworkTask.PostPacket(check, this);
    } else {
      CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1221u).pString, IsCancel, IsCancel);
    }
  }

  /// <summary>
  /// Refusal needs no cap check, so it posts at once under the same lock.
  /// </summary>
  private void Reject() {
    if (m_MenuLock) {
      return;
    }
    
    m_MenuLock = true;

    C2M_GuildApplyCheck check = new C2M_GuildApplyCheck();
    check.bIsAgree = false;
    check.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
    check.pApplyInviteCode = apply.pInviteCode;
    NetworkTask.PostPacket(check, this);
  }

  private void OnTimeout() {
    m_MenuLock = false;
  }

  /// <summary>
  /// Callback for the notice window; it only releases the lock.
  /// </summary>
  private bool IsCancel() {
    m_MenuLock = false;
    return true;
  }
}
