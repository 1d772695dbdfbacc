/*
 * Plays the unit's non-looping cast animation, then returns the unit to idle. OnStart sets up the
 * animation and removes other started attack or cast effects on the object. OnUpdate waits for the
 * animation to stop and a minimum time to pass, then calls Idle and removes itself.
 */
using UnityEngine;

public class EffectCast : EffectBase
{
	protected override void OnStart() 
	{
		m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "cast";
		m_Adventure.m_Animation.loop = false;
		// nParam[1] is the frame rate, with 9 used when it is zero.
		m_Adventure.m_Animation.framesPerSecond = m_EffectData.nParam[1] == 0 ? 9 : m_EffectData.nParam[1];
		m_Adventure.m_Animation.enabled = true;
		
		// nParam[2] and nParam[3] are 1-based first and last frames, where 0 means the clip's own
		// start or end; 3 and 0 give Cut(2, frames-1).
		if(m_EffectData.nParam[2] > 0
		   || m_EffectData.nParam[3] > 0)
		{
			m_Adventure.m_Animation.Cut(m_EffectData.nParam[2] > 0 ? m_EffectData.nParam[2]-1 : 0
			                            ,m_EffectData.nParam[3] > 0 ? m_EffectData.nParam[3]-1 : m_Adventure.m_Animation.frames-1);
		}
		foreach(var attack in GetComponents<EffectAttack>())
		{
			if(attack!=this && attack.m_bStarted)
			{
				Destroy(attack);
			}
		}
		foreach(var cast in GetComponents<EffectCast>())
		{
			if(cast!=this && cast.m_bStarted)
			{
				Destroy(cast);
			}
		}
	}

	protected override void OnUpdate(float time) 
	{
		if(m_Adventure.m_Animation.frames > 0
		   && m_Adventure.m_Animation.enabled)
		{
			return;
		}

		// nParam[0] is a minimum duration in milliseconds, checked only once the animation has
		// stopped or has no frames.
		if(time*1000 < m_EffectData.nParam[0])
		{
			return;
		}

		m_Adventure.Idle();
		Destroy(this);
	}
}
