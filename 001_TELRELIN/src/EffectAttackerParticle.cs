/*
 * Spawns a particle prefab for an attack and keeps its emitter. When nParam[4] is nonzero, it
 * first checks the attack's defenders. It gives up unless one already holds this result in a buff
 * or is playing a hurt or dead effect. The prefab, chosen by the absolute value of nParam[0], is
 * loaded, cloned and mirrored by the attacker's side. Duplicate materials are merged, and the
 * clone is placed at an offset from the adventurer. The component removes itself once the emitter
 * object is gone.
 */
using UnityEngine;

public class EffectAttackerParticle : EffectBase
{
    private ParticleEmitter m_Particle;
    public override ParticleEmitter GetParticleEmitter()
    {
        return m_Particle;
    }
    public override ParticleAnimator GetParticleAnimator()
    {
        return m_Particle == null ? null : m_Particle.GetComponent<ParticleAnimator>();
    }
    public override ParticleRenderer GetParticleRenderer()
    {
        return m_Particle == null ? null : m_Particle.GetComponent<ParticleRenderer>();
    }
    public override bool IsMirror()
    {
        // A negative nParam[0] turns mirroring off, while its absolute value still selects the
        // prefab.
        return m_EffectData.nParam[0] < 0 ? false : true;
    }
    protected override void OnStart()
    {
        if (m_EffectData.nParam[4] != 0)
        {
            BattleAI.AttackResult ar = m_Ar as BattleAI.AttackResult;
            bool exist = false;
            foreach (int target in ar.defenders)
            {
                AdventurerControll anAdventurer = m_BattleWnd.GetControllByIndex(target);
                if (anAdventurer == null)
                {
                    continue;
                }

                EffectBuff effectBuff = anAdventurer.GetComponent<EffectBuff>();
                // A defender whose buff already lists this result, or that is hurt or dying,
                // counts as hit, so the particle is allowed.
                if (effectBuff != null && effectBuff.m_AttackResults.Contains(m_Ar))
                {
                    exist = true;
                    break;
                }

                if (anAdventurer.GetComponent<EffectHurt>() != null || anAdventurer.GetComponent<EffectDead>() != null)
                {
                    exist = true;
                    break;
                }
            }

            if (!exist)
            {
                Destroy(this);
                return;
            }
        }
        // The id is zero-padded to four digits, e.g. -12 loads Data/par0012/par0012.
        GameObject obj = GData.dataLoadManager.LoadObject(string.Format("Data/par{0:0000}/par{0:0000}", Mathf.Abs(m_EffectData.nParam[0])));
        if (obj == null)
        {
            Destroy(this);
            return;
        }

        obj = (GameObject)Instantiate(obj);
        // Mirrored effects take ScaleBase, so for odd owner indices the clone's x scale is
        // flipped.
        obj.transform.localScale = IsMirror() ? ScaleBase : Vector3.one;
        obj.layer = LayerMask.NameToLayer("Battle");
        obj.AddComponent<ParticleScaler>();
       
        obj.SetActive(true);

        m_Particle = obj.GetComponent<ParticleEmitter>();
        // Without an emitter the clone is useless, so both it and this component are destroyed.
        if (m_Particle == null)
        {
            Destroy(obj);
            Destroy(this);
            return;
        }

        ParticleRenderer particleRenderer = GetParticleRenderer();
        if (particleRenderer != null)
        {
            particleRenderer.maxParticleSize = 2.0f;

            // Two identical materials collapse to the first one, and its _Intensity shader value
            // is set to the copy count (2); the next block does the same for three.
            if (particleRenderer.materials.Length == 2 &&
                particleRenderer.materials[0].name == particleRenderer.materials[1].name)
            {
                Destroy(particleRenderer.materials[1]);
                particleRenderer.materials = new Material[] { particleRenderer.materials[0] };
                particleRenderer.materials[0].SetFloat("_Intensity", 2.0f);
            }

            if (particleRenderer.materials.Length == 3 &&
                particleRenderer.materials[0].name == particleRenderer.materials[1].name &&
                particleRenderer.materials[0].name == particleRenderer.materials[2].name)
            {
                Destroy(particleRenderer.materials[1]);
                Destroy(particleRenderer.materials[2]);
                particleRenderer.materials = new Material[] { particleRenderer.materials[0] };
                particleRenderer.materials[0].SetFloat("_Intensity", 3.0f);
            }
        }

        m_Particle.transform.parent = m_BattleWnd.m_BattleMainScreen;
        // The offset nParam[1..3] is scaled by ScaleBase, so x flips for odd owners; e.g. (50,0,0)
        // becomes (-50,0,0).
        m_Particle.transform.position = m_Adventure.transform.position + Vector3.Scale(ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
    }
    protected override void OnUpdate(float time)
    {
        // Once the particle object has been destroyed, this component has nothing left to track
        // and removes itself.
        if (m_Particle == null)
        {
            Destroy(this);
        }
    }
}
