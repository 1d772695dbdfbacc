using UnityEngine;
public class ExploreTimesInfo : MonoBehaviour {
	public UILabel m_Times;
	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}
		
	/// <summary>
	/// Shows the count as "now/max", for example 2 and 5 give "2/5".
	/// </summary>
	public void SetData(int nNow,int nMax)
	{
        m_Times.text = nNow.ToString() + "/" + nMax.ToString();
	}
}
