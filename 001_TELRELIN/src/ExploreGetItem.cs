using UnityEngine;
using TELRELIN.GameData;
public class ExploreGetItem : MonoBehaviour {
	public UISprite m_ADSetHeadPhoto;					//图片
	public UISprite m_ADFrame;
	public UILabel m_ItemName;							//物品名称
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Loads the head photo atlas on every call and then picks the sprite by the item's sprite
	/// name, so the atlas must be set before the name.
	/// </summary>
	public void setData(_ITEMDATA_ itemData)
	{
		//头像
		m_ADSetHeadPhoto.atlas = GData.dataLoadManager.LoadObject( "Data/headphoto/headphoto" ).GetComponent<UIAtlas>();
		m_ADSetHeadPhoto.spriteName = itemData.pSprite;
		
		//名称
		m_ItemName.text = itemData.pName;

	}

	private void BlackMarkClick()
	{

	}
}
