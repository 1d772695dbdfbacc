/*
 * Plays the skill-refresh effect: a glow on the background, a star burst on the star sprite, and
 * five stars that fly along curved paths to a point below this object, after which the icons fade
 * in. OnStart spawns the particles and picks each flying star's curve. OnUpdate moves and fades
 * everything by elapsed time, then destroys all of it, including this component, at 1.3 seconds.
 * When m_OnlyStar is set, only the star burst plays and the end comes at 0.8 seconds.
 */
using System;
using UnityEngine;


/// <summary>
/// cosmos 에서 Skill 재 사용되는 Effect 표현
/// </summary>
public class EffectSkillReset : EffectBase
{
    public UISprite[]       m_Icon          = null;
    public UISprite         m_Background    = null;
    public UISprite         m_StarSprite    = null;

    /// <summary>
    /// When true, only the star-sprite burst plays and the timeline ends at 0.8 seconds.
    /// </summary>
    public bool             m_OnlyStar      = false;

    private ParticleRenderer    m_Refresh   = null;
    private ParticleRenderer    m_Star1     = null;
    private ParticleRenderer    m_Star1Only     = null;
    private ParticleRenderer[]  m_Star2     = null;

    /// <summary>
    /// Shared start and end points of every flying star's curve; m_Pos1 holds one control point per
    /// star.
    /// </summary>
    private Vector3         m_Pos0          = Vector3.zero;
    private Vector3         m_Pos2          = Vector3.zero;

    private Vector3[]       m_Pos1          = null;

    protected override void OnStart()
    {
        if ( m_OnlyStar == false )
        {
            m_Refresh       = ( (GameObject)Instantiate( GData.dataLoadManager.LoadObject("Data/par6190/par6190") ) ).GetComponent<ParticleRenderer>();
            m_Refresh.transform.parent    = m_Background.transform;
            m_Refresh.transform.position  = m_Background.transform.position + UnityEngine.Vector3.back;
            m_Refresh.transform.localScale = m_Refresh.transform.localScale * 1.1f;
            m_Refresh.gameObject.AddComponent<ParticleScaler>();
            m_Refresh.gameObject.layer = gameObject.layer;
            m_Refresh.gameObject.SetActive( true );

            m_Star1         = ( (GameObject)Instantiate( GData.dataLoadManager.LoadObject("Data/par6191/par6191") ) ).GetComponent<ParticleRenderer>();
            m_Star1.transform.parent      = m_StarSprite.transform;
            m_Star1.transform.position    = m_StarSprite.transform.position + UnityEngine.Vector3.back;
            m_Star1.gameObject.AddComponent<ParticleScaler>();
            m_Star1.gameObject.layer = gameObject.layer;
            m_Star1.gameObject.SetActive( true );
        }
        else
        {
            m_Star1Only         = ( (GameObject)Instantiate( GData.dataLoadManager.LoadObject("Data/par6191/par6191") ) ).GetComponent<ParticleRenderer>();
            m_Star1Only.transform.parent      = m_StarSprite.transform;
            m_Star1Only.transform.position    = m_StarSprite.transform.position + UnityEngine.Vector3.back;
            m_Star1Only.gameObject.AddComponent<ParticleScaler>();
            m_Star1Only.gameObject.layer = gameObject.layer;
            m_Star1Only.gameObject.SetActive( true );
        }

        if ( m_OnlyStar == false )
        {
            m_Star2         = new ParticleRenderer[5];
            m_Pos1          = new Vector3[5];

            for ( int i = 0; i < 5; i ++ )
            {
                m_Star2[i]      = ( (GameObject)Instantiate( GData.dataLoadManager.LoadObject("Data/par6189/par6189") ) ).GetComponent<ParticleRenderer>();
                m_Star2[i].transform.parent   = m_StarSprite.transform;
                m_Star2[i].transform.position = m_StarSprite.transform.position + UnityEngine.Vector3.back;
                m_Star2[i].gameObject.AddComponent<ParticleScaler>();
                m_Star2[i].gameObject.layer = gameObject.layer;
                m_Star2[i].gameObject.SetActive( true );

                m_Pos1[i]       = Vector3.zero;
            }

            // The start is where the stars spawn, on the star sprite; the end is 100 units below
            // this object.
            m_Pos0          = m_Star2[0].transform.position;
            m_Pos2          = base.transform.position + Vector3.down * (100);

            for ( int i = 0; i < 5; ++ i )
            {
                // Each control point starts 30% of the way from start to end.
                m_Pos1[i]   = Vector3.Lerp( m_Pos0, m_Pos2, 0.3f );
            }

            // Turns the start-to-end vector into its perpendicular in the XY plane, (dy, -dx, 0).
            // A straight drop of (0, -100, 0) gives (-100, 0, 0), which normalizes to (-1, 0, 0).
            Vector3 _diff = m_Pos2 - m_Pos0;
            _diff.z = - _diff.x;
            _diff.x = _diff.y;
            _diff.y = _diff.z;
            _diff.z = 0;

            _diff.Normalize();

            for ( int i = 0; i < 5; ++ i )
            {
                // Pushing each control point sideways by a random amount in [-400, 400] bows each
                // star's path differently.
                m_Pos1[i]   += _diff * UnityEngine.Random.Range( - (400f), (400f) );
            }
        }
    }

    protected override void OnUpdate( float time )
    {
        if ( m_OnlyStar == false )
        {
            if ( time <= 0.5f )
            {
                // Cubic easing over the 0 to 0.5 second window. At time 0.25 the curve parameter
                // is 0.5 cubed, 0.125, so the stars start slow and speed up.
                float _time = Mathf.Pow( time / 0.5f, 3f );
                for ( int i = 0; i < 5; ++ i )
                {
                    // Quadratic Bezier through start, control point and end: parameter 0 gives the
                    // start and parameter 1 gives the end.
                    Vector3 _v = ( 1f - _time ) * ( 1f - _time ) * m_Pos0 + 2 * ( 1f - _time ) * _time * m_Pos1[i] + _time * _time * m_Pos2;

                    if ( m_Star2 != null && i < m_Star2.Length )
                        m_Star2[i].transform.position = _v;
                }
            }
            else
            {
                // After 0.5 seconds the stars stay at the end point with emission stopped.
                for ( int i = 0; i < 5; ++ i )
                {
                    if ( m_Star2 != null && i < m_Star2.Length )
                    {
                        m_Star2[i].transform.position = m_Pos2;
                        m_Star2[i].GetComponent<ParticleEmitter>().emit = false;
                    }
                }
            }

            if ( time > 0.5f )
            {
                // The glow stays hidden until the stars arrive. Icon alpha then climbs from 0 at
                // 0.5 seconds to 1 at 1.3 seconds.
                m_Refresh.enabled  = true;

                foreach ( UISprite icon in m_Icon )
                    icon.alpha     = (time - 0.5f) / 0.8f;
            }
            else
            {
                m_Refresh.enabled = false;
            }

            if ( time < 1.3f )
                return;
        }
        else
        {
            if ( time < 0.8f )
                return;
        }

        // Cleanup runs once the timeline ends; the null checks cover particles that the current
        // mode did not create.
        if ( m_Refresh != null )
        {
            GameObject.Destroy( m_Refresh.gameObject );
        }

        if ( m_Star1 != null )
        {
            GameObject.Destroy( m_Star1.gameObject );
        }

        if ( m_Star1Only != null )
        {
            GameObject.Destroy( m_Star1Only.gameObject );
        }

        for ( int i = 0; i < 5; ++ i )
        {
            if ( m_Star2 != null && i < m_Star2.Length )
            {
                if ( m_Star2[i] != null )
                    GameObject.Destroy( m_Star2[i].gameObject );
            }
        }

        GameObject.Destroy( this );
    }

    private void OnDestroy()
    {
    }
}
