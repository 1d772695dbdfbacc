/*
 * Shows one adventurer-book slot, first as a locked placeholder and then as an unlocked entry.
 * SetData fills the slot from a book definition and locks it. inputData then attaches the player's
 * record for that book and unlocks it. BtnClick reads the lock flag to choose between showing the
 * book's name and selecting the book on the owning AdventurerBook, and drags are passed on to that
 * owner.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;

public class AdventurerBookToken : MonoBehaviour
{
	public UISprite m_ADSetHeadPhoto;

	public UISprite m_ADSetType;

	public UISprite m_ADFrame;

	public GameObject m_Mask;

	public UILabel m_ADSetNO;

	public UISprite m_ADSetClear;

	/// <summary>
	/// True after SetData and false after inputData; BtnClick uses it to choose between the name
	/// tip and selection.
	/// </summary>
	private bool bIsLock;

	private M2C_DB_ADVENTURERBOOK_DATA m_AdventurerBookData;

	public AdventurerBook m_AdventurerBook;

	private string m_bookName = string.Empty;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// A null book, or a book whose adventurer ID has no game-data entry, returns early and leaves
	/// the slot as it was.
	/// </summary>
	public void SetData(_BOOKDATA_ bookData)
	{
		if (bookData == null)
		{
			return;
		}
		_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(bookData.uAdventurerID);
		if (data == null)
		{
			return;
		}
        // On CN and CN test servers, and on local builds with the CN setting, the clear sprite is
        // drawn from a different atlas.
        if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN
            || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
        {
            m_ADSetClear.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
        }

        this.m_ADSetHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
		this.m_ADSetHeadPhoto.spriteName = data.pSprite;
		this.m_ADSetType.spriteName = "OutsideFrame_" + data.cType;
		// A type outside these three cases keeps whatever frame sprite was set before.
		switch (data.cType)
		{
		case _GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE:
			this.m_ADFrame.spriteName = "Frame_7_8";
			break;
		case _GAMEDATA_.AtkType.ADVENTURE_TYPE_RANGER:
			this.m_ADFrame.spriteName = "Frame_5_6";
			break;
		case _GAMEDATA_.AtkType.ADVENTURE_TYPE_MAGIC:
			this.m_ADFrame.spriteName = "Frame_3_4";
			break;
		}
		this.m_ADSetNO.text = "No." + bookData.id;
		NGUITools.SetActive(this.m_Mask, true);
		NGUITools.SetActive(this.m_ADSetType.transform.gameObject, true);
		NGUITools.SetActive(this.m_ADFrame.transform.gameObject, true);
		NGUITools.SetActive(this.m_ADSetNO.transform.gameObject, true);
		NGUITools.SetActive(this.m_ADSetClear.transform.gameObject, false);
		this.bIsLock = true;
		this.m_bookName = bookData.pName;
	}

	public void inputData(M2C_DB_ADVENTURERBOOK_DATA inputData)
	{
		if (inputData == null)
		{
			return;
		}
		this.m_AdventurerBookData = inputData;
		this.bIsLock = false;
		// The mask is pushed 2 units back only while its world z is below zero, so a mask at z -1
		// moves to 1, and later calls leave it there.
		if (this.m_Mask.transform.position.z < 0f)
		{
			this.m_Mask.transform.position += new Vector3(0f, 0f, 2f);
		}
		// The clear badge is shown only when cComplete is exactly 1.
		if (inputData.cComplete == 1)
		{
			this.m_ADSetClear.gameObject.SetActive(true);
		}
		else
		{
			this.m_ADSetClear.gameObject.SetActive(false);
		}
	}

	private void OnDrag(Vector2 Delta)
	{
		if (this.m_AdventurerBook != null)
		{
			this.m_AdventurerBook.SelectAdventurerDrag(Delta);
		}
	}

	private void BtnClick()
	{
		if (this.bIsLock)
		{
			// A locked slot has no record yet, so it shows only the stored book name.
			this.m_AdventurerBook.showNameTip(this.m_bookName);
		}
		else if (this.m_AdventurerBook != null && !this.bIsLock)
		{
			this.m_AdventurerBook.SelectClick(this.m_AdventurerBookData.uBookID);
		}
	}
}
