/*
 * On start, destroys the shared particle emitter's game object if there is one, and then this
 * component.
 */
using System;
using UnityEngine;

public class EffectParticleRemove : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnStart()
	{
		if (m_CreateParticle != null && m_CreateParticle.GetParticleEmitter() != null)
		{
			UnityEngine.Object.Destroy(m_CreateParticle.GetParticleEmitter().gameObject);
		}
		UnityEngine.Object.Destroy(this);
	}
}
