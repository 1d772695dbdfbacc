/*
 * A popup showing one item's icon, name, description and, for amulets and weapons, its stat
 * bonuses. ItemControll.ClickOn creates it and calls setData, setBtnActive and setLabel. The OK
 * handler forwards to the owning row's RequestItemClickToEquip, and both click handlers destroy
 * the window.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class ItemDetailWnd : MonoBehaviour {
    public UILabel m_InfoLabel = null;
    public UILabel m_NameLabel = null;
    public UILabel m_DescriptiontLabel = null;
    public UISprite m_IconSprite = null;
    public GameObject m_OKBtn = null;
    public GameObject m_CancelBtn = null;
    /// <summary>
    /// The row that opened this window; if it is null, OK only closes the window.
    /// </summary>
    public ItemControll m_ItemControll = null;
	public UILabel m_OKBtnLabel = null;
	// Use this for initialization
	void Start () {
	    
	}
    
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Returns early if the item is not in the table, which leaves the labels as they were.
    /// </summary>
    public void setData(DB_ITEM_DATA data)
    {
        TELRELIN.GameData._ITEMDATA_ itemData = _GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(data.uProto);

        if (itemData == null)
        {
            return;
        }
		m_IconSprite.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_IconSprite.spriteName = itemData.pSprite;
        m_NameLabel.text = itemData.pName;
        // Cleared first because showItemAttrData appends stat entries to it.
        m_InfoLabel.text = "";

		if (itemData.type == TELRELIN.GameData._ITEMDATA_.Type.AMULET || itemData.type == TELRELIN.GameData._ITEMDATA_.Type.WEAPON) {
			showItemData(data);
		}

        m_DescriptiontLabel.text = itemData.pDescription;
    }

    /// <summary>
    /// Forwards to the owning row and then destroys the window, even when no row is set.
    /// </summary>
    void OnSellItemClick()
    {
        if(m_ItemControll != null)
        {
            m_ItemControll.RequestItemClickToEquip();
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Closes the window without any request.
    /// </summary>
    void BlackMarkClick()
    {
        Destroy(this.gameObject);
    }

	#region 显示装备属性
	
	/// <summary>
	/// Uses the same stat order and string IDs as ItemControll, but lays the entries out two per
	/// line.
	/// </summary>
	private void showItemData(DB_ITEM_DATA itemData)
	{
		int count = 0;
		
		if (itemData.nHP != 0) {
			showItemAttrData(itemData.nHP, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString);
		}
		
		if (itemData.nAtk != 0) {
			showItemAttrData(itemData.nAtk, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString);
		}
		
		if (itemData.nResume != 0) {
			showItemAttrData(itemData.nResume, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString);
		}
		
		if (itemData.nDef != 0) {
			showItemAttrData(itemData.nDef, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1621).pString);
		}
		
		if (itemData.nHit != 0) {
			showItemAttrData(itemData.nHit, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1622).pString);
		}
		
		if (itemData.nDodge != 0) {
			showItemAttrData(itemData.nDodge, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1623).pString);
		}
		
		if (itemData.nCritical != 0) {
			showItemAttrData(itemData.nCritical, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1624).pString);
		}
		
		if (itemData.nResistance != 0) {
			showItemAttrData(itemData.nResistance, (count++), _GAMEDATA_<uint, _STRINGDATA_>.GetData(1625).pString);
		}
	}
	
	private void showItemAttrData(int nNum, int nCount, string pString)
	{
		string label = pString + "+" + nNum;
		// Even positions end with a space and odd ones with a newline. With HP, Atk and Def
		// nonzero (positions 0, 1, 2), this gives "HP+a Atk+b\nDef+c ".
		if (nCount % 2 == 0) {
			m_InfoLabel.text += label + " ";
		}else {
			m_InfoLabel.text += label + "\n";
		}
	}
	#endregion

	/// <summary>
	/// OK and Cancel are always shown or hidden together.
	/// </summary>
	public void setBtnActive(bool bShow)
	{
		m_OKBtn.SetActive (bShow);
		m_CancelBtn.SetActive (bShow);
	}

	public void setLabel(string str)
	{
		m_OKBtnLabel.text = str;
	}
}
