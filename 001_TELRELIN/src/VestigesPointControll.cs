/*
 * Backs one selectable point on a vestiges map. It holds the degree, map, point and activity IDs
 * plus the activity type, and passes them to m_VestigesWndControll.SelectPoint when the point is
 * clicked while unlocked.
 */
using System;
using TELRELIN.GameData;
using UnityEngine;
public class VestigesPointControll : MonoBehaviour
{
	public UILabel m_PointName;

	public UILabel m_Requirement;

	public UILabel m_Energy;

	public UILabel m_Round;

	public UILabel m_PointCount;

	public GameObject m_Clear;

	public GameObject m_New;

	public VestigesWndControll m_VestigesWndControll;

	public uint m_Degree;

	public uint m_MapID;

	public uint m_PointID;

	public uint m_ActivityID;

	public byte m_ActivityType;

	public UILabel m_TimesTitle;

	public UILabel m_Times;

	public bool m_bLock;

	private void Start()
	{
		if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
		{
			this.m_Clear.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
		}
	}

	private void Update()
	{
	}

	private void OnClickPoint()
	{
		// A locked point opens a CommonAskWnd with string entries 1011 and 207. Both of its
		// callbacks are IsCancel, which only returns true, so neither answer leads to any other
		// action here.
		if (this.m_bLock)
		{
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(207u).pString, new CommonAskWnd.Func(this.IsCancel), new CommonAskWnd.Func(this.IsCancel));
		}
		else
		{
			this.m_VestigesWndControll.SelectPoint(this.m_Degree, this.m_MapID, this.m_PointID, this.m_ActivityID, this.m_ActivityType);
		}
	}

	private bool IsCancel()
	{
		return true;
	}
}
