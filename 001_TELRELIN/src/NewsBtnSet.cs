using UnityEngine;

/// <summary>
/// Button that forwards its fixed number to the news window when touched.
/// </summary>
public class NewsBtnSet : MonoBehaviour {

	public UISprite m_Picture;

	public NewsControl m_NewsControl;

	public int m_nGovernmentNumber;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Does nothing when no news window is linked.
	/// </summary>
	void ShowMessage()
	{
		if(m_NewsControl != null)
		{
			m_NewsControl.NewsTouch(m_nGovernmentNumber);
		}
	}
}
