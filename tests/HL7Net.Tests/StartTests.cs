/*
 * Checks form start-up and input rules: running the program's entry point opens the main window,
 * and closing it ends the run. A non-numeric wait time is rejected and keeps the previous value. A
 * usable repeat count enables the three id boxes.
 */
namespace HL7Net.Tests
{
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void ProgramOpensTheWindowAndClosingItEndsTheRun()
        {
            Form1 shown = null;
            // The timer ticks on the message loop that the entry point starts, so its handler runs
            // only once the window is up.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Disposing the timer on its first tick keeps the handler from running again.
                timer.Dispose();
                shown = Application.OpenForms.OfType<Form1>().Single();
                shown.Close();
            };
            timer.Start();
            // This call returns only after the window closes, which is why the form is captured in
            // a variable declared outside the handler.
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);

            Assert.Equal("HL7Net", shown.Text);
            Assert.True(shown.IsDisposed);
        }

        [Fact]
        public void WaitTimeTakesOnlyNumbers()
        {
            using (FormDriver driver = new FormDriver())
            {
                ErrorProvider err = (ErrorProvider)driver.Field("err");
                TextBox waitTime = driver.Find<TextBox>("tb_WaitTime");
                waitTime.Focus();
                waitTime.Text = "abc";
                // The rejected text fails validation and leaves the stored wait time at its
                // earlier value of 5.
                Assert.False(driver.Form.ValidateChildren());
                Assert.Equal("Wait time must be numeric", err.GetError(waitTime));
                Assert.Equal(5, driver.Field("waitTime"));

                waitTime.Text = "7";
                Assert.True(driver.Form.ValidateChildren());
                Assert.Equal("", err.GetError(waitTime));
                // Once "7" is entered, the error is cleared and the stored value becomes 7.
                Assert.Equal(7, driver.Field("waitTime"));
            }
        }

        [Fact]
        public void RepeatsEnablesTheIdBoxesOnlyForAPositiveCount()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver["tb_Repeat"] = "2";
                Assert.True(driver.Find<TextBox>("tb_MRN").Enabled && driver.Find<TextBox>("tb_VisitId").Enabled && driver.Find<TextBox>("tb_SampleId").Enabled);
                // Non-numeric input clears the repeat box, and with no count the three id boxes
                // turn off.
                driver["tb_Repeat"] = "x";
                Assert.Equal("", driver["tb_Repeat"]);
                Assert.False(driver.Find<TextBox>("tb_MRN").Enabled || driver.Find<TextBox>("tb_VisitId").Enabled || driver.Find<TextBox>("tb_SampleId").Enabled);
            }
        }
    }
}
