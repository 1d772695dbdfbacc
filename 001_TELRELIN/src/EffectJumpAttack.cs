/*
 * Makes an attacker jump to a defender, play its attack animation there, hop back and return to
 * idle. OnStart sets up the "atk" animation, picks the target controll from the attack result, and
 * computes the landing point and attack duration. OnUpdate runs three timed phases: the jump for
 * nParam[2] ms, the attack for m_attackTime, and a 200 ms return. m_lastTime lets it detect the
 * first frame after the jump.
 */
using UnityEngine;

public class EffectJumpAttack : EffectBase
{
    /// <summary>
    /// Stays zero when no target is found, which OnUpdate treats as nothing to jump to.
    /// </summary>
    private Vector3 m_Target = Vector3.zero;

    private Vector3 m_Pos = Vector3.zero;

    /// <summary>
    /// Elapsed time of the previous update, used so the attack start fires only once.
    /// </summary>
    private float m_lastTime;

    private float m_attackTime;

    protected override void OnStart()
    {
        this.m_Adventure.m_Animation.namePrefix = this.m_Adventure.m_pPrefix + "atk";
        // nParam[1] is the animation frame rate, defaulting to 9 when zero.
        this.m_Adventure.m_Animation.framesPerSecond = ((this.m_EffectData.nParam[1] == 0) ? 9 : this.m_EffectData.nParam[1]);
        this.m_Adventure.m_Animation.loop = false;
        this.m_Adventure.m_Animation.enabled = false;
        this.m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = this.m_Adventure.m_pPrefix + "atk1";
        this.m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
        BattleAI.AttackResult attackResult = this.m_Ar as BattleAI.AttackResult;
        AdventurerControll adventurerControll;
        bool flag = attackResult == null;
        if (flag)
        {
            adventurerControll = null;
        }
        else
        {
            bool flag2 = attackResult.defenders.Count <= 0;
            if (flag2)
            {
                adventurerControll = null;
            }
            else
            {
                // A single defender is targeted directly. With several, index 1 of the opposing
                // list is used: an even owner aims at m_Enemys[1], an odd owner at
                // m_Adventurers[1].
                bool flag3 = attackResult.defenders.Count == 1;
                if (flag3)
                {
                    adventurerControll = this.m_BattleWnd.GetControllByIndex(attackResult.defenders[0]);
                }
                else
                {
                    bool flag4 = attackResult.owner % 2 == 0;
                    if (flag4)
                    {
                        adventurerControll = this.m_BattleWnd.m_Enemys[1];
                    }
                    else
                    {
                        adventurerControll = this.m_BattleWnd.m_Adventurers[1];
                    }
                }
            }
        }
        AdventurerControll adventurerControll2 = adventurerControll;
        bool flag5 = adventurerControll2 != null;
        if (flag5)
        {
            // The landing point is target + (nParam[4], nParam[5], nParam[6]). The sign of the x
            // gap flips nParam[4] so the attacker lands on its own side of the target.
            this.m_Target = adventurerControll2.transform.position + new Vector3(Mathf.Sign(base.transform.position.x - adventurerControll2.transform.position.x) * (float)this.m_EffectData.nParam[4], (float)this.m_EffectData.nParam[5], (float)this.m_EffectData.nParam[6]);
        }
        this.m_Pos = base.transform.position;
        // The attack phase lasts the longer of nParam[0] ms and one pass of the animation; 6
        // frames at 9 fps give 0.667 s, which beats nParam[0]=500.
        this.m_attackTime = Mathf.Max((float)this.m_EffectData.nParam[0] / 1000f, (float)this.m_Adventure.m_Animation.frames / (float)this.m_Adventure.m_Animation.framesPerSecond);
    }

    protected override void OnUpdate(float time)
    {
        // With no target, the attacker snaps back and idles immediately.
        bool flag = this.m_Target == Vector3.zero;
        if (flag)
        {
            base.transform.position = this.m_Pos;
            this.m_Adventure.Idle();
            UnityEngine.Object.Destroy(this);
            return;
        }
        bool flag2 = time < (float)this.m_EffectData.nParam[2] / 1000f;
        if (flag2)
        {
            base.transform.position = Vector3.Lerp(this.m_Pos, this.m_Target, time * 1000f / (float)this.m_EffectData.nParam[2]);
            // The sprite arcs to nParam[3] units at mid-jump via sin(pi × progress), while the
            // root moves in a straight line.
            float y = Mathf.Sin(time * 1000f / (float)this.m_EffectData.nParam[2] * 3.14159274f) * (float)this.m_EffectData.nParam[3];
            this.m_Adventure.m_Animation.transform.localPosition = new Vector3(this.m_Adventure.m_Animation.transform.localPosition.x, y, this.m_Adventure.m_Animation.transform.localPosition.z);
        }
        else
        {
            // True only on the first update after the jump ends, because m_lastTime is still
            // inside the jump; it starts the animation and grounds the sprite.
            bool flag3 = this.m_lastTime < (float)this.m_EffectData.nParam[2] / 1000f && time < (float)this.m_EffectData.nParam[2] / 1000f + this.m_attackTime;
            if (flag3)
            {
                this.m_Adventure.m_Animation.enabled = true;
                this.m_Adventure.m_Animation.transform.localPosition = new Vector3(this.m_Adventure.m_Animation.transform.localPosition.x, 0f, this.m_Adventure.m_Animation.transform.localPosition.z);
            }
            else
            {
                bool flag4 = time >= (float)this.m_EffectData.nParam[2] / 1000f + this.m_attackTime;
                if (flag4)
                {
                    bool flag5 = time < (float)this.m_EffectData.nParam[2] / 1000f + this.m_attackTime + 0.2f;
                    if (flag5)
                    {
                        this.m_Adventure.m_Animation.enabled = false;
                        this.m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = this.m_Adventure.m_pPrefix + "fight1";
                        this.m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
                        // Return phase example: with a 300 ms jump and a 0.667 s attack, at time
                        // 1.067 s progress is (1067-300-667)/200 = 0.5, halfway back at the
                        // 150-unit peak.
                        base.transform.position = Vector3.Lerp(this.m_Target, this.m_Pos, (time * 1000f - (float)this.m_EffectData.nParam[2] - this.m_attackTime * 1000f) / 200f);
                        float y2 = Mathf.Sin((time * 1000f - (float)this.m_EffectData.nParam[2] - this.m_attackTime * 1000f) / 200f * 3.14159274f) * 150f;
                        this.m_Adventure.m_Animation.transform.localPosition = new Vector3(this.m_Adventure.m_Animation.transform.localPosition.x, y2, this.m_Adventure.m_Animation.transform.localPosition.z);
                    }
                    else
                    {
                        // After the 200 ms return, the root and sprite are reset before idling.
                        base.transform.position = this.m_Pos;
                        this.m_Adventure.m_Animation.transform.localPosition = new Vector3(this.m_Adventure.m_Animation.transform.localPosition.x, 0f, this.m_Adventure.m_Animation.transform.localPosition.z);
                        this.m_Adventure.Idle();
                        UnityEngine.Object.Destroy(this);
                    }
                }
            }
        }
        // Recorded after all branches so the next update compares against this one.
        this.m_lastTime = time;
    }
}
