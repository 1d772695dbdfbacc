/*
 * Moves m_Button back and forth along one axis around the position it had at Start, following a
 * sine of elapsed time that repeats every m_fSwaySpeed seconds.
 */
using UnityEngine;

/// <summary>
/// 按鈕游動效果的類
/// </summary>
public class ButtonSway : MonoBehaviour 
{
	public enum Direction
	{
		Horizontal,
		Vertical
	}
	public Direction direction;//搖動的方向：0水平 1垂直
	public GameObject m_Button;//效果掛载物
	/// <summary>
	/// Period in seconds; it is used as a divisor and modulus, so it must be non-zero.
	/// </summary>
	public float m_fSwaySpeed = 10;	//一周期時間
	public float m_fSwayRange = 25;//游動範圍
	public bool m_bInverse;//反轉

	private float m_fAngle;//角度
	private	float m_fStartTime;//開始時間
	private Vector3	m_StartPos;//開始位置

	void Start()
	{
		m_fStartTime = Time.time;
		m_StartPos = m_Button.transform.position;
	}

	void Update () 
	{
		// Example: with m_fSwaySpeed 10, at 2.5 s elapsed the angle is 360 * 0.25 = 90, the sine
		// is 1, and the offset is the full m_fSwayRange (25).
		m_fAngle = 360 * (((Time.time - m_fStartTime) % m_fSwaySpeed) / m_fSwaySpeed);
		if (direction == Direction.Horizontal)
		{
			m_Button.transform.position = m_StartPos + new Vector3(m_fSwayRange * Mathf.Sin(m_fAngle / 180 * Mathf.PI), 0, 0);
		}
		if (direction == Direction.Vertical)
		{
			m_Button.transform.position = m_StartPos + new Vector3(0, m_fSwayRange * Mathf.Sin(m_fAngle / 180 * Mathf.PI), 0);
		}
	}
}//end of class ButtonSway
