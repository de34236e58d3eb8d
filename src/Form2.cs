/*
 * Shows the board photo with the reference points ringed in red and the current point as a lime
 * dot, plus an enlarged view of the area around a chosen point. Each change to the marker list,
 * the current point or the photo redraws the whole composite from the photo. UpdateZoomedImage
 * copies its square from whatever draw last produced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PC_Scope
{
    /// <summary>
    /// The board window: the board photo (a blank picture until one is loaded) with the reference
    /// points marked on it, the current point in another colour, and a magnified square around
    /// the current point. Closing the window hides it.
    /// </summary>
    public class Form2 : Form
    {
        /// <summary>
        /// Callers read this list directly; adding to it from outside does not redraw, unlike
        /// add_all_marker and clear_point_list.
        /// </summary>
        public readonly List<Point> markers = new List<Point>();
        /// <summary>
        /// At (-100, -100) the 12-pixel dot lies wholly outside the picture until draw_marker sets
        /// a real point.
        /// </summary>
        private Point current = new Point(-100, -100);
        private Image photo = new Bitmap(640, 480);
        private Bitmap marked;
        private readonly PictureBox pictureBox1 = new PictureBox { Bounds = new Rectangle(8, 40, 640, 480), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly PictureBox pictureBox2 = new PictureBox { Bounds = new Rectangle(656, 40, 240, 240), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Button button1 = new Button { Bounds = new Rectangle(8, 8, 120, 25), Text = "Load photo" };

        public Form2()
        {
            Text = "Board";
            ClientSize = new Size(904, 528);
            Controls.AddRange(new Control[] { pictureBox1, pictureBox2, button1 });
            button1.Click += button1_Click;
            // Only a close by the user is turned into Hide, so the window and its markers survive
            // for the next Show; any other close reason goes through.
            FormClosing += (sender, e) =>
            {
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Hide();
            };
            // Drawing here makes marked non-null before any UpdateZoomedImage call.
            draw();
        }

        public void clear_point_list()
        {
            markers.Clear();
            draw();
        }

        public void add_all_marker(string x, string y)
        {
            // The coordinates are photo pixels, not picture box pixels, because the box zooms;
            // text that is not a number throws FormatException before anything is added.
            markers.Add(new Point(Convert.ToInt32(x), Convert.ToInt32(y)));
            draw();
        }

        public void draw_marker(int x, int y)
        {
            current = new Point(x, y);
            draw();
        }

        public void UpdateZoomedImage(int x, int y)
        {
            // Takes the 60-pixel square centred on (x, y), for example (70, 50) to (130, 110) for
            // (100, 80), which the 240-pixel pictureBox2 then shows four times larger.
            Bitmap zoomed = new Bitmap(60, 60);
            using (Graphics g = Graphics.FromImage(zoomed))
                g.DrawImage(marked, new Rectangle(0, 0, 60, 60), new Rectangle(x - 30, y - 30, 60, 60), GraphicsUnit.Pixel);
            pictureBox2.Image = zoomed;
        }

        private void draw()
        {
            Bitmap old = marked;
            marked = new Bitmap(photo.Width, photo.Height);
            using (Graphics g = Graphics.FromImage(marked))
            using (Pen pen = new Pen(Color.Red, 2))
            {
                g.Clear(Color.White);
                g.DrawImage(photo, 0, 0, photo.Width, photo.Height);
                foreach (Point p in markers) g.DrawEllipse(pen, p.X - 6, p.Y - 6, 12, 12);
                g.FillEllipse(Brushes.Lime, current.X - 6, current.Y - 6, 12, 12);
            }
            pictureBox1.Image = marked;
            // The old bitmap is disposed only after the box holds the new one.
            old?.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog { Filter = "Images|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All files|*.*", Title = "Board photo" };
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;
            photo = Image.FromFile(openFileDialog1.FileName);
            draw();
        }
    }
}
