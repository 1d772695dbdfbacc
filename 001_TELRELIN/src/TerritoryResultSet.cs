/*
 * Fills a territory-result panel from an M2C_GetTerritoryResult. A nonzero uTerritory found in the
 * vestiges table shows the success image, that territory's background and a fixed portrait; a zero
 * or unknown territory uses fixed failure images and text. The occupation date range, the player's
 * stored nLastTerritoryScore and the response's guild score are then written through format
 * strings from the string table.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class TerritoryResultSet : MonoBehaviour {
	public UISprite m_ResultPic;
	public UISprite m_TerritoryBackground;
	public UISprite m_HeadPic;
	public UILabel m_ResultLabel;
	public UILabel m_TimeOccupy;
	public UILabel m_PersonScore;
	public UILabel m_GuildRank;
	
	//---------------------------------------------------------------------------
	// 功 能：設定块
	// 參 數：無
	// 返回值：無 
	//--------------------------------------------------------------------------- 
	public void SetData(M2C_GetTerritoryResult data)
	{
		//据点存在
		if(data.uTerritory != 0)
		{
			// A nonzero ID with no table entry falls to the same failure visuals as an ID of 0.
			_VESTIGESDATA_ terr = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uTerritory);
			//成功和失败挑选
			if(terr != null)
			{
				m_ResultPic.spriteName = "SUCCESS";
				m_ResultLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1252).pString, data.pGuildName, terr.pVestigesName);
				m_TerritoryBackground.atlas = GData.dataLoadManager.LoadObject(terr.pAtlas).GetComponent<UIAtlas>();
				m_TerritoryBackground.spriteName = terr.pSprite;
				//宙斯的脸继续加载确定
				m_HeadPic.atlas = GData.dataLoadManager.LoadObject("Data/mon052/mon052").GetComponent<UIAtlas>();
				m_HeadPic.spriteName = "724head3";
			}
			else
			{
				m_ResultPic.spriteName = "failure";
				m_TerritoryBackground.atlas = GData.dataLoadManager.LoadObject("Data/ves002/ves002").GetComponent<UIAtlas>();
				m_TerritoryBackground.spriteName = "014";
				m_ResultLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1256).pString, data.pGuildName);
				//死神的脸加载
				m_HeadPic.atlas = GData.dataLoadManager.LoadObject("Data/mon035/mon035").GetComponent<UIAtlas>();
				m_HeadPic.spriteName = "111head1";
			}
			// Resizes the portrait to its sprite's native size; the zero-territory path does not.
			m_HeadPic.MakePixelPerfect();
		}
		else
		{
			m_ResultPic.spriteName = "failure";
			m_TerritoryBackground.atlas = GData.dataLoadManager.LoadObject("Data/ves002/ves002").GetComponent<UIAtlas>();
			m_TerritoryBackground.spriteName = "014";
			m_ResultLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1256).pString, data.pGuildName);
			m_ResultLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1256).pString, data.pGuildName);
			m_HeadPic.atlas = GData.dataLoadManager.LoadObject("Data/mon035/mon035").GetComponent<UIAtlas>();
			m_HeadPic.spriteName = "111head1";
		}

		//时间加载
		System.DateTime time = new System.DateTime(data.lOccupyTime);
		// lOccupyTime is in ticks; the range runs from six days before it up to it, so an occupy
		// date of the 14th shows the 8th to the 14th.
		System.DateTime localtime = time.AddDays(-6);
		m_TimeOccupy.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1253).pString, localtime.ToString("yyyy/MM/dd"),time.ToString("yyyy/MM/dd"));
		//个人贡献计算 
		m_PersonScore.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1254).pString, GData.PlayerParams.m_Member.nLastTerritoryScore); 
		//跨服积分
		m_GuildRank.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1255).pString, data.nGuildScore);
	}
}
