/*
 * Runs a pop-up menu for choosing a sort order, linked to whichever list screens are assigned in
 * the fields below. Each click handler stores a sort value under one of three PlayerPrefs keys. A
 * friend or mate screen selects "FriendOrder", otherwise an item list selects "ItemOrder",
 * otherwise "AdventurerOrder". The handler then calls UpdateData, which rebuilds every linked list
 * only if that value differs from the one recorded when the menu opened. OrderListTouch toggles
 * the menu. Opening puts each linked screen into its sort scene, records the current value and
 * grows the menu in. Closing restores the screens and shrinks and hides the menu. m_MenuLock
 * ignores toggles while an animation runs.
 */
using UnityEngine;
using System.Collections;

using TELRELIN;
using System.Collections.Generic;

public class Order : MonoBehaviour {

    /// <summary>
    /// If either of these two is set, every handler and UpdateData use the friend key, ahead of any
    /// item or adventurer check.
    /// </summary>
    public FriendWndControll m_FriendWndControll = null;
    public SallyControll m_SallyControll = null;

    public AdventurerList m_AdventurerList = null;
    public AdventurerOrganize m_AdventurerOrganize = null;
    public AdventurerStrengthen m_AdventurerStrengthen = null;
    public AdventurerRankUp m_AdventurerRankUp = null;
    public AdventurerDelet m_AdventurerDelet = null;
    public SkillCombine m_SkillCombine = null;
    public SkillDelet m_SkillDelet = null;
    public PeculiarityChange m_PeculiarityChange = null;
    public TeamBossAdventurer m_TeamBossAdventurer = null;
    public ExploreExpend m_ExploreExpend = null;
    public PVPControll m_PVPControll = null;

    //20120523 道具画面
    public ItemListControll m_ItemListControll = null;
    /// <summary>
    /// This second item list only gets a list refresh in UpdateData; it takes no part in choosing
    /// the key or in switching scenes.
    /// </summary>
    public ItemListControll m_ItemListControll2 = null;
    public ItemWorkShopControll m_ItemWorkShopControll = null;

    /// <summary>
    /// Set at the start of each accepted OrderListTouch and cleared only at the end of the open or
    /// close coroutine, so touches during the animation are dropped.
    /// </summary>
    private bool m_MenuLock = false;

    /// <summary>
    /// True means the next accepted OrderListTouch opens the menu, false means it closes it;
    /// flipped after every accepted call.
    /// </summary>
    private bool m_bOrder = true;
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Used as the animation length in seconds: with 0.1 the menu scales fully in or out over 0.1
    /// s.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    /// <summary>
    /// For item lists, 0 selects one set of stored values and button labels and any other value the
    /// other set; it is also passed to the rank-up and workshop refreshes.
    /// </summary>
    public int m_nIndex = -1; // 20120522道具
    /// <summary>
    /// Passed through to the skill-combine and peculiarity-change list refreshes.
    /// </summary>
    public bool m_bIsMain = true;

    /// <summary>
    /// The sort value read when the menu last opened; UpdateData compares the newly stored value
    /// against it.
    /// </summary>
    private int m_nOldOrder = 0;

    /// <summary>
    /// With an item list linked, indices 0 to 7 are accessed when opening, so at least eight
    /// entries are needed.
    /// </summary>
    public GameObject[] m_OrderTypeBtn;

    /// <summary>
    /// Each click handler follows the same pattern: write one value to the key chosen by the linked
    /// screens, then UpdateData. Here an item list with m_nIndex 0 stores 3, any other index stores
    /// 2.
    /// </summary>
    void GetClick() {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 1);
        }
        else if (m_ItemListControll != null)
        {
            if (m_nIndex == 0)
                PlayerPrefs.SetInt("ItemOrder", 3);
            else
                PlayerPrefs.SetInt("ItemOrder", 2);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 1);
        }

        UpdateData();
    }

    void RankClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 2);
        }
        else if (m_ItemListControll != null)
        {
            if (m_nIndex == 0)
                PlayerPrefs.SetInt("ItemOrder", 4);
            else
                PlayerPrefs.SetInt("ItemOrder", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 2);
        }


        UpdateData();
    }

    void LVClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 3);
        }
        else if (m_ItemListControll != null)
        {
            if (m_nIndex == 0)
                PlayerPrefs.SetInt("ItemOrder", 6);
            else
                PlayerPrefs.SetInt("ItemOrder", 5);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 3);
        }

        UpdateData();
    }

    void ATKClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 4);
        }
        else if (m_ItemListControll != null)
        {
            if (m_nIndex == 0)
                PlayerPrefs.SetInt("ItemOrder", 6);
            else
                PlayerPrefs.SetInt("ItemOrder", 6);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 4);
        }

        UpdateData();
    }

    /// <summary>
    /// No item-list branch here: with only an item list linked, this writes AdventurerOrder, which
    /// UpdateData does not read for items.
    /// </summary>
    void HPClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 5);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 5);
        }


        UpdateData();
    }

    void ResumeClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 6);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 6);
        }

        UpdateData();
    }

    void RaceClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 7);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 7);
        }

        UpdateData();
    }

    void ATKTypeClick()
    {
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 8);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 8);
        }

        UpdateData();
    }

    //20130522 追加
    void LockClick()
    {
        // Friend or mate screens store 9, all others store 9 under the adventurer key.
        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            PlayerPrefs.SetInt("FriendOrder", 9);
        }
        else
        {
            PlayerPrefs.SetInt("AdventurerOrder", 9);
        }

        UpdateData();
    }


    /// <summary>
    /// Reads back the value just written, using the same key precedence as the handlers, so it sees
    /// the new choice.
    /// </summary>
    void UpdateData()
    {
        int nNewOrder = 0;

        if (m_FriendWndControll != null || m_SallyControll != null)
        {
            nNewOrder = PlayerPrefs.GetInt("FriendOrder", 1);
        }
        else if (m_ItemListControll != null)
        {
            nNewOrder = PlayerPrefs.GetInt("ItemOrder", 1);
        }
        else
        {
            nNewOrder = PlayerPrefs.GetInt("AdventurerOrder", 1);
        }

        // Rebuilds only on change. If the menu opened with FriendOrder 1 and RankClick stores 2,
        // then 2 != 1 and the friend list is rebuilt. Choosing the already active order skips
        // every rebuild but still closes the menu.
        if (m_nOldOrder != nNewOrder)
        {
            if (m_FriendWndControll != null)
            {
                m_FriendWndControll.FriendListUpdate();
            }

            if (m_SallyControll != null)
            {
                m_SallyControll.MateListUpdate();
            }

            if (m_AdventurerList != null)
            {
                m_AdventurerList.AdventurerListUpdate();
            }

            if (m_AdventurerOrganize != null)
            {
                m_AdventurerOrganize.AdventurerListUpdate();
            }

            if (m_AdventurerStrengthen != null)
            {
                m_AdventurerStrengthen.AdventurerListUpdate();
            }

            if (m_AdventurerRankUp != null)
            {
                m_AdventurerRankUp.AdventurerListUpdate(m_nIndex);
            }

            if (m_AdventurerDelet != null)
            {
                m_AdventurerDelet.AdventurerListUpdate();
            }

            if (m_SkillCombine != null)
            {
                m_SkillCombine.AdventurerListUpdate(m_bIsMain);
            }

            if (m_SkillDelet != null)
            {
                m_SkillDelet.AdventurerListUpdate();
            }

            if (m_PeculiarityChange != null)
            {
                m_PeculiarityChange.AdventurerListUpdate(m_bIsMain);
            }

            if (m_ExploreExpend != null)
            {
                m_ExploreExpend.AdventurerListUpdate();
            }

            if (m_TeamBossAdventurer != null)
            {
                m_TeamBossAdventurer.AdventurerListUpdate();
            }

            if (m_PVPControll != null)
            {
                m_PVPControll.AdventurerListUpdate();
            }

            //20120523
            if (m_ItemListControll != null)
            {
                m_ItemListControll.ItemListUpdate(m_nIndex);
            }

            if (m_ItemWorkShopControll != null)
            {
                m_ItemWorkShopControll.AdventurerListUpdate(m_nIndex);
            }

            if (m_ItemListControll2 != null)
            {
                m_ItemListControll2.AdventurerListUpdate();
            }
        }

        // After an open, m_bOrder is false, so this closes the menu. If the open animation is
        // still running, the lock makes the call return and the menu stays open.
        OrderListTouch();
    }

    /// <summary>
    /// Toggles the menu. Each linked screen's m_NowScene is switched to its sort state on open and
    /// back to its list state on close.
    /// </summary>
    public void OrderListTouch()
    {
        // Re-entry guard: a second touch before the coroutine finishes does nothing, and m_bOrder
        // is not flipped.
        if (m_MenuLock == true)
            return;

        m_MenuLock = true;

        //ソートアイコン表示
        if (m_bOrder == true)
        {
            if (m_FriendWndControll != null)
            {
                m_FriendWndControll.m_NowScene = FriendWndControll.Scene.FRIENDORDER;
            }

            if (m_SallyControll != null)
            {
                m_SallyControll.m_NowScene = SallyControll.Scene.ORDER;
            }

            if (m_AdventurerList != null)
            {
                m_AdventurerList.m_NowScene = AdventurerList.Scene.ORDER;
            }

            if (m_AdventurerOrganize != null)
            {
                m_AdventurerOrganize.m_NowScene = AdventurerOrganize.Scene.ORDER;
            }

            if (m_AdventurerStrengthen != null)
            {
                // Two sort states let closing return to the matching selection scene:
                // SELECTADVENTURER1 goes to ORDER1, and any other scene goes to ORDER2.
                if (m_AdventurerStrengthen.m_NowScene == AdventurerStrengthen.Scene.SELECTADVENTURER1)
                {
                    m_AdventurerStrengthen.m_NowScene = AdventurerStrengthen.Scene.ORDER1;
                }
                else
                {
                    m_AdventurerStrengthen.m_NowScene = AdventurerStrengthen.Scene.ORDER2;
                }
            }

            if (m_AdventurerRankUp != null)
            {
                // Same pairing for rank-up: SELECTADVENTURER maps to ORDER1, anything else to
                // ORDER2, and the close branch maps back.
                if (m_AdventurerRankUp.m_NowScene == AdventurerRankUp.Scene.SELECTADVENTURER)
                {
                    m_AdventurerRankUp.m_NowScene = AdventurerRankUp.Scene.ORDER1;
                }
                else
                {
                    m_AdventurerRankUp.m_NowScene = AdventurerRankUp.Scene.ORDER2;
                }
            }

            if (m_AdventurerDelet != null)
            {
                m_AdventurerDelet.m_NowScene = AdventurerDelet.Scene.ORDER;
            }

            if (m_SkillCombine != null)
            {
                m_SkillCombine.m_NowScene = SkillCombine.Scene.ORDER;
            }

            if (m_SkillDelet != null)
            {
                m_SkillDelet.m_NowScene = SkillDelet.Scene.ORDER;
            }

            if (m_PeculiarityChange != null)
            {
                m_PeculiarityChange.m_NowScene = PeculiarityChange.Scene.ORDER;
            }

            // Baseline for UpdateData's change test; it is taken on every open, so a later pick
            // compares against the value in force when this menu appeared.
            if (m_FriendWndControll != null || m_SallyControll != null)
            {
                m_nOldOrder = PlayerPrefs.GetInt("FriendOrder", 1);
            }
            else if (m_ItemListControll != null)
            {
                m_nOldOrder = PlayerPrefs.GetInt("ItemOrder", 1);
            }
            else
            {
                m_nOldOrder = PlayerPrefs.GetInt("AdventurerOrder", 1);
            }

            if (m_ExploreExpend != null)
            {
                m_ExploreExpend.m_NowScene = ExploreExpend.Scene.ORDER;
            }

            if (m_TeamBossAdventurer != null)
            {
                m_TeamBossAdventurer.m_NowScene = TeamBossAdventurer.Scene.ORDER;
            }

            // PVP is set to MAIN both when opening and when closing.
            if (m_PVPControll != null)
            {
                m_PVPControll.m_NowScene = PVPControll.Scene.MAIN;
            }

            if (m_ItemListControll != null)
            {
                // Relabels buttons from the string table. Index 0 shows two labelled buttons, any
                // other index shows three, and the rest are hidden; nothing here makes them active
                // again.
                if (m_nIndex == 0) // 装備
                {
                    m_OrderTypeBtn[0].GetComponentInChildren<UILabel>().text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1634).pString;
                    m_OrderTypeBtn[1].GetComponentInChildren<UILabel>().text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1635).pString;
                    m_OrderTypeBtn[2].SetActive(false);
                    m_OrderTypeBtn[3].SetActive(false);
                    m_OrderTypeBtn[4].SetActive(false);
                    m_OrderTypeBtn[5].SetActive(false);
                    m_OrderTypeBtn[6].SetActive(false);
                    m_OrderTypeBtn[7].SetActive(false);
                }
                else
                {
                    m_OrderTypeBtn[0].GetComponentInChildren<UILabel>().text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1630).pString;
                    m_OrderTypeBtn[1].GetComponentInChildren<UILabel>().text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1631).pString;
                    m_OrderTypeBtn[2].GetComponentInChildren<UILabel>().text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1632).pString;
                    m_OrderTypeBtn[3].SetActive(false);
                    m_OrderTypeBtn[4].SetActive(false);
                    m_OrderTypeBtn[5].SetActive(false);
                    m_OrderTypeBtn[6].SetActive(false);
                    m_OrderTypeBtn[7].SetActive(false);
                }
                m_ItemListControll.m_NowScene = ItemListControll.Scene.ITEMORDER;
            }

            if (m_ItemWorkShopControll != null)
            {
                m_ItemWorkShopControll.m_NowScene = ItemWorkShopControll.Scene.ORDER;
            }

            // The open animation starts and the menu moves 400 units toward the camera on z;
            // OrderListClose moves it back by the same 400.
            StartCoroutine(OrderListOpen());

            gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(0, 0, -400);
        }
        else
        {
            if (m_FriendWndControll != null)
            {
                m_FriendWndControll.m_NowScene = FriendWndControll.Scene.FRIENDLIST;
            }

            if (m_SallyControll != null)
            {
                m_SallyControll.m_NowScene = SallyControll.Scene.SELECTMATE;
            }

            if (m_AdventurerList != null)
            {
                m_AdventurerList.m_NowScene = AdventurerList.Scene.MAINMENU;
            }

            if (m_AdventurerOrganize != null)
            {
                m_AdventurerOrganize.m_NowScene = AdventurerOrganize.Scene.SELECTADVENTURER;
            }

            if (m_AdventurerStrengthen != null)
            {
                // Reverses the earlier mapping: ORDER1 returns to SELECTADVENTURER1, any other
                // state to SELECTADVENTURER2.
                if (m_AdventurerStrengthen.m_NowScene == AdventurerStrengthen.Scene.ORDER1)
                {
                    m_AdventurerStrengthen.m_NowScene = AdventurerStrengthen.Scene.SELECTADVENTURER1;
                }
                else
                {
                    m_AdventurerStrengthen.m_NowScene = AdventurerStrengthen.Scene.SELECTADVENTURER2;
                }
            }

            if (m_AdventurerRankUp != null)
            {
                if (m_AdventurerRankUp.m_NowScene == AdventurerRankUp.Scene.ORDER1)
                {
                    m_AdventurerRankUp.m_NowScene = AdventurerRankUp.Scene.SELECTADVENTURER;
                }
                else
                {
                    m_AdventurerRankUp.m_NowScene = AdventurerRankUp.Scene.SELECTADVENTURER2;
                }
            }

            if (m_AdventurerDelet != null)
            {
                m_AdventurerDelet.m_NowScene = AdventurerDelet.Scene.MAINMENU;
            }

            if (m_SkillCombine != null)
            {
                m_SkillCombine.m_NowScene = SkillCombine.Scene.SELECTADVENTURER;
            }

            if (m_SkillDelet != null)
            {
                m_SkillDelet.m_NowScene = SkillDelet.Scene.SELECTADVENTURER;
            }

            if (m_PeculiarityChange != null)
            {
                m_PeculiarityChange.m_NowScene = PeculiarityChange.Scene.SELECTADVENTURER;
            }

            if (m_ExploreExpend != null)
            {
                m_ExploreExpend.m_NowScene = ExploreExpend.Scene.MAINMENU;
            }

            if (m_TeamBossAdventurer != null)
            {
                m_TeamBossAdventurer.m_NowScene = TeamBossAdventurer.Scene.MAIN;
            }

            if (m_PVPControll != null)
            {
                m_PVPControll.m_NowScene = PVPControll.Scene.MAIN;
            }

            if (m_ItemListControll != null)
            {
                m_ItemListControll.m_NowScene = ItemListControll.Scene.MAIN;
            }

            if (m_ItemWorkShopControll != null)
            {

                m_ItemWorkShopControll.m_NowScene = ItemWorkShopControll.Scene.SELECTADVENTURER;
            }

            StartCoroutine(OrderListClose());
        }

        // Runs for both branches, so calls alternate open and close.
        this.m_bOrder = !m_bOrder;
    }

    /// <summary>
    /// Grows the menu linearly from scale 0.01 to 1.0 over m_fMoveSpeed seconds. At 0.05 s of 0.1
    /// s, the factor is 0.5 and the scale is 0.01 + 0.99 × 0.5 = 0.505.
    /// </summary>
    IEnumerator OrderListOpen()
    {
        Vector3 OrderListScaleSize = new Vector3(0.99f, 0.99f, 0.99f);
        Vector3 StartScale = new Vector3(0.01f, 0.01f, 0.01f);

        float fStartTime = Time.time;

        // Driven by elapsed Time.time, so the length does not depend on frame rate. The last frame
        // usually stops short of factor 1, hence the explicit final scale afterwards.
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            gameObject.transform.localScale = StartScale + OrderListScaleSize * fFactor;

            yield return new WaitForEndOfFrame();
        }

        gameObject.transform.localScale = StartScale + OrderListScaleSize;

        m_MenuLock = false;

        yield break;
    }

    /// <summary>
    /// Mirror of OrderListOpen, shrinking from 1.0 to 0.01. It then restores z, releases the lock
    /// and deactivates the menu.
    /// </summary>
    IEnumerator OrderListClose()
    {
        Vector3 OrderListScaleSize = new Vector3(0.99f, 0.99f, 0.99f);
        Vector3 StartScale = new Vector3(0.01f, 0.01f, 0.01f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            gameObject.transform.localScale = StartScale + OrderListScaleSize * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        gameObject.transform.localScale = StartScale;
        gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(0, 0, 400);

        // Cleared before deactivation so that, once the object is active again, the next
        // OrderListTouch is accepted.
        m_MenuLock = false;

        NGUITools.SetActive(this.gameObject, false);

        yield break;
    }
}
