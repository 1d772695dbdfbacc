/*
 * Plays an adventurer's attack animation once and then returns the adventurer to idle. On start it
 * sets up the "atk" frames, which can be trimmed to a range. It also removes other attack and cast
 * effects already running on the object and fixes a duration. Each update waits for that duration
 * to pass before calling Idle and removing itself.
 */
using UnityEngine;

public class EffectAttack : EffectBase
{
    private float m_attackTime = 0.0f;
    protected override void OnStart()
    {
        m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "atk";
        m_Adventure.m_Animation.loop = false;
        m_Adventure.m_Animation.framesPerSecond = m_EffectData.nParam[1] == 0 ? 9 : m_EffectData.nParam[1];
        m_Adventure.m_Animation.enabled = true;
        if (m_EffectData.nParam[2] > 0 || m_EffectData.nParam[3] > 0)
        {
            // nParam[2] and nParam[3] are 1-based first and last frames, and zero means the clip's
            // start or end; e.g. 3 and 0 cuts from index 2 to frames-1.
            m_Adventure.m_Animation.Cut(m_EffectData.nParam[2] > 0 ? m_EffectData.nParam[2] - 1 : 0,
                m_EffectData.nParam[3] > 0 ? m_EffectData.nParam[3] - 1 : m_Adventure.m_Animation.frames - 1);
        }

        EffectAttack[] atks = GetComponents<EffectAttack>();
        foreach (EffectAttack atk in atks)
        {
            if (atk != this && atk.m_bStarted)
            {
                Destroy(atk);
            }
        }

        EffectCast[] casts = GetComponents<EffectCast>();
        foreach (EffectCast cast in casts)
        {
            if (cast != this && cast.m_bStarted)
            {
                Destroy(cast);
            }
        }
        // The attack lasts the longer of nParam[0] milliseconds and the clip length; e.g. 1500 ms
        // against 12 frames at 9 fps (1.33 s) gives 1.5 s.
        m_attackTime = Mathf.Max(m_EffectData.nParam[0] / 1000.0f, m_Adventure.m_Animation.frames / (float)m_Adventure.m_Animation.framesPerSecond);
    }
    protected override void OnUpdate(float time)
    {
        if (time < m_attackTime) return;

        m_Adventure.Idle();
        Destroy(this);
    }
}
