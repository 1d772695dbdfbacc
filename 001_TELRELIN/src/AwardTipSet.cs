/*
 * Fills a row of up to three reward slots from one of three sources: an award table entry, a
 * server activity award record, or a story table entry. It then shows the filled slots and spaces
 * them horizontally. Each fill method clears every label and resets the icon atlases. It then
 * walks the reward kinds in a fixed order, putting each non-zero amount into the first slot whose
 * amount label is still empty, while a card reward instead fills the slot's head photo, type,
 * frame, star and rank label. A slot counts as used when its amount label or its rank label holds
 * text, and that one test drives which slot objects are shown and which spacing is applied. Each
 * fill method records its source in m_NowScene, which Click later reads to decide which window to
 * notify.
 */
using UnityEngine;

public class AwardTipSet : MonoBehaviour {

    /// <summary>
    /// Root object of each slot; every fill call activates or hides it, then moves it along x in
    /// the layout step at the end, keeping its z.
    /// </summary>
    public GameObject       m_Award1;
    public GameObject       m_Award2;
    public GameObject       m_Award3;
    /// <summary>
    /// Per-slot group for card visuals; a fill call shows it when the slot holds a card and hides
    /// it when the slot holds a plain amount.
    /// </summary>
    public GameObject       m_AwardTipRank1;
    public GameObject       m_AwardTipRank2;
    public GameObject       m_AwardTipRank3;

    /// <summary>
    /// Amount text per slot; an empty string marks the slot as free, so the fill order only works
    /// because each fill method clears these first.
    /// </summary>
    public UILabel          m_AwardTipLabel1;
    public UILabel          m_AwardTipLabel2;
    public UILabel          m_AwardTipLabel3;
    /// <summary>
    /// Card rank text per slot; only the card branches write it, so non-empty text here means the
    /// slot holds a card.
    /// </summary>
    public UILabel          m_AwardTipRankLabel1;
    public UILabel          m_AwardTipRankLabel2;
    public UILabel          m_AwardTipRankLabel3;

    /// <summary>
    /// Per-slot icon: a currency sprite from atlas3 for amounts, or an adventurer head photo from
    /// the headphoto atlas for a card.
    /// </summary>
    public UISprite         m_AwardTipIcon1;
    public UISprite         m_AwardTipIcon2;
    public UISprite         m_AwardTipIcon3;
    /// <summary>
    /// Star, type and frame sprites are written only by the card branches; slots that hold amounts
    /// leave them as an earlier call set them.
    /// </summary>
    public UISprite         m_AwardTipStar1;
    public UISprite         m_AwardTipStar2;
    public UISprite         m_AwardTipStar3;
    public UISprite         m_AwardTipType1;
    public UISprite         m_AwardTipType2;
    public UISprite         m_AwardTipType3;
    public UISprite         m_AwardTipFrame1;
    public UISprite         m_AwardTipFrame2;
    public UISprite         m_AwardTipFrame3;

    /// <summary>
    /// Targets for Click; only the one that matches m_NowScene is used, and only the battle window
    /// is null-checked there.
    /// </summary>
    public StoryWndControll m_StoryWndControll;
    public AwardControl     m_AwardControl;
    public BattleWnd        m_BattleWnd;

    /// <summary>
    /// Which fill source produced the current tip; Click switches on it to pick the window to
    /// notify.
    /// </summary>
    public enum Scene
    {
        STORY = 0,
        AWARD,
        BATTLE,
    }

    /// <summary>
    /// Assigned at the very start of each fill method, so it changes even when the data lookup
    /// fails and the method returns early.
    /// </summary>
    public Scene m_NowScene;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Looks up the award table entry for the ID. On a null result it returns after setting the
    /// scene, leaving the slots' previous texts, sprites and visibility untouched. Rewards are
    /// placed in this order: reputation, crystal, energy, exp, point, then card.
    /// </summary>
    public void AwardGet(uint uAwardID)
    {
        m_NowScene = Scene.AWARD;

        TELRELIN.GameData._AWARDDATA_ Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._AWARDDATA_>.GetData(uAwardID);

        if (Data == null)
            return;

        // Clearing all six texts makes "empty" mean "free in this call". Clearing the rank labels
        // also keeps a card from the previous call from counting in the visibility test below.
        m_AwardTipLabel1.text = string.Empty;
        m_AwardTipLabel2.text = string.Empty;
        m_AwardTipLabel3.text = string.Empty;
        m_AwardTipRankLabel1.text = string.Empty;
        m_AwardTipRankLabel2.text = string.Empty;
        m_AwardTipRankLabel3.text = string.Empty;

        // The card branch swaps an icon to the head-photo atlas, so each icon is put back on
        // atlas3 here; otherwise a currency sprite name would be looked up in the head-photo
        // atlas.
        m_AwardTipIcon1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>();;
        m_AwardTipIcon2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>();;
        m_AwardTipIcon3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>();;

        // Reputation is placed first, so when it is non-zero it always takes slot 1.
        if (Data.uReputation != 0)
        {
            m_AwardTipIcon1.spriteName = "icon_Reputation";
            m_AwardTipLabel1.text = Data.uReputation.ToString();
        }

        // Crystal is tried only in slots 1 and 2; only reputation can come before it, so one of
        // those two is always free.
        if (Data.uCrystal != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Crystal";
                m_AwardTipLabel1.text = Data.uCrystal.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Crystal";
                m_AwardTipLabel2.text = Data.uCrystal.ToString();
            }
        }

        // Energy, exp and point each take the first free slot of the three, and once all three
        // hold text a later amount is not shown. Example: reputation 10, crystal 5, energy 3 and
        // exp 7 fill slots 1 to 3 with 10, 5 and 3, and the 7 exp is dropped.
        if (Data.uEnergy != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Energy";
                m_AwardTipLabel1.text = Data.uEnergy.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Energy";
                m_AwardTipLabel2.text = Data.uEnergy.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_Energy";
                m_AwardTipLabel3.text = Data.uEnergy.ToString();
            }
        }

        if (Data.uExp != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_EXP";
                m_AwardTipLabel1.text = Data.uExp.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_EXP";
                m_AwardTipLabel2.text = Data.uExp.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_EXP";
                m_AwardTipLabel3.text = Data.uExp.ToString();
            }
        }

        if (Data.uPoint != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Point";
                m_AwardTipLabel1.text = Data.uPoint.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Point";
                m_AwardTipLabel2.text = Data.uPoint.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_Point";
                m_AwardTipLabel3.text = Data.uPoint.ToString();
            }
        }

        // The card is looked up in the adventurer table; if that returns null, none of the three
        // branches below matches and the card is not shown.
        if (Data.uCard != 0)
        {
            TELRELIN.GameData._ADVENTURERDATA_ AdvData = TELRELIN.GameData._GAMEDATA_<System.UInt32, TELRELIN.GameData._ADVENTURERDATA_>.GetData(Data.uCard);

            // The card takes the first slot whose amount label is empty. Only this block writes
            // rank labels, and they were cleared at the start, so the rank-label test always
            // passes within one call.
            if (m_AwardTipLabel1.text == string.Empty &&
                AdvData != null && m_AwardTipRankLabel1.text == string.Empty)
            {
                // The icon moves to the head-photo atlas for this slot; the reset near the top of
                // the next fill call puts it back on atlas3.
                m_AwardTipIcon1.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AwardTipIcon1.spriteName = AdvData.pSprite;
                m_AwardTipType1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                // The type sprite name is "OutsideFrame_" followed by the adventurer's cType in
                // its string form.
                m_AwardTipType1.spriteName = "OutsideFrame_" + AdvData.cType;

                m_AwardTipFrame1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                // The frame is picked with the raw rank, zero included, while the star and rank
                // text below fall back to rank 1 when the rank is zero.
                m_AwardTipFrame1.spriteName = AdvData.GetFrameSpriteName(Data.cCardRank);

                NGUITools.SetActive(m_AwardTipRank1, true);

                // A rank of zero is shown as rank 1. For example, cCardRank 0 gives the rank-1
                // star and the text "1", while cCardRank 3 gives the rank-3 star and "3".
                if (Data.cCardRank != 0)
                {
                    m_AwardTipStar1.spriteName = AdvData.GetStarSpritName( Data.cCardRank );
                    m_AwardTipRankLabel1.text = Data.cCardRank.ToString();
                }
                else
                {
                    m_AwardTipStar1.spriteName = AdvData.GetStarSpritName(1);
                    m_AwardTipRankLabel1.text = "1";
                }
            }
            else if (m_AwardTipLabel2.text == string.Empty &&
                AdvData != null && m_AwardTipRankLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AwardTipIcon2.spriteName = AdvData.pSprite;
                m_AwardTipType2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipType2.spriteName = "OutsideFrame_" + AdvData.cType;

                m_AwardTipFrame2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipFrame2.spriteName = AdvData.GetFrameSpriteName(Data.cCardRank);

                NGUITools.SetActive(m_AwardTipRank2, true);

                if (Data.cCardRank != 0)
                {
                    m_AwardTipStar2.spriteName = AdvData.GetStarSpritName(Data.cCardRank);
                    m_AwardTipRankLabel2.text = Data.cCardRank.ToString();
                }
                else
                {
                    m_AwardTipStar2.spriteName = AdvData.GetStarSpritName(1);
                    m_AwardTipRankLabel2.text = "1";
                }
            }
            else if (m_AwardTipLabel3.text == string.Empty &&
                AdvData != null && m_AwardTipRankLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AwardTipIcon3.spriteName = AdvData.pSprite;
                m_AwardTipType3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipType3.spriteName = "OutsideFrame_" + AdvData.cType;

                m_AwardTipFrame3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipFrame3.spriteName = AdvData.GetFrameSpriteName(Data.cCardRank);

                NGUITools.SetActive(m_AwardTipRank2, true);

                if (Data.cCardRank != 0)
                {
                    m_AwardTipStar3.spriteName = AdvData.GetStarSpritName(Data.cCardRank);
                    m_AwardTipRankLabel3.text = Data.cCardRank.ToString();
                }
                else
                {
                    m_AwardTipStar3.spriteName = AdvData.GetStarSpritName(1);
                    m_AwardTipRankLabel3.text = "1";
                }
            }
        }


        // A slot is shown if either of its texts is set. An amount takes priority: the amount
        // label is shown and the card group hidden; otherwise the card group is shown and the
        // amount label hidden.
        if (m_AwardTipLabel1.text != string.Empty || m_AwardTipRankLabel1.text != string.Empty)
        {
            m_Award1.SetActive(true);

            if (m_AwardTipLabel1.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel1.gameObject, true);
                m_AwardTipRank1.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank1, true);
                m_AwardTipLabel1.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award1.SetActive(false);
        }

        // Same visibility rule for slot 2.
        if (m_AwardTipLabel2.text != string.Empty || m_AwardTipRankLabel2.text != string.Empty)
        {
            m_Award2.SetActive(true);

            if (m_AwardTipLabel2.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel2.gameObject, true);
                m_AwardTipRank2.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank2, true);
                m_AwardTipLabel2.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award2.SetActive(false);
        }

        // Same visibility rule for slot 3.
        if (m_AwardTipLabel3.text != string.Empty || m_AwardTipRankLabel3.text != string.Empty)
        {
            m_Award3.SetActive(true);

            if (m_AwardTipLabel3.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel3.gameObject, true);
                m_AwardTipRank3.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank3, true);
                m_AwardTipLabel3.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award3.SetActive(false);
        }

        // Slots fill front to back, so the shown slots are always none, slot 1, slots 1 and 2, or
        // all three. One slot sits at x 0, two sit at -70 and 70, and three sit at -120, 0 and
        // 120; hidden slots are parked at x 0 and every slot keeps its z.
        if (m_Award1.activeSelf && m_Award2.activeSelf == false && m_Award3.activeSelf == false)
        {
            m_Award1.transform.localPosition = new Vector3( 0,0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
        else if (m_Award1.activeSelf && m_Award2.activeSelf == true && m_Award3.activeSelf == false)
        {
            m_Award1.transform.localPosition = new Vector3(-70, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(70, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
        else if (m_Award1.activeSelf && m_Award2.activeSelf == true && m_Award3.activeSelf == true)
        {
            m_Award1.transform.localPosition = new Vector3(-120, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(120, 0, m_Award3.transform.localPosition.z);
        }else
        {
            // Reached only when no slot is shown, so every slot is simply moved to x 0.
            m_Award1.transform.localPosition = new Vector3(0, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Same placement, visibility and layout as the table overload, but it reads the amounts from a
    /// server activity award record, and the card rank comes from cRank instead of cCardRank.
    /// </summary>
    public void AwardGet(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITYAWARD_DATA AwardData)
    {
        m_NowScene = Scene.AWARD;

        // Unlike the table overload there is no lookup; a null record returns after setting the
        // scene and leaves the previous slot contents on screen.
        if (AwardData == null)
            return;

        m_AwardTipLabel1.text = string.Empty;
        m_AwardTipLabel2.text = string.Empty;
        m_AwardTipLabel3.text = string.Empty;
        m_AwardTipRankLabel1.text = string.Empty;
        m_AwardTipRankLabel2.text = string.Empty;
        m_AwardTipRankLabel3.text = string.Empty;

        // Reset for the same reason as in the table overload: a previous card may have left an
        // icon on the head-photo atlas.
        m_AwardTipIcon1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>(); ;
        m_AwardTipIcon2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>(); ;
        m_AwardTipIcon3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>(); ;

        if (AwardData.uReputation != 0)
        {
            m_AwardTipIcon1.spriteName = "icon_Reputation";
            m_AwardTipLabel1.text = AwardData.uReputation.ToString();
        }

        // As in the table overload, crystal can only land in slot 1 or 2.
        if (AwardData.uCrystal != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Crystal";
                m_AwardTipLabel1.text = AwardData.uCrystal.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Crystal";
                m_AwardTipLabel2.text = AwardData.uCrystal.ToString();
            }
        }

        // Energy, exp and point may land in any of the three slots, and an amount that arrives
        // after all three are full is not shown.
        if (AwardData.uEnergy != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Energy";
                m_AwardTipLabel1.text = AwardData.uEnergy.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Energy";
                m_AwardTipLabel2.text = AwardData.uEnergy.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_Energy";
                m_AwardTipLabel3.text = AwardData.uEnergy.ToString();
            }
        }

        if (AwardData.uExp != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_EXP";
                m_AwardTipLabel1.text = AwardData.uExp.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_EXP";
                m_AwardTipLabel2.text = AwardData.uExp.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_EXP";
                m_AwardTipLabel3.text = AwardData.uExp.ToString();
            }
        }

        if (AwardData.uPoint != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Point";
                m_AwardTipLabel1.text = AwardData.uPoint.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Point";
                m_AwardTipLabel2.text = AwardData.uPoint.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_Point";
                m_AwardTipLabel3.text = AwardData.uPoint.ToString();
            }
        }

        // The card ID comes from the record's uCard; a failed adventurer lookup leaves the card
        // out.
        if (AwardData.uCard != 0)
        {
            TELRELIN.GameData._ADVENTURERDATA_ AdvData = TELRELIN.GameData._GAMEDATA_<System.UInt32, TELRELIN.GameData._ADVENTURERDATA_>.GetData(AwardData.uCard);

            if (m_AwardTipLabel1.text == string.Empty &&
                AdvData != null && m_AwardTipRankLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AwardTipIcon1.spriteName = AdvData.pSprite;
                m_AwardTipType1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipType1.spriteName = "OutsideFrame_" + AdvData.cType;

                m_AwardTipFrame1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                // The frame uses the raw cRank, while the star and the text below use 1 in its
                // place when cRank is zero.
                m_AwardTipFrame1.spriteName = AdvData.GetFrameSpriteName(AwardData.cRank);

                NGUITools.SetActive(m_AwardTipRank1, true);

                // For example, cRank 2 shows the rank-2 star and "2", and cRank 0 shows the rank-1
                // star and "1".
                if (AwardData.cRank != 0)
                {
                    m_AwardTipStar1.spriteName = AdvData.GetStarSpritName(AwardData.cRank);
                    m_AwardTipRankLabel1.text = AwardData.cRank.ToString();
                }
                else
                {
                    m_AwardTipStar1.spriteName = AdvData.GetStarSpritName(1);
                    m_AwardTipRankLabel1.text = "1";
                }
            }
            else if (m_AwardTipLabel2.text == string.Empty &&
                AdvData != null && m_AwardTipRankLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AwardTipIcon2.spriteName = AdvData.pSprite;
                m_AwardTipType2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipType2.spriteName = "OutsideFrame_" + AdvData.cType;

                m_AwardTipFrame2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipFrame2.spriteName = AdvData.GetFrameSpriteName(AwardData.cRank);

                NGUITools.SetActive(m_AwardTipRank2, true);

                if (AwardData.cRank != 0)
                {
                    m_AwardTipStar2.spriteName = AdvData.GetStarSpritName(AwardData.cRank);
                    m_AwardTipRankLabel2.text = AwardData.cRank.ToString();
                }
                else
                {
                    m_AwardTipStar2.spriteName = AdvData.GetStarSpritName(1);
                    m_AwardTipRankLabel2.text = "1";
                }
            }
            else if (m_AwardTipLabel3.text == string.Empty &&
                AdvData != null && m_AwardTipRankLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                m_AwardTipIcon3.spriteName = AdvData.pSprite;
                m_AwardTipType3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipType3.spriteName = "OutsideFrame_" + AdvData.cType;

                m_AwardTipFrame3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_AwardTipFrame3.spriteName = AdvData.GetFrameSpriteName(AwardData.cRank);

                NGUITools.SetActive(m_AwardTipRank2, true);

                if (AwardData.cRank != 0)
                {
                    m_AwardTipStar3.spriteName = AdvData.GetStarSpritName(AwardData.cRank);
                    m_AwardTipRankLabel3.text = AwardData.cRank.ToString();
                }
                else
                {
                    m_AwardTipStar3.spriteName = AdvData.GetStarSpritName(1);
                    m_AwardTipRankLabel3.text = "1";
                }
            }
        }
        
        
        // Same visibility rule as in the table overload: amount text wins over card rank text
        // within a slot.
        if (m_AwardTipLabel1.text != string.Empty || m_AwardTipRankLabel1.text != string.Empty)
        {
            m_Award1.SetActive(true);
            
            if (m_AwardTipLabel1.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel1.gameObject, true);
                m_AwardTipRank1.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank1, true);
                m_AwardTipLabel1.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award1.SetActive(false);
        }
        
        if (m_AwardTipLabel2.text != string.Empty || m_AwardTipRankLabel2.text != string.Empty)
        {
            m_Award2.SetActive(true);
            
            if (m_AwardTipLabel2.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel2.gameObject, true);
                m_AwardTipRank2.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank2, true);
                m_AwardTipLabel2.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award2.SetActive(false);
        }
        
        if (m_AwardTipLabel3.text != string.Empty || m_AwardTipRankLabel3.text != string.Empty)
        {
            m_Award3.SetActive(true);
            
            if (m_AwardTipLabel3.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel3.gameObject, true);
                m_AwardTipRank3.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank3, true);
                m_AwardTipLabel3.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award3.SetActive(false);
        }
        
        // Same layout as the table overload, with the conditions written using negation instead of
        // comparisons to false.
        if (m_Award1.activeSelf && !m_Award2.activeSelf && !m_Award3.activeSelf)
        {
            m_Award1.transform.localPosition = new Vector3( 0,0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
        else if (m_Award1.activeSelf && m_Award2.activeSelf && !m_Award3.activeSelf)
        {
            m_Award1.transform.localPosition = new Vector3(-70, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(70, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
        else if (m_Award1.activeSelf && m_Award2.activeSelf && m_Award3.activeSelf)
        {
            m_Award1.transform.localPosition = new Vector3(-120, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(120, 0, m_Award3.transform.localPosition.z);
        }else
        {
            m_Award1.transform.localPosition = new Vector3(0, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Fills the tip from a story table entry. Only reputation, crystal and point are placed, with
    /// no energy, exp or card, so the rank labels stay empty and every shown slot displays its
    /// amount label with the card group hidden. A null lookup returns after setting the scene.
    /// </summary>
    public void StoryGet(uint uStoryID)
    {
        m_NowScene = Scene.STORY;

        TELRELIN.GameData._STORYDATA_ Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STORYDATA_>.GetData(uStoryID);

        if (Data == null)
            return;

        m_AwardTipLabel1.text = string.Empty;
        m_AwardTipLabel2.text = string.Empty;
        m_AwardTipLabel3.text = string.Empty;
        m_AwardTipRankLabel1.text = string.Empty;
        m_AwardTipRankLabel2.text = string.Empty;
        m_AwardTipRankLabel3.text = string.Empty;

        // Icons go back to atlas3 because an earlier award call may have switched one to the
        // head-photo atlas.
        m_AwardTipIcon1.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>(); ;
        m_AwardTipIcon2.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>(); ;
        m_AwardTipIcon3.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas3").GetComponent<UIAtlas>(); ;

        // Reputation always goes to slot 1 when non-zero.
        if (Data.uReputation != 0)
        {
            m_AwardTipIcon1.spriteName = "icon_Reputation";
            m_AwardTipLabel1.text = Data.uReputation.ToString();
        }

        // Crystal goes to slot 1, or to slot 2 when reputation already holds slot 1.
        if (Data.uCrystal != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Crystal";
                m_AwardTipLabel1.text = Data.uCrystal.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Crystal";
                m_AwardTipLabel2.text = Data.uCrystal.ToString();
            }
        }

        // Point takes the first free slot. Example: reputation 0, crystal 30 and point 5 put 30 in
        // slot 1 and 5 in slot 2, and the layout then places them at -70 and 70.
        if (Data.uPoint != 0)
        {
            if (m_AwardTipLabel1.text == string.Empty)
            {
                m_AwardTipIcon1.spriteName = "icon_Point";
                m_AwardTipLabel1.text = Data.uPoint.ToString();
            }
            else if (m_AwardTipLabel2.text == string.Empty)
            {
                m_AwardTipIcon2.spriteName = "icon_Point";
                m_AwardTipLabel2.text = Data.uPoint.ToString();
            }
            else if (m_AwardTipLabel3.text == string.Empty)
            {
                m_AwardTipIcon3.spriteName = "icon_Point";
                m_AwardTipLabel3.text = Data.uPoint.ToString();
            }
        }


        // Same visibility rule as in the award methods; since no card is placed here, only the
        // amount-label path is taken for shown slots.
        if (m_AwardTipLabel1.text != string.Empty || m_AwardTipRankLabel1.text != string.Empty)
        {
            m_Award1.SetActive(true);

            if (m_AwardTipLabel1.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel1.gameObject, true);
                m_AwardTipRank1.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank1, true);
                m_AwardTipLabel1.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award1.SetActive(false);
        }

        // Same rule for slot 2.
        if (m_AwardTipLabel2.text != string.Empty || m_AwardTipRankLabel2.text != string.Empty)
        {
            m_Award2.SetActive(true);

            if (m_AwardTipLabel2.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel2.gameObject, true);
                m_AwardTipRank2.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank2, true);
                m_AwardTipLabel2.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award2.SetActive(false);
        }

        // Same rule for slot 3.
        if (m_AwardTipLabel3.text != string.Empty || m_AwardTipRankLabel3.text != string.Empty)
        {
            m_Award3.SetActive(true);

            if (m_AwardTipLabel3.text != string.Empty)
            {
                NGUITools.SetActive(m_AwardTipLabel3.gameObject, true);
                m_AwardTipRank3.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_AwardTipRank3, true);
                m_AwardTipLabel3.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award3.SetActive(false);
        }

        // Same prefix-based spacing as in the award methods: 0, then -70 and 70, then -120, 0 and
        // 120.
        if (m_Award1.activeSelf && m_Award2.activeSelf == false && m_Award3.activeSelf == false)
        {
            m_Award1.transform.localPosition = new Vector3(0, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
        else if (m_Award1.activeSelf && m_Award2.activeSelf == true && m_Award3.activeSelf == false)
        {
            m_Award1.transform.localPosition = new Vector3(-70, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(70, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
        else if (m_Award1.activeSelf && m_Award2.activeSelf == true && m_Award3.activeSelf == true)
        {
            m_Award1.transform.localPosition = new Vector3(-120, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(120, 0, m_Award3.transform.localPosition.z);
        }
        else
        {
            m_Award1.transform.localPosition = new Vector3(0, 0, m_Award1.transform.localPosition.z);
            m_Award2.transform.localPosition = new Vector3(0, 0, m_Award2.transform.localPosition.z);
            m_Award3.transform.localPosition = new Vector3(0, 0, m_Award3.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Reacts to a touch on the tip by switching on m_NowScene, the value set by the last fill
    /// call. No method in this class assigns BATTLE.
    /// </summary>
    void Click()
    {
        switch (m_NowScene)
        {
            case Scene.STORY:

                // The story window's scene is switched to SUB_STORY before ShowStoryAwardEnd runs,
                // so that call sees the window already in its sub-story state.
                m_StoryWndControll.m_NowScene = StoryWndControll.Scene.SUB_STORY;
                m_StoryWndControll.m_MaidWndControll.ShowStoryAwardEnd();
                break;

            case Scene.AWARD:

                // An award tip passes the touch to the award control.
                m_AwardControl.TipTouch();
                break;

            case Scene.BATTLE:

                // Only the battle window is checked for null; the story and award references are
                // used directly in their cases, so they must be assigned whenever those scenes are
                // active.
                if (m_BattleWnd != null)
                {
                    m_BattleWnd.AwardTipSetClose();
                }
                break;
        }

    }
}
