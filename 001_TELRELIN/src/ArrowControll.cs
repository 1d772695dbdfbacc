/*
 * Bounces an arrow upward from its starting local position: elapsed time wraps every m_fMoveSpeed
 * seconds into an angle from 0 to 180 degrees, so the offset (m_fMoveRange times its sine) rises
 * from 0 to the full range and back.
 */
using UnityEngine;

public class ArrowControll : MonoBehaviour
{
    public GameObject m_Arrow;
    public float m_fMoveSpeed = 1.0f;
    public float m_fMoveRange = 50.0f;

    Vector3 StartPos;
    float m_fAngle;
    float m_fStartTime;

    // Use this for initialization
    void Start()
    {
        m_fStartTime = Time.time;
        StartPos = m_Arrow.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        m_Arrow.transform.localPosition = StartPos + new Vector3(0, m_fMoveRange * Mathf.Sin(m_fAngle / 180 * Mathf.PI), 0);
        m_fAngle = ((Time.time - m_fStartTime) % m_fMoveSpeed) / m_fMoveSpeed * 180;
    }
}
