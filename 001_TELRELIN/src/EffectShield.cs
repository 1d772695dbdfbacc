/*
 * Shows shield particles for a shield result, with one set per decimal digit of the shield count.
 * OnEnable runs each time the component is enabled. It stops emission on any particles from the
 * previous showing and moves them into m_GC, rebuilds the three renderer arrays to the digit
 * count, and spawns new particles for the current result. OnUpdate fades the live renderers in
 * over the first 0.8 seconds and destroys the retired ones once the fade ends. It removes the
 * component when nothing is left to show or when told to, and OnDestroy then tears down every
 * object this component created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 무적 Effect 를 보여줍니다.
/// </summary>
public class EffectShield : EffectBase
{
    public HashSet<BattleAI.ActionResult> m_AttackResults = new HashSet<BattleAI.ActionResult>();

    /// <summary>
    /// Renderer arrays indexed by digit position, left to right. m_Shield holds the main particle
    /// for each digit. m_Shield2 is a second boss-only layer at the same spot. m_Shield3 is a
    /// boss-only particle on the adventurer, used for the last digit only.
    /// </summary>
    ParticleRenderer[] m_Shield = null;
    ParticleRenderer[] m_Shield2 = null;
    ParticleRenderer[] m_Shield3 = null;
    UISprite m_ShieldFrame = null;
    /// <summary>
    /// Renderers retired by OnEnable with emission stopped, so their live particles can finish.
    /// They are destroyed when OnUpdate passes 0.8 seconds, or in OnDestroy.
    /// </summary>
    List<ParticleRenderer> m_GC = new List<ParticleRenderer>();

    /// <summary>
    /// Set from outside to make the next OnUpdate remove this component, which through OnDestroy
    /// also removes all its particles.
    /// </summary>
    public bool m_canDestroy = false;

    protected override void OnUpdate( float time )
    {
        // Stays true only if every array is null or holds only null entries, meaning no shield is
        // on screen.
        bool bShouldDestroy = true;

        // Alpha ramps linearly to full over 0.8 seconds: at time 0.4 it is 0.5, and after 0.8 the
        // color is plain white.
        Color _color = time > 0.8f ? Color.white : new Color( 1f, 1f, 1f, time / 0.8f );
        if ( m_Shield != null )
        {
            for ( int i = 0; i < m_Shield.Length; i ++ )
            {
                if ( m_Shield[i] == null ) continue;
                m_Shield[i].material.color = _color;
                bShouldDestroy = false;
            }
        }

        if ( m_Shield2 != null )
        {
            for ( int i = 0; i < m_Shield2.Length; i ++ )
            {
                if ( m_Shield2[i] == null ) continue;
                m_Shield2[i].material.color = _color;
                bShouldDestroy = false;
            }
        }

        if ( m_Shield3 != null )
        {
            for ( int i = 0; i < m_Shield3.Length; i ++ )
            {
                if ( m_Shield3[i] == null ) continue;
                m_Shield3[i].material.color = _color;
                bShouldDestroy = false;
            }
        }

        // Once the fade is over, the previous showing's particles have had time to die out, so
        // they are destroyed and the list is emptied.
        if ( time > 0.8f )
        {
            foreach ( ParticleRenderer _gc in m_GC )
            {
                if ( _gc != null )
                    GameObject.Destroy( _gc.gameObject );
            }

            m_GC.Clear();

            // When the owner also carries an EffectDead component, the shield is removed after the
            // fade even if renderers remain.
            if ( GetComponent<EffectDead>() )
            {
                bShouldDestroy = true;
            }
        }

        if ( m_canDestroy )
        {
            GameObject.Destroy( this );
        }

        // Destroying only the component is enough, because OnDestroy destroys the particle objects
        // it holds.
        if ( bShouldDestroy )
            GameObject.Destroy( this );
    }

    private void OnEnable()
    {
        // Resetting the start time on every enable makes each new shield result replay the
        // fade-in.
        m_fStartTime = Time.time;

        if ( m_BattleWnd == null )
            m_BattleWnd = NGUITools.FindInParents<BattleWnd>( gameObject );

        if ( m_Adventure == null )
            m_Adventure = GetComponent<AdventurerControll>();

        // Only shield results are drawn; for any other result the method returns before touching
        // the existing particles.
        BattleAI.CosmosShieldResult cSR = m_Ar as BattleAI.CosmosShieldResult;

        if ( cSR == null )
            return;

        int nShield = cSR.nShields;
        bool bIsBoss = cSR.bBoss;

        List<int> kNumList = new List<int>();

        List<int> kDelNumList = new List<int>();

        // Splits the count into decimal digits, lowest first. A count of zero or below gives no
        // digits. For 312, kDelNumList becomes 2, 1, 3.
        while ( nShield > 0 )
        {
            kDelNumList.Add( nShield % 10 );
            nShield = nShield / 10;
        }

        // Reversing puts the digits in reading order, so 312 yields 3, 1, 2 and index 0 is the
        // leftmost digit.
        for ( int i = kDelNumList.Count - 1; i >= 0; -- i )
        {
            kNumList.Add( kDelNumList[i] );
        }

        // Every particle from the previous showing stops emitting and moves to m_GC, so old
        // shields fade out while the new ones appear.
        if ( m_Shield != null )
        {
            for ( int i = 0; i < m_Shield.Length; i ++ )
            {
                if ( m_Shield[i] != null )
                {
                    m_Shield[i].GetComponent<ParticleEmitter>().emit = false;

                    m_GC.Add( m_Shield[i] );
                    m_Shield[i] = null;
                }
            }
        }

        if ( m_Shield2 != null )
        {
            for ( int i = 0; i < m_Shield2.Length; i ++ )
            {
                if ( m_Shield2[i] != null )
                {
                    m_Shield2[i].GetComponent<ParticleEmitter>().emit = false;

                    m_GC.Add( m_Shield2[i] );
                    m_Shield2[i] = null;
                }
            }
        }

        if ( m_Shield3 != null )
        {
            for ( int i = 0; i < m_Shield3.Length; i ++ )
            {
                if ( m_Shield3[i] != null )
                {
                    m_Shield3[i].GetComponent<ParticleEmitter>().emit = false;

                    m_GC.Add( m_Shield3[i] );
                    m_Shield3[i] = null;
                }
            }
        }

        if ( m_ShieldFrame != null )
            GameObject.Destroy( m_ShieldFrame.gameObject );

        // Fresh arrays with one null slot per digit. For a non-boss, only the last slot of
        // m_Shield gets filled below.
        m_Shield             = new ParticleRenderer[kNumList.Count];
        m_Shield2            = new ParticleRenderer[kNumList.Count];
        m_Shield3            = new ParticleRenderer[kNumList.Count];

        string _path         = string.Empty;
        string _path2        = string.Empty;
        string _path3        = string.Empty;

        // Bosses get a frame sprite instantiated from the battle window's cached sprite. It is
        // parented beside the adventurer at (-205, 150, -15). When there are no digits, no new
        // frame is created.
        if ( bIsBoss )
        {
            if ( kNumList.Count == 0 )
            {
                if ( m_ShieldFrame != null )
                    GameObject.Destroy( m_ShieldFrame.gameObject );
            }
            else
            {
                if ( m_ShieldFrame == null )
                {
                    m_ShieldFrame = (UISprite)Instantiate( m_BattleWnd.m_CachedShieldBlue );
                }
                else if ( m_ShieldFrame != null )
                {
                    GameObject.Destroy( m_ShieldFrame.gameObject );
                    m_ShieldFrame = (UISprite)Instantiate( m_BattleWnd.m_CachedShieldBlue );
                }

                if ( m_ShieldFrame != null )
                {
                    m_ShieldFrame.transform.parent = m_Adventure.transform.parent.transform;
                    m_ShieldFrame.transform.localPosition = new Vector3( -205, 150, -15 );
                    m_ShieldFrame.gameObject.SetActive( true );
                }
            }
        }

        // Non-boss targets show only the last, lowest digit; bosses show every digit as a row of
        // icons.
        for ( int siCount = 0; siCount < kNumList.Count; ++siCount )
        {
            if ( bIsBoss == false && siCount != kNumList.Count - 1 )
                continue;

            // Digits 1, 2 and 3 each pick their own prefabs; for any other digit the paths keep
            // the values from the previous iteration. _path3 is always the non-boss prefab of the
            // same digit.
            switch ( kNumList[siCount] )
            {
                case 1 :
                {
                    _path    = bIsBoss ? "Data/par6173/par6173" : "Data/par6171/par6171";
                    _path2   = bIsBoss ? "Data/par6174/par6174" : string.Empty;
                    _path3   = "Data/par6171/par6171";
                }
                    break;
                case 2 :
                {
                    _path    = bIsBoss ? "Data/par6157/par6157" : "Data/par6172/par6172";
                    _path2   = bIsBoss ? "Data/par6158/par6158" : string.Empty;
                    _path3   = "Data/par6172/par6172";
                }
                    break;
                case 3 :
                {
                    _path    = bIsBoss ? "Data/par6175/par6175" : "Data/par6165/par6165";
                    _path2   = bIsBoss ? "Data/par6176/par6176" : string.Empty;
                    _path3   = "Data/par6165/par6165";
                }
                    break;
            }

            // The boss branch builds two icon layers per digit and, for the last digit only, one
            // extra particle on the adventurer itself.
            if ( bIsBoss )
            {
                if ( m_Shield[siCount] == null )
                {
                    GameObject _go = GData.dataLoadManager.LoadObject( _path );
                    m_Shield[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                    m_Shield[siCount].transform.parent = m_Adventure.transform.parent.transform;

                    // Boss icons sit in the adventurer's parent, 60 units apart starting from x =
                    // -285, so digit index 2 lands at x = -165.
                    m_Shield[siCount].transform.localPosition = new Vector3( -285 + (60 * siCount), 150, -25 );
                    // Each spawned particle gets a ParticleScaler and this object's layer, so it
                    // renders with the rest of the effect.
                    m_Shield[siCount].gameObject.AddComponent<ParticleScaler>();
                    m_Shield[siCount].gameObject.layer = gameObject.layer;
                    m_Shield[siCount].gameObject.SetActive( true );
                }
                else
                {
                    // A slot that already holds a renderer is retired to m_GC, as in the cleanup
                    // above, and then respawned from the current path.
                    if ( m_Shield[siCount] != null )
                    {
                        m_Shield[siCount].GetComponent<ParticleEmitter>().emit = false;

                        m_GC.Add( m_Shield[siCount] );
                        m_Shield[siCount] = null;

                        GameObject _go = GData.dataLoadManager.LoadObject( _path );
                        m_Shield[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                        m_Shield[siCount].transform.parent = m_Adventure.transform.parent.transform;

                        m_Shield[siCount].transform.localPosition = new Vector3( -285 + (60 * siCount), 150, -25 );
                        m_Shield[siCount].gameObject.AddComponent<ParticleScaler>();
                        m_Shield[siCount].gameObject.layer = gameObject.layer;
                        m_Shield[siCount].gameObject.SetActive( true );
                    }
                }

                if ( m_Shield2[siCount] == null )
                {
                    GameObject _go = GData.dataLoadManager.LoadObject( _path2 );
                    m_Shield2[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                    m_Shield2[siCount].transform.parent = m_Adventure.transform.parent.transform;

                    m_Shield2[siCount].transform.localPosition = new Vector3( -285 + (60 * siCount), 150, -25 );
                    // Unlike m_Shield, the second layer takes ScaleBase as its local scale.
                    m_Shield2[siCount].transform.localScale = ScaleBase;

                    m_Shield2[siCount].gameObject.AddComponent<ParticleScaler>();
                    m_Shield2[siCount].gameObject.layer = gameObject.layer;
                    m_Shield2[siCount].gameObject.SetActive( true );
                }
                else
                {
                    if ( m_Shield2[siCount] != null )
                    {
                        m_Shield2[siCount].GetComponent<ParticleEmitter>().emit = false;

                        m_GC.Add( m_Shield2[siCount] );
                        m_Shield2[siCount] = null;

                        GameObject _go = GData.dataLoadManager.LoadObject( _path2 );
                        m_Shield2[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                        m_Shield2[siCount].transform.parent = m_Adventure.transform.parent.transform;

                        m_Shield2[siCount].transform.localPosition = new Vector3( -285 + (60 * siCount), 150, -25 );
                        m_Shield2[siCount].transform.localScale = ScaleBase;

                        m_Shield2[siCount].gameObject.AddComponent<ParticleScaler>();
                        m_Shield2[siCount].gameObject.layer = gameObject.layer;
                        m_Shield2[siCount].gameObject.SetActive( true );
                    }
                }

                // Only the last digit gets the m_Shield3 particle. It is placed on the adventurer
                // at (0, 10, 110) rather than in the icon row.
                if ( siCount == kNumList.Count - 1 )
                {
                    if ( m_Shield3[siCount] == null )
                    {
                        GameObject _go = GData.dataLoadManager.LoadObject( _path3 );
                        m_Shield3[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                        m_Shield3[siCount].transform.parent = m_Adventure.transform;

                        m_Shield3[siCount].transform.localPosition = new Vector3( 0f, 10, 110 );
                        m_Shield3[siCount].transform.localScale = ScaleBase;

                        m_Shield3[siCount].gameObject.AddComponent<ParticleScaler>();
                        m_Shield3[siCount].gameObject.layer = gameObject.layer;
                        m_Shield3[siCount].gameObject.SetActive( true );
                    }
                    else
                    {
                        if ( m_Shield3[siCount] != null )
                        {
                            m_Shield3[siCount].GetComponent<ParticleEmitter>().emit = false;

                            m_GC.Add( m_Shield3[siCount] );
                            m_Shield3[siCount] = null;

                            GameObject _go = GData.dataLoadManager.LoadObject( _path3 );
                            m_Shield3[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                            m_Shield3[siCount].transform.parent = m_Adventure.transform;

                            m_Shield3[siCount].transform.localPosition = new Vector3( 0f, 10, 110 );
                            m_Shield3[siCount].transform.localScale = ScaleBase;

                            m_Shield3[siCount].gameObject.AddComponent<ParticleScaler>();
                            m_Shield3[siCount].gameObject.layer = gameObject.layer;
                            m_Shield3[siCount].gameObject.SetActive( true );
                        }
                    }
                }
            }
            else
            {
                // Non-boss shields attach to the adventurer itself at (0, 10, 110) with ScaleBase,
                // the spot boss m_Shield3 uses, so they follow the adventurer.
                if ( m_Shield[siCount] == null )
                {
                    GameObject _go = GData.dataLoadManager.LoadObject( _path );
                    m_Shield[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                    m_Shield[siCount].transform.parent = m_Adventure.transform;
                    m_Shield[siCount].transform.localPosition = new Vector3( 0f, 10, 110 );
                    m_Shield[siCount].transform.localScale = ScaleBase;
                    m_Shield[siCount].gameObject.AddComponent<ParticleScaler>();
                    m_Shield[siCount].gameObject.layer = gameObject.layer;
                    m_Shield[siCount].gameObject.SetActive( true );
                }
                else
                {
                    if ( m_Shield[siCount] != null )
                    {
                        m_Shield[siCount].GetComponent<ParticleEmitter>().emit = false;

                        m_GC.Add( m_Shield[siCount] );
                        m_Shield[siCount] = null;

                        GameObject _go = GData.dataLoadManager.LoadObject( _path );
                        m_Shield[siCount]  = ( (GameObject)Instantiate( _go ) ).GetComponent<ParticleRenderer>();
                        m_Shield[siCount].transform.parent = m_Adventure.transform;
                        m_Shield[siCount].transform.localPosition = new Vector3( 0f, 10, 110 );
                        m_Shield[siCount].transform.localScale = ScaleBase;
                        m_Shield[siCount].gameObject.AddComponent<ParticleScaler>();
                        m_Shield[siCount].gameObject.layer = gameObject.layer;
                        m_Shield[siCount].gameObject.SetActive( true );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every shield layer, the frame and the retired renderers are destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        // Removing just this component would leave these objects in the scene, including those
        // parented under the adventurer, so each one is destroyed explicitly.
        if ( m_Shield != null )
        {
            for ( int i = 0; i < m_Shield.Length; i ++ )
            {
                if ( m_Shield[i] != null )
                    GameObject.Destroy( m_Shield[i].gameObject );
            }
        }

        if ( m_Shield2 != null )
        {
            for ( int i = 0; i < m_Shield2.Length; i ++ )
            {
                if ( m_Shield2[i] != null )
                    GameObject.Destroy( m_Shield2[i].gameObject );
            }
        }

        if ( m_Shield3 != null )
        {
            for ( int i = 0; i < m_Shield3.Length; i ++ )
            {
                if ( m_Shield3[i] != null )
                    GameObject.Destroy( m_Shield3[i].gameObject );
            }
        }

        if ( m_ShieldFrame != null )
            GameObject.Destroy( m_ShieldFrame.gameObject );

        foreach ( ParticleRenderer _gc in m_GC )
        {
            if ( _gc != null )
                GameObject.Destroy( _gc.gameObject );
        }
    }
}
