/*
 * Plays the same 1.8 s timeline as the normal drop, but with the boss drop sprite and a resting
 * point 50 units to the right of the adventurer. OnStart clones the sprite and plays the sound.
 * OnUpdate handles the per-frame fade, arc, squash, spin and counter flip. OnDestroy removes the
 * clone and resets the counter scale.
 */
using UnityEngine;

public class EffectDropBoss : EffectBase
{
    private UISprite m_Drop;

    private Vector3 m_PosBegin;

    private Vector3 m_PosEnd;

    private Vector3 m_Scale;

    private Vector3 m_TextScale;

    protected override void OnStart()
    {
        this.m_Drop = (UISprite)UnityEngine.Object.Instantiate(this.m_BattleWnd.m_CachedDropBoss);
        this.m_Drop.transform.parent = this.m_BattleWnd.m_BattleMainScreen;
        this.m_Drop.transform.position = this.m_Adventure.transform.position;
        this.m_Drop.alpha = 0f;
        this.m_Drop.gameObject.layer = base.gameObject.layer;
        this.m_Drop.gameObject.SetActive(true);
        // The end point is not shifted, so the arc also drifts 50 units sideways as it rises and
        // lands back on the offset start.
        this.m_PosBegin = this.m_Adventure.transform.position + new Vector3(50f, 0f, 0f);
        this.m_PosEnd = this.m_Adventure.transform.position + Vector3.up * 200f;
        // Halved before m_Scale is taken, so the squash works from the halved size.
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
        // Fades in over 0–0.6 s, stays full until 1.5 s, then fades out, reaching 0 at 1.8 s.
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
            // The phase runs from pi/4 to pi: the sprite begins about 71% up, tops out at 1/3 s
            // and lands at 1 s.
            this.m_Drop.transform.position = Vector3.Lerp(this.m_PosBegin, this.m_PosEnd, Mathf.Sin(time / 1f * 3f * 3.14159274f / 4f + 0.7853982f));
        }
        else
        {
            this.m_Drop.transform.position = this.m_PosBegin;
        }
        bool flag4 = time > 1f && time < 1.4f;
        if (flag4)
        {
            // Y scale dips to 0.6 at 1.1 s and 1.3 s, then is restored from m_Scale after 1.4 s.
            this.m_Drop.transform.localScale = Vector3.Scale(this.m_Scale, new Vector3(1f, 1f - Mathf.Abs(Mathf.Sin((time - 1f) / 0.2f * 3.14159274f)) * 0.4f, 1f));
        }
        else
        {
            this.m_Drop.transform.localScale = this.m_Scale;
        }
        bool flag5 = time < 1f;
        if (flag5)
        {
            // Two full turns during the one-second flight.
            this.m_Drop.transform.rotation = Quaternion.Euler(0f, 0f, time * 720f);
        }
        else
        {
            this.m_Drop.transform.rotation = Quaternion.identity;
        }
        bool flag6 = time < 0.6f;
        if (flag6)
        {
            // From 0.3 s on, the counter is shown and refreshed with the drop count.
            bool flag7 = time > 0.3f;
            if (flag7)
            {
                this.m_BattleWnd.m_DropSprite.gameObject.SetActive(true);
                this.m_BattleWnd.m_DropText.text = "X " + this.m_BattleWnd.m_BattleAI.m_Drops.Count;
            }
            // The x scale follows a cosine over two cycles, briefly mirroring the text and ending
            // at full width at 0.6 s.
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
        bool flag = this.m_Drop != null;
        if (flag)
        {
            UnityEngine.Object.Destroy(this.m_Drop.gameObject);
        }
        this.m_BattleWnd.m_DropText.transform.localScale = this.m_TextScale;
    }
}
