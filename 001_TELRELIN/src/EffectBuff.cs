/*
 * Shows a unit's buff state as stat arrows and looping particle effects attached to its adventurer
 * object, and keeps them matched to the latest buff result. OnEnable compares the
 * BattleAI.BuffResult held in m_Ar with what is already shown, then creates, flips or retires
 * visuals to match. OnUpdate fades new particles in and retired ones out over 0.8 seconds. Retired
 * particles wait in m_GC until that fade ends, and OnDestroy releases every object the component
 * still holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectBuff : EffectBase
{
	/// <summary>
	/// Stat arrows, one per nonzero stat in the buff result, cloned from BattleWnd templates and
	/// parented to the adventurer; null means that stat is not shown.
	/// </summary>
	UISprite m_ArrowAtk = null;
	UISprite m_ArrowDef = null;
	UISprite m_ArrowResume = null;
	UISprite m_ArrowHit = null;
	/// <summary>
	/// Looping particle effects, one per active buff kind; poison has two fields because its sign
	/// picks a different prefab.
	/// </summary>
	ParticleRenderer m_PosPoison = null;
	ParticleRenderer m_NegPoison = null;
	ParticleRenderer m_Seal = null;
	ParticleRenderer m_Shield = null;
	ParticleRenderer m_Rebound = null;
	ParticleRenderer m_Absorb = null;
	/// <summary>
	/// Particles whose buff has ended. They stop emitting and fade out, and are destroyed when the
	/// fade finishes or when this component is destroyed.
	/// </summary>
	List<ParticleRenderer> m_GC = new List<ParticleRenderer>();

	public HashSet<BattleAI.ActionResult> m_AttackResults = new HashSet<BattleAI.ActionResult>();
	
	protected override void OnUpdate(float time) 
	{
		// The component is removed only if nothing is left to show; any live arrow, live particle
		// or still-fading particle clears this flag.
		bool bRemove = true;
		if(null != m_ArrowAtk)
		{
			bRemove = false;
		}
		if(null != m_ArrowDef)
		{
			bRemove = false;
		}
		if(null != m_ArrowResume)
		{
			bRemove = false;
		}
		if(null != m_ArrowHit)
		{
			bRemove = false;
		}

		// Fade-in alpha for current particles, rising linearly over 0.8 seconds: at time 0.4 alpha
		// is 0.5, and from 0.8 on the particles are opaque.
		Color color = time > 0.8f
			? Color.white
			: new Color(1.0f, 1.0f, 1.0f, time/0.8f);
		
		if(null != m_PosPoison)
		{
			// Each frame, particles are placed 60 units above the animation object's world
			// position, so they follow it rather than only the adventurer root they are parented
			// to.
			m_PosPoison.transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0,60,-1);
			m_PosPoison.material.color = color;
			bRemove = false;
		}
		
		if(null != m_NegPoison)
		{
			m_NegPoison.transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0,60,-1);
			m_NegPoison.material.color = color;
			bRemove = false;
		}
		
		if(null != m_Seal)
		{
			m_Seal.transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0,60,-1);
			m_Seal.material.color = color;
			bRemove = false;
		}
		
		if(null != m_Shield)
		{
			m_Shield.transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0,60,-1);
			m_Shield.material.color = color;
			bRemove = false;
		}
		
		if(null != m_Rebound)
		{
			m_Rebound.transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0,60,-1);
			m_Rebound.material.color = color;
			bRemove = false;
		}
		
		if(null != m_Absorb)
		{
			m_Absorb.transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0,60,-1);
			m_Absorb.material.color = color;
			bRemove = false;
		}

		// Once the 0.8-second transition is over, retired particles are destroyed and the
		// component disables itself while keeping the current visuals. Enabling it again reruns
		// OnEnable against the buff result held at that time.
		if(time > 0.8f)
		{
			foreach(var obj in m_GC)
			{
				if(null != obj)
				{
					Destroy(obj.gameObject);
				}
			}
			m_GC.Clear();
			
			enabled = false;
			
			// With an EffectDead on the same object, the component is removed even if visuals
			// remain, and OnDestroy tears them down.
			if(GetComponent<EffectDead>())
			{
				bRemove = true;
			}
		}
		else
		{
			foreach(var obj in m_GC)
			{
				if(null == obj)
				{
					continue;
				}
				// Retired particles fade on the inverse ramp of the new ones, so the two
				// cross-fade: at time 0.2 old alpha is 0.75 while new alpha is 0.25.
				obj.material.color = new Color(1.0f
				                               ,1.0f
				                               ,1.0f
				                               ,1.0f - time/0.8f);

				bRemove = false;
			}
		}

		if(bRemove)
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// Runs each time the component is enabled. It restarts the transition clock and rebuilds the
	/// display from m_Ar, so assigning a new result and re-enabling the component refreshes the
	/// display.
	/// </summary>
	void OnEnable()
	{
		m_fStartTime = Time.time;

		// Both references are looked up only when missing and then kept, so later enables reuse
		// them.
		if(null == m_BattleWnd)
		{
			m_BattleWnd = NGUITools.FindInParents<BattleWnd>(gameObject);
		}
		if(null == m_Adventure)
		{
			m_Adventure = GetComponent<AdventurerControll>();
		}
		var ar = m_Ar as BattleAI.BuffResult;
		// Any other result type leaves the current display untouched.
		if(null == ar)
		{
			return ;
		}
		
		// Each arrow is created when its stat turns nonzero and destroyed when the stat returns to
		// zero; an arrow that already exists is kept and only repositioned and re-oriented below.
		if(null == m_ArrowAtk && ar.atk_critical != 0)
		{
			m_ArrowAtk = Instantiate(m_BattleWnd.m_CachedArrowAtk) as UISprite;
		}
		else if(null != m_ArrowAtk && ar.atk_critical == 0)
		{
			Destroy(m_ArrowAtk.gameObject);
			m_ArrowAtk = null;
		}
		
		if(null == m_ArrowDef && ar.def != 0)
		{
			m_ArrowDef = Instantiate(m_BattleWnd.m_CachedArrowDef) as UISprite;
		}
		else if(null != m_ArrowDef && ar.def == 0)
		{
			Destroy(m_ArrowDef.gameObject);
			m_ArrowDef = null;
		}
		
		if(null == m_ArrowResume && ar.resume != 0)
		{
			m_ArrowResume = Instantiate(m_BattleWnd.m_CachedArrowResume) as UISprite;
		}
		else if(null != m_ArrowResume && ar.resume == 0)
		{
			Destroy(m_ArrowResume.gameObject);
			m_ArrowResume = null;
		}
		
		if(null == m_ArrowHit && ar.hit_dodge != 0)
		{
			m_ArrowHit = Instantiate(m_BattleWnd.m_CachedArrowHit) as UISprite;
		}
		else if(null != m_ArrowHit && ar.hit_dodge == 0)
		{
			Destroy(m_ArrowHit.gameObject);
			m_ArrowHit = null;
		}
		
		// Shown arrows are packed left to right in a fixed order, 27 units apart starting at x =
		// -40; with only atk and resume shown they sit at -40 and -13. A positive stat leaves the
		// arrow upright, and a negative one turns it 180 degrees.
		int index = 0;
		if(null != m_ArrowAtk)
		{
			m_ArrowAtk.transform.parent = m_Adventure.transform;
			m_ArrowAtk.transform.localPosition = new Vector3(-40.0f + 27*index
			                                                 ,-12.0f
			                                                 ,-1.0f);
			m_ArrowAtk.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, ar.atk_critical>0 ? 0.0f : 180.0f);
			m_ArrowAtk.gameObject.SetActive(true);
			++index;
		}
		if(null != m_ArrowDef)
		{
			m_ArrowDef.transform.parent = m_Adventure.transform;
			m_ArrowDef.transform.localPosition = new Vector3(-40.0f + 27*index
			                                                 ,-12.0f
			                                                 ,-1.0f);
			m_ArrowDef.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, ar.def>0 ? 0.0f : 180.0f);
			m_ArrowDef.gameObject.SetActive(true);
			++index;
		}
		if(null != m_ArrowResume)
		{
			m_ArrowResume.transform.parent = m_Adventure.transform;
			m_ArrowResume.transform.localPosition = new Vector3(-40.0f + 27*index
			                                                    ,-12.0f
			                                                    ,-1.0f);
			m_ArrowResume.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, ar.resume>0 ? 0.0f : 180.0f);
			m_ArrowResume.gameObject.SetActive(true);
			++index;
		}
		if(null != m_ArrowHit)
		{
			m_ArrowHit.transform.parent = m_Adventure.transform;
			m_ArrowHit.transform.localPosition = new Vector3(-40.0f + 27*index
			                                                 ,-12.0f
			                                                 ,-1.0f);
			m_ArrowHit.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, ar.hit_dodge>0 ? 0.0f : 180.0f);
			m_ArrowHit.gameObject.SetActive(true);
			++index;
		}
		

		
		// Positive and negative poison use different prefabs, so a sign change retires one effect
		// and creates the other in the same pass.
		if(ar.poison > 0
		   && null == m_PosPoison)
		{
			m_PosPoison = (Instantiate(GData.dataLoadManager.LoadObject("Data/par0050/par0050")) as GameObject).GetComponent<ParticleRenderer>();
			// New particles start fully transparent, and OnUpdate fades them in.
			m_PosPoison.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			m_PosPoison.transform.parent = m_Adventure.transform;
			m_PosPoison.transform.localPosition = new Vector3(0.0f, 60.0f, -1.0f);
			m_PosPoison.transform.localScale = ScaleBase;
			m_PosPoison.gameObject.AddComponent<ParticleScaler>();
			// The effect takes this object's layer, so layer-based camera culling treats it the
			// same as the unit.
			m_PosPoison.gameObject.layer = gameObject.layer;
			m_PosPoison.gameObject.SetActive(true);
		}
		else if(ar.poison <= 0
		        && null != m_PosPoison)
		{
			// An ended buff's particle is not destroyed at once: emission stops so particles
			// already alive can finish, and the object moves to m_GC to fade out.
			m_PosPoison.GetComponent<ParticleEmitter>().emit = false;
			m_GC.Add(m_PosPoison);
			m_PosPoison = null;
		}
		
		if(ar.poison < 0
		   && null == m_NegPoison)
		{
			m_NegPoison = (Instantiate(GData.dataLoadManager.LoadObject("Data/par0049/par0049")) as GameObject).GetComponent<ParticleRenderer>();
			m_NegPoison.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			m_NegPoison.transform.parent = m_Adventure.transform;
			m_NegPoison.transform.localPosition = new Vector3(0.0f, 60.0f, -1.0f);
			m_NegPoison.transform.localScale = ScaleBase;
			m_NegPoison.gameObject.AddComponent<ParticleScaler>();
			m_NegPoison.gameObject.layer = gameObject.layer;
			m_NegPoison.gameObject.SetActive(true);
		}
		else if(ar.poison >= 0
		        && null != m_NegPoison)
		{
			m_NegPoison.GetComponent<ParticleEmitter>().emit = false;
			m_GC.Add(m_NegPoison);
			m_NegPoison = null;
		}
		
		// Seal, shield, rebound and absorb are on/off flags, each with its own prefab and the same
		// create-or-retire rule as poison.
		if(ar.seal 
		   && null == m_Seal)
		{
			m_Seal = (Instantiate(GData.dataLoadManager.LoadObject("Data/par0051/par0051")) as GameObject).GetComponent<ParticleRenderer>();
			m_Seal.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			m_Seal.transform.parent = m_Adventure.transform;
			m_Seal.transform.localPosition = new Vector3(0.0f, 60.0f, -1.0f);
			m_Seal.transform.localScale = ScaleBase;
			m_Seal.gameObject.AddComponent<ParticleScaler>();
			m_Seal.gameObject.layer = gameObject.layer;
			m_Seal.gameObject.SetActive(true);
		}
		else if(!ar.seal
		        && null != m_Seal)
		{
			m_Seal.GetComponent<ParticleEmitter>().emit = false;
			m_GC.Add(m_Seal);
			m_Seal = null;
		}
		
		if(ar.shield 
		   && null == m_Shield)
		{
			m_Shield = (Instantiate(GData.dataLoadManager.LoadObject("Data/par0053/par0053")) as GameObject).GetComponent<ParticleRenderer>();
			m_Shield.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			m_Shield.transform.parent = m_Adventure.transform;
			m_Shield.transform.localPosition = new Vector3(0.0f, 60.0f, -1.0f);
			m_Shield.transform.localScale = ScaleBase;
			m_Shield.gameObject.AddComponent<ParticleScaler>();
			m_Shield.gameObject.layer = gameObject.layer;
			m_Shield.gameObject.SetActive(true);
		}
		else if(!ar.shield
		        && null != m_Shield)
		{
			m_Shield.GetComponent<ParticleEmitter>().emit = false;
			m_GC.Add(m_Shield);
			m_Shield = null;
		}
		
		if(ar.rebound 
		   && null == m_Rebound)
		{
			m_Rebound = (Instantiate(GData.dataLoadManager.LoadObject("Data/par0052/par0052")) as GameObject).GetComponent<ParticleRenderer>();
			m_Rebound.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			m_Rebound.transform.parent = m_Adventure.transform;
			m_Rebound.transform.localPosition = new Vector3(0.0f, 60.0f, -1.0f);
			m_Rebound.transform.localScale = ScaleBase;
			m_Rebound.gameObject.AddComponent<ParticleScaler>();
			m_Rebound.gameObject.layer = gameObject.layer;
			m_Rebound.gameObject.SetActive(true);
		}
		else if(!ar.rebound
		        && null != m_Rebound)
		{
			m_Rebound.GetComponent<ParticleEmitter>().emit = false;
			m_GC.Add(m_Rebound);
			m_Rebound = null;
		}
		
		if(ar.absorb 
		   && null == m_Absorb)
		{
			m_Absorb = (Instantiate(GData.dataLoadManager.LoadObject("Data/par0055/par0055")) as GameObject).GetComponent<ParticleRenderer>();
			m_Absorb.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			m_Absorb.transform.parent = m_Adventure.transform;
			m_Absorb.transform.localPosition = new Vector3(0.0f, 60.0f, -1.0f);
			m_Absorb.transform.localScale = ScaleBase;
			m_Absorb.gameObject.AddComponent<ParticleScaler>();
			m_Absorb.gameObject.layer = gameObject.layer;
			m_Absorb.gameObject.SetActive(true);
		}
		else if(!ar.absorb
		        && null != m_Absorb)
		{
			m_Absorb.GetComponent<ParticleEmitter>().emit = false;
			m_GC.Add(m_Absorb);
			m_Absorb = null;
		}
	}
	
	/// <summary>
	/// Releases every arrow, current particle and still-fading particle this component created,
	/// since each is a separate object parented under the adventurer.
	/// </summary>
	void OnDestroy()
	{
		if(null != m_ArrowAtk)
		{
			Destroy(m_ArrowAtk.gameObject);
		}
		if(null != m_ArrowDef)
		{
			Destroy(m_ArrowDef.gameObject);
		}
		if(null != m_ArrowResume)
		{
			Destroy(m_ArrowResume.gameObject);
		}
		if(null != m_ArrowHit)
		{
			Destroy(m_ArrowHit.gameObject);
		}
		
		if(null != m_PosPoison)
		{
			Destroy(m_PosPoison.gameObject);
		}
		if(null != m_NegPoison)
		{
			Destroy(m_NegPoison.gameObject);
		}
		if(null != m_Seal)
		{
			Destroy(m_Seal.gameObject);
		}
		if(null != m_Shield)
		{
			Destroy(m_Shield.gameObject);
		}
		if(null != m_Rebound)
		{
			Destroy(m_Rebound.gameObject);
		}
		if(null != m_Absorb)
		{
			Destroy(m_Absorb.gameObject);
		}
		
		foreach(var obj in m_GC)
		{
			if(null != obj)
			{
				Destroy(obj.gameObject);
			}
		}
	}
}
