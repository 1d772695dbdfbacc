/*
 * Drops the adventurer from 512 units above its place back down over 0.4 seconds while fading its
 * shadow in, then re-enables the animation and removes itself. Awake hides this effect at zero
 * scale until OnStart restores the saved scale.
 */
using System;
using UnityEngine;

public class EffectReborn : EffectBase
{
	private Vector3 m_Pos = Vector3.zero;

	private Vector3 m_ShadowPos = Vector3.zero;

	private float m_fShadowAlpha = 1f;

	protected Vector3 m_Scale = Vector3.one;

	private void Awake()
	{
		m_Scale = base.transform.localScale;
		base.transform.localScale = Vector3.zero;
	}

	protected override void OnStart()
	{
		base.transform.localScale = m_Scale;
		// The sprite is held on its "fight1" frame, with animation disabled, for the whole fall.
		m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = m_Adventure.m_pPrefix + "fight1";
		m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
		m_Adventure.m_Animation.enabled = false;
		m_Pos = m_Adventure.transform.position;
		m_ShadowPos = m_Adventure.m_Shadow.transform.position;
		m_fShadowAlpha = m_Adventure.m_Shadow.alpha;
		m_Adventure.transform.position = m_Pos + new Vector3(0f, 512f, 0f);
	}

	protected override void OnUpdate(float time)
	{
		if (time < 0.4f)
		{
			// cos(t·π/2)^0.5 falls from 1 to 0, so the drop starts slowly and ends fast; at time
			// 0.2 the height is about 0.84 × 512.
			m_Adventure.transform.position = m_Pos + new Vector3(0f, Mathf.Pow(Mathf.Cos(time / 0.4f * (float)Math.PI / 2f), 0.5f) * 512f, 0f);
			// The shadow stays at its saved ground position while the body moves.
			m_Adventure.m_Shadow.transform.position = m_ShadowPos;
			m_Adventure.m_Shadow.alpha = time / 0.4f * m_fShadowAlpha;
		}
		else
		{
			m_Adventure.transform.position = m_Pos;
			m_Adventure.m_Shadow.transform.position = m_ShadowPos;
			m_Adventure.m_Shadow.alpha = m_fShadowAlpha;
			m_Adventure.m_Animation.enabled = true;
			UnityEngine.Object.Destroy(this);
		}
	}
}
