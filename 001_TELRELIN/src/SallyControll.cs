/*
 * Drives a three-stage sortie menu: the player picks a companion from a scrolling list, may read
 * that companion's leader message or detail, then pages through teams and asks the server to start
 * a battle. Open builds the companion rows and slides them in; the public MsgOpen and
 * DirectSelectMate take the chosen companion, and IntoTeamSelect slides the rows out before
 * GoToTeamSelect brings in the team pages. Most transitions are coroutines that tween positions
 * linearly over m_fMoveSpeed seconds, and each chain decides what comes next by the string it
 * carries ("Back", "Enter", "SelectTeam" or a window name). m_NowScene tells TouchBack which view
 * to close, and m_MenuLock drops repeat taps while a slide runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Data;

/// <summary>
/// Init reads every inspector reference in Awake, so all GameObject and component fields must be
/// assigned in the scene before this object wakes.
/// </summary>
public class SallyControll : MonoBehaviour {

    /// <summary>
    /// Which sub-view is in front; TouchBack and ChangeScene branch on it, and Sally sets TIP while
    /// one of its CommonAskWnd prompts is showing.
    /// </summary>
    public enum Scene {
        SELECTMATE = 0,
        LEADERMSG = 1,
        SELECTTEAM = 2,
        DETAIL = 3,
        ORDER = 4,
        TIP = 5,
    }

    public GameObject m_MateSelectTitle;
    public GameObject m_MateList;
    public GameObject m_MateLeaderMsg;
    public GameObject m_MsgMask;
    public GameObject m_TeamSelectTitle;
    public GameObject m_Point;
    public GameObject m_TeamList;
    public GameObject m_RightBtn;
    public GameObject m_LeftBtn;
    public GameObject m_MateSelectGrid;
    public UIPanel m_MateListPanel;
    public UIPanel m_TeamListPanel;
    public UILabel m_MapName;
    public UILabel m_PointName;
    public UILabel m_OrderLabel;
    public UIDraggablePanel m_MateDragPanel;
    /// <summary>
    /// Captured in Init before the widgets are pushed off-screen; every slide effect uses these as
    /// the on-screen end point.
    /// </summary>
    private Vector3 m_MateSelectTitleStartPos;
    private Vector3 m_MateListStartPos;
    private Vector3 m_MateLeaderMsgStartPos;
    private Vector3 m_TeamSelectTitleStartPos;
    private Vector3 m_TeamListStartPos;
    private Vector3 m_PointStartPos;
    private Vector3 m_MateStartPos;
    /// <summary>
    /// Last team-list panel position Drag saw; Drag re-derives m_nNowTeam only when the panel has
    /// moved away from it.
    /// </summary>
    private Vector3 m_DragPanelRecordPos;
    public VestigesWndControll m_VestigesWndControll;
    public AdventurerDetail m_AdventurerDetail;
    public AdventurerMessageSet m_AdventurerMessageSet;
    public FriendLeader m_FriendLeader;
    public MainScreenControll m_MainScreenControll;
    public AwardDrawControll m_AwardDrawControll;
    public Order m_Order;
    /// <summary>
    /// Stagger step between companion rows in seconds; a row's delay is a whole multiple of this
    /// from 0 to 5.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Length in seconds of each slide tween; every effect divides elapsed time by it to get a
    /// 0-to-1 factor.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;
    /// <summary>
    /// Horizontal drag delta above which Drag treats the movement as a flick to the neighbouring
    /// team page.
    /// </summary>
    public float m_fDragSensitivity = 10f;
    /// <summary>
    /// One entry per team page; its Count bounds m_nNowTeam, and IntoTeamSelect calls SetData on
    /// each before the pages appear.
    /// </summary>
    public List<VesTeamSet> m_TeamData = new List<VesTeamSet>();
    /// <summary>
    /// Companion rows in the order LoadMate created them; row i sits at local y = -120 * i, and the
    /// stagger maths maps these indices to screen rows.
    /// </summary>
    private List<GameObject> m_Mate = new List<GameObject>();
    /// <summary>
    /// Invite ID of the chosen companion, empty when Open found no rows; sent as pInvite in
    /// C2M_CreateBattle and copied to m_AwardDrawControll.m_pMate.
    /// </summary>
    private string m_pMateInviteID = string.Empty;
    /// <summary>
    /// Leader data of the chosen companion, handed to m_FriendLeader in GoToTeamSelect; null when
    /// Open found no companions.
    /// </summary>
    private M2C_DB_ADVENTURER_DATA m_MateLeaderData = new M2C_DB_ADVENTURER_DATA();
    /// <summary>
    /// When this equals 39, LoadMate and MateListUpdate list member mates and Sally also refuses
    /// sleeping team members; otherwise friends and strangers are listed. 100 plus this value is
    /// also the string ID used in the map label.
    /// </summary>
    public uint m_uDegree;
    private uint m_uMapID;
    private uint m_uPointID;
    private uint m_uActivityID;
    /// <summary>
    /// Current team page; at rest the team list panel sits at local x = -470 * m_nNowTeam, and
    /// Sally reads that team's two slots at m_Team[m_nNowTeam * 2] and m_Team[m_nNowTeam * 2 + 1].
    /// </summary>
    private int m_nNowTeam;
    /// <summary>
    /// Set by GoToTeamSelect; Drag re-derives the current team from free dragging only while it is
    /// true.
    /// </summary>
    private bool m_bIsOpen = false;
    /// <summary>
    /// True while a DragEffect tween runs; any DragEffect started meanwhile returns at once instead
    /// of queueing.
    /// </summary>
    private bool m_bIsMoving = false;
    private bool m_bIsFriend = false;
    /// <summary>
    /// Taken by the closing and launching paths so repeat taps are ignored mid-animation; the leave
    /// coroutines clear it when their slide finishes, and IsCancelSleep, UnLock and OnTimeout clear
    /// it after Sally or IsOk.
    /// </summary>
    public bool m_MenuLock = false;
    public M2C_RequestMember m_RequestMember;

    void Awake() {
        Init();
    }

    private void Init() {
        // Start positions are read before the widgets are moved below, since the slide effects
        // need the on-screen originals.
        m_MateSelectTitleStartPos = m_MateSelectTitle.transform.position;
        m_MateListStartPos = m_MateList.transform.position;
        m_MateLeaderMsgStartPos = m_MateLeaderMsg.transform.position;
        m_TeamSelectTitleStartPos = m_TeamSelectTitle.transform.position;
        m_TeamListStartPos = m_TeamList.transform.position;
        m_PointStartPos = m_Point.transform.position;
        m_MateStartPos = m_FriendLeader.gameObject.transform.position;
        // Each widget is parked by the same offset its open and leave effects use: companion
        // title, list and message 700 left, team title 400 left, team list 700 right, point 400
        // up, friend leader 400 down.
        m_MateSelectTitle.transform.position = m_MateSelectTitle.transform.position + new Vector3(-700f, 0f, 0f);
        m_MateList.transform.position = m_MateList.transform.position + new Vector3(-700f, 0f, 0f);
        m_MateLeaderMsg.transform.position = m_MateLeaderMsg.transform.position + new Vector3(-700f, 0f, 0f);
        m_TeamSelectTitle.transform.position = m_TeamSelectTitle.transform.position + new Vector3(-400f, 0f, 0f);
        m_TeamList.transform.position = m_TeamList.transform.position + new Vector3(700f, 0f, 0f);
        m_Point.transform.position = m_Point.transform.position + new Vector3(0f, 400f, 0f);
        m_FriendLeader.gameObject.transform.position = m_FriendLeader.gameObject.transform.position + new Vector3(0f, -400f, 0f);
        // Everything starts hidden; Open is what first activates the companion list.
        m_MateSelectTitle.SetActive(false);
        m_MateList.SetActive(false);
        m_MateLeaderMsg.SetActive(false);
        m_AdventurerDetail.gameObject.SetActive(false);
        m_MsgMask.SetActive(false);
        m_TeamSelectTitle.SetActive(false);
        m_TeamList.SetActive(false);
        m_Point.SetActive(false);
        m_FriendLeader.gameObject.SetActive(false);
        m_RightBtn.SetActive(false);
        m_LeftBtn.SetActive(false);
        m_Order.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the current view and then loads the window named pNextWnd through
    /// m_MainScreenControll, destroying the vestiges window. From LEADERMSG the message slides out
    /// and its default branch then slides the rows out; from SELECTMATE the rows go directly; from
    /// SELECTTEAM the team widgets slide out. DETAIL, ORDER and TIP start nothing, and unlike the
    /// Back paths this neither checks nor takes m_MenuLock. A pNextWnd of "Back", "Enter" or
    /// "SelectTeam" is caught by those switch branches instead of being loaded.
    /// </summary>
    public void ChangeScene(string pNextWnd) {
        switch (m_NowScene) {
            case Scene.LEADERMSG: StartCoroutine(MsgLeavingEffect(pNextWnd)); break;
            case Scene.SELECTMATE: 
                // Leaving uses a 130-unit row pitch: the top visible row is clipRange.y / -130
                // truncated and the five after it count as on screen. The lowest visible row
                // leaves first and delays grow upward; rows below the view go at once and rows
                // above wait five steps, so row 0 always gets the largest delay. Example:
                // clipRange.y = -260 gives rows 2 to 7, row 7 leaving at 0 and row 2 after 5 *
                // m_fMoveTimeDelta. With no rows nothing starts.
                int nUpLimitMate = (int)(m_MateListPanel.clipRange.y / -130f); 
                int nDownLimitMate = (int)(m_MateListPanel.clipRange.y / -130f) + 5;
                float fDelayTimeMate = 0f;
                for (int i = m_Mate.Count - 1; i >= 0; --i) {
                    if (i < nUpLimitMate) {
                        fDelayTimeMate = m_fMoveTimeDelta * 5f;
                    } else if (i > nDownLimitMate) {
                        fDelayTimeMate = m_fMoveTimeDelta * 0f;
                    } else {
                        fDelayTimeMate = m_fMoveTimeDelta * (nDownLimitMate - i);
                    }                    
                    StartCoroutine(MenuLeaveEffect(i, fDelayTimeMate, pNextWnd));
                }
                break;
            case Scene.SELECTTEAM: StartCoroutine(TeamLeaveEffect(pNextWnd)); break;
            default: break;
        }
    }

    /// <summary>
    /// Back-button handler: each scene closes one level, ORDER hands the tap to m_Order, and TIP
    /// ignores it.
    /// </summary>
    public void TouchBack() {
        switch (m_NowScene) {
            case Scene.SELECTMATE: Close(); break;
            case Scene.SELECTTEAM: TeamSelectClose(); break;
            case Scene.LEADERMSG: MsgClose(); break;
            case Scene.DETAIL: DetailClose(); break;
            case Scene.ORDER: m_Order.OrderListTouch(); break;
            default: break;
        }
    }

    public Scene m_NowScene;
    /// <summary>
    /// Entry point with the sortie parameters, also re-entered by TeamLeaveEffect on Back. It
    /// rebuilds the rows; with none it either goes straight to team select with no companion or,
    /// when arriving back from team select (m_NowScene still SELECTTEAM), returns to the point
    /// view, since DirectSelectMate would otherwise reopen team select. Otherwise each row is
    /// parked at x = -700 and slid in with a stagger.
    /// </summary>
    public void Open(uint uDegree, uint uMapID, uint uPointID, uint uActivityID) {
        // Any lock left from an earlier visit is dropped here.
        m_MenuLock = false;
        m_uDegree = uDegree;
        m_uMapID = uMapID;
        m_uPointID = uPointID;
        m_uActivityID = uActivityID;
        m_MateSelectTitle.SetActive(true);
        m_MateList.SetActive(true);
        LoadMate();
        m_MateDragPanel.ResetPosition();
        if (m_Mate.Count <= 0) {
            if(m_NowScene == Scene.SELECTTEAM) {
                m_MateSelectTitle.SetActive(false);
                m_MateList.SetActive(false);
                m_NowScene = Scene.SELECTMATE;
                m_VestigesWndControll.BackToPoint();
            } else {
                DirectSelectMate(null, string.Empty, false);
            }
        } else {
            // Rows waiting on their stagger delay must already be off-screen, so any row not at x
            // = -700 is moved there before the slides start.
            foreach (GameObject Mate in m_Mate) {
                if (Mate.transform.localPosition.x != -700f) {
                    Mate.transform.localPosition = new Vector3(-700f, Mate.transform.localPosition.y, Mate.transform.localPosition.z);
                }
            }

            m_OrderLabel.text = GData.PlayerParams.OrderString("FriendOrder");
            m_NowScene = Scene.SELECTMATE;
            StartCoroutine(TitleOpenEffect());
            // Opening uses the 120-unit spacing LoadMate stacks rows with: rows above the view
            // appear at once, rows below after five steps, and the visible six cascade top to
            // bottom. Example: clipRange.y = -240 gives nUpLimit 2, so row 4 starts after 2 *
            // m_fMoveTimeDelta, 0.1 s with the default 0.05.
            int nUpLimit = (int)(m_MateListPanel.clipRange.y / -120f);
            int nDownLimit = (int)(m_MateListPanel.clipRange.y / -120f) + 5;
            float fDelayTime = 0f;
            for (int i = 0; i < m_Mate.Count; ++i) {
                if (i < nUpLimit) {
                    fDelayTime = m_fMoveTimeDelta * 0f;
                } else if (i > nDownLimit) {
                    fDelayTime = m_fMoveTimeDelta * 5f;
                } else {
                    fDelayTime = m_fMoveTimeDelta * (i - nUpLimit);
                }
                StartCoroutine(MenuOpenEffect(i, fDelayTime));
            }
        }
    }

    /// <summary>
    /// Rebuilds every companion row from player data: one Mate prefab per member mate when
    /// m_uDegree is 39, otherwise one per friend not in m_BattleFriendCold followed by one per
    /// stranger with a non-empty pFriendID. Each row gets a back reference to this controller.
    /// </summary>
    private void LoadMate() {
        for (int i = 0; i < m_MateSelectGrid.transform.childCount; ++i) {
            Destroy(m_MateSelectGrid.gameObject.transform.GetChild(i).gameObject);
        }
        // Destroy takes effect only at the end of the frame, so the children are also detached to
        // leave the grid empty at once for the new rows.
        m_MateSelectGrid.gameObject.transform.DetachChildren();
        m_Mate.Clear();
        // Counts rows actually created, so skipped friends and strangers leave no gaps in the
        // 120-unit stacking.
        int nLoadNub = 0;
        if (m_uDegree == 39) {
            List<MemberMate> MemberMateList = GData.PlayerParams.GetMemberMateList();
            for (int i = 0; i < MemberMateList.Count; ++i) {
                GameObject Mate = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/Mate")) as GameObject;
                Mate.transform.parent = m_MateSelectGrid.transform;
                Mate.transform.localPosition = new Vector3(0f, nLoadNub * -120f, 0f);
                MateSelect Select = Mate.GetComponent<MateSelect>();
                Select.m_SallyControll = this;
                Select.SetData(MemberMateList[i]);
                m_Mate.Add(Mate);
                ++nLoadNub;
            }
        } else {
            List<M2C_DB_FRIEND_DATA> FriendList = GData.PlayerParams.GetFriendList();
            for (int i = 0; i < FriendList.Count; ++i) {
                if (true == GData.PlayerParams.m_BattleFriendCold.Contains(FriendList[i].pFriendID))
                    continue;
                GameObject Mate = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/Mate")) as GameObject;
                Mate.transform.parent = m_MateSelectGrid.transform;
                Mate.transform.localPosition = new Vector3(0f, nLoadNub * -120f, 0f);
                MateSelect Select = Mate.GetComponent<MateSelect>();
                Select.m_SallyControll = this;
                Select.SetData(FriendList[i], true);
                m_Mate.Add(Mate);
                ++nLoadNub;
            }

            for (int i = 0; i < GData.PlayerParams.m_Stranger.Count; ++i) {
                if (GData.PlayerParams.m_Stranger.ElementAt(i).Value.pFriendID != string.Empty) {
                    GameObject Mate = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/Mate")) as GameObject;
                    Mate.transform.parent = m_MateSelectGrid.transform;
                    Mate.transform.localPosition = new Vector3(0f, nLoadNub * -120f, 0f);
                    MateSelect Select = Mate.GetComponent<MateSelect>();
                    Select.m_SallyControll = this;
                    Select.SetData(GData.PlayerParams.m_Stranger.ElementAt(i).Value, false);
                    m_Mate.Add(Mate);
                    ++nLoadNub;
                }
            }
        }            
    }

    /// <summary>
    /// Back from companion selection: the rows slide out with the bottom-up stagger, and "Back"
    /// makes TitleLeaveEffect hide the list and call BackToPoint.
    /// </summary>
    private void Close() {
        if (true == m_MenuLock) {
            return;
        } else {
            m_MenuLock = true;
        }
        int nUpLimit = (int)(m_MateListPanel.clipRange.y / -130f);
        int nDownLimit = (int)(m_MateListPanel.clipRange.y / -130f) + 5;
        float fDelayTime = 0f;
        for (int i = m_Mate.Count - 1; i >= 0; --i) {
            if (i < nUpLimit) {
                fDelayTime = m_fMoveTimeDelta * 5f;
            } else if (i > nDownLimit) {
                fDelayTime = m_fMoveTimeDelta * 0f;
            } else {
                fDelayTime = m_fMoveTimeDelta * (nDownLimit - i);
            }
            StartCoroutine(MenuLeaveEffect(i, fDelayTime, "Back"));
        }
    }

    /// <summary>
    /// Shows the chosen companion's leader message over a mask; the same data fills the detail view
    /// so DetailOpen can show it directly. bIsFriend and the invite ID are kept for team select.
    /// </summary>
    public void MsgOpen(M2C_DB_ADVENTURER_DATA data, string pMateInviteID, bool bIsFriend) {
        m_NowScene = Scene.LEADERMSG;
        m_bIsFriend = bIsFriend;
        m_MsgMask.SetActive(true);
        m_MateLeaderData = data;
        m_pMateInviteID = pMateInviteID;
        m_AdventurerMessageSet.SetData(data);
        m_AdventurerDetail.SetData(data);
        NGUITools.SetActive(m_MateLeaderMsg, true);
        StartCoroutine(MsgOpenEffect());
    }

    /// <summary>
    /// Back from the message: it slides out and the scene returns to SELECTMATE, with the rows left
    /// where they are.
    /// </summary>
    private void MsgClose() {
        if (true == m_MenuLock) {
            return;
        } else {
            m_MenuLock = true;
        }
        StartCoroutine(MsgLeavingEffect("Back"));
    }

    /// <summary>
    /// Shows the order widget and forwards the tap to it; m_NowScene is not changed here.
    /// </summary>
    private void OrderClick() {
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch();
    }

    /// <summary>
    /// Swaps the companion views for the full detail view; DetailClose restores exactly these four
    /// widgets and returns to LEADERMSG.
    /// </summary>
    private void DetailOpen() {
        m_NowScene = Scene.DETAIL;
        NGUITools.SetActive(m_MateSelectTitle, false);
        NGUITools.SetActive(m_MateList, false);
        NGUITools.SetActive(m_MateLeaderMsg, false);
        NGUITools.SetActive(m_MsgMask, false);
        NGUITools.SetActive(m_AdventurerDetail.gameObject, true);
    }

    private void DetailClose() {
        m_NowScene = Scene.LEADERMSG;
        m_AdventurerDetail.DetailClose();
        NGUITools.SetActive(m_AdventurerDetail.gameObject, false);
        NGUITools.SetActive(m_MateSelectTitle, true);
        NGUITools.SetActive(m_MateList, true);
        NGUITools.SetActive(m_MateLeaderMsg, true);
        NGUITools.SetActive(m_MsgMask, true);
    }

    /// <summary>
    /// Confirms the companion shown in the message: the invite goes to the award-draw controller,
    /// and the "Enter" branch of MsgLeavingEffect then calls IntoTeamSelect, which takes the lock.
    /// Returns early while the lock is held.
    /// </summary>
    private void MateEnter() {
        if (true == m_MenuLock) {
            return;
        } else {
            m_MenuLock = false;
        }
        m_AwardDrawControll.m_pMate = m_pMateInviteID;
        StartCoroutine(MsgLeavingEffect("Enter"));
    }

    /// <summary>
    /// Picks a companion without showing the message; Open calls it with null data and an empty
    /// invite when there are no rows, so that null reaches FriendLeader.SetData.
    /// </summary>
    public void DirectSelectMate(M2C_DB_ADVENTURER_DATA data, string pMateInviteID, bool bIsFriend) {
        m_bIsFriend = bIsFriend;
        m_MateLeaderData = data;
        m_pMateInviteID = pMateInviteID;
        m_AwardDrawControll.m_pMate = m_pMateInviteID;
        IntoTeamSelect();
    }

    /// <summary>
    /// Refreshes every team page, then moves to team select. Without rows it switches at once;
    /// otherwise the rows slide out with the bottom-up stagger and "SelectTeam" makes
    /// TitleLeaveEffect hide the companion widgets and call GoToTeamSelect.
    /// </summary>
    private void IntoTeamSelect() {
        if (true == m_MenuLock) {
            return;
        } else {
            m_MenuLock = true;
        }
        for(int i = 0; i < m_TeamData.Count; ++i) {
            m_TeamData[i].SetData();
        }
        if (m_Mate.Count <= 0) {
            m_MateSelectTitle.SetActive(false);
            m_MateList.SetActive(false);
            GoToTeamSelect();
            // Nothing is animated on this path, so the lock is released here instead of by a leave
            // coroutine.
            m_MenuLock = false;
        } else {
            int nUpLimit = (int)(m_MateListPanel.clipRange.y / -130f);
            int nDownLimit = (int)(m_MateListPanel.clipRange.y / -130f) + 5;
            float fDelayTime = 0f;
            for (int i = m_Mate.Count - 1; i >= 0; --i) {
                if (i < nUpLimit) {
                    fDelayTime = m_fMoveTimeDelta * 5f;
                } else if (i > nDownLimit) {
                    fDelayTime = m_fMoveTimeDelta * 0f;
                } else {
                    fDelayTime = m_fMoveTimeDelta * (nDownLimit - i);
                }
                StartCoroutine(MenuLeaveEffect(i, fDelayTime, "SelectTeam"));
            }
        }
    }

    /// <summary>
    /// Activates the team widgets at their off-screen offsets and fills the leader, map and point
    /// labels before sliding them in. Team 0 is the starting page, so only the right arrow shows.
    /// </summary>
    private void GoToTeamSelect() {
        NGUITools.SetActive(m_TeamSelectTitle, true);
        NGUITools.SetActive(m_TeamList, true);
        NGUITools.SetActive(m_Point, true);
        NGUITools.SetActive(m_FriendLeader.gameObject, true);
        NGUITools.SetActive(m_RightBtn, true);
        NGUITools.SetActive(m_LeftBtn, false);
        m_DragPanelRecordPos = m_TeamListPanel.gameObject.transform.localPosition;
        m_FriendLeader.SetData(m_MateLeaderData, m_bIsFriend);
        // A missing map, point or string record returns here, after the widgets are active but
        // before m_NowScene becomes SELECTTEAM or TeamOpenEffect starts, so the widgets stay at
        // their off-screen offsets.
        _VESTIGESDATA_ VestigesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(m_uMapID);
        if (null == VestigesData) return;
        _POINTDATA_ PointData = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_uPointID);
        if (null == PointData) return;
        _STRINGDATA_ Map = _GAMEDATA_<uint, _STRINGDATA_>.GetData(162);
        if (null == Map) return;
        _STRINGDATA_ VesName = _GAMEDATA_<uint, _STRINGDATA_>.GetData(100 + m_uDegree);
        if (null == VesName) return;
        _STRINGDATA_ Point = _GAMEDATA_<uint, _STRINGDATA_>.GetData(163);
        if (null == Point) return;

        // String 162 is used as a format taking the vestiges name and the string at 100 +
        // m_uDegree; string 163 takes the point name.
        m_MapName.text = string.Format(Map.pString, VestigesData.pVestigesName, VesName.pString);
        m_PointName.text = string.Format(Point.pString, PointData.pPointName);
        // Drag and Release assume page 0 at local x = 0; m_DragPanelRecordPos was recorded above
        // so Drag does not re-derive the team until the panel actually moves.
        m_bIsOpen = true;
        m_nNowTeam = 0;
        m_NowScene = Scene.SELECTTEAM;
        StartCoroutine(TeamOpenEffect());
    }

    /// <summary>
    /// Back from team select: TeamLeaveEffect with "Back" resets the scroll and calls Open again,
    /// which rebuilds the companion list.
    /// </summary>
    private void TeamSelectClose() {
        if (true == m_MenuLock) {
            return;
        } else {
            m_MenuLock = true;
        }
        StartCoroutine(TeamLeaveEffect("Back"));
    }

    /// <summary>
    /// Checks the current team before asking the server to start a battle; each refusal shows a
    /// CommonAskWnd and sets TIP. In order: first slot 0 (string 164), then, for m_uDegree 39, a
    /// sleeping adventurer in either slot (230), then adventurer count at its limit (352), then
    /// item count at its limit (1615). Only when all pass is C2M_CreateBattle posted with point,
    /// team index, invite ID and activity, and BattleClose called.
    /// </summary>
    private void Sally() {
        if (true == m_MenuLock) {
            return;
        } else {
            m_MenuLock = true;
        }
        // Members are stored two per team in m_Team, so team n uses m_Team[2n] and m_Team[2n + 1];
        // 0 in the first slot counts as an empty team.
        if (GData.PlayerParams.m_Team[m_nNowTeam * 2] == 0) {
            m_NowScene = Scene.TIP;
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(164).pString, IsCancel, IsCancel);
        } else if (m_uDegree == 39 && GData.PlayerParams.m_AdventurerList.ContainsKey(GData.PlayerParams.m_Team[m_nNowTeam * 2]) && true == GData.PlayerParams.m_AdventurerList[GData.PlayerParams.m_Team[m_nNowTeam * 2]].IsSleep()) {
            m_NowScene = Scene.TIP;
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(230).pString, IsCancelSleep, IsCancelSleep);
        } else if (m_uDegree == 39 && GData.PlayerParams.m_AdventurerList.ContainsKey(GData.PlayerParams.m_Team[m_nNowTeam * 2 + 1]) && true == GData.PlayerParams.m_AdventurerList[GData.PlayerParams.m_Team[m_nNowTeam * 2 + 1]].IsSleep()) {
            m_NowScene = Scene.TIP;
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(230).pString, IsCancelSleep, IsCancelSleep);
        } else if (GData.PlayerParams.m_AdventurerList.Count >= GData.PlayerParams.m_nAdventurerLimit) {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(352).pString, IsCancel, IsCancel);
            m_NowScene = Scene.TIP;
        } else if (GData.PlayerParams.m_Items.Count >= GData.PlayerParams.m_nItemLimit) {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1615).pString, IsCancel, IsCancel);
            m_NowScene = Scene.TIP;
        } else {
            m_VestigesWndControll.m_nTeam = m_nNowTeam;
            NetworkTask.PostPacket(
                new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CreateBattle
                {
                    uPoint = m_uPointID,
                    nTeam = m_nNowTeam,
                    pInvite = m_pMateInviteID,
                    uActivityID = m_uActivityID
                }, this);
            m_VestigesWndControll.BattleClose();
        }
    }

    /// <summary>
    /// Calls BattleOpen, the counterpart of the BattleClose in Sally, and drops the lock Sally
    /// took.
    /// </summary>
    private void OnTimeout() {
        m_VestigesWndControll.BattleOpen();
        m_MenuLock = false;
    }

    /// <summary>
    /// Takes the lock, then asks to buy points when GetPoint plus GetFreePoint is under 50,
    /// otherwise posts C2M_FenceExpand and frees the lock after three seconds through UnLock.
    /// Returns true in every case.
    /// </summary>
    private bool IsOk() {
        m_MenuLock = true;
        if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < 50) {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint,_STRINGDATA_>.GetData(339).pString, GoBuyPoint, IsCancel);
        } else {
                C2M_FenceExpand bp = new C2M_FenceExpand();
                NetworkTask.PostPacket(bp);
                StartCoroutine(UnLock(3f));
        }
        
        return true;
    }

    /// <summary>
    /// Ask-window callback that leaves for the point shop window; it does not release the lock.
    /// </summary>
    private bool GoBuyPoint(){
        m_MainScreenControll.CallLeave("ShopWndBuyPoint");
        return true;
    }

    /// <summary>
    /// Timed unlock after the fence-expand request, which also puts the scene back to SELECTTEAM.
    /// </summary>
    private IEnumerator UnLock(float fDelayTime) {
        yield return new WaitForSeconds(fDelayTime);
        m_NowScene = Scene.SELECTTEAM;
        m_MenuLock = false;
    }

    /// <summary>
    /// Ask-window callback for most Sally refusals: restores SELECTTEAM and leaves for the
    /// adventurer window without releasing the lock.
    /// </summary>
    private bool IsCancel() {
        m_NowScene = Scene.SELECTTEAM;
        m_MainScreenControll.CallLeave("AdventurerWnd");
        return true;
    }

    /// <summary>
    /// Callback for the sleeping-adventurer prompt: returns to team select and releases the lock so
    /// another team can be chosen.
    /// </summary>
    private bool IsCancelSleep() {
        m_NowScene = Scene.SELECTTEAM;
        m_MenuLock = false;
        return true;
    }

    public void GetFenceExpandResponse(M2C_FenceExpand data) {

    }

    /// <summary>
    /// Hides the team-select widgets after moving them by the offsets Init uses, and scrolls the
    /// team list back to page 0, zeroing both the panel offset and the clipRange centre so they
    /// stay in step.
    /// </summary>
    public void PosInit() {
        m_NowScene = Scene.SELECTMATE;
        m_TeamSelectTitle.transform.position = m_TeamSelectTitleStartPos + new Vector3(-400f, 0f, 0f);
        m_TeamList.transform.position = m_TeamListStartPos + new Vector3(700f, 0f, 0f);
        m_Point.transform.position = m_Point.transform.position + new Vector3(0f, 400f, 0f);
        m_FriendLeader.gameObject.transform.position = m_MateStartPos + new Vector3(0f, -400f, 0f);
        m_TeamListPanel.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_TeamListPanel.clipRange = new Vector4(0f, 0f, m_TeamListPanel.clipRange.z, m_TeamListPanel.clipRange.w);
        NGUITools.SetActive(m_TeamSelectTitle, false);
        NGUITools.SetActive(m_TeamList, false);
        NGUITools.SetActive(m_Point, false);
        NGUITools.SetActive(m_FriendLeader.gameObject, false);
    }

    /// <summary>
    /// Arrow buttons step one page; each page is 470 units wide, so page n rests at x = -470 * n.
    /// Left does nothing on page 0 and Right nothing on the last page.
    /// </summary>
    private void LeftChange() {
        if (m_nNowTeam != 0) {
            StartCoroutine(DragEffect(new Vector3((m_nNowTeam - 1) * (-470f), 0f, 0f)));
        }
    }

    private void RightChange() {
        if (m_nNowTeam != m_TeamData.Count - 1) {
            StartCoroutine(DragEffect(new Vector3((m_nNowTeam + 1) * (-470f), 0f, 0f)));
        }
    }

    /// <summary>
    /// Called with each drag delta. It turns a page when the panel is more than half a page (235)
    /// from the current page's rest position or the delta exceeds m_fDragSensitivity; a leftward
    /// flick (negative x) goes to the next team, a rightward one to the previous. Otherwise it only
    /// tracks the nearest page. Example with sensitivity 10: Delta.x = -15 on page 0 of three
    /// starts a move to x = -470.
    /// </summary>
    public void Drag(Vector2 Delta) {
        if (Mathf.Abs(m_TeamListPanel.gameObject.transform.localPosition.x - (m_nNowTeam * -470f)) > 235 || Mathf.Abs(Delta.x) > m_fDragSensitivity) {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity) {
                if (Delta.x < -m_fDragSensitivity) {
                    if (m_nNowTeam != m_TeamData.Count - 1) {
                        StartCoroutine(DragEffect(new Vector3((m_nNowTeam + 1) * (-470f), 0f, 0f)));
                    }
                }
                if (Delta.x > m_fDragSensitivity) {
                    if (m_nNowTeam != 0) {
                        StartCoroutine(DragEffect(new Vector3((m_nNowTeam - 1) * (-470f), 0f, 0f)));
                    }
                }
            } else {
                // The half-page paths use the same bounds check as the flick path above.
                if (m_TeamListPanel.gameObject.transform.localPosition.x <= (m_nNowTeam * -470f - 235f) && m_nNowTeam != m_TeamData.Count - 1) {
                    StartCoroutine(DragEffect(new Vector3((m_nNowTeam + 1) * (-470f), 0f, 0f)));
                }
                if (m_TeamListPanel.gameObject.transform.localPosition.x >= (m_nNowTeam * -470f + 235f) && m_nNowTeam != 0) {
                    StartCoroutine(DragEffect(new Vector3((m_nNowTeam - 1) * (-470f), 0f, 0f)));
                }
            }
        } else {
            // (x - 235) / -470 truncated rounds the panel position to the nearest page for x up to
            // 235. Example: x = -300 gives 535 / 470 = 1.14, team 1; x = -200 gives 0.93, team 0.
            // The arrows then follow the new page.
            if (true == m_bIsOpen && m_TeamListPanel.gameObject.transform.localPosition != m_DragPanelRecordPos) {
                m_nNowTeam = (int)((m_TeamListPanel.gameObject.transform.localPosition.x - 235f) / (-470f));
                m_DragPanelRecordPos = m_TeamListPanel.gameObject.transform.localPosition;
                NGUITools.SetActive(m_RightBtn, (m_nNowTeam < m_TeamData.Count - 1));
                NGUITools.SetActive(m_LeftBtn, (m_nNowTeam > 0));
            }
        }
    }

    /// <summary>
    /// Snaps the panel to the nearer of the two pages around it; a position already on a page
    /// boundary is left alone. Example: x = -600 gives (int)1.28 = 1, distances 130 to -470 and 340
    /// to -940, so it settles on team 1. A panel pulled right of page 0, say x = 100, truncates to
    /// 0 and snaps back to 0.
    /// </summary>
    private void Release() {
        float fPosX = m_TeamListPanel.gameObject.transform.localPosition.x;
        if (fPosX % (-470f) != 0f) {
            float SmallDistance = Mathf.Abs((int)(fPosX / (-470f)) * (-470f) - fPosX);
            float LargeDistance = Mathf.Abs(((int)(fPosX / (-470f)) + 1) * (-470f) - fPosX);
            if (SmallDistance <= LargeDistance) {
                StartCoroutine(DragEffect(new Vector3((int)(fPosX / (-470f)) * (-470f), 0f, 0f)));
            } else {
                StartCoroutine(DragEffect(new Vector3(((int)(fPosX / (-470f)) + 1) * (-470f), 0f, 0f)));
            }
        }
    }

    /// <summary>
    /// Refreshes the existing rows in place, only when the new list is no longer than the row list.
    /// Friends in m_BattleFriendCold are skipped and nRecord advances only for written rows, which
    /// matches LoadMate's order while the friend list and cold set are unchanged; stranger rows
    /// after them are left as they are.
    /// </summary>
    public void MateListUpdate() {
        if (m_uDegree == 39) {
            List<MemberMate> MemberMateList = GData.PlayerParams.GetMemberMateList();
            if (MemberMateList.Count <= m_Mate.Count) {
                m_OrderLabel.text = GData.PlayerParams.OrderString("FriendOrder");
                int nRecord = 0;
                for (int i = 0; i < MemberMateList.Count; ++i) {
                    MateSelect Select = m_Mate[nRecord].GetComponent<MateSelect>();
                    Select.SetData(MemberMateList[i]);
                    ++nRecord;
                }
            }
        } else {
            List<M2C_DB_FRIEND_DATA> FriendList = GData.PlayerParams.GetFriendList();
            if (FriendList.Count <= m_Mate.Count) {
                m_OrderLabel.text = GData.PlayerParams.OrderString("FriendOrder");
                int nRecord = 0;
                for (int i = 0; i < FriendList.Count; ++i) {
                    if (true == GData.PlayerParams.m_BattleFriendCold.Contains(FriendList[i].pFriendID))
                        continue;
                    MateSelect Select = m_Mate[nRecord].GetComponent<MateSelect>();
                    Select.SetData(FriendList[i], true);
                    ++nRecord;
                }
            }
        }
    }

    /// <summary>
    /// fFactor runs 0 to 1 over m_fMoveSpeed, moving the title from 700 left of its start to the
    /// start; it is then snapped there because the loop exits before fFactor reaches 1. Example
    /// with 0.1 s: at 0.05 s it is 350 units left.
    /// </summary>
    private IEnumerator TitleOpenEffect() {
        Vector3 MoveDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MateSelectTitle.transform.position = m_MateSelectTitleStartPos + MoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MateSelectTitle.transform.position = m_MateSelectTitleStartPos;
    }

    /// <summary>
    /// Waits its stagger, then slides row nIndex from local x = -700 to 0 keeping y and z. The list
    /// container is put back on-screen here because MenuLeaveEffect leaves it 700 to the left.
    /// </summary>
    private IEnumerator MenuOpenEffect(int nIndex, float fWaitTime) {
        yield return new WaitForSeconds(fWaitTime);
        m_MateList.transform.position = m_MateListStartPos;
        Vector3 MoveDis = new Vector3(-700f, 0, 0);
        Vector3 StartPos = new Vector3(0f, m_Mate[nIndex].transform.localPosition.y, m_Mate[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Mate[nIndex].transform.localPosition = StartPos + MoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_Mate[nIndex].transform.localPosition = StartPos;
    }

    /// <summary>
    /// Slides the title out, puts it back at its start position and releases the lock before
    /// branching: Back hides the list and calls BackToPoint, SelectTeam hides the companion widgets
    /// and opens team select, and any other name loads that window and destroys the vestiges
    /// window.
    /// </summary>
    private IEnumerator TitleLeaveEffect(string pNextWnd) {
        Vector3 MoveDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MateSelectTitle.transform.position = m_MateSelectTitleStartPos + MoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MateSelectTitle.transform.position = m_MateSelectTitleStartPos;
        m_MenuLock = false;
        switch (pNextWnd) {
            case "Back":
                m_MateSelectTitle.SetActive(false);
                m_MateList.SetActive(false);
                m_VestigesWndControll.BackToPoint();
                break;
            case "SelectTeam":
                m_MateSelectTitle.SetActive(false);
                m_MateList.SetActive(false);
                m_MateLeaderMsg.SetActive(false);
                GoToTeamSelect();
                break;
            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_VestigesWndControll.gameObject);
                break;
        }
    }

    /// <summary>
    /// Slides row nIndex from x = 0 to -700 after its delay. Row 0 has the largest delay, so it
    /// finishes no earlier than any other row; at that point the list container is parked
    /// off-screen and TitleLeaveEffect carries pNextWnd on.
    /// </summary>
    private IEnumerator MenuLeaveEffect(int nIndex, float fWaitTime, string pNextWnd) {
        yield return new WaitForSeconds(fWaitTime);
        Vector3 MoveDis = new Vector3(-700f, 0, 0);
        Vector3 StartPos = new Vector3(0f, m_Mate[nIndex].transform.localPosition.y, m_Mate[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Mate[nIndex].transform.localPosition = StartPos + MoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_Mate[nIndex].transform.localPosition = StartPos + MoveDis;
        if (nIndex == 0) {
            m_MateList.transform.position = m_MateListStartPos + new Vector3(-700, 0, 0);
            StartCoroutine(TitleLeaveEffect(pNextWnd));
        }
    }

    /// <summary>
    /// Slides the leader message in from 700 units left of its start.
    /// </summary>
    private IEnumerator MsgOpenEffect() {
        Vector3 MoveDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MateLeaderMsg.transform.position = m_MateLeaderMsgStartPos + MoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MateLeaderMsg.transform.position = m_MateLeaderMsgStartPos;
    }

    /// <summary>
    /// Slides the message out and leaves it parked, hides the mask and releases the lock, then
    /// branches: Back returns to the list, Enter continues into team select, and a window name also
    /// slides the companion rows out with the bottom-up stagger so both panels leave before that
    /// window loads.
    /// </summary>
    private IEnumerator MsgLeavingEffect(string pNextWnd) {
        Vector3 MoveDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MateLeaderMsg.transform.position = m_MateLeaderMsgStartPos + MoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MateLeaderMsg.transform.position = m_MateLeaderMsgStartPos + MoveDis;
        m_MsgMask.SetActive(false);
        m_MenuLock = false;
        switch (pNextWnd) {
            case "Back":
                m_NowScene = Scene.SELECTMATE;
                NGUITools.SetActive(m_MateLeaderMsg, false);
                break;
            case "Enter":
                IntoTeamSelect();
                break;
            default:
                int nUpLimit = (int)(m_MateListPanel.clipRange.y / -130f);
                int nDownLimit = (int)(m_MateListPanel.clipRange.y / -130f) + 5;
                float fDelayTime = 0f;
                for (int i = m_Mate.Count - 1; i >= 0; --i) {
                    if (i < nUpLimit) {
                        fDelayTime = m_fMoveTimeDelta * 5f;
                    } else if (i > nDownLimit) {
                        fDelayTime = m_fMoveTimeDelta * 0f;
                    } else {
                        fDelayTime = m_fMoveTimeDelta * (nDownLimit - i);
                    }
                    StartCoroutine(MenuLeaveEffect(i, fDelayTime, pNextWnd));
                }
                break;
        }
    }

    /// <summary>
    /// Brings all four team widgets in together from their Init offsets over one m_fMoveSpeed, then
    /// snaps them to their start positions.
    /// </summary>
    private IEnumerator TeamOpenEffect() {
        Vector3 TitleMoveDis = new Vector3(-400f, 0, 0);
        Vector3 PointMoveDis = new Vector3(0f, 400f, 0);
        Vector3 TeamListMoveDis = new Vector3(700, 0, 0);
        Vector3 MateMoveDis = new Vector3(0f, -400f, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_TeamSelectTitle.transform.position = m_TeamSelectTitleStartPos + TitleMoveDis * (1 - fFactor);
            m_Point.transform.position = m_PointStartPos + PointMoveDis * (1 - fFactor);
            m_TeamList.transform.position = m_TeamListStartPos + TeamListMoveDis * (1 - fFactor);
            m_FriendLeader.gameObject.transform.position = m_MateStartPos + MateMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_TeamSelectTitle.transform.position = m_TeamSelectTitleStartPos;
        m_Point.transform.position = m_PointStartPos;
        m_TeamList.transform.position = m_TeamListStartPos;
        m_FriendLeader.gameObject.transform.position = m_MateStartPos;
    }

    /// <summary>
    /// Mirror of TeamOpenEffect, leaving the widgets at their off-screen offsets. Back resets the
    /// team list to page 0 and reopens companion selection with the same parameters; any other name
    /// loads that window and destroys the vestiges window.
    /// </summary>
    private IEnumerator TeamLeaveEffect(string pNextWnd) {
        Vector3 TitleMoveDis = new Vector3(-400f, 0, 0);
        Vector3 PointMoveDis = new Vector3(0f, 400f, 0);
        Vector3 TeamListMoveDis = new Vector3(700, 0, 0);
        Vector3 MateMoveDis = new Vector3(0f, -400f, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_TeamSelectTitle.transform.position = m_TeamSelectTitleStartPos + TitleMoveDis * (fFactor);
            m_Point.transform.position = m_PointStartPos + PointMoveDis * (fFactor);
            m_TeamList.transform.position = m_TeamListStartPos + TeamListMoveDis * (fFactor);
            m_FriendLeader.gameObject.transform.position = m_MateStartPos + MateMoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_TeamSelectTitle.transform.position = m_TeamSelectTitleStartPos + TitleMoveDis;
        m_Point.transform.position = m_PointStartPos + PointMoveDis;
        m_TeamList.transform.position = m_TeamListStartPos + TeamListMoveDis;
        m_FriendLeader.gameObject.transform.position = m_MateStartPos + MateMoveDis;
        m_MenuLock = false;
        switch (pNextWnd) {
            case "Back":
                m_TeamListPanel.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                m_TeamListPanel.clipRange = new Vector4(0f, 0f, m_TeamListPanel.clipRange.z, m_TeamListPanel.clipRange.w);
                NGUITools.SetActive(m_TeamSelectTitle, false);
                NGUITools.SetActive(m_Point, false);
                NGUITools.SetActive(m_TeamList, false);
                NGUITools.SetActive(m_FriendLeader.gameObject, false);
                Open(m_uDegree, m_uMapID, m_uPointID, m_uActivityID);
                break;
            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_VestigesWndControll.gameObject);
                break;
        }
    }

    /// <summary>
    /// Tweens the team list panel to GoToPosition along x only. clipRange.x is kept at minus the
    /// panel's local x so the clipping window stays over the same screen area while the content
    /// scrolls.
    /// </summary>
    private IEnumerator DragEffect(Vector3 GoToPosition) {
        if (false == m_bIsMoving) {
            m_bIsMoving = true;
            Vector3 MoveDis = new Vector3(GoToPosition.x - m_TeamListPanel.gameObject.transform.localPosition.x, 0f, 0f);
            Vector3 StartPos = m_TeamListPanel.gameObject.transform.localPosition;
            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed) {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_TeamListPanel.gameObject.transform.localPosition = StartPos + MoveDis * (fFactor);
                m_TeamListPanel.clipRange = new Vector4(-m_TeamListPanel.gameObject.transform.localPosition.x, m_TeamListPanel.clipRange.y, m_TeamListPanel.clipRange.z, m_TeamListPanel.clipRange.w);
                yield return new WaitForEndOfFrame();
            }
            m_TeamListPanel.gameObject.transform.localPosition = StartPos + MoveDis;
            m_TeamListPanel.clipRange = new Vector4(-m_TeamListPanel.gameObject.transform.localPosition.x, m_TeamListPanel.clipRange.y, m_TeamListPanel.clipRange.z, m_TeamListPanel.clipRange.w);
            // The page index is taken once the tween ends by truncating x / -470; targets passed
            // in here are whole pages, e.g. x = -940 gives team 2.
            m_nNowTeam = (int)(m_TeamListPanel.gameObject.transform.localPosition.x / (-470f));
            NGUITools.SetActive(m_RightBtn, (m_nNowTeam < m_TeamData.Count - 1));
            NGUITools.SetActive(m_LeftBtn, (m_nNowTeam > 0));
            m_bIsMoving = false;
        }
    }
}
