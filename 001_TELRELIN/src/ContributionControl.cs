/*
 * Drives the guild contribution panel, which has two daily contribution kinds, crystal and point,
 * each allowed m_nMaxContributionTimes uses per day. SetData picks the default kind and fills the
 * tip and the counters, while SetPointContribution and SetCrystalContribution redo the choice for
 * one tab. Each writes the chosen kind into MyGuildControl.m_ContributionType (1 crystal, 2 point,
 * 0 none), so that field holds the result of whichever call ran last. A stored use count only
 * applies when its update time falls on today's local date; otherwise that kind is treated as
 * unused today.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;

public class ContributionControl : MonoBehaviour {
  public UILabel m_ContributionTip;
  public UILabel m_CrystalContributionTimes;
  public UILabel m_PointContributionTimes;
  public UILabel m_TotalContribution;
  public UISprite m_CrystalBtn;
  public UISprite m_PointBtn;
  public GameObject m_PointBtnObj;
  public GameObject m_ContributionEnter;
  public GameObject m_ContributionCancel;
  public MyGuildControl m_MyGuildControl;
  /// <summary>
  /// Daily use limit, shared by both kinds.
  /// </summary>
  private byte m_nMaxContributionTimes = 5;

  public void SetData() {
    M2C_DB_GUILDMEMBER_DATA me = GData.PlayerParams.m_Member;
    // Both update times are read as DateTime ticks, and only their calendar dates are compared
    // with today.
    DateTime crystalDate = new DateTime(me.lContributionUpdateTime);
    DateTime pointDate = new DateTime(me.lPointContributionUpdateTime);

    // The point tab's button object is shown only at a total of 7200 points or more.
    if (GData.PlayerParams.GetTotalPoints() >= 7200) {
      m_PointBtnObj.SetActive(true);
    } else {
      m_PointBtnObj.SetActive(false);
    }
    
    // Crystal is the default whenever it has uses left today or was last used on another day. For
    // example, a count of 5 dated yesterday still selects crystal, because the date test overrides
    // the count.
    if (me.cContributionTimes < m_nMaxContributionTimes || crystalDate.Date != DateTime.Now.Date) {
      // The selected kind's button gets "SelectBtn" from atlas7 and the other gets "commbig" from
      // atlas2.
      m_PointBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
      m_PointBtn.spriteName = "commbig";

      m_CrystalBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas7").GetComponent<UIAtlas>();
      m_CrystalBtn.spriteName = "SelectBtn";

      m_MyGuildControl.m_ContributionType = 1;
      // Crystal uses tiers 1 to 5 in the cost and contribution lookups: a new day gives tier 1,
      // and two uses today give tier 3.
      if (crystalDate.Date != DateTime.Now.Date) {
        // Format arguments are the tier's cost with a suffix string appended, the guild name, and
        // the contribution gained at that tier.
        m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString,  
          _GUILDDATA_.GetDecCrystal((byte) 1).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1210u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) 1));
      } else {
        m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString,  
          _GUILDDATA_.GetDecCrystal((byte) (me.cContributionTimes + 1)).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1210u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) (me.cContributionTimes + 1)));
      }
    } else if ((me.cPointContributionTimes < m_nMaxContributionTimes || pointDate.Date != DateTime.Now.Date) 
      && GData.PlayerParams.GetTotalPoints() >= 7200) {
      // Reached only when crystal is used up for today; point then also needs uses left or a new
      // day, plus the 7200-point threshold.
      m_PointBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas7").GetComponent<UIAtlas>();
      m_PointBtn.spriteName = "SelectBtn";

      m_CrystalBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
      m_CrystalBtn.spriteName = "commbig";

      m_MyGuildControl.m_ContributionType = 2;
      // Point uses tiers from 6 upward: a new day gives tier 6, and two uses today give tier 8.
      if (pointDate.Date != DateTime.Now.Date) {
        m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString, 
          _GUILDDATA_.GetDecCrystal((byte) 6).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(310u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) 6));
      } else {
        m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString, 
          _GUILDDATA_.GetDecCrystal((byte) (me.cPointContributionTimes + 6)).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(310u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) (me.cPointContributionTimes + 6)));
      }
    } else {
      // Neither kind can be used, so the crystal button stays highlighted, a fixed message shows
      // and type 0 is stored.
      m_PointBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
      m_PointBtn.spriteName = "commbig";

      m_CrystalBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas7").GetComponent<UIAtlas>();
      m_CrystalBtn.spriteName = "SelectBtn";

      m_ContributionTip.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1207u).pString;
      m_MyGuildControl.m_ContributionType = 0;
    }

    m_TotalContribution.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1232u).pString, me.lAddContribution);
    // The remaining count is the limit minus today's stored count, e.g. 5 - 2 = 3. If the last use
    // was on another day, the full limit shows.
    if (crystalDate.Date == DateTime.Now.Date) {
      m_CrystalContributionTimes.text = (m_nMaxContributionTimes - me.cContributionTimes).ToString();
    } else {
      m_CrystalContributionTimes.text = m_nMaxContributionTimes.ToString();
    }

    if (pointDate.Date == DateTime.Now.Date) {
      m_PointContributionTimes.text = (m_nMaxContributionTimes - me.cPointContributionTimes).ToString();
    } else {
      m_PointContributionTimes.text = m_nMaxContributionTimes.ToString();
    }

    
  }

  /// <summary>
  /// Selects the point tab without checking the 7200-point threshold. It applies the same
  /// date-then-count rule as SetData and stores 2 while uses remain, or 0 when the day's uses are
  /// spent.
  /// </summary>
  public void SetPointContribution() {
    M2C_DB_GUILDMEMBER_DATA me = GData.PlayerParams.m_Member;
    DateTime glodDate = new DateTime(me.lPointContributionUpdateTime);

    m_PointBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas7").GetComponent<UIAtlas>();
    m_PointBtn.spriteName = "SelectBtn";

    m_CrystalBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
    m_CrystalBtn.spriteName = "commbig";

    if (glodDate.Date != DateTime.Now.Date) {
      m_MyGuildControl.m_ContributionType = 2;
      m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString, 
          _GUILDDATA_.GetDecCrystal((byte) 6).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(310u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) 6));
    } else {
      if (me.cPointContributionTimes < m_nMaxContributionTimes) {
        m_MyGuildControl.m_ContributionType = 2;
        m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString, 
          _GUILDDATA_.GetDecCrystal((byte) (me.cPointContributionTimes + 6)).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(310u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) (me.cPointContributionTimes + 6)));
      } else { 
        m_MyGuildControl.m_ContributionType = 0;
        m_ContributionTip.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1207u).pString;
      }
    }
  }

  /// <summary>
  /// Does the same for the crystal tab, using tiers 1 to 5 and storing 1 or 0.
  /// </summary>
  public void SetCrystalContribution() {
    M2C_DB_GUILDMEMBER_DATA me = GData.PlayerParams.m_Member;
    DateTime glodDate = new DateTime(me.lContributionUpdateTime);

    m_PointBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
    m_PointBtn.spriteName = "commbig";

    m_CrystalBtn.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas7").GetComponent<UIAtlas>();
    m_CrystalBtn.spriteName = "SelectBtn";

    if (glodDate.Date != DateTime.Now.Date) {
      m_MyGuildControl.m_ContributionType = 1;
      m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString, 
        _GUILDDATA_.GetDecCrystal((byte) 1).ToString() 
        + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1210u).pString, 
        GData.PlayerParams.m_Guild.pName, 
        _GUILDDATA_.GetAddContirbution((byte) 1));
    } else {
      if (me.cContributionTimes < m_nMaxContributionTimes) {
        m_MyGuildControl.m_ContributionType = 1;
        m_ContributionTip.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(90u).pString, 
          _GUILDDATA_.GetDecCrystal((byte) (me.cContributionTimes + 1)).ToString() 
          + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1210u).pString, 
          GData.PlayerParams.m_Guild.pName, 
          _GUILDDATA_.GetAddContirbution((byte) (me.cContributionTimes + 1)));
      } else { 
        m_MyGuildControl.m_ContributionType = 0;
        m_ContributionTip.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1207u).pString;
      }
    }
  }
}
