/*
 * Pulses the scale of the adventurer's animation parent toward a percentage of its starting scale
 * and back over nParam[0] milliseconds, then restores the exact starting scale. The same buff gate
 * as the other defender effects applies first.
 */
using UnityEngine;

public class EffectDefenderScale : EffectBase
{
    private Vector3 m_From;

    private Vector3 m_To;

    protected override void OnStart()
    {
        bool flag = this.m_EffectData.nParam[4] != 0 && base.GetComponent<EffectHurt>() == null && base.GetComponent<EffectDead>() == null;
        if (flag)
        {
            EffectBuff component = base.GetComponent<EffectBuff>();
            bool flag2 = component == null || !component.m_AttackResults.Contains(this.m_Ar);
            if (flag2)
            {
                UnityEngine.Object.Destroy(this);
                return;
            }
        }
        this.m_From = this.m_Adventure.m_Animation.transform.parent.localScale;
        // nParam[1..3] are per-axis percentages: (120,80,100) stretches x to 1.2 and squashes y to
        // 0.8 of the start.
        this.m_To = Vector3.Scale(this.m_From, new Vector3((float)this.m_EffectData.nParam[1], (float)this.m_EffectData.nParam[2], (float)this.m_EffectData.nParam[3]) / 100f);
    }

    protected override void OnUpdate(float time)
    {
        bool flag = time * 1000f > (float)this.m_EffectData.nParam[0];
        if (flag)
        {
            this.m_Adventure.m_Animation.transform.parent.localScale = this.m_From;
            UnityEngine.Object.Destroy(this);
        }
        else
        {
            // The sine of pi times progress rises 0→1→0, so the target is reached at half the
            // duration; nParam[0]=400 peaks at 200 ms.
            this.m_Adventure.m_Animation.transform.parent.localScale = Vector3.Lerp(this.m_From, this.m_To, Mathf.Sin(time * 1000f / (float)this.m_EffectData.nParam[0] * 3.14159274f));
        }
    }
}
