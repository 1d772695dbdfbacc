/*
 * Fills a guild member's detail panel from one member record, and a nested manage panel that sends
 * changes to that member's guild title, rank, removal and master transfer to the server. SetData
 * stores the record in Member and has to run before any other method here, since each of them
 * reads Member. ManageOpen then calls SetManageData, which reuses the same record to choose which
 * rank buttons to show. A player whose own cType is 4 gets the rank, removal and transfer buttons,
 * and a player whose cType is 3 gets only removal. The title edit, rank, removal and transfer
 * actions share m_MenuLock so that only one of them is pending at a time.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.GameData;

public class MemberMessage : MonoBehaviour
{
    public UILabel m_MemberMsgName;
    public UILabel m_MemberMsgInviteCode;
    public UILabel m_MemberMsgType;
    public UILabel m_MemberMsgContribution;
    public UILabel m_MemberMsgJoinTime;
    public UILabel m_MemberMsgLoginTime;
    public UILabel m_MemberMsgTitle;
    public UISprite m_MemberMsgHead;

    /// <summary>
    /// Buttons on the detail panel; SetData decides which of them are visible for the shown member.
    /// </summary>
    public GameObject m_ManageBtn;
    public GameObject m_FriendBtn;
    public GameObject m_ManageMsg;

    public GameObject m_ChatBtn;
    public GameObject m_PersonBtn;

    public UILabel m_ManageName;
    public UILabel m_ManagePost;
    public UILabel m_ManageContribution;
    public UISprite m_ManageHead;
    public UIInput m_ManagTitle;
    public UILabel m_Manager;
    public UILabel m_ViceMaster;
    public GameObject m_ManagerBtn;
    public GameObject m_ViceMasterBtn;
    public GameObject m_DeleteMember;
    public GameObject m_ChangeMaster;

    /// <summary>
    /// Record of the member on display, set by SetData; every packet built below takes its invite
    /// code from here.
    /// </summary>
    M2C_DB_GUILDMEMBER_DATA Member;


    public MyGuildControl m_MyGuildControl;

    /// <summary>
    /// Set by each guarded action before it posts or opens a dialog. Only the cancel callbacks,
    /// OnTimeout and SetManageData clear it, so further clicks on those actions are ignored until
    /// one of them runs.
    /// </summary>
    bool m_MenuLock = false;


    public void SetData(M2C_DB_GUILDMEMBER_DATA member)
    {
        Member = member;
        m_MemberMsgName.text = member.pName;
        m_MemberMsgInviteCode.text = "ID:" + member.pInviteCode;
        // Ranks 1 to 4 map to string ids 72, 71, 70 and 69 in turn, placed into the format string
        // 75; any other value fills the format with an empty string.
        switch (member.cType)
        {
            case 1:
                m_MemberMsgType.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(72U).pString);
                break;
            case 2:
                m_MemberMsgType.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(71U).pString);
                break;
            case 3:
                m_MemberMsgType.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(70U).pString);
                break;
            case 4:
                m_MemberMsgType.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(69U).pString);
                break;
            default:
                m_MemberMsgType.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, string.Empty);
                break;
        }
        m_MemberMsgContribution.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(78U).pString, member.lAddContribution);
        // The long constructor reads lJoinTime as ticks, so the stored value must be a tick count
        // and not seconds.
        m_MemberMsgJoinTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(76U).pString, new System.DateTime(member.lJoinTime).ToString("yyyy/MM/dd"));

        System.DateTime time = new System.DateTime(member.lLoginTime);           
        // A login time later than the local clock gives a negative span, which TimeCal then shows
        // as negative seconds.
        System.TimeSpan span = System.DateTime.Now - time;
        m_MemberMsgLoginTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(79U).pString, TimeCal(span.TotalSeconds));

        // A member with an empty title is shown with default string 1053 instead.
        m_MemberMsgTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(77U).pString, member.pTitle == string.Empty ? _GAMEDATA_<uint, _STRINGDATA_>.GetData(1053U).pString : member.pTitle);

        m_MemberMsgHead.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto")
                                                     .GetComponent<UIAtlas>();
        // A uPic with no matching adventurer entry falls back to a fixed sprite name.
        _ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(member.uPic);
        if(data != null)
        {
           m_MemberMsgHead.spriteName = data.pSprite;
        }
        else
        {
           m_MemberMsgHead.spriteName = "155";
        }

        // Only a player whose own rank is above 1 sees the manage button, but SetManageData still
        // decides which actions inside it are shown.
        m_ManageBtn.SetActive(GData.PlayerParams.m_Member.cType > 1);
        // Hidden when the member is already a friend or is the local player, whose own invite id
        // is compared.
        m_FriendBtn.SetActive(!GData.PlayerParams.m_FriendList.ContainsKey(member.pInviteCode)
                              && member.pInviteCode != GData.PlayerParams.m_pInviteId);

        // Chat and profile buttons are hidden on the player's own entry.
        m_ChatBtn.SetActive(member.pInviteCode != GData.PlayerParams.m_pInviteId);
        m_PersonBtn.SetActive(member.pInviteCode != GData.PlayerParams.m_pInviteId);
    }
    //-------------------------------------------------------------------------------------------
    string TimeCal(double time)
    {
        string str = string.Empty;
        
        if (time > 24 * 60 * 60)
        {
            str = ((int)(time / (24 * 60 * 60))).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(5U).pString;
        }
        else if (time > 60 * 60)
        {
            str = ((int)(time /  (60 * 60))).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(4U).pString;
        }
        else if (time > 60)
        {
            str = ((int)(time /  60)).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(3U).pString;
        }
        else
        {
            str = ((int)time).ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(2U).pString;
        }

        return str;
    }
    //-------------------------------------------------------------------------------------------
    void ManageOpen()
    {
        // The scene is set before the panel is shown, and SetManageData also clears m_MenuLock so
        // the panel opens unlocked.
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG_MANAGE;
        SetManageData();
        m_ManageMsg.SetActive(true);
    }
    //-------------------------------------------------------------------------------------------
    public void ManageClose()
    {
        // Returns the scene to the plain detail view and hides the manage panel; the button layout
        // set by SetManageData is left as it was.
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG;
        m_ManageMsg.SetActive(false);
    }
    //-------------------------------------------------------------------------------------------
    void EditTitle()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        C2M_MemberEditTitle info = new C2M_MemberEditTitle();
        info.lGuildID = Member.lGuildID;
        info.pInviteCode = Member.pInviteCode;
        // Sends whatever text is in the input, including the default title that SetManageData
        // places there for an untitled member.
        info.pTitle = m_ManagTitle.text;
        // Passing this as the second argument ties the request to this component, unlike the mail
        // and friend-apply posts.
        NetworkTask.PostPacket(info, this);
    }
    //-------------------------------------------------------------------------------------------
    void ForManager()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        // The branch is chosen by the label text set in SetManageData. A rank-1 member shows
        // string 80, so rank 2 is requested. A rank-2 member shows string 82, which falls to the
        // else branch and requests rank 1.
        if (m_Manager.text == _GAMEDATA_<uint, _STRINGDATA_>.GetData(80U).pString)
        {
            C2M_MemberTypeSet info = new C2M_MemberTypeSet();
            info.lGuildID = Member.lGuildID;
            info.pInviteCode = Member.pInviteCode;
            info.cType = 2;
            NetworkTask.PostPacket(info, this);
        }
        else
        {
            C2M_MemberTypeSet info = new C2M_MemberTypeSet();
            info.lGuildID = Member.lGuildID;
            info.pInviteCode = Member.pInviteCode;
            info.cType = 1;
            NetworkTask.PostPacket(info, this);
        }
    }
    //-------------------------------------------------------------------------------------------
    void ForViceMaster()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        // Same pattern as ForManager: label string 81 (rank-1 member) requests rank 3, and label
        // string 83 (rank-3 member) requests rank 1.
        if (m_ViceMaster.text == _GAMEDATA_<uint, _STRINGDATA_>.GetData(81U).pString)
        {
            C2M_MemberTypeSet info = new C2M_MemberTypeSet();
            info.lGuildID = Member.lGuildID;
            info.pInviteCode = Member.pInviteCode;
            info.cType = 3;
            NetworkTask.PostPacket(info, this);
        }
        else
        {
            C2M_MemberTypeSet info = new C2M_MemberTypeSet();
            info.lGuildID = Member.lGuildID;
            info.pInviteCode = Member.pInviteCode;
            info.cType = 1;
            NetworkTask.PostPacket(info, this);
        }
    }
    //-------------------------------------------------------------------------------------------
    void DelMember()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        // Switches to the TIP scene while the yes/no window is open; each callback sets the scene
        // back to the manage view.
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.TIP;
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011U).pString,
                                          string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1240U).pString, Member.pName),
                                          IsDelMemberOK, 
                                          IsDelMemberCancel);
    }
    //-------------------------------------------------------------------------------------------
    bool IsDelMemberOK()
    {
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG_MANAGE;
        
        C2M_DelMember info = new C2M_DelMember();
        // The guild id comes from the player's own guild record, not from Member.lGuildID as in
        // the rank and title requests.
        info.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
        info.pInviteCode = Member.pInviteCode;
        NetworkTask.PostPacket(info,this);

        // Unlike the cancel path, this does not clear m_MenuLock; it stays set after the request
        // is posted.
        return true;
    }
    //-------------------------------------------------------------------------------------------
    bool IsDelMemberCancel()
    {
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG_MANAGE;
        // Clears the lock that DelMember set, so the actions can be used again.
        m_MenuLock = false;
        return true;
    }
    //-------------------------------------------------------------------------------------------
    void MemberMail()
    {
        // Not guarded by m_MenuLock, so repeated clicks each post a request and rebuild the chat
        // window.
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG_MAIL;
        C2M_PlayerMail info = new C2M_PlayerMail();
        info.name = Member.pName;
        // The range starts fully open; the loop below moves mailBegin past the highest cached mail
        // id for this member, so only newer mail is requested. Example: cached ids 5 and 9 give
        // mailBegin 10. With no cached mail it stays at long.MinValue.
        info.mailBegin = long.MinValue;
        info.mailEnd = long.MaxValue;
        foreach(M2C_DB_MAIL_DATA msg in GData.PlayerParams.m_FriendMails.Values)
        {
           if(msg.pReceiver == Member.pName && msg.lUniqID >= info.mailBegin)
           {
              info.mailBegin = msg.lUniqID + 1;
           }
        }
        NetworkTask.PostPacket(info);

        // Only one chat window is kept on the main screen controller, so any existing one is
        // destroyed before a new one takes its place.
        if(m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd != null)
        {
           Destroy(m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd.gameObject);
        }

        m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd = ((GameObject)Instantiate(Resources.Load("THSGUIEx/FriendWnd/ChatWnd"))).GetComponent<ChatWndControll>();
        // Parented under this panel rather than the main screen.
        m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd.transform.parent = transform;
        m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd.m_Owner.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(524U).pString, Member.pName);
        m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd.m_pOwnerName = Member.pName;
        m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd.m_MyGuildControl = m_MyGuildControl;

        // Fills the new window with the mails already cached for this member; the post above is
        // meant to bring in only mail after these.
        foreach(M2C_DB_MAIL_DATA msg in GData.PlayerParams.m_FriendMails.Values)
        {
           if(msg.pReceiver == Member.pName)
           {
              m_MyGuildControl.m_GuildWndControl.m_MainScreenControll.m_ChatWnd.AddMessage(msg);
           }
        }
    }
    //-------------------------------------------------------------------------------------------
    void FriendInfo()
    {
        // Asks the server for this member's friend profile, with the response tied to this
        // component.
        C2M_RequestFriendInfo info = new C2M_RequestFriendInfo();
        info.pInviteId = Member.pInviteCode;
        NetworkTask.PostPacket(info, this);
    }
    //-------------------------------------------------------------------------------------------
    void FriendApply()
    {
        C2M_AddFriendApply request = new C2M_AddFriendApply();
        // Sends the local player's own id, name, level and leader as the applicant, and the
        // member's invite code as the target.
        request.invite_id = GData.PlayerParams.m_pInviteId;
        request.invitee_id = Member.pInviteCode;
        request.invite_name = GData.PlayerParams.m_pName;
        request.invite_level = GData.PlayerParams.m_cLevel;
        request.invite_leader = GData.PlayerParams.m_lLeader;

        NetworkTask.PostPacket(request);
    }
    //-------------------------------------------------------------------------------------------
    void MasterChange()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;

        // Same confirm flow as DelMember, with message 1243 naming the member.
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.TIP;
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011U).pString,
                                          string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1243U).pString, Member.pName),
                                          IsMasterChangeOK,
                                          IsMasterChangeCancel);
    }
    //-------------------------------------------------------------------------------------------
    bool IsMasterChangeOK()
    {
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG_MANAGE;

        C2M_MasterChange info = new C2M_MasterChange();
        // Like removal, this uses the player's own guild id, and the new master is identified by
        // the member's invite code.
        info.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
        info.pNewMaster = Member.pInviteCode;
        NetworkTask.PostPacket(info, this);

        return true;
    }
    //-------------------------------------------------------------------------------------------
    bool IsMasterChangeCancel()
    {
        // Leaves the transfer unsent and clears the lock set by MasterChange.
        m_MyGuildControl.m_NowScene = MyGuildControl.Scene.MEMBER_MSG_MANAGE;
        m_MenuLock = false;
        return true;
    }
    //-------------------------------------------------------------------------------------------
    void OnTimeout()
    {
        // Clears m_MenuLock so that the locked actions can be used again.
        m_MenuLock = false;
    }
    //-------------------------------------------------------------------------------------------
    public void SetManageData()
    {
        // Resetting the lock here means each reopen or refresh of the manage panel unblocks the
        // actions.
        m_MenuLock = false;
        m_ManageName.text = Member.pName;

        // Same rank-to-label mapping as SetData, applied to the manage panel.
        switch (Member.cType)
        {
            case 1:
                m_ManagePost.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(72U).pString);
                break;
            case 2:
                m_ManagePost.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(71U).pString);
                break;
            case 3:
                m_ManagePost.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(70U).pString);
                break;
            case 4:
                m_ManagePost.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(69U).pString);
                break;
            default:
                m_ManagePost.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(75U).pString, string.Empty);
                break;
        }

        m_ManageContribution.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(78U).pString, Member.lAddContribution);
        // The input is prefilled with default string 1053 when there is no title, so sending it
        // unchanged stores that text.
        m_ManagTitle.text = Member.pTitle == string.Empty ? _GAMEDATA_<uint, _STRINGDATA_>.GetData(1053U).pString : Member.pTitle;
        m_ManageHead.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto")
                                            .GetComponent<UIAtlas>();

        _ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(Member.uPic);
        if (data != null)
        {
            m_ManageHead.spriteName = data.pSprite;
        }
        else
        {
            m_ManageHead.spriteName = "155";
        }

        // Full controls are given only to a rank-4 player looking at someone else, and the buttons
        // for each case follow the target's rank.
        if (GData.PlayerParams.m_Member.cType == 4 && Member.pInviteCode != GData.PlayerParams.m_pInviteId)
        {

            if (Member.cType == 1)
            {
                m_ManagerBtn.SetActive(true);
                // The vice-master promotion is offered only while no member in m_MemberList
                // already has rank 3.
                if (!GData.PlayerParams.m_MemberList.Exists(delegate(M2C_DB_GUILDMEMBER_DATA x) { return x.cType.Equals((byte)3); }))
                {
                    m_ViceMasterBtn.SetActive(true);
                }
                else
                {
                    m_ViceMasterBtn.SetActive(false);
                }
                m_Manager.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(80U).pString;
                m_ViceMaster.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(81U).pString;
                m_DeleteMember.SetActive(true);
                m_ChangeMaster.SetActive(true);
            }
            else if (Member.cType == 2)
            {
                m_ManagerBtn.SetActive(true);
                // A rank-2 member can only be demoted from here, since the vice-master button is
                // hidden.
                m_ViceMasterBtn.SetActive(false);
                m_Manager.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(82U).pString;
                m_DeleteMember.SetActive(true);
                m_ChangeMaster.SetActive(true);
            }
            else if (Member.cType == 3)
            {
                m_ManagerBtn.SetActive(false);
                m_ViceMasterBtn.SetActive(true);
                m_ViceMaster.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(83U).pString;
                m_DeleteMember.SetActive(true);
                m_ChangeMaster.SetActive(true);
            }
            else
            {
                // A target of any other rank, such as another rank 4, gets no management buttons.
                m_ManagerBtn.SetActive(false);
                m_ViceMasterBtn.SetActive(false);
                m_DeleteMember.SetActive(false);
                m_ChangeMaster.SetActive(false);
            }

            // Places the delete button for the full button layout, keeping its z.
            m_DeleteMember.transform.localPosition = new Vector3(150, -350, m_DeleteMember.transform.localPosition.z);
        }
        else if (GData.PlayerParams.m_Member.cType == 3 && Member.pInviteCode != GData.PlayerParams.m_pInviteId)
        {
            m_ManagerBtn.SetActive(false);
            m_ViceMasterBtn.SetActive(false);
            // A rank-3 player may remove anyone but a rank-4 member, and the delete button is
            // moved to stand alone.
            m_DeleteMember.SetActive(Member.cType != 4);
            m_ChangeMaster.SetActive(false);
            m_DeleteMember.transform.localPosition = new Vector3(0, -220, m_DeleteMember.transform.localPosition.z);
        }
        else
        {
            // Any other viewer, or a player looking at their own entry, gets no management
            // actions.
            m_ManagerBtn.SetActive(false);
            m_ViceMasterBtn.SetActive(false);
            m_DeleteMember.SetActive(false);
            m_ChangeMaster.SetActive(false);
        }
    }
}
