/*
 * Before running the inherited reborn behavior, applies the shared buff gate and destroys every
 * EffectDefenderMove on the object. This stops any mover from repositioning the defender or
 * zeroing its scale when it finishes. Awake stores the initial local scale in the inherited
 * m_Scale.
 */
using UnityEngine;

public class EffectDefenderReborn : EffectReborn
{
    private void Awake()
    {
        // Taken at creation, before a finishing mover can set the scale to zero.
        this.m_Scale = base.transform.localScale;
    }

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
        EffectDefenderMove[] components = base.GetComponents<EffectDefenderMove>();
        for (int i = 0; i < components.Length; i++)
        {
            EffectDefenderMove o = components[i];
            UnityEngine.Object.Destroy(o);
        }
        base.OnStart();
    }
}
