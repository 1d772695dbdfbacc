/*
 * Loops a ripple across background objects: in list order, each one rises 20 units over
 * m_fMoveSpeed seconds, snaps back, and starts the next. After the last one, a pause of
 * m_fDelayTime sets m_bIsEffectEnd, and Update then starts a new round from index 0. OnEnable sets
 * the flag so a round starts again after reactivation, since deactivating the object stops its
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrawBGControll : MonoBehaviour
{
	public List<GameObject> m_Background = new List<GameObject>();
	/// <summary>
	/// Resting positions, captured once in Init at Start with the same indices as m_Background.
	/// </summary>
	List<Vector3> m_BGStartPos = new List<Vector3>();
	public float m_fMoveSpeed = 0.3f;
	public float m_fDelayTime = 0.5f;

	bool m_bIsEffectEnd = true;

	// Use this for initialization
	void Start()
	{
		Init();
	}

	// Update is called once per frame
	void Update()
	{
		if (m_bIsEffectEnd)
		{
			m_bIsEffectEnd = false;
			StartCoroutine(Effect(0));
		}
	}

	void Init()
	{
		for (int i = 0; i < m_Background.Count; ++i)
		{
			m_BGStartPos.Add(m_Background[i].transform.localPosition);
		}
	}

	void OnEnable()
	{
		m_bIsEffectEnd = true;
	}

	IEnumerator Effect(int nIndex)
	{
		Vector3 MovDis = new Vector3(0, 20, 0);
		
		float fStartTime = Time.time;
		
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			// With the default 0.3 s, at 0.15 s the object is 10 units above its rest position.
			m_Background[nIndex].transform.localPosition = m_BGStartPos[nIndex] + MovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}
		
		m_Background[nIndex].transform.localPosition = m_BGStartPos[nIndex];

		if (nIndex < m_Background.Count - 1)
		{
			StartCoroutine(Effect(++nIndex));
		}

		else
		{
			yield return new WaitForSeconds(m_fDelayTime);
			m_bIsEffectEnd = true;
		}
	}
}
