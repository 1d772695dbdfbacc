/*
 * Drives a guild screen for one guild. SetGuild fills the labels and picks which action buttons
 * show, based on the viewer's membership and cType. Button handlers send guild requests through
 * NetworkTask.PostPacket, and the public response methods redraw from the cached
 * GData.PlayerParams records. m_NowScene records which layer is on top, so TouchBack and
 * ChangeScene can close the right one. m_MenuLock blocks new requests or transitions until an
 * animation ends, a reply arrives or a dialog callback runs. Transitions are coroutines that slide
 * panels between captured rest positions and fixed offsets, and a finished leave chooses the next
 * window by name.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;

public class MyGuildControl : MonoBehaviour
{

    /// <summary>
    /// Main-page labels that SetGuild fills from the M2C_DB_GUILD_DATA it receives.
    /// </summary>
    public UILabel m_MyGuildName;
    public UISprite m_MyGuildPic;
    public UILabel m_MyGuildMasterName;
    public UILabel m_MyGuildLevel;
    public UILabel m_MyGuildNumber;
    public UILabel m_MyGuildContribution;
    public UILabel m_MyGuildLevelUpNeed;
    public UILabel m_MyGuildIntroduction;
    public UILabel m_MyGuildAddWord;
    public UILabel m_MyGuildLeave;
    public UILabel m_MyGuildMemberTitle;
    public UILabel m_MyGuildMemberApply;
    /// <summary>
    /// Scrolling panel around the member grid; MemberClose reads its clipRange to decide how to
    /// stagger the row animations.
    /// </summary>
    public UIPanel m_MemberPanel;
    public UILabel m_ApplyNumber;
    public GameObject m_MainPage;
    public GameObject m_MemberPage;
    public GameObject m_ChatPage;
    public GameObject m_ContributionPage;
    public GameObject m_GuildBack;
    public GameObject m_GuildDetailData;
    public GameObject m_MyGuildMenu;
    public GameObject m_IsMember;
    public GameObject m_IsNotMember;
    public GameObject m_GuildLevelUp;
    public GameObject m_GuildLeave;
    public GameObject m_GuildEdit;
    public GameObject m_GuildMenuBG;
    public GameObject m_MemberGrid;
    public GameObject m_MemberBack;
    public GameObject m_MemberApply;
    public GameObject m_MemberInformation;
    public GameObject m_MemberApplyNumber;

    /// <summary>
    /// Rest positions of the main-page panels, captured by Init before the panels are pushed aside.
    /// The open and leave coroutines interpolate relative to these, and Resume restores them.
    /// </summary>
    private Vector3 BackStartPos;
    private Vector3 DetailStartPos;
    private Vector3 MenuStartPos;
    private Vector3 MemberTitleStartPos;
    /// <summary>
    /// Rest positions of the member-layer header parts and of the member information panel,
    /// captured by MemberInit.
    /// </summary>
    private Vector3 MemberBackStartPos;
    private Vector3 MemberApplyStartPos;
    private Vector3 m_MemberInformationStartPos;

    public byte m_ContributionType;//1:金幣 2:點數

    /// <summary>
    /// While set, every guarded method returns at once. It is cleared when an open or leave slide
    /// finishes, when a handled reply succeeds, when a dialog callback runs, or by OnTimeout.
    /// </summary>
    private bool m_MenuLock;

    public GuildWndControl m_GuildWndControl;
    public CreateGuildControl m_CreateGuildControl;
    public ContributionControl m_ContributionControl;
    public MemberMessage m_MemberMessage;
    public GuildChat m_GuildChat;
    /// <summary>
    /// Row objects currently in m_MemberGrid, in the same order as the list they were built from;
    /// row i sits at local y = -130 * i.
    /// </summary>
    private List<GameObject> m_MemberList = new List<GameObject>();

    /// <summary>
    /// Guild last passed to SetGuild; ApplyGuild, LeaveGuild, LeaveOK and DeleteOK read its id,
    /// level, member count and name.
    /// </summary>
    private M2C_DB_GUILD_DATA GuildData;

    /// <summary>
    /// Topmost layer. TouchBack and ChangeScene switch on it, and TIP makes both do nothing while a
    /// confirmation dialog is open.
    /// </summary>
    public enum Scene
    {
        MAIN,
        MEMBER,
        MEMBER_MSG,
        MEMBER_MSG_MANAGE,
        MEMBER_MSG_MAIL,
        MEMBER_MSG_INFO,
        EDIT,
        CHAT,
        CONTRIBUTION,
        TIP,
    }

    public Scene m_NowScene;

    /// <summary>
    /// Stagger between consecutive member-row animations, in seconds; at 0.05, row 4 starts 0.2 s
    /// after row 0 when the member layer opens.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Duration of each slide in Time.time seconds; in every coroutine the factor runs from 0 to 1
    /// over this span.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    /// <summary>
    /// Starts the closing path of the current layer and hands pNextWnd on, so the window switch
    /// happens only after the leave animation ends. MEMBER_MSG hides the message panel first and
    /// then runs the member close. CONTRIBUTION hides its page and then leaves the main page.
    /// Scenes without a case, such as EDIT, ignore the request.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave(pNextWnd);
                break;
            case Scene.MEMBER:
                MemberClose(pNextWnd);
                break;
            case Scene.MEMBER_MSG:
                CloseMemberMsg();
                MemberClose(pNextWnd);
                break;
            case Scene.CHAT:
                m_GuildChat.ChangeScene(pNextWnd);
                break;
            case Scene.CONTRIBUTION:
                ContributionClose();
                Leave(pNextWnd);
                break;
            case Scene.TIP:
                break;
        }
    }

    /// <summary>
    /// Closes only the top layer and steps one level down: main leaves with "Back", member returns
    /// to main, message returns to member, and info returns to message. Mail and chat are handed to
    /// their own windows.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Back();
                break;
            case Scene.MEMBER:
                MemberLeave();
                break;
            case Scene.MEMBER_MSG:
                CloseMemberMsg();
                break;
            case Scene.MEMBER_MSG_MAIL:
                m_GuildWndControl.m_MainScreenControll.m_ChatWnd.Back();
                break;
            case Scene.MEMBER_MSG_INFO:
                MemberInformationEnd();
                break;
            case Scene.EDIT:
                EditClose();
                break;
            case Scene.CHAT:
                m_GuildChat.TouchBack();
                break;
            case Scene.CONTRIBUTION:
                ContributionClose();
                break;
            case Scene.MEMBER_MSG_MANAGE:
                m_MemberMessage.ManageClose();
                break;
            case Scene.TIP:
                break;
            default:
                break;
        }
    }

    #region //=== 關於自己的第一層------------------------------------------------------------------------------------------

    /// <summary>
    /// Must run before MainOpenEffect: it records the rest positions, then offsets the panels so
    /// the open slide starts off-screen. Capturing while the panels are displaced would record the
    /// wrong rest position, which is why the leave path ends with Resume.
    /// </summary>
    private void Init()
    {
        BackStartPos = m_GuildBack.transform.position;
        DetailStartPos = m_GuildDetailData.transform.position;
        MenuStartPos = m_MyGuildMenu.transform.position;
        m_GuildBack.transform.position += new Vector3(-370, 0, 0);
        m_GuildDetailData.transform.position += new Vector3(640, 0, 0);
        m_MyGuildMenu.transform.position += new Vector3(-640, 0, 0);
    }

    /// <summary>
    /// Puts the panels back at rest after MainLeaveEffect left them offset, and hides the page, so
    /// the next Init captures true rest positions.
    /// </summary>
    private void Resume()
    {
        m_MainPage.SetActive(false);
        m_GuildBack.transform.position = BackStartPos;
        m_GuildDetailData.transform.position = DetailStartPos;
        m_MyGuildMenu.transform.position = MenuStartPos;
    }

    /// <summary>
    /// Same capture-then-offset step for the member header and the information panel; the
    /// information panel stays offset until MemberInformationShow slides it in.
    /// </summary>
    private void MemberInit()
    {
        MemberBackStartPos = m_MemberBack.transform.position;
        MemberApplyStartPos = m_MemberApply.transform.position;
        m_MemberInformationStartPos = m_MemberInformation.transform.position;
        m_MemberBack.transform.position += new Vector3(-370, 0, 0);
        m_MemberApply.transform.position += new Vector3(370, 0, 0);
        m_MemberInformation.transform.position += new Vector3(-655, 0, 0);
    }

    /// <summary>
    /// Member-layer counterpart of Resume, run once the header leave animation has ended.
    /// </summary>
    private void MemberResume()
    {
        m_MemberPage.SetActive(false);
        m_MemberBack.transform.position = MemberBackStartPos;
        m_MemberApply.transform.position = MemberApplyStartPos;
        m_MemberInformation.transform.position = m_MemberInformationStartPos;
    }

    //=== 開啟我的公會的公會主畫面
    public void Open()
    {
        // The scene is set before the slide, so a back press during the animation already targets
        // the main layer; MainOpenEffect clears the lock when the slide ends.
        m_NowScene = Scene.MAIN;
        Init();
        m_MainPage.SetActive(true);
        StartCoroutine(MainOpenEffect());
    }

    //=== 離開我的公會的公會主畫面
    private void Leave(string pNextWnd)
    {
        // Ignored while locked, so a second tap during a transition cannot start another leave
        // with a different target.
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        StartCoroutine(MainLeaveEffect(pNextWnd));
    }

    //=== 離開我的公會主畫面
    public void Back()
    {
        Leave("Back");
    }

    //=== 設定我的公會的資料
    public void SetGuild(M2C_DB_GUILD_DATA data)
    {
        GuildData = data;
        m_MyGuildName.text = data.pName;
        // The atlas is loaded on every call, and the sprite is chosen by the numeric uPic turned
        // into its decimal string.
        m_MyGuildPic.atlas = GData.dataLoadManager.LoadObject("Data/GuildPic/GuildPic").GetComponent<UIAtlas>();
        m_MyGuildPic.spriteName = data.uPic.ToString();
        m_MyGuildMasterName.text = data.pMasterName;
        m_MyGuildLevel.text = string.Format("Lv.{0}", data.cLevel);
        // Current count over the level's capacity from g_MemberNumber, e.g. 12/30; ApplyGuild
        // checks against the same capacity.
        m_MyGuildNumber.text = data.uMemberNumber + "/" + _GUILDDATA_.g_MemberNumber.GetExp(data.cLevel);
        m_MyGuildContribution.text = data.uContribution.ToString();
        // Contribution needed to reach the next level, read from g_LevelExp at cLevel + 1; the
        // level-up buttons below use the same threshold.
        m_MyGuildLevelUpNeed.text = _GUILDDATA_.g_LevelExp.GetExp((byte)(data.cLevel + 1)).ToString();
        m_MyGuildIntroduction.text = data.pIntroduction;
        // The viewed guild matches the viewer's guild id, so cType picks the buttons. 0 shows the
        // non-member panel with the cancel text. 4 shows the dissolve label and 3 the leave label,
        // and both show level-up once contribution reaches the next threshold. Any other value
        // shows leave without level-up.
        if (data.lUniqueID == GData.PlayerParams.m_Member.lGuildID)
        {
            m_GuildMenuBG.SetActive(true);
            if (GData.PlayerParams.m_Member.cType == 0)
            {
                m_IsMember.SetActive(false);
                m_IsNotMember.SetActive(true);
                m_GuildLeave.SetActive(false);
                m_GuildLevelUp.SetActive(false);
                m_MyGuildAddWord.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(93).pString; // @LOCALIZE 93 - 公會與我無緣
            }
            else if (GData.PlayerParams.m_Member.cType == 4)
            {
                m_IsMember.SetActive(true);
                m_IsNotMember.SetActive(false);
                m_GuildLeave.SetActive(true);
                if (data.uContribution >= _GUILDDATA_.g_LevelExp.GetExp((byte)(data.cLevel + 1)))
                {
                    m_GuildLevelUp.SetActive(true);
                }
                else
                {
                    m_GuildLevelUp.SetActive(false);
                }

                m_MyGuildLeave.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(97).pString; // @LOCALIZE 97 - 解散公會
            }
            else if (GData.PlayerParams.m_Member.cType == 3)
            {
                m_IsMember.SetActive(true);
                m_IsNotMember.SetActive(false);
                m_GuildLeave.SetActive(true);
                if (data.uContribution >= _GUILDDATA_.g_LevelExp.GetExp((byte)(data.cLevel + 1)))
                {
                    m_GuildLevelUp.SetActive(true);
                }
                else
                {
                    m_GuildLevelUp.SetActive(false);
                }
                m_MyGuildLeave.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(66).pString; // @LOCALIZE 66 - 離開公會
            }
            else
            {
                m_IsMember.SetActive(true);
                m_IsNotMember.SetActive(false);
                m_GuildLeave.SetActive(true);
                m_GuildLevelUp.SetActive(false);
                m_MyGuildLeave.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(66).pString; // @LOCALIZE 66 - 離開公會
            }
        }
        else if (GData.PlayerParams.m_Member.lGuildID == 0)
        {
            m_GuildMenuBG.SetActive(true);
            m_IsMember.SetActive(false);
            m_IsNotMember.SetActive(true);
            m_GuildLeave.SetActive(false);
            m_GuildLevelUp.SetActive(false);
            m_MyGuildAddWord.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(65).pString; // @LOCALIZE 65 - 申請加入
        }
        else
        {
            m_GuildMenuBG.SetActive(false);
            m_IsMember.SetActive(false);
            m_IsNotMember.SetActive(false);
            m_GuildLeave.SetActive(false);
            m_GuildLevelUp.SetActive(false);

        }

        // Editing is offered only in the viewer's own guild with cType 3 or higher.
        if (GData.PlayerParams.m_Member.lGuildID == data.lUniqueID && GData.PlayerParams.m_Member.cType >= 3)
        {
            m_GuildEdit.SetActive(true);
        }
        else
        {
            m_GuildEdit.SetActive(false);
        }
    }

    //=== 當點下公會會徽圖示時觸發
    private void EditOpen()
    {
        // Scene is set to EDIT so the back key routes to EditClose, which hides the editor and
        // returns to MAIN.
        m_NowScene = Scene.EDIT;
        m_CreateGuildControl.SetData(true);
        m_CreateGuildControl.gameObject.SetActive(true);
    }

    //=== 離開編輯檔案
    public void EditClose()
    {
        m_NowScene = Scene.MAIN;
        m_CreateGuildControl.gameObject.SetActive(false);
    }

    private void ContributionOpen()
    {
        // ContributionControl.SetData refreshes the page before it shows; ContributionResponse
        // calls it again after a successful contribution.
        m_NowScene = Scene.CONTRIBUTION;
        m_ContributionControl.SetData();
        m_ContributionPage.SetActive(true);
    }

    // ==== 當選擇送出貢獻時觸發
    private void SendContribution()
    {
        // Computes the next cost locally from today's counts, then branches on m_ContributionType.
        // Both update times are stored as DateTime ticks and compared by local calendar date.
        M2C_DB_GUILDMEMBER_DATA member = GData.PlayerParams.m_Member;
        System.DateTime contributinutime = new System.DateTime(member.lContributionUpdateTime);
        System.DateTime pointContributinutime = new System.DateTime(member.lPointContributionUpdateTime);
        long coin = 0;
        long point = 0;
        // Coin costs use table indices 1 to 5 and point costs 6 to 10. With cContributionTimes 2
        // updated today the coin cost is GetDecCrystal(3), and cPointContributionTimes 2 gives
        // GetDecCrystal(8). At 5 or more today the cost stays 0, which leads to the daily-limit
        // dialog.
        if (member.cContributionTimes < 5)//金幣
        {
            if (contributinutime.Date == System.DateTime.Now.Date)
            {
                coin = _GUILDDATA_.GetDecCrystal((byte)(member.cContributionTimes + 1));
            }
        }
        // Sits outside the count test so that a new day resets the cost to index 1 even after five
        // contributions the previous day.
        if(contributinutime.Date != System.DateTime.Now.Date)
        {
            coin = _GUILDDATA_.GetDecCrystal(1);
        }

        if (member.cPointContributionTimes < 5) //點數
        {
            // A point cost is computed only when total points reach 7200; below that, point stays
            // 0.
            if (pointContributinutime.Date == System.DateTime.Now.Date && GData.PlayerParams.GetTotalPoints() >= 7200)
            {
                point = _GUILDDATA_.GetDecCrystal((byte)(member.cPointContributionTimes + 6));
            }

        }
        if (pointContributinutime.Date != System.DateTime.Now.Date && GData.PlayerParams.GetTotalPoints() >= 7200)
        {
            point = _GUILDDATA_.GetDecCrystal(6);
        }

        //金幣捐獻
        if (m_ContributionType == 1 && coin != 0)
        {

            // Balance is checked before the lock, so the shortage dialog can still appear while a
            // request is in flight. The packet carries only the guild id and type; the cost
            // computed above serves just this local check.
            if (GData.PlayerParams.GetCrystal() >= coin)
            {
                if (m_MenuLock)
                {
                    return;
                }
                m_MenuLock = true;
                C2M_GuildContribution client = new C2M_GuildContribution()
                {
                    lGuild = GData.PlayerParams.m_Guild.lUniqueID,
                    cType = m_ContributionType,
                };
                NetworkTask.PostPacket(client, this);
            }
            else
            {
                CommonAskWnd.CreateCommonYesNoWnd
                   (
                        _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                        _GAMEDATA_<uint, _STRINGDATA_>.GetData(447).pString,// @LOCALIZE 447 - 小晶體不足，無法捐贈
                        GoCrystalChange,
                        IsCancel
                   );
            }
        }
        //點數捐獻
        else if (m_ContributionType == 2 && point != 0 && GData.PlayerParams.GetTotalPoints() >= 7200)
        {

            // Points available for payment are paid and free points combined.
            if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() >= point)
            {
                if (m_MenuLock)
                {
                    return;
                }
                m_MenuLock = true;
                C2M_GuildContribution client = new C2M_GuildContribution()
                {
                    lGuild = GData.PlayerParams.m_Guild.lUniqueID,
                    cType = m_ContributionType,
                };
                NetworkTask.PostPacket(client, this);
            }
            else
            {
                CommonAskWnd.CreateCommonYesNoWnd
                   (
                        _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                        _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString,// @LOCALIZE 339 -  探索點數不足！現在前往商城購買探索點數？
                        GoBuyPoint,
                        IsCancel
                   );
            }
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd
                (
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1207).pString,// @LOCALIZE 1207 - 已經達到當日貢獻上限，請明天再來吧
                    IsCancel,
                    IsCancel
                );
        }

    }

    //掉轉轉到晶體購買
    private bool GoCrystalChange()
    {
        // Unlocks first, because this callback also answers the failed-reply dialog in
        // ContributionResponse, where the lock is still set.
        m_MenuLock = false;
        m_GuildWndControl.m_MainScreenControll.CallLeave("ShopWndCrystalChange");
        return true;
    }

    //掉轉到點數購買
    private bool GoBuyPoint()
    {
        m_MenuLock = false;
        m_GuildWndControl.m_MainScreenControll.CallLeave("ShopWndBuyPoint");
        return true;
    }

    /// <summary>
    /// On success, the reply's guild and member records replace the cached ones. The deducted
    /// crystals and points are applied locally, then the guild view, player display and
    /// contribution page are redrawn. On failure the lock stays set until a dialog callback clears
    /// it. A message equal to localized string 339 offers the point shop, and any other message
    /// shows a plain error.
    /// </summary>
    public void ContributionResponse(M2C_GuildContribution protocol)
    {
        if (protocol.bIsSuccess)
        {
            m_MenuLock = false;
            GData.PlayerParams.m_Guild = protocol.Guild;
            GData.PlayerParams.m_Member = protocol.Member;
            // lDecCrystal is an amount to remove, hence the negated AddCrystal.
            GData.PlayerParams.AddCrystal(-protocol.lDecCrystal);
            GData.PlayerParams.DecPoints(protocol.lDecPoint);
            SetGuild(GData.PlayerParams.m_Guild);
            m_GuildWndControl.m_MainScreenControll.UpdatePlayer();
            m_ContributionControl.SetData();
        }
        else
        {
            if (protocol.pMsg == _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString)
            {
                // @LOCALIZE 339 -  探索點數不足！現在前往商城購買探索點數？
                // @LOCALIZE 1011 - 錯誤
                CommonAskWnd.CreateCommonYesNoWnd
                (
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,//標題
                    protocol.pMsg,//訊息
                    GoBuyPoint,
                    IsCancel
                );
            }
            else
            {
                // @LOCALIZE 1011 - 錯誤
                CommonAskWnd.CreateCommonAskWnd
                (
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,//標題
                    protocol.pMsg,//訊息
                    IsCancel,
                    IsCancel
                );
            }
        }

    }

    private void ContributionClose()
    {
        // Returns to MAIN and hides the contribution page; the main page stays as it is.
        m_NowScene = Scene.MAIN;
        m_ContributionPage.SetActive(false);
    }

    //=== 申請加入公會
    private void ApplyGuild()
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = false;
        if (GuildData.lUniqueID == GData.PlayerParams.m_Member.lGuildID)
        {
            C2M_CancelApply client = new C2M_CancelApply()
            {
                lGuildID = GuildData.lUniqueID,
            };
            NetworkTask.PostPacket(client, this);
        }
        else if (GData.PlayerParams.m_Member.lGuildID == 0)
        {
            long nMaxMember = _GUILDDATA_.g_MemberNumber.GetExp(GuildData.cLevel);
            if (GuildData.uMemberNumber < nMaxMember)
            {
                C2M_GuildApply client = new C2M_GuildApply()
                {
                    lGuildID = GuildData.lUniqueID,
                };
                NetworkTask.PostPacket(client, this);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd
                (
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1221).pString,// @LOCALIZE 1221 - 公會人數已達上限，無法申請加入
                    IsCancel,
                    IsCancel
                );
            }
        }
        else
        {
            m_MenuLock = false;
        }
    }

    //=== 退出公會
    private void LeaveGuild()
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = false;

        if (GData.PlayerParams.m_Member.cType == 4)
        {
            m_MenuLock = false;
            m_NowScene = Scene.TIP;
            CommonAskWnd.CreateCommonYesNoWnd
            (
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1222).pString, GuildData.pName),// @LOCALIZE 1222 -  確定要解散{0}公會？解散後無法反悔
                DeleteOK,
                DeleteCancel
            );
        }
        else
        {
            m_MenuLock = false;
            m_NowScene = Scene.TIP;
            CommonAskWnd.CreateCommonYesNoWnd
            (
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1236).pString, GuildData.pName),// @LOCALIZE 1236 - 確定要離開{0}公會？
                LeaveOK,
                DeleteCancel
            );
        }
    }

    private bool LeaveOK()
    {
        // Returns to MAIN and sends the leave request for GuildData's id; the display itself is
        // left unchanged.
        m_NowScene = Scene.MAIN;
        C2M_GuildLeavel client = new C2M_GuildLeavel()
        {
            lGuildID = GuildData.lUniqueID,
        };
        NetworkTask.PostPacket(client, this);
        return true;
    }

    private bool DeleteOK()
    {
        // Returns to MAIN and sends the dissolve request for GuildData's id.
        m_NowScene = Scene.MAIN;
        C2M_GuildDelete client = new C2M_GuildDelete()
        {
            lGuildID = GuildData.lUniqueID,
        };
        NetworkTask.PostPacket(client, this);
        return true;
    }

    private bool DeleteCancel()
    {
        // Shared cancel for both prompts: back to MAIN and unlocked.
        m_NowScene = Scene.MAIN;
        m_MenuLock = false;
        return true;
    }

    //=== 申請加入與取消申請的回應
    public void GuildActiveResponse(bool bIsSuccess, string pMsg)
    {
        if (bIsSuccess)
        {
            m_MenuLock = false;
            SetGuild(GData.PlayerParams.m_Guild);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd
                (
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                    pMsg,
                    IsCancel,
                    IsCancel
                );
        }

    }
    #endregion

    #region //=== 關於自己的第二層--------------------------------------------------------------------------------------
    //=== 取得會員列表
    private void GetMember()
    {
        // Locks and requests the member list; GoToMember clears the lock again before leaving for
        // the member layer.
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        C2M_GetMember client = new C2M_GetMember()
        {
            lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
        };
        NetworkTask.PostPacket(client, this);
    }

    public void GoToMember()
    {
        // Clears the lock first because Leave ignores calls while locked. Leaving with "Member"
        // then loads the list and enters the member layer once the slide ends.
        m_MenuLock = false;
        Leave("Member");
    }

    // === 進入成員管理化面
    private void IntoMember()
    {
        // Expects m_MemberList to be built already. Every row is shifted 670 left, and one
        // MemberMenuOpen per row slides it back after i * m_fMoveTimeDelta. MemberTitleOpen clears
        // the lock after the header slide.
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        m_NowScene = Scene.MEMBER;
        MemberInit();
        foreach (GameObject obj in m_MemberList)
        {
            obj.transform.localPosition += new Vector3(-670, 0, 0);
        }
        m_MemberPage.SetActive(true);
        StartCoroutine(MemberTitleOpen());
        for (int i = 0; i < m_MemberList.Count; ++i)
        {
            StartCoroutine(MemberMenuOpen(i, m_fMoveTimeDelta * i));
        }
    }

    //=== 離開成員管理畫面
    private void MemberClose(string pNextWnd)
    {
        // Rows leave with staggered delays chosen from the scroll position. The header leave
        // starts when row 0 finishes, or at once when there are no rows.
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        if (m_MemberList.Count > 0)
        {

            // Rows are 130 apart, so -clipRange.y / 130 is treated as the first on-screen row,
            // with five more after it. Example: clipRange.y -260 gives rows 2 to 7. Rows above 7
            // leave at once, row 7 at 0, and row 2 after 5 steps (0.25 s at 0.05). Rows 0 and 1
            // also wait 5 steps, so row 0 finishes no earlier than any other row.
            float Down = m_MemberPanel.clipRange.y / -130;
            int nMemberDown = (int)Down;
            int nMemberUp = (int)Down + 5 - 0;
            float fTimeDelay = 0;
            for (int i = m_MemberList.Count - 1; i >= 0; --i)
            {
                if (i < nMemberDown)
                {
                    fTimeDelay = m_fMoveTimeDelta * 5;
                }
                else if (i > nMemberUp)
                {
                    fTimeDelay = m_fMoveTimeDelta * 0;
                }
                else
                {
                    fTimeDelay = m_fMoveTimeDelta * (nMemberUp - i);
                }
                StartCoroutine(MemberMenuLeave(i, pNextWnd, fTimeDelay));
            }
        }
        else
        {
            StartCoroutine(MemberTitleLeave(pNextWnd));
        }
    }

    /// <summary>
    /// Back from the member layer: rows and header slide out, then MemberTitleLeave reopens the
    /// main page.
    /// </summary>
    private void MemberLeave()
    {
        MemberClose("Back");
    }

    //=== 取得申請列表
    private void GetApply()
    {
        // The apply button's label doubles as toggle state. When it shows string 68 the member
        // list is requested, otherwise the applicant list; LoadMemberList swaps the labels when
        // the reply arrives.
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        if (m_MyGuildMemberApply.text == _GAMEDATA_<uint, _STRINGDATA_>.GetData(68).pString) // @LOCALIZE 68 - 查看成員
        {
            C2M_GetMember client = new C2M_GetMember()
            {
                lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
            };
            NetworkTask.PostPacket(client, this);
        }
        else
        {
            C2M_GetApply client = new C2M_GetApply()
            {
                lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
            };
            NetworkTask.PostPacket(client, this);
        }
    }

    /// <summary>
    /// Rebuilds the grid from the cached lists: true uses the member list and member rows, false
    /// the applicant list and apply rows. It also clears the lock and swaps the title and button
    /// labels between strings 67 and 68.
    /// </summary>
    public void LoadMemberList(bool bIsMember)
    {
        m_MenuLock = false;
        m_MyGuildMemberTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)(bIsMember ? 68 : 67)).pString;
        m_MyGuildMemberApply.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)(bIsMember ? 67 : 68)).pString;
        // The applicant button shows only when cType is above 1.
        if (GData.PlayerParams.m_Member.cType > 1)
        {
            m_MemberApply.SetActive(true);
        }
        else
        {
            m_MemberApply.SetActive(false);
        }

        m_MemberList.Clear();
        // Destroy takes effect at the end of the frame, so DetachChildren unparents the old rows
        // immediately and the new rows never share the grid with them.
        for (int i = 0; i < m_MemberGrid.transform.childCount; ++i)
        {
            Destroy(m_MemberGrid.transform.GetChild(i).gameObject);
        }
        m_MemberGrid.transform.DetachChildren();

        if (bIsMember)
        {
            if (GData.PlayerParams.m_nApplys > 0)
            {
                m_MemberApplyNumber.SetActive(true);
                m_ApplyNumber.text = GData.PlayerParams.m_nApplys.ToString();
            }
            else
            {
                m_MemberApplyNumber.SetActive(false);
            }
            // Sorts the shared GData list ascending by cType, then lAddContribution, then
            // lJoinTime, and reverses it. The highest cType comes first, ties go to the larger
            // contribution, then to the later join time.
            GData.PlayerParams.m_MemberList.Sort
                (
                    (x, y) =>
                    {
                        if (x.cType.CompareTo(y.cType) != 0)
                        {
                            return x.cType.CompareTo(y.cType);
                        }
                        if (x.lAddContribution.CompareTo(y.lAddContribution) != 0)
                        {
                            return x.lAddContribution.CompareTo(y.lAddContribution);
                        }
                        return x.lJoinTime.CompareTo(y.lJoinTime);
                    }
                );
            GData.PlayerParams.m_MemberList.Reverse(0, GData.PlayerParams.m_MemberList.Count);
            for (int i = 0; i < GData.PlayerParams.m_MemberList.Count; ++i)
            {
                // Row i is placed at y = -130 * i, the spacing MemberClose assumes; only member
                // rows get a back-reference to this control.
                MemberBtnSet m = ((GameObject)Instantiate(Resources.Load("THSGUIEx/GuildWnd/Member"))).GetComponent<MemberBtnSet>();
                m.gameObject.transform.parent = m_MemberGrid.transform;
                m.gameObject.transform.localPosition = new Vector3(0, -130 * i, 0);
                m.m_MyGuildControl = this;
                m.SetData(GData.PlayerParams.m_MemberList[i]);
                m_MemberList.Add(m.gameObject);
            }
        }
        else
        {
            m_MemberApplyNumber.SetActive(false);
            for (int i = 0; i < GData.PlayerParams.m_ApplyList.Count; ++i)
            {
                ApplyBtnSet m = ((GameObject)Instantiate(Resources.Load("THSGUIEx/GuildWnd/Apply"))).GetComponent<ApplyBtnSet>();
                m.gameObject.transform.parent = m_MemberGrid.transform;
                m.gameObject.transform.localPosition = new Vector3(0, -130 * i, 0);
                m.SetData(GData.PlayerParams.m_ApplyList[i]);
                m_MemberList.Add(m.gameObject);
            }
        }
    }
    #endregion

    #region //=== 第三層看個人篩選------------------------------------------------------------------------------------------
    public void ShowMemberMsg(M2C_DB_GUILDMEMBER_DATA member)
    {
        // Third layer over the member list; CloseMemberMsg sets the scene back to MEMBER and hides
        // the panel.
        m_NowScene = Scene.MEMBER_MSG;
        m_MemberMessage.SetData(member);
        m_MemberMessage.gameObject.SetActive(true);
    }

    public void CloseMemberMsg()
    {
        m_NowScene = Scene.MEMBER;
        m_MemberMessage.gameObject.SetActive(false);
    }
    #endregion

    #region //=== 公會聊天室-------------------------------------------------------------------------------------------
    private void GetChat()
    {
        // Posts the chat request for the cached guild id without touching the lock.
        C2M_GetGuildMsg client = new C2M_GetGuildMsg()
        {
            lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
        };
        NetworkTask.PostPacket(client, this);
    }
    #endregion

    #region //=== 暫時操作區--------------------------------------------------------------------------------------------

    //=== 會長交接的回應
    public void MasterChange(M2C_MasterChange protocol)
    {
        // Replaces the cached guild and own member record. It then replaces the new master's entry
        // and the viewer's own entry in the member list, each matched by pInviteCode, skipping any
        // that is not found. The guild view and the re-sorted list are redrawn, the message panel
        // shows the new master, and its manage panel closes.
        GData.PlayerParams.m_Guild = protocol.Guild;
        GData.PlayerParams.m_Member = protocol.Member;
        int indx = GData.PlayerParams.m_MemberList.FindIndex(x => x.pInviteCode.Equals(protocol.NewMaster.pInviteCode));
        if (indx >= 0)
        {
            GData.PlayerParams.m_MemberList[indx] = protocol.NewMaster;
        }
        indx = GData.PlayerParams.m_MemberList.FindIndex(x => x.pInviteCode.Equals(GData.PlayerParams.m_pInviteId));
        if (indx >= 0)
        {
            GData.PlayerParams.m_MemberList[indx] = protocol.Member;
        }
        SetGuild(GData.PlayerParams.m_Guild);
        LoadMemberList(true);
        m_MemberMessage.SetData(protocol.NewMaster);
        m_MemberMessage.ManageClose();
    }

    // === 去聊天
    public void GoToChat()
    {
        // Unlocks so Leave is accepted, then leaves with "Chat", which sets the CHAT scene and
        // opens the guild chat after the slide.
        m_MenuLock = false;
        Leave("Chat");
    }

    //公會升級
    private void GuildLevelUp()
    {
        // Checks contribution against the g_LevelExp value for the next level before posting, e.g.
        // level 3 compares against the value at 4; this path does not set the lock.
        byte bLevel = GData.PlayerParams.m_Guild.cLevel;
        long exp = _GUILDDATA_.g_LevelExp.GetExp((byte)(bLevel + 1));
        if (GData.PlayerParams.m_Guild.uContribution >= exp)
        {
            C2M_GuildLevelUp client = new C2M_GuildLevelUp()
            {
                lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
            };
            NetworkTask.PostPacket(client, this);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd
           (
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1220).pString, // @LOCALIZE 1220 - 公會升級貢獻度不足
                IsCancel,
                IsCancel
           );
        }
    }

    public void MemberInformationShow(M2C_RequestFriendInfo data)
    {
        // The panel is activated before it is filled and slid in from 655 left of the rest
        // position that MemberInit captured.
        m_NowScene = Scene.MEMBER_MSG_INFO;
        m_MemberInformation.SetActive(true);
        m_MemberInformation.GetComponent<FriendInformation>().UpdateInfoData(data);
        StartCoroutine(MemberInformationOpen());
    }

    public void MemberInformationEnd()
    {
        // The scene returns to MEMBER_MSG at once, while MemberInformationClose slides the panel
        // out and deactivates it at the end.
        m_NowScene = Scene.MEMBER_MSG;
        StartCoroutine(MemberInformationClose());
    }

    public void AddFriendApplyResponse(bool bIsSuccess, string pMsg)
    {
        // Title is string 1035 on success and the error title otherwise; the server message is
        // shown as given.
        CommonAskWnd.CreateCommonAskWnd
           (
                bIsSuccess ? _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString : _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,// @LOCALIZE 1011 - 錯誤
                pMsg,
                IsCancel,
                IsCancel
           );
    }
    #endregion

    #region//=== 工會戰按鈕
    private void GoToGuildBattle()
    {
        // After the slide, the main screen is flagged for guild battle, VestigesWnd is loaded and
        // the friend window object is destroyed.
        Leave("GuildBattle");
    }
    #endregion

    #region //=== 公用設定區--------------------------------------------------------------------------------------------
    private bool IsCancel()
    {
        // Shared dialog callback that only clears the lock and reports true.
        m_MenuLock = false;
        return true;
    }

    private void OnTimeout()
    {
        // Clears the lock so taps are accepted again when a request gets no answer.
        m_MenuLock = false;
    }
    #endregion

    //===view的彈出動畫
    #region//=== view的彈出動畫
    //===我的公會的view動畫
    #region//===我的公會的view動畫
    //===我的公會的開啟與關閉動畫
    #region//===我的公會的開啟與關閉動畫
    IEnumerator MainOpenEffect()
    {
        // Each panel moves from rest plus its offset to rest: fFactor = elapsed / m_fMoveSpeed and
        // position = rest + offset * (1 - fFactor). At 0.05 s of a 0.1 s slide the back panel is
        // 185 left of rest. The last loop frame stops short of fFactor 1, so the positions are
        // snapped to rest afterwards.
        Vector3 LeftMoveDis = new Vector3(-370, 0, 0);
        Vector3 DetaildMoveDis = new Vector3(640, 0, 0);
        Vector3 DownMoveDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_GuildBack.transform.position = BackStartPos + LeftMoveDis * (1 - fFactor);
            m_GuildDetailData.transform.position = DetailStartPos + DetaildMoveDis * (1 - fFactor);
            m_MyGuildMenu.transform.position = MenuStartPos + DownMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MenuLock = false;
        m_GuildBack.transform.position = BackStartPos;
        m_GuildDetailData.transform.position = DetailStartPos;
        m_MyGuildMenu.transform.position = MenuStartPos;
        yield break;
    }

    IEnumerator MainLeaveEffect(string pNextWnd)
    {
        // Mirror of the open slide, ending exactly at rest plus offset. Resume then hides the page
        // and restores the positions before the pNextWnd branch runs.
        Vector3 LeftMoveDis = new Vector3(-370, 0, 0);
        Vector3 DetaildMoveDis = new Vector3(640, 0, 0);
        Vector3 DownMoveDis = new Vector3(-700, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_GuildBack.transform.position = BackStartPos + LeftMoveDis * (fFactor);
            m_GuildDetailData.transform.position = DetailStartPos + DetaildMoveDis * (fFactor);
            m_MyGuildMenu.transform.position = MenuStartPos + DownMoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MenuLock = false;
        m_GuildBack.transform.position = BackStartPos + LeftMoveDis;
        m_GuildDetailData.transform.position = DetailStartPos + DetaildMoveDis;
        m_MyGuildMenu.transform.position = MenuStartPos + DownMoveDis;
        Resume();

        switch (pNextWnd)
        {
            // Goes to the friend window when the player has a guild id and to the guild window
            // otherwise; this object is deactivated either way.
            case "Back":
                if (GData.PlayerParams.m_Member.lGuildID != 0)
                {
                    m_GuildWndControl.m_FriendWndControll.StartOpen();
                    gameObject.SetActive(false);
                }
                else
                {
                    m_GuildWndControl.Open();
                    gameObject.SetActive(false);
                }
                break;
            // LoadMemberList must come before IntoMember, which offsets and animates the rows it
            // finds in m_MemberList.
            case "Member":
                m_MainPage.SetActive(false);
                LoadMemberList(true);
                IntoMember();
                break;
            case "Chat":
                m_NowScene = Scene.CHAT;
                m_GuildChat.LoadChat();
                m_GuildChat.Open();
                break;
            case "GuildBattle":
                {
                    m_GuildWndControl.m_MainScreenControll.m_bIsGuildBattle = true;
                    m_GuildWndControl.m_MainScreenControll.LoadNextWnd("VestigesWnd");

                    Destroy(m_GuildWndControl.m_FriendWndControll.gameObject);
                }
                break;
            // Any other name is passed to the main screen as the window to load, and the friend
            // window object is destroyed.
            default:
                m_GuildWndControl.m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_GuildWndControl.m_FriendWndControll.gameObject);
                break;
        }
        yield break;
    }
    #endregion
    //===成員管理的view動畫
    #region//===成員管理的view動畫
    //===成員管理的開啟與關閉動畫
    #region//===成員管理的開啟與關閉動畫
    IEnumerator MemberTitleOpen()
    {
        // Slides the back and apply header parts in from opposite sides, and clears the lock at
        // the end, which completes the IntoMember transition.
        Vector3 BackMoveDis = new Vector3(-370, 0, 0);
        Vector3 ApplyMoveDis = new Vector3(370, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MemberBack.transform.position = MemberBackStartPos + BackMoveDis * (1 - fFactor);
            m_MemberApply.transform.position = MemberApplyStartPos + ApplyMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MenuLock = false;
        m_MemberBack.transform.position = MemberBackStartPos;
        m_MemberApply.transform.position = MemberApplyStartPos;
        yield break;
    }

    IEnumerator MemberMenuOpen(int nIndex, float fDelayTime)
    {
        // Skips indices no longer in the list. The target is x = 0 at the row's current y and z,
        // reached after the delay plus one m_fMoveSpeed slide.
        if (nIndex < m_MemberList.Count && m_MemberList[nIndex] != null)
        {
            yield return new WaitForSeconds(fDelayTime);
            Vector3 MovDis = new Vector3(-670, 0, 0);
            Vector3 StartPos = new Vector3(0, m_MemberList[nIndex].transform.localPosition.y
                , m_MemberList[nIndex].transform.localPosition.z);
            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_MemberList[nIndex].transform.localPosition = StartPos + MovDis * (1 - fFactor);
                yield return new WaitForEndOfFrame();
            }
            m_MemberList[nIndex].transform.localPosition = StartPos;
        }
        yield break;
    }

    IEnumerator MemberTitleLeave(string pNextWnd)
    {
        // Last step of leaving the member layer: the header slides out and MemberResume runs.
        // "Back" then reopens the main page, and any other name goes to the main screen.
        Vector3 BackMoveDis = new Vector3(-370, 0, 0);
        Vector3 ApplyMoveDis = new Vector3(370, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MemberBack.transform.position = MemberBackStartPos + BackMoveDis * (fFactor);
            m_MemberApply.transform.position = MemberApplyStartPos + ApplyMoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MenuLock = false;
        m_MemberBack.transform.position = MemberBackStartPos + BackMoveDis;
        m_MemberApply.transform.position = MemberApplyStartPos + ApplyMoveDis;
        MemberResume();
        switch (pNextWnd)
        {
            case "Back":
                Open();
                break;
            default:
                m_GuildWndControl.m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_GuildWndControl.m_FriendWndControll.gameObject);
                break;
        }
        yield break;
    }

    IEnumerator MemberMenuLeave(int nIndex, string pNextWnd, float fDelayTime)
    {
        // Slides one row 670 left after its delay. Row 0 chains into MemberTitleLeave, so the
        // delays chosen in MemberClose decide when the layer switch happens.
        yield return new WaitForSeconds(fDelayTime);
        Vector3 MovDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_MemberList[nIndex].transform.localPosition.y
            , m_MemberList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MemberList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_MemberList[nIndex].transform.localPosition = StartPos + MovDis;
        if (nIndex == 0)
        {
            StartCoroutine(MemberTitleLeave(pNextWnd));
        }
        yield break;
    }
    #endregion
    #endregion

    #region//===查看成員資料
    IEnumerator MemberInformationOpen()
    {
        // Slides the information panel from 655 left of rest to rest, then snaps it there.
        Vector3 MemberMessageMoveDis = new Vector3(-655, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MemberInformation.transform.position = m_MemberInformationStartPos + MemberMessageMoveDis * (1 - fFactor); ;
            yield return new WaitForEndOfFrame();
        }
        m_MemberInformation.transform.position = m_MemberInformationStartPos;
        yield break;
    }

    IEnumerator MemberInformationClose()
    {
        // Slides the information panel out to 655 left of rest and deactivates it once the slide
        // is done.
        Vector3 MemberMessageMoveDis = new Vector3(-655, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MemberInformation.transform.position = m_MemberInformationStartPos + MemberMessageMoveDis * (fFactor); ;
            yield return new WaitForEndOfFrame();
        }
        m_MemberInformation.transform.position = m_MemberInformationStartPos + MemberMessageMoveDis;
        m_MemberInformation.SetActive(false);
        yield break;
    }
    #endregion
    #endregion
    #endregion
}
