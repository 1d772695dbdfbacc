/*
 * Shows one adventurer, or one item, as a small grid cell with head photo, type, rank, star,
 * frame, level and status badges, and passes the cell's drags and clicks on to whichever owning
 * screen has set a reference to it. An owner assigns one of the controller fields, then fills the
 * cell with SetData or setItemData. OnDrag and BtnClick each call every non-null controller they
 * handle, in a fixed order. Update hides the widgets and disables the collider while the head
 * photo lies outside its clipping panel. Selection lives in m_bSelect and is mirrored by the mask
 * alpha: 0.8 when selected, 0 when not.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdventurerSet:MonoBehaviour
{
    public UISprite m_ADSetHeadPhoto;
    public UISprite m_ADSetType;
    public UISprite m_ADSetStar;
    public UISprite m_ADFrame;
    public UISprite m_Mask;
    public UISprite m_ADOrganizeFlag;
    public UISprite m_ADSleep;
    public UISprite m_1st;
    public UISprite m_2nd;
    public UISprite m_3rd;
    public UILabel m_ADSetLevel;
    public UILabel m_ADSetRank;
    public GameObject m_ADSetLock;
    /// <summary>
    /// Owner references, hidden in the inspector and set from code; the event handlers below test
    /// each one for null, so a cell can serve any screen that sets its field.
    /// </summary>
    [HideInInspector]
    public AdventurerList m_AdventurerList;
    [HideInInspector]
    public AdventurerOrganize m_AdventurerOrganize;
    [HideInInspector]
    public AdventurerDelet m_AdventurerDelet;
    [HideInInspector]
    public AdventurerStrengthen m_AdventurerStrengthen;
    [HideInInspector]
    public PeculiarityChange m_PeculiarityChange;
    [HideInInspector]
    public AdventurerRankUp m_AdventurerRankup;
    [HideInInspector]
    public SkillCombine m_SkillCombine;
    [HideInInspector]
    public SkillDelet m_SkillDelet;
    [HideInInspector]
    public AwardDrawControll m_AwardDrawControll;
    [HideInInspector]
    public AdventurerBook m_AdventurerBook;
    [HideInInspector]
    public ExploreExpend m_ExploreExpend;
    [HideInInspector]
    public DrawDetailControl m_DrawDetailControl;
    public TeamBossAdventurer m_TeamBossAdventurer;
    [HideInInspector]
    public PVPControll m_PVPControll;
    [HideInInspector]
    public ItemWorkShopControll m_ItemWorkShopControll;
    [HideInInspector]
    public ItemListControll m_ItemListControll;
    [HideInInspector]
    public DropDataDetail m_DropDataDetail;

    /// <summary>
    /// Record behind the cell, read by the getters and by BtnClick; it stays null until a SetData
    /// call passes its static-data lookup.
    /// </summary>
    private M2C_DB_ADVENTURER_DATA m_AdventurerData;
    private DB_ITEM_DATA m_ItemData;
    /// <summary>
    /// Static, so every cell shares one head-photo atlas and one star atlas; both SetData overloads
    /// load them on first use.
    /// </summary>
    private static UIAtlas m_HeadPhoto = null;
    private static UIAtlas m_PecWeekRoute;
    /// <summary>
    /// Selection state toggled by BtnClick on the delete and strengthen screens, or set directly
    /// through setSelected and setClick.
    /// </summary>
    public bool m_bSelect;
    /// <summary>
    /// Both rates stay 1 until the record overload of SetData copies nCombine and nSell; the ID
    /// overload leaves them as they were.
    /// </summary>
    private int m_nEXPRate = 1;
    private int m_nCrystalRate = 1;
    private UIPanel m_Panel;

    void Start()
    {
        // The panel is taken from the head photo, so the visibility test for the whole cell uses
        // that widget's clipping.
        m_Panel = m_ADSetHeadPhoto.panel;
    }

    void Update()
    {
        if (m_Panel != null && m_Panel.CheckVisibility)
        {
            m_ADSetHeadPhoto.alpha = 1;
            // All badges share one alpha: 1 while the head photo is inside the panel, 0 once it is
            // clipped.
            float alpha = m_Panel.IsVisible(m_ADSetHeadPhoto) ? 1 : 0;
            m_ADSetHeadPhoto.alpha = alpha;
            m_ADSetType.alpha = alpha;
            m_ADSetStar.alpha = alpha;
            m_ADFrame.alpha = alpha;
            if (m_ADOrganizeFlag != null) m_ADOrganizeFlag.alpha = alpha;
            m_ADSetLevel.alpha = alpha;
            m_ADSetRank.alpha = alpha;
            // The lock is held as a GameObject, so its sprite is fetched here; the mask and the
            // rank badges are not touched by this loop.
            if (m_ADSetLock != null) m_ADSetLock.GetComponent<UISprite>().alpha = alpha;
            if (m_ADSleep != null) m_ADSleep.alpha = alpha;

            // Turning the collider off keeps clipped, invisible cells from taking clicks or drags.
            collider.enabled = alpha > 0f;
        }

    }

    /// <summary>
    /// Drag deltas go to every non-null owner that handles drags; the award-draw screen is not
    /// among them.
    /// </summary>
    void OnDrag(Vector2 Delta)
    {
        if (m_AdventurerList != null)
        {
            m_AdventurerList.Drag(Delta);
        }
        if (m_AdventurerOrganize != null)
        {
            m_AdventurerOrganize.SelectAdventurerDrag(Delta);
        }
        if (m_AdventurerDelet != null)
        {
            m_AdventurerDelet.Drag(Delta);
        }
        if (m_AdventurerStrengthen != null)
        {
            m_AdventurerStrengthen.SelectAdventurerDrag(Delta);
        }
        if (m_PeculiarityChange != null)
        {
            m_PeculiarityChange.SelectAdventurerDrag(Delta);
        }
        if (m_AdventurerRankup != null)
        {
            m_AdventurerRankup.SelectAdventurerDrag(Delta);
        }
        if (m_SkillCombine != null)
        {
            m_SkillCombine.SelectAdventurerDrag(Delta);
        }
        if (m_SkillDelet != null)
        {
            m_SkillDelet.SelectAdventurerDrag(Delta);
        }
        if(m_AdventurerBook != null)
        {
            m_AdventurerBook.SelectAdventurerDrag(Delta);
        }
        if (m_ExploreExpend != null)
        {
            m_ExploreExpend.Drag(Delta);
        }
        if(m_DrawDetailControl != null)
        {
            m_DrawDetailControl.Drag(Delta);
        }
        if (m_TeamBossAdventurer != null)
        {
            m_TeamBossAdventurer.Drag(Delta);
        }
        if(m_PVPControll != null)
        {
            m_PVPControll.SelectAdventurerDrag(Delta);
        }
        if (m_ItemWorkShopControll != null)
        {
            m_ItemWorkShopControll.SelectAdventurerDrag(Delta);
        }
        if (m_ItemListControll != null)
        {
            m_ItemListControll.SelectAdventurerDrag(Delta);
        }
        if(m_DropDataDetail!=null)
        {
            m_DropDataDetail.SelectAdventurerDrag(Delta);
        }
    }

    /// <summary>
    /// Fills the cell from a server record; if the ID has no static data, it returns early and the
    /// cell keeps its earlier contents and record.
    /// </summary>
    public void SetData(M2C_DB_ADVENTURER_DATA data)
    {
        _ADVENTURERDATA_ ADData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
        if (ADData == null)
        {
            return;
        }
        if (m_HeadPhoto == null)
        {
            m_HeadPhoto = GData.dataLoadManager.LoadObject(@"Data/headphoto/headphoto").GetComponent<UIAtlas>();
        }
        if (m_PecWeekRoute == null)
        {
            m_PecWeekRoute = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
        }

        m_AdventurerData = data;
        m_ADSetHeadPhoto.atlas = m_HeadPhoto;
        m_ADSetHeadPhoto.spriteName = ADData.pSprite;
        // The type sprite name ends in the attack type, e.g. atWater gives OutsideFrame_atWater.
        m_ADSetType.spriteName = @"OutsideFrame_" + ADData.cType;
        m_ADSetLevel.text = "Lv." + data.cLevel;
        m_ADSetRank.text = data.cRank.ToString();
        m_ADSetStar.atlas = m_PecWeekRoute;
        m_ADSetStar.spriteName = ADData.GetStarSpritName(data.cRank);
        // On the draw-detail screen the frame follows the attack type instead of the rank; a type
        // outside these three cases keeps the frame sprite that was already set.
        if (m_DrawDetailControl != null)
        {
            switch (ADData.cType)
            {
                case _GAMEDATA_.AtkType.atEarth:
                    m_ADFrame.spriteName = @"Frame_7_8";
                    break;
                case _GAMEDATA_.AtkType.atTree:
                    m_ADFrame.spriteName = @"Frame_5_6";
                    break;
                case _GAMEDATA_.AtkType.atWater:
                    m_ADFrame.spriteName = @"Frame_3_4";
                    break;
            }
        }
        else
        {
            m_ADFrame.spriteName = ADData.GetFrameSpriteName(data.cRank);
        } 
        if (m_ADSetLock != null)
        {
            // The lock badge is shown only while the Locked bit is set in uFlag.
            if ((data.uFlag & (uint)EM_AdventurerFlag.AdventurerFlag_Locked) == 0)
            {
                NGUITools.SetActive(m_ADSetLock, false);
            }
            else
            {
                NGUITools.SetActive(m_ADSetLock, true);
            }
        }

          
		if (m_ADOrganizeFlag != null)
        {
           
            // The team flag is hidden first, then shown if the unique ID appears in the player's
            // team list; an ID of 0 never marks a cell.
            m_ADOrganizeFlag.gameObject.SetActive(false);
            foreach (long id in GData.PlayerParams.m_Team)
            {
                if (data.lUniqueID == id && data.lUniqueID!=0)
                {
                    m_ADOrganizeFlag.gameObject.SetActive(true);
                }
            }
        }

        if (m_ADSleep != null)
        {
            // The sleep badge is shown only on the organize and team-boss screens, and only for a
            // sleeping adventurer; other screens always hide it.
            if (m_AdventurerOrganize != null || m_TeamBossAdventurer != null)
            {
                if (data.IsSleep())
                {
                    m_ADSleep.gameObject.SetActive(true);
                }
                else
                {
                    m_ADSleep.gameObject.SetActive(false);
                }
            }
            else
            {
                m_ADSleep.gameObject.SetActive(false);
            }
        }

        // The static data's rates are stored for GetExpRate and GetCrystalRate.
        m_nEXPRate = ADData.nCombine;
        m_nCrystalRate = ADData.nSell;

        // The three rank badges start hidden; a caller that wants one shown has to raise its alpha
        // after this call.
        if (m_1st!= null)
        {
            m_1st.alpha = 0;
        }

        if (m_2nd != null)
        {
            m_2nd.alpha = 0;
        }
        if (m_3rd != null)
        {
            m_3rd.alpha = 0;
        }
    }

    /// <summary>
    /// Fills the cell from an ID and rank alone and builds a new record that holds only those two
    /// values, so level, flags and unique ID keep their defaults and GetAdventurerLevel returns 0.
    /// </summary>
    public void SetData(uint adventurerID, byte cRank)
    {
        _ADVENTURERDATA_ ADData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurerID);
        if (ADData == null)
        {
            return;
        }
        if (m_HeadPhoto == null)
        {
            m_HeadPhoto = GData.dataLoadManager.LoadObject(@"Data/headphoto/headphoto").GetComponent<UIAtlas>();
        }
        if (m_PecWeekRoute == null)
        {
            m_PecWeekRoute = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI").GetComponent<UIAtlas>();
        }
		
        m_AdventurerData = new M2C_DB_ADVENTURER_DATA();
        m_AdventurerData.uAdventurerID = adventurerID;
        m_AdventurerData.cRank = cRank;

        m_ADSetHeadPhoto.atlas = m_HeadPhoto;
        m_ADSetHeadPhoto.spriteName = ADData.pSprite;
        m_ADSetType.spriteName = @"OutsideFrame_" + ADData.cType;
        m_ADSetLevel.text = string.Empty;
        // A rank of 0 blanks the rank text and deactivates the star object.
        if (cRank == 0)
        {
            m_ADSetRank.text = string.Empty;
            m_ADSetStar.gameObject.SetActive(false);
        }
        else
        {
            m_ADSetRank.text = cRank.ToString();
            m_ADSetStar.atlas = m_PecWeekRoute;
            m_ADSetStar.spriteName = ADData.GetStarSpritName(cRank);
        }
        if (m_DrawDetailControl != null)
        {
            switch (ADData.cType)
            {
                case _GAMEDATA_.AtkType.atEarth:
                    m_ADFrame.spriteName = @"Frame_7_8";
                    break;
                case _GAMEDATA_.AtkType.atTree:
                    m_ADFrame.spriteName = @"Frame_5_6";
                    break;
                case _GAMEDATA_.AtkType.atWater:
                    m_ADFrame.spriteName = @"Frame_3_4";
                    break;
            }
        }
        else
        {
            m_ADFrame.spriteName = ADData.GetFrameSpriteName(cRank);
        }
        // This overload has no flags or team data, so the lock, team and sleep badges are hidden.
        if (m_ADSetLock != null)
        {
            NGUITools.SetActive(m_ADSetLock, false);
        }

        if (m_ADOrganizeFlag != null)
        {

            m_ADOrganizeFlag.gameObject.SetActive(false);

        }

        if (m_ADSleep != null)
        {
                m_ADSleep.gameObject.SetActive(false);
        }

        if (m_1st != null)
        {
            m_1st.alpha = 0;
        }

        if (m_2nd != null)
        {
            m_2nd.alpha = 0;
        }
        if (m_3rd != null)
        {
            m_3rd.alpha = 0;
        }
    }

    /// <summary>
    /// Turns the cell into an item icon: it shows the item sprite and deactivates the type, frame,
    /// level, rank and star widgets; an unknown proto leaves the cell unchanged.
    /// </summary>
    public void setItemData(DB_ITEM_DATA data)
    {
        _ITEMDATA_ itemdata = _GAMEDATA_<uint, _ITEMDATA_>.GetData(data.uProto);
        if (itemdata == null)
        {
            return;
        }

        m_ItemData = data;

        // This path loads the head-photo atlas on each call and does not use the shared static
        // copy.
        m_ADSetHeadPhoto.atlas = GData.dataLoadManager.LoadObject(@"Data/headphoto/headphoto").GetComponent<UIAtlas>();
        m_ADSetHeadPhoto.spriteName = itemdata.pSprite;
       
        NGUITools.SetActive(m_ADSetType.transform.gameObject, false);
        NGUITools.SetActive(m_ADFrame.transform.gameObject, false);
        NGUITools.SetActive(m_ADSetLevel.transform.gameObject, false);
        NGUITools.SetActive(m_ADSetRank.transform.gameObject, false);
        NGUITools.SetActive(m_ADSetStar.transform.gameObject, false);
    }
	
    /// <summary>
    /// Sends a click to every non-null owner in turn, passing the stored record; the adventurer
    /// book gets no click.
    /// </summary>
    void BtnClick()
    {
        if ( m_AdventurerList != null)
        {
            // The list keeps this cell as its current selection before opening the message for it.
            m_AdventurerList.m_SelectAdventurer = this;
            m_AdventurerList.MsgOpen(m_AdventurerData);            
        }
        if (m_AdventurerOrganize != null)
        {
            m_AdventurerOrganize.SelectClick(m_AdventurerData);
        }
        // The delete screen is asked with the state the cell would move to; the mask and m_bSelect
        // change only if it agrees, and the sell total is then refreshed with the new state.
        if(m_AdventurerDelet != null)
        {
            // 判定能否选择
            if (m_AdventurerDelet.OnSelectedAdventurer(!m_bSelect))
            {
                if (m_bSelect)
                {
                    m_bSelect = false;
                    m_Mask.alpha = 0.0f;
                }
                else
                {
                    m_bSelect = true;
                    m_Mask.alpha = 0.8f;
                }
                // 刷新数据
                m_AdventurerDelet.UpdateSellMoneyTemp(this, m_bSelect);
            }
        }
        // Same confirm-then-toggle rule as the delete screen, followed by a refresh of the
        // strengthen preview.
        if (m_AdventurerStrengthen != null)
        {
            if (m_AdventurerStrengthen.SelectClick(m_AdventurerData, !m_bSelect))
            {
                if (m_bSelect)
                {
                    m_bSelect = false;
                    m_Mask.alpha = 0.0f;
                }
                else
                {
                    m_bSelect = true;
                    m_Mask.alpha = 0.8f;
                }
                m_AdventurerStrengthen.UpdateStrengthenTemp();
            }
        }
        if (m_PeculiarityChange != null)
        {
            m_PeculiarityChange.SelectClick(m_AdventurerData);
        }
        if (m_AdventurerRankup != null)
        {
            m_AdventurerRankup.SelectClick(m_AdventurerData);
        }
        if(m_SkillCombine != null)
        {
            m_SkillCombine.SelectClick(m_AdventurerData);
        }
        if(m_SkillDelet != null)
        {
            m_SkillDelet.SelectClick(m_AdventurerData);
        }
        if(m_AwardDrawControll != null)
        {           
            // An adventurer record takes priority; the item detail opens only when no adventurer
            // record is held.
            if( m_AdventurerData != null )
            {
                m_AwardDrawControll.DetailOpen(m_AdventurerData);
            }
            else if(m_ItemData != null)
            {
                m_AwardDrawControll.ItemDetailOpen(m_ItemData);
            }
        }
        if(m_ExploreExpend != null)
        {
            m_ExploreExpend.SelectClick(m_AdventurerData);
        }
        if(m_DrawDetailControl != null)
        {
            m_DrawDetailControl.SelectClick(m_AdventurerData);
        }
        if (m_TeamBossAdventurer != null)
        {
            m_TeamBossAdventurer.MsgOpen(m_AdventurerData);
        }
        if (m_PVPControll != null)
        {
			
			 m_PVPControll.SelectClick(m_AdventurerData);
			 
        }
        if (m_ItemWorkShopControll != null)
        {

            m_ItemWorkShopControll.SelectClick(m_AdventurerData);

        }
        if (m_ItemListControll != null)
        {

            m_ItemListControll.SelectClick(m_AdventurerData);

        }
        if (m_DropDataDetail != null)
        {

            m_DropDataDetail.SelectClick(m_AdventurerData);

        }
    }

    /// <summary>
    /// Sets the selection and mask without asking any owner.
    /// </summary>
    public void setSelected(bool bSelect)
    {
        m_bSelect = bSelect;
        if (bSelect)
        {
            m_Mask.alpha = 0.8f;
        }
        else
        {
            m_Mask.alpha = 0.0f;
        }
    }

    /// <summary>
    /// Needs a record from an earlier successful SetData; with none, m_AdventurerData is null and
    /// this throws.
    /// </summary>
    public byte GetAdventurerLevel()
    {
        return m_AdventurerData.cLevel;
    }

    public byte GetAdventurerRank()
    {
        return m_AdventurerData.cRank;
    }

    public M2C_DB_ADVENTURER_DATA GetAdventurerData()
    {
        return m_AdventurerData;
    }

    /// <summary>
    /// The value comes from nCombine in the record overload of SetData; it is 1 if that overload
    /// has not run.
    /// </summary>
    public int GetExpRate()
    {
        return m_nEXPRate;
    }

    public int GetCrystalRate()
    {
        return m_nCrystalRate;
    }

    /// <summary>
    /// Marks the cell selected without asking any owner; no matching call here clears it.
    /// </summary>
    public void setClick()
    {
        m_bSelect = true;
        m_Mask.alpha = 0.8f;
    }
}
