/*
 * Drives one small roster slot that can show an owned adventurer, an item, a locked adventurer or
 * an empty placeholder. Each setter swaps the head image and toggles the same set of overlay
 * widgets for its mode. Only setData and setLockData store the experience and crystal rates that
 * callers read back through GetExpRate and GetCrystalRate. The lock flag set here is read through
 * isMask. bLockForBtn is a separate flag that only callers change.
 */
using UnityEngine;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class AdventurerForShow : MonoBehaviour 
{
	public UISprite m_ADSetHeadPhoto 	= null;
	public UISprite m_ADSetType 	 	= null;
	public UISprite m_ADSetStar 	 	= null;
	public UISprite m_ADFrame 		 	= null;

	public GameObject m_Mask 		 	= null;

	public UILabel m_ADSetLevel 	 	= null;
	public UILabel m_ADSetRank 		 	= null;

	private bool 	bIsLock 		 	= false;
	private bool 	bLockForBtn  	 	= false;

	/// <summary>
	/// Set only by setData; the item, lock and empty modes leave whatever adventurer was stored
	/// before.
	/// </summary>
	private M2C_DB_ADVENTURER_DATA m_AdventurerData = null;

	/// <summary>
	/// Both rates start at 1 and keep their last value until setData or setLockData copies the
	/// combine and sell values from the adventurer table.
	/// </summary>
	private int m_nEXPRate				= 1;
	private int m_nCrystalRate			= 1;
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// An unknown adventurer ID returns before anything changes, so the slot keeps its previous
	/// contents.
	/// </summary>
	public void setData(M2C_DB_ADVENTURER_DATA data)
	{
		var adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
		if( adventurerData == null )
			return;

		m_AdventurerData   = data;

		m_ADSetHeadPhoto.atlas = (GData.dataLoadManager.LoadObject("Data/headphoto/headphoto") as GameObject).GetComponent<UIAtlas>();
		m_ADSetHeadPhoto.spriteName = adventurerData.pSprite;
		m_ADSetType.spriteName = "OutsideFrame_" + adventurerData.cType;
		m_ADFrame.spriteName = adventurerData.GetFrameSpriteName( data.cRank );

		m_ADSetLevel.text 	= "Lv." + data.cLevel.ToString();
		m_ADSetRank.text 	= data.cRank.ToString();

		m_ADSetStar.atlas 	= (GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI") as GameObject).GetComponent<UIAtlas>();
		m_ADSetStar.spriteName = adventurerData.GetStarSpritName( data.cRank );

		NGUITools.SetActive(m_Mask, false);
		NGUITools.SetActive(m_ADSetType.transform.gameObject, true);
		NGUITools.SetActive(m_ADFrame.transform.gameObject, true);
		NGUITools.SetActive(m_ADSetLevel.transform.gameObject, true);
		NGUITools.SetActive(m_ADSetRank.transform.gameObject, true);
		NGUITools.SetActive(m_ADSetStar.transform.gameObject, true);

		bIsLock				= false;
		m_nEXPRate			= adventurerData.nCombine;
		m_nCrystalRate		= adventurerData.nSell;
	}

	/// <summary>
	/// Shows only the item's head sprite and hides every overlay; the lock flag, stored adventurer
	/// and rates are not changed.
	/// </summary>
	public void setItemData(DB_ITEM_DATA data)
	{
		var itemData 		= _GAMEDATA_<uint, _ITEMDATA_>.GetData(data.uProto);
		if(itemData == null)
			return;

		m_ADSetHeadPhoto.atlas = (GData.dataLoadManager.LoadObject("Data/headphoto/headphoto") as GameObject).GetComponent<UIAtlas>();
		m_ADSetHeadPhoto.spriteName = itemData.pSprite;

		NGUITools.SetActive(m_Mask, false);
		NGUITools.SetActive(m_ADSetType.transform.gameObject, false);
		NGUITools.SetActive(m_ADFrame.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetLevel.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetRank.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetStar.transform.gameObject, false);
	}
	/// <summary>
	/// Locked mode shows the mask, the given rank and the rank-1 star sprite. It takes no level or
	/// frame and does not store an adventurer record.
	/// </summary>
	public void setLockData(uint uAdventurerID, byte cRank)
	{
		var adventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(uAdventurerID);
		if( adventurerData == null )
			return;

		m_ADSetHeadPhoto.atlas = (GData.dataLoadManager.LoadObject("Data/headphoto/headphoto") as GameObject).GetComponent<UIAtlas>();
		m_ADSetHeadPhoto.spriteName = adventurerData.pSprite;
		m_ADSetRank.text 	= cRank.ToString();
		m_ADSetStar.atlas 	= (GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI") as GameObject).GetComponent<UIAtlas>();
		m_ADSetStar.spriteName = adventurerData.GetStarSpritName( 1 );

		NGUITools.SetActive(m_Mask, true);
		NGUITools.SetActive(m_ADSetType.transform.gameObject, false);
		NGUITools.SetActive(m_ADFrame.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetLevel.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetRank.transform.gameObject, true);
		NGUITools.SetActive(m_ADSetStar.transform.gameObject, true);

		bIsLock					= true;
		m_nEXPRate				= adventurerData.nCombine;
		m_nCrystalRate			= adventurerData.nSell;
	}

	/// <summary>
	/// Shows a placeholder sprite with every overlay hidden; the lock flag and rates keep their
	/// earlier values.
	/// </summary>
	public void setNullData()
	{
		m_ADSetHeadPhoto.atlas = (GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2") as GameObject).GetComponent<UIAtlas>();
		m_ADSetHeadPhoto.spriteName = "SpaceBtn_NoClick";

		NGUITools.SetActive(m_Mask, false);
		NGUITools.SetActive(m_ADSetType.transform.gameObject, false);
		NGUITools.SetActive(m_ADFrame.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetLevel.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetRank.transform.gameObject, false);
		NGUITools.SetActive(m_ADSetStar.transform.gameObject, false);
	}

	public M2C_DB_ADVENTURER_DATA GetAdventurerData()
	{
		return m_AdventurerData;
	}

	public bool isMask()
	{
		return bIsLock;
	}

	public void unLock()
	{
		bIsLock = false;
	}
	public void setLockForBtn( bool block )
	{
		bLockForBtn = block;
	}

	public bool getLockForBtn()
	{
		return bLockForBtn;
	}
	public int GetExpRate()
	{
		return m_nEXPRate;
	}
	public int GetCrystalRate()
	{
		return m_nCrystalRate;
	}
}
