/*
 * Shows the adventurer's hurt frame with animation stopped for at least 0.3 s. It then waits until
 * no defender scale, move or reborn effect remains on the object before resuming animation and
 * removing itself.
 */
using UnityEngine;

public class EffectHurt : EffectBase
{
    private ParticleRenderer m_Broken;

    protected override void OnStart()
    {
        this.m_Adventure.m_Animation.enabled = false;
        // The sprite name is the adventurer prefix plus "hurt"; MakePixelPerfect resizes the
        // widget to that sprite.
        this.m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = this.m_Adventure.m_pPrefix + "hurt";
        this.m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
        BattleAI.HurtResult hurtResult = this.m_Ar as BattleAI.HurtResult;
        bool flag = hurtResult == null;
        if (flag)
        {
            return;
        }
    }

    protected override void OnUpdate(float time)
    {
        bool flag = time < 0.3f;
        if (!flag)
        {
            // Checked every frame, so the hurt pose persists for as long as any of these effects
            // is attached.
            bool flag2 = base.GetComponent<EffectDefenderScale>() != null;
            if (!flag2)
            {
                bool flag3 = base.GetComponent<EffectDefenderMove>() != null;
                if (!flag3)
                {
                    bool flag4 = base.GetComponent<EffectDefenderReborn>() != null;
                    if (!flag4)
                    {
                        this.m_Adventure.m_Animation.enabled = true;
                        UnityEngine.Object.Destroy(this);
                    }
                }
            }
        }
    }
}
