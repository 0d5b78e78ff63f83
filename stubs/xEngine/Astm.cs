// Stand-in for the xEngine library, ASTM part: the E1381 low-level receive side, the callback it
// reports to and the records of a received message.
namespace xEngine.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public interface IAstm1381Callback
    {
        void OnAstmMessageSent(xAstmStorage storage_);
        void OnAstmMessageFail(xAstmStorage storage_);
        void OnAstmMessageReceived(xAstmStorage storage_);
        ILogger ProvideLogger();
        string ProvideModuleName();
        void SendToDevice(eAstmControlChar val_);
        void SendToDevice(Guid frameUid_, PacketBuffer pb_);
    }

    /// <summary>
    /// The records of one ASTM message, each without its closing CR.
    /// </summary>
    public class xAstmStorage
    {
        public List<string> Records { get; private set; }

        public xAstmStorage(IEnumerable<string> records_)
        {
            Records = records_.ToList();
        }

        public void Serialize(PacketBuffer pb_)
        {
            foreach (string record in Records)
            {
                pb_.WriteString(record);
                pb_.Write(eAstmControlChar.CR);
            }
        }
    }

    /// <summary>
    /// E1381 receiver: answers ENQ with ACK, checks each frame (STX, frame number, text, ETB or ETX,
    /// two hex checksum digits, CR LF) and answers ACK or NAK, and on EOT hands the message made of
    /// the accepted frames' text to the callback.
    /// </summary>
    public class Astm1381
    {
        private readonly IAstm1381Callback m_callback;
        private PacketBuffer m_frame;
        private PacketBuffer m_text = new PacketBuffer();

        public Astm1381(IAstm1381Callback callback_)
        {
            m_callback = callback_;
        }

        public void OnDataReceived(byte[] data_, int length_)
        {
            for (int i = 0; i < length_; i++)
            {
                byte val = data_[i];
                if (m_frame != null)
                {
                    m_frame.Write(data_, i, 1);
                    int end = m_frame.Length - 5;
                    if (end > 0 && (m_frame[end] == (byte)eAstmControlChar.ETX || m_frame[end] == (byte)eAstmControlChar.ETB)
                        && m_frame[end + 3] == (byte)eAstmControlChar.CR && val == (byte)eAstmControlChar.LF)
                    {
                        OnFrame(end);
                        m_frame = null;
                    }
                }
                else if (val == (byte)eAstmControlChar.STX)
                {
                    m_frame = new PacketBuffer();
                    m_frame.Write(eAstmControlChar.STX);
                }
                else if (val == (byte)eAstmControlChar.ENQ)
                {
                    m_text = new PacketBuffer();
                    m_callback.SendToDevice(eAstmControlChar.ACK);
                }
                else if (val == (byte)eAstmControlChar.EOT)
                {
                    string text = m_text.GetRangeCopyAsString(0, m_text.Length);
                    m_text = new PacketBuffer();
                    m_callback.OnAstmMessageReceived(new xAstmStorage(text.Split('\r').Where(r => r.Length > 0)));
                }
            }
        }

        /// <summary>
        /// end_ is the position of the frame's ETB or ETX.
        /// </summary>
        private void OnFrame(int end_)
        {
            int sum = 0;
            for (int i = 1; i <= end_; i++)
            {
                sum += m_frame[i];
            }
            string checksum = m_frame.GetRangeCopyAsString(end_ + 1, 2);
            if (string.Equals(checksum, (sum % 256).ToString("X2"), StringComparison.OrdinalIgnoreCase))
            {
                m_text.Write(m_frame, 2, end_ - 2);
                m_callback.SendToDevice(eAstmControlChar.ACK);
            }
            else
            {
                m_callback.ProvideLogger().Error(m_callback.ProvideModuleName() + ": frame checksum " + checksum
                    + " does not match " + (sum % 256).ToString("X2") + ", NAK sent");
                m_callback.SendToDevice(eAstmControlChar.NAK);
            }
        }
    }
}
