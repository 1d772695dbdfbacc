/*
 * Fills one award row with up to two reward slots, from either an award table record (SetData) or
 * a server activity award record (SetData2), and posts a save-award request when the row is
 * clicked. Amounts are placed in a fixed order: reputation, crystal, energy, exp, then point. Each
 * goes into slot 1 if its count label is empty, otherwise into slot 2, and any amount beyond two
 * is not shown. A card reward takes a free slot and shows a portrait, type frame, quality frame
 * and star rank. Slots left empty are hidden, and the title width depends on whether both slots
 * show. The setters record the ID and type that Click sends, and m_Lock, cleared by a one-second
 * coroutine, throttles repeat clicks.
 */
using UnityEngine;
using System.Collections;

public class AwardBtnControl : MonoBehaviour
{
    /** 奖励底图1,这个参数主要用于奖励数量为0时 */
    public GameObject m_Award1 ;

    /** 奖励底图2 */
    public GameObject m_Award2 ;

    /** 英雄底图1 */
    public GameObject m_Rank1;

    /** 英雄底图2 */
    public GameObject m_Rank2 ;

    /** 奖励名称标题 */
    public UILabel m_AwardName ;

    /** 奖励描述 */
    public UILabel m_AwardTitle ;

    /** 奖励数量1 */
    public UILabel m_AwardLabel1 ;

    /** 奖励数量2 */
    public UILabel m_AwardLabel2 ;

    /** 英雄等级 */
    public UILabel m_RankLabel1 ;

    /** 英雄等级 */
    public UILabel m_RankLabel2 ;

    /** 奖励的图标 */
    public UISprite m_AwardIcon1 ;

    /** 奖励的图标 */
    public UISprite m_AwardIcon2 ;
    /** 星星icon1*/
    public UISprite m_StarIcon1 ;
    /** 星星icon2*/
    public UISprite m_StarIcon2 ;

    /** 统领类型1 */
    public UISprite m_Type1;

    /** 统领类型2 */
    public UISprite m_Type2 ;

    /** 品质底图1 */
    public UISprite m_Frame1;

    /** 品质底图2 */
    public UISprite m_Frame2;

    /** 文本底图 */
    public UISprite m_AwardTitleBG;
    /// <summary>
    /// The ID that Click sends. Click does nothing while it is 0.
    /// </summary>
    private uint m_uAwardID ;

    /// <summary>
    /// 0 after SetData and 1 after SetData2; Click sends it as the request's cType.
    /// </summary>
    private byte m_cType ;
    /// <summary>
    /// Set at the start of a click and cleared by UnLock, so extra taps during that window are
    /// dropped.
    /// </summary>
    private bool m_Lock;
    /// <summary>
    /// Queried by SetData for the mask state, and given the player's level by Click before the
    /// request is posted.
    /// </summary>
    public AwardControl m_AwardControl;
    /// <summary>
    /// Kept by SetData2 so that Click's null check can pass even when m_uAwardID has no award table
    /// entry.
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITYAWARD_DATA ActivityAwardData ;
    /// <summary>
    /// While this is active in the hierarchy, Click returns at once.
    /// </summary>
    public GameObject m_Mask;
    /// <summary>
    /// Shows a row from the award table. An unknown ID returns before anything changes, so the row
    /// keeps its previous contents.
    /// </summary>
    public void SetData(uint uAwardID)
    {
        TELRELIN.GameData._AWARDDATA_ AwardData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._AWARDDATA_>.GetData(uAwardID) ;
        if (AwardData == null)
        {
            return ;
        }
        // All four labels are cleared first because slot choice below is driven by which labels
        // are still empty; leftover text from an earlier call would take up slots.
        m_AwardLabel1.text = string.Empty ;
        m_AwardLabel2.text = string.Empty ;
        m_RankLabel1.text = string.Empty ;
        m_RankLabel2.text = string.Empty ;
        m_uAwardID = uAwardID ;
        m_cType = 0 ;
        m_AwardName.text = AwardData.pName ;
        m_AwardTitle.text = AwardData.pTitle ;
        // Reputation is checked first, so when it is non-zero it always takes slot 1.
        if (AwardData.uReputation != 0) {
            m_AwardIcon1.spriteName = "icon_Reputation";
            m_AwardLabel1.text = AwardData.uReputation.ToString () ;
        }

        // Example: reputation 50, crystal 20, energy 10 gives slot 1 = reputation "50" and slot 2
        // = crystal "20", and energy is not shown because both labels are filled.
        if (AwardData.uCrystal != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_Crystal" ;
                m_AwardLabel1.text = AwardData.uCrystal.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_Crystal" ;
                m_AwardLabel2.text = AwardData.uCrystal.ToString () ;
            }
        }

        if (AwardData.uEnergy != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_Energy" ;
                m_AwardLabel1.text = AwardData.uEnergy.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_Energy" ;
                m_AwardLabel2.text = AwardData.uEnergy.ToString () ;
            }
        }

        if (AwardData.uExp != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_EXP" ;
                m_AwardLabel1.text = AwardData.uExp.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_EXP" ;
                m_AwardLabel2.text = AwardData.uExp.ToString () ;
            }
        }

        if (AwardData.uPoint != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_Point" ;
                m_AwardLabel1.text = AwardData.uPoint.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_Point" ;
                m_AwardLabel2.text = AwardData.uPoint.ToString () ;
            }
        }
        // The card is placed after all currencies, so it only appears if a slot is still free and
        // the adventurer ID exists. A card slot is marked by its rank label, not its count label,
        // and the visibility step below relies on that difference.
        if (AwardData.uCard != 0) {
            TELRELIN.GameData._ADVENTURERDATA_ AdventurerData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ADVENTURERDATA_>.GetData(AwardData.uCard) ;
            if (m_AwardLabel1.text == string.Empty&&AdventurerData!=null&&m_RankLabel1.text==string.Empty) {
                m_AwardIcon1.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas>() ;
                m_AwardIcon1.spriteName = AdventurerData.pSprite ;
                m_Type1.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                // The type frame name is built from the adventurer's type; for example, cType 2
                // gives "OutsideFrame_2".
                m_Type1.spriteName="OutsideFrame_"+AdventurerData.cType;
                m_Frame1.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                // The quality frame gets the raw cCardRank even when it is 0, while the star icon
                // and rank text below treat 0 as rank 1.
                m_Frame1.spriteName=AdventurerData.GetFrameSpriteName(AwardData.cCardRank);
                NGUITools.SetActive(m_Rank1,true);
                // Rank 0 is displayed as one star with the text "1".
                if(AwardData.cCardRank!=0)
                {
                    m_StarIcon1.spriteName=AdventurerData.GetStarSpritName(AwardData.cCardRank);
                    m_RankLabel1.text = AwardData.cCardRank.ToString();
                }
                else
                {
                    m_StarIcon1.spriteName=AdventurerData.GetStarSpritName(1);
                    m_RankLabel1.text="1";
                }
            }
            else if(m_AwardLabel2.text == string.Empty&&AdventurerData!=null&&m_RankLabel2.text==string.Empty)
            {
                m_AwardIcon2.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas>() ;
                m_AwardIcon2.spriteName = AdventurerData.pSprite ;
                m_Type2.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_Type2.spriteName="OutsideFrame_"+AdventurerData.cType;
                m_Frame2.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_Frame2.spriteName=AdventurerData.GetFrameSpriteName(AwardData.cCardRank);
                NGUITools.SetActive(m_Rank2,true);
                if(AwardData.cCardRank!=0)
                {
                    m_StarIcon2.spriteName=AdventurerData.GetStarSpritName(AwardData.cCardRank);
                    m_RankLabel2.text = AwardData.cCardRank.ToString();
                }
                else
                {
                    m_StarIcon2.spriteName=AdventurerData.GetStarSpritName(1);
                    m_RankLabel2.text="1";
                }
            }
        }
        // Per slot, a count label means a currency, so the count is shown and the rank group
        // hidden. Only a rank label means a card, so the rank group is shown and the count hidden.
        // With neither, the whole slot background is turned off.
        if (m_AwardLabel1.text != string.Empty||m_RankLabel1.text!=string.Empty) {
            if(m_AwardLabel1.text!=string.Empty)
            {
                NGUITools.SetActive(m_AwardLabel1.gameObject,true);
                m_Rank1.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_Rank1,true);
                m_AwardLabel1.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award1.SetActive(false);
        }
        if (m_AwardLabel2.text != string.Empty||m_RankLabel2.text!=string.Empty) {
            if(m_AwardLabel2.text!=string.Empty)
            {
                NGUITools.SetActive(m_AwardLabel2.gameObject,true);
                m_Rank2.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_Rank2,true);
                m_AwardLabel2.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award2.SetActive(false);
        }

        // activeSelf reflects the deactivation just above. With both slots visible, the
        // description wraps at 380 and its background x-scale is set to 385. Otherwise they are
        // 470 and 488, so the text can run into the unused space.
        if ((m_Award1.activeSelf) && (m_Award2.activeSelf)) {
            m_AwardTitle.lineWidth = 380 ;
            m_AwardTitleBG.gameObject.transform.localScale = new Vector3 (385, m_AwardTitleBG.gameObject.transform.localScale.y, m_AwardTitleBG.gameObject.transform.localScale.z) ;
        } else {
            m_AwardTitle.lineWidth = 470 ;
            m_AwardTitleBG.gameObject.transform.localScale = new Vector3 (488, m_AwardTitleBG.gameObject.transform.localScale.y, m_AwardTitleBG.gameObject.transform.localScale.z) ;
        }

        // The mask is hidden only when IsGetAward returns true for this award ID. When shown, the
        // mask makes Click ignore taps.
        if(m_AwardControl.IsGetAward(AwardData.id,false))
        {
            m_Mask.SetActive(false);
        }
        else
        {
            m_Mask.SetActive (true);
        }
    }
    /// <summary>
    /// Fills the same layout from a server activity award. Card rank comes from cRank, the record
    /// is kept for Click, the type becomes 1, and the mask is always hidden. A null record returns
    /// before any change.
    /// </summary>
    public void SetData2( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITYAWARD_DATA AwardData)
    {
        if (AwardData == null)
        {
            return ;
        }
        // Stored before the label reset so Click can accept this ID even if no award table entry
        // has it.
        ActivityAwardData= AwardData ;
        m_AwardLabel1.text = string.Empty ;
        m_AwardLabel2.text = string.Empty ;
        m_RankLabel1.text = string.Empty ;
        m_RankLabel2.text = string.Empty ;
        m_uAwardID = AwardData.uID ;
        m_cType = 1 ;
        m_AwardName.text = AwardData.pActivityAwardName ;
        m_AwardTitle.text = AwardData.pDescription ;
        if (AwardData.uReputation != 0) {
            m_AwardIcon1.spriteName = "icon_Reputation";
            m_AwardLabel1.text = AwardData.uReputation.ToString () ;
        }

        if (AwardData.uCrystal != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_Crystal" ;
                m_AwardLabel1.text = AwardData.uCrystal.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_Crystal" ;
                m_AwardLabel2.text = AwardData.uCrystal.ToString () ;
            }
        }

        if (AwardData.uEnergy != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_Energy" ;
                m_AwardLabel1.text = AwardData.uEnergy.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_Energy" ;
                m_AwardLabel2.text = AwardData.uEnergy.ToString () ;
            }
        }

        if (AwardData.uExp != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_EXP" ;
                m_AwardLabel1.text = AwardData.uExp.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_EXP" ;
                m_AwardLabel2.text = AwardData.uExp.ToString () ;
            }
        }

        if (AwardData.uPoint != 0) {
            if (m_AwardLabel1.text == string.Empty) {
                m_AwardIcon1.spriteName = "icon_Point" ;
                m_AwardLabel1.text = AwardData.uPoint.ToString () ;
            }
            else if(m_AwardLabel2.text == string.Empty)
            {
                m_AwardIcon2.spriteName = "icon_Point" ;
                m_AwardLabel2.text = AwardData.uPoint.ToString () ;
            }
        }
        if (AwardData.uCard != 0) {
            TELRELIN.GameData._ADVENTURERDATA_ AdventurerData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ADVENTURERDATA_>.GetData(AwardData.uCard) ;
            // This test omits SetData's rank-label check. The rank labels are cleared above and
            // are written only inside this single card branch, so the slot chosen is the same.
            if (m_AwardLabel1.text == string.Empty&&AdventurerData!=null) {
                m_AwardIcon1.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas>() ;
                m_AwardIcon1.spriteName = AdventurerData.pSprite ;
                m_Type1.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_Type1.spriteName="OutsideFrame_"+AdventurerData.cType;
                m_Frame1.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                // As in SetData, the frame receives cRank unchanged, including 0.
                m_Frame1.spriteName=AdventurerData.GetFrameSpriteName(AwardData.cRank);
                NGUITools.SetActive(m_Rank1,true);
                if(AwardData.cRank!=0)
                {
                    m_StarIcon1.spriteName=AdventurerData.GetStarSpritName(AwardData.cRank);
                    m_RankLabel1.text = AwardData.cRank.ToString();
                }
                else
                {
                    m_StarIcon1.spriteName=AdventurerData.GetStarSpritName(1);
                    m_RankLabel1.text="1";
                }
            }
            else if(m_AwardLabel2.text == string.Empty&&AdventurerData!=null)
            {
                m_AwardIcon2.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas>() ;
                m_AwardIcon2.spriteName = AdventurerData.pSprite ;
                m_Type2.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_Type2.spriteName="OutsideFrame_"+AdventurerData.cType;
                m_Frame2.atlas=GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI").GetComponent<UIAtlas>();
                m_Frame2.spriteName=AdventurerData.GetFrameSpriteName(AwardData.cRank);
                NGUITools.SetActive(m_Rank2,true);
                if(AwardData.cRank!=0)
                {
                    m_StarIcon2.spriteName=AdventurerData.GetStarSpritName(AwardData.cRank);
                    m_RankLabel2.text = AwardData.cRank.ToString();
                }
                else
                {
                    m_StarIcon2.spriteName=AdventurerData.GetStarSpritName(1);
                    m_RankLabel2.text="1";
                }
            }
        }
        if (m_AwardLabel1.text != string.Empty||m_RankLabel1.text!=string.Empty) {
            if(m_AwardLabel1.text!=string.Empty)
            {
                NGUITools.SetActive(m_AwardLabel1.gameObject,true);
                m_Rank1.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_Rank1,true);
                m_AwardLabel1.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award1.SetActive(false);
        }
        if (m_AwardLabel2.text != string.Empty||m_RankLabel2.text!=string.Empty) {
            if(m_AwardLabel2.text!=string.Empty)
            {
                NGUITools.SetActive(m_AwardLabel2.gameObject,true);
                m_Rank2.SetActive(false);
            }
            else
            {
                NGUITools.SetActive(m_Rank2,true);
                m_AwardLabel2.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Award2.SetActive(false);
        }

        if ((m_Award1.activeSelf) && (m_Award2.activeSelf)) {
            m_AwardTitle.lineWidth = 380 ;
            m_AwardTitleBG.gameObject.transform.localScale = new Vector3 (385, m_AwardTitleBG.gameObject.transform.localScale.y, m_AwardTitleBG.gameObject.transform.localScale.z) ;
        } else {
            m_AwardTitle.lineWidth = 470 ;
            m_AwardTitleBG.gameObject.transform.localScale = new Vector3 (488, m_AwardTitleBG.gameObject.transform.localScale.y, m_AwardTitleBG.gameObject.transform.localScale.z) ;
        }
        // The mask is always hidden here, so activity rows stay clickable whatever their claimed
        // state.
        m_Mask.SetActive (false);
    }
    /// <summary>
    /// Checks run in this order: mask, lock, then taking the lock, a zero ID, and a missing record.
    /// Only when all pass does Click record the player's current level into
    /// m_AwardControl.m_cOldLevel, post C2M_SaveAward with the stored ID and type, and start the
    /// one-second unlock.
    /// </summary>
    void Click()
    {
        if (m_Mask.activeInHierarchy) {
            return;
        }
        if(m_Lock)
        {
            return;
        }
        m_Lock=true;
        if (m_uAwardID == 0) {
            return ;
        }
        TELRELIN.GameData._AWARDDATA_ AwardData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._AWARDDATA_>.GetData(m_uAwardID) ;
        // Passes if either the table entry for m_uAwardID or a stored activity record exists.
        if (AwardData == null&&ActivityAwardData==null) {
            return ;
        }
        
        m_AwardControl.m_cOldLevel = GData.PlayerParams.m_cLevel;
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SaveAward proSaveAward = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SaveAward ();
        proSaveAward.uAwardID = m_uAwardID ;
        proSaveAward.cType=m_cType ;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket (proSaveAward) ;
        // Clicks are re-enabled after one second whether or not the server has answered.
        StartCoroutine (UnLock (1));
    }
    bool IsClick()
    {
        m_Lock=false;
        return true;
    }
    /// <summary>
    /// WaitForSeconds counts scaled game time, so the delay stretches if Time.timeScale is lowered.
    /// </summary>
    IEnumerator UnLock(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_Lock=false;
    }
}
