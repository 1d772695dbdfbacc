/*
 * Shows a spell's name on the battle window as a label over a frame that fades in, holds, fades
 * out and is then removed. OnStart clones both widgets from the window's cached templates and
 * attaches them to it; OnUpdate drives their alpha from the elapsed seconds and, after one second,
 * destroys both clones and this component.
 */
using System;
using UnityEngine;

public class EffectName : EffectBase
{
	private UILabel m_Text;

	private UISprite m_Frame;

	protected override void OnStart()
	{
		// Even owners get the right-hand templates, odd owners the left-hand ones.
		if (m_Ar.owner % 2 == 0)
		{
			m_Text = (UILabel)UnityEngine.Object.Instantiate(m_BattleWnd.m_CachedNameTextR);
			m_Frame = (UISprite)UnityEngine.Object.Instantiate(m_BattleWnd.m_CachedNameFrameR);
		}
		else
		{
			m_Text = (UILabel)UnityEngine.Object.Instantiate(m_BattleWnd.m_CachedNameTextL);
			m_Frame = (UISprite)UnityEngine.Object.Instantiate(m_BattleWnd.m_CachedNameFrameL);
		}
		BattleAI.AttackResult attackResult = m_Ar as BattleAI.AttackResult;
		if (attackResult != null && attackResult.magicdata != null)
		{
			m_Text.text = attackResult.magicdata.pName;
		}
		else
		{
			m_Text.text = string.Empty;
		}
		// The clones take the window's layer and parent so they render with it.
		m_Text.gameObject.layer = m_BattleWnd.gameObject.layer;
		m_Frame.gameObject.layer = m_BattleWnd.gameObject.layer;
		m_Text.transform.parent = m_BattleWnd.transform;
		m_Frame.transform.parent = m_BattleWnd.transform;
	}

	protected override void OnUpdate(float time)
	{
		if (time < 0.3f)
		{
			m_Text.alpha = time / 0.3f;
			m_Frame.alpha = time / 0.3f;
		}
		else if (!(time < 0.7f))
		{
			if (time < 1f)
			{
				// At time 0.85 alpha is 1 - 0.15 / 0.3 = 0.5.
				m_Text.alpha = 1f - (time - 0.7f) / 0.3f;
				m_Frame.alpha = 1f - (time - 0.7f) / 0.3f;
			}
			else
			{
				UnityEngine.Object.Destroy(m_Text.gameObject);
				UnityEngine.Object.Destroy(m_Frame.gameObject);
				UnityEngine.Object.Destroy(this);
			}
		}
	}
}
