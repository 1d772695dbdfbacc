/*
 * Flies the shared particle emitter in a straight line from its start position to the attack's
 * first defender plus an offset, over nParam[0] milliseconds, then removes itself. OnStart fixes
 * both endpoints and OnUpdate interpolates between them.
 */
using System;
using System.Linq;
using UnityEngine;

public class EffectParticleTraceLinear : EffectBase
{
	public EffectBase m_CreateParticle;

	private Vector3 m_Pos = Vector3.zero;

	private Vector3 m_Target = Vector3.zero;

	protected override void OnStart()
	{
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter != null)
		{
			m_Pos = particleEmitter.transform.position;
		}
		BattleAI.AttackResult attackResult = m_Ar as BattleAI.AttackResult;
		// With no defenders, or no control found for the first one, the component destroys itself
		// before any target is set.
		if (attackResult.defenders.Count <= 0)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		AdventurerControll controllByIndex = m_BattleWnd.GetControllByIndex(attackResult.defenders[0]);
		if (controllByIndex == null)
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			// The offset nParam[1..3] is multiplied per axis by ScaleBase.
			m_Target = controllByIndex.transform.position + Vector3.Scale(m_CreateParticle.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
		}
	}

	protected override void OnUpdate(float time)
	{
		// nParam[4] / 100 is the easing exponent and falls back to 1 when zero or negative;
		// exponent 0.5 at quarter time covers 0.5 of the path.
		float num = (float)m_EffectData.nParam[4] / 100f;
		if (num <= 0f)
		{
			num = 1f;
		}
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter == null)
		{
			return;
		}
		if (time * 1000f < (float)m_EffectData.nParam[0])
		{
			particleEmitter.transform.position = Vector3.Lerp(m_Pos, m_Target, Mathf.Pow(time * 1000f / (float)m_EffectData.nParam[0], num));
		}
		else
		{
			particleEmitter.transform.position = m_Target;
		}
		if (time * 1000f >= (float)m_EffectData.nParam[0])
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
