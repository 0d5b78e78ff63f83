/*
 * Checks the point-of-care mode end to end: with the POCT option and auto-acknowledge turned on, a
 * connected peer sends a hello message whole and an observation message in two pieces. The test
 * expects each message to be answered with the same fixed acknowledgement, and to appear in the
 * inbound box only once it is complete.
 */
namespace HL7Net.Tests
{
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using Xunit;

    public class PoctTests
    {
        [Fact]
        public void EachMessageIsShownAndAcknowledgedOnceWhenItsClosingTagArrives()
        {
            string hello = "<HEL.R01><HDR><HDR.control_id V=\"1\"/></HDR></HEL.R01>";
            string observation = "<OBS.R01><HDR><HDR.control_id V=\"2\"/></HDR><SVC><PT><OBS><OBS.value V=\"5.5\"/></OBS></PT></SVC></OBS.R01>";
            string ack = "<ACK.R01><HDR><HDR.control_id V = \"4001\"/><HDR.version_id V = \"POCT1\"/><HDR.creation_dttm V = \"2014-04-01T12:12:01+09:00\"/></HDR><ACK><ACK.type_cd V = \"AA\"/><ACK.ack_control_id V = \"10001\"/></ACK></ACK.R01>";
            using (FormDriver driver = new FormDriver())
            {
                driver.Find<System.Windows.Forms.RadioButton>("rb_POCT").Checked = true;
                driver.Check("ckb_AutoAck", true);
                Socket peer = driver.ListenAndConnect();

                peer.Send(Encoding.UTF8.GetBytes(hello));
                // The reply is read up to exactly the acknowledgement's length, so any extra or
                // missing bytes fail the comparison.
                Assert.Equal(ack, FormDriver.Text(driver.Receive(peer, ack.Length)));
                Assert.Contains(hello, driver["rtb_Inbound"]);

                // The first 40 characters end at "</H", partway through the closing HDR tag, so
                // the observation is still incomplete.
                peer.Send(Encoding.UTF8.GetBytes(observation.Substring(0, 40)));
                driver.Pump(300);
                // After the pause the partial observation must not be shown yet, which proves that
                // display waits for the closing tag.
                Assert.DoesNotContain("<OBS.R01>", driver["rtb_Inbound"]);
                peer.Send(Encoding.UTF8.GetBytes(observation.Substring(40)));
                Assert.Equal(ack, FormDriver.Text(driver.Receive(peer, ack.Length)));

                // Nothing further may arrive, so neither message drew a second acknowledgement.
                Assert.Empty(driver.Receive(peer, 1, 1));
                Assert.Single(Regex.Matches(driver["rtb_Inbound"], Regex.Escape(hello)));
                Assert.Single(Regex.Matches(driver["rtb_Inbound"], Regex.Escape(observation)));
                // The inbound box holds the acknowledgement text twice, once for each message.
                Assert.Equal(2, Regex.Matches(driver["rtb_Inbound"], Regex.Escape(ack)).Count);
            }
        }
    }
}
