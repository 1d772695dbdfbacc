/*
 * Runs an achievement screen: it checks the award table against the player's state to find
 * claimable award IDs, builds one button per activity award and per listed award, and slides the
 * title, menu and buttons in and out with coroutines. UpdateAward fills m_AwardList by calling
 * IsGetAward, which holds every completion rule. LoadAward then rebuilds the buttons from that
 * list, so UpdateAward must run first for the buttons to be current. Claims go to the server, and
 * each response handler switches to the TIP scene, recomputes the list, rebuilds the buttons and
 * plays a sound. m_MenuLock is shared by Close and FastSaveAward to block repeated input until the
 * title exit animation or a result dialog clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using Object = UnityEngine.Object;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>
/// 
/// 成就介面畫面
/// 
/// </summary>
public class AwardControl : MonoBehaviour {
    /// <summary>
    /// MAIN is the browsable list, and TIP covers the time a claim result or tip is on screen.
    /// TouchBack acts only in MAIN, so the back input does nothing while a tip is showing.
    /// </summary>
    public enum Scene {
        MAIN,
        TIP,
    };
    public GameObject m_Title;
    public GameObject m_Menu;
    public GameObject m_FastGet;
    public GameObject m_LevelUpMsg;
    public Transform m_List;
    public UILabel m_EnergyLimitUp;
    public UILabel m_FriendLimitUp;
    public UILabel m_LevelUp;
    public UIDraggablePanel m_AwardDragPanel;
    public UIScrollBar m_AwardScrollBar;

    /// <summary>
    /// Captured in Init before the objects are pushed away. The open and leave coroutines
    /// interpolate relative to these saved positions, so they must be read before any offset is
    /// applied.
    /// </summary>
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;
    private Vector3 m_FastStartPost;

    /// <summary>
    /// Normal award IDs to show, rebuilt from scratch by UpdateAward. FastSaveAward also uses it as
    /// the starting set of IDs to claim, and LoadAward places its entries after the activity
    /// awards.
    /// </summary>
    public List<uint> m_AwardList = new List<uint>();

    public MaidWndControll m_MaidWndControll;
    public MainScreenControll m_MainScreenControll;
    public AwardTipSet m_AwardTipSet;
    /// <summary>
    /// Button instances made by LoadAward: activity awards first, then m_AwardList in order.
    /// MenuOpen and MenuLeave address buttons by index into this list.
    /// </summary>
    private List<GameObject> m_AwardObj = new List<GameObject>();
    /// <summary>
    /// Set by Close and FastSaveAward so a second tap cannot start another animation or request. It
    /// is cleared by TitleLeave, OnTimeout, the dialog callbacks, or at once when there is nothing
    /// to claim.
    /// </summary>
    private bool m_MenuLock;

    /// <summary>
    /// Reset to false by FastSaveAward. When true, FastSaveAwardResponse adds a second table string
    /// to the result message.
    /// </summary>
    private bool m_bIsFull;

    /// <summary>
    /// Level compared against the current player level in TipTouch; the level-up panel shows limits
    /// and levels from this value to the current one.
    /// </summary>
    public byte m_cOldLevel;

    public Scene m_NowScene = Scene.MAIN;

    /// <summary>
    /// Stagger between buttons, in seconds. With four buttons and 0.05, the opening delays are 0,
    /// 0.05, 0.10 and 0.15. m_fMoveSpeed below is the length of each slide, not a speed.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    public float m_fMoveSpeed = 0.3f;

    /// <summary>
    /// Init runs in Awake so the panels are already hidden and offset before the first Open.
    /// </summary>
    void Awake() {
        Init();
    }

    /// <summary>
    /// Same exit sequence as Close, but it targets a named window and neither checks nor sets
    /// m_MenuLock. Buttons leave last-first: with three buttons, index 2 waits 0, index 1 waits
    /// 0.05 and index 0 waits 0.10. Index 0 then starts TitleLeave; with no buttons the title
    /// leaves at once.
    /// </summary>
    public void ChangeScene(string pNextWnd) {
        if (m_AwardObj.Count == 0) {
            StartCoroutine(TitleLeave(pNextWnd));
        }
        else {
            for (int i = m_AwardObj.Count - 1; i >= 0; i-- ) {
                StartCoroutine(MenuLeave(i, m_fMoveTimeDelta * (m_AwardObj.Count - 1 - i), pNextWnd));
            }
        }
        
    }

    public void TouchBack() {
        switch (m_NowScene) {
            case Scene.MAIN: {
                Close();
            } break;
        }
    }

    /// <summary>
    /// Saves the resting positions, then shifts the title 370 units left, the menu 700 units left
    /// and the fast-claim button 200 units right, and hides all of them. TitleOpen's start point
    /// matches the title and fast-button shifts, so the first open slides in from these places.
    /// </summary>
    private void Init() {
        m_TitleStartPos = m_Title.transform.position;
        m_MenuStartPos = m_Menu.transform.position;
        m_FastStartPost = m_FastGet.transform.position;

        m_Title.transform.position += new Vector3(-370.0f, 0.0f, 0.0f);
        m_Menu.transform.position += new Vector3(-700.0f, 0.0f, 0.0f);
        m_FastGet.transform.position += new Vector3(200.0f, 0.0f, 0.0f);

        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        m_FastGet.SetActive(false);

        m_LevelUpMsg.SetActive(false);
    }

    /// <summary>
    /// Shows the screen from its current m_AwardList. LoadAward only rebuilds buttons from that
    /// list; it does not re-run the award checks.
    /// </summary>
    public void Open() {
        m_NowScene = Scene.MAIN;

        LoadAward();

        // Puts each button at the same x offset MenuOpen starts from (0 + -670 × (1 − 0)). Buttons
        // whose delayed coroutine has not begun therefore wait off to the side instead of showing
        // at their resting x.
        foreach (GameObject go in m_AwardObj) {
            if (go.transform.localPosition.x != -670.0f) {
                go.transform.localPosition = new Vector3(-670.0f, go.transform.localPosition.y, go.transform.localPosition.z);
            }
        }

        // The menu's Init offset is not animated back; it is snapped to its saved position here.
        m_Menu.transform.position = m_MenuStartPos;

        NGUITools.SetActive(m_Title, true);
        NGUITools.SetActive(m_Menu, true);

        // The fast-claim button shows only when at least one button exists.
        m_FastGet.SetActive(m_AwardObj.Count != 0);

        StartCoroutine(TitleOpen());

        // Button i waits i × m_fMoveTimeDelta before sliding in, so the buttons enter top to
        // bottom.
        for (int i = 0; i < m_AwardObj.Count; i++ ) {
            StartCoroutine(MenuOpen(i, m_fMoveTimeDelta * i));
        }
    }

    /// <summary>
    /// Starts the exit sequence described for ChangeScene, with "Back" as the target so TitleLeave
    /// reopens the parent window instead of loading another one.
    /// </summary>
    void Close() {
        if (m_MenuLock) return;
        m_MenuLock = true;

        if (m_AwardObj.Count == 0) {
            StartCoroutine(TitleLeave("Back"));
        }
        else {
            for (int i = m_AwardObj.Count - 1; i >= 0; i-- ) {
                StartCoroutine(MenuLeave(i, m_fMoveTimeDelta * (m_AwardObj.Count - 1 - i), "Back"));
            }
        }
    }

    /// <summary>
    /// Builds one request claiming every claimable normal award plus every activity award.
    /// IsGetAward is called with bIsFast true, which skips the uBefore prerequisite checks. As a
    /// result, a chained award can be included even though its predecessor is not yet recorded.
    /// </summary>
    private void FastSaveAward() {
        if (m_MenuLock) return;
        m_MenuLock = true;

        m_bIsFull = false;

        List<uint> uNormal = new List<uint>();
        List<uint> uActivity = new List<uint>();

        // Everything already listed by UpdateAward is sent, whatever its category.
        foreach (uint uid in m_AwardList) {
            uNormal.Add(uid);
        }

        foreach (DB_ACTIVITYAWARD_DATA data in GData.PlayerParams.m_ActivityAwardList) {
            uActivity.Add(data.uID);
        }

        // Walks the award table by index until GetByIndex returns null. Unlike UpdateAward, this
        // scan applies no cType2 filter.
        for (int i = 0; ; i++) {
            _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(i);
            if (data == null) {
                break;
            }

            // Daily awards already finished today are skipped. lFinishTime is a tick count, and
            // only its calendar date is compared with today.
            if (data.cType == _AWARDDATA_.AwardType.EVERYDAY
                && GData.PlayerParams.m_AwardList.ContainsKey(data.id)
                && new DateTime(GData.PlayerParams.m_AwardList[data.id].lFinishTime).Date == DateTime.Now.Date) {
                    continue;
            }

            // One-time awards are skipped as soon as they appear in the player's record.
            if (data.cType == _AWARDDATA_.AwardType.ONCE
                && GData.PlayerParams.m_AwardList.ContainsKey(data.id)) {
                continue;
            }

            // Prevents an ID that came from m_AwardList from being sent twice.
            if (uNormal.Contains(data.id)) {
                continue;
            }

            if (IsGetAward(data.id, true)) {
                uNormal.Add(data.id);
            }
        }

        // With nothing to claim, no packet is sent and the lock is released at once, so the button
        // stays usable.
        if (uNormal.Count + uActivity.Count > 0) {
            C2M_FastSaveAward xGame = new C2M_FastSaveAward();
            if (uNormal.Count > 0) {
                xGame.uNormalAward = uNormal.ToArray();
            }
            else {
                // Empty arrays are sent instead of leaving a list unset when one kind has no
                // entries.
                xGame.uNormalAward = new uint[0];
            }

            if (uActivity.Count > 0) {
                xGame.uActivityAward = uActivity.ToArray();
            }
            else {
                xGame.uActivityAward = new uint[0];
            }
            // The lock stays set after posting; it is released later by OnTimeout or by IsCancel
            // once the result dialog is dismissed.
            NetworkTask.PostPacket(xGame, this);
        }
        else {
            m_MenuLock = false;
        }
    }

    /// <summary>
    /// Same effect as IsCancel: returns to MAIN, releases the lock and returns true.
    /// </summary>
    private bool IsCancel2()
    {
        m_NowScene = Scene.MAIN;
        m_MenuLock = false;
        return true;
    }

    /// <summary>
    /// Releases the lock so the menu can be used again after a request gets no reply.
    /// </summary>
    void OnTimeout() {
        m_MenuLock = false;
    }

    /// <summary>
    /// Handles a single normal award claim: it shows the tip for that award and then refreshes.
    /// UpdateAward runs before LoadAward so the claimed award, now in the player's record, drops
    /// out before the buttons are rebuilt.
    /// </summary>
    public void SaveAwardResponse(uint uAwardID) {
        m_NowScene = Scene.TIP;
        m_AwardTipSet.AwardGet(uAwardID);
        m_AwardTipSet.gameObject.SetActive(true);

        // The sound is loaded on every response and played only when the clip loads.
        AudioClip ac = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
        if (ac != null) {
            NGUITools.PlaySound(ac);
        }

        UpdateAward();
        LoadAward();
    }

    /// <summary>
    /// Activity award variant of SaveAwardResponse. The same TIP switch, sound and refresh order
    /// apply; only the tip set is filled from the activity record instead of an ID.
    /// </summary>
    public void SaveAwardResponse2(DB_ACTIVITYAWARD_DATA AwardData)
    {
        m_NowScene = Scene.TIP;
        m_AwardTipSet.AwardGet(AwardData);
        m_AwardTipSet.gameObject.SetActive(true);

        AudioClip ac = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
        if (ac != null)
        {
            NGUITools.PlaySound(ac);
        }

        UpdateAward();
        LoadAward();
    }

    /// <summary>
    /// Refreshes the list first, then shows a common dialog built from table strings. Both dialog
    /// buttons call IsCancel, so m_MenuLock, set in FastSaveAward, stays held until the player
    /// dismisses the dialog.
    /// </summary>
    public void FastSaveAwardResponse() {
        m_NowScene = Scene.TIP;

        UpdateAward();
        LoadAward();

        string strTip = _GAMEDATA_<uint, _STRINGDATA_>.GetData(723).pString;
        if (m_bIsFull) {
            strTip = strTip + "\n" + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1054).pString;
        }

        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, strTip, IsCancel, IsCancel);

        AudioClip ac = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
        if (ac != null) {
            NGUITools.PlaySound(ac);
        }
    }

    /// <summary>
    /// Callback for the fast-claim result dialog: back to MAIN and unlocks the menu.
    /// </summary>
    private bool IsCancel() {
        m_NowScene = Scene.MAIN;
        m_MenuLock = false;
        return true;
    }

    /// <summary>
    /// Hides the tip. If the player's level rose above m_cOldLevel, it fills the level-up panel
    /// with old-versus-new energy and friend limits and levels and keeps the TIP scene;
    /// LevelUpTouch finishes the step. Otherwise it returns to MAIN at once and refreshes the main
    /// screen's player display.
    /// </summary>
    public void TipTouch() {
        m_AwardTipSet.gameObject.SetActive(false);

        if (GData.PlayerParams.m_cLevel > m_cOldLevel) {
            m_EnergyLimitUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(148).pString, _EXPDATA_.g_EnergyLimit.GetExp(m_cOldLevel), _EXPDATA_.g_EnergyLimit.GetExp(GData.PlayerParams.m_cLevel));
            m_FriendLimitUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(149).pString, _EXPDATA_.g_FriendLimit.GetExp(m_cOldLevel), _EXPDATA_.g_FriendLimit.GetExp(GData.PlayerParams.m_cLevel));
            m_LevelUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(150).pString, m_cOldLevel, GData.PlayerParams.m_cLevel);

            m_LevelUpMsg.SetActive(true);
        }
        else {
            m_NowScene = Scene.MAIN;
            m_MainScreenControll.UpdatePlayer();
        }
    }

    /// <summary>
    /// Closes the level-up panel, returns to MAIN and refreshes the main screen's player display.
    /// </summary>
    private void LevelUpTouch() {
        m_LevelUpMsg.SetActive(false);

        m_NowScene = Scene.MAIN;
        m_MainScreenControll.UpdatePlayer();
    }

    /// <summary>
    /// Rebuilds every button from GData.PlayerParams.m_ActivityAwardList and m_AwardList, spaced
    /// 130 units apart downward.
    /// </summary>
    public void LoadAward() {
        // Unity's Destroy takes effect at the end of the frame, so the old children still count
        // here. DetachChildren then empties m_List at once, so the new buttons are not mixed with
        // the dying ones.
        for (int i = 0; i < m_List.childCount; i++) {
            Destroy(m_List.GetChild(i).gameObject);
        }
        m_List.DetachChildren();

        m_AwardObj.Clear();

        int i2 = 0;
        // Activity awards take the top slots: the i-th one sits at y = −130 × i.
        foreach(DB_ACTIVITYAWARD_DATA data2 in GData.PlayerParams.m_ActivityAwardList) {
            GameObject AwardBtn2 = Instantiate(Resources.Load("THSGUIEx/MaidWnd/Award")) as GameObject;
            AwardBtn2.transform.parent = m_List;
            AwardBtn2.transform.localPosition = new Vector3(0.0f, i2 * -130, 0.0f);

            AwardBtnControl awardBtnCtrl2 = AwardBtn2.GetComponent<AwardBtnControl>();
            awardBtnCtrl2.m_AwardControl = this;
            awardBtnCtrl2.SetData2(data2);

            m_AwardObj.Add(AwardBtn2);

            i2++;
        }

        // Normal awards continue the slot count after the activity ones, and i − i2 indexes
        // m_AwardList. For example, with 2 activity awards and 3 normal awards, the activity
        // buttons sit at y 0 and −130. The normal ones sit at −260, −390 and −520 for
        // m_AwardList[0], [1] and [2].
        for (int i = i2; i < i2 + m_AwardList.Count; i++) {
            GameObject AwardBtn = Instantiate(Resources.Load("THSGUIEx/MaidWnd/Award")) as GameObject;
            AwardBtn.transform.parent = m_List;
            AwardBtn.transform.localPosition = new Vector3(0.0f, i * -130, 0.0f);

            AwardBtnControl awardBtnCtrl = AwardBtn.GetComponent<AwardBtnControl>();
            awardBtnCtrl.m_AwardControl = this;
            awardBtnCtrl.SetData(m_AwardList[i - i2]);

            m_AwardObj.Add(AwardBtn);
        }

        // Keeps the scroll position across rebuilds. If the bar was moved away from the top, the
        // panel is reset to that value when more than five buttons exist, and to the top
        // otherwise. A bar value of 0 triggers no reset.
        float fScrollBarValue = m_AwardScrollBar.scrollValue;
        if (m_AwardScrollBar.scrollValue > 0.0f) {
            m_AwardDragPanel.relativePositionOnReset.y = m_AwardObj.Count > 5 ? fScrollBarValue : 0.0f;
            m_AwardDragPanel.ResetPosition();
        }
    }

    /// <summary>
    /// Reorders m_AwardList by cType2 ascending, then by award ID ascending within each cType2. For
    /// example, IDs 30 and 20 of type 2 and ID 10 of type 3 become 20, 30, 10. SortedList.Add
    /// throws on a repeated key, so m_AwardList must hold no duplicate IDs when this runs.
    /// </summary>
    public void sortAward() {
        SortedList<uint, SortedList<uint, _AWARDDATA_>> saList = new SortedList<uint, SortedList<uint, _AWARDDATA_>>();

        _AWARDDATA_ data;

        foreach (uint uAwardID in m_AwardList) {
            data = _GAMEDATA_<uint, _AWARDDATA_>.GetData(uAwardID);
            if (saList.Keys.Contains((uint)data.cType2)) {
                saList[(uint)data.cType2].Add(uAwardID, data);
            }
            else {
                SortedList<uint, _AWARDDATA_> sla = new SortedList<uint, _AWARDDATA_>();
                sla.Add(uAwardID, data);
                saList.Add((uint)data.cType2, sla);
            }
        }

        m_AwardList.Clear();

        // Flattens the nested sorted lists back into m_AwardList in key order.
        for (int i = 0; i < saList.Keys.Count; i++ ) {
            for (int j = 0; j < saList.Values.ElementAt(i).Values.Count; j++ ) {
                m_AwardList.Add(saList.Values.ElementAt(i).Values.ElementAt(j).id);
            }
        }
    }

    /// <summary>
    /// 取得各項成就
    /// </summary>
    public void UpdateAward() {
        // Rebuilds m_AwardList from the full award table and then updates the award count badge on
        // the maid window.
        m_AwardList.Clear();

        // One slot per cType2 value, keeping the first not-yet-achievable award of that category
        // in table order. It is used only on the CN server types below. Every shown cType2 value
        // must be below 9 to index this array.
        uint[] uBattle = new uint[9];
        for (int i = 0; i < 9; i++) {
            uBattle[i] = 0;
        }

        int i2 = 0;
        for (; ; i2++) {
            // Scans the table by index until GetByIndex returns null.
            _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(i2);
            if (data == null) {
                break;
            }

            // CLOSE and NOSHOW types are never listed.
            if (data.cType2 == _AWARDDATA_.AwardType2.NOSHOW || data.cType2 == _AWARDDATA_.AwardType2.CLOSE)
            {
                continue;
            }

            // 一次性
            if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                // A one-time award not yet in the record is listed when achieved. If it is not
                // achieved, it becomes the pending entry for its category, but only if that slot
                // is still empty.
                if (!GData.PlayerParams.m_AwardList.ContainsKey(data.id)) {
                    if (IsGetAward(data.id, false)) {
                        m_AwardList.Add(data.id);
                    }
                    else if (uBattle[(int)data.cType2] == 0) {
                        uBattle[(int)data.cType2] = data.id;
                    }
                }
            }

            // 相對日常
            if (data.cType != _AWARDDATA_.AwardType.EVERYDAY) {
            }
            else if (data.cType == _AWARDDATA_.AwardType.EVERYDAY && GData.PlayerParams.m_AwardList.ContainsKey(data.id)) {
                // A daily award that has been claimed before is listed again only when its last
                // finish date is not today and its condition holds again.
                DateTime GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.id].lFinishTime);
                if (GetTime.Date != DateTime.Now.Date) {
                    if (IsGetAward(data.id, false)) {
                        m_AwardList.Add(data.id);
                    }
                }
            }
            else if (IsGetAward(data.id, false)) {
                // A daily award never claimed is listed when achieved; otherwise it can fill its
                // category's pending slot.
                m_AwardList.Add(data.id);
            } 
            else if (uBattle[(int)data.cType2] == 0) {
                uBattle[(int)data.cType2] = data.id;
            }

            // 精英
            if (data.cType == _AWARDDATA_.AwardType.EVERYTWOWEEK) {
                // A two-week award already claimed is listed again only if its last finish date
                // falls outside the window from 14 days before g_AwardResetTime up to
                // g_AwardResetTime. For example, with the reset on day 28 the window starts on day
                // 14: a claim on day 20 keeps it hidden, while a claim on day 10 lets it show
                // again.
                if (GData.PlayerParams.m_AwardList.ContainsKey(data.id)) {
                    DateTime GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.id].lFinishTime);
                    if (GetTime.Date < GData.g_AwardResetTime.AddDays(-14) || GetTime.Date > GData.g_AwardResetTime) {
                        if (IsGetAward(data.id, false)) {
                            m_AwardList.Add(data.id);
                        }
                    }
                }
                else if (IsGetAward(data.id, false)) {
                    m_AwardList.Add(data.id);
                }
            }
        }

        // Only for the CN server types, or LOCAL with the LOCAL_CN setting, the pending
        // per-category entries are appended and the whole list is sorted. Elsewhere the list holds
        // only achieved awards, in table order.
        if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN ||
                (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN)) {
            for (int i = 0; i < 9; i++) {
                if (uBattle[i] != 0) {
                    m_AwardList.Add(uBattle[i]);
                }
            }

            sortAward();
        }

        // The badge count is the normal list plus the activity award list, and the badge is hidden
        // when the total is zero.
        if (m_AwardList.Count + GData.PlayerParams.m_ActivityAwardList.Count > 0)
        {
            NGUITools.SetActive(m_MaidWndControll.m_AwardNumberObj, true);
            int nNumber = m_AwardList.Count + GData.PlayerParams.m_ActivityAwardList.Count;
            m_MaidWndControll.m_AwardNumber.text = nNumber.ToString();
        }
        else
        {
            m_MaidWndControll.m_AwardNumberObj.SetActive(false);
        }
    }

    /// <summary>
    /// 取得成就解鎖
    /// </summary>
    public bool IsGetAward(uint uAwardID, bool bIsFast) {
        // Returns whether the completion condition of one award currently holds. Each cFinType
        // compares a player counter with nFinval, and sometimes uses uFinterm as a second
        // parameter. An unknown award ID yields false.
        _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetData(uAwardID);
        if (data == null) {
            return false;
        }

        // Outside fast mode, an award with a predecessor needs that predecessor in the player's
        // record. The later cases read m_AwardList[data.uBefore] directly under the same !bIsFast
        // condition and depend on this check having passed.
        if (!bIsFast && data.uBefore != 0) {
            if (!GData.PlayerParams.m_AwardList.ContainsKey(data.uBefore)) {
                return false;
            }
        }

        DateTime GetTime;

        M2C_DB_ADVENTURER_DATA AParam = new M2C_DB_ADVENTURER_DATA();
        M2C_DB_ADVENTURER_DATA AParam2 = new M2C_DB_ADVENTURER_DATA();

        int nNumber = 0;
        switch (data.cFinType) {
            // 冒險者好感度
            case _AWARDDATA_.AwardFinType.ADVENTURER_FEEL: {
                    // Counts adventurers whose feeling is at least uFinterm; at least nFinval such
                    // adventurers are needed.
                    nNumber = 0;
                    foreach (M2C_DB_ADVENTURER_DATA ADATA in GData.PlayerParams.m_AdventurerList.Values) {
                        if (ADATA.uFeeling >= data.uFinterm) {
                            ++nNumber;
                        }
                    }

                    if (nNumber >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 冒險者數量
            case _AWARDDATA_.AwardFinType.ADVENTURER_NUMBER:
                {
                    if (GData.PlayerParams.m_AdventurerList.Count >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 探險地圖完成度
            case _AWARDDATA_.AwardFinType.SURMOUNT_VESTIGES: {
                    uint uPercent = 0;

                    // 找出目前嘗試地圖的資料
                    if (!GData.PlayerParams.m_uMap.TryGetValue(_GAMEDATA_<uint, _VESTIGESDATA_>.GetData(_GAMEDATA_<uint, _POINTDATA_>.GetData(data.uFinterm).ugroup).uType, out uPercent)) {
                        return false;
                    }

                    if (uPercent >= data.uFinterm) {
                        return true;
                    }
                    return false;
                }
            // 好友數量
            case _AWARDDATA_.AwardFinType.FRIEND_NUMBER: {
                    if (GData.PlayerParams.m_FriendList.Count >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 好友救援次數
            case _AWARDDATA_.AwardFinType.FRIEND_HELP: {
                    // Daily counter pattern: outside fast mode the predecessor must have been
                    // claimed today. The counter must also be at least nFinval and its own date
                    // must be today, so a count from yesterday never satisfies the award.
                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime FriendHelp = new DateTime(GData.PlayerParams.m_lFriendHelpDate);

                    if (GData.PlayerParams.m_uFriendHelp >= (uint)data.nFinval) {
                        if (FriendHelp.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 陌生救援次數
            case _AWARDDATA_.AwardFinType.STRANGER_HELP: {
                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime StrangerHelp = new DateTime(GData.PlayerParams.m_lStrangerHelpDate);

                    if (GData.PlayerParams.m_uStrangerHelp >= (uint)data.nFinval) {
                        if (StrangerHelp.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 探險記錄
            case _AWARDDATA_.AwardFinType.VESTIGES_WIN: {
                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime VestigesWin = new DateTime(GData.PlayerParams.m_lVestigesWinDate);

                    if (GData.PlayerParams.m_uVestigesWin >= (uint)data.nFinval) {
                        if (VestigesWin.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 公會等級
            case _AWARDDATA_.AwardFinType.PLAYER_LEVEL: {
                    if (GData.PlayerParams.m_cLevel >= (byte)data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 資產總量
            case _AWARDDATA_.AwardFinType.POINT_BUY: {
                    // Compares the player's combined points total, as computed by GetTotalPoints,
                    // with nFinval.
                    if (GData.PlayerParams.GetTotalPoints() >= (uint)data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 登入天數
            case _AWARDDATA_.AwardFinType.LOGIN_NUMBER: {
                    if (GData.PlayerParams.m_uLogin >= (uint)data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 組合HP
            case _AWARDDATA_.AwardFinType.ALL_HP: {
                    // m_Team holds pairs: slots 2i and 2i+1 form pair i, for five pairs. A pair
                    // with an empty or unknown slot is skipped. Each attribute comes from its own
                    // member's adventurer data.
                    for (int i = 0; i < 5; i++) {
                        if (!GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[i * 2], out AParam)) {
                            continue;
                        }

                        if (!GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[(i * 2) + 1], out AParam2)) {
                            continue;
                        }

                        _ADVENTURERDATA_ ADATA = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AParam.uAdventurerID);
                        _ATTRIBDATA_ attrib = ADATA.GetAttr(AParam.cLevel, AParam.cRank);
                        _ADVENTURERDATA_ ADATA2 = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AParam2.uAdventurerID);
                        _ATTRIBDATA_ attrib2 = ADATA2.GetAttr(AParam2.cLevel, AParam2.cRank);

                        // The first pair whose two members' max HP sums to nFinval or more makes
                        // this true. For example, 1200 + 900 = 2100 passes a threshold of 2000.
                        if (attrib.nMaxHP + attrib2.nMaxHP >= data.nFinval) {
                            return true;
                        }
                    }
                    return false;
                }
            // 組合ATK
            case _AWARDDATA_.AwardFinType.ALL_ATK: {
                    for (int i = 0; i < 5; i++) {
                        if (!GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[i * 2], out AParam)) {
                            continue;
                        }

                        if (!GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[(i * 2) + 1], out AParam2)) {
                            continue;
                        }

                        _ADVENTURERDATA_ ADATA = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AParam.uAdventurerID);
                        _ATTRIBDATA_ attrib = ADATA.GetAttr(AParam.cLevel, AParam.cRank);
                        _ADVENTURERDATA_ ADATA2 = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AParam2.uAdventurerID);
                        _ATTRIBDATA_ attrib2 = ADATA2.GetAttr(AParam2.cLevel, AParam2.cRank);

                        // Same pair scan as the HP case, summing attack.
                        if (attrib.nATK + attrib2.nATK >= data.nFinval) {
                            return true;
                        }
                    }
                    return false;
                }
            // 組合RESUME
            case _AWARDDATA_.AwardFinType.ALL_RESUME: {
                    for (int i = 0; i < 5; i++) {
                        if (!GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[i * 2], out AParam)) {
                            continue;
                        }

                        if (!GData.PlayerParams.m_AdventurerList.TryGetValue(GData.PlayerParams.m_Team[(i * 2) + 1], out AParam2)) {
                            continue;
                        }

                        _ADVENTURERDATA_ ADATA = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AParam.uAdventurerID);
                        _ATTRIBDATA_ attrib = ADATA.GetAttr(AParam.cLevel, AParam.cRank);
                        _ADVENTURERDATA_ ADATA2 = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AParam2.uAdventurerID);
                        _ATTRIBDATA_ attrib2 = ADATA2.GetAttr(AParam2.cLevel, AParam2.cRank);

                        // Same pair scan as the HP case, summing the nResume attribute.
                        if (attrib.nResume + attrib2.nResume >= data.nFinval) {
                            return true;
                        }
                    }
                    return false;
                }
            // 抽獎次數
            case _AWARDDATA_.AwardFinType.REPUTATION_ONEDRAW: {
                    // The one-time draw award holds once any draw date has been recorded
                    // (nonzero). The daily variant below needs today's count to reach nFinval.
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        if (GData.PlayerParams.m_lReputationOneDrawDate != 0) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime ReputationOneDraw = new DateTime(GData.PlayerParams.m_lReputationOneDrawDate);

                    if (GData.PlayerParams.m_uReputationOneDraw >= (uint)data.nFinval) {
                        if (ReputationOneDraw.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 抽獎次數TEN
            case _AWARDDATA_.AwardFinType.REPUTATION_TENDRAW: {
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        if (GData.PlayerParams.m_lReputationTenDrawDate != 0) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime ReputationTenDraw = new DateTime(GData.PlayerParams.m_lReputationTenDrawDate);

                    if (GData.PlayerParams.m_uReputationTenDraw >= (uint)data.nFinval) {
                        if (ReputationTenDraw.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 抽獎次數
            case _AWARDDATA_.AwardFinType.POINT_ONEDRAW: {
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        if (GData.PlayerParams.m_lPointOneDrawDate != 0) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime PointOneDraw = new DateTime(GData.PlayerParams.m_lPointOneDrawDate);

                    if (GData.PlayerParams.m_uPointOneDraw >= (uint)data.nFinval) {
                        if (PointOneDraw.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 抽獎次數TEN
            case _AWARDDATA_.AwardFinType.POINT_TENDRAW: {
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        if (GData.PlayerParams.m_lPointTenDrawDate != 0) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime PointTenDraw = new DateTime(GData.PlayerParams.m_lPointTenDrawDate);

                    if (GData.PlayerParams.m_uPointTenDraw >= (uint)data.nFinval) {
                        if (PointTenDraw.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                }
            // 職業數量
            case _AWARDDATA_.AwardFinType.ADVENTURER_RANK: {
                    nNumber = 0;
                    foreach (M2C_DB_ADVENTURER_DATA ADATA in GData.PlayerParams.m_AdventurerList.Values) {
                        // Counts adventurers whose rank equals uFinterm exactly, not at least.
                        if (ADATA.cRank == (byte)data.uFinterm) {
                            ++nNumber;
                        }
                    }

                    if (nNumber >= data.nFinval) {
                        return true;
                    }
                    return false;                                                                                                       
                }
            // 勝場數
            case _AWARDDATA_.AwardFinType.VESTIGES_BATTLE: {
                    if (GData.PlayerParams.m_uBattle >= (uint)data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 裝備數量
            case _AWARDDATA_.AwardFinType.ADVENTURER_LEVEL: {
                    nNumber = 0;
                    foreach (M2C_DB_ADVENTURER_DATA ADATA in GData.PlayerParams.m_AdventurerList.Values) {
                        // Counts adventurers whose level is at least uFinterm.
                        if (ADATA.cLevel >= (byte)data.uFinterm) {
                            ++nNumber;
                        }
                    }

                    if (nNumber >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            // 登入
            case _AWARDDATA_.AwardFinType.LOGIN:
                {
                    // && binds tighter than ||. The condition therefore reads (recorded and last
                    // finished on another day) or never recorded, so a login award holds once per
                    // calendar day.
                    if (GData.PlayerParams.m_AwardList.ContainsKey(uAwardID) && (new DateTime(GData.PlayerParams.m_AwardList[uAwardID].lFinishTime).Date != DateTime.Now.Date) || !GData.PlayerParams.m_AwardList.ContainsKey(uAwardID))
                    {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.INVITECODE: {
                    if (data.nFinval == 0) {
                        // A zero nFinval means the condition is bit 0 of m_uFlag; any other value
                        // is a minimum invite count.
                        if ((GData.PlayerParams.m_uFlag & (0x01 << 0)) != 0) {
                            return true;
                        }
                        return false;
                    }
                    else {
                        if (GData.PlayerParams.m_uInviteNumber >= (uint)data.nFinval) {
                            return true;
                        }
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.LOCK_AWARD: {
                    // Holds only when the player's token equals one of the two literal values.
                    if (GData.PlayerParams.m_pToken == "fb" || GData.PlayerParams.m_pToken == "gl") {
                        return true;
                    }
                    return false;
                }
            // 公會貢獻
            case _AWARDDATA_.AwardFinType.GUILD_CONTRIBUTION: {
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        if (GData.PlayerParams.m_Member.lTotalAddContribution >= data.nFinval) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    // Each contribution count counts only if its update time is today; otherwise
                    // it is taken as zero before _GUILDDATA_.TotalContribution combines the two.
                    byte cContributionTimes = 0;
                    byte cPointContributionTimes = 0;

                    DateTime GuildDate = new DateTime(GData.PlayerParams.m_Member.lContributionUpdateTime);
                    DateTime PointGetTime = new DateTime(GData.PlayerParams.m_Member.lPointContributionUpdateTime);
                    
                    if (GuildDate.Date == DateTime.Now.Date) {
                        cContributionTimes = GData.PlayerParams.m_Member.cContributionTimes;
                    }
                    if (PointGetTime.Date == DateTime.Now.Date) {
                        cPointContributionTimes = GData.PlayerParams.m_Member.cPointContributionTimes;
                    }

                    long lTotalContribution = _GUILDDATA_.TotalContribution(cContributionTimes, cPointContributionTimes);

                    if (lTotalContribution >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.GUILD_POST: {
                    // Guild post, reply, territory score, second invite count and team boss counts
                    // below are plain at-least comparisons with nFinval.
                    if (GData.PlayerParams.m_Member.uPost >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.GUILD_REPLY: {
                    if (GData.PlayerParams.m_Member.uReply >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.GUILD_VESTIGES: {
                    if (GData.PlayerParams.m_Member.nTerritoryScore >= data.nFinval) {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.INVITECODE2: {
                    if (GData.PlayerParams.m_uInviteNumber2 >= (uint)data.nFinval) {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.GUILD_BOSS: {
                    if (GData.PlayerParams.m_Member.uTeamBossTimes >= (uint)data.nFinval) {
                        return true;
                    }
                    return false;
                }
            case _AWARDDATA_.AwardFinType.PVP: {
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        // One-time PVP awards use the lifetime PVP count. The daily path below
                        // needs today's count to reach nFinval, with the battle date on today.
                        if (GData.PlayerParams.m_PVPInfoData.cPVPTimes >= (uint)data.nFinval) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime PVPDate = new DateTime(GData.PlayerParams.m_PVPInfoData.lDailyPVPBattleTime);

                    if (GData.PlayerParams.m_PVPInfoData.uDailyPVPBattle >= (uint)data.nFinval) {
                        if (PVPDate.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                };
            case _AWARDDATA_.AwardFinType.PVP_WIN: {
                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        // One-time awards use lifetime wins; the repeating variant uses today's
                        // wins and the same daily battle date as the PVP case.
                        if (GData.PlayerParams.m_PVPInfoData.uWin >= (uint)data.nFinval) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }

                    DateTime PVPDate = new DateTime(GData.PlayerParams.m_PVPInfoData.lDailyPVPBattleTime);

                    if (GData.PlayerParams.m_PVPInfoData.uDailyPVPWin >= (uint)data.nFinval) {
                        if (PVPDate.Date == DateTime.Now.Date) {
                            return true;
                        }
                    }
                    return false;
                };
            case _AWARDDATA_.AwardFinType.PVP_LOSE: {
                    // Lifetime losses only; there is no date check.
                    if (GData.PlayerParams.m_PVPInfoData.uLose >= (uint)data.nFinval) {
                        return true;
                    }
                    return false;
                };
            case _AWARDDATA_.AwardFinType.PVP_RANK: {
                    _AWARDDATA_ NextData;
                    // Qualifying ranks form a band: from this award's nFinval down to one past the
                    // next award's (ID + 1) nFinval. For example, nFinval 10 and a next value of 3
                    // give ranks 4 to 10. An nFinval of 1 makes the band exactly rank 1, and a
                    // missing next award gives false.
                    if (data.nFinval != 1) {
                        NextData = _GAMEDATA_<uint, _AWARDDATA_>.GetData(uAwardID + 1);
                        if (NextData == null) {
                            return false;
                        }
                    }
                    else {
                        NextData = data;
                    }
                    int nNextNumber = NextData.nFinval;
                    if (data.nFinval != 1) {
                        ++nNextNumber;
                    }

                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        // uOldRank 0 never qualifies.
                        if (GData.PlayerParams.m_PVPInfoData.uOldRank != 0 && GData.PlayerParams.m_PVPInfoData.uOldRank <= (uint)data.nFinval && GData.PlayerParams.m_PVPInfoData.uOldRank >= (uint)nNextNumber) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        // For repeating rank awards, the predecessor counts only if it was claimed
                        // on or after 14 days before g_AwardResetTime.
                        if (GetTime.Date < GData.g_AwardResetTime.AddDays(-14)) {
                            return false;
                        }
                    }

                    if (GData.PlayerParams.m_AwardList.ContainsKey(data.id)) {
                        DateTime GetTime2 = new DateTime(GData.PlayerParams.m_AwardList[data.id].lFinishTime);

                        if (GData.PlayerParams.m_PVPInfoData.uOldRank != 0 && GData.PlayerParams.m_PVPInfoData.uOldRank <= (uint)data.nFinval && GData.PlayerParams.m_PVPInfoData.uOldRank >= (uint)nNextNumber) {
                            // A rank award already claimed holds again only when its last claim
                            // lies outside the two-week window ending at g_AwardResetTime. This
                            // uses the same window as the two-week types in UpdateAward.
                            if (GetTime2.Date > GData.g_AwardResetTime  || GetTime2.Date < GData.g_AwardResetTime.AddDays(-14)) {
                                return true;
                            }
                        }
                        return false;
                    }
                    else {
                        if (GData.PlayerParams.m_PVPInfoData.uOldRank != 0 && GData.PlayerParams.m_PVPInfoData.uOldRank <= (uint)data.nFinval && GData.PlayerParams.m_PVPInfoData.uOldRank >= (uint)nNextNumber) {
                            return true;
                        }
                        return false;
                    }
                };
            case _AWARDDATA_.AwardFinType.PVP_POINT: {
                    {
                        // Mirrors the rank case with uOldScore at least nFinval instead of a rank
                        // band.
                        if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                            if (GData.PlayerParams.m_PVPInfoData.uOldScore >= (uint)data.nFinval) {
                                return true;
                            }
                            return false;
                        }

                        if (!bIsFast && data.uBefore != 0) {
                            GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                            if (GetTime.Date < GData.g_AwardResetTime.AddDays(-14)) {
                                return false;
                            }
                        }

                        if (GData.PlayerParams.m_AwardList.ContainsKey(data.id)) {
                            DateTime GetTime2 = new DateTime(GData.PlayerParams.m_AwardList[data.id].lFinishTime);

                            if (GData.PlayerParams.m_PVPInfoData.uOldScore >= (uint)data.nFinval) {
                                if (GetTime2.Date > GData.g_AwardResetTime || GetTime2.Date < GData.g_AwardResetTime.AddDays(-14)) {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else {
                            if (GData.PlayerParams.m_PVPInfoData.uOldScore >= (uint)data.nFinval) {
                                return true;
                            }
                            return false;
                        }
                    }
                };
            case _AWARDDATA_.AwardFinType.SURMOUNT_OLD_ACTIVITY: {
                    int nActivityNumber = 0;

                    DB_ACTIVITY_DATA ActivityData = null;
                    foreach (DB_ACTIVITY_DATA ADATA in GData.PlayerParams.m_AllActivityData) {
                        // Picks an activity that is running now, with Ticks compared against its
                        // start and end, and whose nParam[1] equals nFinval. When several match,
                        // the last one in the list wins.
                        if (DateTime.Now.Ticks >= ADATA.lStartTime && DateTime.Now.Ticks <= ADATA.lEndTime && ADATA.nParam[1] == data.nFinval) {
                            ActivityData = ADATA;
                        }
                    }
                    if (ActivityData == null) {
                        return false;
                    }

                    // Builds the log key from the activity ID and uFinterm. For example, uID 2 and
                    // uFinterm 5 give 2 × 65535 + 5 = 131075.
                    nActivityNumber = (int)ActivityData.uID * 65535 + (int)data.uFinterm;

                    M2C_ACTIVITYLOG_DATA LogData = null;

                    if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                        // One-time awards need only an existing log entry; the repeating path
                        // below also needs that entry updated today.
                        if (GData.PlayerParams.m_ActivityLogList.TryGetValue((uint)nActivityNumber, out LogData)) {
                            return true;
                        }
                        return false;
                    }

                    if (!bIsFast && data.uBefore != 0) {
                        GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                        if (GetTime.Date != DateTime.Now.Date) {
                            return false;
                        }
                    }
                    if (GData.PlayerParams.m_ActivityLogList.TryGetValue((uint)nActivityNumber, out LogData)) {
                        DateTime ActivityDate = new DateTime(LogData.lUpdateTime);
                        if (ActivityDate.Date == DateTime.Now.Date) {
                            return true;
                        }
                        return false;
                    }
                    return false;
                };
            case _AWARDDATA_.AwardFinType.SURMOUNT_NEW_ACTIVITY: {
                    M2C_DB_EVALUATION_DATA EvaluationData = null;
                    // The evaluation is keyed by uFinterm, and a missing entry means false.
                    // One-time awards compare the total score; otherwise the daily score counts
                    // only when updated today.
                    if (GData.PlayerParams.m_Evaluations.TryGetValue(data.uFinterm, out EvaluationData)) {
                        if (data.cType == _AWARDDATA_.AwardType.ONCE) {
                            if (EvaluationData.nScore >= data.nFinval) {
                                return true;
                            }
                            return false;
                        }

                        if (!bIsFast && data.uBefore != 0) {
                            GetTime = new DateTime(GData.PlayerParams.m_AwardList[data.uBefore].lFinishTime);
                            if (GetTime.Date != DateTime.Now.Date) {
                                return false;
                            }
                        }

                        DateTime EvaluationDate = new DateTime(EvaluationData.lUpdateTime);
                        
                        if (EvaluationData.nDailyScore >= data.nFinval) {
                            if (EvaluationDate.Date == DateTime.Now.Date) {
                                return true;
                            }
                        }
                        return false;
                    }
                    return false;
                }
        }

        // Any cFinType without a case is treated as not achieved.
        return false;
    }
    
    #region Imiplementation of IEnumerator

    /// <summary>
    /// Slides the title and fast-claim button in over m_fMoveSpeed seconds by linear interpolation.
    /// For example, with 0.3 seconds, at 0.15 seconds the factor is 0.5 and the title sits 185
    /// units left of its rest position. The loop exits before the factor reaches 1, so the final
    /// assignments snap both objects exactly into place.
    /// </summary>
    private IEnumerator TitleOpen() {
        Vector3 MoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        Vector3 FastMovDis = new Vector3(200.0f, 0.0f, 0.0f);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + MoveDis * (1.0f - fFactor);
            m_FastGet.transform.position = m_FastStartPost + FastMovDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
        m_FastGet.transform.position = m_FastStartPost;
    }

    /// <summary>
    /// Waits its stagger delay, then slides one button from x = −670 to x = 0 in m_List's local
    /// space, keeping its y and z. The button is read by index only after the wait, so it refers to
    /// whatever m_AwardObj holds at that point.
    /// </summary>
    private IEnumerator MenuOpen(int nIndex, float fWaitTime) {
        yield return new WaitForSeconds(fWaitTime);

        GameObject go = m_AwardObj[nIndex];
        Vector3 MoveDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, go.transform.localPosition.y, go.transform.localPosition.z);

        float fStartTime = Time.time;
        
        while ((Time.time - fStartTime) < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            go.transform.localPosition = StartPos + MoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        go.transform.localPosition = StartPos;
    }

    /// <summary>
    /// Reverse of TitleOpen: it moves the title and fast-claim button back out to their hidden
    /// offsets, then releases m_MenuLock and hides all three panels. "Back" reopens the maid
    /// window. Any other name destroys the maid window object and asks the main screen to load that
    /// window.
    /// </summary>
    private IEnumerator TitleLeave(string pNextWnd) {
        Vector3 MoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        Vector3 FastMovDis = new Vector3(200.0f, 0.0f, 0.0f);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + MoveDis * (fFactor);
            m_FastGet.transform.position = m_FastStartPost + FastMovDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos + MoveDis;
        m_FastGet.transform.position = m_FastStartPost + FastMovDis;
        m_MenuLock = false;

        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        m_FastGet.SetActive(false);

        switch (pNextWnd) {
            case "Back": {
                    m_MaidWndControll.StartOpen();
                }
                break;
            default:
                Destroy(m_MaidWndControll.gameObject);
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                break;
        }
    }

    /// <summary>
    /// Waits its stagger delay, then slides one button from x = 0 to x = −670 over m_fMoveSpeed
    /// seconds and snaps it to the end point.
    /// </summary>
    private IEnumerator MenuLeave(int nIndex, float fWaitTime, string pNextWnd) {
        yield return new WaitForSeconds(fWaitTime);

        Vector3 MoveDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_AwardObj[nIndex].transform.localPosition.y, m_AwardObj[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;
        
        while ((Time.time - fStartTime) < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_AwardObj[nIndex].transform.localPosition = StartPos + MoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_AwardObj[nIndex].transform.localPosition = StartPos + MoveDis;

        // Index 0 has the longest delay and every slide lasts the same time, so it finishes last.
        // Only then does the title exit start, after every button has left.
        if (nIndex <= 0) {
            StartCoroutine(TitleLeave(pNextWnd));
        }
    }
    #endregion Imiplementation of IEnumerator
}
