/*
 * Keeps two end markers 3 units above and 3 units below this sprite each frame, measuring the
 * bottom as its y minus its y scale, and shows them only while the sprite is fully opaque.
 */
using UnityEngine;

public class ScrollBarControll : MonoBehaviour {
	public GameObject m_UpBar;
	public GameObject m_DownBar;
	private UISprite m_Bar;
	private Vector3 m_Pos;
	// Use this for initialization
	void Start () {
		m_Bar = gameObject.GetComponent<UISprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_UpBar.transform.localPosition.y != gameObject.transform.localPosition.y + 3 || m_DownBar.transform.localPosition.y != gameObject.transform.localPosition.y - gameObject.transform.localScale.y - 3) {
			m_UpBar.transform.localPosition = new Vector3 (0, gameObject.transform.localPosition.y + 3, gameObject.transform.localPosition.z);
			m_DownBar.transform.localPosition = new Vector3 (0, gameObject.transform.localPosition.y - gameObject.transform.localScale.y - 3, gameObject.transform.localPosition.z);
		}

		// Any alpha below 1, including mid-fade, hides both markers.
		if(m_Bar.alpha != 1f){
			m_UpBar.SetActive(false);
			m_DownBar.SetActive(false);
		}else{
			m_UpBar.SetActive(true);
			m_DownBar.SetActive(true);
		}
	}
}
