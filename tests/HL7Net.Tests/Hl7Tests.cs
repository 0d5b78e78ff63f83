/*
 * Checks HL7 handling through the form over loopback, with a raw socket playing the other side and
 * exact bytes compared. Inbound messages framed with VT and FS are shown with their control
 * characters spelled out and are answered with an ACK. Expect ACK holds queued sends until a
 * proper reply arrives. Repeat sends copies of a message with fresh ids and patients.
 */
namespace HL7Net.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using Xunit;

    public class Hl7Tests
    {
        /// <summary>
        /// One inbound message: VT, four CR-ended segments, then FS and CR, with no trailing LF.
        /// </summary>
        private const string Message = "\vMSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|MSG0001|P|2.3\rPID|1||12345||Doe^John||19800101|M\rOBR|1|S1||GLU\rOBX|1|NM|GLU||5.5|mmol/L\r\x1c\r";
        /// <summary>
        /// The reply expected for Message: its MSH with type ACK^ and an MSA AA carrying the
        /// control id MSG0001, ended with FS CR LF.
        /// </summary>
        private const string Ack = "\vMSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ACK^|MSG0001|P|2.3\rMSA|AA|MSG0001\r\x1c\r\n";

        [Fact]
        public void InboundMessageWholeOrInChunksIsShownAndAutoAcknowledged()
        {
            // Set by the icon's Disposed handler and checked after the using block, to show that
            // disposing the driver also disposes the tray icon.
            bool iconDisposed = false;
            using (FormDriver driver = new FormDriver())
            {
                driver.Check("ckb_AutoAck", true);
                // The loaded file holds an AE line. Yet both the automatic reply and the button
                // below send the AA ack built from the message.
                driver.ClickAndOpen("btn_LoadAckNak", FormDriver.TempFile("MSA|AE|loaded"));
                Socket peer = driver.ListenAndConnect();

                peer.Send(Encoding.ASCII.GetBytes(Message));
                Assert.Equal(Ack, FormDriver.Text(driver.Receive(peer, Ack.Length)));
                Assert.Contains("{VT}MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|MSG0001|P|2.3{CR}", driver["rtb_Inbound"]);
                Assert.Contains("OBX|1|NM|GLU||5.5|mmol/L{CR}\n{FS}{CR}", driver["rtb_Inbound"]);
                Assert.Contains("{VT}MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ACK^|MSG0001|P|2.3{CR}", driver["rtb_Inbound"]);
                System.Windows.Forms.NotifyIcon icon = (System.Windows.Forms.NotifyIcon)driver.Field("notifyIcon1");
                Assert.True(icon.Visible);
                icon.Disposed += (s, e) => iconDisposed = true;

                // Three chunks, split at 20 and 70 characters with pauses between, still make one
                // message and earn the same ack.
                foreach (string chunk in new[] { Message.Substring(0, 20), Message.Substring(20, 50), Message.Substring(70) })
                {
                    peer.Send(Encoding.ASCII.GetBytes(chunk));
                    driver.Pump(200);
                }
                Assert.Equal(Ack, FormDriver.Text(driver.Receive(peer, Ack.Length)));

                driver.Click("btn_SendAckNak");
                Assert.Equal(Ack, FormDriver.Text(driver.Receive(peer, Ack.Length)));

                // A framed body that is not HL7 shows a parse error and gets no reply within one
                // second.
                peer.Send(Encoding.ASCII.GetBytes("\vnot an HL7 message\r\x1c\r"));
                Assert.True(driver.WaitFor(() => driver["rtb_Inbound"].Contains("Could not Deserialize received packet:")));
                Assert.Empty(driver.Receive(peer, 1, 1));
            }
            Assert.True(iconDisposed);
        }

        [Fact]
        public void ExpectAckHoldsTheNextMessageUntilTheReply()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string file = FormDriver.TempFile("MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|MSG0001|P|2.3");
            string framed = "\vMSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|MSG0001|P|2.3\r\x1c\r\n";
            using (FormDriver driver = new FormDriver())
            {
                driver.SendTo(listener);
                // Selecting the file twice queues two copies. Only the first goes out before a
                // reply comes.
                driver.ClickAndOpen("btn_SelectFile", file);
                driver.ClickAndOpen("btn_SelectFile", file);
                driver.Click("btn_Start");

                Socket peer = driver.Accept(listener);
                Assert.Equal(framed, FormDriver.Text(driver.Receive(peer, framed.Length)));
                // A reply with MSH but no MSA segment does not release the second copy, even over
                // three one-second ticks.
                peer.Send(Encoding.ASCII.GetBytes("\vMSH|^~\\&|LIS|FAC|LAB|FAC|20250101120000||ACK^|1|P|2.3\r\x1c\r\n"));
                Assert.Empty(driver.Receive(peer, 1, 3));

                // The full ACK with MSA|AA releases the second copy, and that reply is shown in
                // the outbound box.
                peer.Send(Encoding.ASCII.GetBytes(Ack));
                Assert.Equal(framed, FormDriver.Text(driver.Receive(peer, framed.Length)));
                Assert.Contains("MSA|AA|MSG0001{CR}", driver["rtb_Outbound"]);
                driver.Click("btn_Stop");
            }
            listener.Stop();
        }

        [Fact]
        public void RepeatsQueueCopiesWithTheNextIdsAndNewPatients()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string file = FormDriver.TempFile(
                "MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORM^O01|MSG0001|P|2.3",
                "PID|1|111|222||Doe^John^Q||19800101|M",
                "PV1|1|O|||||||||||||||||V1|||",
                "ORC|NW|S1||G1",
                "OBR|1|S1||GLU^Glucose",
                "OBX|1|NM|GLU||5.5|mmol/L");
            using (FormDriver driver = new FormDriver())
            {
                driver.SendTo(listener);
                driver.Check("ckb_ExpectACK", false);
                // Repeat 2 means three messages in all. The copies take 30000001 to 30000003, so
                // once the file is selected the boxes already show the next values: 30000004,
                // 50000004 and 2015004.
                driver["tb_Repeat"] = "2";
                driver.ClickAndOpen("btn_SelectFile", file);
                Assert.Equal(new[] { "30000004", "50000004", "2015004" }, new[] { driver["tb_VisitId"], driver["tb_MRN"], driver["tb_SampleId"] });
                driver.Click("btn_Start");

                Socket peer = driver.Accept(listener);
                // 600 bytes is more than two of these messages, about 250 bytes each, and less
                // than three. Waiting for it therefore waits for the third, and up to 20 seconds
                // allows for the ticks.
                string received = FormDriver.Text(driver.Receive(peer, 3 * 200, 20));
                string[] messages = received.Split(new[] { "\x1c\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(3, messages.Length);
                for (int i = 0; i < 3; i++)
                {
                    string[] segments = messages[i].TrimStart('\v').TrimEnd('\r').Split('\r');
                    Assert.Equal("MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORM^O01|" + (30000001 + i) + "|P|2.3", segments[0]);
                    // Each copy gets a new MRN, repeated in PID fields 2 and 3, new lowercase
                    // names of 20 and 15 letters with the middle initial kept, and an eight-digit
                    // birth date.
                    Match pid = Regex.Match(segments[1], @"^PID\|1\|(\d+)\|(\d+)\|\|([a-z]{20})\^([a-z]{15})\^Q\|\|(\d{8})\|M$");
                    Assert.True(pid.Success, segments[1]);
                    Assert.Equal((50000001 + i).ToString(), pid.Groups[1].Value);
                    Assert.Equal(pid.Groups[1].Value, pid.Groups[2].Value);
                    // The visit id replaces the PV1 value, and the sample id goes into ORC and
                    // OBR. OBX passes through unchanged.
                    Assert.Equal("PV1|1|O|||||||||||||||||" + (30000001 + i) + "|||", segments[2]);
                    Assert.Equal("ORC|NW|" + (2015001 + i) + "||G1", segments[3]);
                    Assert.Equal("OBR|1|" + (2015001 + i) + "||GLU^Glucose", segments[4]);
                    Assert.Equal("OBX|1|NM|GLU||5.5|mmol/L", segments[5]);
                }
                driver.Click("btn_Stop");

                // A file without a PID segment is refused with this message box.
                List<string> boxes = driver.MessageBoxes();
                driver["tb_Repeat"] = "1";
                driver.ClickAndOpen("btn_SelectFile", FormDriver.TempFile("MSH|^~\\&|LAB|FAC|LIS|FAC|20250101120000||ORU^R01|1|P|2.3"));
                Assert.Contains("Input Date missing a PID Segment", boxes);
            }
            listener.Stop();
        }
    }
}
