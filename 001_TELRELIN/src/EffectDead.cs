/*
 * Plays a death animation in which the combatant is flung sideways, lifted, spun and enlarged over
 * m_fSpeed (0.5). A broken glass object then appears and lasts 0.3 more. After that the
 * combatant's saved transform is restored and its object is deactivated. OnStart stops other
 * movement and attack effects on the same object, and the last step waits until no other
 * EffectBase remains.
 */
using UnityEngine;

public class EffectDead : EffectBase
{
	private GameObject m_BrokeGlass;

	private Vector3 m_Pos = Vector3.zero;

	private Vector3 m_Dir = new Vector3(40f, 0f, 0f);

	private Vector3 m_Rot = new Vector3(0f, 0f, -960f);

	private float m_fHeight = 200f;

	private float m_fSpeed = 0.5f;

	private float m_fScaleUp = 1f;

	private Vector3 m_BackupPos = Vector3.zero;

	private Vector3 m_BackupScale = Vector3.zero;

	private Quaternion m_BackupRot = Quaternion.identity;

	/// <summary>
	/// Saves the position, sprite scale and rotation before any effect changes them, so the final
	/// step can restore them.
	/// </summary>
	private void Awake()
	{
		m_BackupPos = base.transform.position;
		m_BackupScale = GetComponent<AdventurerControll>().m_Animation.transform.localScale;
		m_BackupRot = GetComponent<AdventurerControll>().m_Animation.transform.rotation;
	}

	protected override void OnStart()
	{
		m_Adventure.m_Animation.enabled = false;
		m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = m_Adventure.m_pPrefix + "hurt";
		m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
		m_Pos = base.transform.position;
		SetDead();
		// Only rebirth effects with effect data are removed. All defender moves, and any attack,
		// cast or jump attack effect, are also removed, so they cannot fight this animation for
		// the transform.
		EffectDefenderReborn[] components = GetComponents<EffectDefenderReborn>();
		foreach (EffectDefenderReborn effectDefenderReborn in components)
		{
			if (effectDefenderReborn.m_EffectData != null)
			{
				Object.Destroy(effectDefenderReborn);
			}
		}
		EffectDefenderMove[] components2 = GetComponents<EffectDefenderMove>();
		foreach (EffectDefenderMove obj in components2)
		{
			Object.Destroy(obj);
		}
		EffectBase component = GetComponent<EffectAttack>();
		if (component != null)
		{
			Object.Destroy(component);
		}
		component = GetComponent<EffectCast>();
		if (component != null)
		{
			Object.Destroy(component);
		}
		component = GetComponent<EffectJumpAttack>();
		if (component != null)
		{
			Object.Destroy(component);
		}
	}

	protected override void OnUpdate(float time)
	{
		// Over the first 0.5 the sprite lifts on a quarter sine and scales from 1 to 2 times its
		// saved size; at time 0.25 it is 1.5 times.
		if (time < m_fSpeed)
		{
			base.transform.position = m_Pos + m_Dir * time / m_fSpeed;
			m_Adventure.m_Animation.transform.localPosition = new Vector3(0f, Mathf.Sin(time / m_fSpeed * Mathf.PI * 0.5f) * m_fHeight, 0f);
			m_Adventure.m_Animation.transform.rotation = Quaternion.Euler(m_Rot * time / m_fSpeed);
			m_Adventure.m_Animation.transform.localScale = new Vector3(m_BackupScale.x * (1f + m_fScaleUp * time / m_fSpeed), m_BackupScale.y * (1f + m_fScaleUp * time / m_fSpeed), m_BackupScale.z);
		}
		// This runs once, because m_BrokeGlass is then non-null; it snaps to the end pose and
		// spawns the glass at the sprite's offset.
		if (time >= m_fSpeed && time < m_fSpeed + 0.3f && m_BrokeGlass == null)
		{
			base.transform.position = m_Pos + m_Dir;
			m_Adventure.m_Animation.transform.localPosition = new Vector3(0f, Mathf.Sin(Mathf.PI / 2f) * m_fHeight, 0f);
			m_Adventure.m_Animation.transform.localScale = new Vector3(m_BackupScale.x * (1f + m_fScaleUp), m_BackupScale.y * (1f + m_fScaleUp), m_BackupScale.z);
			m_BrokeGlass = Object.Instantiate(Resources.Load("THSGUIEx/BattleWnd/BrokenGlass")) as GameObject;
			m_BrokeGlass.transform.parent = base.transform;
			m_BrokeGlass.transform.localPosition = new Vector3(m_Adventure.m_Animation.gameObject.transform.localPosition.x, m_Adventure.m_Animation.gameObject.transform.localPosition.y, -1f);
			m_BrokeGlass.layer = base.gameObject.layer;
		}
		// GetComponents includes this component, so a length above 1 means other effects remain
		// and the cleanup waits.
		if (!(time >= m_fSpeed + 0.3f) || GetComponents<EffectBase>().Length > 1)
		{
			return;
		}
		if (m_BrokeGlass != null)
		{
			Object.Destroy(m_BrokeGlass);
		}
		base.transform.position = m_BackupPos;
		m_Adventure.m_Animation.transform.rotation = m_BackupRot;
		m_Adventure.m_Animation.transform.localPosition = Vector3.zero;
		m_Adventure.m_Animation.transform.localScale = m_BackupScale;
		m_Adventure.m_Animation.enabled = true;
		m_Adventure.gameObject.SetActive(value: false);
		Object.Destroy(this);
	}

	private void SetDead()
	{
		// Combatants left of x = 0 move right and spin by -680 degrees, and others move left and
		// spin by 680 degrees, by a random 0 to 400 units.
		float randomFloat = TELRELIN.Utility.GetRandomFloat(0f, 400f);
		m_fHeight = TELRELIN.Utility.GetRandomFloat(100f, 350f);
		base.gameObject.transform.position += new Vector3(0f, 0f, -5f);
		m_Dir = new Vector3((!(m_Pos.x < 0f)) ? (0f - randomFloat) : randomFloat, 0f, 0f);
		m_Rot = new Vector3(0f, 0f, (m_Pos.x < 0f) ? (-680f) : 680f);
	}
}
