// Stand-in for the game's account and map servers: the listeners, the connections and the request dispatch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELRELIN.Network;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1 on an account port and a map port. Every packet that arrives is looked up
	/// by its protocol ID in one table of handlers (see AccountHandlers.cs and MapHandlers.cs); a
	/// handler unpacks the request with the game's own message class and answers from the Store.
	/// Requests are handled one at a time, so handlers need no locks of their own.
	/// </summary>
	public partial class Server
	{
		/// <summary>
		/// The address put in A2C_EntryWorld for the map server.
		/// </summary>
		public const string Address = "127.0.0.1";

		public Store Store { get; private set; }
		public int AccountPort { get; private set; }
		public int MapPort { get; private set; }

		private readonly Dictionary<ProtocolID, Action<Session, byte[]>> m_Handlers = new Dictionary<ProtocolID, Action<Session, byte[]>>();
		private readonly List<Session> m_Sessions = new List<Session>();
		private readonly object m_Lock = new object();
		private TcpListener m_AccountListener;
		private TcpListener m_MapListener;

		public Server()
			: this(new Store())
		{
		}

		public Server(Store store)
		{
			Store = store;
			RegisterAccountHandlers();
			RegisterMapHandlers();
			RegisterMaidHandlers();
			RegisterAdventurerHandlers();
			RegisterShopHandlers();
			RegisterFriendHandlers();
			RegisterVestigesHandlers();
			RegisterExploreHandlers();
			RegisterSettingsHandlers();
			RegisterCrossHandlers();
		}

		// The requests of each tab's jobs are registered in a file of their own (MaidHandlers.cs ...).
		partial void RegisterMaidHandlers();
		partial void RegisterAdventurerHandlers();
		partial void RegisterShopHandlers();
		partial void RegisterFriendHandlers();
		partial void RegisterVestigesHandlers();
		partial void RegisterExploreHandlers();
		partial void RegisterSettingsHandlers();
		partial void RegisterCrossHandlers();

		/// <summary>
		/// Port 0 takes a free port; AccountPort and MapPort give the ports actually used.
		/// </summary>
		public void Start(int accountPort, int mapPort)
		{
			Store.LoadTables();
			m_AccountListener = Listen(accountPort, false);
			AccountPort = ((IPEndPoint)m_AccountListener.LocalEndpoint).Port;
			m_MapListener = Listen(mapPort, true);
			MapPort = ((IPEndPoint)m_MapListener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			m_AccountListener?.Stop();
			m_MapListener?.Stop();
			lock (m_Lock)
			{
				foreach (Session session in m_Sessions.ToArray())
					session.Close();
				m_Sessions.Clear();
			}
		}

		/// <summary>
		/// Adds the handler of one request: the request is unpacked into a new T, whose constructor
		/// gives the protocol ID it is filed under.
		/// </summary>
		protected void On<T>(Action<Session, T> handler) where T : ProtocolBase, new()
		{
			m_Handlers[new T().ID] = (session, packet) =>
			{
				T request = new T();
				request.Unpack(packet);
				handler(session, request);
			};
		}

		private TcpListener Listen(int port, bool isMap)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread thread = new Thread(() => AcceptLoop(listener, isMap));
			thread.IsBackground = true;
			thread.Name = isMap ? "GameServer map" : "GameServer account";
			thread.Start();
			return listener;
		}

		private void AcceptLoop(TcpListener listener, bool isMap)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					// The listener was stopped.
					return;
				}
				Session session = new Session(client, isMap);
				lock (m_Lock)
					m_Sessions.Add(session);
				Thread thread = new Thread(() => ReceiveLoop(session));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		private void ReceiveLoop(Session session)
		{
			try
			{
				byte[] packet;
				while ((packet = session.Receive()) != null)
					Dispatch(session, packet);
			}
			catch (IOException)
			{
				// The client went away.
			}
			catch (ObjectDisposedException)
			{
				// Closed by Stop or by CMD_Disconnect.
			}
			session.Close();
			lock (m_Lock)
				m_Sessions.Remove(session);
		}

		private void Dispatch(Session session, byte[] packet)
		{
			ProtocolID id = ProtocolBase.UnpackProtocolID(packet);
			lock (m_Lock)
			{
				Action<Session, byte[]> handler;
				if (!m_Handlers.TryGetValue(id, out handler))
				{
					Console.WriteLine("GameServer: no handler for " + id);
					return;
				}
				Console.WriteLine("GameServer: " + id);
				try
				{
					handler(session, packet);
				}
				catch (Exception e)
				{
					Console.WriteLine("GameServer: " + id + " failed: " + e);
				}
			}
		}
	}

	/// <summary>
	/// One client connection. On the map port, Player is the player whose login id the client sent in
	/// C2M_MapLogin.
	/// </summary>
	public class Session
	{
		public bool IsMap { get; private set; }
		public Player Player;

		private readonly TcpClient m_Client;
		private readonly NetworkStream m_Stream;
		private readonly object m_SendLock = new object();

		public Session(TcpClient client, bool isMap)
		{
			m_Client = client;
			m_Stream = client.GetStream();
			IsMap = isMap;
		}

		/// <summary>
		/// Packs the reply with its ID and sends it in the client's framing.
		/// </summary>
		public void Send(ProtocolBase reply)
		{
			reply.Pack();
			lock (m_SendLock)
				PacketFraming.WritePacket(m_Stream, reply.Data);
		}

		/// <summary>
		/// The next whole packet (4-byte ID + body), or null when the client has closed.
		/// </summary>
		public byte[] Receive()
		{
			return PacketFraming.ReadPacket(m_Stream);
		}

		public void Close()
		{
			m_Client.Close();
		}
	}
}
