// Stand-in for the xEngine library, HL7 part: an HL7 v2 message (pipe-delimited segments ended by
// CR) and the segment classes HL7Net reads and changes. Fields and segments that no class names are
// kept and written back unchanged, in their order.
namespace xEngine.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// One segment as its fields. Index n is field n; for MSH, index 1 is the field separator.
    /// </summary>
    public class xHL7Segment
    {
        internal List<string> m_fields;
        internal char m_componentSeparator = '^';

        internal xHL7Segment(string name_)
        {
            m_fields = new List<string> { name_ };
        }

        internal string GetField(int index_)
        {
            return index_ < m_fields.Count ? m_fields[index_] : string.Empty;
        }

        internal void SetField(int index_, string value_)
        {
            while (m_fields.Count <= index_)
            {
                m_fields.Add(string.Empty);
            }
            m_fields[index_] = value_ ?? string.Empty;
        }

        internal string GetComponent(int field_, int index_)
        {
            string[] components = GetField(field_).Split(m_componentSeparator);
            return index_ <= components.Length ? components[index_ - 1] : string.Empty;
        }

        internal void SetComponent(int field_, int index_, string value_)
        {
            List<string> components = GetField(field_).Split(m_componentSeparator).ToList();
            while (components.Count < index_)
            {
                components.Add(string.Empty);
            }
            components[index_ - 1] = value_;
            SetField(field_, string.Join(m_componentSeparator.ToString(), components));
        }

        internal virtual void Write(StringBuilder sb_, char separator_)
        {
            sb_.Append(string.Join(separator_.ToString(), m_fields));
            sb_.Append('\r');
        }
    }

    public class xHL7Storage
    {
        private readonly List<xHL7Segment> m_segments = new List<xHL7Segment>();

        public xHL7Header Header { get; set; }

        /// <summary>
        /// Reads one message from the buffer's ReadPosition. With framed_ a leading VT is skipped and
        /// reading stops at FS. False when the text holds no MSH segment.
        /// </summary>
        public bool Deserialize(PacketBuffer pb_, bool framed_)
        {
            StringBuilder text = new StringBuilder();
            while (!pb_.AtEndOfStream)
            {
                char val = pb_.ReadChar();
                if (framed_ && val == (char)eAstmControlChar.FS)
                {
                    break;
                }
                if (!framed_ || val != (char)eAstmControlChar.VT)
                {
                    text.Append(val);
                }
            }
            string message = Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(text.ToString()));
            List<string> lines = message.Split('\r').Select(l => l.Trim('\n')).Where(l => l.Length > 0).ToList();
            int msh = lines.FindIndex(l => l.StartsWith("MSH") && l.Length > 3);
            if (msh < 0)
            {
                return false;
            }
            char separator = lines[msh][3];
            Header = new xHL7Header(this);
            Header.m_fields = lines[msh].Substring(4).Split(separator).ToList();
            Header.m_fields.InsertRange(0, new[] { "MSH", separator.ToString() });
            Header.m_componentSeparator = Header.GetField(2).Length > 0 ? Header.GetField(2)[0] : '^';
            m_segments.Clear();

            xHL7Patient patient = null;
            xHL7CommonOrderSegment order = null;
            foreach (string line in lines.Skip(msh + 1))
            {
                List<string> fields = line.Split(separator).ToList();
                xHL7Segment segment;
                switch (fields[0])
                {
                    case "MSA":
                        segment = Header.MSA_Segment = new xHL7MSA(this);
                        break;
                    case "PID":
                        segment = patient = new xHL7Patient();
                        Header.Patients.Add(patient);
                        order = null;
                        break;
                    case "PV1":
                        segment = new xHL7PatientVisit();
                        if (patient != null)
                        {
                            patient.PV1 = (xHL7PatientVisit)segment;
                        }
                        break;
                    case "ORC":
                        segment = order = new xHL7CommonOrderSegment();
                        if (patient != null)
                        {
                            patient.ORC.Add(order);
                        }
                        break;
                    case "OBR":
                        segment = new xHL7ObservationRequest();
                        if (order != null)
                        {
                            order.OBR.Add((xHL7ObservationRequest)segment);
                        }
                        break;
                    default:
                        segment = new xHL7Segment(fields[0]);
                        break;
                }
                segment.m_fields = fields;
                segment.m_componentSeparator = Header.m_componentSeparator;
                if (segment != Header.MSA_Segment)
                {
                    m_segments.Add(segment);
                }
            }
            return true;
        }

        /// <summary>
        /// Appends the message, MSH first and its MSA right after it, to pb_ and returns pb_.
        /// </summary>
        public PacketBuffer Serialize(PacketBuffer pb_)
        {
            char separator = Header.GetField(1)[0];
            StringBuilder sb = new StringBuilder();
            Header.Write(sb, separator);
            if (Header.MSA_Segment != null)
            {
                Header.MSA_Segment.Write(sb, separator);
            }
            foreach (xHL7Segment segment in m_segments)
            {
                segment.Write(sb, separator);
            }
            pb_.WriteString(sb.ToString());
            return pb_;
        }
    }

    public class xHL7Header : xHL7Segment
    {
        public xHL7Header(xHL7Storage storage_) : base("MSH")
        {
            Patients = new List<xHL7Patient>();
        }

        public string f09_MessageType
        {
            get { return GetField(9); }
            set { SetField(9, value); }
        }

        public string f10_MessageControlId
        {
            get { return GetField(10); }
            set { SetField(10, value); }
        }

        public string f15_AcceptAckType
        {
            get { return GetField(15); }
            set { SetField(15, value); }
        }

        public string f16_ApplicationAckType
        {
            get { return GetField(16); }
            set { SetField(16, value); }
        }

        /// <summary>
        /// Drops trailing empty fields when the header is written.
        /// </summary>
        public bool TrimBlankFields { get; set; }

        public xHL7MSA MSA_Segment { get; set; }

        public List<xHL7Patient> Patients { get; private set; }

        /// <summary>
        /// A header for storage_ with a copy of this header's MSH fields only.
        /// </summary>
        public xHL7Header Clone(xHL7Storage storage_)
        {
            xHL7Header header = new xHL7Header(storage_);
            header.m_fields = new List<string>(m_fields);
            header.m_componentSeparator = m_componentSeparator;
            return header;
        }

        internal override void Write(StringBuilder sb_, char separator_)
        {
            int count = m_fields.Count;
            while (TrimBlankFields && count > 2 && m_fields[count - 1].Length == 0)
            {
                count--;
            }
            sb_.Append("MSH");
            sb_.Append(separator_);
            sb_.Append(string.Join(separator_.ToString(), m_fields.Skip(2).Take(count - 2)));
            sb_.Append('\r');
        }
    }

    public class xHL7MSA : xHL7Segment
    {
        public xHL7MSA(xHL7Storage storage_) : base("MSA")
        {
        }

        public string f01_AcknowledgementCode
        {
            get { return GetField(1); }
            set { SetField(1, value); }
        }

        public string f02_MessageControlId
        {
            get { return GetField(2); }
            set { SetField(2, value); }
        }
    }

    /// <summary>
    /// A PID segment with the PV1 and ORC segments that follow it.
    /// </summary>
    public class xHL7Patient : xHL7Segment
    {
        internal xHL7Patient() : base("PID")
        {
            ORC = new List<xHL7CommonOrderSegment>();
        }

        public string f02_PatientIdExternal
        {
            get { return GetField(2); }
            set { SetField(2, value); }
        }

        public string f03_PatientIdInternal
        {
            get { return GetField(3); }
            set { SetField(3, value); }
        }

        public xHL7PersonName f05_Patient
        {
            get { return new xHL7PersonName(this, 5); }
        }

        /// <summary>
        /// PID-7, written yyyyMMdd.
        /// </summary>
        public DateTimeOffset f07_DOB
        {
            get { return DateTimeOffset.ParseExact(GetField(7).Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture); }
            set { SetField(7, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture)); }
        }

        public xHL7PatientVisit PV1 { get; internal set; }

        public List<xHL7CommonOrderSegment> ORC { get; private set; }
    }

    /// <summary>
    /// The components of a person name field: family name first, then given name.
    /// </summary>
    public class xHL7PersonName
    {
        private readonly xHL7Segment m_segment;
        private readonly int m_field;

        internal xHL7PersonName(xHL7Segment segment_, int field_)
        {
            m_segment = segment_;
            m_field = field_;
        }

        public string c01_LastName
        {
            get { return m_segment.GetComponent(m_field, 1); }
            set { m_segment.SetComponent(m_field, 1, value); }
        }

        public string c02_FirstName
        {
            get { return m_segment.GetComponent(m_field, 2); }
            set { m_segment.SetComponent(m_field, 2, value); }
        }
    }

    public class xHL7PatientVisit : xHL7Segment
    {
        internal xHL7PatientVisit() : base("PV1")
        {
        }

        public string f19_VisitId
        {
            get { return GetField(19); }
            set { SetField(19, value); }
        }
    }

    /// <summary>
    /// An ORC segment with the OBR segments that follow it.
    /// </summary>
    public class xHL7CommonOrderSegment : xHL7Segment
    {
        internal xHL7CommonOrderSegment() : base("ORC")
        {
            OBR = new List<xHL7ObservationRequest>();
        }

        public string f02_PlacerOrderNumber
        {
            get { return GetField(2); }
            set { SetField(2, value); }
        }

        public List<xHL7ObservationRequest> OBR { get; private set; }
    }

    public class xHL7ObservationRequest : xHL7Segment
    {
        internal xHL7ObservationRequest() : base("OBR")
        {
        }

        public string f02_PlacerOrderNumber
        {
            get { return GetField(2); }
            set { SetField(2, value); }
        }
    }
}
