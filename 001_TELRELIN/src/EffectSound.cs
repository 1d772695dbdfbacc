/*
 * Plays a one-shot sound named by the effect data, then removes itself. A nonzero nParam[4] makes
 * the sound conditional. It then plays only if some defender of the attack result shows a hit: an
 * EffectBuff that recorded this result, or an EffectHurt or EffectDead. Otherwise the component is
 * removed silently.
 */
using System;
using UnityEngine;


/// <summary>
/// 사운드를 재생합니다.
/// </summary>
public class EffectSound : EffectBase
{
    protected override void OnStart()
    {
        if ( m_EffectData.nParam[4] != 0 )
        {
            bool bShouldPlay = false;

            foreach ( int siDefender in ( m_Ar as BattleAI.AttackResult).defenders )
            {
                AdventurerControll _enemy = m_BattleWnd.GetControllByIndex( siDefender );
                if ( _enemy == null )
                    continue;

                EffectBuff _buff = _enemy.GetComponent<EffectBuff>();
                if ( _buff != null && _buff.m_AttackResults.Contains( m_Ar ) )
                {
                    bShouldPlay = true;
                    break;
                }

                if ( _enemy.GetComponent<EffectHurt>() != null || _enemy.GetComponent<EffectDead>() != null )
                {
                    bShouldPlay = true;
                    break;
                }
            }

            if ( bShouldPlay == false )
            {
                GameObject.Destroy( this );
                return;
            }
        }

        // The sound id is zero-padded to three digits: an nParam[0] of 7 loads Data/snd007.
        AudioClip _clip = GData.dataLoadManager.LoadAsAudioClip( string.Format( "Data/snd{0:000}", m_EffectData.nParam[0] ) );

        if ( _clip != null )
        {
            NGUITools.PlaySound( _clip );
        }

        GameObject.Destroy( this );
    }
}
