/*
 * Runs a task that owns one TCP connection to the game server, sends outgoing packets over it and
 * hands each incoming packet to a handler chosen by its protocol ID. Outgoing packets arrive as
 * task message 1 through PostPacket. GlobalMessage_SendPacket either sends a packet at once or,
 * when the link is not usable or points at a different address than m_MapConnectionMsg, queues it
 * in m_Protocols, posts a reconnect message and shows a loading overlay. The reconnect message
 * builds a fresh TcpEndPoint, wires its events and makes LateUpdate poll it through NormalUpdate.
 * Queued packets are resent once the server accepts a map login or a reconnect, and incoming bytes
 * flow OnRecvBinary → RecvBinary → DeliveryPacket.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Debug.Loggers;
using TELRELIN.Tasks.Base;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;

namespace TELRELIN.NetworkTasks
{
	public class NetworkTask : Task
	{
		/// <summary>
		/// Message IDs handled in HandleMessage. Callers post them with GData.PostMessage to
		/// TaskType.NetworkTask. ID 1, the normal send path used by PostPacket, has no named
		/// constant.
		/// </summary>
		public const int MessageHandle_Reconnect = 20001;
		public const int MessageHandle_ResetConnect	= 20002;
		public const int MessageHandle_Disconnect = 20003;
		public const int MessageHandle_ReconnectTimeout	= 20004;
		public const int MessageHandle_SendPacketAccount = 20005;
		
		/// <summary>
		/// Current endpoint. It is null until the first MessageHandle_Reconnect, and the Reconnect
		/// and ResetConnect cases replace it with a new object instead of reusing it. The
		/// SendPacketAccount, ResetConnect and Disconnect cases dereference it without a check, so
		/// one of those two cases must have run first.
		/// </summary>
		TcpEndPoint net = null;
		/// <summary>
		/// Packets whose send was refused, kept in arrival order. They are resent and cleared after
		/// a successful M2C_MapLogin or an accepted M2C_Reconnect, and dropped by
		/// MessageHandle_ReconnectTimeout.
		/// </summary>
		private List<ProtocolBase> m_Protocols = new List<ProtocolBase>();

		/// <summary>
		/// The status is IDLE after construction and Connecting once a reconnect starts. It becomes
		/// Connected on a successful OnConnect or an accepted M2C_Reconnect, FailedConnect on a
		/// connect failure, and DisConnected on the disconnect event. GlobalMessage_SendPacket
		/// sends directly only while the status is Connected.
		/// </summary>
		public ConnectStatus ConnectStatus { get; private set; }
		/// <summary>
		/// Static address and port that outgoing packets must use, shared by all instances. It is
		/// also the payload of the reconnect message that GlobalMessage_SendPacket posts.
		/// </summary>
		public static MessageObject_ConnectServer m_MapConnectionMsg = null;

		delegate void delegateOnCycle();
		/// <summary>
		/// Per-call hook run from LateUpdate. It stays null until a reconnect assigns NormalUpdate,
		/// so the endpoint is not polled before the first connection attempt.
		/// </summary>
		delegateOnCycle OnCycle = null;
		
		/// <summary>
		/// Loading overlay shown while a request waits. GlobalMessage_SendPacket creates it.
		/// DeliveryPacket destroys it on most replies, and MessageHandle_ReconnectTimeout also
		/// destroys it.
		/// </summary>
		public NowLoading m_NowLoading = null;
		/// <summary>
		/// The priority goes to the base task. The task starts IDLE with nothing to poll.
		/// </summary>
		public NetworkTask (int priority)
			:base(TaskType.NetworkTask ,priority)
		{
			OnCycle = null;
			ConnectStatus = ConnectStatus.IDLE;
		}
		
		/// <summary>
		/// Runs OnCycle when it is set. After a reconnect this means one net.Think per LateUpdate
		/// call.
		/// </summary>
		public override void LateUpdate ()
		{
			if (OnCycle != null)
			{
				OnCycle ();
			}
		}
		
		/// <summary>
		/// Connected handler wired to each endpoint created by the Reconnect case. OK marks the
		/// link usable. Every other result marks a failure.
		/// </summary>
		public void OnConnect (object sender, ConnectedEventArgs e)
		{
			UnityLogger.Instance.Notice ("OnConnect:"+e.result);
			
			switch (e.result)
			{
				case ConnectedResult.OK:
				{
					// 接続突破
					ConnectStatus = ConnectStatus.Connected;
					break;
				}
				
				// The listed failure results fall through into default together, so any result
				// other than OK, including values not listed, gives FailedConnect. No retry is
				// started here.
				case ConnectedResult.Failed:
				case ConnectedResult.ConnectionTimeout:
				case ConnectedResult.InternalError:
				default:
				{
					ConnectStatus = ConnectStatus.FailedConnect;
					break;
				}
			}
		}
		
		/// <summary>
		/// GlobalMessage_SendPacket attaches this handler in place of OnConnect after a send fails.
		/// On OK it does not set Connected. It asks the server to resume the session with
		/// C2M_Reconnect, and the status becomes Connected only when M2C_Reconnect accepts. On any
		/// failure it replaces the title task.
		/// </summary>
		public void OnReconnect (object sender, ConnectedEventArgs e)
		{
			switch (e.result)
			{
				case ConnectedResult.OK:
				{
					C2M_Reconnect reconnectCls = new C2M_Reconnect();
					// The stored login ID tells the server which session to resume.
					reconnectCls.login_id = GData.PlayerParams.m_lLoginID;
					reconnectCls.Pack();
					net.SendProtocol(reconnectCls);
					break;
				}
				
				case ConnectedResult.Failed:
				case ConnectedResult.ConnectionTimeout:
				case ConnectedResult.InternalError:
				default:
				{
					ConnectStatus = ConnectStatus.FailedConnect;
					// Release comes before Add, so the old title task is gone before a new one
					// with priority 50 and IsFirstLogin false is added. M2C_Reconnect repeats
					// these steps on a refused reconnect.
					GData.ReleaseTask(TaskType.TitleTask);
					TitleTask taskTitle = new TitleTask( 50 );
					taskTitle.IsFirstLogin = false;
					GData.AddTask( taskTitle );
					break;
				}
			}
		}

		/// <summary>
		/// Server answer to C2M_Reconnect. A refusal replaces the title task. An acceptance flushes
		/// the queue only if a reconnect is still pending. Then, on every acceptance, new_mail goes
		/// to the main task. Example: status Connecting with 3 queued packets gives 3 sends, the
		/// overlay limit set to 10 s, an empty queue, then the mail update. With status already
		/// Connected the queue is left as it is, but the mail is still forwarded.
		/// </summary>
		private void M2C_Reconnect(ProtocolBase protocol , MainTask main)
		{					
			M2C_Reconnect reconnectCls = new M2C_Reconnect();
			reconnectCls.Unpack(protocol.Data);
			if (!reconnectCls.success)
			{
				GData.ReleaseTask(TaskType.TitleTask);
				TitleTask taskTitle = new TitleTask(50);
				taskTitle.IsFirstLogin = false;
				GData.AddTask(taskTitle);
			}
			else
			{
				// Only a pending reconnect flushes the queue. Once Connected, a later acceptance
				// does not resend or clear m_Protocols.
				if (ConnectStatus == ConnectStatus.Connecting)
				{
					ConnectStatus = ConnectStatus.Connected;
					foreach(ProtocolBase protocolbase in m_Protocols)
					{
						net.SendProtocol(protocolbase);
					}
					
					// The limit is raised to 10 s only when something was resent, to allow time
					// for the replies to those packets.
					if (m_NowLoading != null && m_Protocols.Count > 0)
					{
						m_NowLoading.SetMaxTime(10.0f);
					}
					// The list is cleared after the loop, not inside it, because changing a List
					// during foreach throws. Clearing keeps the same packets from being sent again
					// on the next flush.
					m_Protocols.Clear();
				}
			}
			
			// This check sits outside the Connecting check, so mail is forwarded on every accepted
			// reconnect whatever the status was.
			if (reconnectCls.success)
			{
				if (main != null)
				{
					main.M2C_ReadMail(reconnectCls.new_mail);
				}
			}
		}
		
		/// <summary>
		/// Only records the state and logs. No reconnect starts here; the next send attempt starts
		/// one when it finds the status is not Connected.
		/// </summary>
		public void OnDisconnect (object sender, DisconnectedEventArgs e)
		{
			UnityLogger.Instance.Notice ("disconnected from server");
			
			ConnectStatus = ConnectStatus.DisConnected;
		}
		
		public void OnRecvBinary (object sender, BinaryReceivedEventArgs e)
		{
			RecvBinary (e.binary);
		}
		
		/// <summary>
		/// Wraps the raw bytes without copying the array. The ID is read from the buffer, and Data
		/// keeps the whole array that the ID was read from, so each handler unpacks from the same
		/// bytes.
		/// </summary>
		public void RecvBinary(byte[] binary)
		{
			ProtocolBase protocolBase = new ProtocolBase ();
			protocolBase.ID = ProtocolBase.UnpackProtocolID (binary);
			protocolBase.Data = binary;

			DeliveryPacket(ref protocolBase);	
		}
		
		/// <summary>
		/// Logs a fixed text. Status, queue and endpoint stay unchanged.
		/// </summary>
		public void OnException (object sender, ExceptionEventArgs e)
		{
			UnityLogger.Instance.Notice ("network task: error");
		}
		
		/// <summary>
		/// Polling step installed as OnCycle. The Reconnect, ResetConnect and Disconnect cases also
		/// call net.Think once right after CloseConnect.
		/// </summary>
		void NormalUpdate ()
		{
			net.Think ();
		}

		/// <summary>
		/// Walks the conditions in order, and the first one that matches decides. The packet is
		/// refused when there is no endpoint, when the endpoint's address or port differs from
		/// m_MapConnectionMsg, when the status is not Connected, or when the send returns
		/// BUFFERFULL or SOCKET_ERROR. Example: status Connecting means queued without a send
		/// attempt. A refused packet triggers a reconnect to m_MapConnectionMsg.
		/// </summary>
		void GlobalMessage_SendPacket (ProtocolBase protocol)
		{
			bool bErrer = false;
			NetworkError nRet = NetworkError.SUCCESS;
			// While no target is set, bErrer stays false: the packet is neither sent nor queued
			// and no reconnect is posted. The overlay below is still created.
			if (m_MapConnectionMsg == null)
			{
				bErrer = false;
			}
			else if (net == null)
			{
				bErrer = true;
			}
			else if ((net.m_RemoteConnectingIP != m_MapConnectionMsg.ipaddress) || (net.m_RemoteConnectingPort != m_MapConnectionMsg.port))
			{
				bErrer = true;;
			}
			else if (ConnectStatus != ConnectStatus.Connected)
			{
				bErrer = true;
			}
			else if ((nRet = net.SendProtocol(protocol)) == NetworkError.BUFFERFULL)
			{
				bErrer = true;
			}
			else if (nRet == NetworkError.SOCKET_ERROR)
			{
				bErrer = true;
			}
			else
			{
				bErrer = false;
			}
			
			// Appending keeps refused packets in send order for the later flush.
			if (bErrer)
			{
				m_Protocols.Add(protocol);
			}
			
			// Posts the reconnect with m_MapConnectionMsg as its data. It then detaches OnConnect
			// from the current endpoint and attaches OnReconnect, so that endpoint's connect
			// result sends C2M_Reconnect instead of setting Connected.
			if (bErrer && m_MapConnectionMsg != null)
			{
				GData.PostMessage (TaskType.NetworkTask, MessageHandle_Reconnect, m_MapConnectionMsg);
				net.Connected -= new EventHandler<ConnectedEventArgs> (OnConnect);
				net.Connected += new EventHandler<ConnectedEventArgs> (OnReconnect);
			}
			
			// The overlay is created whenever none exists, whether or not the send succeeded. Each
			// request therefore shows it until a reply or a timeout message removes it.
			if (m_NowLoading == null)
			{
				// CN_TEST, CN, or LOCAL with the LOCAL_CN setting selects the CN prefab. Every
				// other combination uses the default one.
				if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
				{
					m_NowLoading = ((GameObject)(GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoadingCN")) as GameObject)).GetComponent<NowLoading>();
				}
				else
				{
					m_NowLoading = ((GameObject)(GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoading")) as GameObject)).GetComponent<NowLoading>();
				}
				
				// The overlay is parented and activated only when a main panel exists; otherwise
				// it keeps the prefab's own parent and active state.
				if( GData.m_MainPanel != null )
				{
					m_NowLoading.transform.parent = GData.m_MainPanel.transform;
					m_NowLoading.gameObject.SetActive(true);
				}
				
				// Starts with a 5 s limit. A reconnect later replaces it with timeout + 0.5, and a
				// flush replaces it with 10. The percent display is off and the text empty.
				// m_Coroutine is given the name ReconnectTimeout, the same word used in
				// MessageHandle_ReconnectTimeout.
				m_NowLoading.SetMaxTime(5.0f);
				m_NowLoading.m_ShowPercent = false;
				m_NowLoading.m_Text.text = string.Empty;
				m_NowLoading.m_Coroutine = "ReconnectTimeout";
			}
		}
		
		/// <summary>
		/// Does nothing when no endpoint exists. Reconnect and ResetConnect set the flag to false
		/// on each new endpoint, so it must be set again after either one.
		/// </summary>
		public void SetPingPong(bool b)
		{
			if (net != null)
				net.m_bPingPong = b;
		}
		
		/// <summary>
		/// Returns null for every message. ID 1 takes the checked send path that can queue.
		/// MessageHandle_SendPacketAccount sends directly, with no status check and no queueing.
		/// IDs not listed are ignored.
		/// </summary>
		public override object HandleMessage (Message msg)
		{
			switch (msg.ID)
			{
				case 1:
				{
					GlobalMessage_SendPacket((ProtocolBase)msg.Param);
					break;
				}
				
				case MessageHandle_SendPacketAccount:
				{
					net.SendProtocol((ProtocolBase)msg.Param);
					break;
				}
				
				// Closes the old endpoint and runs one Think before dropping it. The new endpoint
				// gets all four handlers, with OnConnect for Connected. The timeout is in seconds
				// and is converted to milliseconds, so 2.5 gives 2500 for StartConnect and an
				// overlay limit of 3.0 s.
				case MessageHandle_Reconnect:
				{
					if(net != null)
					{
						net.CloseConnect();
						net.Think();
					}
					net = new TcpEndPoint();
					net.Connected += new EventHandler<ConnectedEventArgs>(OnConnect);
					net.BinaryReceived += new EventHandler<BinaryReceivedEventArgs>(OnRecvBinary);
					net.Excepted += new EventHandler<ExceptionEventArgs>(OnException);
					net.Disconnected += new EventHandler<DisconnectedEventArgs>(OnDisconnect);
					
					MessageObject_ConnectServer data = (MessageObject_ConnectServer)msg.Param;
					// Connecting is set before StartConnect, so any send made while connecting is
					// queued, not written.
					ConnectStatus = ConnectStatus.Connecting;
					net.StartConnect(data.ipaddress, data.port, (int)(data.timeout * 1000));
					net.m_bPingPong = false;
					
					// Polling starts here and stays installed through later Reset and Disconnect
					// messages.
					OnCycle =  NormalUpdate;
					if (m_NowLoading != null)
					{
						m_NowLoading.SetMaxTime(data.timeout + 0.5f);
					}
					break;
				}
				
				// Rebuilds the endpoint like a reconnect but never calls StartConnect.
				// ConnectStatus, OnCycle and m_Protocols are left unchanged, so the new endpoint
				// is polled without being connected. M2C_NoticeVerUp posts this message.
				case MessageHandle_ResetConnect:
				{
					net.CloseConnect();
					net.Think();
					
					net = new TcpEndPoint();
					net.Connected += new EventHandler<ConnectedEventArgs>(OnConnect);
					net.BinaryReceived += new EventHandler<BinaryReceivedEventArgs>(OnRecvBinary);
					net.Excepted += new EventHandler<ExceptionEventArgs>(OnException);
					net.Disconnected += new EventHandler<DisconnectedEventArgs>(OnDisconnect);
					net.m_bPingPong = false;
					break;
				}
				
				// Closes the endpoint and runs one Think but keeps the object. ConnectStatus is
				// not set here.
				case MessageHandle_Disconnect:
				{
					net.CloseConnect();
					net.Think();
					break;
				}
				
				// Gives up on the pending work: it drops all queued packets and removes the
				// overlay. The endpoint and status are left as they are.
				case MessageHandle_ReconnectTimeout:
				{
					if(msg != null)
					{
						m_Protocols.Clear();	
					}
					
					if (m_NowLoading != null)
					{
						GameObject.Destroy(m_NowLoading.gameObject);
						m_NowLoading = null;
					}
					break;
				}
				
				default:
				{
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Static entry for sending: posts message 1 to the network task and returns whatever
		/// PostMessage returns.
		/// </summary>
		static public object PostPacket(ProtocolBase protocolBase)
		{
			return PostPacket(protocolBase, null);
		}

		/// <summary>
		/// The target is stored on the overlay only if the task has one at this moment.
		/// DeliveryPacket then calls OnTimeout on it when an M2C_Note arrives.
		/// </summary>
		static public object PostPacket(ProtocolBase protocolBase, MonoBehaviour target)
		{
			object ret = GData.PostMessage (TaskType.NetworkTask, 1, protocolBase);
			if (target != null)
			{
				NetworkTask task = GData.GetTask (TaskType.NetworkTask) as NetworkTask;
				if (task != null)
				{
					if (task.m_NowLoading != null)
					{
						task.m_NowLoading.m_Target = target;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Runs in two stages. First the overlay: the replies listed in the first switch keep it,
		/// and any other ID destroys it. Second, the ID picks a handler. Example: an M2C_Note while
		/// an overlay with a target exists gives the target OnTimeout, destroys the overlay, then
		/// calls MainTask.M2C_Note.
		/// </summary>
		private void DeliveryPacket(ref ProtocolBase protocolBase)
		{
			if (m_NowLoading != null)
			{
				switch (protocolBase.ID)
				{
					// 以下のメッセージのみ、NowLoadingを撤去しない
					case (ProtocolID)ProtocolID.M2C_SelfData:
					case (ProtocolID)ProtocolID.M2C_MapLogin:
					case (ProtocolID)ProtocolID.M2C_Reconnect:
					// These two numeric IDs also appear in the list forwarded to the title task
					// further down.
					case unchecked((ProtocolID)(-873534990)):
					case unchecked((ProtocolID)(-1868736582)):
					{
						break;
					}
					
					default:
					{
						if (m_NowLoading.m_Target != null)
						{
							if (protocolBase.ID == (ProtocolID)ProtocolID.M2C_Note)
							{
								// Unity's SendMessage calls a method named OnTimeout on the
								// target's GameObject. This happens before the overlay is
								// destroyed.
								m_NowLoading.m_Target.SendMessage ("OnTimeout");
							}
						}
						GameObject.Destroy(m_NowLoading.gameObject);
						m_NowLoading = null;
						break;
					}
				}
			}
			
			// The main task is looked up once per packet. When it is absent, every MainTask-routed
			// packet is dropped without a log entry.
			MainTask main = GData.GetTask(TaskType.MainTask) as MainTask;
			switch (protocolBase.ID)
			{
				// From here on, most cases pass the undecoded ProtocolBase to the MainTask method
				// with the same name. Parsing happens in those methods.
				case (ProtocolID)ProtocolID.M2C_CreateCharacterResult:
				{
					if (main != null)
					{
						main.M2C_CreateCharacterResult(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SelfData:
				{
					if (main != null)
					{
						main.M2C_SelfData(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ResponseChannelSpeak:
				{
					if (main != null)
					{
						main.M2C_ResponseChannelSpeak(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Resources:
				{
					if (main != null)
					{
						main.M2C_Resources(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SkipBattle:
				{
					if (main != null)
					{
						main.M2C_SkipBattle(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Note:
				{
					if (main != null)
					{
						main.M2C_Note(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Heros:
				{
					if (main != null)
					{
						main.M2C_Heros(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_HeroSelToAdv:
				{
					if (main != null)
					{
						main.M2C_HeroSelToAdv(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_FireHero:
				{
					if (main != null)
					{
						main.M2C_FireHero(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_StatusRebuildHero:
				{
					if (main != null)
					{
						main.M2C_StatusRebuildHero(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_QuestStatus:
				{
					if (main != null)
					{
						main.M2C_QuestStatus(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_MapLogin:
				{
					// On success this flushes the queue the same way M2C_Reconnect does, but
					// without checking the status. Success or not, the packet then goes to the
					// title task as message 20000 through GData.SendMessage. The numeric-ID list
					// below uses PostMessage instead.
					M2C_MapLogin mapLoginCls = new M2C_MapLogin();
					mapLoginCls.Unpack(protocolBase.Data);
					if(mapLoginCls.is_succeeded)
					{
						foreach(ProtocolBase protocol in m_Protocols)
						{
							net.SendProtocol(protocol);
						}
					
						if (m_NowLoading != null && m_Protocols.Count > 0)
						{
							m_NowLoading.SetMaxTime(10.0f);
						}
						m_Protocols.Clear();
					}
					GData.SendMessage(TaskType.TitleTask, 20000, protocolBase);
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_CreateBattle:
				{
					if (main != null)
					{
						main.M2C_CreateBattle(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_BattleFinish:
				{
					if (main != null)
					{
						main.M2C_BattleFinish(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Reconnect:
				{
					M2C_Reconnect(protocolBase, main);
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_CheckReceiverEx:
				{
					if (main != null)
					{
						main.M2C_CheckReceiverEx(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_CheckReceiver:
				{
					if (main != null)
					{
						main.M2C_CheckReceiver(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_UpdatePlayerAcheivement:
				{
					if (main != null)
					{
						main.M2C_UpdatePlayerAcheivement(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ItemReinforce:
				{
					if (main != null)
					{
						main.M2C_ItemReinforce(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Government:
				{
					if (main != null)
					{
						main.M2C_Government(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_FriendIDSearch:
				{
					if (main != null)
					{
						main.M2C_FriendIDSearch(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_AddFriendApply:
				{
					if (main != null)
					{
						main.M2C_AddFriendApply(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_CheckAdd:
				{
					if (main != null)
					{
						main.M2C_CheckAdd(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_DelFriend:
				{
					if (main != null)
					{
						main.M2C_DelFriend(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_EnergyResume:
				{
					if (main != null)
					{
						main.M2C_EnergyResume(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_FenceExpand:
				{
					if (main != null)
					{
						main.M2C_FenceExpand(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_RequestFriendInfo:
				{
					if (main != null)
					{
						main.M2C_RequestFriendInfo(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_RequestMember:
				{
					if (main != null)
					{
						main.M2C_RequestMember(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_RequestTerritory:
				{
					if (main != null)
					{
						main.M2C_RequestTerritory(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_StrengthenAdventurer:
				{
					if (main != null)
					{
						main.M2C_StrengthenAdventurer(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetStory:
				{
					if (main != null)
					{
						main.M2C_GetStory(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_Organize:
				{
					if (main != null)
					{
						main.M2C_Organize(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_RankUpAdventurer:
				{
					if (main != null)
					{
						main.M2C_RankUpAdventurer(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_UPdateFriendNumber:
				{
					if (main != null)
					{
						main.M2C_UPdateFriendNumber(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SkillDelet:
				{
					if (main != null)
					{
						main.M2C_SkillDelet(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SaveAward:
				{
					if (main != null)
					{
						main.M2C_SaveAward(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetAward:
				{
					if (main != null)
					{
						main.M2C_GetAward(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SendInviteCode:
				{
					if (main != null)
					{
						main.M2C_SendInviteCode(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_InAppBilling:
				{
					if (main != null)
					{
						main.M2C_InAppBilling(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_AccountLock:
				{
					if (main != null)
					{
						main.M2C_AccountLock(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetNotifyData:
				{
					if (main != null)
					{
						main.M2C_GetNotifyData(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_InAppBillingForIOS:
				{
					if (main != null)
					{
						main.M2C_InAppBillingForIOS(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GettAdventurerBookBonus:
				{
					if (main != null)
					{
						main.M2C_GettAdventurerBookBonus(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SelfMember:
				{
					if (main != null)
					{
						main.M2C_SelfMember(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GuildContribution:
				{
					if (main != null)
					{
						main.M2C_GuildContribution(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_CancelApply:
				{
					if (main != null)
					{
						main.M2C_CancelApply(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_MemberTypeSet:
				{
					if (main != null)
					{
						main.M2C_MemberTypeSet(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_MemberEditTitle:
				{
					if (main != null)
					{
						main.M2C_MemberEditTitle(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetGuildMsg:
				{
					if (main != null)
					{
						main.M2C_GetGuildMsg(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_PostGuildMsg:
				{
					if (main != null)
					{
						main.M2C_PostGuildMsg(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_DelMsg:
				{
					if (main != null)
					{
						main.M2C_DelMsg(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_DelMember:
				{
					if (main != null)
					{
						main.M2C_DelMember(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GuildApplyCheck:
				{
					if (main != null)
					{
						main.M2C_GuildApplyCheck(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GuildDelete:
				{
					if (main != null)
					{
						main.M2C_GuildDelete(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GuildLevelUp:
				{
					if (main != null)
					{
						main.M2C_GuildLevelUp(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ExploreAcce:
				{
					if (main != null)
					{
						main.M2C_ExploreAcce(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ExploreCancel:
				{
					if (main != null)
					{
						main.M2C_ExploreCancel(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_AddContribution:
				{
					if (main != null)
					{
						main.M2C_AddContribution(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_FastSaveAward:
				{
					if (main != null)
					{
						main.M2C_FastSaveAward(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetBoss:
				{
					if (main != null)
					{
						main.M2C_GetBoss(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetTeamBossAward:
				{
					if (main != null)
					{
						main.M2C_GetTeamBossAward(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_UpdatePVPMember:
				{
					if (main != null)
					{
						main.M2C_UpdatePVPMember(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetPVPEnemyData:
				{
					if (main != null)
					{
						main.M2C_GetPVPEnemyData(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SavePVPInfo:
				{
					if (main != null)
					{
						main.M2C_SavePVPInfo(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_PVPResume:
				{
					if (main != null)
					{
						main.M2C_PVPResume(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetPVPRank:
				{
					if (main != null)
					{
						main.M2C_GetPVPRank(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetSwitch:
				{
					if (main != null)
					{
						main.M2C_GetSwitch(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SellItem:
				{
					if (main != null)
					{
						main.M2C_SellItem(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ItemEquip:
				{
					if (main != null)
					{
						main.M2C_ItemEquip(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetGuild:
				{
					if (main != null)
					{
						main.M2C_GetGuild(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SellAdventurers:
				{
					if (main != null)
					{
						main.M2C_SellAdventurers(protocolBase);
					}
					break;
				}
				
				// ギルド関連 ＜-----
				case (ProtocolID)ProtocolID.M2C_GetMember:
				{
					if (main != null)
					{
						main.M2C_GetMember(protocolBase);
					}
					break;
				}
				
				// These six numeric IDs go to the title task as message 20000 through PostMessage
				// and never reach MainTask.
				case (ProtocolID)1492687562:
				case (ProtocolID)1947531600:
				case unchecked((ProtocolID)(-1924754922)):
				case unchecked((ProtocolID)(-1868736582)):
				case unchecked((ProtocolID)(-1404395536)):
				case unchecked((ProtocolID)(-873534990)):
				{
					global::GData.PostMessage(TaskType.TitleTask, 20000, protocolBase);
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_DrawCard:
				{
					if (main != null)
					{
						main.M2C_DrawCard(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_PlayerMail:
				{
					if (main != null)
					{
						main.M2C_PlayerMail(protocolBase);
					}
					break;
				}
				
				// An accepted M2C_Reconnect also calls MainTask.M2C_ReadMail, with new_mail rather
				// than a ProtocolBase.
				case (ProtocolID)ProtocolID.M2C_ReadMail:
				{
					if (main != null)
					{
						main.M2C_ReadMail(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ReadPost:
				{
					if (main != null)
					{
						main.M2C_ReadPost(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_MailStatus:
				{
					if (main != null)
					{
						main.M2C_MailStatus(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetFriend:
				{
					if (main != null)
					{
						main.M2C_GetFriend(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetApply:
				{
					if (main != null)
					{
						main.M2C_GetApply(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_CreateGuild:
				{
					if (main != null)
					{
						main.M2C_CreateGuild(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_GuildApply:
				{
					if (main != null)
					{
						main.M2C_GuildApply(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_GuildLeavel:
				{
					if (main != null)
					{
						main.M2C_GuildLeavel(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_UpdateAdventurerBook:
				{
					if (main != null)
					{
						main.M2C_UpdateAdventurerBook(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_RequestMate:
				{
					if (main != null)
					{
						main.M2C_RequestMate(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_Alchemy_StatusUpgrade:
				{
					if (main != null)
					{
						main.M2C_Alchemy_StatusUpgrade(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Alchemy_SkillFusion:
				{
					if (main != null)
					{
						main.M2C_Alchemy_SkillFusion(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Alchemy_SkillRemove:
				{
					if (main != null)
					{
						main.M2C_Alchemy_SkillRemove(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Alchemy_HeroRankUp:
				{
					if (main != null)
					{
						main.M2C_Alchemy_HeroRankUp(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Alchemy_SkillUpgrade:
				{
					if (main != null)
					{
						main.M2C_Alchemy_SkillUpgrade(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_PVPBattleFinish:
				{
					if (main != null)
					{
						main.M2C_PVPBattleFinish(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_BattleGetAdventurer:
				{
					if (main != null)
					{
						main.M2C_BattleGetAdventurer(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SkillCombine:
				{
					if (main != null)
					{
						main.M2C_SkillCombine(protocolBase);
					}
					break;
				}
				case (ProtocolID)ProtocolID.M2C_CallBoss:
				{
					if (main != null)
					{
						main.M2C_CallBoss(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_CheckBoss:
				{
					if (main != null)
					{
						main.M2C_CheckBoss(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_AddTeamBossPoint:
				{
					if (main != null)
					{
						main.M2C_AddTeamBossPoint(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_PVPRefreshEnemy:
				{
					if (main != null)
					{
						main.M2C_PVPRefreshEnemy(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetActivity:
				{
					if (main != null)
					{
						main.M2C_GetActivity(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_HeroSelection:
				{
					if (main != null)
					{
						main.M2C_HeroSelection(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_TeamBossBattleResult:
				{
					if (main != null)
					{
						main.M2C_TeamBossBattleResult(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GetCheckFriend:
				{
					if (main != null)
					{
						main.M2C_GetCheckFriend(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_UpdateAdventurerList:
				{
					if (main != null)
					{
						main.M2C_UpdateAdventurerList(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ClearTeam:
				{
					if (main != null)
					{
						main.M2C_ClearTeam(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_PeculiarityChange:
				{
					if (main != null)
					{
						main.M2C_PeculiarityChange(protocolBase);
					}
					break;
				}

				// 探検 ＜-----
				case (ProtocolID)ProtocolID.M2C_GetTerritoryResult:
				{
					if (main != null)
					{
						main.M2C_GetTerritoryResult(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_AdventurerGoExplore:
				{
					if (main != null)
					{
						main.M2C_AdventurerGoExplore(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_ExploreResume:
				{
					if (main != null)
					{
						main.M2C_ExploreResume(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_GetExploreResult:
				{
					if (main != null)
					{
						main.M2C_GetExploreResult(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_CrystalChange:
				{
					if (main != null)
					{
						main.M2C_CrystalChange(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_Talk:
				{
					if (main != null)
					{
						main.M2C_Talk(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SummonHero:
				{
					if (main != null)
					{
						main.M2C_SummonHero(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_SendEnergy:
				{
					if (main != null)
					{
						main.M2C_SendEnergy(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ReciveEnergy:
				{
					if (main != null)
					{
						main.M2C_ReciveEnergy(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_ModifyFlag:
				{
					if (main != null)
					{
						main.M2C_ModifyFlag(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_UpdateMessage:
				{
					if (main != null)
					{
						main.M2C_UpdateMessage(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_GetRank:
				{
					if (main != null)
					{
						main.M2C_GetRank(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_HeroStatus:
				{
					if (main != null)
					{
						main.M2C_HeroStatus(protocolBase);
					}
					break;
				}

                case (ProtocolID)ProtocolID.M2C_SaveTeamBossAward:
                {
                    if (main != null)
                    {
                        main.M2C_SaveTeamBossAward(protocolBase);
                    }
                	break;
                }

                case (ProtocolID)ProtocolID.M2C_SavePVPBattleLog:
                {
                    if (main != null)
                    {
                        main.M2C_SavePVPBattleLog(protocolBase);
                    }
                	break;
                }

                case (ProtocolID)ProtocolID.M2C_SaveStory:
                {
                    if (main != null)
                    {
                        main.M2C_SaveStory(protocolBase);
                    }
                	break;
                }

                case (ProtocolID)ProtocolID.M2C_FastSaveStory:
                {
                    if (main != null)
                    {
                        main.M2C_FastSaveStory(protocolBase);
                    }
                	break;
                }

                case (ProtocolID)ProtocolID.M2C_BattleResult:
                {
					if (main != null)
					{
						// バトル終了
                        main.M2C_BattleResult(protocolBase);
					}
                    break;
                }
				
				case (ProtocolID)ProtocolID.M2C_GetVItemForCardNo:
				{
					if (main != null)
					{
						main.M2C_GetVItemForCardNo(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_TechLevel:
				{
					if (main != null)
					{
						main.M2C_TechLevel(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_MakeWeapon:
				{
					if (main != null)
					{
						main.M2C_MakeWeapon(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_UpdatePoint:
				{
					if (main != null)
					{
						main.M2C_UpdatePoint(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_MasterChange:
				{
					if (main != null)
					{
						main.M2C_MasterChange(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_Items:
				{
					if (main != null)
					{
						main.M2C_Items(protocolBase);
					}
					break;
				}

				case (ProtocolID)ProtocolID.M2C_Item:
				{
					if (main != null)
					{
						main.M2C_Item(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_LockAdventurer:
				{
					if (main != null)
					{
						main.M2C_LockAdventurer(protocolBase);
					}
					break;
				}
				
				case (ProtocolID)ProtocolID.M2C_GoToGuild:
				{
					if (main != null)
					{
						main.M2C_GoToGuild(protocolBase);
					}
					break;
				}
				
				// The reply is not forwarded anywhere. It posts ResetConnect to this same task,
				// which swaps in an unconnected endpoint.
				case (ProtocolID)ProtocolID.M2C_NoticeVerUp:
				{
					GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_ResetConnect, null);
					break;
				}
				
				default:
				{
					// IDs with no case are only logged. No handler runs, and the overlay step
					// above has already run.
					UnityLogger.Instance.Notice("Unknouwn Protocol ID=" + protocolBase.ID);
					break;
				}
			}
		}
	}
}
