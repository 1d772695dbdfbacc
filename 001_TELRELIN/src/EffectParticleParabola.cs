/*
 * Adds a vertical arc to the shared particle emitter over nParam[0] milliseconds, peaking
 * nParam[3] units up at the halfway point, and leaves x and z alone. m_LastPos records where this
 * component last left the emitter, so OnUpdate can tell whether something else moved it in
 * between.
 */
using System;
using UnityEngine;

public class EffectParticleParabola : EffectBase
{
	public EffectBase m_CreateParticle;

	private Vector3 m_Pos = Vector3.zero;

	private Vector3 m_LastPos = Vector3.zero;

	protected override void OnStart()
	{
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter != null)
		{
			m_Pos = (m_LastPos = particleEmitter.transform.position);
		}
	}

	protected override void OnUpdate(float time)
	{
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
		// If the emitter is unmoved since the last frame, its height is set absolutely from the
		// start y and lands back on it at the end.
		if (particleEmitter.transform.position == m_LastPos)
		{
			if (time * 1000f < (float)m_EffectData.nParam[0])
			{
				// With nParam[3] 100 and exponent 1 at halfway, sin(π/2) = 1, so y is start + 100.
				m_LastPos = new Vector3(particleEmitter.transform.position.x, m_Pos.y + Mathf.Pow(Mathf.Sin(time * 1000f / (float)m_EffectData.nParam[0] * (float)Math.PI), num) * (float)m_EffectData.nParam[3], particleEmitter.transform.position.z);
			}
			else
			{
				m_LastPos = new Vector3(particleEmitter.transform.position.x, m_Pos.y, particleEmitter.transform.position.z);
			}
			particleEmitter.transform.position = m_LastPos;
		}
		else
		{
			// If the emitter was moved elsewhere this frame, the arc height is added on top of its
			// new position instead.
			if (time * 1000f < (float)m_EffectData.nParam[0])
			{
				particleEmitter.transform.position += new Vector3(0f, Mathf.Pow(Mathf.Sin(time * 1000f / (float)m_EffectData.nParam[0] * (float)Math.PI), num) * (float)m_EffectData.nParam[3], 0f);
			}
			m_LastPos = particleEmitter.transform.position;
		}
		if (time * 1000f >= (float)m_EffectData.nParam[0])
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
