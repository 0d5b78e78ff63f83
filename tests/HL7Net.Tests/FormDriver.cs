namespace HL7Net.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// A shown Form1 driven through its controls, pumping its message loop while waiting.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        public readonly Form1 Form = new Form1();
        private readonly System.Windows.Forms.Timer m_boxTimer = new System.Windows.Forms.Timer { Interval = 100 };

        public FormDriver()
        {
            Form.Show();
            Application.DoEvents();
        }

        public T Find<T>(string name_) where T : Control
        {
            return (T)Form.Controls.Find(name_, true)[0];
        }

        public string this[string name_]
        {
            get { return Find<Control>(name_).Text; }
            set { Find<Control>(name_).Text = value; }
        }

        public void Click(string name_)
        {
            Find<Button>(name_).PerformClick();
        }

        public void Check(string name_, bool checked_)
        {
            Find<CheckBox>(name_).Checked = checked_;
        }

        public object Field(string name_)
        {
            return typeof(Form1).GetField(name_, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public bool WaitFor(Func<bool> condition_, int seconds_ = 10)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds_);
            while (!condition_())
            {
                if (DateTime.Now > until)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public void Pump(int milliseconds_)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds_);
            WaitFor(() => DateTime.Now > until, 60);
        }

        /// <summary>
        /// Points the outbound side at the listener, with one-second send ticks typed into Wait Time
        /// as a user would, leaving the box.
        /// </summary>
        public void SendTo(TcpListener listener_)
        {
            this["tb_WaitTime"] = "1";
            Assert.True(Form.ValidateChildren());
            this["tb_RemoteServer"] = "127.0.0.1";
            this["tb_RemotePort"] = ((IPEndPoint)listener_.LocalEndpoint).Port.ToString();
        }

        /// <summary>
        /// Listens on a free port and connects a peer to it.
        /// </summary>
        public Socket ListenAndConnect()
        {
            int port = FreePort();
            this["tb_ListenPort"] = port.ToString();
            Click("btn_Listen");
            Socket peer = new TcpClient("127.0.0.1", port).Client;
            Assert.True(WaitFor(() => this["lbl_InBoundStatus"] == "Connected"));
            return peer;
        }

        /// <summary>
        /// Clicks the button and, in the file dialog that it shows, opens path_. Open is pressed
        /// once the dialog has had time to load its folder, and again until the dialog closes.
        /// </summary>
        public void ClickAndOpen(string button_, string path_)
        {
            FileDialog ofd = (FileDialog)Field("ofd");
            int shownTicks = 0;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "DialogForm" && f.Visible) && ++shownTicks % 8 == 0)
                    {
                        DialogPart<ComboBox>(ofd, "fileNameComboBox").Text = path_;
                        DialogPart<Button>(ofd, "openSaveButton").PerformClick();
                    }
                };
                timer.Start();
                Click(button_);
            }
        }

        private static T DialogPart<T>(FileDialog dialog_, string name_)
        {
            return (T)typeof(FileDialog).GetField(name_, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog_);
        }

        /// <summary>
        /// From now on closes every message box the form shows; the list gathers their texts.
        /// </summary>
        public List<string> MessageBoxes()
        {
            List<string> texts = new List<string>();
            m_boxTimer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box != null)
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Controls.OfType<Button>().First().PerformClick();
                }
            };
            m_boxTimer.Start();
            return texts;
        }

        /// <summary>
        /// Reads from the peer until count_ bytes have come, pumping the form meanwhile.
        /// </summary>
        public byte[] Receive(Socket peer_, int count_, int seconds_ = 10)
        {
            List<byte> data = new List<byte>();
            byte[] buffer = new byte[4096];
            WaitFor(() =>
            {
                while (peer_.Available > 0)
                {
                    data.AddRange(buffer.Take(peer_.Receive(buffer)));
                }
                return data.Count >= count_;
            }, seconds_);
            return data.ToArray();
        }

        /// <summary>
        /// True when the peer sees the connection closed within the time.
        /// </summary>
        public bool SeesClose(Socket peer_)
        {
            return WaitFor(() => peer_.Poll(0, SelectMode.SelectRead) && peer_.Available == 0);
        }

        public Socket Accept(TcpListener listener_)
        {
            Assert.True(WaitFor(listener_.Pending));
            return listener_.AcceptSocket();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string TempFile(params string[] lines_)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines_);
            return path;
        }

        public static string Text(byte[] data_)
        {
            return Encoding.UTF8.GetString(data_);
        }

        public void Dispose()
        {
            m_boxTimer.Dispose();
            Form.m_ServerSocket?.Destroy();
            Form.m_ClientSocket?.Disconnect(true);
            Pump(200);
            Form.Close();
            Form.Dispose();
        }
    }
}
