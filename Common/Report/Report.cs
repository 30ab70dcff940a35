// A report table placed on a screen; neither program gives it data, so it shows an empty table.
using System.Drawing;
using System.Windows.Forms;

namespace Report
{
    public class Report : UserControl
    {
        public Report()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override Size DefaultSize { get { return new Size(300, 150); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int row = Font.Height + 6;
            using (Pen pen = new Pen(ForeColor))
            {
                for (int y = row; y < Height; y += row)
                    e.Graphics.DrawLine(pen, 0, y, Width, y);
                for (int i = 1; i < 4; i++)
                    e.Graphics.DrawLine(pen, Width * i / 4, 0, Width * i / 4, Height);
            }
        }
    }
}
