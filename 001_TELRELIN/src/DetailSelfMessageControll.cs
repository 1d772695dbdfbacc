/*
 * Fills and toggles a player detail panel made of four labels under one GameObject. Start hides
 * the panel. DetailShow writes name, level and experience text from string-table entries and
 * activates the panel, and DetailClose deactivates it again. DetailShow2 reuses the same labels
 * for VIP details, so whichever show method ran last decides what the labels hold.
 */
using UnityEngine;
using static GData;
using TELRELIN.GameData;

public class DetailSelfMessageControll : MonoBehaviour {

		public GameObject		m_DetailMessega;
		public UILabel			m_SelfName;
		public UILabel			m_SelfLevel;
		public UILabel			m_SelfExp;
		public UILabel			m_SelfNextExp;
		
		public bool				m_bShow					=	true;

		// Use this for initialization
		void Start () 
		{
				m_DetailMessega.SetActive(false);
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		void DetailShow()
		{
				m_SelfName.text			=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(531).pString,PlayerParams.m_pName);
				m_SelfLevel.text		=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(532).pString,PlayerParams.m_cLevel.ToString());
				// Experience is shown relative to the current level's lower boundary: with m_lExp
				// 1250 and a lower boundary of 1000, the label gets 250.
				m_SelfExp.text			=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(533).pString,(PlayerParams.m_lExp - PlayerParams.m_lExpLowerBoundary).ToString());
				
				// Remaining experience to the next level: a boundary of 1500 minus 1250 gives 250.
				m_SelfNextExp.text		=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(534).pString,
				                                              (PlayerParams.m_lExpHigherBoundary - PlayerParams.m_lExp).ToString());
				m_DetailMessega.SetActive(true);
 		}

		void DetailClose()
		{
				m_DetailMessega.SetActive(false);
		}

		void DetailShow2()
		{
				// VIP details are filled only on CN servers or on a local build set to CN;
				// elsewhere the method changes nothing.
				if(GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
				{
						_VIPDATA_ tbl = _GAMEDATA_<uint,_VIPDATA_>.GetData(PlayerParams.GetVIPLevel());
						// Without a row for the current VIP level, the panel still shows, with a
						// fixed "1" and an empty last label.
						if(tbl == null)
						{
								m_SelfName.text			=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1701).pString,PlayerParams.m_pName);
								m_SelfLevel.text		=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1702).pString,PlayerParams.GetVIPLevel().ToString());
								m_SelfExp.text			=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1703).pString,"1");
								m_SelfNextExp.text		=	string.Empty;
								m_DetailMessega.SetActive(true);
						}
						else
						{
								// A missing next-level row means there is no higher VIP level, so
								// entry 1705 replaces the points count.
								_VIPDATA_ tbl2 = _GAMEDATA_<uint,_VIPDATA_>.GetData(PlayerParams.GetVIPLevel()+1);
								if(tbl2 == null)
								{
										m_SelfExp.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1705).pString;
								}
								else
								{
										// Points still needed: an nPoint of 500 with 320 total
										// points gives 180.
										m_SelfExp.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1703).pString,tbl2.nPoint - PlayerParams.GetTotalPoints());
								}

								m_SelfName.text			=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1701).pString,PlayerParams.m_pName);
								m_SelfLevel.text		=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1702).pString,PlayerParams.GetVIPLevel().ToString());
								string	strSkillBonusStr	= string.Empty;
								if(tbl.GetSkillBonusUp() > 0)
								{
										strSkillBonusStr	= string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1706).pString,tbl.GetSkillBonusUp());
								}

								// The array is passed as the format argument list, so element n
								// fills placeholder {n} of entry 1704.
								string[]	strTempSplit	= new string[6]; 
								strTempSplit[0]				= PlayerParams.GetBattleSpeedWord().ToString();
								strTempSplit[1]				= tbl.GetEnergyResumeLimit().ToString();
								strTempSplit[2]				= tbl.GetAdventurerBuyLimit().ToString();
								// These bonuses are divided by 1000, so a stored 1500 prints as
								// 1.5.
								strTempSplit[3]				= (tbl.GetVestigesBonusUp()/1000.0f).ToString();
								strTempSplit[4]				= (tbl.GetStrengthenBonusUp()/1000.0f).ToString();
								strTempSplit[5]				= (tbl.GetExploreBonusUp ()/1000.0f).ToString();
								m_SelfNextExp.text		=	string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1704).pString,strTempSplit) + strSkillBonusStr;
								m_DetailMessega.SetActive(true);
						}
				}
		}
}
