/*
 * Spawns a particle prefab chosen by nParam[0] next to the adventurer, once the same buff gate as
 * the other defender effects passes. OnStart loads, clones, configures and places the emitter
 * under the battle screen. The Get overrides expose that emitter and its sibling components to the
 * base class. OnUpdate removes the component once the emitter object no longer exists. The sign of
 * nParam[0] selects mirroring and its absolute value selects the resource.
 */
using UnityEngine;

public class EffectDefenderParticle : EffectBase
{
    private ParticleEmitter m_Particle;

    public override ParticleEmitter GetParticleEmitter()
    {
        return this.m_Particle;
    }

    public override ParticleAnimator GetParticleAnimator()
    {
        // Null until OnStart has found an emitter; otherwise read from the emitter's own
        // GameObject.
        return (this.m_Particle == null) ? null : this.m_Particle.GetComponent<ParticleAnimator>();
    }

    public override ParticleRenderer GetParticleRenderer()
    {
        return (this.m_Particle == null) ? null : this.m_Particle.GetComponent<ParticleRenderer>();
    }

    public override bool IsMirror()
    {
        // Zero and positive ids mirror; negative ids do not.
        return this.m_EffectData.nParam[0] >= 0;
    }

    protected override void OnStart()
    {
        // With nParam[4] set on a target that is neither hurt nor dead, the effect survives only
        // if an EffectBuff here holds this attack result.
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
        // The path uses the absolute id padded to four digits: -12 loads Data/par0012/par0012
        // unmirrored, while 12 loads the same asset mirrored.
        GameObject gameObject = GData.dataLoadManager.LoadObject(string.Format("Data/par{0:0000}/par{0:0000}", Mathf.Abs(this.m_EffectData.nParam[0])));
        bool flag3 = gameObject == null;
        if (flag3)
        {
            UnityEngine.Object.Destroy(this);
        }
        else
        {
            gameObject = (GameObject)UnityEngine.Object.Instantiate(gameObject);
            // Mirrored clones take ScaleBase; others keep unit scale.
            gameObject.transform.localScale = ((!this.IsMirror()) ? Vector3.one : base.ScaleBase);
            gameObject.layer = LayerMask.NameToLayer("Battle");
            gameObject.AddComponent<ParticleScaler>();
            gameObject.SetActive(true);
            // Without an emitter the clone has no use here, so both the clone and this component
            // are destroyed.
            this.m_Particle = gameObject.GetComponent<ParticleEmitter>();
            bool flag4 = this.m_Particle == null;
            if (flag4)
            {
                UnityEngine.Object.Destroy(gameObject);
                UnityEngine.Object.Destroy(this);
            }
            else
            {
                ParticleRenderer particleRenderer = this.GetParticleRenderer();
                bool flag5 = particleRenderer != null;
                if (flag5)
                {
                    particleRenderer.maxParticleSize = 2f;
                    // Two or three materials with the same name are collapsed into the first one,
                    // and the number merged (2 or 3) is written to the shader's _Intensity value
                    // instead.
                    bool flag6 = particleRenderer.materials.Length == 2 && particleRenderer.materials[0].name == particleRenderer.materials[1].name;
                    if (flag6)
                    {
                        UnityEngine.Object.Destroy(particleRenderer.materials[1]);
                        particleRenderer.materials = new Material[]
                        {
                            particleRenderer.materials[0]
                        };
                        particleRenderer.materials[0].SetFloat("_Intensity", 2f);
                    }
                    bool flag7 = particleRenderer.materials.Length == 3 && particleRenderer.materials[0].name == particleRenderer.materials[1].name && particleRenderer.materials[0].name == particleRenderer.materials[2].name;
                    if (flag7)
                    {
                        UnityEngine.Object.Destroy(particleRenderer.materials[1]);
                        UnityEngine.Object.Destroy(particleRenderer.materials[2]);
                        particleRenderer.materials = new Material[]
                        {
                            particleRenderer.materials[0]
                        };
                        particleRenderer.materials[0].SetFloat("_Intensity", 3f);
                    }
                }
                // Parented to the battle screen rather than to this object. The position is the
                // adventurer's position plus the nParam[1..3] offset, scaled per axis by
                // ScaleBase.
                this.m_Particle.transform.parent = this.m_BattleWnd.m_BattleMainScreen;
                this.m_Particle.transform.position = this.m_Adventure.transform.position + Vector3.Scale(base.ScaleBase, new Vector3((float)this.m_EffectData.nParam[1], (float)this.m_EffectData.nParam[2], (float)this.m_EffectData.nParam[3]));
            }
        }
    }

    protected override void OnUpdate(float time)
    {
        // Unity reports a destroyed object as null, so this catches the emitter being removed
        // elsewhere.
        bool flag = this.m_Particle == null;
        if (flag)
        {
            UnityEngine.Object.Destroy(this);
        }
    }
}
