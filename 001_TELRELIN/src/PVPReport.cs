/*
 * Fills one PVP battle log entry in the UI from a server log record: enemy name, result sprite,
 * bonus text, up to three enemy portraits and the battle time. Start may swap the result sprites'
 * atlas based on server settings, and setData then sets the entry's widgets from one record.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;

public class PVPReport : MonoBehaviour {

	public GameObject[] m_EnemyFace;
	public UISprite[] m_FaceSprite;
	public UISprite[] m_TypeSprite;
	public UILabel m_EnemyName;
	public UILabel m_BattleTime;
	public UILabel m_Bonus;
	public UISprite m_Win;
	public UISprite m_Lose;
	// Use this for initialization
	void Start () {
		if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN
			|| (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
		{
			m_Win.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
			m_Lose.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_PVPBATTLELOG_DATA data)
	{
		m_EnemyName.text = data.pEnemyName;

		// A bonus of exactly 10 shows the lose sprite; any other value shows the win sprite.
		if (data.cBonus == 10)
		{
			m_Win.gameObject.SetActive(false);
			m_Lose.gameObject.SetActive(true);
		}
		else
		{
			m_Win.gameObject.SetActive(true);
			m_Lose.gameObject.SetActive(false);
		}

		m_Bonus.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1525u).pString, data.cBonus.ToString());

		// In each comma-separated entry, the text before '-' is parsed as an adventurer id;
		// uint.Parse throws on non-numeric text.
		string[] members = data.pEnemyMember.Split(',');
		_ADVENTURERDATA_ mydata = null;
		for (int i = 0; i < 3; i++)
		{
			// Slots past the entry count, or whose id has no adventurer data, stay hidden; entries
			// beyond three are ignored.
			if (i >= members.Length)
			{
				m_EnemyFace[i].SetActive(false);
			}
			else
			{
				m_EnemyFace[i].SetActive(true);

				string[] datas = members[i].Split('-');
				mydata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(uint.Parse(datas[0]));

				if (mydata == null)
					m_EnemyFace[i].SetActive(false);
				else
				{
					m_FaceSprite[i].atlas = GData.dataLoadManager.LoadObject(
						"Data/headphoto/headphoto").GetComponent<UIAtlas>();
					m_FaceSprite[i].spriteName = mydata.pSprite;
				}
			}
		}

		// lUpdateTime is read as DateTime ticks.
		m_BattleTime.text = (new System.DateTime(data.lUpdateTime)).ToString("yyyy/MM/dd HH:mm:ss");
	}
}
