// Stand-in for the xEngine library, connector part: one open TCP connection with its own receive
// and send threads, shared by ClientSocket and ServerSocket. Nothing here blocks its caller: writes
// are queued, and every callback comes from the connection's threads.
namespace xEngine.Connector
{
    using System;
    using System.Collections.Concurrent;
    using System.Net.Sockets;
    using System.Threading;
    using xEngine.Framework;

    internal class SocketConnection
    {
        private readonly Socket m_socket;
        private readonly BlockingCollection<Tuple<Guid, byte[]>> m_sendQueue = new BlockingCollection<Tuple<Guid, byte[]>>();
        private volatile bool m_closing;

        public Action<byte[], int> DataReceived;
        public Action<Guid> PacketSent;
        /// <summary>
        /// Called once when the connection ends, with true when it ended on a receive error.
        /// </summary>
        public Action<bool> Closed;
        public Action<eTransportError, string> Failed;

        public SocketConnection(Socket socket_)
        {
            m_socket = socket_;
        }

        public void Start()
        {
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
            new Thread(SendLoop) { IsBackground = true }.Start();
        }

        public void Send(Guid packetUid_, byte[] data_)
        {
            try
            {
                m_sendQueue.Add(Tuple.Create(packetUid_, data_));
            }
            catch (InvalidOperationException e)
            {
                Failed(eTransportError.SendFailed, e.Message);
            }
        }

        /// <summary>
        /// Closes the socket; the receive thread then reports Closed.
        /// </summary>
        public void Close()
        {
            if (m_closing)
            {
                return;
            }
            m_closing = true;
            m_sendQueue.CompleteAdding();
            try
            {
                m_socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            m_socket.Close();
        }

        private void ReceiveLoop()
        {
            byte[] buffer = new byte[8192];
            try
            {
                int count;
                while ((count = m_socket.Receive(buffer)) > 0)
                {
                    byte[] data = new byte[count];
                    Array.Copy(buffer, data, count);
                    DataReceived(data, count);
                }
                End(null);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                End(m_closing ? null : e.Message);
            }
        }

        private void SendLoop()
        {
            foreach (Tuple<Guid, byte[]> packet in m_sendQueue.GetConsumingEnumerable())
            {
                try
                {
                    m_socket.Send(packet.Item2);
                    PacketSent(packet.Item1);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    if (!m_closing)
                    {
                        Failed(eTransportError.SendFailed, e.Message);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Reports the end of the connection: Failed when it ended on an error, then Closed.
        /// </summary>
        private void End(string error_)
        {
            m_closing = true;
            m_sendQueue.CompleteAdding();
            m_socket.Close();
            if (error_ != null)
            {
                Failed(eTransportError.ReceiveFailed, error_);
            }
            Closed(error_ != null);
        }
    }
}
