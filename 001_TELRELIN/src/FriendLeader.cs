/*
 * Fills one leader slot from a server adventurer record. A null record hides every widget.
 * Otherwise the widgets are shown and filled from the static adventurer and peculiarity tables,
 * looked up by the record's IDs. The rank picks the frame and star sprites, the atlases are loaded
 * by path on each call, and IsFriend decides what the peculiarity labels show.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class FriendLeader : MonoBehaviour {
    public UILabel m_LeaderLevel;
    public UILabel m_LeaderRank;
    public UILabel m_PecName;
    public UILabel m_PecExplain;
    public UISprite m_LeaderPhoto;
    public UISprite m_LeaderType;
    public UISprite m_LeaderFrame;
    public UISprite m_LeaderStar;

    public void SetData(M2C_DB_ADVENTURER_DATA data,bool IsFriend)
    {
        // Null means an empty slot: all eight widgets are hidden and nothing else is touched.
        if (data == null)
        {
            m_LeaderLevel.gameObject.SetActive(false);
            m_LeaderRank.gameObject.SetActive(false);
            m_PecName.gameObject.SetActive(false);
            m_PecExplain.gameObject.SetActive(false);
            m_LeaderPhoto.gameObject.SetActive(false);
            m_LeaderType.gameObject.SetActive(false);
            m_LeaderFrame.gameObject.SetActive(false);
            m_LeaderStar.gameObject.SetActive(false);
        }
        else
        {
            m_LeaderLevel.gameObject.SetActive(true);
            m_LeaderRank.gameObject.SetActive(true);
            m_PecName.gameObject.SetActive(true);
            m_PecExplain.gameObject.SetActive(true);
            m_LeaderPhoto.gameObject.SetActive(true);
            m_LeaderType.gameObject.SetActive(true);
            m_LeaderFrame.gameObject.SetActive(true);
            m_LeaderStar.gameObject.SetActive(true);

            // The widgets are already active at this point, so a missing adventurer entry returns
            // with them visible and still holding whatever an earlier call left.
            _ADVENTURERDATA_ tmp_AdvData = _GAMEDATA_ < uint, _ADVENTURERDATA_ >.GetData(data.uAdventurerID);
            if (tmp_AdvData == null)
                return;

            m_LeaderLevel.text = "Lv." + data.cLevel;
            m_LeaderRank.text = data.cRank.ToString();

            m_LeaderPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
            m_LeaderPhoto.spriteName = tmp_AdvData.pSprite;
            m_LeaderType.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
			// The type frame sprite name is built from the adventurer type; type 2 gives
			// "OutsideFrame_2".
			m_LeaderType.spriteName = "OutsideFrame_" + tmp_AdvData.cType;

            m_LeaderFrame.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
            m_LeaderFrame.spriteName = tmp_AdvData.GetFrameSpriteName(data.cRank);
            m_LeaderStar.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
            m_LeaderStar.spriteName = tmp_AdvData.GetStarSpritName(data.cRank);

            _PECULIARITYDATA_ tmp_Pec = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
            // A missing peculiarity entry also returns after level, rank and icons are set but
            // before either peculiarity label is written.
            if (tmp_Pec == null)
                return;

            if (IsFriend)
            {
                // When the record's peculiarity equals the adventurer's own table peculiarity, the
                // name is wrapped in NGUI colour markup; any other peculiarity is shown plain.
                if(data.uPecuiliarity == tmp_AdvData.uPeculiarity)
                    m_PecName.text = string.Format("[E4A61B]{0}[-]",tmp_Pec.pName);
                else
                    m_PecName.text = tmp_Pec.pName;

                m_PecExplain.text = tmp_Pec.pDetail;
            }
            else
            {
                // Non-friends see string table entry 167 in place of the peculiarity and an empty
                // explanation; if that entry is missing, both labels are cleared.
                _STRINGDATA_ tmp_String = _GAMEDATA_<uint, _STRINGDATA_>.GetData(167);
                if (tmp_String != null)
                {
                    m_PecName.text = tmp_String.pString;
                    m_PecExplain.text = string.Empty;
                }
                else
                {
                    m_PecName.text = string.Empty;
                    m_PecExplain.text = string.Empty;
                }
                    
            }
        }
    }
}
