/*
 * Checks reference mode with a two-point .uce file. Loading lists the points and marks them on the
 * board window, and selecting or stepping loads a point's curve and sends its settings. Delete,
 * clear and save must keep the list and the markers in step. The comparison colours panel1 and
 * reports the impedance difference.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PC_Scope.Tests
{
    public class ReferenceTests
    {
        private static readonly string TwoPoints = Path.Combine(Ui.Dir, "two.uce");

        // The program on a 1 kOhm probe, in reference mode, with a .uce file of a 1 kOhm point
        // (R1) and a 2 kOhm one (R2) loaded through the Load button's dialog.
        private static Ui Loaded(string board = null)
        {
            // R2's extra lines end in 300 and 200, which come back as its marker, while R1's
            // marker (100, 80) is expected without them.
            File.WriteAllText(TwoPoints, Ui.Point("R1", 1500) + Ui.Point("R2", 750, "0\n0\n1\n300\n200"));
            Ui ui = new Ui(board ?? Ui.Frame(1500, 1500));
            ui.Get<CheckBox>("checkBoxDB").Checked = true;
            ui.Answer(TwoPoints);
            ui.Click("btnLoad");
            return ui;
        }

        private static ListView List(Ui ui) => ui.Get<ListView>("listView2");

        [Fact]
        public void Load_ListsThePointsAndMarksThem_CorruptFileWarns()
        {
            using (Ui ui = Loaded())
            {
                // Loading a file shows the board window.
                Assert.True(ui.Frm.Visible);
                Assert.Equal(new[] { "R1", "R2" }, List(ui).Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(new[] { new System.Drawing.Point(100, 80), new System.Drawing.Point(300, 200) }, ui.Frm.markers);
                // Keeping only the first 1500 lines cuts the file short, which must bring up a
                // Warning! box.
                File.WriteAllLines(TwoPoints, File.ReadAllLines(TwoPoints).Take(1500));
                ui.Answer(TwoPoints);
                ui.Click("btnLoad");
                Assert.True(ui.Until(() => ui.Boxes.Contains("Warning!")));
            }
        }

        [Fact]
        public void SelectAndStep_LoadTheCurveAndSendTheSettings()
        {
            using (Ui ui = Loaded())
            {
                List(ui).Items[0].Selected = true;
                // show_on_chart appends the curve; the next frame draws it alone.
                Assert.True(ui.Until(() => ui.Chart.Series[1].Points.Count == 512));
                // Point 1 of the reference series must equal R1's sample 1 to three decimal
                // places.
                Assert.Equal(Ui.Sample(1500, 1), ui.Chart.Series[1].Points[1].Y, 3);
                // R1's settings go out as volt/div 1, frequency slot 2 and range 0.
                Assert.Contains("sent 253 1\n", ui.Sent);
                Assert.Contains("sent 252 2\n", ui.Sent);
                Assert.Contains("sent 251 0\n", ui.Sent);
                ui.Click("btnF");
                Assert.Equal("ID: 1", ui.Text("labelID"));
                // Stepping to R2 fills the reference current buffer with R2's curve.
                Assert.Equal(Ui.Sample(750, 1), Osc_Vars.CH22_Val[1]);
                ui.Click("btnF");
                // A second step at the last point leaves TestID at 1.
                Assert.Equal(1, Osc_Vars.TestID);
                ui.Click("btnR");
                Assert.Equal("ID: 0", ui.Text("labelID"));
            }
        }

        [Fact]
        public void DeleteClearAndSave_KeepListAndMarkersTogether_UnwritablePlaceWarns()
        {
            string saved = Path.Combine(Ui.Dir, "saved.uce");
            File.Delete(saved);
            using (Ui ui = Loaded())
            {
                ui.Answer(saved);
                ui.Click("btnSave");
                // Saving what was loaded writes the same lines back.
                Assert.Equal(File.ReadAllLines(TwoPoints), File.ReadAllLines(saved));
                // A file cannot be created under /proc, so saving there must warn.
                ui.Answer("/proc/saved.uce");
                ui.Click("btnSave");
                Assert.True(ui.Until(() => ui.Boxes.Contains("Warning!")));
                List(ui).Items[0].Selected = true;
                ui.Click("btnDelete");
                // Deleting R1 removes its row and its marker together, leaving R2's marker at
                // (300, 200).
                Assert.Equal("R2", List(ui).Items.Cast<ListViewItem>().Single().Text);
                Assert.Equal(new System.Drawing.Point(300, 200), ui.Frm.markers.Single());
                ui.Click("btnClear");
                Assert.Empty(List(ui).Items);
                Assert.Empty(ui.Frm.markers);
            }
        }

        [Fact]
        public void Compare_MatchingPointPasses_DifferentOneFails()
        {
            using (Ui ui = Loaded())
            {
                List(ui).Items[0].Selected = true;
                // The 1 kOhm probe against R1's 1 kOhm gives 0.0 % and a green panel.
                Assert.True(ui.Until(() => ui.Get<Panel>("panel1").BackColor == System.Drawing.Color.Green));
                Assert.Equal("Impedance difference : 0.0 %", ui.Text("labelHar"));
                Assert.Equal("R: 1.00 K", ui.Text("labelRes2"));
                ui.Board(Ui.Frame(2000, 0));
                // After Frame(2000, 0) the difference text is emptied.
                Assert.True(ui.Until(() => ui.Text("labelHar") == ""));
                ui.Click("btnF");
                ui.Board(Ui.Frame(1500, 1500));
                Assert.True(ui.Until(() => ui.Get<Panel>("panel1").BackColor == System.Drawing.Color.Red));
                // Against R2 at 2 kOhm, the 1 kOhm probe gives |1 - 2| / 2 = 50.0 % and a red
                // panel.
                Assert.Equal("Impedance difference : 50.0 %", ui.Text("labelHar"));
            }
        }

        [Fact]
        public void AutoTest_StepsOnWhenTheProbeIsLifted_EndsWithTestCompleted()
        {
            using (Ui ui = Loaded())
            {
                // The two points are identical, so the live curve matches both.
                File.WriteAllText(TwoPoints, Ui.Point("A", 1500) + Ui.Point("B", 1500));
                ui.Answer(TwoPoints);
                ui.Click("btnLoad");
                List(ui).Items[0].Selected = true;
                ui.Get<CheckBox>("checkBoxAT").Checked = true;
                // The test waits for next_point_flag to reach 1 before lifting the probe, and the
                // lift then steps to ID 1.
                Assert.True(ui.Until(() => Osc_Vars.next_point_flag == 1));
                ui.Board(Ui.Frame(2000, 0));
                Assert.True(ui.Until(() => ui.Text("labelID") == "ID: 1"));
                ui.Board(Ui.Frame(1500, 1500));
                Assert.True(ui.Until(() => Osc_Vars.next_point_flag == 1));
                ui.Board(Ui.Frame(2000, 0));
                // After the last point an Information box appears and auto test is switched off.
                Assert.True(ui.Until(() => ui.Boxes.Contains("Information")));
                Assert.False(ui.Get<CheckBox>("checkBoxAT").Checked);
            }
        }

        [Fact]
        public void DualMode_ComparesTheSecondProbe()
        {
            using (Ui ui = new Ui(Ui.Frame(1500, 1500, 0, "0000010001", 1000)))
            {
                // The report's dual-mode byte ticks checkBox_DM without the form sending a 255
                // command back.
                Assert.True(ui.Until(() => ui.Get<CheckBox>("checkBox_DM").Checked));
                Assert.DoesNotContain("sent 255", ui.Sent);
                Assert.True(ui.Until(() => ui.Get<Panel>("panel1").BackColor == System.Drawing.Color.Red));
                // labelRes2 reads 1.50 K for the second probe, and |1 - 1.5| / 1.5 gives 33.3 %.
                Assert.Equal("Impedance difference : 33.3 %", ui.Text("labelHar"));
                Assert.Equal("R: 1.50 K", ui.Text("labelRes2"));
            }
        }
    }
}
