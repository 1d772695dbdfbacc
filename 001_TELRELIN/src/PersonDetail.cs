/*
 * Shows one ranked player's profile in a detail panel and offers three actions on that player: a
 * friend info request, a private mail conversation and a friend application. SetData fills the
 * panel from a person ranking record. SetData2 fills the same widgets from a PvP ranking record
 * and keeps only its invite code and name, so the action handlers that read m_PersonData work
 * after either call. The actions post packets through NetworkTask. MemberMail also rebuilds the
 * chat window stored on RankWndControl's friend window chain.
 */
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN;
using TELRELIN.Network;

public class PersonDetail : MonoBehaviour
{
    public UISprite m_HeadPhoto;
    public UILabel m_Level;
    public UILabel m_PersonName;
    public UILabel m_InviteCode;
    public UILabel m_FriendNumber;
    public UILabel m_BattleNumber;
    public UILabel m_GuildName;
    public UILabel m_Introduction;
    public GameObject m_FriendInviteBtn; //添加好友按钮
    public GameObject m_InformationBtn; //资料按钮
    public GameObject m_ChatBtn;//私聊按钮
    public UILabel m_BattleTitle; //战斗标题
    public UILabel m_GuildTitle; //帮会标题
    public RankWndControl m_RankWndControl;

    /// <summary>
    /// Holds the player whose actions the buttons run. Only pInviteCode and pName are read by the
    /// handlers.
    /// </summary>
    private M2C_DB_RANKPERSON_DATA m_PersonData = new M2C_DB_RANKPERSON_DATA();

    /// <summary>
    /// 导入人物数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(M2C_DB_RANKPERSON_DATA data) {
        m_PersonData = data;
        // The head photo is looked up in the adventurer table by uPic. When the lookup returns
        // null, a fixed sprite name is used instead.
        _ADVENTURERDATA_ sAdventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData((uint)data.uPic);
        m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        if (sAdventurer != null)
        {
            m_HeadPhoto.spriteName = sAdventurer.pSprite;
        }
        else {
            m_HeadPhoto.spriteName = "155";
        }

        m_BattleTitle.text = (_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1406)).pString;
        m_GuildTitle.text = (_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1414)).pString;

        m_Level.text = "Lv." + data.cLevel.ToString();
        m_PersonName.text = data.pName;
        m_InviteCode.text = "ID:" + data.pInviteCode;
        // Shows friends against the limit for the player's level. For example, 12 friends and a
        // limit of 50 display "12/50".
        m_FriendNumber.text = data.uFriendNumber.ToString() + "/" + _EXPDATA_.g_FriendLimit.GetExp(data.cLevel).ToString();
        m_BattleNumber.text = data.lTotalBattle.ToString();
        m_GuildName.text = data.pGuildName;
        m_Introduction.text = data.pIntroduction;
        // The friend list is keyed by invite code, so players already befriended get no add-friend
        // button.
        if (GData.PlayerParams.m_FriendList.ContainsKey(data.pInviteCode))
        {
            m_FriendInviteBtn.SetActive(false);
        }
        else {
            m_FriendInviteBtn.SetActive(true);
        }

        //隐藏按钮
        if (GData.PlayerParams.m_pInviteId == data.pInviteCode)
        {
            // This check runs after the friend-list check, so it overrides it: the local player's
            // own record hides all three action buttons.
            m_FriendInviteBtn.SetActive(false);
            m_InformationBtn.SetActive(false);
            m_ChatBtn.SetActive(false);
        }
        else {
            m_InformationBtn.SetActive(true);
            m_ChatBtn.SetActive(true);
        }
    }

    /// <summary>
    /// 导入pvp人物数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData2(M2C_DB_RANKPVP_DATA data)
    {
        // A fresh person record replaces the previous one, so fields from an earlier SetData call
        // do not carry over. Only the invite code and name that the handlers need are copied.
        m_PersonData = new M2C_DB_RANKPERSON_DATA();
        m_PersonData.pInviteCode = data.pInviteCode;
        m_PersonData.pName = data.pName;
        _ADVENTURERDATA_ sAdventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData((uint)data.uPic);
        m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
        if (sAdventurer != null)
        {
            m_HeadPhoto.spriteName = sAdventurer.pSprite;
        }
        else
        {
            m_HeadPhoto.spriteName = "155";
        }
        // In PvP mode the two section titles come from different string entries.
        m_BattleTitle.text = (_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1420)).pString;
        m_GuildTitle.text = (_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1421)).pString;
        m_Level.text = "Lv." + data.cLevel.ToString();
        m_PersonName.text = data.pName;
        m_InviteCode.text = "ID:" + data.pInviteCode;
        m_FriendNumber.text = data.uFriendNumber.ToString() + "/" + _EXPDATA_.g_FriendLimit.GetExp(data.cLevel).ToString();
        // The battle and guild labels are reused for the record's uWin and uOldScore values.
        m_BattleNumber.text = data.uWin.ToString();
        m_GuildName.text = data.uOldScore.ToString();
        m_Introduction.text = data.pIntroduction;
        if (GData.PlayerParams.m_FriendList.ContainsKey(data.pInviteCode))
        {
            m_FriendInviteBtn.SetActive(false);
        }
        else
        {
            m_FriendInviteBtn.SetActive(true);
        }

        //隐藏按钮
        if (GData.PlayerParams.m_pInviteId == data.pInviteCode)
        {
            m_FriendInviteBtn.SetActive(false);
            m_InformationBtn.SetActive(false);
            m_ChatBtn.SetActive(false);
        }
        else
        {
            m_InformationBtn.SetActive(true);
            m_ChatBtn.SetActive(true);
        }
    }


    /// <summary>
    /// 查看好友详细信息
    /// </summary>
    private void FriendInfo()
    {
        // Asks the server for the shown player's details by invite code.
        NetworkTask.PostPacket(new C2M_RequestFriendInfo { pInviteId = m_PersonData.pInviteCode });

    }

    /// <summary>
    /// 邮件对方
    /// </summary>
    private void MemberMail()
    {
        // Switches the rank window to the mail scene before the request goes out and the chat
        // window is built.
        m_RankWndControl.m_NowScene = RankWndControl.Scene.PERSONMAIL;
        C2M_PlayerMail c = new C2M_PlayerMail();
        c.name = m_PersonData.pName;
        // The request range starts fully open, from long.MinValue to long.MaxValue.
        c.mailBegin = long.MinValue;
        c.mailEnd = long.MaxValue;
        foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_FriendMails.Values)
        {
            // Moves the start past the newest cached mail to this name. With cached IDs 10 and 15
            // it ends at 16, so only newer mail is requested. With no cached mail it stays at
            // long.MinValue.
            if (data.pReceiver == m_PersonData.pName && data.lUniqID >= c.mailBegin)
            {
                c.mailBegin = data.lUniqID + 1;
            }
        }
        NetworkTask.PostPacket(c);
        // Only one chat window is kept: any existing one is destroyed before a new one is created
        // from Resources.
        if (m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd != null)
        {
            Destroy(m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd.gameObject);
        }
        m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd = ((GameObject)Instantiate(Resources.Load("THSGUIEx/FriendWnd/ChatWnd"))).GetComponent<ChatWndControll>();
        // Parents the new chat window under this panel and gives it the owner title, name and rank
        // window it needs.
        m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd.transform.parent = this.transform;
        m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd.m_Owner.text = string.Format((_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)524)).pString,m_PersonData.pName);
        m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd.m_pOwnerName = m_PersonData.pName;
        m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd.m_RankWndControl = m_RankWndControl;
        // Replays the cached mails to this player into the new window, so earlier messages show
        // without waiting for the server.
        foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_FriendMails.Values)
        {
            if (data.pReceiver == m_PersonData.pName)
            {
                m_RankWndControl.m_FriendWndControll.m_MainScreenControll.m_ChatWnd.AddMessage(data);
            }
        }
    }

    /// <summary>
    /// 发送好友申请
    /// </summary>
    private void FriendApply()
    {
        // Sends the local player's invite ID, name, level and leader along with the target's
        // invite code.
        NetworkTask.PostPacket(new C2M_AddFriendApply { 
            invite_id = GData.PlayerParams.m_pInviteId,
            invitee_id = m_PersonData.pInviteCode,
            invite_name = GData.PlayerParams.m_pName,
            invite_level = GData.PlayerParams.m_cLevel,
            invite_leader = GData.PlayerParams.m_lLeader
        });
    }
}
