/*
 * Runs the form's TCP side end to end against loopback sockets and listeners the tests own:
 * outbound connect and disconnect, timed sending from a queue, and the inbound listener with its
 * ACK/NAK button. Failures are checked in the status label, the text boxes and the program log.
 * Per-session logs are read back from disk. FormDriver keeps the form handling events while each
 * test waits.
 */
namespace HL7Net.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using Xunit;

    public class ConnectionTests
    {
        /// <summary>
        /// Reads the most recently written log whose name starts with prefix_, from a folder named
        /// by today's date as yyMMdd under common application data. If the folder or a matching
        /// file is missing, it throws instead of returning.
        /// </summary>
        private static string NewestLog(string prefix_)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorsaLor", "HL7Net", "logs", DateTime.Now.ToString("yyMMdd"));
            return File.ReadAllText(new DirectoryInfo(folder).GetFiles(prefix_ + "*.log").OrderBy(f => f.LastWriteTime).Last().FullName);
        }

        private static string ProgramLog()
        {
            return File.ReadAllText(Path.Combine("HL7Net", "HL7Net.log"));
        }

        [Fact]
        public void ConnectsToAnAddressOrAHostNameAndDisconnects()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (FormDriver driver = new FormDriver())
            {
                driver.Click("btn_RemoteDisconnect");
                foreach (string host in new[] { "127.0.0.1", "localhost" })
                {
                    // Cleared on each pass, so the Contains checks below see only this host's
                    // messages.
                    driver["rtb_Outbound"] = "";
                    driver["tb_RemoteServer"] = host;
                    driver["tb_RemotePort"] = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
                    driver.Click("btn_RemoteConnect");
                    Socket peer = driver.Accept(listener);
                    Assert.True(driver.WaitFor(() => driver["lbl_RemoteServerStatus"] == "Connected"));
                    Assert.Contains("Connected", driver["rtb_Outbound"]);

                    driver.Click("btn_RemoteDisconnect");
                    Assert.True(driver.WaitFor(() => driver["lbl_RemoteServerStatus"] == "Closed"));
                    Assert.Contains("Socket Closed", driver["rtb_Outbound"]);
                    // SeesClose turns true once the peer socket is readable with no bytes waiting,
                    // which is how an orderly close shows.
                    Assert.True(driver.SeesClose(peer));
                }
            }
            listener.Stop();
        }

        [Fact]
        public void ConnectFailuresShowTheTransportError()
        {
            using (FormDriver driver = new FormDriver())
            {
                List<string> boxes = driver.MessageBoxes();
                driver.Click("btn_RemoteConnect");
                // Empty server and port fields yield exactly this one message box, which the timer
                // started by MessageBoxes closes.
                Assert.Equal(new[] { "You must supply both a Remote Server and a Server port" }, boxes);

                driver["tb_RemoteServer"] = "127.0.0.1";
                // FreePort releases the port it found, so nothing listens there and the connect is
                // refused. The 30-second wait allows for a slow failure.
                driver["tb_RemotePort"] = FormDriver.FreePort().ToString();
                driver.Click("btn_RemoteConnect");
                Assert.True(driver.WaitFor(() => driver["lbl_RemoteServerStatus"] == "ConnectFailed", 30));
                Assert.Contains("Transport Error: ConnectFailed", driver["rtb_Outbound"]);
                Assert.Contains("Error Error: ConnectFailed", ProgramLog());

                // Names under .invalid never resolve, so this attempt fails at resolution and the
                // label shows ResolveFailed instead.
                driver["tb_RemoteServer"] = "no-such-host.invalid";
                driver.Click("btn_RemoteConnect");
                Assert.True(driver.WaitFor(() => driver["lbl_RemoteServerStatus"] == "ResolveFailed", 30));
                Assert.Contains("Transport Error: ResolveFailed", driver["rtb_Outbound"]);
            }
        }

        [Fact]
        public void StartSendsOneQueuedMessageATickAndStopHalts()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The file holds two lines. On the wire they become one message: VT, each segment
            // ended by CR, then FS CR LF.
            string file = FormDriver.TempFile("MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|MSG0001|P|2.3", "PID|1||12345");
            string framed = "\vMSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|MSG0001|P|2.3\rPID|1||12345\r\x1c\r\n";
            using (FormDriver driver = new FormDriver())
            {
                driver.SendTo(listener);
                // The peer never replies in this test, so waiting for an ACK is turned off.
                driver.Check("ckb_ExpectACK", false);
                driver.Check("ckb_CreateOutLog", true);
                driver.ClickAndOpen("btn_SelectFile", file);
                driver.Click("btn_Start");

                Socket peer = driver.Accept(listener);
                Assert.Equal(framed, FormDriver.Text(driver.Receive(peer, framed.Length)));
                Assert.True(driver.WaitFor(() => driver["lbl_RemoteServerStatus"] == "Data Sent"));
                Assert.Contains("{VT}MSH|^~\\&|LAB", driver["rtb_Outbound"]);

                // Listening on the port the test's listener already holds fails. That error goes
                // to the inbound box while the outbound connection keeps working.
                driver["tb_ListenPort"] = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
                driver.Click("btn_Listen");
                Assert.Contains("Transport Error: ListenFailed", driver["rtb_Inbound"]);
                // Repeat is emptied before a second copy is queued. That copy arrives on the same
                // connection.
                driver["tb_Repeat"] = "";
                driver.ClickAndOpen("btn_SelectFile", file);
                Assert.Equal(framed, FormDriver.Text(driver.Receive(peer, framed.Length)));
                driver.Click("btn_Stop");
                // ckb_CreateOutLog was checked earlier, and the newest out- log records the
                // connection.
                Assert.Contains("Connecting to Host", NewestLog("out-"));

                // After Stop, a newly queued copy is not sent. 2.5 seconds spans more than two
                // one-second ticks.
                driver.ClickAndOpen("btn_SelectFile", file);
                driver.Pump(2500);
                Assert.Equal(0, peer.Available);

                // With ckb_Disconnect checked, Start drops the open connection, connects again,
                // sends the queued copy and closes once more.
                driver.Check("ckb_Disconnect", true);
                driver.Click("btn_Start");
                Assert.True(driver.SeesClose(peer));
                Socket next = driver.Accept(listener);
                Assert.Equal(framed, FormDriver.Text(driver.Receive(next, framed.Length)));
                Assert.True(driver.SeesClose(next));
            }
            listener.Stop();
        }

        [Fact]
        public void ListensAcceptsSendsAckNakAndStops()
        {
            int port = FormDriver.FreePort();
            string ackFile = FormDriver.TempFile("MSH|^~\\&|LIS|FAC|LAB|FAC|20250101120000||ACK^|1|P|2.3", "MSA|AA|MSG0001");
            using (FormDriver driver = new FormDriver())
            {
                // Sending an ACK/NAK while no client is connected leaves the inbound status at
                // Closed.
                driver.ClickAndOpen("btn_LoadAckNak", ackFile);
                driver.Click("btn_SendAckNak");
                Assert.Equal("Closed", driver["lbl_InBoundStatus"]);

                driver["tb_ListenPort"] = port.ToString();
                driver.Check("ckb_CreateInLog", true);
                driver.Click("btn_Listen");
                Assert.Equal("Listening", driver["lbl_InBoundStatus"]);

                Socket peer = new TcpClient("127.0.0.1", port).Client;
                Assert.True(driver.WaitFor(() => driver["lbl_InBoundStatus"] == "Connected"));
                Assert.Contains("Clent Connected resurceUid:", driver["rtb_Inbound"]);

                driver.Click("btn_SendAckNak");
                // The loaded two-line file goes out framed like an outbound message: VT, CR-ended
                // segments, then FS CR LF.
                string ack = "\vMSH|^~\\&|LIS|FAC|LAB|FAC|20250101120000||ACK^|1|P|2.3\rMSA|AA|MSG0001\r\x1c\r\n";
                Assert.Equal(ack, FormDriver.Text(driver.Receive(peer, ack.Length)));
                Assert.True(driver.WaitFor(() => driver["lbl_InBoundStatus"] == "Data Sent"));

                // Stopping the listener closes the connected peer and swaps which of Listen and
                // Stop is enabled.
                driver.Click("btn_ListenStop");
                Assert.True(driver.SeesClose(peer));
                Assert.True(driver.WaitFor(() => driver.Find<System.Windows.Forms.Button>("btn_Listen").Enabled));
                Assert.False(driver.Find<System.Windows.Forms.Button>("btn_ListenStop").Enabled);
                Assert.Contains("Clent Connected resurceUid:", NewestLog("In-"));

                // After CloseSocket the port refuses connections, yet a later Listen takes new
                // clients on it again.
                driver.Click("btn_CloseSocket");
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
                driver.Click("btn_Listen");
                new TcpClient("127.0.0.1", port);
                Assert.True(driver.WaitFor(() => driver["lbl_InBoundStatus"] == "Connected"));
            }
        }

        [Fact]
        public void ListenOnAPortInUseAndADroppedPeerShowTheTransportError()
        {
            // Another listener holds the port on all addresses, so the form's listen on it reports
            // ListenFailed.
            TcpListener other = new TcpListener(IPAddress.Any, 0);
            other.Start();
            using (FormDriver driver = new FormDriver())
            {
                driver["tb_ListenPort"] = ((IPEndPoint)other.LocalEndpoint).Port.ToString();
                driver.Click("btn_Listen");
                Assert.Contains("Transport Error: ListenFailed", driver["rtb_Inbound"]);
                Assert.Contains("Error Error: ListenFailed", ProgramLog());

                driver.Click("btn_CloseSocket");
                int port = FormDriver.FreePort();
                driver["tb_ListenPort"] = port.ToString();
                driver.Click("btn_Listen");
                Socket peer = new TcpClient("127.0.0.1", port).Client;
                Assert.True(driver.WaitFor(() => driver["lbl_InBoundStatus"] == "Connected"));
                // A zero linger time makes Close send a reset instead of an orderly FIN. The
                // form's receive then fails with an error rather than ending with zero bytes,
                // which shows up as ReceiveFailed.
                peer.LingerState = new LingerOption(true, 0);
                peer.Close();
                Assert.True(driver.WaitFor(() => driver["rtb_Inbound"].Contains("Transport Error: ReceiveFailed")));
                Assert.Contains("Error Error: ReceiveFailed", ProgramLog());
            }
            other.Stop();
        }
    }
}
