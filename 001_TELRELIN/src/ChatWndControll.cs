/*
 * Runs a one-to-one chat window that turns mail records into dated bubbles inside a grid and sends
 * new text as mail. While the window exists, Start turns on the network task's ping-pong;
 * OnDestroy turns it off and sets GData.g_NeedUnload. Each AddMessage call adds at most one day
 * header per calendar date plus one bubble. It also flags LateUpdate to scroll the panel once the
 * grid has laid itself out. InputTalk checks typed text against two word filters, then requests
 * newer mail and posts the message. Back restores the scene of whichever owning windows are set
 * and destroys this one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ChatWndControll : MonoBehaviour
{
    public UIGrid m_Grid;
    public UILabel m_Owner;
    public GameObject m_CachedDay;
    public ChatMessageControll m_CachedMessageLeft;
    public ChatMessageControll m_CachedMessageRight;
    public UIInput m_pContent;
    /// <summary>
    /// Name of the chat partner. AddMessage puts mails whose sender equals it on the right-hand
    /// template, and InputTalk uses it as the receiver.
    /// </summary>
    public string m_pOwnerName = string.Empty;

    public MaidWndControll m_MaidWndControll;
    public FriendWndControll m_FriendWndControll;
    public MyGuildControl m_MyGuildControl;
    public RankWndControl m_RankWndControl;
    public SetWndControll m_SetWndControll;

    // Use this for initialization
    void Start()
    {
        NetworkTask task = (NetworkTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.NetworkTask);
        
        if (task != null)
        {
            task.SetPingPong(true);
        }
    }

    void OnDestroy()
    {
        NetworkTask task = (NetworkTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.NetworkTask);
        if (task != null)
        {
            task.SetPingPong(false);
        }
        GData.g_NeedUnload = true;
    }

    /// <summary>
    /// Local-midnight ticks of each date that already has a header, so each date gets one header
    /// for this window's lifetime.
    /// </summary>
    private List<long> m_Dates = new List<long>();
    public void AddMessage(M2C_DB_MAIL_DATA maildata)
    {
        // Divides lUniqID by 2^32 and adds the result as seconds after Utility.g_StartTime: 100 ×
        // 2^32 + 2^31 gives 100.5 s. The time is then made local before the date is taken.
        DateTime sendtime = Utility.g_StartTime.AddSeconds((double)maildata.lUniqID/(Math.Pow(2, 32))).ToLocalTime();
        TELRELIN.GameData._ADVENTURERDATA_ _AdventurerData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ADVENTURERDATA_>.GetData(maildata.uHead);
        DateTime dateValue = new DateTime(sendtime.Year, sendtime.Month, sendtime.Day);
        if (!m_Dates.Contains(dateValue.Ticks))
        {
            m_Dates.Add(dateValue.Ticks);
            GameObject day = (GameObject)Instantiate(m_CachedDay);
            // The header is named from the date's UTC value through Utility.BigTime, while its
            // label shows month/day in local time.
            day.name = TELRELIN.Utility.BigTime(dateValue.ToUniversalTime()).ToString();
            day.transform.parent = m_Grid.transform;
            day.SetActive(true);
            UILabel lab = day.GetComponentInChildren<UILabel>();
            lab.text = sendtime.Month + "/" + sendtime.Day;
            UISprite spr = day.GetComponentInChildren<UISprite>();
            // Header background is the label's rendered size plus 43 by 25 units of padding.
            spr.transform.localScale = new Vector3(lab.relativeSize.x * lab.transform.localScale.x + 43, lab.relativeSize.y * lab.transform.localScale.y + 25, 1);
        }
        // A sender equal to m_pOwnerName picks the right-hand template with the time placed before
        // the name; others get the left template with the name first.
        ChatMessageControll msg = (ChatMessageControll)Instantiate(maildata.pSender == m_pOwnerName ? m_CachedMessageRight : m_CachedMessageLeft);
        msg.name = maildata.lUniqID.ToString();
        msg.m_Head.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        // Without an adventurer entry for uHead the head gets the atlas but keeps the template's
        // sprite name.
        if (_AdventurerData != null)
        {
            msg.m_Head.spriteName = _AdventurerData.pSprite;
        }
        // Hour and minute are not zero-padded, so 9:05 renders as "9:5".
        string time = sendtime.Hour + ":" + sendtime.Minute;
        msg.m_TimeName.text = maildata.pSender == m_pOwnerName ? string.Format("[FED48F]{0}[-] {1}", time, maildata.pSender) : string.Format("{0} [FED48F]{1}[-]", maildata.pSender, time);
        msg.m_Content.text = maildata.pContent;
        // Bubble background is the content label's size plus 58 by 35 units.
        msg.m_Background.transform.localScale = new Vector3(msg.m_Content.relativeSize.x * msg.m_Content.transform.localScale.x + 58, msg.m_Content.relativeSize.y * msg.m_Content.transform.localScale.y + 35, 1);
        msg.transform.parent = m_Grid.transform;
        msg.gameObject.SetActive(true);
        m_Grid.repositionNow = true;
        // Scrolling waits for LateUpdate so it runs after the grid has placed the new rows.
        m_bNeedDragAmount = true;
    }

    bool m_bNeedDragAmount = false;
    void LateUpdate()
    {
        // repositionNow stays true until the grid has laid itself out, so this waits for the
        // layout that includes the new rows.
        if (m_bNeedDragAmount && !m_Grid.repositionNow)
        {
            m_bNeedDragAmount = false;
            UIDraggablePanel panel = m_Grid.transform.parent.GetComponent<UIDraggablePanel>();
            if (panel != null)
            {
                // Drag amount (0, 1) moves the panel to the far end of its vertical range.
                panel.SetDragAmount(0, 1, false);
            }
        }
    }

    bool IsCancel()
    {
        // Serves as both callbacks of the warning dialogs in InputTalk.
        return true;
    }

    void InputTalk()
    {
        // Empty input and the untouched default text are ignored, so pressing send without typing
        // posts nothing.
        if (m_pContent.text != string.Empty && m_pContent.text != m_pContent.defaultText)
        {
            // The SQL-filter check runs first and shows entry 613; a hit on either filter returns
            // without sending or clearing the input.
            if (_STRINGDATA_.IsSQLFilterWord(m_pContent.text))
            {
                CommonAskWnd.Func ok = IsCancel;
                CommonAskWnd.Func cat = IsCancel;
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(613).pString, ok, cat);
                return;
            }

            if (TELRELIN.GameData._FILTERDATA_.IsFilterWord(m_pContent.text) == true)
            {
                CommonAskWnd.Func ok = IsCancel;
                CommonAskWnd.Func cat = IsCancel;
                CommonAskWnd.CreateCommonAskWnd(" ", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString, ok, cat);
                return;
            }
            C2M_PlayerMail msg = new C2M_PlayerMail();
            msg.name = m_pOwnerName;
            // The range starts open at both ends; the branches below move the start past mail
            // already held.
            msg.mailBegin = long.MinValue;
            msg.mailEnd = long.MaxValue;
            if (m_pOwnerName != GData.PlayerParams.m_pName)
            {
                // Start becomes one past the highest lUniqID stored for mail to this receiver.
                // Stored ids 5, 9 and 7 move it to 6, then 10; 7 fails the check, so 10 stays.
                foreach (var item in GData.PlayerParams.m_FriendMails.Values)
                {
                    if (item.pReceiver == m_pOwnerName && item.lUniqID >= msg.mailBegin)
                    {
                        msg.mailBegin = item.lUniqID + 1;
                    }
                }
            }
            else
            {
                // When the partner is the player's own name, start after the key at the last index
                // of m_Mails; with none stored the range stays fully open.
                if (GData.PlayerParams.m_Mails.Count > 0)
                {
                    msg.mailBegin = GData.PlayerParams.m_Mails.Keys[GData.PlayerParams.m_Mails.Count - 1] + 1;
                }
                else
                {
                    msg.mailBegin = long.MinValue;
                }
            }
            // The mail request is posted ahead of the new message.
            NetworkTask.PostPacket(msg);
            C2M_SendMail messageMsg = new C2M_SendMail();
            messageMsg.pReceiver = m_pOwnerName;
            messageMsg.pContent = m_pContent.text;
            NetworkTask.PostPacket(messageMsg);
            // Resetting to the default text makes an immediate second press a no-op through the
            // check above.
            m_pContent.text = m_pContent.defaultText;
        }
    }

    public void Back()
    {
        // Every owner window that is set gets its scene restored; more than one may be set.
        if (m_MaidWndControll != null)
        {
            m_MaidWndControll.m_NowScene = MaidWndControll.Scene.MAINMENU;
        }
        if (m_FriendWndControll != null)
        {
            m_FriendWndControll.m_NowScene = FriendWndControll.Scene.FRIENDMSG;
        }
        if (m_MyGuildControl != null)
        {
            m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG;
        }
        if (m_RankWndControl != null)
        {
            m_RankWndControl.m_NowScene = RankWndControl.Scene.PERSONDETAIL;
        }
        if (m_SetWndControll != null)
        {
            m_SetWndControll.m_NowScene = SetWndControll.Scene.MAIN;
        }
        Destroy(gameObject);
    }
}
