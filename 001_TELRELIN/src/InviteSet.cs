/*
 * Shows a stranger's invite card, found by the given key in the player's stranger dictionary. Time
 * since last login is shown as one rounded-down unit followed by a table string.
 */
using UnityEngine;
using TELRELIN.GameData;

public class InviteSet : MonoBehaviour {
	public UILabel m_MateName;
	public UILabel m_MateLevel;
	public UILabel m_MateLoginTime;
	public UILabel m_MateID;
	public AdventurerSet m_AdventurerSet;

	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void SetData(string pInvite)
	{
		// An unknown key returns before any label changes, leaving the previous card content.
		if (!GData.PlayerParams.m_Stranger.ContainsKey (pInvite))
			return;
		m_AdventurerSet.SetData (GData.PlayerParams.m_Stranger [pInvite].Leader);
		m_MateName.text = GData.PlayerParams.m_Stranger [pInvite].pFriendName;
		m_MateLevel.text = "Lv." + GData.PlayerParams.m_Stranger [pInvite].cLevel;
		m_MateID.text = "ID:" + GData.PlayerParams.m_Stranger [pInvite].pFriendID;

        _STRINGDATA_ tmp_StringData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1);
        if (tmp_StringData == null)
            return;
				
		// If string 1 or the login time is missing, the login label keeps its old text, while the
		// other labels are already updated.
		if(!GData.PlayerParams.m_StrangerLoginTime.ContainsKey(pInvite))
			return;
		long nTime = GData.PlayerParams.m_StrangerLoginTime [pInvite];
		// The stored long is used as DateTime ticks.
		System.DateTime tmp_LoginTime = new System.DateTime (nTime);
		System.TimeSpan span = System.DateTime.Now - tmp_LoginTime;
		m_MateLoginTime.text = tmp_StringData.pString + TimeCal(span.TotalSeconds);
	}
	
	private string TimeCal(double time)
	{
		string pString = string.Empty;
		// Picks the largest unit strictly exceeded: exactly 3600 falls to minutes and gives 60,
		// and 90000 gives 1 day.
		if (time > 24 * 3600) {
            pString = (int)(time / (24 * 3600)) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(5).pString;
		} else if (time > 3600) {
            pString = (int)(time / 3600) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(4).pString;
		} else if (time > 60) {
            pString = (int)(time / 60) + _GAMEDATA_<uint, _STRINGDATA_>.GetData(3).pString;
		} else {
            pString = (int)time + _GAMEDATA_<uint, _STRINGDATA_>.GetData(2).pString;
		}
		return pString;
	}
}
