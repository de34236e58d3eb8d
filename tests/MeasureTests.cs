/*
 * Checks Form1's measurement side against board frames. The tests cover the texts of the R, LC and
 * Ph labels, the frequency captions and the chart point counts. They also check the command lines
 * sent as controls are set, each a command byte followed by its parameters. Results that arrive
 * with later frames are waited for with Until.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PC_Scope.Tests
{
    public class MeasureTests
    {
        [Fact]
        public void Start_ShowsTheResistorAndTheBoardsFrequencies()
        {
            using (Ui ui = new Ui(Ui.Frame(1500, 1500)))
            {
                // Equal 1500 and 1500 in the frame read as 1.00 K; the regex accepts a phase of
                // 0.0 or -0.0, and LC stays unknown with a trailing space.
                Assert.True(ui.Until(() => ui.Text("labelRes") == "R: 1.00 K"), ui.Text("labelRes"));
                Assert.Matches("^Ph: -?0.0 ", ui.Text("labelPh"));
                Assert.Equal("LC: ? ", ui.Text("labelCap"));
                Assert.True(ui.Until(() => ui.Text("radioButtonF4") == "10000 Hz"));
                // The test waits for F4 first and then reads the other three captions at once.
                Assert.Equal(new[] { "1000 Hz", "2000 Hz", "5000 Hz" }, new[] { ui.Text("radioButtonF1"), ui.Text("radioButtonF2"), ui.Text("radioButtonF3") });
                // One chart point for each sample of the 512-sample buffers.
                Assert.Equal(512, ui.Chart.Series[0].Points.Count);
            }
            // With no board frames at all, the resistor label keeps its designer text.
            using (Ui ui = new Ui(null))
            {
                ui.Frames(5);
                Assert.Equal("R: ?", ui.Text("labelRes"));
            }
        }

        [Fact]
        public void Capacitor_ShowsItsValue_OpenProbeShowsNone()
        {
            // |Z| = 1 kOhm at 1000 Hz with the current leading by 90 degrees: 159.2 nF.
            using (Ui ui = new Ui(Ui.Frame(1500, 1500, 90)))
            {
                Assert.True(ui.Until(() => ui.Text("labelCap") == "C: 159.2 nF"), ui.Text("labelCap"));
                // A leading current shows as a negative phase, and a reactive load leaves R
                // unknown.
                Assert.Equal("Ph: -90.0 °", ui.Text("labelPh"));
                Assert.Equal("R: ?", ui.Text("labelRes"));
                // An inductor: the current lags.
                ui.Board(Ui.Frame(1500, 1500, -90));
                // 1 kOhm of reactance at 1000 Hz is 1000 / (2π·1000) ≈ 0.159 H.
                Assert.True(ui.Until(() => ui.Text("labelCap") == "L: 159 mH"), ui.Text("labelCap"));
                // After Frame(2000, 0) both LC and R go back to unknown.
                ui.Board(Ui.Frame(2000, 0));
                Assert.True(ui.Until(() => ui.Text("labelCap") == "LC: ? "), ui.Text("labelCap"));
                Assert.Equal("R: ?", ui.Text("labelRes"));
            }
        }

        [Fact]
        public void VoltDivAndRange_AreSentExceptWhereTheBoardForbids()
        {
            // The board scans at volt/div 2: no volt/div and no 10 mA range is sent.
            using (Ui ui = new Ui(Ui.Frame(1500, 1500, 0, "0200010100")))
            {
                // The report's volt/div byte 2 selects the third button, radioButtonV3.
                Assert.True(ui.Until(() => ui.Get<RadioButton>("radioButtonV3").Checked));
                ui.Get<RadioButton>("radioButtonV2").Checked = true;
                ui.Get<RadioButton>("radioButtonR0").Checked = true;
                // While the board scans, neither a volt/div command (253) nor the 10 mA range (251
                // 2) may appear.
                Assert.DoesNotMatch("sent (253|251 2)", ui.Sent);
                ui.Board(Ui.Frame(1500, 1500));
                ui.Frames(3);
                ui.Get<RadioButton>("radioButtonV5").Checked = true;
                ui.Get<RadioButton>("radioButtonR2").Checked = true;
                ui.Get<RadioButton>("radioButtonR0").Checked = true;
                // Once scanning stops, V5 sends index 4, 0.1 mA sends range 0 and 10 mA sends
                // range 2.
                Assert.Contains("sent 253 4\n", ui.Sent);
                Assert.Contains("sent 251 0\n", ui.Sent);
                Assert.Contains("sent 251 2\n", ui.Sent);
            }
        }

        [Fact]
        public void ScanSlotDualModeAndSavedFrequencies_AreSent()
        {
            using (Ui ui = new Ui(Ui.Frame(1500, 1500)))
            {
                ui.Get<CheckBox>("checkBoxScan").Checked = true;
                Assert.False(ui.Get<GroupBox>("gBEnF").Enabled);
                ui.Get<CheckBox>("checkBoxScan").Checked = false;
                ui.Get<RadioButton>("radioButtonF3").Checked = true;
                ui.Get<CheckBox>("checkBox_DM").Checked = true;
                ui.Form.save_freq(1, 2, 3, 7);
                // Turning scan on and then off must send 254 1 and 254 0 in that order, one right
                // after the other.
                Assert.Equal("sent 254 1\nsent 254 0\n", Regex.Match(ui.Sent, "(sent 254 .\n)+").Value);
                // F3 is slot index 2, dual mode sends 255 1, and save_freq's four arguments go out
                // after 247 in the order given.
                Assert.Contains("sent 252 2\n", ui.Sent);
                Assert.Contains("sent 255 1\n", ui.Sent);
                Assert.Contains("sent 247 1 2 3 7\n", ui.Sent);
            }
        }

        [Fact]
        public void HarmonicsTrace_Has32Points()
        {
            using (Ui ui = new Ui(Ui.Frame(1500, 1500)))
            {
                ui.Get<CheckBox>("checkBoxDebug").Checked = true;
                // Series 4 holds the harmonics of buffer 0, one point for each of the 32
                // harmonics.
                Assert.True(ui.Until(() => ui.Chart.Series[4].Points.Count == 32));
            }
        }

        [Fact]
        public void NoBoardAtStart_ConnectsWhenTheBoardFileAppears()
        {
            using (Ui ui = new Ui(""))
            {
                ui.Frames(10);
                Assert.Equal("R: ?", ui.Text("labelRes"));
                ui.Board(Ui.Frame(1500, 1500));
                // A board file that appears after start is still picked up and measured.
                Assert.True(ui.Until(() => ui.Text("labelRes") == "R: 1.00 K", 12));
            }
        }
    }
}
