/*
 * Shakes the battle screen for nParam[0] milliseconds by adding sine offsets to its saved
 * position, then restores that position and removes itself.
 */
using UnityEngine;

public class EffectEarthQuake : EffectBase
{
    private Vector3 m_Pos;

    protected override void OnStart()
    {
        this.m_Pos = this.m_BattleWnd.m_BattleMainScreen.position;
    }

    protected override void OnUpdate(float time)
    {
        bool flag = time * 1000f > (float)this.m_EffectData.nParam[0];
        if (flag)
        {
            this.m_BattleWnd.m_BattleMainScreen.position = this.m_Pos;
            UnityEngine.Object.Destroy(this);
        }
        else
        {
            // The x amplitude is nParam[1] with nParam[3] half-waves over the duration; the y
            // amplitude is nParam[2] with nParam[4] half-waves. nParam[3]=4 gives two full
            // side-to-side cycles.
            float d = Mathf.Sin(time * 1000f / (float)this.m_EffectData.nParam[0] * 3.14159274f * (float)this.m_EffectData.nParam[3]) * (float)this.m_EffectData.nParam[1];
            float d2 = Mathf.Sin(time * 1000f / (float)this.m_EffectData.nParam[0] * 3.14159274f * (float)this.m_EffectData.nParam[4]) * (float)this.m_EffectData.nParam[2];
            this.m_BattleWnd.m_BattleMainScreen.position = this.m_Pos + new Vector3(d, d2, 0f);
        }
    }
}
