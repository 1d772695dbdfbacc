/*
 * Scrolls two objects in opposite horizontal directions on a loop: m_Up moves up to 196 units
 * right of its start and m_Down 196 units left, jumping back every m_MoveSpeed seconds. Real time
 * since startup is used, so the motion carries on whatever Time.timeScale is.
 */
using UnityEngine;

public class TeamBossWarningEffect : MonoBehaviour {
	public GameObject m_Up = null;
	public GameObject m_Down = null;

	public float m_MoveSpeed = 1f;

	private Vector3 UpStartPos = Vector3.zero;
	private Vector3 DownStartPos = Vector3.zero;

	private float m_StartTime = 0f;

	void Start () {
		UpStartPos = m_Up.transform.localPosition;
		DownStartPos = m_Down.transform.localPosition;

		m_StartTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.activeSelf)
		{
			// Elapsed % m_MoveSpeed / m_MoveSpeed gives 0 to 1; with 1 s and 2.25 s elapsed it is
			// 0.25, a 49-unit offset.
			m_Up.transform.localPosition = Vector3.Lerp(UpStartPos, UpStartPos + new Vector3(196, 0, 0),
			                                            (Time.realtimeSinceStartup - m_StartTime) 
			                                            % m_MoveSpeed / m_MoveSpeed);
			m_Down.transform.localPosition = Vector3.Lerp(DownStartPos, DownStartPos - new Vector3(196, 0, 0),
			                                              (Time.realtimeSinceStartup - m_StartTime) 
			                                              % m_MoveSpeed / m_MoveSpeed);
		}
	}
}
