/*
 * Drives an NGUI social window: a main menu leading to a friend list, an ID search, an invite
 * review list, a friend message popup and a friend detail panel, with hand-offs to separately
 * loaded guild and rank windows. Every screen enters and leaves through coroutines that slide
 * objects linearly, over m_fMoveSpeed seconds, between a stored start position and a fixed offset,
 * with list rows staggered by m_fMoveTimeDelta. Leaving is a chain: rows slide out, row 0 (given
 * the longest wait) starts the title slide, and the title coroutine then opens the next screen or,
 * when m_bIsLeaving is set, asks MainScreenControll to load another window and destroys this
 * object. m_MenuLock stops a second exit chain from starting mid-animation, and m_NowScene tells
 * ChangeScene and TouchBack which screen is current. Friend data is read from GData.PlayerParams,
 * and requests are posted through NetworkTask.PostPacket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
/// <summary>
/// Must sit on a child of an object that carries MainScreenControll, because Start reads it from
/// the parent. The Inspector references below must all be set, and m_MenuList needs at least five
/// entries, with the guild entry at index 3 and the rank entry at index 4.
/// </summary>
public class FriendWndControll : MonoBehaviour
{
    public GameObject m_BlackMark; //黑色不透明幕布
    public GameObject m_TipBlackMark; //黑色半透明幕布
    public GameObject m_TransparentMark; //全屏透明幕布
    public GameObject m_Title; //标题文字
    public GameObject m_Menu; //主页菜单
    public GameObject m_FriendListTitle; //好友列表标题
    public GameObject m_FriendList; //好友列表
    public GameObject m_FriendListPanelObj; //好友列表滑动板
    public GameObject m_FriendListGrid; //好友列表显示
    public GameObject m_OrderBtn; //好友排序按钮
    public GameObject m_IDSearchTitle; //ID查找标题
    public GameObject m_IDSearchFence; //ID查找界面
    public GameObject m_InviteCheckTitle; //邀请审查标题
    public GameObject m_CheckList; //邀请审查列表
    public GameObject m_CheckListPanelObj; //邀请审查滑动板
    public GameObject m_CheckListGrid; //邀请审查显示
    public GameObject m_FriendMessage; //好友信息界面
    public GameObject m_Tip; //提示内容
    public GameObject m_NewFriend; //红色提示(新的好友)
    public GameObject m_Invite; //红色提示(好友邀请)
    public GameObject m_FriendInformation; //好友详细信息
    public UILabel m_SearchID; //查找的ID
    public UILabel m_FriendNumber; //我自己的好友数量(好友列表界面)
    public UILabel m_FriendNumber2; //我自己的好友数量(邀请审查界面)
    public UILabel m_MyID; //我的ID(邀请审查界面)
    public UILabel m_TipContent; //提示内容文字
    public UILabel m_NewFriendNumber; //新的好友数量
    public UILabel m_InviteNumber; //新的邀请数量
    public UILabel m_OrderBtnLabel; //好友排序按钮文字
    public UIPanel m_CheckListPanel; //邀请审查滑动平面
    public UIPanel m_FriendListPanel; //好友列表滑动平面
    public UILabel m_MainTitle; //标题设置(改为社区系统)
    public UILabel m_GuildLabel; //公会标签
    public UIDraggablePanel m_CheckDragPanel; //邀请列表滑动组件
    public UIDraggablePanel m_FriendDragPanel; //好友列表滑动组件
    /// <summary>
    /// Filled in Start from transform.parent, which is dereferenced there, so this object cannot be
    /// a scene root.
    /// </summary>
    private GameObject m_TSParent = null; //WndManager父物体
    public MainScreenControll m_MainScreenControll = null; //MainScreenControll脚本
    /// <summary>
    /// Created on demand from the GuildWnd prefab by StartOpen or MainTitleLeave and parented under
    /// this object. ChangeScene and TouchBack delegate to it while m_NowScene is GUILD.
    /// </summary>
    public GuildWndControl m_GuildWndControl = null;
    /// <summary>
    /// Created on demand by IntoRank and parented under this object. TouchBack delegates to it
    /// while m_NowScene is RANK.
    /// </summary>
    public RankWndControl m_RankWndControl = null;
    /// <summary>
    /// Holds the current search result panel made by FriendSearchResponse. A new search destroys
    /// the old panel first, and leaving the ID search destroys it as well.
    /// </summary>
    private GameObject m_FriendObj; 
    /// <summary>
    /// Read by the title-leave coroutines only when m_bIsLeaving is true, and then passed to
    /// MainScreenControll.LoadNextWnd.
    /// </summary>
    private string m_pNextWnd = string.Empty; //记录要跳其他界面的场景
    /// <summary>
    /// These are world positions captured in Init before the objects are pushed off screen. Every
    /// open slide ends exactly on them, and every leave slide ends at them plus the same offset.
    /// </summary>
    private Vector3 m_TitleStartPos; //标题初始位置
    private Vector3 m_FriendListTitleStartPos; //好友列表标题初始位置
    private Vector3 m_FriendNumberStartPos; //好友数量初始位置
    private Vector3 m_OrderBtnStartPos; //好友排序按钮初始位置
    private Vector3 m_IDSearchTitleStartPos; //ID查找标题初始位置
    private Vector3 m_IDSearchFenceStartPos; //ID查找界面初始位置
    private Vector3 m_InviteCheckTitleStartPos; //邀请审查标题初始位置
    private Vector3 m_MyIDStartPos; //邀请审查界面初始位置
    private Vector3 m_FriendMessageStartPos; //好友信息界面初始位置
    private Vector3 m_FriendInformationStartPos; //好友详细信息初始位置 
    /// <summary>
    /// Set only by ChangeScene and never cleared here. Once it is set, whichever title-leave
    /// coroutine finishes next loads m_pNextWnd and destroys this object instead of returning to
    /// another screen.
    /// </summary>
    private bool m_bIsLeaving = false; //是否离开当前界面
    /// <summary>
    /// Taken by EndLeave, FriendListLeave, LeaveIDSearch, InviteCheckLeave, GoToGuild and GoToRank,
    /// each of which returns at once if the lock is already held. It is released when a title-leave
    /// coroutine or IDSearchLeave finishes, and by OnTimeout, IntoGuild and IntoRank.
    /// </summary>
    private bool m_MenuLock = false; //菜单是否锁定
    /// <summary>
    /// Init removes the guild and rank entries when those features are off, so afterwards Count is
    /// 3, 4 or 5 and later indices shift down.
    /// </summary>
    public List<GameObject> m_MenuList; //菜单主选项列表
    /// <summary>
    /// Row objects in the same order as GetFriendList(). Row i sits at local y = -130 * i, and the
    /// visible-range math in the open and leave methods relies on that spacing.
    /// </summary>
    private List<GameObject> m_FriendArray = new List<GameObject>(); //好友列表
    /// <summary>
    /// Row objects in the order of m_CheckFriendList.Values, spaced 130 apart like m_FriendArray.
    /// </summary>
    private List<GameObject> m_CheckArray = new List<GameObject>(); //邀请审查列表
    /// <summary>
    /// Maps a friend ID to its row script so UpdateFriendBtn can refresh a single row.
    /// SortedList.Add throws on a duplicate key, so friend IDs must be unique.
    /// </summary>
    private SortedList<string, FriendControll> m_FriendBtnData = new SortedList<string, FriendControll>();
    public Order m_Order = null; //设置界面
    /// <summary>
    /// Stagger step in seconds. Menu and row coroutines wait a multiple of it, and the list screens
    /// cap the wait at five steps.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f; //移动延迟时间差
    /// <summary>
    /// Slide duration in seconds: each coroutine computes fFactor = elapsed / m_fMoveSpeed, so with
    /// 0.3 an object is halfway after 0.15 s. At zero or below, the loop ends on its first check
    /// and the object snaps to its end position.
    /// </summary>
    public float m_fMoveSpeed = 0.3f; //移动过程所花时间
    public Scene m_NowScene = Scene.MAINMENU; //预设界面为主界面
    /// <summary>
    /// Init must run before StartOpen. It records start positions and pushes objects off screen,
    /// and StartOpen's +800 on m_Menu undoes Init's -800.
    /// </summary>
    void Start()
    {
        Init(); //初始
        m_TSParent = transform.parent.gameObject;
        m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>(); //MainScreenControll脚本
        StartOpen(); //开启开始动画
    }
    /// <summary>
    /// Raises the global GData.g_NeedUnload flag when this window is destroyed, which the
    /// title-leave coroutines do when m_bIsLeaving is set.
    /// </summary>
    void OnDestroy()
	{
		GData.g_NeedUnload = true;
	}
    //场景切换控制
    public void ChangeScene(String NextWnd)
    {
        // Marks the whole window as leaving and plays the current screen's exit; the title-leave
        // coroutine at the end of that exit sees m_bIsLeaving and loads m_pNextWnd. GUILD passes
        // the request on to the guild window. For INFORMATION and the scenes without a case,
        // nothing is animated, but the flag and the window name are still stored.
        m_bIsLeaving = true; //我要离开当前界面
        m_pNextWnd = NextWnd; //预备下一界面
        switch (m_NowScene)
        { 
            case Scene.MAINMENU:
                EndLeave(NextWnd); //播放主界面结束动画
                break;
            case Scene.FRIENDLIST:
                FriendListLeave(); //播放好友列表结束动画
                break;
            case Scene.IDSEARCH:
                StartCoroutine(IDSearchLeave()); //播放ID查找结束动画
                break;
            case Scene.INVITECHECK:
                InviteCheckLeave(); //播放邀请审查结束动画
                break;
            case Scene.INFORMATION:
                break;
            case Scene.GUILD:
                m_GuildWndControl.ChangeScene(NextWnd);
                break;
            default:
                break;
        }
    }
    //返回键控制
    public void TouchBack()
    {
        // Maps the back key to the close action of the current screen, and on the main menu quits
        // through MainScreenControll. Scenes without a case, such as TIP, ignore the key.
        switch (m_NowScene)
        { 
            case Scene.MAINMENU:
                m_MainScreenControll.AppQuit(); //程序退出
                break;
            case Scene.FRIENDLIST:
                FriendListLeave(); //好友列表结束动画
                break;
            case Scene.FRIENDMSG:
                FriendMessageEnd(); //好友信息结束动画
                break;
            case Scene.FRIENDORDER:
                m_Order.OrderListTouch(); //相当于直接点击排序栏
                break;
            case Scene.IDSEARCH:
                LeaveIDSearch(); //好友查找结束动画
                break;
            case Scene.INVITECHECK:
                InviteCheckLeave(); //邀请审查结束动画
                break;
            case Scene.INFORMATION:
                FriendInformationEnd(); //好友详细信息结束动画
                break;
            case Scene.CHAT: //聊天界面消失
                m_MainScreenControll.m_ChatWnd.Back();
                break;
            case Scene.GUILD:
                m_GuildWndControl.TouchBack();
                break;
            case Scene.RANK:
                m_RankWndControl.TouchBack();
                break;
            default:
                break;
        }
    }
	
	//初始化组件
    private void Init()
    {
        // Start positions must be read before the offsets below are added, because every slide
        // coroutine measures from them.
        m_TitleStartPos = m_Title.transform.position;
        m_FriendListTitleStartPos = m_FriendListTitle.transform.position;
        m_OrderBtnStartPos = m_OrderBtn.transform.position;
        m_IDSearchTitleStartPos = m_IDSearchTitle.transform.position;
        m_IDSearchFenceStartPos = m_IDSearchFence.transform.position;
        m_InviteCheckTitleStartPos = m_InviteCheckTitle.transform.position;
        m_FriendMessageStartPos = m_FriendMessage.transform.position;
        m_FriendInformationStartPos = m_FriendInformation.transform.position;
        // Parks each part off screen: titles to the left, lists below, the order button to the
        // right, the search fence below, and both friend panels to the left. The open coroutines
        // slide them back toward the stored start positions.
        m_Title.transform.position += new Vector3(-380.0f, 0.0f, 0.0f);
        m_Menu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
        m_FriendListTitle.transform.position += new Vector3(-380.0f, 0.0f, 0.0f);
        m_FriendList.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
        m_OrderBtn.transform.position += new Vector3(290.0f, 0.0f, 0.0f);
        m_IDSearchTitle.transform.position += new Vector3(-380.0f, 0.0f, 0.0f);
        m_IDSearchFence.transform.position += new Vector3(0.0f, -522.0f, 0.0f);
        m_InviteCheckTitle.transform.position += new Vector3(-380.0f, 0.0f, 0.0f);
        m_CheckList.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
        m_FriendMessage.transform.position += new Vector3(-655.0f, 0.0f, 0.0f);
        m_FriendInformation.transform.position += new Vector3(-655.0f, 0.0f, 0.0f);
        // Activation is set before any removal, so indices 3 and 4 still name the guild and rank
        // entries here.
        m_MenuList[3].SetActive(GData.g_OpenGuild);
        m_MenuList[4].SetActive(GData.g_OpenRank);
        //根据公会和排行是否开放调整菜单
        if (GData.g_OpenGuild && GData.g_OpenRank)
        {
            // With all five entries shown, rows are spaced 130 apart, from y 210 down to -310.
            m_MenuList[0].transform.localPosition = new Vector3(m_MenuList[0].transform.localPosition.x, 210.0f, m_MenuList[0].transform.localPosition.z);
            m_MenuList[1].transform.localPosition = new Vector3(m_MenuList[1].transform.localPosition.x, 80.0f, m_MenuList[1].transform.localPosition.z);
            m_MenuList[2].transform.localPosition = new Vector3(m_MenuList[2].transform.localPosition.x, -50.0f, m_MenuList[2].transform.localPosition.z);
            m_MenuList[3].transform.localPosition = new Vector3(m_MenuList[3].transform.localPosition.x, -180.0f, m_MenuList[3].transform.localPosition.z);
            m_MenuList[4].transform.localPosition = new Vector3(m_MenuList[4].transform.localPosition.x, -310.0f, m_MenuList[3].transform.localPosition.z);

        }
        else if (GData.g_OpenGuild && !GData.g_OpenRank)
        {
            // Dropping the rank entry leaves four entries. Only the first three get new y values
            // (200, 40, -120, each 160 apart), so the guild entry at index 3 keeps its authored y.
            m_MenuList.RemoveAt(4);
            m_MenuList[0].transform.localPosition = new Vector3(m_MenuList[0].transform.localPosition.x, 200.0f, m_MenuList[0].transform.localPosition.z);
            m_MenuList[1].transform.localPosition = new Vector3(m_MenuList[1].transform.localPosition.x, 40.0f, m_MenuList[1].transform.localPosition.z);
            m_MenuList[2].transform.localPosition = new Vector3(m_MenuList[2].transform.localPosition.x, -120.0f, m_MenuList[2].transform.localPosition.z);
        }
        else if (!GData.g_OpenGuild && GData.g_OpenRank)
        {
            // Removing index 3 shifts the rank entry down to index 3, which then gets y -280, so
            // the four rows run 200, 40, -120, -280.
            m_MenuList.RemoveAt(3);
            m_MenuList[0].transform.localPosition = new Vector3(m_MenuList[0].transform.localPosition.x, 200.0f, m_MenuList[0].transform.localPosition.z);
            m_MenuList[1].transform.localPosition = new Vector3(m_MenuList[1].transform.localPosition.x, 40.0f, m_MenuList[1].transform.localPosition.z);
            m_MenuList[2].transform.localPosition = new Vector3(m_MenuList[2].transform.localPosition.x, -120.0f, m_MenuList[2].transform.localPosition.z);
            m_MenuList[3].transform.localPosition = new Vector3(m_MenuList[3].transform.localPosition.x, -280.0f, m_MenuList[3].transform.localPosition.z);
        }
        else
        {
            // Index 4 is removed before index 3 so that the second removal still hits the guild
            // entry. The three remaining rows keep their authored y values.
            m_MenuList.RemoveAt(4);
            m_MenuList.RemoveAt(3);
        }

        // Every menu entry starts at local x -670, the off-screen point that MainMenuOpen slides
        // each one from to x 0.
        foreach (GameObject g in m_MenuList)
        {
            if (g.transform.localPosition.x != -670.0f)
            {
                g.transform.localPosition = new Vector3(-670.0f, g.transform.localPosition.y, g.transform.localPosition.z);
            }
        }
        // Everything except the title and the main menu starts hidden. Each sub-screen is
        // activated only when its open step runs.
        NGUITools.SetActive(m_BlackMark, false);
        NGUITools.SetActive(m_TipBlackMark, false);
        NGUITools.SetActive(m_Tip, false);
        NGUITools.SetActive(m_TransparentMark, false);
        NGUITools.SetActive(m_NewFriend, false);
        NGUITools.SetActive(m_Invite, false);
        NGUITools.SetActive(m_FriendListTitle, false);
        NGUITools.SetActive(m_FriendList, false);
        NGUITools.SetActive(m_OrderBtn, false);
        NGUITools.SetActive(m_IDSearchTitle, false);
        NGUITools.SetActive(m_IDSearchFence, false);
        NGUITools.SetActive(m_InviteCheckTitle, false);
        NGUITools.SetActive(m_CheckList, false);
        NGUITools.SetActive(m_FriendMessage, false);
        NGUITools.SetActive(m_FriendInformation, false);
        NGUITools.SetActive(m_Order.gameObject, false);
        m_MainTitle.text = GData.g_OpenGuild || GData.g_OpenRank 
            ? _GAMEDATA_<uint, _STRINGDATA_>.GetData(1051u).pString
            : _GAMEDATA_<uint, _STRINGDATA_>.GetData(1005u).pString;
    }
    //开始开启动画
    public void StartOpen()
    {
        // Runs at Start and again whenever a sub-screen returns to the main menu, so the guild
        // label and the three data requests are refreshed on each return. The label uses string 45
        // when lGuildID is nonzero and string 40 otherwise.
        if (GData.PlayerParams.m_Member.lGuildID != 0)
            m_GuildLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(45).pString;
        else
            m_GuildLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(40).pString;

        // When MainScreenControll asks to go straight to the guild, the main menu is skipped. The
        // title and menu are hidden, the guild window is created if needed and then opened, no
        // friend requests are posted, and m_Menu is not shifted back up.
        if (m_MainScreenControll.m_bVestigesGoToGuild)
        {
            NGUITools.SetActive(m_Title, false);
            NGUITools.SetActive(m_Menu, false);
            if (m_GuildWndControl == null)
            {
                GameObject Guild = Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildWnd")) as GameObject;
                Guild.transform.parent = this.transform;
                m_GuildWndControl = Guild.GetComponent<GuildWndControl>();
                m_GuildWndControl.m_MainScreenControll = m_MainScreenControll;
                m_GuildWndControl.m_FriendWndControll = this;
            }
            m_NowScene = Scene.GUILD;
            m_GuildWndControl.Open();
        }
        else
        {
            // These requests are only posted here. The list screens are built later from whatever
            // GData.PlayerParams holds when the user opens them.
            C2M_GetCheckFriend CheckFriendMsg = new C2M_GetCheckFriend();
            NetworkTask.PostPacket(CheckFriendMsg);
            C2M_GetFriend FriendMsg = new C2M_GetFriend();
            NetworkTask.PostPacket(FriendMsg);
            C2M_SelfMember MemberMsg = new C2M_SelfMember();
            NetworkTask.PostPacket(MemberMsg);

            NGUITools.SetActive(m_Title, true);
            NGUITools.SetActive(m_Menu, true);
            // Paired with the -800 applied in Init and in MainTitleLeave. Each return to the main
            // menu must bring m_Menu up exactly once, or it drifts by 800 units.
            m_Menu.transform.position += new Vector3(0.0f, 800.0f, 0.0f); //主界面菜单坐标设置好(开启动画禁止后需要消失)
            m_NowScene = Scene.MAINMENU; //主界面场景
            StartCoroutine(MainTitleOpen()); //播放标题开启动画
            // Entry i waits i * m_fMoveTimeDelta. With 0.05, a 0.3 s slide and five entries, the
            // last entry starts at 0.2 s and arrives at 0.5 s.
            for (int i = 0; i < m_MenuList.Count; ++i)
            {
                StartCoroutine(MainMenuOpen(i, m_fMoveTimeDelta * i)); //播放菜单项开启动画
            }
        }
    }
    //结束主界面场景
    private void EndLeave(String pNextWnd)
    {
        // The lock turns a second tap during an exit into a no-op. MainTitleLeave releases it when
        // the chain ends.
        if (m_MenuLock)
        {
            return;
        }
        else
        {
            m_MenuLock = true;
        }

        // Entries leave from the bottom up: entry i waits (Count - 1 - i) * m_fMoveTimeDelta.
        // Entry 0 therefore leaves last and starts MainTitleLeave with pNextWnd when it arrives;
        // with five entries and 0.05, it waits 0.2 s.
        for (int i = (m_MenuList.Count - 1); i >= 0; --i)
        {
            StartCoroutine(MainMenuLeavel(i, pNextWnd, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
        }
    }

    //显示新好友数量(红色提示)
    public void NewFriendNumber()
    {
        // Shows the badge with the count only when GetNewFriendNumber() is positive. A zero or
        // negative count hides the badge.
        if (GData.PlayerParams.GetNewFriendNumber() > 0)
        {
            m_NewFriendNumber.text = GData.PlayerParams.GetNewFriendNumber().ToString();
            m_NewFriend.SetActive(true);
        }
        else
        {
            m_NewFriend.SetActive(false);
        }
    }

    //显示新邀请数量(红色提示)
    public void InviteNumber()
    {
        // The invite badge shows the number of entries in m_CheckFriendList and hides when that
        // list is empty.
        if (GData.PlayerParams.m_CheckFriendList.Count > 0)
        {
            m_InviteNumber.text = GData.PlayerParams.m_CheckFriendList.Count.ToString();
            NGUITools.SetActive(m_Invite, true);
        }
        else
        {
            NGUITools.SetActive(m_Invite, false);
        }
    }

    //是否准备好转到好友列表界面
    private void GoToFriendList()
    {
        // The rows are rebuilt before the menu exit starts, so they exist when MainTitleLeave
        // calls FriendListOpen at the end of the chain.
        UpdateFriendList(); //更新好友列表信息
        m_OrderBtnLabel.text = GData.PlayerParams.OrderString("FriendOrder"); //设置排序方式

        //查看是否有新好友
        C2M_UpdateFriendNumber pProtocol = new C2M_UpdateFriendNumber();
        pProtocol.lFriendNumber = GData.PlayerParams.GetFriendMaxID();
        NetworkTask.PostPacket(pProtocol);

        EndLeave("FriendList"); //播放主界面结束动画
    }

    //更新好友列表信息
    public void UpdateFriendList()
    {
        // String 36 is a format string that takes the current friend count and the friend limit.
        m_FriendNumber.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(36u).pString, GData.PlayerParams.m_FriendList.Count, GData.PlayerParams.GetFriendLimit()); //设置我自己的好友数量

        // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable
        // while this loop runs. The old rows disappear only after the new ones are added.
        for (int i = 0; i < m_FriendListGrid.transform.childCount; ++i)
        {
            GameObject.Destroy(m_FriendListGrid.transform.GetChild(i).gameObject);
        }

        m_FriendArray.Clear(); //清空好友列表数组(准备就绪)
        m_FriendBtnData.Clear(); //好友按钮列表
        List<M2C_DB_FRIEND_DATA> lTempFriendList = GData.PlayerParams.GetFriendList(); 
        for (int i = 0; i < lTempFriendList.Count; ++i) //list重构好友列表
        {
            GameObject g = Instantiate(Resources.Load("THSGUIEx/FriendWnd/Friend")) as GameObject; //复制好友列表预制体
            g.transform.parent = m_FriendListGrid.transform; //列为滑动面板列表父亲
            // Rows are stacked 130 units apart, so row 3 sits at y -390. FriendListOpen and
            // FriendListLeave divide by the same 130 to find the visible range.
            g.transform.localPosition = new Vector3(0.0f, (-130.0f * (Convert.ToSingle(i))), 0.0f); //设置所处位置
            FriendControll f = g.GetComponent<FriendControll>(); //获取好友控制脚本
            f.SetData(lTempFriendList[i]); //设置信息数据
            f.m_FriendWndControll = this; //获得主界面窗口组件
            m_FriendArray.Add(g);
            // Add throws if two entries share a pFriendID.
            m_FriendBtnData.Add(lTempFriendList[i].pFriendID, f);
        }
    }
    
    //重新设置好友显示数据
    public void UpdateFriendBtn(string pFriendID)
    {
        // Refreshes one row in place from PlayerParams.m_FriendList. IDs that have no row are
        // ignored, and so is every ID while m_FriendBtnData is empty.
        if (m_FriendBtnData.ContainsKey(pFriendID))
        {
            m_FriendBtnData[pFriendID].SetData(GData.PlayerParams.m_FriendList[pFriendID]);
        }
    }

    //查看是否准备好终于好友列表界面
    private void LeaveFriendList()
    {
        // Only forwards to FriendListLeave, which does its own lock check.
        FriendListLeave();
    }

    //开始好友列表界面
    public void FriendListOpen()
    {
        // Reached from MainTitleLeave after the menu has slid out, with m_NowScene already set to
        // FRIENDLIST.
        m_FriendListTitle.SetActive(true); //激活好友列表标题
        m_FriendList.SetActive(true); //激活好友列表
        m_OrderBtn.SetActive(true); //激活好友排序按钮
        // The scroll position is reset before clipRange is read below.
        m_FriendDragPanel.ResetPosition(); //重设好友界面的位置到最上面
        // Each row is placed at x -670 so that FriendListMenuOpen can slide it from -670 to 0.
        foreach (GameObject g in m_FriendArray)
        {
            if (g.transform.localPosition.x != -670.0f)
            {
                g.transform.localPosition = new Vector3(-670.0f, g.transform.localPosition.y, g.transform.localPosition.z);
            }
        }

        m_FriendList.transform.position += new Vector3(0.0f, 800.0f, 0.0f); //好友列表菜单坐标设置好(开启动画禁止后需要消失)
        StartCoroutine(FriendListTitleOpen()); //播放好友列表界面标题的开启动画
        // clipRange.y is truncated to an int and divided by the -130 row pitch to get the first
        // row in view, and endIndex is five rows further on. Rows above the view move at once,
        // rows in view follow one step apart, and rows below wait five steps. Example: clipRange.y
        // -260 gives startIndex 2 and endIndex 7, so row 4 waits 2 steps (0.1 s) and row 9 waits 5
        // steps (0.25 s).
        int startIndex = (int)m_FriendListPanel.clipRange.y / -130;
        int endIndex = (int)m_FriendListPanel.clipRange.y / -130 + 5;
        float fDelayTime = 0.0f;
        for(int i = 0; i < m_FriendArray.Count; ++i)
        {
            if(i < startIndex)
            {
               fDelayTime = m_fMoveTimeDelta * 0;
            }
            else if(i > endIndex)
            {
               fDelayTime = m_fMoveTimeDelta * 5;
            }
            else
            {
               fDelayTime = m_fMoveTimeDelta * (i - startIndex);
            }
            StartCoroutine(FriendListMenuOpen(i, fDelayTime)); //好友列表界面的菜单项开启动画
        }
    }

    //好友列表界面播放离开动画
    public void FriendListLeave()
    {
        // Mirrors the open order. Rows below the view leave at once, rows in view leave bottom-up
        // at (endIndex - i) steps, and rows above the view wait five steps. Row 0 therefore has
        // the longest or tied-longest wait and starts FriendListTitleLeave when it arrives.
        if (m_MenuLock)
        {
            return;
        }
        else
        {
            m_MenuLock = true;
        }

        // With no rows, nothing else would start the title slide, so it is started directly.
        if(m_FriendArray.Count == 0)
        {
            StartCoroutine(FriendListTitleLeave()); //好友列表界面的菜单主标题列表
        }
        else
        {
            int startIndex = (int)m_FriendListPanel.clipRange.y / -130;
            int endIndex = (int)m_FriendListPanel.clipRange.y / -130 + 5;
            float fDelayTime = 0.0f;
            for (int i = (m_FriendArray.Count - 1); i >= 0; --i)
            {
                if(i < startIndex)
                {
                   fDelayTime = m_fMoveTimeDelta * 5;
                }
                else if(i > endIndex)
                {
                    fDelayTime = m_fMoveTimeDelta * 0;
                }
                else
                {
                    fDelayTime = m_fMoveTimeDelta * (endIndex - i);
                }
                StartCoroutine(FriendListMenuLeave(i, fDelayTime)); //好友列表界面的菜单项主标题列表
            }
        }
    }

    //查看是否准备好转到好友查找界面
    private void GoToIDSearch()
    {
        // Only the friend-count label on the search fence is set here. The fence itself opens in
        // MainTitleLeave after the menu exit.
        IDSearchFenceControll f = m_IDSearchFence.GetComponent<IDSearchFenceControll>();
        f.MyFriendNubmer.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(36u).pString, GData.PlayerParams.m_FriendList.Count, GData.PlayerParams.GetFriendLimit()); //设置我自己的好友数量
        EndLeave("IDSearch"); //播放主界面结束动画
    }

    /// <summary>
    /// Shows the order panel and forwards a tap to it. TouchBack's FRIENDORDER case calls the same
    /// OrderListTouch.
    /// </summary>
    private void OrderClick()
    {
        NGUITools.SetActive(m_Order.gameObject, true);
        m_Order.OrderListTouch(); //点击排序界面
    }

    //离开好友查找界面，并销毁好友信息界面
    private void LeaveIDSearch()
    {
        // Back-key path out of the ID search. IDSearchLeave runs up to its first yield before
        // StartCoroutine returns, so it handles the result panel before the line after it.
        if (m_MenuLock)
        {
            return;
        }
        else
        {
            m_MenuLock = true;
        }
        StartCoroutine(IDSearchLeave());
        if(m_FriendObj != null) GameObject.Destroy(m_FriendObj);
    }

    //查看是否准备好转到邀请审查界面
    private void GoToInviteCheck()
    {
        // The rows are rebuilt before the menu exit, so InviteCheckOpen has them when
        // MainTitleLeave calls it.
        UpdateInviteCheckList(); //更新邀请列表
        EndLeave("InviteCheck"); //播放主界面结束动画
    }

    //更新邀请审查界面列表数据
    public void UpdateInviteCheckList()
    {
        // String 35 formats the player's own invite ID. String 36 formats the friend count and the
        // limit, as on the friend list screen.
        m_MyID.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(35u).pString, GData.PlayerParams.m_pInviteId); //设置我的ID
        m_FriendNumber2.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(36u).pString, GData.PlayerParams.m_FriendList.Count, GData.PlayerParams.GetFriendLimit());
        // Uses the same deferred-Destroy rebuild as UpdateFriendList.
        for (int i = 0; i < m_CheckListGrid.transform.childCount; ++i)
        {
            GameObject.Destroy(m_CheckListGrid.transform.GetChild(i).gameObject);
        }

        m_CheckArray.Clear(); //清空邀请审查数组(准备就绪)
        InviteCheckControll f = null;
        // Rows follow the order of m_CheckFriendList.Values, and ElementAt walks that collection
        // to index i.
        for (int i = 0; i < GData.PlayerParams.m_CheckFriendList.Count; ++i) //list重构好友列表
        {
            GameObject g = Instantiate(Resources.Load("THSGUIEx/FriendWnd/InviteFriend")) as GameObject; //复制邀请审查列表预制体
            g.transform.parent = m_CheckListGrid.transform; //列为邀请审查界面列表父亲
            g.transform.localPosition = new Vector3(0.0f, (-130.0f * (Convert.ToSingle(i))), 0.0f); //设置所处位置
            f = g.GetComponent<InviteCheckControll>(); //获取邀请审查控制脚本
            f.SetData(GData.PlayerParams.m_CheckFriendList.Values.ElementAt(i)); //设置信息数据

            // lInviteLoginTime is read as DateTime ticks. The age since then is turned into text
            // by TimeCal and prefixed with string 1. Zero ticks gives DateTime.MinValue and an age
            // of hundreds of thousands of days.
            DateTime Logintime = new DateTime(GData.PlayerParams.m_CheckFriendList.Values.ElementAt(i).lInviteLoginTime); //上线时间
            TimeSpan diff = DateTime.Now - Logintime; //上线时间差
            f.m_Logintime.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1u).pString + TimeCal(diff.TotalSeconds); //设置上线时间
            f.m_FriendWndControll = this; //获得主界面窗口组件
            m_CheckArray.Add(g);
        }
    }

    //查看是否准备好终于邀请审查界面
    private void LeaveInviteCheck()
    {
        // The badge refresh runs right away, before the exit animation finishes.
        InviteCheckLeave();
        InviteNumber(); //更新新的邀请数量显示
    }

    //开始邀请审查界面
    private void InviteCheckOpen()
    {
        // Uses the same slide-in scheme and delay rules as FriendListOpen, applied to m_CheckArray
        // and m_CheckListPanel.
        m_InviteCheckTitle.SetActive(true);
        m_CheckList.SetActive(true);
        m_CheckDragPanel.ResetPosition();
        foreach (GameObject g in m_CheckArray)
        {
            if (g.transform.localPosition.x != -670.0f)
            {
                g.transform.localPosition = new Vector3(-670.0f, g.transform.localPosition.y, g.transform.localPosition.z);
            }
        }

        m_CheckList.transform.position += new Vector3(0.0f, 800.0f, 0.0f);
        StartCoroutine(InviteCheckTitleOpen());
        int startIndex = (int)m_CheckListPanel.clipRange.y / -130;
        int endIndex = (int)m_CheckListPanel.clipRange.y / -130 + 5;
        float fDelayTime = 0.0f;
        for (int i = 0; i < m_CheckArray.Count; ++i)
        {
           if(i < startIndex)
           {
               fDelayTime = m_fMoveTimeDelta * 0;
           }
           else if(i > endIndex)
           {
              fDelayTime = m_fMoveTimeDelta * 5;
           }
           else
           {
              fDelayTime = m_fMoveTimeDelta * (i - startIndex);
           }
            StartCoroutine(InviteCheckMenuOpen(i, fDelayTime));
        }
    }

    //邀请审查界面播放离开动画
    private void InviteCheckLeave()
    {
        // Uses the same exit order as FriendListLeave: row 0 waits longest and starts
        // InviteCheckTitleLeave. An empty list starts it directly.
        if (m_MenuLock)
        {
            return;
        }
        else
        {
            m_MenuLock = true;
        }

        if(m_CheckArray.Count == 0)
        {
            StartCoroutine(InviteCheckTitleLeave());
        }
        else
        {
            int startIndex = (int)m_CheckListPanel.clipRange.y / -130;
            int endIndex = (int)m_CheckListPanel.clipRange.y / -130 + 5;
            float fDelayTime = 0.0f;
            
            for (int i = (m_CheckArray.Count - 1); i >= 0; --i)
            {
               if(i < startIndex)
               {
                  fDelayTime = m_fMoveTimeDelta * 5;
               }
               else if(i > endIndex)
               {
                  fDelayTime = m_fMoveTimeDelta * 0;
               }
               else
               {
                  fDelayTime = m_fMoveTimeDelta * (endIndex - i); 
               }
                StartCoroutine(InviteCheckMenuLeave(i, fDelayTime));
            }
        }
    }  

    //显示好友信息
    public void FriendMessageShow(M2C_DB_FRIEND_DATA data)
    {
        // Opens the popup over the friend list behind the opaque black mark. FriendMessageClose
        // turns the mark off again.
        NGUITools.SetActive(m_BlackMark, true); //激活幕布
        NGUITools.SetActive(m_FriendMessage, true); //激活好友信息
        UpdateFriendMessage(data); //更新好友信息
        m_NowScene = Scene.FRIENDMSG;
        StartCoroutine(FriendMessageOpen());
    }

	//更新好友信息界面
    public void UpdateFriendMessage(M2C_DB_FRIEND_DATA data)
    {
        // Fills the popup from data: name, ID, leader portrait, and two status lines with matching
        // buttons, one for what the friend sent and one for what the player sent.
        FriendMessageControll s = m_FriendMessage.GetComponent<FriendMessageControll>();
        s.FriendMsgName.text = data.pFriendName; //设置好友名字
        s.FriendMsgID.text = "ID:" + data.pFriendID; //设置好友ID
        s.data = data; //获取当前好友信息数据
        s.m_FriendWndControll = this; //获取好友界面窗口组件

        // The portrait is set only when the adventurer table has an entry for the leader's
        // uAdventurerID. Otherwise the sprite is left as it was.
        _ADVENTURERDATA_ aData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData((uint)(data.Leader.uAdventurerID));
        if (aData != null)
        {
            //纹理加载
            s.FriendMsgLeader.atlas = (GData.dataLoadManager.LoadObject("Data/headphoto/headphoto")).GetComponent<UIAtlas>();
            s.FriendMsgLeader.spriteName = aData.pSprite; //设置好友头像(冒险头像表)
        }

        // All send and receive times are DateTime ticks and are compared by calendar day with
        // DateTime.Now, so only events from today count.
        DateTime userTime = new DateTime(data.lUserSendTime);
        DateTime userRTime = new DateTime(data.lUserRecieveTime);

        //好友消息状态
        DateTime friendTime = new DateTime(data.lFriendSendTime);
        DateTime friendRTime = new DateTime(data.lFriendRecieveTime);
        TimeSpan friendsendTime = DateTime.Now - friendTime;
        //好友
        if (friendTime.Date != DateTime.Now.Date  || data.lFriendSendTime == 0)
        {
            // Friend's side: nothing sent today, or never (zero ticks), shows string 15 with only
            // FriendNoSendBtn. When the friend sent today, string 7 gets the name, a constant 2
            // and the time since sending. NoAcceptBtn shows if the player has not received today,
            // and IsAcceptBtn shows if they have.
            s.FriendSendMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(15u).pString, data.pFriendName);
            NGUITools.SetActive(s.NoAcceptBtn, false);
            NGUITools.SetActive(s.IsAcceptBtn, false);
            NGUITools.SetActive(s.FriendNoSendBtn, true);
        }
        else if (friendTime.Date == DateTime.Now.Date)
        {
            if (userRTime.Date != DateTime.Now.Date  || data.lUserRecieveTime == 0)
            {
                s.FriendSendMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(7u).pString, data.pFriendName, 2, TimeCal(friendsendTime.TotalSeconds));
                NGUITools.SetActive(s.NoAcceptBtn, true);
                NGUITools.SetActive(s.IsAcceptBtn, false);
                NGUITools.SetActive(s.FriendNoSendBtn, false);
            }
            else
            {
                s.FriendSendMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(7u).pString, data.pFriendName, 2, TimeCal(friendsendTime.TotalSeconds));
                NGUITools.SetActive(s.NoAcceptBtn, false);
                NGUITools.SetActive(s.IsAcceptBtn, true);
                NGUITools.SetActive(s.FriendNoSendBtn, false);
            }
        }
        
        //自己
        TimeSpan userRTime2 = DateTime.Now - friendRTime;
        // Player's side: nothing sent today shows string 13 with NoSendBtn. Sent today without the
        // friend receiving today shows string 14. Sent and received today shows string 8 with the
        // time since the friend received. Both of the last two cases show IsSendBtn.
        if (userTime.Date != DateTime.Now.Date || data.lUserSendTime == 0)
        {
            s.FriendReciveMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(13u).pString, data.pFriendName);
            NGUITools.SetActive(s.NoSendBtn, true);
            NGUITools.SetActive(s.IsSendBtn, false);
        }
        else if (userTime.Date == DateTime.Now.Date)
        {
            if (friendRTime.Date != DateTime.Now.Date  || data.lFriendRecieveTime == 0)
            {
                s.FriendReciveMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(14u).pString, data.pFriendName);
                NGUITools.SetActive(s.NoSendBtn, false);
                NGUITools.SetActive(s.IsSendBtn, true);
            }
            else
            {
                s.FriendReciveMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(8u).pString, data.pFriendName, 2, TimeCal(userRTime2.TotalSeconds));
                NGUITools.SetActive(s.NoSendBtn, false);
                NGUITools.SetActive(s.IsSendBtn, true);
            }
        }
    }

    //好友信息界面播放结束动画
    public void FriendMessageEnd()
    {
        // Switches the scene back to the friend list at once. The popup and black mark are hidden
        // only when the slide-out ends.
        m_NowScene = Scene.FRIENDLIST;
        StartCoroutine(FriendMessageClose());
    }

    //好友查找内容
    private void FriendSearch()
    {
        //判断是不是自己
        if (m_SearchID.text == GData.PlayerParams.m_pInviteId)
        {
            // Searching for one's own invite ID shows string 20 in the tip overlay without sending
            // anything. Any other text, empty text included, is sent as a search request.
            AddFriendApplyResponse(false, _GAMEDATA_<uint, _STRINGDATA_>.GetData(20u).pString);
        }
        else
        {
            //发送查找ID信息
            C2M_FriendIDSearch pProtocol = new C2M_FriendIDSearch();
            pProtocol.pInviteId = m_SearchID.text;
            NetworkTask.PostPacket(pProtocol);
           
        }
    }

    //查找界面的搜索调整
    public void FriendSearchResponse(M2C_FriendIDSearch protocol)
    {
        // Slides the search fence 80 units up and replaces any earlier result panel with a fresh
        // AddFriend prefab under this object. The panel is filled with the found data or set to
        // the empty state, and only a found result gets the back-reference to this window.
        StartCoroutine(IDSearchFenceSearchMove());
        if (m_FriendObj!=null)  GameObject.Destroy(m_FriendObj);
        AddFriendControll f = null;
        m_FriendObj = (GameObject)Instantiate(Resources.Load(("THSGUIEx/FriendWnd/AddFriend")));
        m_FriendObj.transform.parent = this.transform;
        if (protocol.IsFind)
        {
            f = m_FriendObj.GetComponent<AddFriendControll>();
            f.SetData(protocol.foundData);
            f.m_FriendWndControll = this;
        }
        else
        {
            f = m_FriendObj.GetComponent<AddFriendControll>();
            f.SetNullData();
        }
    }

    //ID查找界面发送邀请申请
    public void AddFrienApply(string pInviteeID)
    {
        // The request names the player as inviter, using their own invite ID, name, level and
        // leader, and pInviteeID as the target.
        C2M_AddFriendApply pProtocol = new C2M_AddFriendApply();
        pProtocol.invite_id = GData.PlayerParams.m_pInviteId; //邀请者ID
        pProtocol.invitee_id = pInviteeID; //被邀请者ID
        pProtocol.invite_name = GData.PlayerParams.m_pName; //邀请者名字
        pProtocol.invite_level = GData.PlayerParams.m_cLevel; //邀请者等级
        pProtocol.invite_leader = GData.PlayerParams.m_lLeader; //邀请者头像
        NetworkTask.PostPacket(pProtocol);
    }

    //邀请申请反馈
    public void AddFriendApplyResponse(bool IsSucced, string pMsg)
    {
        // Shows the half-transparent mark and the tip panel with pMsg. TipClose hides both.
        NGUITools.SetActive(m_TipBlackMark, true);
        NGUITools.SetActive(m_Tip, true);
        m_TipContent.text = pMsg;
    }

    //邀请提醒处理(点击确定按钮关闭邀请提醒)
    private void TipClose()
    {
        // Hides only the tip overlay. Whatever screen was showing underneath stays as it was.
        NGUITools.SetActive(m_TipBlackMark, false);
        NGUITools.SetActive(m_Tip, false);
    }

    //同意邀请
    public void AgreeInvite(string pFriendID, string pFriendName)
    {
        // AgreeInvite and RejectInvite send the same C2M_CheckAdd, filled from the player's invite
        // ID and name, and differ only in IsAgree.
        C2M_CheckAdd pProtocol = new C2M_CheckAdd();
        pProtocol.pUserID = GData.PlayerParams.m_pInviteId;
        pProtocol.pFriendID = pFriendID;
        pProtocol.pUserName = GData.PlayerParams.m_pName;
        pProtocol.pFriendName = pFriendName;
        pProtocol.IsAgree = true;
        NetworkTask.PostPacket(pProtocol);
    }

    //拒绝邀请
    public void RejectInvite(string pFriendID, string pFriendName)
    {
        C2M_CheckAdd pProtocol = new C2M_CheckAdd();
        pProtocol.pUserID = GData.PlayerParams.m_pInviteId;
        pProtocol.pFriendID = pFriendID;
        pProtocol.pUserName = GData.PlayerParams.m_pName;
        pProtocol.pFriendName = pFriendName;
        pProtocol.IsAgree = false;
        NetworkTask.PostPacket(pProtocol);
    }

    //显示好友详细信息
    public void FriendInformationShow(M2C_RequestFriendInfo data)
    {
        // FriendMessageEnd starts closing the message popup and sets the scene to FRIENDLIST,
        // which the line below then overwrites with INFORMATION.
        FriendMessageEnd(); //开启过程的时候禁止
        NGUITools.SetActive(m_FriendInformation, true); //激活好友详细信息
        m_FriendInformation.GetComponent<FriendInformation>().UpdateInfoData(data); //更新好友数据面面板
        m_NowScene = Scene.INFORMATION;
        StartCoroutine(FriendInformationOpen());
    }

    //结束好友详细信息界面
    public void FriendInformationEnd()
    {
        // Switches back to FRIENDLIST at once. The panel and the black mark hide when the slide
        // ends.
        m_NowScene = Scene.FRIENDLIST;
        StartCoroutine(FriendInformationClose());
    }

    //计算时间间隔
    private String TimeCal(double time)
    {
        // Formats a span in seconds as a whole number in the largest unit it strictly exceeds,
        // taking the unit text from strings 5, 4, 3 or 2 for days, hours, minutes or seconds.
        // Values are truncated: 90000 gives 1 day, 7199 gives 1 hour, and exactly 3600 falls to
        // the minute branch as 60. Negative input lands in the seconds branch.
        String timeInterval = string.Empty;
        //天
        if (time > (3600 * 24))
        {
            timeInterval = (((int)(time / (3600 * 24))).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(5u).pString);
        }
        //小时
        else if (time > 3600)
        {
            timeInterval = (((int)(time / 3600)).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(4u).pString);
        }
        //分钟
        else if (time > 60)
        {
            timeInterval = (((int)(time / 60)).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(3u).pString);
        }
        //秒
        else
        {
            timeInterval = (((int)time).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(2u).pString);
        }

        return timeInterval;
    }

    //更新好友列表
    public void FriendListUpdate()
    {
        
        // Refreshes the existing rows in place, giving row i entry i, and rebuilds the ID map only
        // when the row count still matches GetFriendList(). If the counts differ, the map stays
        // empty and the rows are untouched until UpdateFriendList runs.
        m_FriendBtnData.Clear();
        //根据目前玩家的实际情况进行更新
        List<M2C_DB_FRIEND_DATA> lTempFriendList = GData.PlayerParams.GetFriendList();
        if (lTempFriendList.Count == m_FriendArray.Count)
        {
            m_OrderBtnLabel.text = GData.PlayerParams.OrderString("FriendOrder"); //设置排序方式
            int i = 0;
            foreach (GameObject f in m_FriendArray)
            {
                FriendControll script = null;
                script = f.GetComponent<FriendControll>();
                script.SetData(lTempFriendList[i]);
                m_FriendBtnData.Add(lTempFriendList[i].pFriendID, script);
                i++;
            }
        }
      
    }

    //查看是否准备好转到公会界面
    private void GoToGuild()
    {
        // Takes the lock and posts the guild request; the lock is released later by IntoGuild or
        // OnTimeout. The list type comes from PlayerPrefs "GuildOrder", defaulting to 2, and is
        // cast to a byte.
        if (m_MenuLock)
        {
            return;
        }
        else
        {
            m_MenuLock = true;
        }

        C2M_GoToGuild pProtocol = new C2M_GoToGuild();
        pProtocol.cGuildGetType = (byte)PlayerPrefs.GetInt("GuildOrder", 2);
        pProtocol.GuildName = "";
        pProtocol.bHaveGuild = !(GData.PlayerParams.m_Member.lGuildID == 0);
        NetworkTask.PostPacket(pProtocol, this);
    }

    //查看是否准备好转到排行界面
    private void GoToRank()
    {
        // Follows the same lock pattern as GoToGuild, with the lock released by IntoRank or
        // OnTimeout.
        if (m_MenuLock)
        {
            return;
        }
        else
        {
            m_MenuLock = true;
        }
        C2M_GetRank pProtocol = new C2M_GetRank();
        pProtocol.cType = 1;//获取总排行
        NetworkTask.PostPacket(pProtocol, this);
    }

    /// <summary>
    /// Releases the lock taken by GoToGuild or GoToRank so the menu responds again.
    /// </summary>
    private void OnTimeout()
    {
        m_MenuLock = false;
    }

    /// <summary>
    /// Releases the lock before calling EndLeave, which takes it again for the menu exit, so the
    /// exit is not blocked. When the guild window is already current, only its list is reloaded.
    /// </summary>
    public void IntoGuild()
    {
        m_MenuLock = false;
        if (m_NowScene != Scene.GUILD)
            EndLeave("Guild"); //播放主界面结束动画
        else if (m_GuildWndControl != null)
            m_GuildWndControl.LoadGuildList();
    }
    
    /// <summary>
    /// Opens the rank window on top without sliding the main menu out. It releases the lock,
    /// creates the RankWnd prefab once under this object, switches the scene to RANK and
    /// deactivates the main camera object.
    /// </summary>
    public void IntoRank()
    {
        m_MenuLock = false;
        if (m_RankWndControl==null)
        {
            GameObject rank = Instantiate(Resources.Load("THSGUIEx/RankWnd/RankWnd")) as GameObject;
            rank.transform.parent = this.transform;
            m_RankWndControl = rank.GetComponent<RankWndControl>();
            m_RankWndControl.m_MainScreenControll = m_MainScreenControll;
            m_RankWndControl.m_FriendWndControll = this;
        }
        m_NowScene = Scene.RANK;
        GData.m_CameraMain.gameObject.SetActive(false);
        m_RankWndControl.Open();

    }
	
	//协程表   FOR 标题Object开启动画
    IEnumerator MainTitleOpen()
    {
        // Slides the title from its start position plus (-370, 0, 0) back to the start. The final
        // assignment snaps it there, because the last frame's fFactor is below 1.
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
        yield break;
    }


    //协程表   FOR 菜单项Object开启动画   主界面场景   第（N）指定固定时间后Moving
    IEnumerator MainMenuOpen(int nIndex, float fDelayTime)
    {
        // Moves entry nIndex from local x -670 to x 0, keeping y and z. The highest index waits
        // longest, so when it arrives the MainScreenControll transparent mark is turned off if it
        // is still active.
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos;
        if(nIndex == (m_MenuList.Count - 1) && m_MainScreenControll.TransparentMark.activeSelf) //最后一个菜单项开启完毕后关闭透明幕布
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
        }
        yield break;
    }


    //协程表   FOR 标题Object结束动画   主界面场景
    IEnumerator MainTitleLeave(String NextScene)
    {
        // Ends every main-menu exit by releasing the lock. With m_bIsLeaving set, it hands off to
        // MainScreenControll.LoadNextWnd and destroys this window. Otherwise it hides the menu,
        // moves it back down 800 and opens the screen named by NextScene, setting m_NowScene first
        // so the back key routes correctly during the slide-in. Any other NextScene value opens
        // nothing.
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_MenuLock = false;
        if (m_bIsLeaving) //告诉centersreen我要跳界面了
        {
            m_MainScreenControll.LoadNextWnd(m_pNextWnd);
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            m_Menu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
            NGUITools.SetActive(m_Title, false);
            NGUITools.SetActive(m_Menu, false);
            if (NextScene == "FriendList")
            {
                m_NowScene = Scene.FRIENDLIST;
                FriendListOpen(); //进入好友管理界面
            }
            else if(NextScene == "IDSearch")
            {
                NGUITools.SetActive(m_IDSearchTitle, true);
                NGUITools.SetActive(m_IDSearchFence, true);
                m_NowScene = Scene.IDSEARCH;
                StartCoroutine(IDSearchOpen());
            }
            else if (NextScene == "InviteCheck")
            {
                m_NowScene = Scene.INVITECHECK;
                InviteCheckOpen();
            }
            else if (NextScene == "Guild")
            {
                if (m_GuildWndControl == null)
                {
                    GameObject Guild = Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildWnd")) as GameObject;
                    Guild.transform.parent = this.transform;
                    m_GuildWndControl = Guild.GetComponent<GuildWndControl>();
                    m_GuildWndControl.m_MainScreenControll = m_MainScreenControll;
                    m_GuildWndControl.m_FriendWndControll = this;
                }
                m_NowScene = Scene.GUILD;
                m_GuildWndControl.Open();
            }
        }
    }

    //协程表   FOR 菜单项Object结束动画   主界面场景   第（N）指定固定时间后Moving
    IEnumerator MainMenuLeavel(int nIndex, String pNextWnd, float fDelayTime)
    {
        // Slides entry nIndex from x 0 to x -670. Entry 0, which waits longest, starts
        // MainTitleLeave when it arrives.
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;
        if (nIndex == 0)
        {
            StartCoroutine(MainTitleLeave(pNextWnd));
        }
    }

    //协程表   FOR 好友列表界面标题Object开启动画   
    IEnumerator FriendListTitleOpen()
    {
        // The title and the order button slide in together, from 380 units left and 290 units
        // right of their start positions.
        Vector3 FriendListTitleMoveDis = new Vector3(-380.0f, 0.0f, 0.0f);
        Vector3 OrderBtnMoveDis = new Vector3(290.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendListTitle.transform.position = m_FriendListTitleStartPos + FriendListTitleMoveDis * (1.0f - fFactor);
            m_OrderBtn.transform.position = m_OrderBtnStartPos + OrderBtnMoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_FriendListTitle.transform.position = m_FriendListTitleStartPos;
        m_OrderBtn.transform.position = m_OrderBtnStartPos;
        yield break;
    }


    //协程表   FOR 好友列表界面菜单项Object开启动画   
    IEnumerator FriendListMenuOpen(int nIndex, float fDelayTime)
    {
        // Slides row nIndex in from x -670. The highest index has the longest or tied-longest
        // wait, so when it arrives the drag panel is asked to recompute its clipping.
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_FriendArray[nIndex].transform.localPosition.y, m_FriendArray[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendArray[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_FriendArray[nIndex].transform.localPosition = StartPos;
        if (nIndex >= (m_FriendArray.Count - 1))
        {
            m_FriendDragPanel.repositionClipping = true;
        }
        yield break;
    }

    //协程表   FOR 好友列表界面标题Object结束动画   
    IEnumerator FriendListTitleLeave()
    {
        // Ends the friend list exit by releasing the lock. It then either leaves the window, or
        // hides the list, moves it back down 800 and rebuilds the main menu through StartOpen,
        // which posts its three requests again.
        Vector3 FriendListTitleMoveDis = new Vector3(-380.0f, 0.0f, 0.0f);
        Vector3 OrderBtnMoveDis = new Vector3(290.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendListTitle.transform.position = m_FriendListTitleStartPos + FriendListTitleMoveDis * fFactor;
            m_OrderBtn.transform.position = m_OrderBtnStartPos + OrderBtnMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_FriendListTitle.transform.position = m_FriendListTitleStartPos + FriendListTitleMoveDis;
        m_OrderBtn.transform.position = m_OrderBtnStartPos + OrderBtnMoveDis;
        m_MenuLock = false;
        if (m_bIsLeaving) //告诉centersreen我要跳界面了
        {
            m_MainScreenControll.LoadNextWnd(m_pNextWnd);
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            m_FriendList.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
            NGUITools.SetActive(m_FriendListTitle, false);
            NGUITools.SetActive(m_FriendList, false);
            NGUITools.SetActive(m_OrderBtn, false);
            StartOpen(); //进入主界面
        }
    }

    //协程表   FOR 好友列表界面菜单项Object结束动画   
    IEnumerator FriendListMenuLeave(int nIndex, float fDelayTime)
    {
        // Row 0 starts FriendListTitleLeave when it arrives, as arranged by the delays in
        // FriendListLeave.
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_FriendArray[nIndex].transform.localPosition.y, m_FriendArray[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendArray[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_FriendArray[nIndex].transform.localPosition = StartPos + MovDis;
        if (nIndex == 0)
        {
            StartCoroutine(FriendListTitleLeave());
        }
    }

    //协程表   FOR 好友查找界面开启动画
    IEnumerator IDSearchOpen()
    {
        // The title slides in from 380 units left while the search fence rises from 522 units
        // below.
        Vector3 IDSearchTitleMoveDis = new Vector3(-380.0f, 0.0f, 0.0f);
        Vector3 IDSearchFenceMoveDis = new Vector3(0.0f, -522.0f, 0.0f);
        float fStartTime = Time.time;
        
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_IDSearchTitle.transform.position = m_IDSearchTitleStartPos + IDSearchTitleMoveDis * (1.0f - fFactor);
            m_IDSearchFence.transform.position = m_IDSearchFenceStartPos + IDSearchFenceMoveDis * (1.0f - fFactor);
            
            yield return new WaitForEndOfFrame();
        }

        m_IDSearchTitle.transform.position = m_IDSearchTitleStartPos;
        m_IDSearchFence.transform.position = m_IDSearchFenceStartPos;
        yield break;
    }

    //协程表   FOR 好友查找界面结束动画
    IEnumerator IDSearchLeave()
    {
        // Removes the result panel before sliding out. On arrival it releases the lock, then
        // either leaves the window or hides the search screen and returns to the main menu.
        Vector3 IDSearchTitleMoveDis = new Vector3(-380.0f, 0.0f, 0.0f);
        Vector3 IDSearchFenceMoveDis = new Vector3(0.0f, -522.0f, 0.0f);
        if(m_FriendObj!=null) GameObject.Destroy(m_FriendObj);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_IDSearchTitle.transform.position = m_IDSearchTitleStartPos + IDSearchTitleMoveDis * fFactor;
            m_IDSearchFence.transform.position = m_IDSearchFenceStartPos + IDSearchFenceMoveDis * fFactor; 

            yield return new WaitForEndOfFrame();
        }

        m_IDSearchTitle.transform.position = m_IDSearchTitleStartPos + IDSearchTitleMoveDis;
        m_IDSearchFence.transform.position = m_IDSearchFenceStartPos + IDSearchFenceMoveDis;
        m_MenuLock = false;
        if (m_bIsLeaving) //告诉centersreen我要跳界面了
        {
            m_MainScreenControll.LoadNextWnd(m_pNextWnd);
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            NGUITools.SetActive(m_IDSearchTitle, false);
            NGUITools.SetActive(m_IDSearchFence, false);
            StartOpen();
        }
    }

    //协程表   FOR 邀请审查界面标题Object开启动画   
    IEnumerator InviteCheckTitleOpen()
    {
        // Slides only the invite-check title in from 380 units left. The rows animate in their own
        // coroutines.
        Vector3 FriendListTitleMoveDis = new Vector3(-380.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_InviteCheckTitle.transform.position = m_InviteCheckTitleStartPos + FriendListTitleMoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_InviteCheckTitle.transform.position = m_InviteCheckTitleStartPos;
        yield break;
    }


    //协程表   FOR 邀请审查界面列表Object开启动画   
    IEnumerator InviteCheckMenuOpen(int nIndex, float fDelayTime)
    {
        // Slides an invite row in from x -670, the same way FriendListMenuOpen does.
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_CheckArray[nIndex].transform.localPosition.y, m_CheckArray[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_CheckArray[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_CheckArray[nIndex].transform.localPosition = StartPos;
        yield break;
    }


    //协程表   FOR 邀请审查界面标题Object结束动画   
    IEnumerator InviteCheckTitleLeave()
    {
        // Ends the invite-check exit by releasing the lock. It then either leaves the window, or
        // hides the list, moves it down 800 and returns to StartOpen.
        Vector3 InviteCheckTitleObjMoveDis = new Vector3(-380.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_InviteCheckTitle.transform.position = m_InviteCheckTitleStartPos + InviteCheckTitleObjMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_InviteCheckTitle.transform.position = m_InviteCheckTitleStartPos + InviteCheckTitleObjMoveDis;
        m_MenuLock = false;
        if (m_bIsLeaving) //告诉centersreen我要跳界面了
        {
            m_MainScreenControll.LoadNextWnd(m_pNextWnd);
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            m_CheckList.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
            NGUITools.SetActive(m_InviteCheckTitle, false);
            NGUITools.SetActive(m_CheckList, false);
            StartOpen(); //进入主界面
        }
    }

    //协程表   FOR 邀请审查界面列表Object结束动画   
    IEnumerator InviteCheckMenuLeave(int nIndex, float fDelayTime)
    {
        // Row 0 starts InviteCheckTitleLeave when it arrives.
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_CheckArray[nIndex].transform.localPosition.y, m_CheckArray[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_CheckArray[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_CheckArray[nIndex].transform.localPosition = StartPos + MovDis;
        if (nIndex == 0)
        {
            StartCoroutine(InviteCheckTitleLeave());
        }
    }

    //协程表   FOR 好友信息界面开启动画
    IEnumerator FriendMessageOpen()
    {
        // The message popup slides in from 655 units left of its start position.
        Vector3 FriendMessageMoveDis = new Vector3(-655.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendMessage.transform.position = m_FriendMessageStartPos + FriendMessageMoveDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_FriendMessage.transform.position = m_FriendMessageStartPos;
        yield break;
    }


    //协程表   FOR 好友信息界面结束动画
    IEnumerator FriendMessageClose()
    {
        // After sliding out, the popup and the opaque black mark are both deactivated.
        Vector3 FriendMessageMoveDis = new Vector3(-655.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendMessage.transform.position = m_FriendMessageStartPos + FriendMessageMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_FriendMessage.transform.position = m_FriendMessageStartPos + FriendMessageMoveDis; ;
        NGUITools.SetActive(m_BlackMark, false);
        NGUITools.SetActive(m_FriendMessage, false);
        yield break;
    }

    //协程表   FOR ID查找界面搜寻状态界面移动
    IEnumerator IDSearchFenceSearchMove()
    {
        // Moves the fence from its start position, not its current one, to 80 units above it, so
        // repeated searches replay the same move.
        Vector3 IDSearchFenceMoveDis = new Vector3(0.0f, 80.0f, 0.0f);
        float fStartTime = Time.time;
        
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_IDSearchFence.transform.position = m_IDSearchFenceStartPos + IDSearchFenceMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_IDSearchFence.transform.position = m_IDSearchFenceStartPos + IDSearchFenceMoveDis;
        yield break;
    }

    //协程表   FOR 好友详细信息界面开启动画
    IEnumerator FriendInformationOpen()
    {
        // The detail panel slides in from 655 units left. The black mark is turned back on at the
        // end, because FriendMessageClose, started in the same FriendInformationShow call, turns
        // it off when its equal-length slide ends.
        Vector3 FriendMessageMoveDis = new Vector3(-655.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendInformation.transform.position = m_FriendInformationStartPos + FriendMessageMoveDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_FriendInformation.transform.position = m_FriendInformationStartPos;
        NGUITools.SetActive(m_BlackMark, true);
        yield break;
    }

    //协程表   FOR 好友详细信息界面结束动画
    IEnumerator FriendInformationClose()
    {
        // After sliding out, the detail panel and the black mark are hidden. FriendInformationEnd
        // has already set m_NowScene to FRIENDLIST.
        Vector3 FriendMessageMoveDis = new Vector3(-655.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_FriendInformation.transform.position = m_FriendInformationStartPos + FriendMessageMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_FriendInformation.transform.position = m_FriendInformationStartPos + FriendMessageMoveDis; ;
        NGUITools.SetActive(m_BlackMark, false);
        NGUITools.SetActive(m_FriendInformation, false);
        yield break;
    }
    /// <summary>
    /// m_NowScene holds one of these values, and ChangeScene and TouchBack switch on it. TIP has no
    /// case in either switch.
    /// </summary>
    public enum Scene
    {
        MAINMENU,
        FRIENDLIST,
        IDSEARCH,
        INVITECHECK,
        INFORMATION,
        FRIENDMSG,
        FRIENDORDER,
        CHAT,
        TIP,
        GUILD,
        RANK,
    }
}
