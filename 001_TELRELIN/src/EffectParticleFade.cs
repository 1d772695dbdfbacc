/*
 * Fades the alpha of every material on the shared particle renderer from nParam[1] to nParam[2]
 * (on a 0–255 scale) over nParam[0] milliseconds, then removes itself.
 */
using System;
using UnityEngine;

public class EffectParticleFade : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnUpdate(float time)
	{
		ParticleRenderer particleRenderer = m_CreateParticle.GetParticleRenderer();
		if (particleRenderer != null)
		{
			Material[] materials = particleRenderer.materials;
			foreach (Material material in materials)
			{
				// Starts from the material's _Color, else _TintColor, else white, so only the
				// alpha changes.
				Color color = ((material == null) ? Color.white : (material.HasProperty("_Color") ? material.GetColor("_Color") : (material.HasProperty("_TintColor") ? material.GetColor("_TintColor") : Color.white)));
				if (time * 1000f < (float)m_EffectData.nParam[0])
				{
					// With params 1000, 255, 0 at time 0.25, alpha is Lerp(1, 0, 0.25) = 0.75.
					color.a = Mathf.Lerp((float)m_EffectData.nParam[1] / 255f, (float)m_EffectData.nParam[2] / 255f, time * 1000f / (float)m_EffectData.nParam[0]);
				}
				else
				{
					color.a = (float)m_EffectData.nParam[2] / 255f;
				}
				if (material != null && material.HasProperty("_TintColor"))
				{
					// Materials with _TintColor receive half the computed alpha.
					color.a /= 2f;
				}
				if (material != null && material.HasProperty("_Color"))
				{
					material.SetColor("_Color", color);
				}
				if (material != null && material.HasProperty("_TintColor"))
				{
					material.SetColor("_TintColor", color);
				}
			}
		}
		if (time * 1000f >= (float)m_EffectData.nParam[0])
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
