/*
 * Scales the shared particle emitter from (nParam[1], nParam[2]) to (nParam[3], nParam[4]) in
 * hundredths over nParam[0] milliseconds, with z kept at 1, then removes itself.
 */
using System;
using UnityEngine;

public class EffectParticleScale : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnUpdate(float time)
	{
		ParticleEmitter particleEmitter = m_CreateParticle.GetParticleEmitter();
		if (particleEmitter != null)
		{
			if (time * 1000f < (float)m_EffectData.nParam[0])
			{
				particleEmitter.transform.localScale = Vector3.Lerp(new Vector3((float)m_EffectData.nParam[1] / 100f, (float)m_EffectData.nParam[2] / 100f, 1f), new Vector3((float)m_EffectData.nParam[3] / 100f, (float)m_EffectData.nParam[4] / 100f, 1f), time * 1000f / (float)m_EffectData.nParam[0]);
			}
			else
			{
				particleEmitter.transform.localScale = new Vector3((float)m_EffectData.nParam[3] / 100f, (float)m_EffectData.nParam[4] / 100f, 1f);
			}
			// Mirrored particles multiply the result by ScaleBase; since the scale is rebuilt from
			// the params every frame first, this does not compound.
			particleEmitter.transform.localScale = Vector3.Scale(particleEmitter.transform.localScale, m_CreateParticle.IsMirror() ? m_CreateParticle.ScaleBase : Vector3.one);
		}
		if (time * 1000f >= (float)m_EffectData.nParam[0])
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
