/*
 * Displays one inventory item as a list row. SetData fills in the name, count, description, icon
 * and reinforce badge, and shows an equip marker or unequip button when an adventurer holds the
 * item. A row with m_SellItemListControll set sends clicks to the sell list. Otherwise the back
 * type of m_ItemListControll picks the description text, and a click opens an ItemDetailWnd that
 * calls back into RequestItemClickToEquip. SetData must run before any click, since it stores
 * m_Data and m_bDetailBtnShow for ClickOn.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class ItemControll : MonoBehaviour {

    /// <summary>
    /// Item record from the last SetData call; it is handed to the detail window and to the equip
    /// and sell requests.
    /// </summary>
    public DB_ITEM_DATA m_Data = null;
	public UILabel m_ItemName	= null;
	public UILabel m_ItemCount  = null;
	public UILabel m_ItemDescription = null;
	public UISprite m_ItemIcon  = null;
	public UISprite m_EquipIcon = null;
    public GameObject m_SellBtn = null;
	public GameObject m_UnEquipBtn = null;
	public ItemListControll m_ItemListControll = null;
	public ItemListControll m_SellItemListControll = null;
	public UISprite m_ItemRank = null;
	public UILabel	m_ItemRankLabel = null;

	/// <summary>
	/// Whether the detail window's OK and Cancel buttons are shown; written by SetData and read by
	/// ClickOn.
	/// </summary>
	bool m_bDetailBtnShow;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Looks up the item's table row by uProto, then chooses the description: the sell list and
	/// back types other than 0 and 4 use the item's own description, type 0 uses string 1634, and
	/// type 4 uses a stat summary.
	/// </summary>
	public void SetData(DB_ITEM_DATA data, bool bBtnShow)
    {

        TELRELIN.GameData._ITEMDATA_ itemData = _GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(data.uProto);

		// A sell list takes precedence, so GetBackType plays no part in choosing the text here.
		if (m_SellItemListControll != null) {
			this.m_Data = data;
			m_ItemName.text = itemData.pName;
			m_ItemCount.text = "x" + data.uCount;
			m_ItemDescription.text = itemData.pDescription;
		}
		else {
			switch (m_ItemListControll.GetBackType()) {
			case 0:
				this.m_Data = data;
				m_ItemName.text = itemData.pName;
				m_ItemCount.text = "x" + data.uCount;
				m_ItemDescription.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1634).pString;
				break;
			case 4:
				this.m_Data = data;
				m_ItemName.text = itemData.pName;
				m_ItemCount.text = "x" + data.uCount;
				// Cleared first because showItemAttrData appends to this label.
				m_ItemDescription.text = "";
				showItemData(data);
				break;
			default:
				this.m_Data = data;
				m_ItemName.text = itemData.pName;
				m_ItemCount.text = "x" + data.uCount;
				m_ItemDescription.text = itemData.pDescription;
				break;
			}
		}

        m_ItemIcon.gameObject.SetActive(true);


        m_ItemIcon.atlas = GData.dataLoadManager.LoadObject(itemData.pAtlas).GetComponent<UIAtlas>();
        m_ItemIcon.spriteName = itemData.pSprite;

		// Only amulets and weapons show the reinforce badge; other types hide it, so a reused row
		// does not keep an old value.
		if (itemData.type == TELRELIN.GameData._ITEMDATA_.Type.AMULET || itemData.type == TELRELIN.GameData._ITEMDATA_.Type.WEAPON) {
			m_ItemRank.gameObject.SetActive(true);
			m_ItemRankLabel.gameObject.SetActive(true);
			m_ItemRankLabel.text = data.cReinforce.ToString();
		} else {
			m_ItemRank.gameObject.SetActive(false);
			m_ItemRankLabel.gameObject.SetActive(false);
		}
		// Reset before the adventurer check so both stay hidden when the item is not equipped or
		// the lookup fails.
		m_EquipIcon.gameObject.SetActive(false);
		m_UnEquipBtn.SetActive(false);

		// A nonzero lAdventurer is looked up in the player's adventurer list and then in the
		// adventurer table; both must succeed to show the equip state.
		if (data.lAdventurer != 0) {
			M2C_DB_ADVENTURER_DATA adventurer_Data = null;
			
			if (GData.PlayerParams.m_AdventurerList.TryGetValue(data.lAdventurer, out adventurer_Data))
			{
                TELRELIN.GameData._ADVENTURERDATA_ adData = _GAMEDATA_<uint, TELRELIN.GameData._ADVENTURERDATA_>.GetData(adventurer_Data.uAdventurerID);

                // The unequip button replaces the marker only when bBtnShow is set, the back type
                // is 1 and the item belongs to the list's input adventurer; otherwise the marker
                // shows the adventurer's portrait sprite.
                if (adData != null) {

					//当启动脱装备按钮
					if (bBtnShow && m_ItemListControll != null 
					    && m_ItemListControll.GetBackType() == 1 && data.lAdventurer == m_ItemListControll.m_lInputAdventurerID) {
                        m_EquipIcon.gameObject.SetActive(false);
						m_UnEquipBtn.SetActive(true);
					}
					else {
                        m_EquipIcon.gameObject.SetActive(true);
						m_EquipIcon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
						m_EquipIcon.spriteName = adData.pSprite;
					}

					// For an equipped item, only back types 3 and 4 update m_bDetailBtnShow; in
					// other types it keeps its previous value.
					if (m_ItemListControll.GetBackType() == 4 || m_ItemListControll.GetBackType() == 3) {
						m_bDetailBtnShow = bBtnShow;
					}

					// Returning here skips the assignment below, which is why the flag is set
					// above instead.
					return;
				}
			}
		}

		// Reached for items with no adventurer, or when either lookup fails.
		m_bDetailBtnShow = bBtnShow;
	}

	public void setSellBtn(bool bActive)
	{
		m_SellBtn.SetActive(bActive);
	}

	void ClickOn()
    {
		
		if (m_SellItemListControll != null)
		{
			SellClickOn();
			return;
		}

        // The window is parented under the list and given this row so that its OK handler can call
        // RequestItemClickToEquip.
        GameObject gb = Instantiate(Resources.Load("THSGUIEx/ItemWnd/ItemDetailWnd")) as GameObject;
        ItemDetailWnd wnd = gb.GetComponent<ItemDetailWnd>();
		gb.transform.parent = m_ItemListControll.transform;
		wnd.m_ItemControll = this;
        wnd.setData(m_Data);
		wnd.setBtnActive(m_bDetailBtnShow);
		// Back type 3 labels the OK button with string 1009; all other types use 1636.
		if (m_ItemListControll.GetBackType() == 3)
			wnd.setLabel (_GAMEDATA_<uint, _STRINGDATA_>.GetData (1009).pString);
		else
        	wnd.setLabel (_GAMEDATA_<uint, _STRINGDATA_>.GetData (1636).pString);
	}

	/// <summary>
	/// In back type 4 the list opens adventurer selection for the item; in every other type it
	/// equips the item directly.
	/// </summary>
	public void RequestItemClickToEquip()
	{
		if (m_ItemListControll.GetBackType () == 4)
		{
			m_ItemListControll.OpenAdventurerSelect(m_Data);
		}else
		{
			m_ItemListControll.ItemClickToEquip(m_Data);
		}
	}

	void SellClickOn()
	{
		if (m_SellItemListControll != null)
		{
			m_SellItemListControll.ItemClickToSell(m_Data);
        }
    }

 
    /// <summary>
    /// Picks the largest unit the time strictly exceeds and truncates. For example, 7200 is at most
    /// 86400 but over 3600, so it gives "2" plus string 4. Exactly 3600 falls through to minutes,
    /// giving "60" plus string 3.
    /// </summary>
    string TimeCal(double time)
    {
        string str = string.Empty;
		if (time > (3600 * 24))
		{
            str = ((int)(time / (3600 * 24))).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(5).pString;
		}
		else if (time > 3600)
		{
			str = ((int)(time / 3600)).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(4).pString;
		}
		else if (time > 60)
		{
			str = ((int)(time / 60)).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(3).pString;
		}
		else {
			str = ((int)time).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(2).pString;
		}
        return str;
    }

    void PhotoClick()
    {
    }

	#region 显示装备属性

	/// <summary>
	/// Appends a "name+value " entry for each nonzero stat, in the fixed order HP, Atk, Resume,
	/// Def, Hit, Dodge, Critical, Resistance. For example, nAtk=12 and nDef=5 give "&lt;1027&gt;+12
	/// &lt;1621&gt;+5 ".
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
		m_ItemDescription.text += label + " ";
	}
	#endregion
}
