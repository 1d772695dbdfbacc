/*
 * Forwards each drag delta on this object to the EggEffect component on m_Egg.
 */
using UnityEngine;

public class DragDetection : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{
	}

	void OnPress()
	{
	}

	void OnDrag(Vector2 Delta)
	{
		m_EggEffect = m_Egg.GetComponent<EggEffect>();
		m_EggEffect.Drag(Delta);
	}

	public GameObject m_Egg;
	EggEffect m_EggEffect;
}
