/*
 * Dodges the adventurer 40 units sideways and back over 0.2 s, then restores its saved position
 * and removes itself.
 */
using UnityEngine;

public class EffectMiss : EffectBase
{
    private Vector3 m_Pos;

    private Vector3 m_Dir;

    protected override void OnStart()
    {
        this.m_Pos = this.m_Adventure.transform.position;
        // An even owner of the attack result moves the adventurer toward +x; an odd owner moves it
        // toward −x.
        bool flag = this.m_Ar.owner % 2 == 0;
        if (flag)
        {
            this.m_Dir = new Vector3(40f, 0f, 0f);
        }
        else
        {
            this.m_Dir = new Vector3(-40f, 0f, 0f);
        }
    }

    protected override void OnUpdate(float time)
    {
        bool flag = time < 0.2f;
        if (flag)
        {
            // The offset peaks at the full 40 units at 0.1 s and returns to 0 at 0.2 s.
            this.m_Adventure.transform.position = this.m_Pos + this.m_Dir * Mathf.Sin(time / 0.2f * 3.14159274f);
        }
        else
        {
            this.m_Adventure.transform.position = this.m_Pos;
            UnityEngine.Object.Destroy(this);
        }
    }
}
