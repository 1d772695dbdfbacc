/*
 * Animates a drop sprite cloned from the battle window's cached drop over a fixed 1.8 second
 * timeline and updates the window's drop counter. OnStart clones and halves the sprite, records
 * its path and scales, and plays a sound. OnUpdate derives alpha, position, squash, spin and
 * counter scale from elapsed seconds. OnDestroy restores the counter's scale and removes the
 * clone.
 */
using UnityEngine;

public class EffectDrop : EffectBase
{
    private UISprite m_Drop;

    private Vector3 m_PosBegin;

    private Vector3 m_PosEnd;

    private Vector3 m_Scale;

    private Vector3 m_TextScale;

    protected override void OnStart()
    {
        this.m_Drop = (UISprite)UnityEngine.Object.Instantiate(this.m_BattleWnd.m_CachedDrop);
        this.m_Drop.transform.parent = this.m_BattleWnd.m_BattleMainScreen;
        this.m_Drop.transform.position = this.m_Adventure.transform.position;
        this.m_Drop.alpha = 0f;
        this.m_Drop.gameObject.layer = base.gameObject.layer;
        this.m_Drop.gameObject.SetActive(true);
        this.m_PosBegin = this.m_Adventure.transform.position;
        this.m_PosEnd = this.m_Adventure.transform.position + Vector3.up * 200f;
        // m_Scale is taken after halving, so the landing squash works from the halved size.
        this.m_Drop.transform.localScale = this.m_Drop.transform.localScale / 2f;
        this.m_Scale = this.m_Drop.transform.localScale;
        this.m_TextScale = this.m_BattleWnd.m_DropText.transform.localScale;
        AudioClip audioClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/EggDrop");
        bool flag = audioClip != null;
        if (flag)
        {
            NGUITools.PlaySound(audioClip);
        }
    }

    protected override void OnUpdate(float time)
    {
        // Alpha fades in over 0–0.6 s, holds until 1.5 s, then fades out to 0 at 1.8 s, when the
        // effect ends.
        bool flag = time < 0.6f;
        if (flag)
        {
            this.m_Drop.alpha = time / 0.6f;
        }
        else
        {
            bool flag2 = time > 1.5f;
            if (flag2)
            {
                this.m_Drop.alpha = 1f - (time - 1.5f) / 0.3f;
            }
            else
            {
                this.m_Drop.alpha = 1f;
            }
        }
        bool flag3 = time < 1f;
        if (flag3)
        {
            // The phase runs from pi/4 to pi over the first second. The sprite starts about 71% of
            // the way up (≈141 units), peaks at 200 units at 1/3 s and lands back on the start at
            // 1 s.
            this.m_Drop.transform.position = Vector3.Lerp(this.m_PosBegin, this.m_PosEnd, Mathf.Sin(time / 1f * 3f * 3.14159274f / 4f + 0.7853982f));
        }
        else
        {
            this.m_Drop.transform.position = this.m_PosBegin;
        }
        bool flag4 = time > 1f && time < 1.4f;
        if (flag4)
        {
            // Landing squash: y scale dips to 0.6 at 1.1 s and 1.3 s and returns to 1 at 1.2 s and
            // 1.4 s, giving two bounces.
            this.m_Drop.transform.localScale = Vector3.Scale(this.m_Scale, new Vector3(1f, 1f - Mathf.Abs(Mathf.Sin((time - 1f) / 0.2f * 3.14159274f)) * 0.4f, 1f));
        }
        else
        {
            this.m_Drop.transform.localScale = this.m_Scale;
        }
        bool flag5 = time < 1f;
        if (flag5)
        {
            // At 720 degrees per second, the sprite makes two full turns before landing.
            this.m_Drop.transform.rotation = Quaternion.Euler(0f, 0f, time * 720f);
        }
        else
        {
            this.m_Drop.transform.rotation = Quaternion.identity;
        }
        bool flag6 = time < 0.6f;
        if (flag6)
        {
            // Between 0.3 and 0.6 s, the counter icon is shown and the text is set to the current
            // number of drops.
            bool flag7 = time > 0.3f;
            if (flag7)
            {
                this.m_BattleWnd.m_DropSprite.gameObject.SetActive(true);
                this.m_BattleWnd.m_DropText.text = "X " + this.m_BattleWnd.m_BattleAI.m_Drops.Count;
            }
            // The cosine of 4 pi times progress flips the text's x scale through two full cycles
            // in 0.6 s, ending at normal width.
            this.m_BattleWnd.m_DropText.transform.localScale = Vector3.Scale(this.m_TextScale, new Vector3(Mathf.Cos(time / 0.6f * 4f * 3.14159274f), 1f, 1f));
        }
        else
        {
            this.m_BattleWnd.m_DropText.transform.localScale = this.m_TextScale;
            this.m_BattleWnd.m_DropText.transform.localScale = Vector3.Scale(this.m_TextScale, new Vector3(1f, 1f, 1f));
        }
        bool flag8 = time >= 1.8f;
        if (flag8)
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // Restores the counter scale even if the effect ends mid-flip.
        this.m_BattleWnd.m_DropText.transform.localScale = this.m_TextScale;
        bool flag = this.m_Drop != null;
        if (flag)
        {
            UnityEngine.Object.Destroy(this.m_Drop.gameObject);
        }
    }
}
