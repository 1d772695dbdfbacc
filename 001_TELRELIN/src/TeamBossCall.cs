/*
 * Fills one boss-call entry from game data for a vestiges ID and, when clicked, asks
 * TeamBossCallControl to call that boss.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using TELRELIN;
using TELRELIN.GameData;
// ===============================================
public class TeamBossCall : MonoBehaviour
{
	public UISprite 	m_BossHeadPhoto; 		// _MONSTERDATA 的 頭像
	public UILabel		m_BossName;				// 目前 Boss 的名稱
	public UILabel		m_BossDegree;			// 目前 Boss 的難度
	public UILabel		m_BossNeedContribution;
	private UInt32 m_uTeamBossVestiges;
	public TeamBossCallControl m_TeamBossCallControl;
	
	public void SetData( UInt32 uVestigesData )
	{
		SortedList<UInt32,_POINTDATA_> sl = _POINTDATA_.GetMapData(uVestigesData);
		
		_VESTIGESDATA_ vestigesdata		= _GAMEDATA_<UInt32, _VESTIGESDATA_>.GetData(uVestigesData);	
		// Only the first point of the vestiges map is used. With no points the labels stay
		// unchanged and m_uTeamBossVestiges stays 0, so Click does nothing.
		if (sl.Count > 0)
		{
			m_uTeamBossVestiges = uVestigesData;
			//================================================================
			_MONSTERDATA_ md = _MONSTERDATA_.GetData(sl.Values[0].uBoss);
			if (md != null)
			{
				m_BossHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
				m_BossHeadPhoto.spriteName = md.pSprite;
			}
			//================================================================
			m_BossName.text		= vestigesdata.pVestigesName;
			// The difficulty letter is the second-to-last character of the point name, so a name
			// ending in "H1" shows Hard; any other letter shows an empty label.
			string degree = sl.Values[0].pPointName.Substring(sl.Values[0].pPointName.Length - 2, 1);
			switch ( degree )
			{
				case "N":
					m_BossDegree.text = "Normal";
					break;
				case "H":
					m_BossDegree.text = "Hard";
					break;
				case "M":
					m_BossDegree.text = "Master";
					break;
				case "G":
					m_BossDegree.text = "God";
					break;
				default:
					m_BossDegree.text = string.Empty;
					break;
			}
			m_BossNeedContribution.text = string.Format ( _GAMEDATA_<UInt32, _STRINGDATA_>.GetData (1264).pString, sl.Values[0].uContribution );
		}
	}
	
	private void Click()
	{
		// Needs a non-zero vestiges ID, which only a SetData that found points sets.
		if (m_TeamBossCallControl != null && m_uTeamBossVestiges != 0)
		{
			m_TeamBossCallControl.CallBoss(m_uTeamBossVestiges);
		}
	}
	
}
