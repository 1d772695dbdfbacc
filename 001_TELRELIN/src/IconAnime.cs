/*
 * Pulses the scale of up to two objects between their starting scale and that scale times
 * m_fAddScale, repeating every m_fSpeed seconds. Null or inactive objects are skipped, and
 * starting scales are captured in Start.
 */
using UnityEngine;

public class IconAnime : MonoBehaviour 
{
	public GameObject m_Obj1;
	public GameObject m_Obj2;

	public float m_fSpeed = 23.0f;
	public float m_fAddScale = 1.2f;

	/// <summary>
	/// Overwritten in Start, which sets the value the animation actually measures from.
	/// </summary>
	float m_fStartTime = Time.time;

	Vector3 StartScale1;
	Vector3 StartScale2;
	// Use this for initialization
	
	void Start () 
	{
		m_fStartTime = Time.time;
		if (m_Obj1 != null)
		{
			StartScale1 = m_Obj1.transform.localScale;
		}
		
		if (m_Obj2 != null)
		{
			StartScale2 = m_Obj2.transform.localScale;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_Obj1 != null && m_Obj1.activeSelf)
		{
			// Vector3.Lerp clamps its factor to 0–1. Wherever the sine term is negative, the
			// object holds at its start scale, and at 1 it reaches the full m_fAddScale size.
			m_Obj1.transform.localScale = Vector3.Lerp(StartScale1, StartScale1 * m_fAddScale, Mathf.Sin(180.0f * ((Time.time - m_fStartTime) % m_fSpeed) / m_fSpeed));
		}
		
		if (m_Obj2 != null && m_Obj2.activeSelf)
		{
			m_Obj2.transform.localScale = Vector3.Lerp(StartScale2, StartScale2 * m_fAddScale, Mathf.Sin(180.0f * ((Time.time - m_fStartTime) % m_fSpeed) / m_fSpeed));
		}
	}
}
