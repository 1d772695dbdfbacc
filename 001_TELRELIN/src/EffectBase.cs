/*
 * Base for battle effects attached to an adventurer's object. It finds the battle window and
 * adventurer and holds the start back by the effect data's nStartTime milliseconds. Subclasses
 * override OnStart, called once, and OnUpdate, which gets the seconds since that delayed start.
 * They can also override the particle and mirror queries.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour
{
    protected BattleWnd m_BattleWnd;
    protected AdventurerControll m_Adventure;
    protected float m_fStartTime;
    public bool m_bStarted = false;
    public TELRELIN.GameData._EFFECTDATA_ m_EffectData;
    public BattleAI.ActionResult m_Ar;
    public float m_fEnableTime;
    // Use this for initialization
    void Start()
    {
        m_BattleWnd = NGUITools.FindInParents<BattleWnd>(gameObject);
        m_Adventure = GetComponent<AdventurerControll>();
        m_fStartTime = Time.time;
        // With no data or no positive delay, OnStart runs at once inside Start.
        if (m_EffectData == null || m_EffectData.nStartTime <= 0)
        {
            m_bStarted = true;
            OnStart();
        }
    }

    // Update is called once per frame
    void Update()
    {
        float fTime = Time.time - m_fStartTime;
        if (m_EffectData != null)
        {
            // e.g. with nStartTime 500, a frame 0.7 s after Start passes 0.2 s.
            fTime -= m_EffectData.nStartTime / 1000.0f;
        }
        if (!m_bStarted && fTime >= 0.0f)
        {
            m_bStarted = true;
            OnStart();
            // The frame that starts the effect does not also update it.
            return;
        }

        if (fTime >= 0.0f)
        {
            OnUpdate(fTime);
        }
    }

    protected virtual void OnStart()
    {

    }
    protected virtual void OnUpdate(float time)
    {

    }

    public virtual ParticleEmitter GetParticleEmitter()
    {
        return null;
    }
    public virtual ParticleAnimator GetParticleAnimator()
    {
        return null;
    }
    public virtual ParticleRenderer GetParticleRenderer()
    {
        return null;
    }
    public virtual bool IsMirror()
    {
        return true;
    }

    public Vector3 ScaleBase
    {
        get
        {
            // Even owner indices keep x unchanged, and odd ones scale x by -1 to mirror the
            // effect.
            if (m_Ar.owner % 2 == 0)
            {
                return new Vector3(1.0f, 1.0f, 1.0f);
            }
            return new Vector3(-1.0f, 1.0f, 1.0f);
        }
    }
}
