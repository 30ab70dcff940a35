// The screens' displays: the current date and time, the alarm list, the lamp, the linear scale and
// the trend curve. The runtime feeds Led, Scale and Curve from the variables named by LedName and
// ScaleName, and the alarm list from the alarm device's entries.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Library.Base;

namespace Library
{
    // Shows the current date and time, updated every second.
    public class Date : Label
    {
        readonly System.Windows.Forms.Timer clock = new System.Windows.Forms.Timer { Interval = 1000 };

        public Date()
        {
            Text = Now;
            clock.Tick += delegate { Text = Now; };
            clock.Start();
        }

        protected override Size DefaultSize { get { return new Size(150, 23); } }

        static string Now { get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                clock.Dispose();
            base.Dispose(disposing);
        }
    }

    // One row per alarm ID (newest on top), with the time its state last changed; active alarms
    // are shown on AlarmBackColor.
    public class AlarmList : ListView
    {
        const string On = "报警", Off = "恢复";

        public Color AlarmBackColor { get; set; } = Color.Red;

        public AlarmList()
        {
            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            // Mono's default tile size (0, 0) is saved with the screen but refused when read back.
            TileSize = new Size(100, 20);
            foreach (string c in new[] { "报警ID", "名称", "时间", "描述", "内容", "状态" })
                Columns.Add(c, 90);
        }

        protected override Size DefaultSize { get { return new Size(400, 150); } }

        // Called on every evaluation of an alarm condition: an alarm gets its row when it first
        // becomes active; later calls change the row only when the state changes.
        public void AddToList(string id, string name, string time, string description, string content, bool active)
        {
            ListViewItem row = Items[id];
            if (row == null)
            {
                if (!active)
                    return;
                row = Items.Insert(0, new ListViewItem(new[] { id, name, time, description, content, On }) { Name = id });
            }
            else if (row.SubItems[5].Text == (active ? On : Off))
                return;
            row.SubItems[2].Text = time;
            row.SubItems[5].Text = active ? On : Off;
            row.BackColor = active ? AlarmBackColor : BackColor;
        }
    }

    // A round lamp lit in FillColor, brightest (CenterColor) in the middle.
    public class Led : HmiControl
    {
        Color fill = Color.Lime, center = Color.White;

        public Color FillColor { get { return fill; } set { Set(ref fill, value); } }
        public Color CenterColor { get { return center; } set { Set(ref center, value); } }
        public Color newFillColor { get; set; }
        public Color oldFillColor { get; set; }
        public string LedName { get; set; }
        public bool bHaveAction { get; set; }

        protected override Size DefaultSize { get { return new Size(30, 30); } }

        protected override void Draw(Graphics g)
        {
            using (GraphicsPath p = new GraphicsPath())
            {
                p.AddEllipse(1, 1, Width - 3, Height - 3);
                using (PathGradientBrush b = new PathGradientBrush(p) { CenterColor = CenterColor, SurroundColors = new[] { FillColor } })
                    g.FillPath(b, p);
                g.DrawPath(Pens.Gray, p);
            }
        }
    }

    // A linear scale from 0 to ScaleRange with LargeTicksCount labelled divisions of SmallTickCount
    // steps each, and a needle pointing at Value. Vertical scales grow upwards.
    public class Scale : HmiControl
    {
        double range = 100, val;
        int large = 5, largeLength = 12, small = 5, smallLength = 6;
        bool shadow;
        Color shadowColor = Color.Gray, needle = Color.Red;
        Orientation orientation;

        public double ScaleRange { get { return range; } set { Set(ref range, value); } }
        public int LargeTicksCount { get { return large; } set { Set(ref large, value); } }
        public int LargeTicksLength { get { return largeLength; } set { Set(ref largeLength, value); } }
        public int SmallTickCount { get { return small; } set { Set(ref small, value); } }
        public int SmallTickLength { get { return smallLength; } set { Set(ref smallLength, value); } }
        public bool ShadowEnabled { get { return shadow; } set { Set(ref shadow, value); } }
        public Color ShadowColor { get { return shadowColor; } set { Set(ref shadowColor, value); } }
        public Color NeedleColor { get { return needle; } set { Set(ref needle, value); } }
        public Orientation Orientation { get { return orientation; } set { Set(ref orientation, value); } }
        public double Value { get { return val; } set { Set(ref val, value); } }
        public string ScaleName { get; set; }
        public bool bHaveAction { get; set; }

        protected override Size DefaultSize { get { return new Size(220, 60); } }

        protected override void Draw(Graphics g)
        {
            bool h = Orientation == Orientation.Horizontal;
            float length = (h ? Width : Height) - 20;
            // along: distance from the scale's start; across: distance from the tick side.
            Func<double, float, PointF> at = (along, across) => h
                ? new PointF(10 + (float)along, across) : new PointF(across, Height - 10 - (float)along);
            int n = Math.Max(1, LargeTicksCount * SmallTickCount);
            if (ShadowEnabled)
                DrawTicks(g, h, n, length, at, ShadowColor, 2);
            DrawTicks(g, h, n, length, at, ForeColor, 0);
            // The needle points at the ticks from the far edge.
            float f = (float)Math.Max(0, Math.Min(1, Value / ScaleRange)) * length, w = 6, edge = (h ? Height : Width) - 1;
            using (Brush b = new SolidBrush(NeedleColor))
                g.FillPolygon(b, new[] { at(f, edge - 2 * w), at(f - w, edge), at(f + w, edge) });
        }

        void DrawTicks(Graphics g, bool h, int n, float length, Func<double, float, PointF> at, Color color, float shift)
        {
            using (Pen pen = new Pen(color))
            using (Brush brush = new SolidBrush(color))
                for (int i = 0; i <= n; i++)
                {
                    bool major = SmallTickCount <= 0 || i % SmallTickCount == 0;
                    float x = length * i / n + shift;
                    g.DrawLine(pen, at(x, shift), at(x, shift + (major ? LargeTicksLength : SmallTickLength)));
                    if (major)
                    {
                        string s = (ScaleRange * i / n).ToString("0.##");
                        SizeF sz = g.MeasureString(s, Font);
                        PointF p = at(x, shift + LargeTicksLength + 2);
                        g.DrawString(s, Font, brush, h ? p.X - sz.Width / 2 : p.X, h ? p.Y : p.Y - sz.Height / 2);
                    }
                }
        }
    }

    // A trend: the last CurveSize values given to AddPoint, plotted from 0 to MaxValue on a grid.
    public class Curve : HmiControl
    {
        internal readonly List<float> points = new List<float>();
        float max = 100, fontSize = 9, current;
        string name, title = "";
        Color text = Color.Black, axis = Color.Black, curve = Color.Blue, grid = Color.Silver;
        DashStyle dash, gridDash = DashStyle.Dot;
        int size = 100, width = 1, alpha = 255;

        public float MaxValue { get { return max; } set { Set(ref max, value); } }
        public string sName { get { return name; } set { Set(ref name, value); } }
        public string Title { get { return title; } set { Set(ref title, value); } }
        public Color TextColor { get { return text; } set { Set(ref text, value); } }
        public Color AxisColor { get { return axis; } set { Set(ref axis, value); } }
        public Color CurveColor { get { return curve; } set { Set(ref curve, value); } }
        // The curve's dash; its pen is LineWidth wide with LineAlpha opacity.
        public DashStyle DashStyle { get { return dash; } set { Set(ref dash, value); } }
        // The grid's dash and colour.
        public DashStyle LineStyle { get { return gridDash; } set { Set(ref gridDash, value); } }
        public Color LineColor { get { return grid; } set { Set(ref grid, value); } }
        public float FontSize { get { return fontSize; } set { Set(ref fontSize, value); } }
        // How many points the curve keeps and shows across its width.
        public int CurveSize { get { return size; } set { Set(ref size, value); } }
        public int LineWidth { get { return width; } set { Set(ref width, value); } }
        public int LineAlpha { get { return alpha; } set { Set(ref alpha, value); } }
        public float CurrentValue { get { return current; } set { Set(ref current, value); } }
        public string ScaleName { get; set; }
        public bool bHaveAction { get; set; }

        protected override Size DefaultSize { get { return new Size(300, 200); } }

        public void AddPoint(float value)
        {
            points.Add(value);
            if (points.Count > Math.Max(2, CurveSize))
                points.RemoveAt(0);
            CurrentValue = value;
        }

        protected override void Draw(Graphics g)
        {
            using (Font font = new Font(Font.FontFamily, FontSize))
            using (Brush brush = new SolidBrush(TextColor))
            using (Pen axisPen = new Pen(AxisColor))
            using (Pen gridPen = new Pen(LineColor) { DashStyle = LineStyle })
            using (Pen pen = new Pen(Color.FromArgb(LineAlpha, CurveColor), LineWidth) { DashStyle = DashStyle })
            {
                float top = font.Height + 4, left = g.MeasureString(MaxValue.ToString(), font).Width + 4;
                RectangleF r = new RectangleF(left, top, Width - left - 8, Height - top - 8);
                if (r.Width <= 0 || r.Height <= 0)
                    return;
                g.DrawString(Title, font, brush, left, 2);
                string legend = sName + " " + CurrentValue;
                g.DrawString(legend, font, brush, Width - 8 - g.MeasureString(legend, font).Width, 2);
                for (int i = 1; i < 5; i++)
                {
                    g.DrawLine(gridPen, r.Left, r.Top + r.Height * i / 5, r.Right, r.Top + r.Height * i / 5);
                    g.DrawLine(gridPen, r.Left + r.Width * i / 5, r.Top, r.Left + r.Width * i / 5, r.Bottom);
                }
                g.DrawRectangle(axisPen, r.X, r.Y, r.Width, r.Height);
                g.DrawString(MaxValue.ToString(), font, brush, 2, r.Top - font.Height / 2);
                g.DrawString("0", font, brush, 2, r.Bottom - font.Height / 2);
                if (points.Count < 2)
                    return;
                // The newest point is at the right edge, one step per point to the left.
                float step = r.Width / (Math.Max(2, CurveSize) - 1);
                PointF[] pts = new PointF[points.Count];
                for (int i = 0; i < pts.Length; i++)
                    pts[i] = new PointF(r.Right - step * (pts.Length - 1 - i),
                        r.Bottom - r.Height * Math.Max(0, Math.Min(1, points[i] / MaxValue)));
                g.SetClip(r);
                g.DrawLines(pen, pts);
            }
        }
    }
}
