using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using UsbHid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PC_Scope.Tests
{
    /// <summary>
    /// The program as a user has it: Form1 shown on a board file of the UsbHid stand-in, the
    /// commands it prints, and its dialogs answered as a user would.
    /// </summary>
    sealed class Ui : IDisposable
    {
        public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pc_scope_tests")).FullName;
        public readonly string DeviceFile = Path.Combine(Dir, "device.txt");
        public readonly Form1 Form;
        public readonly List<string> Boxes = new List<string>();
        private readonly Queue<string> files = new Queue<string>();
        private readonly StringWriter output = new StringWriter();
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 200 };

        // board: the reports of the board file, or null for no USBHID_STANDIN at all.
        public Ui(string board)
        {
            foreach (FieldInfo f in typeof(Osc_Vars).GetFields())
                f.SetValue(null, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), ((Array)f.GetValue(null)).Length) : Activator.CreateInstance(f.FieldType));
            File.Delete(DeviceFile);
            Environment.SetEnvironmentVariable("USBHID_STANDIN", board == null ? null : DeviceFile);
            if (board != null && board != "") Board(board);
            Console.SetOut(TextWriter.Synchronized(output));
            Form = new Form1();
            Form.Show();
            answerer.Tick += answer;
            answerer.Start();
        }

        public string Sent => output.ToString();
        public Chart Chart => Get<Chart>("chart1");
        public Form2 Frm => (Form2)Field("frm");

        public void Board(string reports)
        {
            File.WriteAllText(DeviceFile + ".new", reports);
            if (File.Exists(DeviceFile)) File.Replace(DeviceFile + ".new", DeviceFile, null);
            else File.Move(DeviceFile + ".new", DeviceFile);
        }

        public T Get<T>(string name) where T : Control => (T)Form.Controls.Find(name, true)[0];

        public string Text(string name) => Get<Control>(name).Text;

        public void Click(string name) => Get<Button>(name).PerformClick();

        // The next file dialogs are answered with these paths.
        public void Answer(params string[] paths) => Array.ForEach(paths, files.Enqueue);

        public bool Until(Func<bool> done, int seconds = 5)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        // Lets the board send a few more frames.
        public void Frames(int count) => Until(() => false, count / 5 + 1);

        public object Field(string name) => typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);

        private void answer(object sender, EventArgs e)
        {
            Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (box == null) return;
            ComboBox[] combos = box.Controls.OfType<ComboBox>().ToArray();
            if (combos.Length > 1) combos[1].Text = files.Dequeue();
            else Boxes.Add(box.Text);
            box.Controls.OfType<Button>().First(b => b.Text == "OK" || b.Text == "Open" || b.Text == "Save").PerformClick();
        }

        public void Dispose()
        {
            answerer.Dispose();
            ((UsbHidDevice)Field("Device")).Disconnect();
            Frm.Dispose();
            Form.Dispose();
        }

        public static int Sample(double amplitude, int k, double leadDegrees = 0) =>
            (int)Math.Round(2048 + amplitude * Math.Sin(2 * Math.PI * k / 512 + leadDegrees * Math.PI / 180));

        /// <summary>
        /// One frame: voltage and current (leading by lead degrees) of the probe, the second
        /// probe's too when secondCurrent is not 0, then the status report (volt/div, slot,
        /// range, scan, dual mode) with freq_id 4 5 6 7.
        /// </summary>
        public static string Frame(double voltage, double current, double lead = 0, string status = "0000010000", double secondCurrent = 0)
        {
            StringBuilder lines = new StringBuilder();
            for (int n = 0; n < (secondCurrent == 0 ? 64 : 128); n++)
            {
                lines.Append(n.ToString("X2"));
                for (int k = n % 32 * 16; k < n % 32 * 16 + 16; k++)
                {
                    int v = n / 32 % 2 == 0 ? Sample(voltage, k) : Sample(n < 64 ? current : secondCurrent, k, lead);
                    lines.Append((v & 255).ToString("X2") + (v >> 8).ToString("X2"));
                }
                lines.AppendLine();
            }
            return lines + "FF" + status + "04050607\n";
        }

        // One .uce record: name, 512 voltage and 512 current samples, volt/div, slot, range, X, Y.
        public static string Point(string name, double current, string settings = "1\n2\n0\n100\n80") =>
            name + "\n" + string.Join("\n", Enumerable.Range(0, 1024).Select(k => Sample(k < 512 ? 1500 : current, k % 512))) + "\n" + settings + "\n\n";
    }
}
