/*
 * Floats a damage, heal or "Miss" label above the adventurer for half a second, cloned from the
 * battle window's cached HP label. OnStart chooses the text, colour and size from the attack
 * result type and staggers labels that share an object. OnUpdate raises and fades the label, and
 * OnDestroy removes the clone.
 */
using UnityEngine;

public class EffectJumpHP : EffectBase
{
    private UILabel m_Text;

    private Vector3 m_JumpStart = new Vector3(0f, 100f, -1f);

    private Vector3 m_JumpEnd = new Vector3(0f, 180f, -1f);

    protected override void OnStart()
    {
        this.m_Text = (UILabel)UnityEngine.Object.Instantiate(this.m_BattleWnd.m_CachedHP);
        // Parented to this object, so the label follows the adventurer.
        this.m_Text.transform.parent = base.transform;
        this.m_Text.transform.localPosition = this.m_JumpStart;
        this.m_Text.gameObject.SetActive(true);
        bool flag = this.m_Ar is BattleAI.MissResult;
        if (flag)
        {
            this.m_Text.text = "Miss";
        }
        else
        {
            bool flag2 = this.m_Ar is BattleAI.HPResult;
            if (flag2)
            {
                // Positive deltas show green, negative red, and zero or non-HP results white.
                // Critical hits are enlarged 1.5 times in x and y.
                this.m_Text.text = (this.m_Ar as BattleAI.HPResult).delta.ToString();
            }
            else
            {
                UnityEngine.Object.Destroy(this);
            }
        }
        BattleAI.HPResult hPResult = this.m_Ar as BattleAI.HPResult;
        bool flag3 = hPResult != null && hPResult.critical;
        if (flag3)
        {
            this.m_Text.transform.localScale = Vector3.Scale(this.m_Text.transform.localScale, new Vector3(1.5f, 1.5f, 1f));
        }
        bool flag4 = hPResult == null || hPResult.delta == 0;
        if (flag4)
        {
            this.m_Text.color = Color.white;
        }
        else
        {
            bool flag5 = hPResult.delta > 0;
            if (flag5)
            {
                this.m_Text.color = TELRELIN.Utility.NewColor(82, 254, 84, 255);
            }
            else
            {
                this.m_Text.color = TELRELIN.Utility.NewColor(255, 56, 63, 255);
            }
        }
        EffectJumpHP[] components = base.GetComponents<EffectJumpHP>();
        int i;
        for (i = 0; i < components.Length; i++)
        {
            bool flag6 = components[i] == this;
            if (flag6)
            {
                break;
            }
        }
        // Adds 0.2 to m_fStartTime for each EffectJumpHP that comes earlier on this object; the
        // third one gets 0.4.
        this.m_fStartTime += (float)i * 0.2f;
        // Hidden until the first update sets alpha.
        this.m_Text.alpha = 0f;
    }

    protected override void OnUpdate(float time)
    {
        // sin(pi × t/0.8) only reaches about 0.92 by the 0.5 s end, so the label rises past its
        // peak at 0.4 s and then sinks slightly.
        this.m_Text.transform.localPosition = Vector3.Lerp(this.m_JumpStart, this.m_JumpEnd, Mathf.Sin(time / 0.8f * 3.14159274f));
        // Alpha falls from 1 to 0 over 0.5 s but stays high early on: at 0.25 s it is 0.5^0.4 ≈
        // 0.76.
        this.m_Text.alpha = Mathf.Pow(1f - time / 0.5f, 0.4f);
        bool flag = time >= 0.5f;
        if (flag)
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    private void OnDestroy()
    {
        bool flag = this.m_Text != null;
        if (flag)
        {
            UnityEngine.Object.Destroy(this.m_Text.gameObject);
        }
    }
}
