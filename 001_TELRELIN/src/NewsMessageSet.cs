using UnityEngine;

/// <summary>
/// Holds the title and body labels of one news message.
/// </summary>
public class NewsMessageSet : MonoBehaviour {

	public UILabel m_Title;
	public UILabel m_Content;

	//backup scale
	Vector3 m_StartScale;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
