/*
 * Moves the shared particle emitter from its start position along a fixed offset over nParam[0]
 * milliseconds, eased by a power curve, and removes itself when done.
 */
using System;
using UnityEngine;

public class EffectParticleMoveDir : EffectBase
{
	public EffectBase m_CreateParticle;

	private Vector3 m_Pos;

	private Vector3 m_Dir;

	protected override void OnStart()
	{
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter != null)
		{
			m_Pos = particleEmitter.transform.position;
		}
		else
		{
			m_Pos = Vector3.zero;
		}
		// The offset is nParam[1..3] multiplied per axis by the particle's ScaleBase.
		m_Dir = Vector3.Scale(m_CreateParticle.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
	}

	protected override void OnUpdate(float time)
	{
		// nParam[4] / 100 is the easing exponent; zero or negative falls back to 1, which is
		// linear. Exponent 2 at half time covers 0.25 of the offset.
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
			particleEmitter.transform.position = m_Pos + m_Dir * Mathf.Pow(time * 1000f / (float)m_EffectData.nParam[0], num);
		}
		else
		{
			particleEmitter.transform.position = m_Pos + m_Dir;
		}
		if (time * 1000f >= (float)m_EffectData.nParam[0])
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
