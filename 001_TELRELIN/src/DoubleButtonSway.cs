/*
 * Makes two buttons sway back and forth in opposite phase along one axis, around the local
 * positions they had at Start. Each frame converts elapsed time into an angle on a repeating cycle
 * and offsets each button by a sine of it.
 */
using UnityEngine;

public class DoubleButtonSway : MonoBehaviour 
{
	public GameObject m_Button1;
	public GameObject m_Button2;

	/// <summary>
	/// Length in seconds of one full sway cycle, despite the name.
	/// </summary>
	public float m_fSwaySpeed = 10.0f;
	/// <summary>
	/// Peak offset in local units from each button's start position.
	/// </summary>
	public float m_fSwayRange = 25.0f;

	public enum Direction
	{
		Horizontal,
		Vertical,
	};

	public Direction direction;
	float m_fStartTime;
	float m_fAngle;

	Vector3 m_Btn1StartPos;
	Vector3 m_Btn2StartPos;

	// Use this for initialization
	void Start () 
	{
		m_Btn1StartPos = m_Button1.transform.localPosition;
		m_Btn2StartPos = m_Button2.transform.localPosition;

		m_fStartTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Maps elapsed time onto 0–360 over each m_fSwaySpeed period. With 10 s, at 2.5 s the
		// angle is 90, so button 1 is at +25 and button 2 at -25.
		m_fAngle = 360.0f * ((Time.time - m_fStartTime) % m_fSwaySpeed / m_fSwaySpeed);

		if (direction == Direction.Horizontal)
		{
			m_Button1.transform.localPosition = m_Btn1StartPos + new Vector3(m_fSwayRange * Mathf.Sin(m_fAngle / 180.0f * Mathf.PI), 0.0f, 0.0f);
			// sin(360 - a) equals -sin(a), so button 2 always mirrors button 1.
			m_Button2.transform.localPosition = m_Btn2StartPos + new Vector3(m_fSwayRange * Mathf.Sin((360.0f - m_fAngle) / 180.0f * Mathf.PI), 0.0f, 0.0f);
		}

		if (direction == Direction.Vertical)
		{
			m_Button1.transform.localPosition = m_Btn1StartPos + new Vector3(0.0f, m_fSwayRange * Mathf.Sin(m_fAngle / 180.0f * Mathf.PI), 0.0f);
			m_Button2.transform.localPosition = m_Btn2StartPos + new Vector3(0.0f, m_fSwayRange * Mathf.Sin((360.0f - m_fAngle) / 180.0f * Mathf.PI), 0.0f);
		}
	}
}
