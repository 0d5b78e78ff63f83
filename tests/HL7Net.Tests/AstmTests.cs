/*
 * Drives the form's ASTM side over a real loopback connection. A peer socket plays the instrument:
 * it opens a session with ENQ, sends checksummed frames and reads the one-byte ACK or NAK the form
 * writes back. The tests then check the records shown in the inbound box and, for a bad frame, the
 * program log.
 */
namespace HL7Net.Tests
{
    using System.IO;
    using System.Linq;
    using System.Net.Sockets;
    using System.Text;
    using Xunit;

    public class AstmTests
    {
        /// <summary>
        /// Builds a frame as STX, frame number, text, CR, ETX, then two uppercase hex digits of the
        /// byte sum from number through ETX modulo 256, then CR LF. For frame 1 with "L|1|N" the
        /// sum is 516, giving "04", or "05" with wrongChecksum_.
        /// </summary>
        private static byte[] Frame(int number_, string text_, bool wrongChecksum_ = false)
        {
            string body = number_ + text_ + "\r\x03";
            int sum = Encoding.ASCII.GetBytes(body).Sum(b => b) % 256;
            return Encoding.ASCII.GetBytes("\x02" + body + ((sum + (wrongChecksum_ ? 1 : 0)) % 256).ToString("X2") + "\r\n");
        }

        private static Socket ListenForAstm(FormDriver driver_)
        {
            driver_.Find<System.Windows.Forms.RadioButton>("rb_Astm").Checked = true;
            Socket peer = driver_.ListenAndConnect();
            // The session opens with ENQ, and the form has to answer ACK before any frame follows.
            peer.Send(new byte[] { 0x05 });
            Assert.Equal(new byte[] { 0x06 }, driver_.Receive(peer, 1));
            return peer;
        }

        [Fact]
        public void ReceivesAMessageFrameByFrameAndShowsItsRecords()
        {
            string[] records = { "H|\\^&|||Analyzer", "P|1", "O|1|S001||^^^GLU", "R|1|^^^GLU|5.5|mmol/L", "L|1|N" };
            using (FormDriver driver = new FormDriver())
            {
                Socket peer = ListenForAstm(driver);
                for (int i = 0; i < records.Length; i++)
                {
                    byte[] frame = Frame(i + 1, records[i]);
                    // Splitting after five bytes, with a pause between, makes the form rebuild one
                    // frame from separate reads before it may ACK.
                    peer.Send(frame.Take(5).ToArray());
                    driver.Pump(100);
                    peer.Send(frame.Skip(5).ToArray());
                    Assert.Equal(new byte[] { 0x06 }, driver.Receive(peer, 1));
                }
                // EOT ends the transfer. Every record then appears in order, each followed by {CR}
                // and a newline.
                peer.Send(new byte[] { 0x04 });
                Assert.True(driver.WaitFor(() => driver["rtb_Inbound"].Contains("L|1|N{CR}")));
                Assert.Contains(string.Join("", records.Select(r => r + "{CR}\n")), driver["rtb_Inbound"]);
            }
        }

        [Fact]
        public void AFrameWithAWrongChecksumIsNakedAndDropped()
        {
            using (FormDriver driver = new FormDriver())
            {
                Socket peer = ListenForAstm(driver);
                peer.Send(Frame(1, "H|\\^&|||Analyzer"));
                Assert.Equal(new byte[] { 0x06 }, driver.Receive(peer, 1));
                // Frame 2 is resent with good data after the NAK. The dropped text never reaches
                // the box, and the log names the checksum failure.
                peer.Send(Frame(2, "P|bad", true));
                Assert.Equal(new byte[] { 0x15 }, driver.Receive(peer, 1));
                peer.Send(Frame(2, "P|1"));
                Assert.Equal(new byte[] { 0x06 }, driver.Receive(peer, 1));
                peer.Send(new byte[] { 0x04 });

                Assert.True(driver.WaitFor(() => driver["rtb_Inbound"].Contains("H|\\^&|||Analyzer{CR}\nP|1{CR}")));
                Assert.DoesNotContain("P|bad", driver["rtb_Inbound"]);
                Assert.Contains("EmulatorV3: frame checksum", File.ReadAllText(Path.Combine("HL7Net", "HL7Net.log")));
            }
        }
    }
}
