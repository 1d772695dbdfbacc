using System;

namespace TELRELIN.Network
{
    /// <summary>
    /// Outcome of TcpEndPoint.StartConnect, handed to the Connected event.
    /// </summary>
    public enum ConnectedResult
    {
        OK,
        Failed,
        ConnectionTimeout,
        InternalError,
    }

    /// <summary>
    /// State of the link as the network task sees it.
    /// </summary>
    public enum ConnectStatus
    {
        IDLE,
        Connecting,
        Connected,
        DisConnected,
        FailedConnect,
    }

    /// <summary>
    /// Result of TcpEndPoint.SendProtocol.
    /// </summary>
    public enum NetworkError
    {
        SUCCESS,
        BUFFERFULL,
        SOCKET_ERROR,
    }

    public class ConnectedEventArgs : EventArgs
    {
        public ConnectedResult result;

        public ConnectedEventArgs(ConnectedResult result)
        {
            this.result = result;
        }
    }

    public class DisconnectedEventArgs : EventArgs
    {
    }

    public class ExceptionEventArgs : EventArgs
    {
    }

    public class BinaryReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// One whole packet: the 4-byte protocol ID and the body, without the length prefix.
        /// </summary>
        public byte[] binary;

        public BinaryReceivedEventArgs(byte[] binary)
        {
            this.binary = binary;
        }
    }

    /// <summary>
    /// Where to connect: the message the title task posts to the network task to open a link.
    /// </summary>
    public class MessageObject_ConnectServer
    {
        public string ipaddress;
        public ushort port;
        /// <summary>
        /// Seconds; the network task passes it on in milliseconds.
        /// </summary>
        public float timeout;

        public MessageObject_ConnectServer(string ip, ushort port, float timeout)
        {
            this.ipaddress = ip;
            this.port = port;
            this.timeout = timeout;
        }
    }
}
