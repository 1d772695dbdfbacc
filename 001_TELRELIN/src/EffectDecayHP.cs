/*
 * Animates the HP bar from its current value to the result's rate, taking as long as the size of
 * the change. On a loss, a dark red copy of the bar stays behind it and fades out.
 */
using UnityEngine;

public class EffectDecayHP : EffectBase
{
	private float m_HPStart;

	private float m_HPEnd;

	private UISprite m_DecayHP;

	protected override void OnStart()
	{
		BattleAI.HPResult hPResult = m_Ar as BattleAI.HPResult;
		if (hPResult == null)
		{
			Object.Destroy(this);
			return;
		}
		m_HPStart = m_Adventure.GetHP();
		m_HPEnd = hPResult.rate;
		if (hPResult.delta < 0)
		{
			m_DecayHP = (UISprite)Object.Instantiate(m_Adventure.m_HP);
			m_DecayHP.color = new Color(0.5f, 0f, 0f);
			m_DecayHP.alpha = 1f;
			m_DecayHP.transform.position = m_Adventure.m_HP.transform.position + new Vector3(0f, 0f, 1f);
			m_DecayHP.transform.parent = m_Adventure.m_HP.transform.parent;
		}
	}

	protected override void OnUpdate(float time)
	{
		// The duration equals the HP difference, so 0.8 to 0.5 takes 0.3. With no change, num is 0
		// and the first update ends at once.
		float num = Mathf.Abs(m_HPEnd - m_HPStart) / 1f;
		if (!(time >= num))
		{
			// A square-root curve moves the bar quickly at first and slows toward the end.
			m_Adventure.SetHP(Mathf.Lerp(m_HPStart, m_HPEnd, Mathf.Pow(time / num, 0.5f)));
			if (m_DecayHP != null)
			{
				m_DecayHP.alpha = 1f - Mathf.Pow(time / num, 2f);
			}
		}
		else
		{
			m_Adventure.SetHP(m_HPEnd);
			Object.Destroy(this);
		}
	}

	private void OnDestroy()
	{
		if (m_DecayHP != null)
		{
			Object.Destroy(m_DecayHP.gameObject);
		}
	}
}
