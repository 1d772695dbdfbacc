/*
 * Runs the title and login flow as a task: it shows the title or character-creation window,
 * connects to the account server, logs in or creates a character, then moves to the map server and
 * hands over to MainTask. Each step posts a connect request to the network task and installs a
 * polling method in m_lateUpdateHandler, which LateUpdate runs every frame until the connection
 * succeeds or fails. On success the poller sends the step's request and switches to
 * D_ConnectedIDLE. Server replies arrive through HandleMessage and start the next step. Request
 * data sits in fields set before connecting, because it is read only once the connection is up.
 */
using System;
using System.Diagnostics;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;
using TELRELIN.Utils;
using UnityEngine;

namespace Oblefen.Tasks
{
    public class TitleTask : Task
    {
        /// <summary>
        /// Message ID whose Param is a ProtocolBase server reply; HandleMessage ignores all other
        /// IDs.
        /// </summary>
        public const int Message_Protocol         = 20000;

        /// <summary>
        /// Account and name are stored before connecting so the poller can build the request once
        /// connected.
        /// </summary>
        private string m_pAccount = String.Empty;
        private string m_pName    = String.Empty;

        /// <summary>
        /// Read by OnAddTask: true shows the title window, false logs in at once with the token
        /// already in GData.g_pToken.
        /// </summary>
        public bool IsFirstLogin = true;

        private string m_PPToken = String.Empty;

        private byte   m_cServant     = 0;
        private uint   m_uAdventurer  = 0;

        private CreateCharacterControll m_CreateCharacterControll = null;

        private TitleControll           m_TitleControll           = null;

        /// <summary>
        /// Current per-frame step of the connection state machine; null means nothing is polled.
        /// </summary>
        private delegateMethod m_lateUpdateHandler = null;

        private GameObject m_NowLoading  = null;
        /// <summary>
        /// Created by LoginWait; destroyed when the create-character window opens, or by an
        /// A2C_Note reply that arrives while the title window is gone, which also brings the title
        /// back.
        /// </summary>
        private GameObject m_LoginWaiting = null;

        public TitleTask(int priority)
            : base(TaskType.TitleTask, priority)
        {
            
        }
        public override void OnAddTask()
        {
            // Clears any handler left from an earlier run before the flow starts again.
            m_lateUpdateHandler = null;

            if (IsFirstLogin)
                ShowTitle();
            else
                TitleClick(GData.g_pToken);
        }

        public override void OnRelease()
        {
            m_lateUpdateHandler = null;
        }

        public override void LateUpdate()
        {
            if (null != m_lateUpdateHandler)
                m_lateUpdateHandler();
        }

        /// <summary>
        /// Unpacks the reply carried in Param and dispatches on its protocol ID; it always returns
        /// null.
        /// </summary>
        public override System.Object HandleMessage(Message msg)
        {
            int messageID = msg.ID;
            switch (messageID)
            {
                case Message_Protocol:
                    ProtocolBase protocol = msg.Param as ProtocolBase;
                    switch (protocol.ID)
                    {
                        case ProtocolID.M2C_MapLogin:
                            var Protocol_M2C_MapLogin = new M2C_MapLogin();
                            Protocol_M2C_MapLogin.Unpack(protocol.Data);
                            M2C_ResponseMapLogin(Protocol_M2C_MapLogin);
                            break;
                        case ProtocolID.A2C_EntryWorld:
                            var Protocol_A2C_EntryWorld = new A2C_EntryWorld();
                            Protocol_A2C_EntryWorld.Unpack(protocol.Data);
                            A2C_EntryWorld(Protocol_A2C_EntryWorld);
                            break;
                        case ProtocolID.A2C_NameRepeat:
                            A2C_NameRepeat Protocol_A2C_NameRepeat = new A2C_NameRepeat();
                            Protocol_A2C_NameRepeat.Unpack(protocol.Data);
                            if (m_NowLoading != null)
                                UnityEngine.Object.Destroy(m_NowLoading);
                            // Passes the repeat flag back to the create-character window; this
                            // reply comes after CheckNameRepeat.
                            m_CreateCharacterControll.Close(Protocol_A2C_NameRepeat.bIsRepeat);
                            break;
                        case ProtocolID.A2C_CreateCharacter:
                            A2C_CreateCharacter Protocol_A2C_CreateCharacter = new A2C_CreateCharacter();
                            Protocol_A2C_CreateCharacter.Unpack(protocol.Data);
                            // An empty account in the reply marks failure: strings 1017 and 612
                            // are shown, and both buttons run CreateAccountFail, which returns to
                            // the title.
                            if (Protocol_A2C_CreateCharacter.pAccount == string.Empty)
                            {
                                if (m_CreateCharacterControll != null)
                                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1017).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(612).pString, CreateAccountFail, CreateAccountFail);
                            }
                            else
                            {
                                // Without a token the new account is saved under "Account", so
                                // CreateOrLogin finds it next time; in both cases the task
                                // reconnects and logs in with it.
                                if (GData.g_pToken == string.Empty)
                                {
                                    PlayerPrefs.SetString("Account", Protocol_A2C_CreateCharacter.pAccount);
                                    m_pAccount = Protocol_A2C_CreateCharacter.pAccount;
                                    C2A_RequestConnect(1, Protocol_A2C_CreateCharacter.pAccount);
                                }
                                else
                                {
                                    m_pAccount = Protocol_A2C_CreateCharacter.pAccount;
                                    C2A_RequestConnect(1, Protocol_A2C_CreateCharacter.pAccount);
                                }
                            }
                            break;
                        case ProtocolID.A2C_Login:
                            // Both branches open the create-character window.
                            if (GData.g_pToken == string.Empty)
                                ShowCreateCharacterWnd();
                            else
                                ShowCreateCharacterWnd();
                            break;
                        case ProtocolID.A2C_Note:
                            var Protocol_A2C_Note = new A2C_Note();
                            Protocol_A2C_Note.Unpack(protocol.Data);

                            CommonAskWnd.Func CommonAskFunc = null;
                            // Note 208 is the same string ShowTitle shows on a protocol mismatch,
                            // so it gets the same handler on both buttons.
                            if (Protocol_A2C_Note.uNoteID == 208)
                                CommonAskFunc = OnProtocolVersionOK;

                            _STRINGDATA_ StringData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(Protocol_A2C_Note.uNoteID);
                            // When the note ID has no string but parameters exist, the format
                            // "{0}" shows just the first parameter; with neither, no window
                            // appears.
                            if (StringData != null || Protocol_A2C_Note.Params.Length > 0)
                                CommonAskWnd.CreateCommonAskWnd(
                                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, string.Format(StringData != null ? StringData.pString : "{0}", Protocol_A2C_Note.Params),
                                    CommonAskFunc, CommonAskFunc);
                            
                            // The waiting indicator together with no title window means login was
                            // in progress, so the task goes back to the title.
                            if (m_LoginWaiting != null && m_TitleControll == null)
                            {
                                UnityEngine.Object.Destroy(m_LoginWaiting);
                                ShowTitle();
                            }
                            break;
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Poller used after C2A_RequestConnect: once connected it sends the account login.
        /// </summary>
        private void D_ConnectingIDLE()
        {
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                    break;
                case ConnectStatus.Connected:
                    C2A_Login();
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_lateUpdateHandler = null;
                    // On a failed or dropped connection while the patcher reports maintenance
                    // (m_nIsMaintain == 1), it shows string 247; either button kills the process.
                    if (GData.m_PatcherMainObject != null && GData.m_PatcherMainObject.m_nIsMaintain == 1)
                        CommonAskWnd.CreateCommonAskWnd(String.Empty, _GAMEDATA_<UInt32, _STRINGDATA_>.GetData(247).pString, OnIsMaintain, OnIsMaintain);
                    break;
            }
        }

        /// <summary>
        /// Waits after a request has gone out; the reply comes through HandleMessage, so this only
        /// stops polling when the connection fails or drops.
        /// </summary>
        private void D_ConnectedIDLE()
        {
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                case ConnectStatus.Connected:
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_lateUpdateHandler = null;
                    break;
            }
        }

        private void D_NameRepeatConnectingIDLE()
        {
            // Poller used after CheckNameRepeat: once connected it sends the stored name for the
            // repeat check.
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                    break;
                case ConnectStatus.Connected:
                    C2A_NameRepeat();
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_lateUpdateHandler = null;
                    break;
            }
        }

        private void D_CreateConnectingIDLE()
        {
            // Poller used after CreateCharacter: once connected it sends the creation request
            // built from the stored fields.
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                    break;
                case ConnectStatus.Connected:
                    C2A_CreateCharacter();
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_lateUpdateHandler = null;
                    break;
            }
        }

        private void D_ConnectingMapIDLE()
        {
            // Poller used after ReadDataFromXMLIdle: once connected to the map server it sends the
            // map login.
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                    break;
                case ConnectStatus.Connected:
                    C2M_RequestMapLogin();
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_lateUpdateHandler = null;
                    break;
            }
        }

        private void D_PPTokenConnectingIDLE()
        {
            // Poller used after RequestPPData; on Connected it sends nothing and stays installed,
            // so it keeps polling until the connection fails or drops.
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                    break;
                case ConnectStatus.Connected:
                    break;
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    m_lateUpdateHandler = null;
                    break;
            }
        }

        /// <summary>
        /// Every connect request takes its address from the static TitleControll.m_ConnectionData
        /// and passes 3f as the last argument; cServerID is not read.
        /// </summary>
        public void C2A_RequestConnect(byte cServerID, string pAccount)
        {
            m_pAccount = pAccount;

            GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP, TitleControll.m_ConnectionData.wPort, 3f));
            // Polling starts in the same call, so the next LateUpdate already watches the
            // connection status.
            m_lateUpdateHandler = D_ConnectingIDLE;
        }

        public void CheckNameRepeat(byte cServerID, string pName)
        {
            m_pName = pName;

            GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP, TitleControll.m_ConnectionData.wPort, 3f));
            m_lateUpdateHandler = D_NameRepeatConnectingIDLE;
        }

        private void C2A_NameRepeat()
        {
            C2A_NameRepeat ProtocolNameRepeat = new C2A_NameRepeat();
            ProtocolNameRepeat.pName = m_pName;
            GData.PostMessage(TaskType.NetworkTask, 20005, ProtocolNameRepeat);

            // Every request sender switches to D_ConnectedIDLE so it does not resend on later
            // frames.
            m_lateUpdateHandler = D_ConnectedIDLE;
        }

        public void CreateCharacter(byte cServerID, string pName, byte cServant, uint uAdventurer)
        {
            m_pName       = pName;
            m_cServant    = cServant;
            m_uAdventurer = uAdventurer;

            GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP, TitleControll.m_ConnectionData.wPort, 3f));
            m_lateUpdateHandler = D_CreateConnectingIDLE;
        }

        private void C2A_CreateCharacter()
        {
            C2A_CreateCharacter ProtocolCreateCharacter = new C2A_CreateCharacter();
            
            // The account comes from stored preferences, which is empty until a created account
            // has been saved there.
            ProtocolCreateCharacter.pAccount    = PlayerPrefs.GetString("Account", String.Empty);
            ProtocolCreateCharacter.pName       = m_pName;
            ProtocolCreateCharacter.cServant    = m_cServant;
            ProtocolCreateCharacter.uAdventurerID = m_uAdventurer;

            if (GData.g_pToken == string.Empty)
            {
                ProtocolCreateCharacter.pToken = GData.g_pLinkAccount;
            }
            else
            {
                // The part of the token before the first '_' picks the prefix put in front of
                // g_pLinkAccount: "tw_x" gives "tw_" + link account, and an unknown prefix or a
                // token with no '_' gives "gl_".
                string[] parsetoken = GData.g_pToken.Split(new char[] { '_' });

                if (parsetoken[0] == "fb")
                    ProtocolCreateCharacter.pToken = "fb_" + GData.g_pLinkAccount;
                else if (parsetoken[0] == "tw")
                    ProtocolCreateCharacter.pToken = "tw_" + GData.g_pLinkAccount;
                else if (parsetoken[0] == "pp")
                {
                    ProtocolCreateCharacter.pToken = "pp_" + GData.g_pLinkAccount;
                    // Only the pp path replaces the stored account with the one given to
                    // C2A_RequestConnect.
                    ProtocolCreateCharacter.pAccount = m_pAccount;
                }
                else
                    ProtocolCreateCharacter.pToken = "gl_" + GData.g_pLinkAccount;

            }

            GData.PostMessage(TaskType.NetworkTask, 20005, ProtocolCreateCharacter);

            m_lateUpdateHandler = D_ConnectedIDLE;
        }

        private void C2A_Login()
        {
            C2A_Login Protocol_C2A_Login = new C2A_Login();
            Protocol_C2A_Login.pAccount = m_pAccount;
            // Same constant that ShowTitle compares against the patcher's protocol version.
            Protocol_C2A_Login.uVersion = 866883097;
            GData.PostMessage(TaskType.NetworkTask, 20005, Protocol_C2A_Login);

            m_lateUpdateHandler = D_ConnectedIDLE;
        }

        private void A2C_EntryWorld(A2C_EntryWorld protocol)
        {
            // A nonzero port hands over to the map server; the account connection is closed first
            // with CMD_Disconnect.
            if (protocol.wPort != 0) /// 0이면? 서버 접속 소켓 생성 불가
            {
                GData.PostMessage(TaskType.NetworkTask, 20005, new CMD_Disconnect());
                C2M_RequestConnect(protocol.login_id, protocol.pIP, protocol.wPort);
            }
            else
            {
                // With port 0 it posts message 20002, the same one sent on a failed map login, and
                // stops polling.
                GData.PostMessage(TaskType.NetworkTask, 20002, null);
                m_lateUpdateHandler = null;
            }

        }

        public void C2M_RequestConnect(long login_id, string pIP, ushort wPort)
        {
            // The login ID is stored in PlayerParams so C2M_RequestMapLogin can send it after the
            // connection is up.
            GData.PlayerParams.m_lLoginID = login_id;
            // The map connect message is parked in NetworkTask's static field instead of being
            // posted, so connecting waits for ReadDataFromXMLIdle.
            NetworkTask.m_MapConnectionMsg = new MessageObject_ConnectServer(pIP, wPort, 3f);
            m_lateUpdateHandler = ReadDataFromXMLIdle;
        }

        void ReadDataFromXMLIdle()
        {
            // Holds the map connect back while the patcher's settings thread is still running;
            // with no patcher object it connects on the first frame.
            if(GData.m_PatcherMainObject != null && GData.m_PatcherMainObject.m_LoadSettingThread != null && GData.m_PatcherMainObject.m_LoadSettingThread.IsAlive)
                return;

            GData.PostMessage(TaskType.NetworkTask, 20001, NetworkTask.m_MapConnectionMsg);
            m_lateUpdateHandler = D_ConnectingMapIDLE;
        }

        private void C2M_RequestMapLogin()
        {
            var Protocol_C2M_MapLogin = new C2M_MapLogin();
            Protocol_C2M_MapLogin.login_id = GData.PlayerParams.m_lLoginID;
            // Unlike the account requests, the map login goes straight through
            // NetworkTask.PostPacket.
            NetworkTask.PostPacket(Protocol_C2M_MapLogin);
            m_lateUpdateHandler = D_ConnectedIDLE;
        }

        private void M2C_ResponseMapLogin(M2C_MapLogin protocol)
        {
            if (protocol.is_succeeded)
            {
                // MainTask is added with priority 50 only when none exists, so logging in again
                // does not add a second one.
                if (GData.GetTask(TaskType.MainTask) == null)
                    GData.AddTask(new MainTask(50));

                var Protocol_C2M_RequestSelfData = new C2M_RequestSelfData();
                NetworkTask.PostPacket(Protocol_C2M_RequestSelfData);

                // The release only marks the task; the scheduler removes it at the end of its
                // LateUpdate and calls OnRelease, which also clears the handler.
                GData.ReleaseTask(this);
                m_lateUpdateHandler = null;
            }
            else
            {
                UnityEngine.Debug.Log("Map login failed");
                GData.PostMessage(TaskType.NetworkTask, 20002, null);
                m_lateUpdateHandler = null;
            }
        }

        private void CreateOrLogin()
        {
            CreateOrLogin(string.Empty);
        }

        /// <summary>
        /// With no token, it logs in with the account saved in preferences, or opens character
        /// creation if none is saved; with a token, the token itself is the account.
        /// </summary>
        private void CreateOrLogin(string pToken)
        {
            string pAccount = string.Empty;
            if (pToken == string.Empty)
            {
                pAccount = PlayerPrefs.GetString("Account", String.Empty);
                if (pAccount == string.Empty)
                    ShowCreateCharacterWnd();
                else
                    C2A_RequestConnect(1, pAccount);
            }
            else
            {
                pAccount = pToken;
                C2A_RequestConnect(1, pAccount);
            }
        }

        private void ShowTitle()
        { 
            /// 타이틀 UI 표시
            GameObject TempTitleWnd = UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/TitleWnd/TitleWnd")) as GameObject;
            // If the main panel or the prefab instance is missing, the window is not parented and
            // m_TitleControll is left unchanged.
            if (GData.m_MainPanel != null && TempTitleWnd != null)
            {
                TempTitleWnd.transform.parent  = GData.m_MainPanel.transform;
                m_TitleControll = TempTitleWnd.GetComponent<TitleControll>();
                m_TitleControll.m_TitleTask    = this;
            }

            // The constant is formatted as lowercase hex through the ProtocolID enum and compared
            // with the patcher's string. On a mismatch string 208 is shown, and either button runs
            // OnProtocolVersionOK.
            if (GData.m_PatcherMainObject != null && ((ProtocolID)866883097).ToString("x").ToLower() != GData.m_PatcherMainObject.m_ProtocolVersion)
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(208).pString, OnProtocolVersionOK, OnProtocolVersionOK);

            }
        }

        private bool OnIsMaintain()
        {
            Process.GetCurrentProcess().Kill();

            return true;
        }

        private bool OnProtocolVersionOK()
        {
            // With an empty URL it returns without leaving. That check reads index 0 for TW_NEW
            // and 1 otherwise, while the opened URL uses 0 for TW_NEW, 2 for JP and JP_TEST, and 1
            // for the rest.
            if (Native.GetExecutableURL(GData.g_ServerType == GData.SERVERTYPE.TW_NEW ? 0 : 1) == String.Empty)
                return true;

            if (GData.g_ServerType == GData.SERVERTYPE.TW_NEW)
                Application.OpenURL(Native.GetExecutableURL(0));
            else if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
                Application.OpenURL(Native.GetExecutableURL(2));
            else
                Application.OpenURL(Native.GetExecutableURL(1));

            // After opening the page, the process ends here.
            Process.GetCurrentProcess().Kill();

            return true;
        }

        private void ShowCreateCharacterWnd()
        {
            if (m_LoginWaiting != null)
                UnityEngine.Object.Destroy(m_LoginWaiting);

            GameObject TempCreateCharacterWnd;
            // The JP window is used for JP, JP_TEST, and LOCAL with the LOCAL_JP or
            // LOCAL_JP_COSMOS settings; both branches wire the control to this task the same way.
            if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST ||
                (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP) ||
                (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS))
            {
                TempCreateCharacterWnd = UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/CreateCharacterWnd/CreateCharacterWndJP")) as GameObject;
                if (GData.m_MainPanel != null && TempCreateCharacterWnd != null)
                {
                    TempCreateCharacterWnd.transform.parent = GData.m_MainPanel.transform;
                    m_CreateCharacterControll = TempCreateCharacterWnd.GetComponent<CreateCharacterControll>();
                    m_CreateCharacterControll.m_TitleTask = this;
                }
            }
            else
            {
                TempCreateCharacterWnd = UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/CreateCharacterWnd/CreateCharacterWnd")) as GameObject;
                if (GData.m_MainPanel != null && TempCreateCharacterWnd != null)
                {
                    TempCreateCharacterWnd.transform.parent = GData.m_MainPanel.transform;
                    m_CreateCharacterControll = TempCreateCharacterWnd.GetComponent<CreateCharacterControll>();
                    m_CreateCharacterControll.m_TitleTask = this;
                }
            }
        }

        public void LoginWait()
        {
            // The indicator is created only once, but it is reparented to the main panel on every
            // call.
            if (m_LoginWaiting == null)
                m_LoginWaiting = UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/TitleWnd/LoginWaiting")) as GameObject;

            if (GData.m_MainPanel != null)
                m_LoginWaiting.transform.parent = GData.m_MainPanel.transform;
        }

        public void TitleClick()
        {
            TitleClick(string.Empty);
        }

        public void TitleClick(string pToken)
        {
            // The token is stored globally before logging in, because HandleMessage and
            // C2A_CreateCharacter read GData.g_pToken instead of the argument.
            GData.g_pToken = pToken;

            CreateOrLogin(pToken);

            // The title window is destroyed after CreateOrLogin, which may already have opened the
            // create-character window.
            if (m_TitleControll != null)
            {
                UnityEngine.Object.Destroy(m_TitleControll.gameObject);
                m_TitleControll = null;
            }
        }

        bool CreateAccountFail()
        {
            // Destroys the create-character window and reopens the title; returns true for
            // CommonAskWnd.
            if (m_CreateCharacterControll != null)
                UnityEngine.Object.Destroy(m_CreateCharacterControll.gameObject);

            m_CreateCharacterControll = null;
            ShowTitle();

            return true;
        }

        /// <summary>
        /// Stores the token and connects with the same address as the other requests;
        /// D_PPTokenConnectingIDLE then watches the connection.
        /// </summary>
        public void RequestPPData(string pPPToken)
        {
            m_PPToken = pPPToken;

            GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP, TitleControll.m_ConnectionData.wPort, 3f));
            m_lateUpdateHandler = D_PPTokenConnectingIDLE;
        }

        private void C2A_GetPPData()
        {
            
        }
    }
}
