/*
 * Keeps the shared particle emitter pinned to the adventurer's animation for nParam[0]
 * milliseconds, then removes itself.
 */
using System;
using UnityEngine;

public class EffectParticleDrag : EffectBase
{
	public EffectBase m_CreateParticle;

	private Vector3 m_Pos = Vector3.zero;

	protected override void OnStart()
	{
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter != null)
		{
			// The offset is captured once, so the emitter keeps its starting distance as the
			// animation moves; it stays zero without an emitter.
			m_Pos = particleEmitter.transform.position - m_Adventure.m_Animation.transform.position;
		}
	}

	protected override void OnUpdate(float time)
	{
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter != null)
		{
			particleEmitter.transform.position = m_Adventure.m_Animation.transform.position + m_Pos;
		}
		if (time * 1000f >= (float)m_EffectData.nParam[0])
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
