/*
 * A test tool that sends framed HL7 messages to a remote host and receives HL7, ASTM or POCT
 * traffic from clients that connect to it. On the outbound side, Select File queues framed packets
 * in m_repeat. The background thread running outPutData wakes every waitTime seconds. On the UI
 * thread it checks that Start was pressed, that the client socket is connected (connecting on
 * demand), and that any expected ACK has arrived, and then writes the next queued packet. On the
 * inbound side, a ServerSocket feeds OnDataReceived, which joins chunks in m_pb under m_dataState
 * until a message terminator is seen. It then shows the traffic with control characters marked and
 * can send an automatic acknowledgement back to ServerResourceId. The socket callbacks keep the
 * shared flags m_connected, m_dataSent and ACKReceived current, and the send loop reads them to
 * decide each step.
 */
namespace HL7Net
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using xEngine.Framework;
    using xEngine.Connector.ClientSocket;
    using xEngine.Connector.ServerSocket;
    using System.Drawing;
    using System.Threading;

    public partial class Form1 : Form, IServerSocketCallback, IProvideLoggerContext, IClientSocketCallback, IAstm1381Callback
    {
        /// <summary>
        /// Created in the constructor before either socket, because both socket constructors and
        /// the ASTM handler take this logger.
        /// </summary>
        public ILogger m_log = null;
        /// <summary>
        /// Only log_level is read, by MaxLogLevel, so the logger runs at Max unless this entry is
        /// changed.
        /// </summary>
        public xParamDictionary m_params = new xParamDictionary() { { "log_level", "Max" } };
        /// <summary>
        /// Both are rebuilt from the first chunk of each inbound POCT message, and the terminator
        /// is then searched for in later chunks.
        /// </summary>
        public string m_PoctHeader = string.Empty;
        public string m_PoctTerminator = string.Empty;
        /// <summary>
        /// Null until Listen is pressed and again after Close Socket. Listen reuses an existing
        /// instance rather than binding a second time.
        /// </summary>
        public ServerSocket m_ServerSocket;
        /// <summary>
        /// Holds the reply that Send Ack/Nak writes. Load Ack/Nak fills it from a file, and the HL7
        /// auto-ack path replaces it with each generated ACK.
        /// </summary>
        PacketBuffer pb_AckNak;
        /// <summary>
        /// Id of the most recently connected inbound client, or Guid.Empty when none is connected.
        /// Every server-side write, including ASTM replies and acks, is addressed to it.
        /// </summary>
        private Guid ServerResourceId;
        private string m_inLogFile = string.Empty;
        private StreamWriter m_insw;
        /// <summary>
        /// These two fields carry a partial inbound message from one OnDataReceived call to the
        /// next. Listen resets both so a new session does not continue a stale buffer.
        /// </summary>
        private InboundDataState m_dataState = InboundDataState.None;
        PacketBuffer m_pb = null;
        /// <summary>
        /// Entries offered in cb_Starting. The display code treats the selected entry as the
        /// start-of-message character.
        /// </summary>
        string[] starting = { "VT" };

        /// <summary>
        /// Null whenever no outbound connection is open or pending. isClientConnected treats null
        /// as permission to open a new connection.
        /// </summary>
        public ClientSocket m_ClientSocket;
        /// <summary>
        /// Framed packets waiting to be written by outPutData. Select File appends to this queue,
        /// and neither Start nor Stop clears it.
        /// </summary>
        SyncList<PacketBuffer> m_repeat = new SyncList<PacketBuffer>();
        /// <summary>
        /// Release flag for the next packet when Expect ACK is checked. outPutData clears it on
        /// each write, and a parsed reply with an MSA segment sets it again.
        /// </summary>
        bool ACKReceived = true;
        /// <summary>
        /// Set by OnSocketConnected and cleared by the client close and error callbacks.
        /// </summary>
        bool m_connected = false;
        /// <summary>
        /// Set once the client socket reports a packet sent. isReadyForNextPacket uses it to
        /// trigger Disconnect after complete.
        /// </summary>
        bool m_dataSent = false;
        bool m_Started = false;

        private string m_outLogFile = string.Empty;
        private StreamWriter m_outsw;

        private string m_fileToSend = string.Empty;

        /// <summary>
        /// Poll interval of the send thread, in seconds. A valid value typed into the wait-time box
        /// replaces it, and the new value takes effect on the next wait.
        /// </summary>
        int waitTime = 5;

        /// <summary>
        /// Template for every outbound connection. Host and port are overwritten from the text
        /// boxes on each connect, and the retry and timeout entries are passed through unchanged.
        /// </summary>
        public xParamDictionary m_ClientParms = new xParamDictionary
        {
            { "host_name", "" },
            { "port_number", "0" },
            { "connect_try_count", "3" },
            { "connect_try_wait", "5" },
            { "connect_timeout", "5" },
            { "dns_timeout", "5" }
        };

        /// <summary>
        /// Added to components in the constructor, so Dispose releases it along with the designer
        /// components.
        /// </summary>
        private NotifyIcon notifyIcon1;

        /// <summary>
        /// Handle of the background thread that runs outPutData, which is the only place queued
        /// packets are written.
        /// </summary>
        ThreadProcImpl m_output;
        Astm1381 m_astm;

        /// <summary>
        /// Always the form itself. Callbacks that arrive on socket threads use it to reach the UI
        /// thread through InvokeIfRequired.
        /// </summary>
        private Form1 frmRef;
        Random lname = new Random();
        Random fname = new Random();
        Random dob = new Random();

        /// <summary>
        /// Controls are created first because everything after refers to them. The send thread is
        /// created last, so every field outPutData reads is already set.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            frmRef = this;
            lbl_RemoteServerStatus.Text = "Closed";
            lbl_InBoundStatus.Text = "Closed";
            btn_SelectFile.Enabled = true;
            btn_RemoteDisconnect.Enabled = false;
            btn_SendAckNak.Enabled = false;
            btn_Listen.Enabled = true;
            btn_ListenStop.Enabled = false;
            ACKReceived = true;

            m_log = new Logger(this);
            tb_WaitTime.Text = waitTime.ToString();
            tb_Repeat.Text = "0";
            foreach (string st in starting)
            {
                cb_Starting.Items.Add(st);
            }
            // Selects VT, the only entry, so the display code always has a start character.
            cb_Starting.SelectedIndex = 0;
            notifyIcon1 = new NotifyIcon();
            components.Add(notifyIcon1);

            m_ClientSocket = null;
            m_ServerSocket = null;
            m_connected = false;
            m_dataSent = false;
            m_Started = false;
            m_output = ThreadProcImpl.CreateThread(outPutData);
            m_astm = new Astm1381(this);
        }

        /// <summary>
        /// Sets only the icon, title, text and error style of the tray balloon. It does not make
        /// the icon visible or show the balloon.
        /// </summary>
        private void SetBalloonTip()
        {
            notifyIcon1.Icon = SystemIcons.Exclamation;
            notifyIcon1.BalloonTipTitle = "Balloon Tip Title";
            notifyIcon1.BalloonTipText = "Balloon Tip Text.";
            notifyIcon1.BalloonTipIcon = ToolTipIcon.Error;
        }

        /// <summary>
        /// Attached by addToInboundRTB when a complete message is shown. Clicking the tray icon
        /// hides it again.
        /// </summary>
        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            notifyIcon1.Visible = false;
        }

        #region IProvideLoggerContext Members

        public string CallerName
        {
            get { return "HL7Net"; }
        }

        public string LogDirectory
        {
            // Returns the same value as CallerName, so logs go to a directory with the caller's
            // name.
            get { return this.CallerName; }
        }

        /// <summary>
        /// Maps the log_level text to an LL value. Any text not listed keeps the initial value, so
        /// misspelled levels log at Max.
        /// </summary>
        LL IProvideLoggerContext.MaxLogLevel
        {
            get
            {
                // Start from Max so that unknown names fall through unchanged.
                LL maxLogLevel = LL.Max;
                switch (m_params.ParamString("log_level", "Max"))
                {
                    case "None":
                        maxLogLevel = LL.None;
                        break;
                    case "Error":
                        maxLogLevel = LL.Error;
                        break;
                    case "Warning":
                        maxLogLevel = LL.Warn;
                        break;
                    case "Info":
                        maxLogLevel = LL.Info;
                        break;
                    case "Debug":
                        maxLogLevel = LL.Debug;
                        break;
                    case "Debug1":
                        maxLogLevel = LL.Debug1;
                        break;
                    case "Debug2":
                        maxLogLevel = LL.Debug2;
                        break;
                    case "Debug3":
                        maxLogLevel = LL.Debug3;
                        break;
                    case "Debug4":
                        maxLogLevel = LL.Debug4;
                        break;
                    case "Max":
                        maxLogLevel = LL.Max;
                        break;
                }
                return maxLogLevel;
            }
        }

        #endregion IProvideLoggerContext Members

        /// <summary>
        /// Any text that parses as an int is accepted. For example "0", "-5" and "70000" all pass,
        /// so the allowed port range is not checked here.
        /// </summary>
        private bool isValidPort(string port_)
        {
            int prt = 0;
            if (int.TryParse(port_, out prt))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Invalid or empty port text makes this return silently. The first press creates and binds
        /// the server socket. Later presses, after a client leaves, keep the same socket and only
        /// reset the buttons and the inbound log.
        /// </summary>
        private void btn_Listen_Click(object sender, EventArgs e)
        {
            if (tb_ListenPort.Text == string.Empty || !(isValidPort(tb_ListenPort.Text)))
            {
                return;
            }
            m_dataState = InboundDataState.None;
            m_pb = null;
            // connection_limit lets several clients connect, but ServerResourceId tracks only the
            // most recent one.
            var parms = new xParamDictionary
            {
                { "port_number", tb_ListenPort.Text },
                { "connection_limit", "5" }
            };

            if (m_ServerSocket == null)
            {
                addToInboundRTB("Creating Listening Socket on Port:" + tb_ListenPort.Text);
                m_ServerSocket = new ServerSocket(this, m_log);
                m_ServerSocket.BindAndListen(new ServerSocketParams(parms));
            }
            else
            {
                addToInboundRTB("Waiting for New Client Connection");
            }
            lbl_InBoundStatus.Text = "Listening";
            btn_Listen.Enabled = false;
            btn_ListenStop.Enabled = true;
            // Opened after the socket is set up, and only when the Create Data Log File box is
            // checked and no inbound log is open yet.
            createInLogFile();
        }

        private void btn_ListenStop_Click(object sender, EventArgs e)
        {
            // ServerResourceId is Guid.Empty while no client is connected. With no client the
            // buttons are reset here; otherwise OnSocketClosed resets them.
            if (ServerResourceId != Guid.Empty)
            {
                addToInboundRTB("Disconnecting Client ResourceUid:" + ServerResourceId.ToString());
                m_ServerSocket.DisconnectResource(ServerResourceId);
            }
            else
            {
                lbl_InBoundStatus.Text = "Disconnected";
                btn_Listen.Enabled = true;
                btn_ListenStop.Enabled = false;
            }
            // The inbound log is closed even when a client is still being disconnected. Clearing
            // m_inLogFile makes the next Listen start a new file.
            if (m_insw != null)
            {
                m_insw.Close();
                m_insw = null;
            }
            m_inLogFile = string.Empty;
        }

        /// <summary>
        /// Releases the listening socket itself, not just the client. The next Listen therefore
        /// creates and binds a new ServerSocket.
        /// </summary>
        private void btn_CloseSocket_Click(object sender, EventArgs e)
        {
            if (m_ServerSocket != null)
            {
                addToInboundRTB("Destroying Socket");
                m_ServerSocket.Destroy();
                m_ServerSocket = null;
                lbl_InBoundStatus.Text = "Disconnected";
                btn_Listen.Enabled = true;
                btn_ListenStop.Enabled = false;
            }
        }

        private void btn_ClearInbound_Click(object sender, EventArgs e)
        {
            rtb_Inbound.Clear();
        }

        /// <summary>
        /// Builds a framed reply from a text file: VT, then each line followed by CR, then FS CR
        /// LF. The file's own line endings are dropped and replaced by CR.
        /// </summary>
        private void btn_LoadAckNak_Click(object sender, EventArgs e)
        {
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                pb_AckNak = new PacketBuffer();
                pb_AckNak.Write(eAstmControlChar.VT);
                using (StreamReader sr = new StreamReader(ofd.FileName))
                {
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        pb_AckNak.WriteString(line);
                        pb_AckNak.Write(eAstmControlChar.CR);
                    }
                }
                pb_AckNak.Write(eAstmControlChar.FS);
                pb_AckNak.Write(eAstmControlChar.CR);
                pb_AckNak.Write(eAstmControlChar.LF);
                btn_SendAckNak.Enabled = true;
            }
        }

        /// <summary>
        /// Does nothing before a server socket exists. The button stays disabled until Load Ack/Nak
        /// or an auto-ack has filled pb_AckNak.
        /// </summary>
        private void btn_SendAckNak_Click(object sender, EventArgs e)
        {
            if (m_ServerSocket == null)
            {
                return;
            }
            lbl_InBoundStatus.Text = "Sending";
            addToInboundRTB(pb_AckNak, pb_AckNak.Length);
            m_ServerSocket.AsyncWrite(ServerResourceId, Guid.NewGuid(), pb_AckNak);
        }

        /// <summary>
        /// Clears the whole box when appending would come near MaxLength. With the designer's
        /// 1000000 and a 100-character message, the clear happens once TextLength reaches 999850.
        /// Each entry is also copied to the inbound log when one is open.
        /// </summary>
        private void addToInboundRTB(string msg_)
        {
            if (rtb_Inbound.TextLength >= rtb_Inbound.MaxLength - (msg_.Length + 50))
            {
                rtb_Inbound.Clear();
            }
            rtb_Inbound.AppendText(Environment.NewLine);
            rtb_Inbound.AppendText(System.DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss") + ": ");
            rtb_Inbound.AppendText(msg_);
            writeToInFile(msg_);
        }

        /// <summary>
        /// Renders a buffer from position 0 for length_ characters. Control characters appear as
        /// {NAME} in dark red, named from eAstmControlChar, and CR also starts a new line. An FS CR
        /// pair anywhere in the buffer raises a tray balloon.
        /// </summary>
        private void addToInboundRTB(PacketBuffer pb_, int length_)
        {
            if (rtb_Inbound.TextLength >= rtb_Inbound.MaxLength - (length_ + 50))
            {
                rtb_Inbound.Clear();
            }
            char stch = (char)eAstmControlChar.VT;

            bool notify = false;
            string msgNow = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss");
            {
                string start = cb_Starting.SelectedItem as string;
                if (start == "VT")
                {
                    stch = (char)eAstmControlChar.VT;
                }

                // FS followed by CR is the trailer of a framed message. Only its presence matters
                // here, not its position.
                int pos = pb_.GetPatternPosition(0, new byte[] { (byte)eAstmControlChar.FS, (byte)eAstmControlChar.CR });
                if (pos != -1)
                {
                    notify = true;
                }

                // The read position is reset because the buffer has just been written, and its
                // cursor would otherwise sit at the end.
                pb_.ReadPosition = 0;
                for (int i = 0; i < length_; i++)
                {
                    if (!pb_.AtEndOfStream)
                    {
                        char val = pb_.ReadChar();
                        if (val == stch)
                        {
                            rtb_Inbound.AppendText("HL7 Data Received " + msgNow);
                            rtb_Inbound.AppendText(Environment.NewLine);
                        }
                        if (Char.IsControl(val))
                        {
                            // Enum.ToString gives the member name for a defined code. For a
                            // control character with no member, it gives the number instead.
                            string str = ((eAstmControlChar)Convert.ToInt32(val)).ToString();
                            rtb_Inbound.SelectionColor = Color.DarkRed;
                            rtb_Inbound.AppendText("{" + str + "}");
                            rtb_Inbound.SelectionColor = Color.Black;
                            if (val == '\r')
                            {
                                rtb_Inbound.AppendText(Environment.NewLine);
                            }
                        }
                        else
                        {
                            rtb_Inbound.AppendText(val.ToString());
                        }
                    }
                }
                if (notify)
                {
                    // Removing before adding keeps exactly one handler attached, however many
                    // messages arrive.
                    notifyIcon1.Click -= notifyIcon1_Click;
                    notifyIcon1.Click += notifyIcon1_Click;
                    notifyIcon1.Icon = SystemIcons.Information;
                    notifyIcon1.BalloonTipTitle = "HL7 Data";
                    notifyIcon1.BalloonTipText = "HL7 Data Received on." + Environment.NewLine + msgNow;
                    notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                    notifyIcon1.Visible = true;
                    // Requests a three-second balloon. Clicking the icon hides it through
                    // notifyIcon1_Click.
                    notifyIcon1.ShowBalloonTip(3000);
                }
                // The log receives the raw text copy, not the marked-up display.
                writeToInFile(pb_, length_);
            }
        }

        /// <summary>
        /// Does nothing when no inbound log is open. Otherwise it copies the first length_ bytes as
        /// a string, independent of the read position.
        /// </summary>
        private void writeToInFile(PacketBuffer pb_, int length_)
        {
            if (m_insw == null)
            {
                return;
            }
            string hl7 = pb_.GetRangeCopyAsString(0, length_);
            writeToInFile(hl7);
        }

        private void writeToInFile(string msg_)
        {
            if (m_insw == null)
            {
                return;
            }
            // The timestamp is written directly in front of the message text, with no separator
            // between them.
            m_insw.WriteLine(System.DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss") + msg_);
        }

        /// <summary>
        /// Counterpart of writeToInFile for the outbound log. It returns at once unless Start
        /// opened a log file.
        /// </summary>
        private void writeToOutFile(PacketBuffer pb_, int length_)
        {
            if (m_outsw == null)
            {
                return;
            }
            string hl7 = pb_.GetRangeCopyAsString(0, length_);
            writeToOutFile(hl7);
        }

        private void writeToOutFile(string msg_)
        {
            if (m_outsw == null)
            {
                return;
            }
            m_outsw.WriteLine(System.DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss") + msg_);
        }

        /// <summary>
        /// Unlike the inbound version, this adds no newline before the entry, so callers end their
        /// messages with "\n".
        /// </summary>
        private void addToOutboundRTB(string msg_)
        {
            if (rtb_Outbound.TextLength >= rtb_Outbound.MaxLength - (msg_.Length + 50))
            {
                rtb_Outbound.Clear();
            }
            rtb_Outbound.AppendText(System.DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss"));
            rtb_Outbound.AppendText(msg_);
            writeToOutFile(msg_);
        }

        /// <summary>
        /// Reads from the buffer's current read position, not from 0. The client OnDataReceived
        /// resets ReadPosition after this call before it parses the same buffer.
        /// </summary>
        private void addToOutboundRTB(PacketBuffer pb_, int length)
        {
            if (rtb_Outbound.TextLength >= rtb_Outbound.MaxLength - (length + 50))
            {
                rtb_Outbound.Clear();
            }
            char stch = (char)eAstmControlChar.VT;

            string start = cb_Starting.SelectedItem as string;
            if (start == "VT")
            {
                stch = (char)eAstmControlChar.VT;
            }

            for (int i = 0; i < length; i++)
            {
                if (!pb_.AtEndOfStream)
                {
                    char val = pb_.ReadChar();
                    if (val == stch)
                    {
                        rtb_Outbound.AppendText(System.DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss"));
                        rtb_Outbound.AppendText(Environment.NewLine);
                    }
                    if (Char.IsControl(val))
                    {
                        string str = ((eAstmControlChar)Convert.ToInt32(val)).ToString();
                        rtb_Outbound.SelectionColor = Color.DarkRed;
                        rtb_Outbound.AppendText("{" + str + "}");
                        rtb_Outbound.SelectionColor = Color.Black;
                        if (val == '\r')
                        {
                            rtb_Outbound.AppendText(Environment.NewLine);
                        }
                    }
                    else
                    {
                        rtb_Outbound.AppendText(val.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new ClientSocket on every press. When the params give no IpAddress, the host
        /// is resolved first and OnDnsQueryComplete then calls Connect. isClientConnected also
        /// calls this handler to reconnect on its own.
        /// </summary>
        private void btn_RemoteConnect_Click(object sender, EventArgs e)
        {
            if (tb_RemoteServer.Text == string.Empty || tb_RemotePort.Text == string.Empty)
            {
                MessageBox.Show("You must supply both a Remote Server and a Server port");
                return;
            }
            m_ClientSocket = new ClientSocket(this, m_log);

            m_ClientParms["host_name"] = tb_RemoteServer.Text;
            m_ClientParms["port_number"] = tb_RemotePort.Text;
            ClientSocketParams sockParams = new ClientSocketParams(m_ClientParms);
            if (sockParams.IpAddress == null)
            {
                m_ClientSocket.ResolveHost(sockParams);
            }
            else
            {
                m_ClientSocket.Connect(sockParams);
            }
        }

        /// <summary>
        /// The button is enabled only after OnSocketConnected and disabled again on close or error,
        /// which keeps m_ClientSocket set whenever it can be pressed.
        /// </summary>
        private void btn_RemoteDisconnect_Click(object sender, EventArgs e)
        {
            m_ClientSocket.Disconnect(true);
        }

        /// <summary>
        /// Repeats 0 queues one unmodified copy. Otherwise the do-while with a post-decrement runs
        /// reps + 1 times, each copy with fresh ids and names, so Repeats 3 queues four packets.
        /// New packets are added to whatever is already queued. Empty Repeats text counts as 0.
        /// </summary>
        private void btn_SelectFile_Click(object sender, EventArgs e)
        {
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                m_fileToSend = ofd.FileName;
                int reps = 0;
                // Non-numeric or empty text leaves reps at 0, so a single copy is queued.
                int.TryParse(tb_Repeat.Text, out reps);
                if (reps == 0)
                {
                    PacketBuffer pb = CreateOutputHL7(ofd.FileName, false);
                    m_repeat.Add(pb);
                    return;
                }
                else
                {
                    do
                    {
                        PacketBuffer pb = CreateOutputHL7(ofd.FileName, true);
                        m_repeat.Add(pb);
                    } while (reps-- > 0);
                }
            }
        }

        /// <summary>
        /// Reads the file into CR-terminated lines. When modify is true, it parses the lines as
        /// HL7, stamps new ids, names and date of birth into the first patient, and serializes the
        /// result. Either way it wraps the data as VT, message, FS CR LF.
        /// </summary>
        private PacketBuffer CreateOutputHL7(string filename, bool modify)
        {
            PacketBuffer pb = new PacketBuffer();
            using (StreamReader sr = new StreamReader(filename))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    pb.WriteString(line);
                    pb.Write(eAstmControlChar.CR);
                }
            }

            if (modify)
            {
                xHL7Storage Storage = new xHL7Storage();
                Storage.Deserialize(pb, true);

                // Without a PID segment the message box is shown and the buffer is returned as
                // read, without the VT and FS CR LF framing.
                if (Storage.Header.Patients.Count == 0)
                {
                    MessageBox.Show("Input Date missing a PID Segment");
                    return pb;
                }
                #region random data stuff
                // incrText returns the box's current value and then bumps the box. With "50000001"
                // shown, this copy gets 50000001 and the next copy gets 50000002.
                Storage.Header.Patients[0].f02_PatientIdExternal = incrText(tb_MRN);
                // The internal patient id is kept equal to the external one.
                Storage.Header.Patients[0].f03_PatientIdInternal = Storage.Header.Patients[0].f02_PatientIdExternal;
                Storage.Header.Patients[0].f05_Patient.c01_LastName = createRndWord(20, lname);
                Storage.Header.Patients[0].f05_Patient.c02_FirstName = createRndWord(15, fname);
                Storage.Header.Patients[0].f07_DOB = RandomDay(dob).ToDateTimeOffset();
                // The VisitId counter supplies the message control id, and the PV1 visit id is set
                // to the same value when a PV1 segment exists.
                Storage.Header.f10_MessageControlId = incrText(tb_VisitId);

                if (Storage.Header.Patients[0].PV1 != null)
                {
                    Storage.Header.Patients[0].PV1.f19_VisitId = Storage.Header.f10_MessageControlId;
                }

                // Each ORC takes its own next sample id, and every OBR under that ORC copies the
                // ORC's placer order number.
                if (Storage.Header.Patients[0].ORC.Count > 0)
                {
                    foreach (xHL7CommonOrderSegment orc in Storage.Header.Patients[0].ORC)
                    {
                        orc.f02_PlacerOrderNumber = incrText(tb_SampleId);
                        foreach (xHL7ObservationRequest req in orc.OBR)
                        {
                            req.f02_PlacerOrderNumber = orc.f02_PlacerOrderNumber;
                        }
                    }
                }
                #endregion
                // A fresh buffer is needed because the serialized message replaces the text that
                // was read from the file.
                pb = new PacketBuffer();
                Storage.Serialize(pb);
            }
            PacketBuffer sendbuf = new PacketBuffer();
            sendbuf.Write(eAstmControlChar.VT);
            sendbuf.Write(pb, 0, pb.Length);
            sendbuf.Write(eAstmControlChar.FS);
            sendbuf.Write(eAstmControlChar.CR);
            sendbuf.Write(eAstmControlChar.LF);
            return sendbuf;
        }

        /// <summary>
        /// Returns the current number and leaves the box one higher, so "30000001" is returned and
        /// the box then shows "30000002". Convert.ToInt32 throws FormatException when the text is
        /// empty or not numeric.
        /// </summary>
        private string incrText(TextBox tb)
        {
            string ret = tb.Text;
            int value = Convert.ToInt32(tb.Text);
            value++;
            tb.Text = value.ToString();
            return ret;
        }

        /// <summary>
        /// Also sets ACKReceived, which frees a sender that is stuck waiting for an ACK.
        /// </summary>
        private void btn_ClearOutbound_Click(object sender, EventArgs e)
        {
            rtb_Outbound.Clear();
            ACKReceived = true;
        }

        /// <summary>
        /// Non-numeric text is blanked. The id boxes are enabled only for a positive repeat count,
        /// because only modified copies use those counters.
        /// </summary>
        private void tb_Repeat_TextChanged(object sender, EventArgs e)
        {
            int test = 0;
            if (!int.TryParse(tb_Repeat.Text, out test))
            {
                tb_Repeat.Text = string.Empty;
            }
            if (test > 0)
            {
                tb_MRN.Enabled = true;
                tb_VisitId.Enabled = true;
                tb_SampleId.Enabled = true;
            }
            else
            {
                tb_MRN.Enabled = false;
                tb_VisitId.Enabled = false;
                tb_SampleId.Enabled = false;
            }
        }

        /// <summary>
        /// gen.Next(range) never returns range itself. The result therefore falls between the fixed
        /// start date and yesterday.
        /// </summary>
        private DateTime RandomDay(Random gen)
        {
            DateTime start = new DateTime(1915, 1, 1);
            int range = (DateTime.Today - start).Days;
            return start.AddDays(gen.Next(range));
        }

        /// <summary>
        /// Alternates a consonant and a vowel until the name reaches length. For length 4, one
        /// possible run is "b", "ba", "bar", "bare". A "q" is written as "qu" only when three
        /// characters still fit, leaving room for the vowel after it; otherwise "q" is redrawn. A
        /// length of 1 skips consonants and yields a single vowel.
        /// </summary>
        private string createRndWord(int length, Random rnd)
        {
            string[] consonants = { "b", "c", "d", "f", "g", "h", "j", "k", "l", "m", "n", "p", "q", "r", "s", "t", "v", "w", "x", "y", "z" };
            string[] vowels = { "a", "e", "i", "o", "u" };
            string Name = "";
            while (Name.Length < length)
            {
                //b = our next letter which is randomly picked from the array
                if (length != 1)
                {
                    string b = GetRandomLetter(rnd, consonants);
                    if (b == "q" && Name.Length + 3 <= length)
                    {
                        Name = Name + "qu";
                    }
                    else
                    {
                        while (b == "q")
                        {
                            b = GetRandomLetter(rnd, consonants);
                        }
                        // For an odd length the loop can end on a consonant. For length 5, "bare"
                        // becomes "barek", and then the vowel no longer fits.
                        if (Name.Length + 1 <= length)
                        {
                            Name = Name + b;
                        }
                    }
                }
                //vowels
                if (Name.Length + 1 <= length)
                {
                    Name = Name + GetRandomLetter(rnd, vowels);
                }
            }
            return Name;
        }

        private static string GetRandomLetter(Random rnd, string[] letters)
        {
            // The upper bound of Random.Next is exclusive, so every index from 0 to Length - 1 can
            // be chosen.
            return letters[rnd.Next(0, letters.Length)];// Random number to pick an array ID
        }

        /// <summary>
        /// Keeps focus in the box until the text is numeric. A valid value replaces waitTime, which
        /// the send thread reads before its next wait.
        /// </summary>
        private void tb_WaitTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int tst = 0;
            err.SetError(tb_WaitTime, "");
            if (int.TryParse(tb_WaitTime.Text, out tst))
            {
                waitTime = tst;
            }
            else
            {
                err.SetError(tb_WaitTime, "Wait time must be numeric");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Blanks any text that is not numeric, so the box is left either empty or numeric. An
        /// empty box then fails Validating.
        /// </summary>
        private void tb_WaitTime_TextChanged(object sender, EventArgs e)
        {
            int tst = 0;
            if (!int.TryParse(tb_WaitTime.Text, out tst))
            {
                tb_WaitTime.Text = string.Empty;
            }
        }

        /// <summary>
        /// First gate of each send tick: nothing is sent until Start is pressed.
        /// </summary>
        private bool isOkToSend()
        {
            if (!m_Started)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Connects on its own only when Start was pressed, packets are queued and no client socket
        /// exists. It returns false for this tick because the connect finishes asynchronously, and
        /// a later tick sends. OnSocketError and OnSocketClosed clear m_ClientSocket so a later tick
        /// can connect again.
        /// </summary>
        private bool isClientConnected()
        {
            if (!m_connected && m_ClientSocket == null && m_Started && !m_repeat.isEmpty)
            {
                addToOutboundRTB("Connecting to Host \n");
                this.btn_RemoteConnect_Click(this, EventArgs.Empty);
                return false;
            }
            if (!m_connected || !m_Started)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Third gate. It holds while an expected ACK is outstanding. After a packet has been sent
        /// with Disconnect after complete checked, it disconnects and holds. OnSocketClosed then
        /// clears m_dataSent and m_ClientSocket, so a later tick reconnects through
        /// isClientConnected. The result is one connection per packet.
        /// </summary>
        private bool isReadyForNextPacket()
        {
            if (!m_Started)
            {
                return false;
            }
            if (ckb_ExpectACK.Checked)
            {
                if (!ACKReceived)
                {
                    return false;
                }
            }
            if (m_dataSent)
            {
                if (ckb_Disconnect.Checked)
                {
                    if (m_ClientSocket != null)
                    {
                        addToOutboundRTB("Disconnecting from Host(shouldConnect)\n");
                        m_ClientSocket.Disconnect(true);
                    }
                    return false;
                }
            }
            return true;
        }

        #region Server Callbacks

        /// <summary>
        /// UI updates are marshalled to the UI thread, while logging runs on the calling thread.
        /// </summary>
        void IServerSocketCallback.OnSocketError(Guid resourceUid, eTransportError error, string message)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_InBoundStatus.Text = "Transport Error: " + error.ToString();
                addToInboundRTB("Transport Error: " + error.ToString() + "\n" + message + "\n" + resourceUid.ToString());
            });
            m_log.Error("Transport Error");
            m_log.Error("Guid: " + resourceUid.ToString());
            m_log.Error("Error: " + error.ToString());
            m_log.Error("Message: " + message);
        }

        /// <summary>
        /// Only the latest client is remembered. When a second client connects, server writes go to
        /// it, and the first client can no longer be addressed.
        /// </summary>
        void IServerSocketCallback.OnClientConnected(Guid resourceUid)
        {
            frmRef.InvokeIfRequired(code =>
            {
                ServerResourceId = resourceUid;
                lbl_InBoundStatus.Text = "Connected";
                btn_ListenStop.Enabled = true;
                addToInboundRTB("Clent Connected resurceUid:" + ServerResourceId.ToString());
            });
        }

        /// <summary>
        /// ServerResourceId is cleared only when the closing client is the current one. An older
        /// client closing leaves the current id in place.
        /// </summary>
        void IServerSocketCallback.OnSocketClosed(Guid resourceUid)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_InBoundStatus.Text = "Disconnected";
                btn_ListenStop.Enabled = false;
                btn_Listen.Enabled = true;
                if (resourceUid == ServerResourceId)
                {
                    ServerResourceId = Guid.Empty;
                }
                addToInboundRTB("Client Socket Closed resurceUid:" + resourceUid.ToString());
            });
        }

        /// <summary>
        /// Selects the handling from the radio buttons: POCT and HL7 are collected here until their
        /// terminator appears, and ASTM is passed to m_astm chunk by chunk.
        /// </summary>
        void IServerSocketCallback.OnDataReceived(Guid resourceUid, byte[] data, int length)
        {
            if (rb_POCT.Checked)
            {
                switch (m_dataState)
                {
                    case InboundDataState.None:
                        m_pb = new PacketBuffer();
                        // The first chunk must hold more than 8 bytes. Its first 9 characters are
                        // taken as the POCT root tag, and the closing tag is built from it:
                        // "<OBS.R01>" gives "</OBS.R01>". The chunk then goes through the Receiving
                        // case, so a message that arrives whole is handled at once. A shorter first
                        // chunk leaves the state at None, so the next chunk starts a new buffer.
                        if (length > 8)
                        {
                            m_PoctHeader = System.Text.Encoding.UTF8.GetString(data, 0, 9);
                            m_PoctTerminator = "</" + m_PoctHeader.Substring(1);
                            m_dataState = InboundDataState.Receiving;
                            goto case InboundDataState.Receiving;
                        }
                        break;

                    // The whole buffer is searched from position 0 on every chunk, so a terminator
                    // that is split across two chunks is still found.
                    case InboundDataState.Receiving:
                        m_pb.Write(data, length);
                        int pos1 = m_pb.GetPatternPosition(0, System.Text.Encoding.UTF8.GetBytes(m_PoctTerminator));
                        if (pos1 >= 0)
                        {
                            frmRef.InvokeIfRequired(code =>
                            {
                                addToInboundRTB(m_pb, m_pb.Length);
                            });

                            if (ckb_AutoAck.Checked)
                            {
                                // A fixed acknowledgement document. Its contents do not depend on
                                // the message that was received.
                                string ackstring = @"<ACK.R01><HDR><HDR.control_id V = ""4001""/><HDR.version_id V = ""POCT1""/><HDR.creation_dttm V = ""2014-04-01T12:12:01+09:00""/></HDR><ACK><ACK.type_cd V = ""AA""/><ACK.ack_control_id V = ""10001""/></ACK></ACK.R01>";
                                PacketBuffer pbAck = new PacketBuffer(System.Text.Encoding.UTF8.GetBytes(ackstring), false);
                                frmRef.InvokeIfRequired(code =>
                                {
                                    addToInboundRTB(pbAck, pbAck.Length);
                                });
                                m_ServerSocket.AsyncWrite(ServerResourceId, Guid.NewGuid(), pbAck);
                            }
                            // The whole buffer is dropped once handled, including any bytes that
                            // followed the terminator in the same chunk.
                            m_pb = null;
                            m_dataState = InboundDataState.None;
                        }
                        else
                        {
                            m_dataState = InboundDataState.Receiving;
                        }
                        break;
                }
                return;
            }
            else if (rb_Astm.Checked)
            {
                // The ASTM handler does its own framing. Its replies come back through
                // SendToDevice and its messages through OnAstmMessageReceived.
                frmRef.InvokeIfRequired(code =>
                {
                    m_astm.OnDataReceived(data, length);
                });
            }
            else
            {
                switch (m_dataState)
                {
                    case InboundDataState.None:
                        m_pb = new PacketBuffer();
                        m_pb.Write(data, length);
                        // FS followed by CR is the trailer of a framed HL7 message.
                        // Until it appears the chunk is kept and the call returns without parsing.
                        int pos_ = m_pb.GetPatternPosition(0, new byte[] { (byte)eAstmControlChar.FS, (byte)eAstmControlChar.CR });
                        if (pos_ < 0)
                        {
                            m_dataState = InboundDataState.Receiving;
                            return;
                        }
                        break;
                    case InboundDataState.Receiving:
                        m_pb.Write(data, length);
                        int pos1 = m_pb.GetPatternPosition(0, new byte[] { (byte)eAstmControlChar.FS, (byte)eAstmControlChar.CR });
                        if (pos1 < 0)
                        {
                            m_dataState = InboundDataState.Receiving;
                            return;
                        }
                        break;
                }

                // Storage holds the parsed message. ackStorage receives the cloned header that
                // becomes the ACK.
                xHL7Storage Storage = new xHL7Storage();
                bool deser = true;
                xHL7Storage ackStorage = new xHL7Storage();
                if (!Storage.Deserialize(m_pb, true))
                {
                    deser = false;
                }

                frmRef.InvokeIfRequired(code =>
                {
                    addToInboundRTB(m_pb, m_pb.Length);
                    if (deser)
                    {
                        if (ckb_AutoAck.Checked)
                        {
                            // The ACK clones the received header, sets the type to ACK^, blanks
                            // both ack-type fields, and adds an MSA segment with code AA that
                            // echoes the original control id. It is framed the same way as
                            // outbound messages.
                            ackStorage.Header = Storage.Header.Clone(Storage);
                            ackStorage.Header.f09_MessageType = "ACK^";
                            ackStorage.Header.f15_AcceptAckType = string.Empty;
                            ackStorage.Header.f16_ApplicationAckType = string.Empty;
                            ackStorage.Header.TrimBlankFields = true;
                            xHL7MSA msa = new xHL7MSA(ackStorage);
                            msa.f01_AcknowledgementCode = "AA";
                            msa.f02_MessageControlId = Storage.Header.f10_MessageControlId;
                            ackStorage.Header.MSA_Segment = msa;

                            lbl_InBoundStatus.Text = "Sending";
                            PacketBuffer pbSerialized = new PacketBuffer();
                            pbSerialized = ackStorage.Serialize(pbSerialized);
                            pb_AckNak = new PacketBuffer();
                            pb_AckNak.Write(eAstmControlChar.VT);
                            pb_AckNak.Write(pbSerialized, 0, pbSerialized.Length);
                            pb_AckNak.Write(eAstmControlChar.FS);
                            pb_AckNak.Write(eAstmControlChar.CR);
                            pb_AckNak.Write(eAstmControlChar.LF);
                            addToInboundRTB(pb_AckNak, pb_AckNak.Length);
                            m_ServerSocket.AsyncWrite(ServerResourceId, Guid.NewGuid(), pb_AckNak);
                        }
                    }
                    else
                    {
                        addToInboundRTB("Could not Deserialize received packet:");
                    }
                    // The reset happens inside the marshalled block, after the buffer has been
                    // displayed, so the next chunk starts a new message.
                    m_pb = null;
                    m_dataState = InboundDataState.None;
                });
            }
        }

        void IServerSocketCallback.OnPacketSent(Guid resourceUid, Guid packetUid)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_InBoundStatus.Text = "Data Sent";
            });
        }

        #endregion Server Callbacks

        #region Client Callbacks

        /// <summary>
        /// Clearing m_ClientSocket and m_connected lets a later send tick try a fresh connection.
        /// </summary>
        void IClientSocketCallback.OnSocketError(eTransportError error, string message)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_RemoteServerStatus.Text = error.ToString();
                m_ClientSocket = null;
                btn_RemoteDisconnect.Enabled = false;
                m_connected = false;
                m_dataSent = false;
                addToOutboundRTB("Transport Error: " + error.ToString() + "\n" + message);
            });
            m_log.Error("Transport Error");
            m_log.Error("Error: " + error.ToString());
            m_log.Error("Message: " + message);
        }

        /// <summary>
        /// Resolution has finished, so the connection attempt starts here with the resolved params.
        /// </summary>
        void IClientSocketCallback.OnDnsQueryComplete(ClientSocketParams socketParams)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_RemoteServerStatus.Text = "Connecting";
            });
            m_ClientSocket.Connect(socketParams);
        }

        /// <summary>
        /// Once m_connected is set, the next send tick passes isClientConnected and can write.
        /// </summary>
        void IClientSocketCallback.OnSocketConnected(ClientSocketParams socketParams)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_RemoteServerStatus.Text = "Connected";
                addToOutboundRTB("Connected \n");
                btn_SelectFile.Enabled = true;
                btn_RemoteDisconnect.Enabled = true;
                m_connected = true;
            });
        }

        /// <summary>
        /// Clearing the socket and m_dataSent completes the disconnect-after-send cycle and permits
        /// reconnecting.
        /// </summary>
        void IClientSocketCallback.OnSocketClosed()
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_RemoteServerStatus.Text = "Closed";
                addToOutboundRTB("Socket Closed \n");
                m_ClientSocket = null;
                btn_RemoteDisconnect.Enabled = false;
                m_connected = false;
                m_dataSent = false;
            });
        }

        /// <summary>
        /// Any parsed reply with an MSA segment releases the sender, since both outcomes of the
        /// code check set ACKReceived. A reply that does not parse, or has no MSA, leaves it held.
        /// </summary>
        void IClientSocketCallback.OnDataReceived(byte[] data, int length)
        {
            PacketBuffer pb = new PacketBuffer(data, 0, length, true);
            frmRef.InvokeIfRequired(code =>
            {
                lbl_RemoteServerStatus.Text = "Data Received";
                addToOutboundRTB(pb, length);
            });
            xHL7Storage Storage = new xHL7Storage();
            // Displaying the reply advanced the read position, so it is reset before parsing.
            pb.ReadPosition = 0;
            if (!Storage.Deserialize(pb, true) || Storage.Header.MSA_Segment == null)
            {
                return;
            }
            if (Storage.Header.MSA_Segment.f01_AcknowledgementCode == "AA")
            {
                ACKReceived = true;
            }
            else
            {
                ACKReceived = true;
            }
        }

        /// <summary>
        /// m_dataSent is what makes isReadyForNextPacket disconnect when Disconnect after complete
        /// is checked.
        /// </summary>
        void IClientSocketCallback.OnPacketSent(Guid packetUid)
        {
            frmRef.InvokeIfRequired(code =>
            {
                lbl_RemoteServerStatus.Text = "Data Sent";
                m_dataSent = true;
            });
        }

        #endregion Client Callbacks

        #region IAstm1381Callback Members

        void IAstm1381Callback.OnAstmMessageSent(xAstmStorage storage_)
        {
        }

        void IAstm1381Callback.OnAstmMessageFail(xAstmStorage storage_)
        {
        }

        /// <summary>
        /// A parsed ASTM message is serialized again so that it can be displayed like any other
        /// inbound buffer.
        /// </summary>
        void IAstm1381Callback.OnAstmMessageReceived(xAstmStorage storage_)
        {
            PacketBuffer pb = new PacketBuffer();
            storage_.Serialize(pb);
            addToInboundRTB(pb, pb.Length);
        }

        ILogger IAstm1381Callback.ProvideLogger()
        {
            return m_log;
        }

        string IAstm1381Callback.ProvideModuleName()
        {
            return "EmulatorV3";
        }

        /// <summary>
        /// ASTM traffic goes back to the inbound client through the server socket, and a control
        /// character is sent as a single byte.
        /// </summary>
        void IAstm1381Callback.SendToDevice(eAstmControlChar val_)
        {
            this.WriteDataToConnector(Guid.NewGuid(), val_);
        }

        void IAstm1381Callback.SendToDevice(Guid frameUid_, PacketBuffer pb_)
        {
            this.WriteDataToConnector(frameUid_, pb_);
        }

        /// <summary>
        /// Wraps the control code in a one-byte buffer addressed to the current inbound client.
        /// </summary>
        private void WriteDataToConnector(Guid guid, eAstmControlChar val_)
        {
            m_ServerSocket.AsyncWrite(ServerResourceId, guid, new PacketBuffer(new byte[] { (byte)val_ }, false));
        }

        private void WriteDataToConnector(Guid guid, PacketBuffer pb_)
        {
            m_ServerSocket.AsyncWrite(ServerResourceId, guid, pb_);
        }

        #endregion IAstm1381Callback Members

        /// <summary>
        /// Runs on the background thread. WaitOne returns true only when the exit event is set,
        /// which ends the loop. Otherwise it times out after waitTime * 1000 ms, for example 5000
        /// ms for 5. The three gates run on the UI thread, and each result is carried back in
        /// shouldContinue. A wait time of 0 makes the loop poll without pausing.
        /// </summary>
        private void outPutData(ManualResetEvent exitEvent_)
        {
            while (true)
            {
                if (exitEvent_.WaitOne(waitTime * 1000))
                {
                    break;
                }

                bool shouldContinue = false;
                frmRef.InvokeIfRequired(code =>
                {
                    shouldContinue = this.isOkToSend();
                });
                if (shouldContinue == false)
                {
                    continue;
                }

                frmRef.InvokeIfRequired(code =>
                {
                    shouldContinue = this.isClientConnected();
                });
                if (shouldContinue == false)
                {
                    continue;
                }

                frmRef.InvokeIfRequired(code =>
                {
                    shouldContinue = this.isReadyForNextPacket();
                });
                if (shouldContinue == false)
                {
                    continue;
                }

                if (!m_repeat.isEmpty)
                {
                    // At most one packet is written per tick, so the wait time paces the sending.
                    PacketBuffer pb = m_repeat.Next();
                    // write the data to the device
                    frmRef.InvokeIfRequired(code =>
                    {
                        ACKReceived = false;
                        lbl_RemoteServerStatus.Text = "Writing Data";
                        addToOutboundRTB(pb, pb.Length);
                        // Written on the UI thread, after the gates have confirmed a live
                        // connection.
                        m_ClientSocket.AsyncWrite(Guid.NewGuid(), pb);
                        if (ckb_ExpectACK.Checked)
                        {
                            ACKReceived = false;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Needs a host and port because isClientConnected connects with them later. If creating
        /// the log folder fails, the method returns before m_Started is set, leaving Start disabled
        /// and Stop enabled.
        /// </summary>
        private void btn_Start_Click(object sender, EventArgs e)
        {
            if (tb_RemoteServer.Text == string.Empty || tb_RemotePort.Text == string.Empty)
            {
                MessageBox.Show("You must supply both a Remote Server and a Server port");
                return;
            }
            btn_Stop.Enabled = true;
            btn_Start.Enabled = false;
            if (ckb_CreateOutLog.Checked)
            {
                if (m_outLogFile == string.Empty)
                {
                    // A per-day folder under the common application data directory. The file
                    // inside it is stamped to the minute.
                    m_outLogFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorsaLor", "HL7Net", "logs", DateTime.Now.ToString("yyMMdd"));
                    try
                    {
                        System.IO.Directory.CreateDirectory(m_outLogFile);
                    }
                    catch (Exception eee)
                    {
                        m_log.Error("Cannot Open OutPut Log File: " + m_outLogFile + "\n" + eee.Message);
                        return;
                    }
                    m_outsw = System.IO.File.CreateText(System.IO.Path.Combine(m_outLogFile, "out-" + DateTime.Now.ToString("yyMMdd-HHmm") + ".log"));
                }
            }

            m_Started = true;
        }

        /// <summary>
        /// The inbound log is opened only when the box is checked and no inbound log is already
        /// open. A failure to create the folder is logged, and listening goes on without a file.
        /// </summary>
        private void createInLogFile()
        {
            if (ckb_CreateInLog.Checked)
            {
                if (m_inLogFile == string.Empty)
                {
                    m_inLogFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorsaLor", "HL7Net", "logs", DateTime.Now.ToString("yyMMdd"));
                    try
                    {
                        System.IO.Directory.CreateDirectory(m_inLogFile);
                    }
                    catch (Exception eee)
                    {
                        m_log.Error("Cannot Open Input Log File: " + m_inLogFile + "\n" + eee.Message);
                        return;
                    }
                    m_insw = System.IO.File.CreateText(System.IO.Path.Combine(m_inLogFile, "In-" + DateTime.Now.ToString("yyMMdd-HHmm") + ".log"));
                }
            }
        }

        /// <summary>
        /// Stops only the sending. The connection and the queued packets stay, and clearing
        /// m_outLogFile makes the next Start open a new log file.
        /// </summary>
        private void btn_Stop_Click(object sender, EventArgs e)
        {
            m_Started = false;
            btn_Stop.Enabled = false;
            btn_Start.Enabled = true;
            if (m_outsw != null)
            {
                m_outsw.Close();
                m_outsw = null;
            }
            m_outLogFile = string.Empty;
        }

        /// <summary>
        /// Checking the box makes the sender wait for a reply before its next packet. Unchecking it
        /// frees the sender at once.
        /// </summary>
        private void ckb_ExpectACK_CheckedChanged(object sender, EventArgs e)
        {
            if (ckb_ExpectACK.Checked)
            {
                ACKReceived = false;
            }
            else
            {
                ACKReceived = true;
            }
        }
    }
}
