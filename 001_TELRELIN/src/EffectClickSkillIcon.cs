/*
 * Plays feedback when a skill icon is used. It shows an additive flash of the icon that grows and
 * fades, a particle flying on a randomly bent curve, an additive pulse on the unit's sprite, and
 * an optional combo sound. OnStart builds these copies, and OnUpdate animates them by elapsed time
 * and removes the component after 0.7 seconds. OnDestroy frees the copies and, for the player
 * side, updates the combo count.
 */
using UnityEngine;

public class EffectClickSkillIcon : EffectBase
{
	public UISprite m_Icon;

	UISprite m_Add;
	UISprite m_AddAdventurer;

	ParticleRenderer m_Par1;

	public bool m_bIsEnemy = false;

	Vector3 m_ScaleFrom = Vector3.one;
	Vector3 m_ScaleTo = Vector3.one;

	Vector3 m_Pos0 = Vector3.zero;
	Vector3 m_Pos1 = Vector3.zero;
	Vector3 m_Pos2 = Vector3.zero;

	AudioClip m_AudioClip = null;

	protected override void OnStart() 
	{
		m_Add = Instantiate(m_Icon) as UISprite;
		m_Add.transform.parent = m_Icon.transform.parent;
		m_Add.transform.position = m_Icon.transform.position + Vector3.back * 2.0f;
		m_Add.transform.localScale = m_Icon.transform.localScale;
		// The copy gets its own material so the additive shader does not change the original icon;
		// OnDestroy frees that material.
		m_Add.material = new Material(m_Icon.material);
		m_Add.material.shader = Shader.Find("FY/MaskBiasAdd");
	
		m_ScaleFrom = m_Icon.transform.localScale;
		m_ScaleTo = m_Icon.transform.localScale * 1.2f;

		m_Par1 = (Instantiate(GData.dataLoadManager.LoadObject("Data/par6189/par6189")) as GameObject).GetComponent<ParticleRenderer>();
		m_Par1.transform.parent = transform;
		m_Par1.transform.position = m_Icon.transform.position + Vector3.back * 10.0f;
		m_Par1.gameObject.AddComponent<ParticleScaler>();
		m_Par1.gameObject.layer = m_Icon.gameObject.layer;

		// The particle path is a quadratic Bezier from the icon to 100 units above this object.
		// The control point starts 30 percent along the straight line and is pushed sideways by up
		// to 400 units either way.
		m_Pos0 = m_Par1.transform.position;
		m_Pos2 = transform.position + Vector3.up * 100.0f;
		m_Pos1 = Vector3.Lerp(m_Pos0, m_Pos2, 0.3f);
		// Rotates the direction 90 degrees in the XY plane, so (x, y) becomes (y, -x), with z used
		// as scratch space and then cleared.
		Vector3 v = (m_Pos2 - m_Pos0);
		v.z = -v.x;
		v.x = v.y;
		v.y = v.z;
		v.z = 0;
		v.Normalize();
		m_Pos1 += v * Random.Range(-400.0f, 400.0f);

		m_AddAdventurer = (Instantiate(m_Adventure.m_Animation.gameObject) as GameObject).GetComponent<UISprite>();
		m_AddAdventurer.transform.parent = transform;
		m_AddAdventurer.transform.position = m_Adventure.m_Animation.transform.position + Vector3.back;
		m_AddAdventurer.material = new Material(m_AddAdventurer.material);
		m_AddAdventurer.material.shader = Shader.Find("FY/SingleAdd");
		m_AddAdventurer.alpha = 0.0f;
		// The combo sound is loaded only when this unit is the one at index 1 of its side's list.
		if((!m_bIsEnemy && m_Adventure == m_BattleWnd.m_Adventurers[1])
		   || (m_bIsEnemy && m_Adventure == m_BattleWnd.m_Enemys[1]))
		{
			m_AudioClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/Combo");
		}
	}

	protected override void OnUpdate(float time) 
	{
		if (time > 0.7f) 
		{
			Destroy(this);
			return;
		}
		if(!m_bIsEnemy)
		{
			if(time<=0.4f)
			{
				m_Add.alpha = 1.0f - time/0.4f;
				// Alpha runs from 1 to 0 over 0.4 seconds while the scale grows from the icon's
				// size to 1.2 times it; at time 0.2, alpha is 0.5 and scale is 1.1 times.
				m_Add.transform.localScale = Vector3.Lerp(m_ScaleTo, m_ScaleFrom, m_Add.alpha);
			}
			else
			{
				m_Add.gameObject.SetActive(false);
			}

			if(time <= 0.5f)
			{
				// Cubing the progress makes the particle start slowly and speed up: at time 0.25,
				// t is 0.125.
				float t = Mathf.Pow(time/0.5f, 3.0f);
				Vector3 pos = (1-t) * (1-t) * m_Pos0
					+ 2 * (1-t) * t * m_Pos1
						+ t * t * m_Pos2;

				m_Par1.transform.position = pos;
			}
			else
			{
				m_Par1.transform.position = m_Pos2;
				// After 0.5 seconds the particle stays at the end point and stops emitting.
				m_Par1.GetComponent<ParticleEmitter>().emit = false;
			}
		}

		// The clip plays on the first update at or before 0.5 seconds and is then cleared, so it
		// does not repeat.
		if(time <= 0.5f && null != m_AudioClip)
		{
			NGUITools.PlaySound(m_AudioClip);
			m_AudioClip = null;
		}

		if(time > 0.7f)
		{
			m_AddAdventurer.gameObject.SetActive(false);
		}
		else if(time > 0.45f)
		{
			// The unit flash is a half-sine pulse from 0.45 to 0.7 seconds, peaking at full alpha
			// at 0.575.
			m_AddAdventurer.alpha = Mathf.Sin((time - 0.45f)/0.25f*Mathf.PI);
		}
		
		m_Icon.alpha = 1.0f - time/0.7f;
	}

	void OnDestroy()
	{
		if(null != m_Add && null != m_Add.material)
		{
			Destroy(m_Add.material);
		}
		if(null != m_Add)
		{
			Destroy(m_Add.gameObject);
		}
		
		if(null != m_Par1)
		{
			Destroy(m_Par1.gameObject);
		}

		if(null != m_AddAdventurer && null != m_AddAdventurer.material)
		{
			Destroy(m_AddAdventurer.material);
		}
		if(null != m_AddAdventurer)
		{
			Destroy(m_AddAdventurer.gameObject);
		}

		// Only the player's side updates the combo count.
		if(!m_bIsEnemy)
		{
			m_BattleWnd.UpdateComboCount();
		}
	}
}
