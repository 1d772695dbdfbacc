using UnityEngine;

public class BattleTipControll : MonoBehaviour {
  public UILabel m_MapName;
  public UILabel m_PointName;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

  /// <summary>
  /// Sets the map and point names shown on the battle tip.
  /// </summary>
  public void SetName(string MapName, string PointName)
  {
    m_MapName.text = MapName;
    m_PointName.text = PointName;
  }
}
