// Stand-in for the Chart control of System.Windows.Forms.DataVisualization, which Mono does not
// implement and no package serves. Only what PC_Scope uses: series of points drawn in one
// chart area between the axes' minimum and maximum, each point a small square. Compiled in
// where the OS is not Windows.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Draws each enabled, non-empty series in the first chart area as small squares between the
    /// axis bounds and ignores ChartType, whereas the library draws by chart type with labelled
    /// axes.
    /// </summary>
    public enum SeriesChartType { Point }

    public class Axis
    {
        /// <summary>
        /// In this stub the bounds default to 0 and nothing is scaled automatically, whereas in the
        /// library an unset bound (NaN) means automatic.
        /// </summary>
        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }

    public class ChartArea
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class DataPointCollection : Collection<PointF>
    {
        internal Chart Owner;

        public int AddXY(double xValue, double yValue)
        {
            Add(new PointF((float)xValue, (float)yValue));
            return Count - 1;
        }

        protected override void InsertItem(int index, PointF item)
        {
            base.InsertItem(index, item);
            Owner?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Owner?.Invalidate();
        }
    }

    public class Series
    {
        public DataPointCollection Points { get; } = new DataPointCollection();
        public bool Enabled { get; set; } = true;
        public Color Color { get; set; } = Color.Blue;
        public SeriesChartType ChartType { get; set; }
    }

    public class SeriesCollection : Collection<Series>
    {
        internal Chart Owner;

        protected override void InsertItem(int index, Series item)
        {
            item.Points.Owner = Owner;
            base.InsertItem(index, item);
        }
    }

    public class Chart : Control
    {
        public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();
        public SeriesCollection Series { get; }

        public Chart()
        {
            Series = new SeriesCollection { Owner = this };
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0) return;
            Axis x = ChartAreas[0].AxisX, y = ChartAreas[0].AxisY;
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            e.Graphics.DrawLine(Pens.LightGray, Width / 2, 0, Width / 2, Height);
            e.Graphics.DrawLine(Pens.LightGray, 0, Height / 2, Width, Height / 2);
            foreach (Series series in Series.Where(s => s.Enabled && s.Points.Count > 0))
            {
                PointF[] points = series.Points.Select(p => new PointF(
                    (float)((p.X - x.Minimum) / (x.Maximum - x.Minimum) * (Width - 1)),
                    (float)((y.Maximum - p.Y) / (y.Maximum - y.Minimum) * (Height - 1)))).ToArray();
                using (Pen pen = new Pen(series.Color))
                    foreach (PointF p in points) e.Graphics.DrawRectangle(pen, p.X - 1, p.Y - 1, 2, 2);
            }
        }
    }
}
