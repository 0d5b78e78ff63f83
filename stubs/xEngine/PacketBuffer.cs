// Stand-in for the xEngine library, framework part: PacketBuffer, the growable byte buffer that
// HL7Net builds, shows and sends messages with.
namespace xEngine.Framework
{
    using System;
    using System.Text;

    public class PacketBuffer
    {
        private byte[] m_data;
        private int m_length;

        public PacketBuffer()
        {
            m_data = new byte[256];
        }

        /// <summary>
        /// copy_ false takes the array itself as the buffer's content.
        /// </summary>
        public PacketBuffer(byte[] data_, bool copy_) : this(data_, 0, data_.Length, copy_)
        {
        }

        public PacketBuffer(byte[] data_, int offset_, int length_, bool copy_)
        {
            if (copy_ || offset_ != 0)
            {
                m_data = new byte[Math.Max(length_, 16)];
                Array.Copy(data_, offset_, m_data, 0, length_);
            }
            else
            {
                m_data = data_;
            }
            m_length = length_;
        }

        public int Length
        {
            get { return m_length; }
        }

        public int ReadPosition { get; set; }

        public bool AtEndOfStream
        {
            get { return ReadPosition >= m_length; }
        }

        public void Write(eAstmControlChar val_)
        {
            Write(new byte[] { (byte)val_ }, 1);
        }

        public void Write(byte[] data_, int length_)
        {
            Write(data_, 0, length_);
        }

        public void Write(PacketBuffer pb_, int offset_, int length_)
        {
            Write(pb_.m_data, offset_, length_);
        }

        public void WriteString(string text_)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text_);
            Write(bytes, bytes.Length);
        }

        public char ReadChar()
        {
            return (char)m_data[ReadPosition++];
        }

        public string GetRangeCopyAsString(int start_, int length_)
        {
            return Encoding.UTF8.GetString(m_data, start_, length_);
        }

        /// <summary>
        /// The index of the first occurrence of pattern_ at or after start_, or -1.
        /// </summary>
        public int GetPatternPosition(int start_, byte[] pattern_)
        {
            for (int i = start_; i <= m_length - pattern_.Length; i++)
            {
                int j = 0;
                while (j < pattern_.Length && m_data[i + j] == pattern_[j])
                {
                    j++;
                }
                if (j == pattern_.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        internal byte this[int index_]
        {
            get { return m_data[index_]; }
        }

        internal byte[] ToArray()
        {
            byte[] copy = new byte[m_length];
            Array.Copy(m_data, copy, m_length);
            return copy;
        }

        internal void Write(byte[] data_, int offset_, int length_)
        {
            if (m_length + length_ > m_data.Length)
            {
                Array.Resize(ref m_data, Math.Max(m_data.Length * 2, m_length + length_));
            }
            Array.Copy(data_, offset_, m_data, m_length, length_);
            m_length += length_;
        }
    }
}
