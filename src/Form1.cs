/*
 * Drives a probe tester over USB HID. Sample reports fill four 512-sample buffers: the probe's
 * voltage and current, and those of a second probe or a stored reference. Each status report then
 * triggers measurement, display and comparison on the UI thread. calculate_RLC sorts each pair by
 * its swing, runs fft_hesap for distortion and, when the signal is usable, derives phase and R, C
 * or L into Osc_Vars for show_values and compare_points. Controls send one-byte commands to the
 * board, and a timer rebuilds the link after silent ticks. Stored points are 1029-line text blocks
 * in listView2; selecting one reloads its samples and settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Media;
using UsbHid;
using UsbHid.USB.Classes.Messaging;
 

namespace PC_Scope
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The HID link; timer1_Tick_1 replaces it with a new object on each reconnection and
        /// attaches both handlers again.
        /// </summary>
        private UsbHidDevice Device;
        /// <summary>
        /// Created once in the constructor and shown or hidden by checkBoxDB; get_points,
        /// btnLoad_Click and show_on_chart place its markers.
        /// </summary>
        private Form2 frm;
        /// <summary>
        /// Indexed by the values in Osc_Vars.freq_id. RLC_calculation parses the number before the
        /// space, so each entry must keep the "number unit" form.
        /// </summary>
        private string[] signal_frequency_table = { "50 Hz", "100 Hz", "200 Hz", "500 Hz", "1000 Hz", "2000 Hz", "5000 Hz", "10000 Hz" };
        // fft_hesap takes every fourth sample of the even slots: index i * 4 reaches 508.
        private int length = 128;
        /// <summary>
        /// One degree in radians; show_values multiplies its degree thresholds by it, e.g. -92.0 *
        /// df is about -1.606.
        /// </summary>
        private double df = Math.PI / 180;
        /// <summary>
        /// Per buffer, the root of the summed squared bins times 100, before fft_hesap divides it
        /// by the fundamental.
        /// </summary>
        private double[] THD = new double[4];
        private double THD_total;
        /// <summary>
        /// adc1 is scratch space for find_MinMax; xCoor and yCoor hold the marker of the point last
        /// loaded by show_on_chart.
        /// </summary>
        private int adc1, error_code, selectedIndex, xCoor, yCoor;

        public Form1()
        {
            InitializeComponent();
            frm = new Form2();
            Device = new UsbHidDevice(1155, 22352);
            Device.OnConnected += DeviceOnConnected;
            Device.DataReceived += DeviceDataReceived;
            // The result of Connect is stored and the timer starts either way, so a failed connect
            // is retried once more than eight silent ticks have passed.
            Osc_Vars.DeviceConnected = Device.Connect();
            timer1.Start();
        }

        private void DeviceOnConnected(object sender, EventArgs e)
        {
            // Resets the silence counter that timer1_Tick_1 increments on each tick.
            Osc_Vars.DataReceiveTimeOut = 0;
        }

        // Reports arrive on the device's thread; each one is handled on the UI thread.
        private void DeviceDataReceived(byte[] data)
        {
            // BeginInvoke queues the call without blocking the device thread; reports that arrive
            // before the window handle exists are dropped.
            if (IsHandleCreated) BeginInvoke(new Action(() => handle_report(data)));
        }

        /// <summary>
        /// Reports 0..127 carry 16 samples of buffer n/32 at offset (n%32)*16. Report 255 is the
        /// status that ends a frame: the frame is measured, shown and compared.
        /// </summary>
        private void handle_report(byte[] data)
        {
            // Any report counts as a sign of life for the reconnection timer, even one ignored
            // below.
            Osc_Vars.DataReceiveTimeOut = 0;
            // Set by btnF_Click at the end of an auto test; timer1_Tick_1 clears it when it
            // reconnects.
            if (Osc_Vars.BlockReceive) return;
            if (data[0] < 128)
            {
                // data[0] / 32 picks the buffer: 0..31 CH1_Val, 32..63 CH2_Val, 64..95 CH21_Val,
                // 96..127 CH22_Val. Example: report 37 writes CH2_Val[80..95].
                int[] buffer = new[] { Osc_Vars.CH1_Val, Osc_Vars.CH2_Val, Osc_Vars.CH21_Val, Osc_Vars.CH22_Val }[data[0] / 32];
                // Each sample is two bytes starting at byte 1, read by BitConverter in the
                // machine's byte order; 16 samples use bytes 1..32.
                for (int i = 0; i < 16; i++) buffer[data[0] % 32 * 16 + i] = BitConverter.ToUInt16(data, 1 + 2 * i);
                return;
            }
            // Report ids 128..254 are ignored.
            if (data[0] != 255) return;
            // These settings index the scale tables in RLC_calculation and the radio buttons
            // below, so CH1VoltDiv must be 0..4 and CH1Range 0..2.
            Osc_Vars.CH1VoltDiv = data[1];
            Osc_Vars.CH1Freq = data[2];
            Osc_Vars.CH1Range = data[3];
            Osc_Vars.Scan = data[4];
            Osc_Vars.Dual_Mode = data[5];
            // Four table indices, one per frequency slot; timer1_Tick_1 copies their texts onto
            // radioButtonF1..F4.
            Array.Copy(data, 6, Osc_Vars.freq_id, 0, 4);
            // Counts frames; timer1_Tick_1 shows the count and resets it on each tick.
            Osc_Vars.fps++;
            // Read once before the steps below, so when checkBox_DM gets checked further down, the
            // second pair is measured only from the next frame.
            bool second = checkBoxDB.Checked || checkBox_DM.Checked;
            calculate_RLC(0);
            if (second) calculate_RLC(1);
            show_values();
            draw_curve(chart1.Series[0], Osc_Vars.CH1_Val, Osc_Vars.CH2_Val);
            if (second) draw_curve(chart1.Series[1], Osc_Vars.CH21_Val, Osc_Vars.CH22_Val);
            // While the board scans, its chosen volt/div is mirrored on the radio buttons. Their
            // CheckedChanged handlers send nothing while Scan is non-zero, so the choice is not
            // sent back.
            if (Osc_Vars.Scan != 0) new[] { radioButtonV1, radioButtonV2, radioButtonV3, radioButtonV4, radioButtonV5 }[Osc_Vars.CH1VoltDiv].Checked = true;
            // checkBox_DM_CheckedChanged sends no command in this case, provided Dual_Mode2 is 0.
            if (Osc_Vars.Dual_Mode == 1) checkBox_DM.Checked = true;
            if (second) compare_points();
        }

        private void draw_curve(Series series, int[] voltage, int[] current)
        {
            // Draws current against voltage: X is the voltage sample and Y the current sample at
            // the same index, and the previous curve is replaced.
            series.Points.Clear();
            for (int i = 0; i < 512; i++) series.Points.AddXY(voltage[i], current[i]);
        }

        /// <summary>
        /// Compares the probe (channel 0) with the reference or the second probe (channel 1) by
        /// their impedance in counts. Five results within 10 % pass, five beyond fail.
        /// </summary>
        private void compare_points()
        {
            // ch_status keeps its last value whenever calculate_RLC sets none, so both pairs must
            // show status 2 from this or an earlier frame.
            if (Osc_Vars.ch_status[0] != 2 || Osc_Vars.ch_status[1] != 2) return;
            // The Irms values are non-zero here, since status 2 needs a current swing over 25
            // counts. Example: Vrms/Irms ratios of 100 and 95 give abs(100/95 - 1) * 100 = 5.3 %,
            // a pass.
            double difference = Math.Abs(Osc_Vars.Vrms[0] / Osc_Vars.Irms[0] / (Osc_Vars.Vrms[1] / Osc_Vars.Irms[1]) - 1) * 100;
            labelHar.Text = "Impedance difference : " + string.Format("{0:N1}", difference) + " %";
            int result = difference <= 10 ? 0 : 1;
            // The counts are not reset here. calculate_RLC clears both when it sees a wide voltage
            // swing with under 80 counts of current, so the colour changes on exactly the fifth
            // result of one kind since then.
            if (++Osc_Vars.compare_result_count[result] == 5)
            {
                panel1.BackColor = result == 0 ? Color.Green : Color.Red;
                // At the next low-current frame, calculate_RLC sees this flag, clicks btnF and so
                // steps to the next point.
                if (result == 0 && checkBoxAT.Checked) Osc_Vars.next_point_flag = 1;
            }
        }

        private void Calculate_RMS(byte ch)
        {
            // ch 0 reads the probe pair and ch 1 the second pair; the results are in ADC counts.
            Osc_Vars.Vrms[ch] = rms(ch == 0 ? Osc_Vars.CH1_Val : Osc_Vars.CH21_Val);
            Osc_Vars.Irms[ch] = rms(ch == 0 ? Osc_Vars.CH2_Val : Osc_Vars.CH22_Val);
        }

        private static double rms(int[] buffer)
        {
            // 2048 is taken as the zero line. Example: samples alternating 2048 and 2148 give
            // sqrt(average(0, 10000)) = sqrt(5000), about 70.7.
            return Math.Sqrt(buffer.Average(v => (v - 2048.0) * (v - 2048.0)));
        }

        /// <summary>
        /// The phase of the voltage's fundamental less that of the current's, in (-pi, pi]: a
        /// capacitor, whose current leads, reads -pi/2.
        /// </summary>
        private void calculate_phase(byte ch)
        {
            // Complex.Phase lies in (-pi, pi], so the difference lies within (-2pi, 2pi) and needs
            // at most one wrap.
            double phase = fundamental(ch == 0 ? Osc_Vars.CH1_Val : Osc_Vars.CH21_Val).Phase - fundamental(ch == 0 ? Osc_Vars.CH2_Val : Osc_Vars.CH22_Val).Phase;
            // Example: 3.0 - (-3.0) = 6.0 becomes 6.0 - 6.283 = -0.283.
            if (phase > Math.PI) phase -= 2 * Math.PI;
            else if (phase <= -Math.PI) phase += 2 * Math.PI;
            Osc_Vars.Phase[ch] = phase;
        }

        // One period of the test signal spans the 512 samples.
        private static Complex fundamental(int[] buffer)
        {
            Complex sum = 0;
            // A single DFT bin at one cycle per 512 samples, with the samples offset by 2048;
            // calculate_phase uses only its angle.
            for (int n = 0; n < 512; n++) sum += (buffer[n] - 2048) * Complex.FromPolarCoordinates(1, -2 * Math.PI * n / 512);
            return sum;
        }

        /// <summary>
        /// |Z| in kOhm from the RMS values at the board's volt/div and range, split by the phase
        /// into Res (kOhm) and the reactance, which gives Cap (uF) and End (mH) at the slot's
        /// frequency.
        /// </summary>
        private void RLC_calculation(byte ch)
        {
            // Volt/div index 0..4 selects 1, 2, 5, 10 or 20 per 2048 counts. Example: index 0 and
            // Vrms 1024 give 0.5 V.
            double volts = new[] { 1.0, 2, 5, 10, 20 }[Osc_Vars.CH1VoltDiv] / 2048 * Osc_Vars.Vrms[ch];
            // Range index 0..2 selects 0.1, 1 or 10 mA per 2048 counts. Example: index 1 and Irms
            // 512 give 0.25 mA, so z = 0.5 / 0.25 = 2 kOhm.
            double mA = new[] { 0.1, 1, 10 }[Osc_Vars.CH1Range] / 2048 * Osc_Vars.Irms[ch];
            double z = volts / mA;
            // CH1Freq picks the slot and freq_id maps it to a table entry. Example: slot 2 holding
            // id 4 gives "1000 Hz", parsed as 1000.
            double f = Convert.ToDouble(signal_frequency_table[Osc_Vars.freq_id[Osc_Vars.CH1Freq]].Split(' ')[0]);
            double x = z * Math.Sin(Osc_Vars.Phase[ch]);
            Osc_Vars.Res[ch] = z * Math.Cos(Osc_Vars.Phase[ch]);
            // With x in kOhm, C = -1 / (2 pi f * 1000 x) farad, which is this value in uF.
            // Example: x = -2 at 1000 Hz gives 0.0796 uF, shown as 79.6 nF; a positive x gives a
            // negative Cap, which show_values hides.
            Osc_Vars.Cap[ch] = -1000 / (2 * Math.PI * f * x);
            // L = 1000 x / (2 pi f) henry, which is this value in mH. It is negative for
            // capacitive phases, and show_values then hides it.
            Osc_Vars.End[ch] = 1e6 * x / (2 * Math.PI * f);
        }

        private void disable_cursor()
        {
            Osc_Vars.timer_cursor = 0;
        }

        // Rebuilds frm's markers from the points left in listView2 (their marker X and Y lines).
        private void get_points()
        {
            // The markers are rebuilt from scratch, so they match the list after deletions.
            frm.clear_point_list();
            foreach (ListViewItem item in listView2.Items)
            {
                // SubItems[1] holds 1029 lines: 512 voltage samples, 512 current samples,
                // volt/div, frequency slot, range, then the marker's X and Y.
                string[] lines = item.SubItems[1].Text.Split('\n');
                frm.add_all_marker(lines[1027], lines[1028]);
            }
        }

        private void timer1_Tick_1(object sender, EventArgs e)
        {
            Osc_Vars.timer_up++;
            // Every report and OnConnected reset this; otherwise it grows by one per tick.
            Osc_Vars.DataReceiveTimeOut++;
            
            // Reconnection runs only after more than eight receive timeouts while the device is
            // disconnected. The old device object is disconnected, a new one is created, and its
            // handlers are attached again each time. Otherwise the timer_up counter is reset.
            if (Osc_Vars.DataReceiveTimeOut > 8 && Device.IsDeviceConnected == false)
            {
                chart1.Series[0].Points.Clear();
                chart1.Series[1].Points.Clear();
                Osc_Vars.name_flag = 0;
                Device.Disconnect();
                Device = new UsbHidDevice(1155, 22352);
                if (Device != null)
                {
                    Device.OnConnected += DeviceOnConnected;
                    Device.DataReceived += DeviceDataReceived;
 
                    Osc_Vars.DeviceConnected = Device.Connect();
                }
                // Clears the block that btnF_Click sets at the end of an auto test, so reports are
                // processed again.
                Osc_Vars.BlockReceive = false;
             
                
            }

            else Osc_Vars.timer_up=0;

            // fps counts status reports since the previous tick, so the label shows frames per
            // tick interval.
            label2.Text = Convert.ToString(Osc_Vars.fps) + " fps";
            Osc_Vars.fps = 0;

            // The slot labels follow the freq_id values from the latest status report.
            radioButtonF1.Text = signal_frequency_table[Osc_Vars.freq_id[0]];
            radioButtonF2.Text = signal_frequency_table[Osc_Vars.freq_id[1]];
            radioButtonF3.Text = signal_frequency_table[Osc_Vars.freq_id[2]];
            radioButtonF4.Text = signal_frequency_table[Osc_Vars.freq_id[3]];
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void chart1_Click(object sender, EventArgs e)
        {

        }

        private void Dual_btn_Click(object sender, EventArgs e)
        {

        }

        private void radioButtonV1_CheckedChanged(object sender, EventArgs e)
        {
            // Command 253 carries the volt/div index, 0 to 4 for radioButtonV1 to V5; during a
            // scan the board sets volt/div itself.
            if(Osc_Vars.Scan == 0)
            {
                CommandMessage message1 = new CommandMessage(253, new byte[] { 0 });
                Osc_Vars.ComTimeout = 1;
                Device.SendMessage(message1);
            }
            Osc_Vars.timer_cursor = 0;
        }

        private void radioButtonV2_CheckedChanged(object sender, EventArgs e)
        {
            if (Osc_Vars.Scan == 0)
            {
                CommandMessage message1 = new CommandMessage(253, new byte[] { 1 });
                Osc_Vars.ComTimeout = 1;
                Device.SendMessage(message1);
            }
            Osc_Vars.timer_cursor = 0;
        }

        private void radioButtonV3_CheckedChanged(object sender, EventArgs e)
        {
            if (Osc_Vars.Scan == 0)
            {
                CommandMessage message1 = new CommandMessage(253, new byte[] { 2 });
                Osc_Vars.ComTimeout = 1;
                Device.SendMessage(message1);
            }
            Osc_Vars.timer_cursor = 0;
        }

        private void radioButtonV4_CheckedChanged(object sender, EventArgs e)
        {
            if (Osc_Vars.Scan == 0)
            {
                CommandMessage message1 = new CommandMessage(253, new byte[] { 3 });
                Osc_Vars.ComTimeout = 1;
                Device.SendMessage(message1);
            }
            Osc_Vars.timer_cursor = 0;
        }

        private void radioButtonV5_CheckedChanged(object sender, EventArgs e)
        {
            if (Osc_Vars.Scan == 0)
            {
                CommandMessage message1 = new CommandMessage(253, new byte[] { 4 });
                Osc_Vars.ComTimeout = 1;
                Device.SendMessage(message1);
            }
            Osc_Vars.timer_cursor = 0;
        }

        private void checkBoxScan_CheckedChanged(object sender, EventArgs e)
        {
            // The manual frequency choice is disabled while scanning.
            if(checkBoxScan.Checked)gBEnF.Enabled = false;
            else gBEnF.Enabled = true;

            // Command 254 carries 1 to start the scan and 0 to stop it.
            CommandMessage message1 = new CommandMessage(254, new byte[] { Convert.ToByte(checkBoxScan.Checked) });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void radioButtonF1_CheckedChanged(object sender, EventArgs e)
        {
            // Command 252 carries the slot index, 0 to 3 for radioButtonF1 to F4, not a table
            // index.
            CommandMessage message1 = new CommandMessage(252, new byte[] { 0 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void radioButtonF2_CheckedChanged(object sender, EventArgs e)
        {
            CommandMessage message1 = new CommandMessage(252, new byte[] { 1 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void radioButtonF3_CheckedChanged(object sender, EventArgs e)
        {
            CommandMessage message1 = new CommandMessage(252, new byte[] { 2 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void radioButtonF4_CheckedChanged(object sender, EventArgs e)
        {
            CommandMessage message1 = new CommandMessage(252, new byte[] { 3 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void radioButtonR1_CheckedChanged(object sender, EventArgs e)
        {
            disable_cursor();
            // Command 251 carries the range code. radioButtonR0, R1 and R2 send 2, 1 and 0, the
            // same codes show_on_chart maps back.
            CommandMessage message1 = new CommandMessage(251, new byte[] { 1 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void radioButtonR2_CheckedChanged(object sender, EventArgs e)
        {
            disable_cursor();
            CommandMessage message1 = new CommandMessage(251, new byte[] { 0 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        public void save_freq(byte freq_id_1, byte freq_id_2, byte freq_id_3, byte freq_id_4)
        {
            // Command 247 carries all four frequency ids in one message.
            CommandMessage message1 = new CommandMessage(247, new byte[] { freq_id_1, freq_id_2, freq_id_3, freq_id_4 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void label1_Click(object sender, EventArgs e)
        {
           
        }

        private void checkBox_DM_CheckedChanged(object sender, EventArgs e)
        {
                // Any earlier difference value is cleared from the label on every change.
                labelHar.Text = "Impedance difference :";
                // Nothing is sent when the box is checked while the board already reports dual
                // mode and Dual_Mode2 is 0, which is the case handle_report creates when it checks
                // the box.
                if (Osc_Vars.Dual_Mode == 1 && checkBox_DM.Checked == true && Osc_Vars.Dual_Mode2 == 0)
                { }

                else
                {
                    // Command 255 carries 1 for on and 0 for off, and the pass/fail colour is
                    // reset.
                    CommandMessage message1 = new CommandMessage(255, new byte[] { Convert.ToByte(checkBox_DM.Checked) });
                    Osc_Vars.ComTimeout = 1;
                    Device.SendMessage(message1);
                    panel1.BackColor = SystemColors.Control;

                }
         }
        
        private void find_MinMax(byte ch)
        {
            // The start values lie outside the sample range. If every sample is 0, Vmin stays 5000
            // and Vmax 0, so the swing is negative and fails every test in calculate_RLC.
            Osc_Vars.Vmin[ch] = 5000;
            Osc_Vars.Vmax[ch] = 0;
            // Buffers 0..3 are CH1_Val, CH2_Val, CH21_Val and CH22_Val; any other index returns
            // with the start values left in place.
            for (ushort j = 0; j < 512; j++)
            {
                if (ch == 0) adc1 = Osc_Vars.CH1_Val[j];
                else if (ch == 1) adc1 = Osc_Vars.CH2_Val[j];
                else if (ch == 2) adc1 = Osc_Vars.CH21_Val[j];
                else if (ch == 3) adc1 = Osc_Vars.CH22_Val[j];
                else return;

                // Zero samples are skipped, like those in buffers cleared by Clear_CH2; values of
                // 5000 or more are also ignored for the maximum.
                if (adc1 < Osc_Vars.Vmin[ch] && adc1>0)
                {
                    Osc_Vars.Vmin[ch] = adc1;
                }

                if (adc1 > Osc_Vars.Vmax[ch] && adc1>0 && adc1<5000)
                {
                    Osc_Vars.Vmax[ch] = adc1;
                }
                
            }
        }

        private void fft_hesap(byte ch)
        {
            int i;
            // Only even positions get samples. i runs 0, 2, ..., 126, so 64 samples at buffer
            // positions 0, 8, ..., 504 are read, each scaled to about -1..1 around 2048.
            double[] x = new double[length];
            error_code = 1000;
            for (i = 0; i < length; i += 2)
            {
                if (ch == 0) x[i] = (Convert.ToInt16(Osc_Vars.CH1_Val[i * 4]) - 2048) / 2048.0;
                else if (ch == 1) x[i] = (Convert.ToInt16(Osc_Vars.CH2_Val[i * 4]) - 2048) / 2048.0;
                else if (ch == 2) x[i] = (Convert.ToInt16(Osc_Vars.CH21_Val[i * 4]) - 2048) / 2048.0;
                else if (ch == 3) x[i] = (Convert.ToInt16(Osc_Vars.CH22_Val[i * 4]) - 2048) / 2048.0;
                else return;
                    // Odd positions are zero, so the 128-point input interleaves samples with
                    // zeros.
                    x[i + 1] = 0;
            }
            error_code = 1001;
            DSPLib.DFT dftMod = new DSPLib.DFT();
            error_code = 1002;
            dftMod.Initialize((uint)length);
            error_code = 1003;
            System.Numerics.Complex[] _ComplexF = dftMod.Execute(x);
            error_code = 1004;
            // Magnitudes of the DFT bins; only the first length / 4 = 32 are used below.
            double[] FreqSpectrumF = DSPLib.DSP.ConvertComplex.ToMagnitude(_ComplexF);
            error_code = 1005;
            // THD_total is shared by all channels and reset here on each call.
            THD_total = 0;

            if (ch == 0)
            {
                if (checkBoxDebug.Checked) chart1.Series[4].Points.Clear();
                for (i = 0; i < length / 4; i++)
                {
                    // Exponential smoothing: the stored value moves 90 % of the way to the new
                    // bin. Example: stored 10 and new 20 give 10 + 0.9 * 10 = 19.
                    Osc_Vars.HarmonicsV1[i] = (FreqSpectrumF[i] - Osc_Vars.HarmonicsV1[i]) * 0.9f + Osc_Vars.HarmonicsV1[i];
                    // Every bin except bin 1 counts as distortion, bin 0 included; bin 1 is taken
                    // as the fundamental.
                    if (i != 1) THD_total += (Osc_Vars.HarmonicsV1[i]) * (Osc_Vars.HarmonicsV1[i]);
                    // The debug series plot bins 0..31 at x = i * 128; series 4 to 7 belong to
                    // buffers 0 to 3.
                    if (checkBoxDebug.Checked) chart1.Series[4].Points.AddXY(i * 128, Osc_Vars.HarmonicsV1[i]);
                }
                error_code = 1006;
                // Example: other bins whose squares sum to 1 and a fundamental of 10 give 100 / 10
                // = 10 % below.
                THD[ch] = Math.Sqrt(THD_total) * 100;
                error_code = 1007;
                // With a zero fundamental the previous THD value is kept; the other channels add
                // 1e-8 to the divisor instead.
                if (Osc_Vars.HarmonicsV1[1] != 0) Osc_Vars.THD[ch] = THD[ch] / Osc_Vars.HarmonicsV1[1];
                error_code = 1007;
            }
            else if (ch == 1)
            {
                if (checkBoxDebug.Checked) chart1.Series[5].Points.Clear();
                for (i = 0; i < length / 4; i++)
                {
                    Osc_Vars.HarmonicsI1[i] = (FreqSpectrumF[i] - Osc_Vars.HarmonicsI1[i]) * 0.9f + Osc_Vars.HarmonicsI1[i];
                    if (i != 1) THD_total += (Osc_Vars.HarmonicsI1[i]) * (Osc_Vars.HarmonicsI1[i]);
                    if (checkBoxDebug.Checked) chart1.Series[5].Points.AddXY(i * 128, Osc_Vars.HarmonicsI1[i]);
                }
                error_code = 1009;
                THD[ch] = Math.Sqrt(THD_total) * 100;
                Osc_Vars.THD[ch] = (THD[ch]) / (Osc_Vars.HarmonicsI1[1] + 0.00000001);
                error_code = 1010;

            }
            else if (ch == 2)
            {
                if (checkBoxDebug.Checked) chart1.Series[6].Points.Clear();
                for (i = 0; i < length / 4; i++)
                {
                    Osc_Vars.HarmonicsV2[i] = (FreqSpectrumF[i] - Osc_Vars.HarmonicsV2[i]) * 0.9f + Osc_Vars.HarmonicsV2[i];
                    if (i != 1) THD_total += (Osc_Vars.HarmonicsV2[i]) * (Osc_Vars.HarmonicsV2[i]);
                    if (checkBoxDebug.Checked) chart1.Series[6].Points.AddXY(i * 128, Osc_Vars.HarmonicsV2[i]);
                }
                error_code = 1011;
                THD[ch] = Math.Sqrt(THD_total) * 100;

                Osc_Vars.THD[ch] = (THD[ch]) / (Osc_Vars.HarmonicsV2[1] + 0.00000001);
                error_code = 1012;
            }
            else if (ch == 3)
            {
                if (checkBoxDebug.Checked) chart1.Series[7].Points.Clear();
                for (i = 0; i < length / 4; i++)
                {
                    Osc_Vars.HarmonicsI2[i] = (FreqSpectrumF[i] - Osc_Vars.HarmonicsI2[i]) * 0.9f + Osc_Vars.HarmonicsI2[i];
                    if (i != 1) THD_total += (Osc_Vars.HarmonicsI2[i]) * (Osc_Vars.HarmonicsI2[i]);
                    if (checkBoxDebug.Checked) chart1.Series[7].Points.AddXY(i * 128, Osc_Vars.HarmonicsI2[i]);
                }
                error_code = 1013;
                THD[ch] = Math.Sqrt(THD_total) * 100;

                Osc_Vars.THD[ch] = (THD[ch]) / (Osc_Vars.HarmonicsI2[1] + 0.00000001);
                error_code = 1014;
            }

        }

        private void calculate_RLC(byte ch)
        {
            byte ch1;

            // ch1 is the voltage buffer of the pair: 0 for CH1_Val/CH2_Val and 2 for
            // CH21_Val/CH22_Val; ch1 + 1 is its current buffer.
            if (ch == 0) ch1 = 0;
            else if (ch == 1) ch1 = 2;
            else return;

            if (ch == 0)
            {
                error_code = 100;
                // The order matters: find_MinMax and fft_hesap fill Vmin, Vmax and Osc_Vars.THD,
                // which the tests below read. calculate_phase and RLC_calculation then use the RMS
                // values from Calculate_RMS.
                find_MinMax(0);
                error_code = 101;
                find_MinMax(1);
                error_code = 102;
                fft_hesap(0);
                error_code = 103;
                fft_hesap(1);
                error_code = 104;
            }
            else if (ch == 1)
            {
                error_code = 105;
                find_MinMax(2);
                error_code = 106;
                find_MinMax(3);
                error_code = 107;
                fft_hesap(2);
                error_code = 108;
                fft_hesap(3);
                error_code = 109;

            }
            error_code = 110;
            Calculate_RMS(ch);
            error_code = 111;

            // Usable signal: a voltage swing over 50 counts and a current swing over 25.
            if ((Osc_Vars.Vmax[ch1] - Osc_Vars.Vmin[ch1]) > 50 && (Osc_Vars.Vmax[ch1 + 1] - Osc_Vars.Vmin[ch1 + 1]) > 25)
            {
                if (Osc_Vars.sesFlag[ch] == 2) Osc_Vars.sesFlag[ch] = 1;
                error_code = 112;
                calculate_phase(ch);
                error_code = 113;
                // R, C and L are estimated only when one of the pair is under 10 % THD and the
                // other under 30 %. Otherwise -1 marks them unknown, which show_values prints as
                // "?".
                if ((Osc_Vars.THD[ch1] < 30.00 && Osc_Vars.THD[ch1 + 1] < 10.00) || ((Osc_Vars.THD[ch1] < 10.00 && Osc_Vars.THD[ch1 + 1] < 30.00)))
                {
                    error_code = 114;
                    RLC_calculation(ch);
                    error_code = 115;
                }
                else
                {
                    // ch_status still becomes 2, so compare_points uses this frame's RMS values
                    // either way.
                    Osc_Vars.Cap[ch] = -1.0; Osc_Vars.Res[ch] = -1.0; Osc_Vars.End[ch] = -1.0; Osc_Vars.Phase[ch] = 0;
                }
                Osc_Vars.ch_status[ch] = 2;
            }
            else if (Osc_Vars.Vmax[ch1] < 2073 && Osc_Vars.Vmin[ch1] > 2023 && (Osc_Vars.Vmax[ch1 + 1] - Osc_Vars.Vmin[ch1 + 1]) > 2500)
            {
                // Voltage within 25 counts of 2048 while the current swings over 2500 counts gives
                // status 1; R, C and L keep their previous values.
                if (Osc_Vars.sesFlag[ch] == 2) Osc_Vars.sesFlag[ch] = 1;
                Osc_Vars.ch_status[ch] = 1;
            }
            else
            {
                if (Osc_Vars.sesFlag[ch] == 2) Osc_Vars.sesFlag[ch] = 1;
                // No status is set in this case, so ch_status keeps its previous value.
                Osc_Vars.Cap[ch] = -1.0; Osc_Vars.Res[ch] = -1.0; Osc_Vars.End[ch] = -1.0; Osc_Vars.Phase[ch] = 0;
            }

            // Checked apart from the branches above: a voltage swing over 2500 with a current
            // swing under 80 resets the comparison and sets status 0.
            if ((Osc_Vars.Vmax[ch1] - Osc_Vars.Vmin[ch1]) > 2500 && (Osc_Vars.Vmax[ch1 + 1] - Osc_Vars.Vmin[ch1 + 1]) < 80)
            {
                Osc_Vars.sesFlag[ch] = 2;
                Osc_Vars.compare_result_count[0] = 0;
                Osc_Vars.compare_result_count[1] = 0;
                panel1.BackColor = SystemColors.Control;
                labelHar.Text = "";
                if (Osc_Vars.next_point_flag == 1)
                {
                    // PerformClick runs btnF_Click at once. It selects the next point, so
                    // listView2_SelectedIndexChanged reloads it.
                    btnF.PerformClick();
                    Osc_Vars.next_point_flag = 0;
                }

                Osc_Vars.ch_status[ch] = 0;
            }
        }

        private void show_values()
        {
            //osc menu 1
            if (Osc_Vars.Cap[0] > 0.0 && Osc_Vars.Phase[0] > -92.0 * df && Osc_Vars.Phase[0] < -5.0 * df)
            {
                // Cap is in uF and -1 when unknown, and C shows only for phases between -92 and -5
                // degrees. Example: 0.0796 shows as "C: 79.6 nF", and 150 as "C: 150 uF".
                if (Osc_Vars.Cap[0] < 1.0) labelCap.Text = "C: " + string.Format("{0:N1}", Osc_Vars.Cap[0] * 1000) + " nF";
                else if (Osc_Vars.Cap[0] < 100.0) labelCap.Text = "C: " + string.Format("{0:N1}", Osc_Vars.Cap[0]) + " uF";
                else labelCap.Text = "C: " + string.Format("{0:N0}", Osc_Vars.Cap[0]) + " uF";
            }
            else if (Osc_Vars.End[0] > 0.0 && Osc_Vars.Phase[0] < 92.0 * df && Osc_Vars.Phase[0] > 3.0 * df)
            {
                if (Osc_Vars.End[0] < 1.0) labelCap.Text = "L: " + string.Format("{0:N0}", Osc_Vars.End[0] * 1000) + " uH";
                else if (Osc_Vars.End[0] < 100.0) labelCap.Text = "L: " + string.Format("{0:N1}", Osc_Vars.End[0]) + " mH";
                else labelCap.Text = "L: " + string.Format("{0:N0}", Osc_Vars.End[0]) + " mH";
            }

            else labelCap.Text = "LC: ? ";

            // Res is in kOhm and is shown in ohms below 1, e.g. 0.47 gives "R: 470.0 R".
            if (Osc_Vars.Res[0] > 0.0 && Osc_Vars.Phase[0] > -88.00 * df && Osc_Vars.Phase[0] < 88.00 * df)
            {
                if (Osc_Vars.Res[0] < 1.0) labelRes.Text = "R: " + string.Format("{0:N1}", Osc_Vars.Res[0] * 1000) + " R";
                else labelRes.Text = "R: " + string.Format("{0:N2}", Osc_Vars.Res[0]) + " K";
            }
            else labelRes.Text = "R: ?";

            // 57.2957... converts radians to degrees and char 176 is the degree sign. The phase
            // shows when any one of R, C or L is non-negative, so three -1 values give "?".
            if (Osc_Vars.Phase[0] < 92.0 * df && Osc_Vars.Phase[0] > -92.0 * df && (Osc_Vars.Res[0] >= 0.0 || Osc_Vars.Cap[0] >= 0.0 || Osc_Vars.End[0] >= 0.0))
                labelPh.Text = "Ph: " + string.Format("{0:N1}", Osc_Vars.Phase[0] * 57.29577951308232) + " " + Convert.ToChar(176);
            else labelPh.Text = "Ph: ?";
            //osc menu 2

            if (Osc_Vars.Cap[1] > 0.0 && Osc_Vars.Phase[1] > -92.0 * df && Osc_Vars.Phase[1] < -5.0 * df)
            {
                if (Osc_Vars.Cap[1] < 1.0) labelCap2.Text = "C: " + string.Format("{0:N1}", Osc_Vars.Cap[1] * 1000) + " nF";
                else if (Osc_Vars.Cap[1] < 100.0) labelCap2.Text = "C: " + string.Format("{0:N1}", Osc_Vars.Cap[1]) + " uF";
                else labelCap2.Text = "C: " + string.Format("{0:N0}", Osc_Vars.Cap[1]) + " uF";
            }
            else if (Osc_Vars.End[1] > 0.0 && Osc_Vars.Phase[1] < 92.0 * df && Osc_Vars.Phase[1] > 3.0 * df)
            {
                if (Osc_Vars.End[1] < 1.0) labelCap2.Text = "L: " + string.Format("{0:N0}", Osc_Vars.End[1] * 1000) + " uH";
                else if (Osc_Vars.End[1] < 100.0) labelCap2.Text = "L: " + string.Format("{0:N1}", Osc_Vars.End[1]) + " mH";
                else labelCap2.Text = "L: " + string.Format("{0:N0}", Osc_Vars.End[1]) + " mH";
            }

            else labelCap2.Text = "LC: ?";

            if (Osc_Vars.Res[1] > 0.0 && Osc_Vars.Phase[1] > -88.00 * df && Osc_Vars.Phase[1] < 88.00 * df)
            {
                if (Osc_Vars.Res[1] < 1.0) labelRes2.Text = "R: " + string.Format("{0:N0}", Osc_Vars.Res[1] * 1000) + " R";
                else labelRes2.Text = "R: " + string.Format("{0:N2}", Osc_Vars.Res[1]) + " K";
            }
            else labelRes2.Text = "R: ?";

            if (Osc_Vars.Phase[1] < 92.0 * df && Osc_Vars.Phase[1] > -92.0 * df && (Osc_Vars.Res[1] >= 0.0 || Osc_Vars.Cap[1] >= 0.0 || Osc_Vars.End[1] >= 0.0))
                labelPh2.Text = "Ph: " + string.Format("{0:N1}", Osc_Vars.Phase[1] * 57.29577951308232) + " " + Convert.ToChar(176);
            else labelPh2.Text = "Ph: ?";
        }

        private void hataSesi()
        {
            // Plays chord.wav from the Windows media folder through SoundPlayer.
            using (SoundPlayer simpleSound = new SoundPlayer(@"c:\Windows\Media\chord.wav"))
            {
                simpleSound.Play();
            }
        }

        private void onaySesi()
        {
            using (SoundPlayer simpleSound = new SoundPlayer(@"c:\Windows\Media\chimes.wav"))
            {
                simpleSound.Play();
            }
        }

        private void radioButtonR0_CheckedChanged(object sender, EventArgs e)
        {
            disable_cursor();
            // Range code 2 is never sent while the board reports volt/div index 2 or 3, but the
            // cursor is reset either way.
            if (Osc_Vars.CH1VoltDiv == 2 || Osc_Vars.CH1VoltDiv == 3) return;
            CommandMessage message1 = new CommandMessage(251, new byte[] { 2 });
            Osc_Vars.ComTimeout = 1;
            Device.SendMessage(message1);
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared; only a new selection loads a
            // point.
            if (listView2.SelectedItems.Count > 0)
            {
                // TestID is the list position that btnF_Click and btnR_Click step from.
                Osc_Vars.TestID = Convert.ToUInt16(listView2.SelectedItems[0].Index);
                labelID.Text = "ID: " + Convert.ToString(Osc_Vars.TestID);
                show_on_chart();

            }
        }

        private void button4_Click_1(object sender, EventArgs e)
        {

        }


        private void checkBoxDB_CheckedChanged(object sender, EventArgs e)
        {
            // In reference mode scanning is switched off, and its handler sends the stop command;
            // frm is shown.
            if (checkBoxDB.Checked)
            {
                groupBoxDB.Enabled = true;
                if (checkBoxScan.Checked) checkBoxScan.Checked = false;
                if (cbScanF.Checked) cbScanF.Checked = false;
                groupBox3.Enabled = false;
                frm.Show();
            }
            else
            {
                groupBoxDB.Enabled = false;
                groupBox3.Enabled = true;
                // frm is hidden only while it is neither minimized nor maximized.
                if (frm.WindowState == FormWindowState.Normal)
                {
                    frm.Hide();
                }
            }

            // Either way the second pair is zeroed. find_MinMax skips zeros, so the pair fails the
            // swing tests until new samples arrive.
            for (ushort i = 0; i < 512; i++)
            {
                Osc_Vars.CH21_Val[i] = 0;
                Osc_Vars.CH22_Val[i] = 0;
            }
        }

        //load button
        private void btnLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Data File|*.uce";
            openFileDialog1.Title = "Save an Data File";
            openFileDialog1.ShowDialog();
            selectedIndex = -1;
            try
            {
                if (openFileDialog1.FileName != "")
                {
                    label25.Text = openFileDialog1.FileName;

                    var fileLines = File.ReadAllLines(openFileDialog1.FileName.Trim());
                    listView2.Items.Clear();
                    frm.clear_point_list();
                    // If the file length is not a whole number of records, the last one throws;
                    // records read before it stay in the list and the warning is shown.
                    for (int j = 0; j < fileLines.Length; j += 1031)
                    {
                        textBox2.Clear();
                        for (int k = 1; k < 1030; k++)
                        {
                            textBox2.Text += fileLines[k + j];
                            textBox2.Text += "\n";
                            if (k == 1028) frm.add_all_marker(fileLines[k + j], fileLines[k + j + 1]);
                        }
                        // The block, with each line ended by "\n", becomes SubItems[1];
                        // get_points, show_on_chart and btnSave_Click read it back.
                        listView2.Items.Add(new ListViewItem(new[] { fileLines[j], textBox2.Text }));
                    }
                }
            }
            catch (Exception)
            {
                MessageBoxHelper.PrepToCenterMessageBoxOnForm(this);
                MessageBox.Show("The action can't be completed because the file is wrong or corrupted. Please close the file and try again!", "Warning!");            
            }
        }

        //Delete button

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Removing from the last selected position downward keeps the positions still to be
            // removed valid.
            for (int i = listView2.SelectedIndices.Count - 1; i >= 0; i--)
            {
                listView2.Items.RemoveAt(listView2.SelectedIndices[i]);
            }
            // The markers are rebuilt to match the remaining points.
            get_points();
        }

        private void Clear_CH2()
        {
            for (ushort i = 0; i < 512; i++)
            {
                Osc_Vars.CH21_Val[i] = 0;
                Osc_Vars.CH22_Val[i] = 0;

            }
        }

        //clear button
        private void btnClear_Click_1(object sender, EventArgs e)
        {
            listView2.Items.Clear();
            Osc_Vars.TestNumber = 0;
            checkBoxAT.Checked = false;
            Clear_CH2();
            frm.clear_point_list();
        }

        //save button

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Title = "Export Test Data";
            saveFileDialog1.Filter = "Data File (.uce) | *.uce";
            saveFileDialog1.ShowDialog();
            try
            {
                if (saveFileDialog1.FileName != "")
                {
                    using (var sw = new StreamWriter(saveFileDialog1.FileName))
                    {
                        // The name and block are joined by "\n". WriteLine's own newline after the
                        // block's final break adds the extra line that btnLoad_Click skips per
                        // record.
                        foreach (ListViewItem item in listView2.Items)
                            sw.WriteLine("{0}{1}{2}", item.SubItems[0].Text, "\n", item.SubItems[1].Text);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.PrepToCenterMessageBoxOnForm(this);
                MessageBox.Show("The test data could not be saved: " + ex.Message, "Warning!");
            }
        }

        private void btnF_Click(object sender, EventArgs e)
        {
            if (Osc_Vars.TestID >= 0)
            {
                // Stepping past the last item makes the Items lookup throw, and the catch below
                // handles the end of the list.
                Osc_Vars.TestID++;
                try
                {
                    // listView2 is multi-select: the step leaves only the new point selected.
                    if (Osc_Vars.TestID < listView2.Items.Count) listView2.SelectedItems.Clear();
                    listView2.Items[Osc_Vars.TestID].Selected = true;
                    listView2.Items[Osc_Vars.TestID].EnsureVisible();

                }
                catch (Exception)
                {
                    // Back on the last point, with the reference buffers cleared.
                    Osc_Vars.TestID--;
                    Clear_CH2();
                    if (checkBoxAT.Checked)
                    {
                        // Reports are ignored from here until timer1_Tick_1 reconnects, after the
                        // device is disconnected and more than eight silent ticks pass.
                        Osc_Vars.BlockTransmit = true;
                        Osc_Vars.BlockReceive = true;
                        MessageBoxHelper.PrepToCenterMessageBoxOnForm(this);

                         if (MessageBox.Show( "Test Completed!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK)
                        {
                            Device.Disconnect();
                         }

                        checkBoxAT.Checked = false;
                    }
                }
            }
        }

        private void btnR_Click(object sender, EventArgs e)
        {
            // Position 0 has no previous point.
            if (Osc_Vars.TestID >= 1)
            {
                Osc_Vars.TestID--;
                listView2.SelectedItems.Clear();
                listView2.Items[Osc_Vars.TestID].Selected = true;
                listView2.Items[Osc_Vars.TestID].EnsureVisible();
            }
        }

        /// <summary>
        /// Loads the selected point's stored samples and settings back into the reference buffers
        /// and the instrument. A parse failure clears the reference buffers and shows a warning; the
        /// settings already sent stay.
        /// </summary>
        private void show_on_chart()
        {
            try
            {
                // richTextBox1.Lines splits the block text into the data lines read below.
                richTextBox1.Text = listView2.SelectedItems[0].SubItems[1].Text;
                byte freq, vdiv, rs;
                for (int i = 0; i < 512; i++)
                {
                    Osc_Vars.CH21_Val[i] = Convert.ToInt16(richTextBox1.Lines[i]);
                }

                for (int i = 512; i < 1024; i++)
                {
                    Osc_Vars.CH22_Val[i - 512] = Convert.ToInt16(richTextBox1.Lines[i]);
                }

                // Next come the volt/div index, the frequency slot, the range code and the
                // marker's X and Y.
                vdiv = Convert.ToByte(richTextBox1.Lines[1024]);
                freq = Convert.ToByte(richTextBox1.Lines[1025]);
                rs = Convert.ToByte(richTextBox1.Lines[1026]);
                xCoor = Convert.ToInt32(richTextBox1.Lines[1027]);
                yCoor = Convert.ToInt32(richTextBox1.Lines[1028]);

                // Setting Checked runs the button's CheckedChanged handler, which sends the
                // command to the board; an index out of range leaves that setting unchanged.
                if (vdiv == 0) radioButtonV1.Checked = true;
                else if (vdiv == 1) radioButtonV2.Checked = true;
                else if (vdiv == 2) radioButtonV3.Checked = true;
                else if (vdiv == 3) radioButtonV4.Checked = true;
                else if (vdiv == 4) radioButtonV5.Checked = true;

                // Blocks the UI thread for 50 ms between the groups of settings.
                System.Threading.Thread.Sleep(50);

                if (freq == 0) radioButtonF1.Checked = true;
                else if (freq == 1) radioButtonF2.Checked = true;
                else if (freq == 2) radioButtonF3.Checked = true;
                else if (freq == 3) radioButtonF4.Checked = true;

                System.Threading.Thread.Sleep(50);

                // The range codes map in reverse order of the buttons: 2 to R0, 1 to R1 and 0 to
                // R2, the codes those buttons send.
                if (rs == 2) radioButtonR0.Checked = true;
                else if (rs == 1) radioButtonR1.Checked = true;
                else if (rs == 0) radioButtonR2.Checked = true;

                // The stored curve is drawn on series 1; the next status report redraws it through
                // draw_curve when the second pair is measured.
                chart1.Series[1].Enabled = true;

                for (uint i = 0; i < 512; i++)
                {
                    chart1.Series[1].Points.AddXY(Osc_Vars.CH21_Val[i], Osc_Vars.CH22_Val[i]);
                }

                // The marker goes onto frm at the stored coordinates, and the zoomed image follows
                // it.
                frm.draw_marker(xCoor, yCoor);
                frm.UpdateZoomedImage(xCoor, yCoor);
            }
            catch (Exception)
            {
                Clear_CH2();
                MessageBoxHelper.PrepToCenterMessageBoxOnForm(this);
                MessageBox.Show("The action can't be completed because the file is wrong or corrupted. Please close the file and try again!", "Warning!");
            }
        }
        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }
    }
  
}
