/*
 * Spawns a particle prefab on the battle screen from effect data and exposes its emitter, animator
 * and renderer through the EffectBase overrides. nParam[0] carries both the prefab number, as its
 * absolute value, and mirroring, as its sign. nParam[1] to nParam[3] give the position. OnUpdate
 * removes the component once the emitter object is gone.
 */
using UnityEngine;


/// <summary>
/// 파티클을 보여줍니다.
/// </summary>
public class EffectWorldParticle : EffectBase
{
    private ParticleEmitter m_Particle = null;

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
        // Zero or a positive id means mirrored; a negative id turns mirroring off.
        return m_EffectData.nParam[0] >= 0;
    }

    protected override void OnStart()
    {
        // The prefab number is the absolute value, padded to four digits: -123 and 123 both load
        // Data/par0123/par0123.
        GameObject m_go = GData.dataLoadManager.LoadObject( string.Format( "Data/par{0:0000}/par{0:0000}", Mathf.Abs( m_EffectData.nParam[0] ) ) );
        if ( m_go == null)
        {
            Destroy( this );
            return;
        }

        m_go = (GameObject)GameObject.Instantiate( m_go );
        // Mirrored spawns take ScaleBase as their scale; the others keep unit scale.
        m_go.transform.localScale = IsMirror() ? ScaleBase : UnityEngine.Vector3.one;
        m_go.layer = LayerMask.NameToLayer( "Battle" );
        m_go.AddComponent<ParticleScaler>();
        m_go.SetActive( true );

        m_Particle = m_go.GetComponent<ParticleEmitter>();
        if ( m_Particle == null )
        {
            GameObject.Destroy( m_go );
            GameObject.Destroy( this );
            return;
        }

        ParticleRenderer _renderer = GetParticleRenderer();
        if ( _renderer != null )
        {
            _renderer.maxParticleSize = 2;

            /** 중복으로 인한 알파가 중첩되는 문제 처리 **/
            if ( _renderer.materials.Length == 2 && _renderer.materials[0].name == _renderer.materials[1].name )
            {
                // The extra copy is destroyed and the list is cut to the first material, whose
                // _Intensity is set to 2, one for each stacked copy.
                GameObject.Destroy( _renderer.materials[1] );
                _renderer.materials = new[] { _renderer.materials[0]  };
                _renderer.materials[0].SetFloat( "_Intensity", 2.0f );
            }

            // Three same-named materials collapse the same way, with _Intensity set to 3.
            if ( _renderer.materials.Length == 3 && _renderer.materials[0].name == _renderer.materials[1].name && _renderer.materials[0].name == _renderer.materials[2].name )
            {
                GameObject.Destroy( _renderer.materials[1] );
                GameObject.Destroy( _renderer.materials[2] );
                _renderer.materials = new[] { _renderer.materials[0]  };
                _renderer.materials[0].SetFloat( "_Intensity", 3.0f );
            }

        }

        m_Particle.transform.parent = m_BattleWnd.m_BattleMainScreen;
        // nParam[1] to nParam[3] are multiplied by ScaleBase component by component, so the base
        // scale carries over into the position.
        m_Particle.transform.localPosition = Vector3.Scale( ScaleBase, new Vector3( m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3] ) );
    }

    protected override void OnUpdate(float time)
    {
        // Unity reports a destroyed emitter as null, so this ends the component once the particle
        // object is gone.
        if ( m_Particle == null )
        {
            GameObject.Destroy( this );
        }
    }
}
