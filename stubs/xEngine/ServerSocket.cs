// Stand-in for the xEngine library, connector part: the inbound TCP listening socket, its
// parameters and its callback. Each accepted client is a resource with its own Guid.
namespace xEngine.Connector.ServerSocket
{
    using System;
    using System.Collections.Concurrent;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using xEngine.Framework;

    public interface IServerSocketCallback
    {
        void OnSocketError(Guid resourceUid, eTransportError error, string message);
        void OnClientConnected(Guid resourceUid);
        void OnSocketClosed(Guid resourceUid);
        void OnDataReceived(Guid resourceUid, byte[] data, int length);
        void OnPacketSent(Guid resourceUid, Guid packetUid);
    }

    public class ServerSocketParams
    {
        internal int PortNumber { get; private set; }
        internal int ConnectionLimit { get; private set; }

        public ServerSocketParams(xParamDictionary params_)
        {
            PortNumber = int.Parse(params_.ParamString("port_number", "0"));
            ConnectionLimit = int.Parse(params_.ParamString("connection_limit", "5"));
        }
    }

    public class ServerSocket
    {
        private readonly IServerSocketCallback m_callback;
        private readonly ConcurrentDictionary<Guid, SocketConnection> m_clients = new ConcurrentDictionary<Guid, SocketConnection>();
        private Socket m_listener;

        public ServerSocket(IServerSocketCallback callback_, ILogger log_)
        {
            m_callback = callback_;
        }

        /// <summary>
        /// Listens on port_number and accepts clients on a background thread, up to
        /// connection_limit at a time.
        /// </summary>
        public void BindAndListen(ServerSocketParams params_)
        {
            Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Bind(new IPEndPoint(IPAddress.Any, params_.PortNumber));
                listener.Listen(params_.ConnectionLimit);
            }
            catch (SocketException e)
            {
                listener.Close();
                m_callback.OnSocketError(Guid.Empty, eTransportError.ListenFailed, e.Message);
                return;
            }
            m_listener = listener;
            new Thread(() => AcceptLoop(listener, params_.ConnectionLimit)) { IsBackground = true }.Start();
        }

        private void AcceptLoop(Socket listener_, int limit_)
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = listener_.Accept();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                if (m_clients.Count >= limit_)
                {
                    socket.Close();
                    continue;
                }
                Guid resourceUid = Guid.NewGuid();
                SocketConnection connection = new SocketConnection(socket)
                {
                    DataReceived = (data_, length_) => m_callback.OnDataReceived(resourceUid, data_, length_),
                    PacketSent = packetUid_ => m_callback.OnPacketSent(resourceUid, packetUid_),
                    Closed = failed_ =>
                    {
                        SocketConnection removed;
                        m_clients.TryRemove(resourceUid, out removed);
                        m_callback.OnSocketClosed(resourceUid);
                    },
                    Failed = (error_, message_) => m_callback.OnSocketError(resourceUid, error_, message_)
                };
                m_clients[resourceUid] = connection;
                m_callback.OnClientConnected(resourceUid);
                connection.Start();
            }
        }

        public void DisconnectResource(Guid resourceUid_)
        {
            SocketConnection connection;
            if (m_clients.TryGetValue(resourceUid_, out connection))
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Stops listening and closes every client.
        /// </summary>
        public void Destroy()
        {
            if (m_listener != null)
            {
                m_listener.Close();
                m_listener = null;
            }
            foreach (SocketConnection connection in m_clients.Values)
            {
                connection.Close();
            }
        }

        public void AsyncWrite(Guid resourceUid_, Guid packetUid_, PacketBuffer pb_)
        {
            SocketConnection connection;
            if (!m_clients.TryGetValue(resourceUid_, out connection))
            {
                m_callback.OnSocketError(resourceUid_, eTransportError.SendFailed, "No connected client " + resourceUid_);
                return;
            }
            connection.Send(packetUid_, pb_.ToArray());
        }
    }
}
