using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace TELRELIN.Network
{
    /// <summary>
    /// One TCP link to a server. Connecting and receiving run on background threads; everything
    /// they produce waits in a queue until Think, which raises the events on the caller's thread,
    /// in the order things happened. Packets are framed as PacketFraming describes, and
    /// BinaryReceived hands on one whole packet at a time.
    /// </summary>
    public class TcpEndPoint
    {
        public event EventHandler<ConnectedEventArgs> Connected;
        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<ExceptionEventArgs> Excepted;
        public event EventHandler<BinaryReceivedEventArgs> BinaryReceived;

        /// <summary>
        /// Whether the link is kept alive with pings. The game keeps it false, and no ping is
        /// sent.
        /// </summary>
        public bool m_bPingPong = false;

        /// <summary>
        /// The address given to the last StartConnect.
        /// </summary>
        public string m_RemoteConnectingIP = string.Empty;
        public ushort m_RemoteConnectingPort = 0;

        private readonly object m_Lock = new object();
        private readonly object m_SendLock = new object();
        private Queue<EventArgs> m_Events = new Queue<EventArgs>();
        private TcpClient m_Client = null;
        private Socket m_Socket = null;
        private bool m_bCloseRequested = false;
        private bool m_bClosed = false;

        public TcpEndPoint()
        {
        }

        /// <summary>
        /// Starts connecting and returns at once. Think raises Connected with the result: OK,
        /// Failed when the server refuses or cannot be reached, ConnectionTimeout when timeoutMs
        /// runs out first, InternalError for anything else.
        /// </summary>
        public void StartConnect(string ip, ushort port, int timeoutMs)
        {
            m_RemoteConnectingIP = ip;
            m_RemoteConnectingPort = port;
            TcpClient client = new TcpClient();
            client.NoDelay = true;
            lock (m_Lock)
            {
                m_Client = client;
            }
            Thread thread = new Thread(() => ConnectThread(client, ip, port, timeoutMs));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Packs the message with its ID (callers hand over messages they have only filled in)
        /// and sends its Data with the length prefix. SOCKET_ERROR when there is no open link.
        /// </summary>
        public NetworkError SendProtocol(ProtocolBase p)
        {
            Socket socket;
            lock (m_Lock)
            {
                socket = (m_bClosed || m_bCloseRequested) ? null : m_Socket;
            }
            if (socket == null)
            {
                return NetworkError.SOCKET_ERROR;
            }
            p.Pack();
            byte[] frame = PacketFraming.Frame(p.Data);
            try
            {
                lock (m_SendLock)
                {
                    int sent = 0;
                    while (sent < frame.Length)
                    {
                        sent += socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                    }
                }
                return NetworkError.SUCCESS;
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.WouldBlock || e.SocketErrorCode == SocketError.NoBufferSpaceAvailable)
                {
                    return NetworkError.BUFFERFULL;
                }
                return NetworkError.SOCKET_ERROR;
            }
            catch (ObjectDisposedException)
            {
                return NetworkError.SOCKET_ERROR;
            }
        }

        /// <summary>
        /// Asks for the link to be closed. The next Think closes it and drops whatever has not
        /// been raised yet; a close asked for here raises no Disconnected.
        /// </summary>
        public void CloseConnect()
        {
            lock (m_Lock)
            {
                m_bCloseRequested = true;
            }
        }

        /// <summary>
        /// The pump, called every frame: carries out a requested close, or raises the queued
        /// events.
        /// </summary>
        public void Think()
        {
            TcpClient client = null;
            lock (m_Lock)
            {
                if (m_bCloseRequested && !m_bClosed)
                {
                    m_bClosed = true;
                    m_Events.Clear();
                    client = m_Client;
                    m_Client = null;
                    m_Socket = null;
                }
            }
            if (client != null)
            {
                client.Close();
            }

            while (true)
            {
                EventArgs e;
                lock (m_Lock)
                {
                    if (m_bClosed || m_Events.Count == 0)
                    {
                        return;
                    }
                    e = m_Events.Dequeue();
                }
                if (e is ConnectedEventArgs)
                {
                    if (Connected != null) Connected(this, (ConnectedEventArgs)e);
                }
                else if (e is BinaryReceivedEventArgs)
                {
                    if (BinaryReceived != null) BinaryReceived(this, (BinaryReceivedEventArgs)e);
                }
                else if (e is ExceptionEventArgs)
                {
                    if (Excepted != null) Excepted(this, (ExceptionEventArgs)e);
                }
                else if (e is DisconnectedEventArgs)
                {
                    if (Disconnected != null) Disconnected(this, (DisconnectedEventArgs)e);
                }
            }
        }

        void ConnectThread(TcpClient client, string ip, ushort port, int timeoutMs)
        {
            ConnectedResult result;
            try
            {
                result = client.ConnectAsync(ip, port).Wait(timeoutMs) ? ConnectedResult.OK : ConnectedResult.ConnectionTimeout;
            }
            catch (AggregateException e)
            {
                result = (e.InnerException is SocketException) ? ConnectedResult.Failed : ConnectedResult.InternalError;
            }
            catch (Exception)
            {
                result = ConnectedResult.InternalError;
            }

            lock (m_Lock)
            {
                if (m_bClosed || m_bCloseRequested || result != ConnectedResult.OK)
                {
                    client.Close();
                }
                if (m_bClosed || m_bCloseRequested)
                {
                    return;
                }
                if (result == ConnectedResult.OK)
                {
                    m_Socket = client.Client;
                }
                m_Events.Enqueue(new ConnectedEventArgs(result));
            }
            if (result == ConnectedResult.OK)
            {
                ReceiveLoop(client.Client);
            }
        }

        void ReceiveLoop(Socket socket)
        {
            byte[] buffer = new byte[8192];
            List<byte> pending = new List<byte>();
            try
            {
                while (true)
                {
                    int n = socket.Receive(buffer);
                    if (n <= 0)
                    {
                        break;
                    }
                    pending.AddRange(new ArraySegment<byte>(buffer, 0, n));
                    byte[] packet;
                    while ((packet = PacketFraming.TakePacket(pending)) != null)
                    {
                        Enqueue(new BinaryReceivedEventArgs(packet));
                    }
                }
            }
            catch (Exception)
            {
                Enqueue(new ExceptionEventArgs());
            }
            lock (m_Lock)
            {
                if (m_Socket == socket)
                {
                    m_Socket = null;
                }
            }
            Enqueue(new DisconnectedEventArgs());
        }

        void Enqueue(EventArgs e)
        {
            lock (m_Lock)
            {
                if (!m_bClosed && !m_bCloseRequested)
                {
                    m_Events.Enqueue(e);
                }
            }
        }
    }
}
