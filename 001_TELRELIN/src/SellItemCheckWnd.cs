/*
 * Runs a sell confirmation dialog for one item stack. setData shows the item's name, icon and
 * count, starting at the full stack. The left and right buttons step the count within 0 and the
 * stack size, the sell button posts C2M_SellItem with the stack record and the chosen count, and
 * tapping the dark mask closes the dialog without selling. The buttons and the sell request all
 * read the record stored by setData, so setData must run first.
 */
using UnityEngine;

public class SellItemCheckWnd : MonoBehaviour
{
    public UISprite m_BlackMark;

    public UILabel m_TitleLabel;

    public UILabel m_NameLabel;

    public UILabel m_CountLabel;

    public UISprite m_IconSprite;

    private int m_nNowCount = 0;

    private TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA m_dbItemData = null;


    #region MonoBehavior functions

    // Use this for initialization
    protected void Start()
    {
    }

    // Update is called once per frame
    protected void Update()
    {
    }

    #endregion


    public void setData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA data)
    {
        m_dbItemData = data;
        // The record is stored before this lookup, so an unknown proto still leaves the buttons
        // and selling working with blank labels.
        TELRELIN.GameData._ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ITEMDATA_>.GetData(data.uProto);
        if (itemData == null)
        {
            return ;
        }
        m_TitleLabel.text = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData((uint)1603).pString ;
        m_NameLabel.text = itemData.pName ;
        m_IconSprite.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas>() ;
        m_IconSprite.spriteName = itemData.pSprite ;

        // The count starts at the full stack; for example, uCount 5 shows "5".
        m_nNowCount = (int)data.uCount ;
        m_CountLabel.text = m_nNowCount.ToString () ;
    }

    private void OnLeftBtnClick()
    {
        // Clamped at 0, so pressing repeatedly at zero stays at zero, and a count of 0 can still
        // be sent.
        m_nNowCount -- ;
        if (m_nNowCount < 0)
        {
            m_nNowCount = 0 ;
        }
        m_CountLabel.text = m_nNowCount.ToString () ;
    }

    private void OnRightBtnClick()
    {
        m_nNowCount ++ ;
        // Clamped at the stack size: at 5 of 5, a press makes 6 and is pulled back to 5.
        if (m_nNowCount > (int)m_dbItemData.uCount)
        {
            m_nNowCount = (int)m_dbItemData.uCount ;
        }
        m_CountLabel.text = m_nNowCount.ToString () ;
    }

    private void OnSellItemClick()
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SellItem proSellItem = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SellItem ();
        proSellItem.dbItemData = m_dbItemData ;
        proSellItem.nCount = m_nNowCount ;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket (proSellItem);
        // The dialog is destroyed right after posting, without waiting for the server's reply.
        Destroy (gameObject) ;
    }

    private void BlackMarkClick()
    {
        Destroy (gameObject) ;
    }
}
