// Stand-in for the xEngine library, connector part: the outbound TCP client socket, its parameters
// and its callback.
namespace xEngine.Connector.ClientSocket
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using xEngine.Framework;

    public interface IClientSocketCallback
    {
        void OnSocketError(eTransportError error, string message);
        void OnDnsQueryComplete(ClientSocketParams socketParams);
        void OnSocketConnected(ClientSocketParams socketParams);
        void OnSocketClosed();
        void OnDataReceived(byte[] data, int length);
        void OnPacketSent(Guid packetUid);
    }

    public class ClientSocketParams
    {
        internal string HostName { get; private set; }
        internal int PortNumber { get; private set; }
        internal int ConnectTryCount { get; private set; }
        internal int ConnectTryWait { get; private set; }
        internal int ConnectTimeout { get; private set; }
        internal int DnsTimeout { get; private set; }

        /// <summary>
        /// The address when host_name is an IP literal, else null until ResolveHost sets it.
        /// </summary>
        public IPAddress IpAddress { get; internal set; }

        public ClientSocketParams(xParamDictionary params_)
        {
            HostName = params_.ParamString("host_name", "");
            PortNumber = int.Parse(params_.ParamString("port_number", "0"));
            ConnectTryCount = int.Parse(params_.ParamString("connect_try_count", "3"));
            ConnectTryWait = int.Parse(params_.ParamString("connect_try_wait", "5"));
            ConnectTimeout = int.Parse(params_.ParamString("connect_timeout", "5"));
            DnsTimeout = int.Parse(params_.ParamString("dns_timeout", "5"));
            IPAddress address;
            if (IPAddress.TryParse(HostName, out address))
            {
                IpAddress = address;
            }
        }
    }

    public class ClientSocket
    {
        private readonly IClientSocketCallback m_callback;
        private SocketConnection m_connection;

        public ClientSocket(IClientSocketCallback callback_, ILogger log_)
        {
            m_callback = callback_;
        }

        /// <summary>
        /// Looks the host name up on a background thread, then calls OnDnsQueryComplete.
        /// </summary>
        public void ResolveHost(ClientSocketParams params_)
        {
            new Thread(() =>
            {
                string error = "No address found for " + params_.HostName;
                try
                {
                    IAsyncResult ar = Dns.BeginGetHostAddresses(params_.HostName, null, null);
                    if (ar.AsyncWaitHandle.WaitOne(params_.DnsTimeout * 1000))
                    {
                        params_.IpAddress = Dns.EndGetHostAddresses(ar).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                    }
                    else
                    {
                        error = "Timed out resolving " + params_.HostName;
                    }
                }
                catch (SocketException e)
                {
                    error = e.Message;
                }
                if (params_.IpAddress == null)
                {
                    m_callback.OnSocketError(eTransportError.ResolveFailed, error);
                    return;
                }
                m_callback.OnDnsQueryComplete(params_);
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Connects on a background thread, with connect_try_count tries connect_try_wait seconds
        /// apart, then calls OnSocketConnected and passes every read to OnDataReceived.
        /// </summary>
        public void Connect(ClientSocketParams params_)
        {
            new Thread(() =>
            {
                string error = string.Empty;
                for (int i = 0; i < params_.ConnectTryCount; i++)
                {
                    if (i > 0)
                    {
                        Thread.Sleep(params_.ConnectTryWait * 1000);
                    }
                    Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    try
                    {
                        IAsyncResult ar = socket.BeginConnect(params_.IpAddress, params_.PortNumber, null, null);
                        if (!ar.AsyncWaitHandle.WaitOne(params_.ConnectTimeout * 1000))
                        {
                            socket.Close();
                            error = "Timed out connecting to " + params_.HostName + ":" + params_.PortNumber;
                            continue;
                        }
                        socket.EndConnect(ar);
                    }
                    catch (SocketException e)
                    {
                        socket.Close();
                        error = e.Message;
                        continue;
                    }
                    m_connection = new SocketConnection(socket)
                    {
                        DataReceived = m_callback.OnDataReceived,
                        PacketSent = m_callback.OnPacketSent,
                        Closed = failed_ =>
                        {
                            if (!failed_)
                            {
                                m_callback.OnSocketClosed();
                            }
                        },
                        Failed = m_callback.OnSocketError
                    };
                    m_callback.OnSocketConnected(params_);
                    m_connection.Start();
                    return;
                }
                m_callback.OnSocketError(eTransportError.ConnectFailed, error);
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closes the connection; OnSocketClosed follows from its receive thread.
        /// </summary>
        public void Disconnect(bool notify_)
        {
            if (m_connection != null)
            {
                m_connection.Close();
            }
        }

        public void AsyncWrite(Guid packetUid_, byte[] data_)
        {
            m_connection.Send(packetUid_, data_);
        }

        /// <summary>
        /// Sends the whole buffer, whatever its ReadPosition.
        /// </summary>
        public void AsyncWrite(Guid packetUid_, PacketBuffer pb_)
        {
            AsyncWrite(packetUid_, pb_.ToArray());
        }
    }
}
