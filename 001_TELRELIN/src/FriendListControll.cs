/*
 * Shows and hides two overlay marks for the friend list, a black one and a transparent one,
 * through paired Show and End methods; both start hidden.
 */
using UnityEngine;
using TELRELIN;

public class FriendListControll : MonoBehaviour {

	public GameObject m_BlackMark;
	public GameObject m_TransparentMark;
	// Use this for initialization
	void Start () {
		m_BlackMark.SetActive(false);
		m_TransparentMark.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FriendMessageShow()
    {
		NGUITools.SetActive(m_BlackMark, true);
    }

    void FriendMessageEnd()
    {
		m_BlackMark.SetActive(false);
    }
	
	void OrderListShow()
    {
		NGUITools.SetActive(m_TransparentMark, true);
    }

    void OrderListEnd()
    {
		m_TransparentMark.SetActive(false);
    }
}
