/*
 * Drives one map entry in the vestiges window: the map name, a bonus effect with its rate and
 * remaining time, new and cleared badges, a boss or guild portrait, and a lock state. The owning
 * window sets it up through the public setters. GotoPoint passes m_Degree, m_VestigesID and
 * m_ActivityID to m_VestigesWndControll.IntoPoint unless m_Lock is set. Within this class, setLock
 * is the only method that writes m_Lock, and it also swaps the background atlas and the time
 * color.
 */
using TELRELIN;
using TELRELIN.GameData;
using UnityEngine;
public class VestigesMapControll : MonoBehaviour
{
	public UILabel m_MapName;

	public UILabel m_Effect;

	public UILabel m_EffectNumber;

	public UILabel m_EffectTimes;

	public UILabel m_EffectTime;

	public UILabel m_EfectTimeNumber;

	public UISprite m_New;

	public UISprite m_Clear;

	public UISprite m_BossIcon;

	public UISprite m_BossType;

	public UISprite m_BossFrame;

	public VestigesWndControll m_VestigesWndControll;

	public uint m_Degree;

	public uint m_VestigesID;

	public uint m_ActivityID;

	public bool m_Lock;

	public UISprite m_Background;

	private void Start()
	{
		// On the CN server types, or a local build with the CN setting, the clear badge takes its
		// sprite from a different atlas.
		if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
		{
			this.m_Clear.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
		}
	}

	private void Update()
	{
	}

	public void SetEffect(string effectname, float fRate)
	{
		this.m_Effect.text = effectname;
		// fRate is shown with float.ToString, so the label follows the current culture's number
		// format.
		this.m_EffectNumber.text = fRate.ToString();
	}

	/// <summary>
	/// Formats a minute count, appending a string-table entry after each number. For example, 1500
	/// gives 25 hours, which is over 24, so it splits into 1, 1 and 0. 1440 gives exactly 24 hours
	/// and takes the hours branch as 24 and 0, and 90 gives 1 and 30. Any value of 60 or less,
	/// including zero or negative input, is printed as minutes only.
	/// </summary>
	public void SetEffectTime(int nMinute)
	{
		int nHour = 0;
		int nDay = 0;
		string text;
		if (nMinute > 60)
		{
			nHour = nMinute / 60;
			if (nHour > 24)
			{
				nDay = nHour / 24;
				nHour %= 24;
				nMinute %= 60;
				text = string.Concat(new string[]
				{
					nDay.ToString(),
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1014u).pString,
					nHour.ToString(),
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(205u).pString,
					nMinute.ToString(),
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(206u).pString
				});
				this.m_EfectTimeNumber.text = text;
			}
			else
			{
				nMinute %= 60;
				text = string.Concat(new string[]
				{
					nHour.ToString(),
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(205u).pString,
					nMinute.ToString(),
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(206u).pString
				});
				this.m_EfectTimeNumber.text = text;
			}
		}
		else
		{
			text = nMinute.ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(206u).pString;
			this.m_EfectTimeNumber.text = text;
		}
	}

	/// <summary>
	/// Toggles the whole effect group together with the clear and new badges. SetBonus, by
	/// contrast, leaves the time labels and the badges alone.
	/// </summary>
	public void SetEffect(bool bEffect)
	{
		NGUITools.SetActive(this.m_Effect.gameObject, bEffect);
		NGUITools.SetActive(this.m_EffectNumber.gameObject, bEffect);
		NGUITools.SetActive(this.m_EffectTimes.gameObject, bEffect);
		NGUITools.SetActive(this.m_EffectTime.gameObject, bEffect);
		NGUITools.SetActive(this.m_EfectTimeNumber.gameObject, bEffect);
		NGUITools.SetActive(this.m_Clear.gameObject, bEffect);
		NGUITools.SetActive(this.m_New.gameObject, bEffect);
	}

	public void SetEffectTimeNumber(bool bEffect)
	{
		NGUITools.SetActive(this.m_EfectTimeNumber.gameObject, bEffect);
	}

	public void SetNew(bool bnew)
	{
		NGUITools.SetActive(this.m_New.gameObject, bnew);
	}

	public void SetClear(bool bclear)
	{
		NGUITools.SetActive(this.m_Clear.gameObject, bclear);
	}

	public void SetBonus(bool bShow)
	{
		NGUITools.SetActive(this.m_Effect.gameObject, bShow);
		NGUITools.SetActive(this.m_EffectNumber.gameObject, bShow);
		NGUITools.SetActive(this.m_EffectTimes.gameObject, bShow);
	}

	private void GotoPoint()
	{
		if (!this.m_Lock)
		{
			this.m_VestigesWndControll.IntoPoint(this.m_Degree, this.m_VestigesID, this.m_ActivityID);
		}
	}

	public void setLock(bool bLock)
	{
		// Locked entries use the gray atlas and a white time label; unlocked ones use the normal
		// atlas and a time color of RGB 251, 163, 0.
		if (bLock)
		{
			this.m_Background.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/Atlas2_Gray").GetComponent<UIAtlas>();
			this.m_Background.spriteName = "commblock";
			this.m_EfectTimeNumber.color = Color.white;
		}
		else
		{
			this.m_Background.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/Atlas2").GetComponent<UIAtlas>();
			this.m_Background.spriteName = "commblock";
			this.m_EfectTimeNumber.color = Utility.NewColor(251, 163, 0, 255);
		}
		this.m_Lock = bLock;
	}

	/// <summary>
	/// A boss ID of 0 hides the icon, type and frame. A nonzero ID with no monster entry returns
	/// early and leaves all three as they were.
	/// </summary>
	public void setBossIcon(uint uBoss)
	{
		if (uBoss == 0u)
		{
			NGUITools.SetActive(this.m_BossIcon.gameObject, false);
			NGUITools.SetActive(this.m_BossType.gameObject, false);
			NGUITools.SetActive(this.m_BossFrame.gameObject, false);
			return;
		}
		_MONSTERDATA_ monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(uBoss);
		if (monster == null)
		{
			return;
		}
		this.m_BossIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
		this.m_BossIcon.spriteName = monster.pSprite;
		// Only the icon's atlas is set here, so the type sprite name is resolved in whatever atlas
		// m_BossType already has.
		this.m_BossType.spriteName = "OutsideFrame_" + monster.cType;
		NGUITools.SetActive(this.m_BossIcon.gameObject, true);
		NGUITools.SetActive(this.m_BossType.gameObject, true);
		NGUITools.SetActive(this.m_BossFrame.gameObject, true);
	}

	/// <summary>
	/// Reuses the boss icon widget for a guild picture whose sprite name is the number itself, so
	/// 12 gives "12". The type and frame are hidden.
	/// </summary>
	public void setGuildIcon(uint uPic)
	{
		if (uPic == 0u)
		{
			NGUITools.SetActive(this.m_BossIcon.gameObject, false);
			NGUITools.SetActive(this.m_BossType.gameObject, false);
			NGUITools.SetActive(this.m_BossFrame.gameObject, false);
			return;
		}
		this.m_BossIcon.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
		this.m_BossIcon.spriteName = uPic.ToString();
		NGUITools.SetActive(this.m_BossFrame.gameObject, false);
		NGUITools.SetActive(this.m_BossType.gameObject, false);
		NGUITools.SetActive(this.m_BossIcon.gameObject, true);
	}
}
