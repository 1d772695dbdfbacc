/*
 * At startup, points the m_Atlas5, m_Atlas6 and m_Atlas5_Tear atlases at one of two replacement
 * sets, chosen by GData.g_ServerType, then removes itself so the choice is made once.
 */
using UnityEngine;
using TELRELIN.GameData;

public class Atlas5Select : MonoBehaviour {

	public UIAtlas m_Atlas5;//文件AtlasUI掛到的對象
	public UIAtlas m_Atlas5_1;//AtlasUI5 replacement
	public UIAtlas m_Atlas5_2;//AtlasUI5_2 replacement
	public UIAtlas m_Atlas5_Tear;
	public UIAtlas m_Atlas5_Tear_1;
	public UIAtlas m_Atlas5_Tear_2;
	public UIAtlas m_Atlas6;//文件AtlasUI掛到的對象
	public UIAtlas m_Atlas6_1;//AtlasUI6 replacement
	public UIAtlas m_Atlas6_2;//AtlasUI6_2 replacement

	void Start(){
		if(GData.g_ServerType == GData.SERVERTYPE.TW_NEW){//新TW服
			m_Atlas5.replacement = m_Atlas5_2;
			m_Atlas6.replacement = m_Atlas6_2;
			m_Atlas5_Tear.replacement = m_Atlas5_Tear_2;
		}else{
			m_Atlas5.replacement = m_Atlas5_1;
			m_Atlas6.replacement = m_Atlas6_1;
			m_Atlas5_Tear.replacement = m_Atlas5_Tear_1;
		}
		// Destroy(this) removes only this component; the GameObject and the replacements just
		// assigned stay in place.
		Destroy(this);
	}
}
