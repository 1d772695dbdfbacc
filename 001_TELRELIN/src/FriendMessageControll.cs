/*
 * Drives the friend detail panel for one M2C_DB_FRIEND_DATA record: it posts energy, delete and
 * info requests keyed by invite ids and opens a chat with the friend. Deleting goes through a
 * confirm tip. DelFriend shows the tip and sets the window scene to TIP; EnterDelFriend posts the
 * delete and hides it; CancleDelFriend hides it and returns to FRIENDMSG. FriendMail replaces any
 * existing chat window and replays stored mail into the new one.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class FriendMessageControll : MonoBehaviour
{
    public UILabel FriendMsgName;
    public UILabel FriendMsgID;
    public UISprite FriendMsgLeader;
    public UILabel FriendSendMsg;
    public UILabel FriendReciveMsg;
    public UILabel TipContent;
	public GameObject NoSendBtn;
	public GameObject IsSendBtn;
	public GameObject FriendNoSendBtn;
	public GameObject NoAcceptBtn;
	public GameObject IsAcceptBtn;
	public GameObject TipBlackMark;
	public GameObject Tip;
    public M2C_DB_FRIEND_DATA data;
    public FriendWndControll m_FriendWndControll;
    // Use this for initialization
    void Start()
    {
        NGUITools.SetActive(Tip, false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SendEnergy()
    {
        // The player is sender and the friend receiver; ReciveEnergy swaps the two roles.
        C2M_SendEnergy msg = new C2M_SendEnergy();
        msg.pSenderID = GData.PlayerParams.m_pInviteId;
        msg.pReciverID = data.pFriendID;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(msg);
    }

    void ReciveEnergy()
    {
        C2M_ReciveEnergy msg = new C2M_ReciveEnergy();
        msg.pReciverID = GData.PlayerParams.m_pInviteId;
        msg.pSenderID = data.pFriendID;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(msg);
    }

    void DelFriend()
    {
        // String entry 21 is a format that takes the friend's shown name as {0}.
        TipContent.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(21).pString, FriendMsgName.text);
        NGUITools.SetActive(TipBlackMark, true);
        NGUITools.SetActive(Tip, true);
        m_FriendWndControll.m_NowScene = FriendWndControll.Scene.TIP;
    }

    void EnterDelFriend()
    {
        C2M_DelFriend msg = new C2M_DelFriend();
        msg.pUserID = GData.PlayerParams.m_pInviteId;
        msg.pFriendID = data.pFriendID;
        NetworkTask.PostPacket(msg);
        NGUITools.SetActive(TipBlackMark, false);
        NGUITools.SetActive(Tip, false);
        // The scene stays TIP after confirming, unlike cancel, which returns to FRIENDMSG.
        m_FriendWndControll.m_NowScene = FriendWndControll.Scene.TIP;

    }
    void CancleDelFriend()
    {
        NGUITools.SetActive(TipBlackMark, false);
        NGUITools.SetActive(Tip, false);
        m_FriendWndControll.m_NowScene = FriendWndControll.Scene.FRIENDMSG;
    }

    void FriendInfo()
    {
        C2M_RequestFriendInfo msg = new C2M_RequestFriendInfo();
        msg.pInviteId = data.pFriendID;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(msg);
    }

    void FriendMail()
    {
        m_FriendWndControll.m_NowScene = FriendWndControll.Scene.CHAT;
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerMail msg = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerMail();
        msg.name = data.pFriendName;
        msg.mailBegin = long.MinValue;
        msg.mailEnd = long.MaxValue;
        // One past the highest stored id for this friend: stored ids 5, 9 and 7 start the request
        // at 10.
        foreach (var item in GData.PlayerParams.m_FriendMails.Values)
        {
            if (item.pReceiver == data.pFriendName && item.lUniqID >= msg.mailBegin)
            {
                msg.mailBegin = item.lUniqID + 1;
            }
        }
        NetworkTask.PostPacket(msg);
        // The main screen keeps a single chat window, so the old one is destroyed first.
        if (m_FriendWndControll.m_MainScreenControll.m_ChatWnd != null)
        {
            Destroy(m_FriendWndControll.m_MainScreenControll.m_ChatWnd.gameObject);
        }
        // The chat window is loaded from Resources and parented under this panel.
        m_FriendWndControll.m_MainScreenControll.m_ChatWnd = ((GameObject)Instantiate(Resources.Load("THSGUIEx/FriendWnd/ChatWnd"))).GetComponent<ChatWndControll>();
        m_FriendWndControll.m_MainScreenControll.m_ChatWnd.transform.parent = transform;
        m_FriendWndControll.m_MainScreenControll.m_ChatWnd.m_Owner.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(524).pString, data.pFriendName);
        // Must be set before the replay below, because AddMessage picks the bubble side by
        // comparing each sender with it.
        m_FriendWndControll.m_MainScreenControll.m_ChatWnd.m_pOwnerName = data.pFriendName;
        m_FriendWndControll.m_MainScreenControll.m_ChatWnd.m_FriendWndControll = m_FriendWndControll;
        // Replays stored mails addressed to the friend, in the enumeration order of
        // m_FriendMails.Values.
        foreach (var item in GData.PlayerParams.m_FriendMails.Values)
        {
            if (item.pReceiver == data.pFriendName)
            {
                m_FriendWndControll.m_MainScreenControll.m_ChatWnd.AddMessage(item);
            }
        }
    }
}
