using UnityEngine;
using TELRELIN;

public class SetLabel : MonoBehaviour {
    public UILabel m_Label;
    public uint m_uStringID = 9999;
	// Use this for initialization
	void Awake () {
        // The label keeps its current text if the ID has no string entry.
        TELRELIN.GameData._STRINGDATA_ pString = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(m_uStringID);
        if(pString == null)
        {
            return;
        }
        m_Label.text = pString.pString;
	}
	
	void Start () {
      
	}

	// Update is called once per frame
	void Update () {

	}
}
