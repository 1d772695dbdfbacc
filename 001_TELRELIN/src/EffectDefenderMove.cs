/*
 * Slides a defender's transform toward an offset from where it stood when the component was added,
 * then puts it back. Awake records the resting position. OnStart picks the start and target points
 * and keeps only the newest started mover. OnUpdate interpolates over nParam[0] milliseconds and
 * then destroys the component.
 */
using UnityEngine;

public class EffectDefenderMove : EffectBase
{
    private Vector3 m_BackupPos;

    private Vector3 m_From;

    private Vector3 m_To;

    private void Awake()
    {
        this.m_BackupPos = base.transform.position;
    }

    protected override void OnStart()
    {
        // When nParam[4] is set and the object is neither hurt nor dead, the effect runs only if
        // an EffectBuff here lists this attack result; otherwise the component removes itself.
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
        this.m_From = base.transform.position;
        // The offset nParam[1..3] is multiplied per axis by ScaleBase; for example, ScaleBase
        // (-1,1,1) with params (30,10,0) gives rest + (-30,10,0).
        this.m_To = this.m_BackupPos + Vector3.Scale(base.ScaleBase, new Vector3((float)this.m_EffectData.nParam[1], (float)this.m_EffectData.nParam[2], (float)this.m_EffectData.nParam[3]));
        // Older movers that have already started are destroyed, so only the newest one drives the
        // position.
        foreach (EffectDefenderMove current in base.GetComponents<EffectDefenderMove>())
        {
            bool flag3 = current != this && current.m_bStarted;
            if (flag3)
            {
                UnityEngine.Object.Destroy(current);
            }
        }
    }

    protected override void OnUpdate(float time)
    {
        // nParam[0] is in milliseconds against time in seconds; nParam[0]=200 at time 0.1 gives a
        // lerp factor of 0.5, and nParam[0]=0 jumps straight to the end.
        bool flag = time * 1000f < (float)this.m_EffectData.nParam[0];
        if (flag)
        {
            base.transform.position = Vector3.Lerp(this.m_From, this.m_To, time * 1000f / (float)this.m_EffectData.nParam[0]);
        }
        else
        {
            base.transform.position = this.m_To;
        }
        bool flag2 = time * 1000f >= (float)this.m_EffectData.nParam[0];
        if (flag2)
        {
            EffectDefenderMove[] components = base.GetComponents<EffectDefenderMove>();
            // Only the last remaining mover returns the defender to rest. If a reborn effect is
            // present, it also hides the defender by zeroing its scale.
            bool flag3 = components.Length == 1 && components[0] == this;
            if (flag3)
            {
                base.transform.position = this.m_BackupPos;
            }
            bool flag4 = components.Length == 1 && components[0] == this && base.GetComponent<EffectDefenderReborn>() != null;
            if (flag4)
            {
                base.transform.localScale = Vector3.zero;
            }
            UnityEngine.Object.Destroy(this);
        }
    }
}
