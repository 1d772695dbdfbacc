/*
 * Plays a combo effect on one combatant's icon, driven by the time value passed to OnUpdate and
 * ending after 0.7. OnStart builds every helper object up front. These are a glowing copy of the
 * icon, two particle objects that fly along a curve, and a glowing copy of the combatant sprite.
 * The combatant in slot 1 also gets a combo frame and a sound, and the one in slot 0 gets a cut-in
 * panel with a base, a strike, a skill name and a head. OnUpdate only moves and fades what OnStart
 * created. OnDestroy destroys those objects and the materials cloned for them.
 */
using TELRELIN;
using UnityEngine;

public class EffectCombo : EffectBase
{
	/// <summary>
	/// Start and end scales for the glowing icon copy; OnStart sets them to the icon's scale and
	/// 1.2 times it.
	/// </summary>
	private Vector3 m_ScaleFrom = Vector3.one;

	private Vector3 m_ScaleTo = Vector3.one;

	public UISprite m_Icon;

	private UISprite m_Add;

	private UISprite m_AddAdventurer;

	private ParticleRenderer m_Par1;

	private ParticleRenderer m_Par2;

	private AudioClip m_AudioClip;

	private UISprite m_ComboFrame;

	private UIPanel m_SetinPanel;

	private UISprite m_SetinBase;

	private UISprite m_SetinStrike;

	private UILabel m_SetinName;

	private UISprite m_SetinHead;

	private UISprite m_SetinHeadSingle;

	/// <summary>
	/// Start, control and end points of the quadratic curve that the particles follow.
	/// </summary>
	private Vector3 m_Pos0 = Vector3.zero;

	private Vector3 m_Pos1 = Vector3.zero;

	private Vector3 m_Pos2 = Vector3.zero;

	/// <summary>
	/// Full scale of the cut-in base, saved before the base is shrunk to zero so the first 0.15 can
	/// grow it back.
	/// </summary>
	private Vector3 m_SetinScaleTo = Vector3.one;

	public bool m_bIsEnemy;

	public bool m_bIsCosmos;

	protected override void OnStart()
	{
		// The copy is moved 2 units along Vector3.back from the icon and gets its own material, so
		// changing its shader leaves the shared icon material alone.
		m_Add = Object.Instantiate(m_Icon) as UISprite;
		m_Add.transform.parent = m_Icon.transform.parent;
		m_Add.transform.position = m_Icon.transform.position + Vector3.back * 2f;
		m_Add.transform.localScale = m_Icon.transform.localScale;
		m_Add.material = new Material(m_Icon.material);
		m_Add.material.shader = Shader.Find("FY/MaskBiasAdd");
		m_ScaleFrom = m_Icon.transform.localScale;
		m_ScaleTo = m_Icon.transform.localScale * 1.2f;
		m_Par1 = ((GameObject)Object.Instantiate(GData.dataLoadManager.LoadObject("Data/par5071/par5071"))).GetComponent<ParticleRenderer>();
		m_Par2 = ((GameObject)Object.Instantiate(GData.dataLoadManager.LoadObject("Data/par5070/par5070"))).GetComponent<ParticleRenderer>();
		m_Par1.transform.parent = base.transform;
		m_Par2.transform.parent = base.transform;
		// Both particle objects start at the same point, which becomes m_Pos0 below.
		m_Par1.transform.position = m_Icon.transform.position + Vector3.back * 10f;
		m_Par2.transform.position = m_Icon.transform.position + Vector3.back * 10f;
		m_Par1.gameObject.AddComponent<ParticleScaler>();
		m_Par2.gameObject.AddComponent<ParticleScaler>();
		m_Par1.gameObject.layer = m_Icon.gameObject.layer;
		m_Par2.gameObject.layer = m_Icon.gameObject.layer;
		// Enemy and "cosmos" effects keep these objects hidden, and OnUpdate never animates them
		// in those cases.
		if (m_bIsEnemy || m_bIsCosmos)
		{
			m_Add.gameObject.SetActive(value: false);
			m_Par1.gameObject.SetActive(value: false);
			m_Par2.gameObject.SetActive(value: false);
		}
		m_Pos0 = m_Par1.transform.position;
		// The particles end 100 units above this object, and the control point starts 30% of the
		// way there.
		m_Pos2 = base.transform.position + Vector3.up * 100f;
		m_Pos1 = Vector3.Lerp(m_Pos0, m_Pos2, 0.3f);
		// Turns the start-to-end direction (dx, dy) into the perpendicular (dy, -dx) through z as
		// a temporary. For example, from (0,0) to (0,100) the direction (0,100) becomes (100,0),
		// normalized to (1,0), so the control point (0,30) shifts sideways by a random amount from
		// -400 to 400 and the curve bends left or right.
		Vector3 vector = m_Pos2 - m_Pos0;
		vector.z = 0f - vector.x;
		vector.x = vector.y;
		vector.y = vector.z;
		vector.z = 0f;
		vector.Normalize();
		m_Pos1 += vector * UnityEngine.Random.Range(-400f, 400f);
		m_AddAdventurer = (Object.Instantiate(m_Adventure.m_Animation.gameObject) as GameObject).GetComponent<UISprite>();
		m_AddAdventurer.transform.parent = base.transform;
		m_AddAdventurer.transform.position = m_Adventure.m_Animation.transform.position + Vector3.back;
		// Cloned material, so the additive shader applies only to this copy; alpha starts at 0 and
		// OnUpdate fades it in after 0.45.
		m_AddAdventurer.material = new Material(m_AddAdventurer.material);
		m_AddAdventurer.material.shader = Shader.Find("FY/SingleAdd");
		m_AddAdventurer.alpha = 0f;
		// Only the combatant in slot 1 of its side gets the combo frame and the sound.
		if ((!m_bIsEnemy && m_Adventure == m_BattleWnd.m_Adventurers[1]) || (m_bIsEnemy && m_Adventure == m_BattleWnd.m_Enemys[1]))
		{
			m_ComboFrame = Object.Instantiate(m_BattleWnd.m_CachedComboFrame) as UISprite;
			m_ComboFrame.transform.parent = m_Icon.transform.parent;
			m_ComboFrame.transform.position = m_Icon.transform.position + Vector3.back;
			m_ComboFrame.alpha = 0f;
			m_ComboFrame.gameObject.layer = m_Icon.gameObject.layer;
			m_ComboFrame.gameObject.SetActive(value: true);
			m_AudioClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/Combo");
		}
		// Only the combatant in slot 0 of its side gets the cut-in panel.
		if ((!m_bIsEnemy && m_Adventure == m_BattleWnd.m_Adventurers[0]) || (m_bIsEnemy && m_Adventure == m_BattleWnd.m_Enemys[0]))
		{
			m_SetinPanel = new GameObject("Setin Panel").AddComponent<UIPanel>();
			m_SetinPanel.transform.parent = m_BattleWnd.transform;
			// All cut-in parts start off-screen (x = -2048, -1024 or 1024) until OnUpdate places
			// them.
			m_SetinPanel.transform.position = Vector3.zero;
			m_SetinPanel.gameObject.layer = LayerMask.NameToLayer("Talk");
			m_SetinBase = Object.Instantiate(m_BattleWnd.m_CachedSetinBase) as UISprite;
			m_SetinBase.transform.parent = m_SetinPanel.transform;
			m_SetinBase.transform.position = new Vector3(0f, -130f, -21f);
			m_SetinBase.gameObject.layer = m_SetinPanel.gameObject.layer;
			m_SetinBase.gameObject.SetActive(value: true);
			m_SetinScaleTo = m_SetinBase.transform.localScale;
			m_SetinBase.transform.localScale = Vector3.zero;
			// CN and CN_TEST servers, and local builds with the LOCAL_CN setting, use the
			// m_CachedSetinStrikeCN template; all others use m_CachedSetinStrike.
			if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
			{
				m_SetinStrike = Object.Instantiate(m_BattleWnd.m_CachedSetinStrikeCN) as UISprite;
			}
			else
			{
				m_SetinStrike = Object.Instantiate(m_BattleWnd.m_CachedSetinStrike) as UISprite;
			}
			m_SetinStrike.transform.parent = m_SetinPanel.transform;
			m_SetinStrike.transform.position = new Vector3(-1024f, -130f, -22f);
			m_SetinStrike.gameObject.layer = m_SetinPanel.gameObject.layer;
			m_SetinStrike.gameObject.SetActive(value: true);
			TELRELIN.GameData._MAGICDATA_ magicData = null;
			// Picks the skill whose name is shown. A positive first entry of magic_effect_pairs is
			// looked up as a magic id. Otherwise an enemy uses m_EnemyLeaderSkill, a cosmos
			// combatant gets null, and any other combatant uses skill Action % 4 of order 0, so
			// Action 6 picks skill 2.
			magicData = ((m_bIsEnemy ? (((m_Ar as BattleAI.EnemyComboResult).magic_effect_pairs[0] > 0) ? TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAGICDATA_>.GetData((uint)(m_Ar as BattleAI.EnemyComboResult).magic_effect_pairs[0]) : m_BattleWnd.m_EnemyLeaderSkill) : (((m_Ar as BattleAI.ComboResult).magic_effect_pairs[0] > 0) ? TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAGICDATA_>.GetData((uint)(m_Ar as BattleAI.ComboResult).magic_effect_pairs[0]) : (m_bIsCosmos ? null : m_BattleWnd.m_AdventurerOrders[0].m_Skills[m_BattleWnd.m_BattleAI.Action % 4].m_MagicData))));
			m_SetinName = Object.Instantiate(m_BattleWnd.m_CachedSetinName) as UILabel;
			// A null skill leaves the name label empty.
			m_SetinName.text = ((magicData != null) ? magicData.pName : string.Empty);
			m_SetinName.transform.parent = m_SetinPanel.transform;
			m_SetinName.transform.position = new Vector3(1024f, -130f, -23f);
			m_SetinName.gameObject.layer = m_SetinPanel.gameObject.layer;
			if (!m_bIsEnemy)
			{
				m_SetinHead = Object.Instantiate(m_BattleWnd.m_CachedSetinHead) as UISprite;
				m_SetinHead.transform.parent = m_SetinPanel.transform;
				m_SetinHead.transform.position = new Vector3(-2048f, 0f, -20f);
				m_SetinHead.gameObject.layer = m_SetinPanel.gameObject.layer;
				m_SetinHead.gameObject.SetActive(value: true);
				m_SetinHead.atlas = m_Adventure.m_Animation.GetComponent<UISprite>().atlas;
				m_SetinHead.spriteName = m_Adventure.m_pPrefix + "head1";
				m_SetinHead.MakePixelPerfect();
				m_SetinHeadSingle = Object.Instantiate(m_SetinHead) as UISprite;
				m_SetinHeadSingle.transform.parent = m_SetinPanel.transform;
				m_SetinHeadSingle.transform.position = new Vector3(-2048f, 0f, -19f);
				m_SetinHeadSingle.material = new Material(m_SetinHeadSingle.material);
				m_SetinHeadSingle.material.shader = Shader.Find("FY/Single");
				// A black silhouette copy of the head, cloned from the head after its sprite and
				// size were set.
				m_SetinHeadSingle.color = Color.black;
			}
			else
			{
				m_SetinHead = Object.Instantiate(m_BattleWnd.m_CachedSetinHead) as UISprite;
				m_SetinHead.transform.parent = m_SetinPanel.transform;
				m_SetinHead.transform.position = new Vector3(-2048f, 0f, -20f);
				// Enemy heads are mirrored by negating the x scale, and their silhouette uses z
				// -21 instead of -19.
				m_SetinHead.transform.localScale = new Vector3(m_SetinHead.transform.localScale.x * -1f, m_SetinHead.transform.localScale.y, m_SetinHead.transform.localScale.z);
				m_SetinHead.gameObject.layer = m_SetinPanel.gameObject.layer;
				m_SetinHead.gameObject.SetActive(value: true);
				m_SetinHead.atlas = m_Adventure.m_Animation.GetComponent<UISprite>().atlas;
				m_SetinHead.spriteName = m_Adventure.m_pPrefix + "head1";
				m_SetinHead.MakePixelPerfect();
				m_SetinHeadSingle = Object.Instantiate(m_SetinHead) as UISprite;
				m_SetinHeadSingle.transform.parent = m_SetinPanel.transform;
				m_SetinHeadSingle.transform.position = new Vector3(-2048f, 0f, -21f);
				m_SetinHeadSingle.material = new Material(m_SetinHeadSingle.material);
				m_SetinHeadSingle.material.shader = Shader.Find("FY/Single");
				m_SetinHeadSingle.color = Color.black;
			}
		}
	}

	protected override void OnUpdate(float time)
	{
		// After 0.7 the component removes itself, and OnDestroy cleans up.
		if (time > 0.7f)
		{
			Object.Destroy(this);
			return;
		}
		if (m_SetinStrike != null)
		{
			if (time > 0.55f)
			{
				// From 0.55 to 0.7 the whole panel slides down by up to 800 units, and the heads
				// slide left by up to their sprite's outer width.
				m_SetinPanel.transform.position = Vector3.down * 800f * (time - 0.55f) / 0.15f;
				m_SetinBase.transform.localScale = m_SetinScaleTo;
				m_SetinStrike.transform.localPosition = m_SetinBase.transform.localPosition + Vector3.back;
				m_SetinName.transform.localPosition = new Vector3(282f, -127f, -23f);
				if (m_SetinHead.GetAtlasSprite() != null)
				{
					m_SetinHead.transform.position = new Vector3(-40f, -120f, -20f) + Vector3.left * Mathf.Lerp(0f, m_SetinHead.GetAtlasSprite().outer.width, (time - 0.55f) / 0.15f);
					m_SetinHeadSingle.transform.position = new Vector3(50f, -120f, -19f) + Vector3.left * Mathf.Lerp(0f, m_SetinHead.GetAtlasSprite().outer.width, (time - 0.55f) / 0.15f);
				}
			}
			else if (time > 0.15f)
			{
				m_SetinBase.transform.localScale = m_SetinScaleTo;
				m_SetinStrike.transform.localPosition = m_SetinBase.transform.position + Vector3.back;
				m_SetinName.transform.localPosition = new Vector3(282f, -127f, -23f);
				m_SetinHead.transform.position = new Vector3(-40f, -120f, -20f);
				m_SetinHeadSingle.transform.position = new Vector3(50f, -120f, -19f);
			}
			else
			{
				// In the first 0.15 the base grows vertically from 0 to full height, the strike
				// closes a 720 unit gap from the left, and the name closes a 100 unit gap from the
				// right. At time 0.075 the base is half height and the strike is 360 units left of
				// it.
				m_SetinBase.transform.localScale = new Vector3(m_SetinScaleTo.x, m_SetinScaleTo.y * time / 0.15f, m_SetinScaleTo.z);
				m_SetinStrike.transform.localPosition = m_SetinBase.transform.localPosition + Vector3.back + Vector3.left * Mathf.Lerp(720f, 0f, time / 0.15f);
				m_SetinName.transform.localPosition = new Vector3(282f, -127f, -23f) + Vector3.right * Mathf.Lerp(100f, 0f, time / 0.15f);
				// Head placement depends on the sprite's outer width, so it is skipped when the
				// atlas has no such sprite.
				if (m_SetinHead.GetAtlasSprite() != null)
				{
					m_SetinHead.transform.position = new Vector3(-40f, -120f, -20f) + Vector3.right * Mathf.Lerp(m_SetinHead.GetAtlasSprite().outer.width, 0f, time / 0.15f);
					if (m_bIsEnemy)
					{
						m_SetinHeadSingle.transform.position = new Vector3(50f, -120f, -21f) + Vector3.right * Mathf.Lerp(m_SetinHead.GetAtlasSprite().outer.width, 0f, time / 0.15f);
					}
					else
					{
						m_SetinHeadSingle.transform.position = new Vector3(50f, -120f, -19f) + Vector3.right * Mathf.Lerp(m_SetinHead.GetAtlasSprite().outer.width, 0f, time / 0.15f);
					}
				}
			}
		}
		if (!m_bIsEnemy && !m_bIsCosmos)
		{
			if (time <= 0.4f)
			{
				// Alpha falls from 1 to 0 over 0.4 while the scale grows from m_ScaleFrom to
				// m_ScaleTo. At time 0.2 the alpha is 0.5 and the scale is 1.1 times the icon.
				m_Add.alpha = 1f - time / 0.4f;
				m_Add.transform.localScale = Vector3.Lerp(m_ScaleTo, m_ScaleFrom, m_Add.alpha);
			}
			else
			{
				m_Add.gameObject.SetActive(value: false);
			}
			if (time <= 0.5f)
			{
				// Cubing the progress makes the particles start slowly and speed up; at time 0.25
				// the curve parameter is 0.125.
				float num = Mathf.Pow(time / 0.5f, 3f);
				Vector3 vector = (1f - num) * (1f - num) * m_Pos0 + 2f * (1f - num) * num * m_Pos1 + num * num * m_Pos2;
				m_Par1.transform.position = vector;
				m_Par2.transform.position = vector;
			}
			else
			{
				// At the end point emission stops, but the objects stay until OnDestroy.
				m_Par1.transform.position = m_Pos2;
				m_Par2.transform.position = m_Pos2;
				m_Par1.GetComponent<ParticleEmitter>().emit = false;
				m_Par2.GetComponent<ParticleEmitter>().emit = false;
			}
		}
		if (time <= 0.5f && m_AudioClip != null)
		{
			NGUITools.PlaySound(m_AudioClip);
			// Clearing the clip makes the sound play on the first update only.
			m_AudioClip = null;
		}
		if (time > 0.45f)
		{
			// The combatant glow rises from 0 at 0.45 to 1 at 0.575 and falls back to 0 at 0.7.
			m_AddAdventurer.alpha = Mathf.Sin((time - 0.45f) / 0.25f * Mathf.PI);
		}
		if (!m_bIsEnemy && !m_bIsCosmos && m_ComboFrame != null)
		{
			// The frame's alpha follows a half sine over the full 0.7, peaking at 0.35.
			m_ComboFrame.alpha = Mathf.Sin(time / 0.7f * Mathf.PI);
		}
	}

	private void OnDestroy()
	{
		if (m_Add != null && m_Add.material != null)
		{
			Object.Destroy(m_Add.material);
		}
		if (m_Add != null)
		{
			Object.Destroy(m_Add.gameObject);
		}
		if (m_Par1 != null)
		{
			Object.Destroy(m_Par1.gameObject);
		}
		if (m_Par2 != null)
		{
			Object.Destroy(m_Par2.gameObject);
		}
		if (m_AddAdventurer != null && m_AddAdventurer.material != null)
		{
			Object.Destroy(m_AddAdventurer.material);
		}
		if (m_AddAdventurer != null)
		{
			Object.Destroy(m_AddAdventurer.gameObject);
		}
		if (m_ComboFrame != null)
		{
			Object.Destroy(m_ComboFrame.gameObject);
		}
		if (m_SetinHeadSingle != null)
		{
			// Only the silhouette's material is destroyed here, because it was cloned in OnStart;
			// the sprites go with the panel below.
			Object.Destroy(m_SetinHeadSingle.material);
		}
		if (m_SetinPanel != null)
		{
			Object.Destroy(m_SetinPanel.gameObject);
		}
		// The combo count is refreshed only for non-enemy combos.
		if (!m_bIsEnemy)
		{
			m_BattleWnd.UpdateComboCount();
		}
	}
}
