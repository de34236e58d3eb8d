// Made as the Windows Forms designer makes it: the controls that Form1.cs names.
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace PC_Scope
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new Timer(this.components) { Interval = 1000 };
            this.chart1 = new Chart { Name = "chart1", Bounds = new Rectangle(8, 8, 600, 600) };
            this.groupBox1 = new GroupBox { Name = "groupBox1", Bounds = new Rectangle(620, 8, 120, 150), Text = "Volt/div" };
            this.radioButtonV1 = new RadioButton { Name = "radioButtonV1", Bounds = new Rectangle(10, 20, 100, 22), Text = "1 V", Checked = true };
            this.radioButtonV2 = new RadioButton { Name = "radioButtonV2", Bounds = new Rectangle(10, 45, 100, 22), Text = "2 V" };
            this.radioButtonV3 = new RadioButton { Name = "radioButtonV3", Bounds = new Rectangle(10, 70, 100, 22), Text = "5 V" };
            this.radioButtonV4 = new RadioButton { Name = "radioButtonV4", Bounds = new Rectangle(10, 95, 100, 22), Text = "10 V" };
            this.radioButtonV5 = new RadioButton { Name = "radioButtonV5", Bounds = new Rectangle(10, 120, 100, 22), Text = "20 V" };
            this.groupBox2 = new GroupBox { Name = "groupBox2", Bounds = new Rectangle(750, 8, 120, 100), Text = "Range" };
            this.radioButtonR2 = new RadioButton { Name = "radioButtonR2", Bounds = new Rectangle(10, 20, 100, 22), Text = "0.1 mA" };
            this.radioButtonR1 = new RadioButton { Name = "radioButtonR1", Bounds = new Rectangle(10, 45, 100, 22), Text = "1 mA", Checked = true };
            this.radioButtonR0 = new RadioButton { Name = "radioButtonR0", Bounds = new Rectangle(10, 70, 100, 22), Text = "10 mA" };
            this.gBEnF = new GroupBox { Name = "gBEnF", Bounds = new Rectangle(880, 8, 110, 125), Text = "Frequency" };
            this.radioButtonF1 = new RadioButton { Name = "radioButtonF1", Bounds = new Rectangle(10, 20, 90, 22), Checked = true };
            this.radioButtonF2 = new RadioButton { Name = "radioButtonF2", Bounds = new Rectangle(10, 45, 90, 22) };
            this.radioButtonF3 = new RadioButton { Name = "radioButtonF3", Bounds = new Rectangle(10, 70, 90, 22) };
            this.radioButtonF4 = new RadioButton { Name = "radioButtonF4", Bounds = new Rectangle(10, 95, 90, 22) };
            this.groupBox3 = new GroupBox { Name = "groupBox3", Bounds = new Rectangle(620, 165, 250, 50), Text = "Mode" };
            this.checkBoxScan = new CheckBox { Name = "checkBoxScan", Bounds = new Rectangle(10, 20, 75, 22), Text = "Scan" };
            this.cbScanF = new CheckBox { Name = "cbScanF", Bounds = new Rectangle(90, 20, 75, 22), Text = "Scan F" };
            this.checkBox_DM = new CheckBox { Name = "checkBox_DM", Bounds = new Rectangle(170, 20, 75, 22), Text = "Dual" };
            this.checkBoxDB = new CheckBox { Name = "checkBoxDB", Bounds = new Rectangle(880, 140, 110, 22), Text = "Reference" };
            this.checkBoxDebug = new CheckBox { Name = "checkBoxDebug", Bounds = new Rectangle(880, 165, 110, 22), Text = "Harmonics" };
            this.labelRes = new Label { Name = "labelRes", Bounds = new Rectangle(620, 225, 130, 20), Text = "R: ?" };
            this.labelRes2 = new Label { Name = "labelRes2", Bounds = new Rectangle(760, 225, 130, 20), Text = "R: ?" };
            this.labelCap = new Label { Name = "labelCap", Bounds = new Rectangle(620, 250, 130, 20), Text = "LC: ?" };
            this.labelCap2 = new Label { Name = "labelCap2", Bounds = new Rectangle(760, 250, 130, 20), Text = "LC: ?" };
            this.labelPh = new Label { Name = "labelPh", Bounds = new Rectangle(620, 275, 130, 20), Text = "Ph: ?" };
            this.labelPh2 = new Label { Name = "labelPh2", Bounds = new Rectangle(760, 275, 130, 20), Text = "Ph: ?" };
            this.label2 = new Label { Name = "label2", Bounds = new Rectangle(900, 225, 90, 20), Text = "0 fps" };
            this.panel1 = new Panel { Name = "panel1", Bounds = new Rectangle(620, 300, 370, 30) };
            this.labelHar = new Label { Name = "labelHar", Bounds = new Rectangle(5, 7, 360, 20) };
            this.groupBoxDB = new GroupBox { Name = "groupBoxDB", Bounds = new Rectangle(620, 340, 370, 270), Text = "Reference points", Enabled = false };
            this.btnLoad = new Button { Name = "btnLoad", Bounds = new Rectangle(10, 20, 75, 25), Text = "Load" };
            this.btnSave = new Button { Name = "btnSave", Bounds = new Rectangle(90, 20, 75, 25), Text = "Save" };
            this.btnDelete = new Button { Name = "btnDelete", Bounds = new Rectangle(170, 20, 75, 25), Text = "Delete" };
            this.btnClear = new Button { Name = "btnClear", Bounds = new Rectangle(250, 20, 75, 25), Text = "Clear" };
            this.btnR = new Button { Name = "btnR", Bounds = new Rectangle(10, 50, 40, 25), Text = "<" };
            this.btnF = new Button { Name = "btnF", Bounds = new Rectangle(55, 50, 40, 25), Text = ">" };
            this.checkBoxAT = new CheckBox { Name = "checkBoxAT", Bounds = new Rectangle(105, 52, 90, 22), Text = "Auto test" };
            this.labelID = new Label { Name = "labelID", Bounds = new Rectangle(200, 55, 80, 20), Text = "ID:" };
            this.label25 = new Label { Name = "label25", Bounds = new Rectangle(10, 80, 350, 15) };
            this.listView2 = new ListView { Name = "listView2", Bounds = new Rectangle(10, 100, 350, 160), View = View.Details, FullRowSelect = true, MultiSelect = true, HideSelection = false };
            this.textBox2 = new TextBox { Name = "textBox2", Multiline = true, Visible = false };
            this.richTextBox1 = new RichTextBox { Name = "richTextBox1", Visible = false };
            ChartArea chartArea1 = new ChartArea();
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.Maximum = 4096D;
            chartArea1.AxisY.Minimum = 0D;
            chartArea1.AxisY.Maximum = 4096D;
            this.chart1.ChartAreas.Add(chartArea1);
            // 0 live curve, 1 reference curve, 2-3 unused, 4-7 harmonics of buffers 0-3
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Blue });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Red });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Green });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Orange });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Blue });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Red });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Green });
            this.chart1.Series.Add(new Series { ChartType = SeriesChartType.Point, Color = Color.Orange });
            this.listView2.Columns.Add("Point", 120);
            this.listView2.Columns.Add("Data", 220);
            this.Controls.AddRange(new Control[] { this.chart1, this.groupBox1, this.groupBox2, this.gBEnF, this.groupBox3, this.checkBoxDB, this.checkBoxDebug, this.labelRes, this.labelRes2, this.labelCap, this.labelCap2, this.labelPh, this.labelPh2, this.label2, this.panel1, this.groupBoxDB, this.textBox2, this.richTextBox1 });
            this.groupBox1.Controls.AddRange(new Control[] { this.radioButtonV1, this.radioButtonV2, this.radioButtonV3, this.radioButtonV4, this.radioButtonV5 });
            this.groupBox2.Controls.AddRange(new Control[] { this.radioButtonR2, this.radioButtonR1, this.radioButtonR0 });
            this.gBEnF.Controls.AddRange(new Control[] { this.radioButtonF1, this.radioButtonF2, this.radioButtonF3, this.radioButtonF4 });
            this.groupBox3.Controls.AddRange(new Control[] { this.checkBoxScan, this.cbScanF, this.checkBox_DM });
            this.panel1.Controls.AddRange(new Control[] { this.labelHar });
            this.groupBoxDB.Controls.AddRange(new Control[] { this.btnLoad, this.btnSave, this.btnDelete, this.btnClear, this.btnR, this.btnF, this.checkBoxAT, this.labelID, this.label25, this.listView2 });
            this.chart1.Click += new System.EventHandler(this.chart1_Click);
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            this.radioButtonV1.CheckedChanged += new System.EventHandler(this.radioButtonV1_CheckedChanged);
            this.radioButtonV2.CheckedChanged += new System.EventHandler(this.radioButtonV2_CheckedChanged);
            this.radioButtonV3.CheckedChanged += new System.EventHandler(this.radioButtonV3_CheckedChanged);
            this.radioButtonV4.CheckedChanged += new System.EventHandler(this.radioButtonV4_CheckedChanged);
            this.radioButtonV5.CheckedChanged += new System.EventHandler(this.radioButtonV5_CheckedChanged);
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            this.radioButtonR2.CheckedChanged += new System.EventHandler(this.radioButtonR2_CheckedChanged);
            this.radioButtonR1.CheckedChanged += new System.EventHandler(this.radioButtonR1_CheckedChanged);
            this.radioButtonR0.CheckedChanged += new System.EventHandler(this.radioButtonR0_CheckedChanged);
            this.radioButtonF1.CheckedChanged += new System.EventHandler(this.radioButtonF1_CheckedChanged);
            this.radioButtonF2.CheckedChanged += new System.EventHandler(this.radioButtonF2_CheckedChanged);
            this.radioButtonF3.CheckedChanged += new System.EventHandler(this.radioButtonF3_CheckedChanged);
            this.radioButtonF4.CheckedChanged += new System.EventHandler(this.radioButtonF4_CheckedChanged);
            this.checkBoxScan.CheckedChanged += new System.EventHandler(this.checkBoxScan_CheckedChanged);
            this.checkBox_DM.CheckedChanged += new System.EventHandler(this.checkBox_DM_CheckedChanged);
            this.checkBoxDB.CheckedChanged += new System.EventHandler(this.checkBoxDB_CheckedChanged);
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click_1);
            this.btnR.Click += new System.EventHandler(this.btnR_Click);
            this.btnF.Click += new System.EventHandler(this.btnF_Click);
            this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick_1);
            this.ClientSize = new Size(1000, 620);
            this.Name = "Form1";
            this.Text = "PC_Scope";
        }

        private Chart chart1;
        private GroupBox groupBox1;
        private RadioButton radioButtonV1;
        private RadioButton radioButtonV2;
        private RadioButton radioButtonV3;
        private RadioButton radioButtonV4;
        private RadioButton radioButtonV5;
        private GroupBox groupBox2;
        private RadioButton radioButtonR2;
        private RadioButton radioButtonR1;
        private RadioButton radioButtonR0;
        private GroupBox gBEnF;
        private RadioButton radioButtonF1;
        private RadioButton radioButtonF2;
        private RadioButton radioButtonF3;
        private RadioButton radioButtonF4;
        private GroupBox groupBox3;
        private CheckBox checkBoxScan;
        private CheckBox cbScanF;
        private CheckBox checkBox_DM;
        private CheckBox checkBoxDB;
        private CheckBox checkBoxDebug;
        private Label labelRes;
        private Label labelRes2;
        private Label labelCap;
        private Label labelCap2;
        private Label labelPh;
        private Label labelPh2;
        private Label label2;
        private Panel panel1;
        private Label labelHar;
        private GroupBox groupBoxDB;
        private Button btnLoad;
        private Button btnSave;
        private Button btnDelete;
        private Button btnClear;
        private Button btnR;
        private Button btnF;
        private CheckBox checkBoxAT;
        private Label labelID;
        private Label label25;
        private ListView listView2;
        private TextBox textBox2;
        private RichTextBox richTextBox1;
        private Timer timer1;
    }
}
