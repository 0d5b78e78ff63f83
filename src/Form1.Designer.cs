namespace HL7Net
{
    partial class Form1
    {
        private enum InboundDataState
        {
            None,
            Receiving
        };
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_RemoteServer = new System.Windows.Forms.TextBox();
            this.tb_RemotePort = new System.Windows.Forms.TextBox();
            this.btn_RemoteConnect = new System.Windows.Forms.Button();
            this.btn_RemoteDisconnect = new System.Windows.Forms.Button();
            this.rtb_Outbound = new System.Windows.Forms.RichTextBox();
            this.btn_SelectFile = new System.Windows.Forms.Button();
            this.btn_ClearOutbound = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_ListenPort = new System.Windows.Forms.TextBox();
            this.btn_Listen = new System.Windows.Forms.Button();
            this.btn_ListenStop = new System.Windows.Forms.Button();
            this.rtb_Inbound = new System.Windows.Forms.RichTextBox();
            this.btn_ClearInbound = new System.Windows.Forms.Button();
            this.lbl_RemoteServerStatus = new System.Windows.Forms.Label();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.lbl_InBoundStatus = new System.Windows.Forms.Label();
            this.btn_LoadAckNak = new System.Windows.Forms.Button();
            this.btn_SendAckNak = new System.Windows.Forms.Button();
            this.tb_Repeat = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ckb_ExpectACK = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_VisitId = new System.Windows.Forms.TextBox();
            this.tb_MRN = new System.Windows.Forms.TextBox();
            this.tb_SampleId = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tb_WaitTime = new System.Windows.Forms.TextBox();
            this.err = new System.Windows.Forms.ErrorProvider(this.components);
            this.cb_Starting = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.ckb_Disconnect = new System.Windows.Forms.CheckBox();
            this.btn_Start = new System.Windows.Forms.Button();
            this.btn_Stop = new System.Windows.Forms.Button();
            this.ckb_CreateOutLog = new System.Windows.Forms.CheckBox();
            this.ckb_CreateInLog = new System.Windows.Forms.CheckBox();
            this.ckb_AutoAck = new System.Windows.Forms.CheckBox();
            this.btn_CloseSocket = new System.Windows.Forms.Button();
            this.rb_HL7 = new System.Windows.Forms.RadioButton();
            this.rb_Astm = new System.Windows.Forms.RadioButton();
            this.rb_POCT = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.err)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Remove Server Address";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(39, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Remote Port Number";
            // 
            // tb_RemoteServer
            // 
            this.tb_RemoteServer.Location = new System.Drawing.Point(151, 25);
            this.tb_RemoteServer.Name = "tb_RemoteServer";
            this.tb_RemoteServer.Size = new System.Drawing.Size(147, 20);
            this.tb_RemoteServer.TabIndex = 2;
            // 
            // tb_RemotePort
            // 
            this.tb_RemotePort.Location = new System.Drawing.Point(151, 59);
            this.tb_RemotePort.Name = "tb_RemotePort";
            this.tb_RemotePort.Size = new System.Drawing.Size(100, 20);
            this.tb_RemotePort.TabIndex = 3;
            // 
            // btn_RemoteConnect
            // 
            this.btn_RemoteConnect.Location = new System.Drawing.Point(361, 28);
            this.btn_RemoteConnect.Name = "btn_RemoteConnect";
            this.btn_RemoteConnect.Size = new System.Drawing.Size(75, 23);
            this.btn_RemoteConnect.TabIndex = 4;
            this.btn_RemoteConnect.Text = "Connect";
            this.btn_RemoteConnect.UseVisualStyleBackColor = true;
            this.btn_RemoteConnect.Click += new System.EventHandler(this.btn_RemoteConnect_Click);
            // 
            // btn_RemoteDisconnect
            // 
            this.btn_RemoteDisconnect.Location = new System.Drawing.Point(484, 28);
            this.btn_RemoteDisconnect.Name = "btn_RemoteDisconnect";
            this.btn_RemoteDisconnect.Size = new System.Drawing.Size(75, 23);
            this.btn_RemoteDisconnect.TabIndex = 5;
            this.btn_RemoteDisconnect.Text = "Disconnect";
            this.btn_RemoteDisconnect.UseVisualStyleBackColor = true;
            this.btn_RemoteDisconnect.Click += new System.EventHandler(this.btn_RemoteDisconnect_Click);
            // 
            // rtb_Outbound
            // 
            this.rtb_Outbound.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtb_Outbound.Location = new System.Drawing.Point(26, 98);
            this.rtb_Outbound.MaxLength = 1000000;
            this.rtb_Outbound.Name = "rtb_Outbound";
            this.rtb_Outbound.Size = new System.Drawing.Size(746, 247);
            this.rtb_Outbound.TabIndex = 6;
            this.rtb_Outbound.Text = "";
            // 
            // btn_SelectFile
            // 
            this.btn_SelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SelectFile.Location = new System.Drawing.Point(778, 264);
            this.btn_SelectFile.Name = "btn_SelectFile";
            this.btn_SelectFile.Size = new System.Drawing.Size(75, 23);
            this.btn_SelectFile.TabIndex = 7;
            this.btn_SelectFile.Text = "File to Send";
            this.btn_SelectFile.UseVisualStyleBackColor = true;
            this.btn_SelectFile.Click += new System.EventHandler(this.btn_SelectFile_Click);
            // 
            // btn_ClearOutbound
            // 
            this.btn_ClearOutbound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_ClearOutbound.Location = new System.Drawing.Point(860, 293);
            this.btn_ClearOutbound.Name = "btn_ClearOutbound";
            this.btn_ClearOutbound.Size = new System.Drawing.Size(75, 23);
            this.btn_ClearOutbound.TabIndex = 8;
            this.btn_ClearOutbound.Text = "Clear";
            this.btn_ClearOutbound.UseVisualStyleBackColor = true;
            this.btn_ClearOutbound.Click += new System.EventHandler(this.btn_ClearOutbound_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 366);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Port to Listen on:";
            // 
            // tb_ListenPort
            // 
            this.tb_ListenPort.Location = new System.Drawing.Point(113, 363);
            this.tb_ListenPort.Name = "tb_ListenPort";
            this.tb_ListenPort.Size = new System.Drawing.Size(100, 20);
            this.tb_ListenPort.TabIndex = 10;
            // 
            // btn_Listen
            // 
            this.btn_Listen.Location = new System.Drawing.Point(235, 361);
            this.btn_Listen.Name = "btn_Listen";
            this.btn_Listen.Size = new System.Drawing.Size(121, 23);
            this.btn_Listen.TabIndex = 11;
            this.btn_Listen.Text = "Listen for Remote";
            this.btn_Listen.UseVisualStyleBackColor = true;
            this.btn_Listen.Click += new System.EventHandler(this.btn_Listen_Click);
            // 
            // btn_ListenStop
            // 
            this.btn_ListenStop.Location = new System.Drawing.Point(385, 360);
            this.btn_ListenStop.Name = "btn_ListenStop";
            this.btn_ListenStop.Size = new System.Drawing.Size(99, 23);
            this.btn_ListenStop.TabIndex = 12;
            this.btn_ListenStop.Text = "Stop Listening";
            this.btn_ListenStop.UseVisualStyleBackColor = true;
            this.btn_ListenStop.Click += new System.EventHandler(this.btn_ListenStop_Click);
            // 
            // rtb_Inbound
            // 
            this.rtb_Inbound.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtb_Inbound.Location = new System.Drawing.Point(26, 419);
            this.rtb_Inbound.MaxLength = 1000000;
            this.rtb_Inbound.Name = "rtb_Inbound";
            this.rtb_Inbound.Size = new System.Drawing.Size(746, 293);
            this.rtb_Inbound.TabIndex = 13;
            this.rtb_Inbound.Text = "";
            // 
            // btn_ClearInbound
            // 
            this.btn_ClearInbound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_ClearInbound.Location = new System.Drawing.Point(697, 718);
            this.btn_ClearInbound.Name = "btn_ClearInbound";
            this.btn_ClearInbound.Size = new System.Drawing.Size(75, 23);
            this.btn_ClearInbound.TabIndex = 14;
            this.btn_ClearInbound.Text = "Clear";
            this.btn_ClearInbound.UseVisualStyleBackColor = true;
            this.btn_ClearInbound.Click += new System.EventHandler(this.btn_ClearInbound_Click);
            // 
            // lbl_RemoteServerStatus
            // 
            this.lbl_RemoteServerStatus.AutoSize = true;
            this.lbl_RemoteServerStatus.Location = new System.Drawing.Point(358, 66);
            this.lbl_RemoteServerStatus.Name = "lbl_RemoteServerStatus";
            this.lbl_RemoteServerStatus.Size = new System.Drawing.Size(35, 13);
            this.lbl_RemoteServerStatus.TabIndex = 15;
            this.lbl_RemoteServerStatus.Text = "label4";
            // 
            // ofd
            // 
            this.ofd.FileName = "*.*";
            // 
            // lbl_InBoundStatus
            // 
            this.lbl_InBoundStatus.AutoSize = true;
            this.lbl_InBoundStatus.Location = new System.Drawing.Point(274, 387);
            this.lbl_InBoundStatus.Name = "lbl_InBoundStatus";
            this.lbl_InBoundStatus.Size = new System.Drawing.Size(35, 13);
            this.lbl_InBoundStatus.TabIndex = 16;
            this.lbl_InBoundStatus.Text = "label4";
            // 
            // btn_LoadAckNak
            // 
            this.btn_LoadAckNak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_LoadAckNak.Location = new System.Drawing.Point(808, 447);
            this.btn_LoadAckNak.Name = "btn_LoadAckNak";
            this.btn_LoadAckNak.Size = new System.Drawing.Size(108, 23);
            this.btn_LoadAckNak.TabIndex = 17;
            this.btn_LoadAckNak.Text = "Load Ack/Nak";
            this.btn_LoadAckNak.UseVisualStyleBackColor = true;
            this.btn_LoadAckNak.Click += new System.EventHandler(this.btn_LoadAckNak_Click);
            // 
            // btn_SendAckNak
            // 
            this.btn_SendAckNak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SendAckNak.Location = new System.Drawing.Point(808, 489);
            this.btn_SendAckNak.Name = "btn_SendAckNak";
            this.btn_SendAckNak.Size = new System.Drawing.Size(108, 23);
            this.btn_SendAckNak.TabIndex = 18;
            this.btn_SendAckNak.Text = "Send Ack/Nak";
            this.btn_SendAckNak.UseVisualStyleBackColor = true;
            this.btn_SendAckNak.Click += new System.EventHandler(this.btn_SendAckNak_Click);
            // 
            // tb_Repeat
            // 
            this.tb_Repeat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Repeat.Location = new System.Drawing.Point(787, 110);
            this.tb_Repeat.MaxLength = 3;
            this.tb_Repeat.Name = "tb_Repeat";
            this.tb_Repeat.Size = new System.Drawing.Size(30, 20);
            this.tb_Repeat.TabIndex = 19;
            this.tb_Repeat.TextChanged += new System.EventHandler(this.tb_Repeat_TextChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(778, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = "Repeats";
            // 
            // ckb_ExpectACK
            // 
            this.ckb_ExpectACK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckb_ExpectACK.AutoSize = true;
            this.ckb_ExpectACK.Checked = true;
            this.ckb_ExpectACK.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckb_ExpectACK.Location = new System.Drawing.Point(781, 241);
            this.ckb_ExpectACK.Name = "ckb_ExpectACK";
            this.ckb_ExpectACK.Size = new System.Drawing.Size(83, 17);
            this.ckb_ExpectACK.TabIndex = 21;
            this.ckb_ExpectACK.Text = "Expect ACK";
            this.ckb_ExpectACK.UseVisualStyleBackColor = true;
            this.ckb_ExpectACK.CheckedChanged += new System.EventHandler(this.ckb_ExpectACK_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(788, 139);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 22;
            this.label5.Text = "VisitID";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(793, 165);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 13);
            this.label6.TabIndex = 23;
            this.label6.Text = "MRN";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(772, 191);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 13);
            this.label7.TabIndex = 24;
            this.label7.Text = "SampleID";
            // 
            // tb_VisitId
            // 
            this.tb_VisitId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_VisitId.Enabled = false;
            this.tb_VisitId.Location = new System.Drawing.Point(831, 136);
            this.tb_VisitId.MaxLength = 20;
            this.tb_VisitId.Name = "tb_VisitId";
            this.tb_VisitId.Size = new System.Drawing.Size(100, 20);
            this.tb_VisitId.TabIndex = 25;
            this.tb_VisitId.Text = "30000001";
            // 
            // tb_MRN
            // 
            this.tb_MRN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_MRN.Enabled = false;
            this.tb_MRN.Location = new System.Drawing.Point(831, 162);
            this.tb_MRN.MaxLength = 20;
            this.tb_MRN.Name = "tb_MRN";
            this.tb_MRN.Size = new System.Drawing.Size(100, 20);
            this.tb_MRN.TabIndex = 26;
            this.tb_MRN.Text = "50000001";
            // 
            // tb_SampleId
            // 
            this.tb_SampleId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_SampleId.Enabled = false;
            this.tb_SampleId.Location = new System.Drawing.Point(834, 188);
            this.tb_SampleId.MaxLength = 20;
            this.tb_SampleId.Name = "tb_SampleId";
            this.tb_SampleId.Size = new System.Drawing.Size(97, 20);
            this.tb_SampleId.TabIndex = 27;
            this.tb_SampleId.Text = "2015001";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(831, 94);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(104, 13);
            this.label8.TabIndex = 28;
            this.label8.Text = "Wait Time (seconds)";
            // 
            // tb_WaitTime
            // 
            this.tb_WaitTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_WaitTime.Location = new System.Drawing.Point(857, 110);
            this.tb_WaitTime.Name = "tb_WaitTime";
            this.tb_WaitTime.Size = new System.Drawing.Size(49, 20);
            this.tb_WaitTime.TabIndex = 29;
            this.tb_WaitTime.TextChanged += new System.EventHandler(this.tb_WaitTime_TextChanged);
            this.tb_WaitTime.Validating += new System.ComponentModel.CancelEventHandler(this.tb_WaitTime_Validating);
            // 
            // err
            // 
            this.err.ContainerControl = this;
            // 
            // cb_Starting
            // 
            this.cb_Starting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_Starting.FormattingEnabled = true;
            this.cb_Starting.Location = new System.Drawing.Point(847, 659);
            this.cb_Starting.Name = "cb_Starting";
            this.cb_Starting.Size = new System.Drawing.Size(123, 21);
            this.cb_Starting.TabIndex = 32;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(795, 662);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(43, 13);
            this.label10.TabIndex = 33;
            this.label10.Text = "Starting";
            // 
            // ckb_Disconnect
            // 
            this.ckb_Disconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckb_Disconnect.AutoSize = true;
            this.ckb_Disconnect.Location = new System.Drawing.Point(781, 218);
            this.ckb_Disconnect.Name = "ckb_Disconnect";
            this.ckb_Disconnect.Size = new System.Drawing.Size(150, 17);
            this.ckb_Disconnect.TabIndex = 34;
            this.ckb_Disconnect.Text = "Disconnect after complete";
            this.ckb_Disconnect.UseVisualStyleBackColor = true;
            // 
            // btn_Start
            // 
            this.btn_Start.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Start.Location = new System.Drawing.Point(856, 264);
            this.btn_Start.Name = "btn_Start";
            this.btn_Start.Size = new System.Drawing.Size(75, 23);
            this.btn_Start.TabIndex = 35;
            this.btn_Start.Text = "Start";
            this.btn_Start.UseVisualStyleBackColor = true;
            this.btn_Start.Click += new System.EventHandler(this.btn_Start_Click);
            // 
            // btn_Stop
            // 
            this.btn_Stop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Stop.Enabled = false;
            this.btn_Stop.Location = new System.Drawing.Point(778, 293);
            this.btn_Stop.Name = "btn_Stop";
            this.btn_Stop.Size = new System.Drawing.Size(75, 23);
            this.btn_Stop.TabIndex = 36;
            this.btn_Stop.Text = "Stop";
            this.btn_Stop.UseVisualStyleBackColor = true;
            this.btn_Stop.Click += new System.EventHandler(this.btn_Stop_Click);
            // 
            // ckb_CreateOutLog
            // 
            this.ckb_CreateOutLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckb_CreateOutLog.AutoSize = true;
            this.ckb_CreateOutLog.Location = new System.Drawing.Point(781, 322);
            this.ckb_CreateOutLog.Name = "ckb_CreateOutLog";
            this.ckb_CreateOutLog.Size = new System.Drawing.Size(123, 17);
            this.ckb_CreateOutLog.TabIndex = 37;
            this.ckb_CreateOutLog.Text = "Create Data Log File";
            this.ckb_CreateOutLog.UseVisualStyleBackColor = true;
            // 
            // ckb_CreateInLog
            // 
            this.ckb_CreateInLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckb_CreateInLog.AutoSize = true;
            this.ckb_CreateInLog.Location = new System.Drawing.Point(808, 557);
            this.ckb_CreateInLog.Name = "ckb_CreateInLog";
            this.ckb_CreateInLog.Size = new System.Drawing.Size(123, 17);
            this.ckb_CreateInLog.TabIndex = 38;
            this.ckb_CreateInLog.Text = "Create Data Log File";
            this.ckb_CreateInLog.UseVisualStyleBackColor = true;
            // 
            // ckb_AutoAck
            // 
            this.ckb_AutoAck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckb_AutoAck.AutoSize = true;
            this.ckb_AutoAck.Location = new System.Drawing.Point(808, 534);
            this.ckb_AutoAck.Name = "ckb_AutoAck";
            this.ckb_AutoAck.Size = new System.Drawing.Size(70, 17);
            this.ckb_AutoAck.TabIndex = 39;
            this.ckb_AutoAck.Text = "Auto Ack";
            this.ckb_AutoAck.UseVisualStyleBackColor = true;
            // 
            // btn_CloseSocket
            // 
            this.btn_CloseSocket.Location = new System.Drawing.Point(544, 360);
            this.btn_CloseSocket.Name = "btn_CloseSocket";
            this.btn_CloseSocket.Size = new System.Drawing.Size(110, 23);
            this.btn_CloseSocket.TabIndex = 41;
            this.btn_CloseSocket.Text = "Close Socket";
            this.btn_CloseSocket.UseVisualStyleBackColor = true;
            this.btn_CloseSocket.Click += new System.EventHandler(this.btn_CloseSocket_Click);
            // 
            // rb_HL7
            // 
            this.rb_HL7.AutoSize = true;
            this.rb_HL7.Checked = true;
            this.rb_HL7.Location = new System.Drawing.Point(808, 367);
            this.rb_HL7.Name = "rb_HL7";
            this.rb_HL7.Size = new System.Drawing.Size(69, 17);
            this.rb_HL7.TabIndex = 43;
            this.rb_HL7.TabStop = true;
            this.rb_HL7.Text = "HL7 data";
            this.rb_HL7.UseVisualStyleBackColor = true;
            // 
            // rb_Astm
            // 
            this.rb_Astm.AutoSize = true;
            this.rb_Astm.Location = new System.Drawing.Point(808, 387);
            this.rb_Astm.Name = "rb_Astm";
            this.rb_Astm.Size = new System.Drawing.Size(81, 17);
            this.rb_Astm.TabIndex = 44;
            this.rb_Astm.TabStop = true;
            this.rb_Astm.Text = "ASTM Data";
            this.rb_Astm.UseVisualStyleBackColor = true;
            // 
            // rb_POCT
            // 
            this.rb_POCT.AutoSize = true;
            this.rb_POCT.Location = new System.Drawing.Point(808, 410);
            this.rb_POCT.Name = "rb_POCT";
            this.rb_POCT.Size = new System.Drawing.Size(80, 17);
            this.rb_POCT.TabIndex = 45;
            this.rb_POCT.TabStop = true;
            this.rb_POCT.Text = "POCT Data";
            this.rb_POCT.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 743);
            this.Controls.Add(this.rb_POCT);
            this.Controls.Add(this.rb_Astm);
            this.Controls.Add(this.rb_HL7);
            this.Controls.Add(this.btn_CloseSocket);
            this.Controls.Add(this.ckb_AutoAck);
            this.Controls.Add(this.ckb_CreateInLog);
            this.Controls.Add(this.ckb_CreateOutLog);
            this.Controls.Add(this.btn_Stop);
            this.Controls.Add(this.btn_Start);
            this.Controls.Add(this.ckb_Disconnect);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.cb_Starting);
            this.Controls.Add(this.tb_WaitTime);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tb_SampleId);
            this.Controls.Add(this.tb_MRN);
            this.Controls.Add(this.tb_VisitId);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ckb_ExpectACK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tb_Repeat);
            this.Controls.Add(this.btn_SendAckNak);
            this.Controls.Add(this.btn_LoadAckNak);
            this.Controls.Add(this.lbl_InBoundStatus);
            this.Controls.Add(this.lbl_RemoteServerStatus);
            this.Controls.Add(this.btn_ClearInbound);
            this.Controls.Add(this.rtb_Inbound);
            this.Controls.Add(this.btn_ListenStop);
            this.Controls.Add(this.btn_Listen);
            this.Controls.Add(this.tb_ListenPort);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btn_ClearOutbound);
            this.Controls.Add(this.btn_SelectFile);
            this.Controls.Add(this.rtb_Outbound);
            this.Controls.Add(this.btn_RemoteDisconnect);
            this.Controls.Add(this.btn_RemoteConnect);
            this.Controls.Add(this.tb_RemotePort);
            this.Controls.Add(this.tb_RemoteServer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HL7Net";
            ((System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_RemoteServer;
        private System.Windows.Forms.TextBox tb_RemotePort;
        private System.Windows.Forms.Button btn_RemoteConnect;
        private System.Windows.Forms.Button btn_RemoteDisconnect;
        private System.Windows.Forms.RichTextBox rtb_Outbound;
        private System.Windows.Forms.Button btn_SelectFile;
        private System.Windows.Forms.Button btn_ClearOutbound;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tb_ListenPort;
        private System.Windows.Forms.Button btn_Listen;
        private System.Windows.Forms.Button btn_ListenStop;
        private System.Windows.Forms.RichTextBox rtb_Inbound;
        private System.Windows.Forms.Button btn_ClearInbound;
        private System.Windows.Forms.Label lbl_RemoteServerStatus;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.Label lbl_InBoundStatus;
        private System.Windows.Forms.Button btn_LoadAckNak;
        private System.Windows.Forms.Button btn_SendAckNak;
        private System.Windows.Forms.TextBox tb_Repeat;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox ckb_ExpectACK;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_VisitId;
        private System.Windows.Forms.TextBox tb_MRN;
        private System.Windows.Forms.TextBox tb_SampleId;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tb_WaitTime;
        private System.Windows.Forms.ErrorProvider err;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cb_Starting;
        private System.Windows.Forms.CheckBox ckb_Disconnect;
        private System.Windows.Forms.Button btn_Start;
        private System.Windows.Forms.Button btn_Stop;
        private System.Windows.Forms.CheckBox ckb_CreateOutLog;
        private System.Windows.Forms.CheckBox ckb_AutoAck;
        private System.Windows.Forms.CheckBox ckb_CreateInLog;
        private System.Windows.Forms.Button btn_CloseSocket;
        private System.Windows.Forms.RadioButton rb_POCT;
        private System.Windows.Forms.RadioButton rb_Astm;
        private System.Windows.Forms.RadioButton rb_HL7;
    }
}
