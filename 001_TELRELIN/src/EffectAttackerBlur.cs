/*
 * Leaves fading afterimages along an adventurer's movement. While the spawn window of nParam[0] ms
 * is open, it clones the adventurer's sprite at nParam[1] copies per second, spreading new copies
 * between the last and current positions. Each copy fades over nParam[3] ms and is then hidden.
 * Once both windows have passed the component removes itself, and OnDestroy destroys its copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectAttackerBlur : EffectBase
{
    private List<UISprite> m_Blurs = new List<UISprite>();
    private Vector3 m_Pos;
    protected override void OnStart()
    {
        m_Pos = m_Adventure.m_Animation.transform.position;
    }
    protected override void OnUpdate(float time)
    {
        if (time * 1000.0f <= m_EffectData.nParam[0])
        {
            // Copies due so far minus those already made; e.g. at 0.25 s and 20 per second, 5 are
            // due, so with 3 existing it makes 2.
            int count = (int)(time * m_EffectData.nParam[1]) - m_Blurs.Count;
            for (int i = 0; i < count; ++i)
            {
                UISprite blur = (UISprite)Instantiate(m_Adventure.m_Animation.GetComponent<UISprite>());
                // nParam[2] packs a tint with alpha; the alpha is applied separately and the color
                // is forced opaque.
                blur.alpha = TELRELIN.Utility.NewColor((uint)(m_EffectData.nParam[2])).a;
                blur.color = TELRELIN.Utility.NewColor((uint)(0xff000000 | m_EffectData.nParam[2]));
                blur.transform.parent = m_BattleWnd.m_BattleMainScreen;
                // Places this frame's copies from the current position (i = 0) toward the position
                // recorded on the previous frame.
                blur.transform.position = m_Adventure.m_Animation.transform.position + (m_Pos - m_Adventure.m_Animation.transform.position) * i / (float)count;

                m_Blurs.Add(blur);
            }

            m_Pos = m_Adventure.m_Animation.transform.position;
        }

        float nPower = m_EffectData.nParam[4] / 100.0f;
        if (nPower <= 0)
        {
            nPower = 1.0f;
        }
        for (int i = 0; i < m_Blurs.Count; ++i)
        {
            // Age of copy i, counting it as created at (i+1)/nParam[1] seconds.
            float t = time - (float)(i + 1) / m_EffectData.nParam[1];
            if (t * 1000.0f >= m_EffectData.nParam[3])
            {
                m_Blurs[i].gameObject.SetActive(false);
                continue;
            }
            // Alpha falls from the packed alpha to zero along a curve with exponent nParam[4]/100,
            // or 1 when that is not positive.
            m_Blurs[i].alpha = Mathf.Lerp(0.0f, TELRELIN.Utility.NewColor((uint)(m_EffectData.nParam[2])).a, Mathf.Pow(1.0f - t * 1000.0f / m_EffectData.nParam[3], nPower));
        }

        if (time * 1000.0f >= m_EffectData.nParam[0] + m_EffectData.nParam[3])
        {
            Destroy(this);
        }
    }
    private void OnDestroy()
    {
        for (int i = 0; i < m_Blurs.Count; ++i)
        {
            Destroy(m_Blurs[i].gameObject);
        }
    }
}
