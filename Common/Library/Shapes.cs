// The screens' drawings: lines, curves and outlines drawn with LineColor, LineWidth, DashStyle and
// LineAlpha, and filled shapes filled with FillColor by FillPattern (solid or HatchStyle).
using System.Drawing;
using Library.Base;

namespace Library
{
    /// <summary>
    /// One straight line across the bounds. Any pattern other than Horizontal, Vertical or Diagonal
    /// draws the bottom-left to top-right diagonal.
    /// </summary>
    public class Lines : Shape
    {
        LinePattern pattern;

        public LinePattern LinePattern { get { return pattern; } set { Set(ref pattern, value); } }

        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            if (LinePattern == LinePattern.Horizontal)
                g.DrawLine(pen, r.Left, cy, r.Right, cy);
            else if (LinePattern == LinePattern.Vertical)
                g.DrawLine(pen, cx, r.Top, cx, r.Bottom);
            else if (LinePattern == LinePattern.Diagonal)
                g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
            else
                g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
        }
    }

    // A Bezier curve through the control points p1..p4 (in the control's coordinates).
    public class Bezier : Shape
    {
        /// <summary>
        /// The defaults lie between 5 and 95, inside a 100 by 100 area. The points are absolute, so
        /// they do not follow r when the control is resized.
        /// </summary>
        Point a = new Point(5, 95), b = new Point(30, 5), c = new Point(70, 95), d = new Point(95, 5);

        public Point p1 { get { return a; } set { Set(ref a, value); } }
        public Point p2 { get { return b; } set { Set(ref b, value); } }
        public Point p3 { get { return c; } set { Set(ref c, value); } }
        public Point p4 { get { return d; } set { Set(ref d, value); } }

        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            g.DrawBezier(pen, p1, p2, p3, p4);
        }
    }

    // Angles in degrees, clockwise from the x axis.
    public class Arc : Shape
    {
        /// <summary>
        /// The defaults start at 0° (right) and sweep 180° clockwise through the bottom to the
        /// left, drawing the lower half of the ellipse.
        /// </summary>
        float start, sweep = 180;

        public float StartAngle { get { return start; } set { Set(ref start, value); } }
        public float SweepAngle { get { return sweep; } set { Set(ref sweep, value); } }

        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            g.DrawArc(pen, r, StartAngle, SweepAngle);
        }
    }

    // A polygon through the corners p1..p6 (in the control's coordinates).
    public class Polygon : FilledShape
    {
        Point a = new Point(25, 5), b = new Point(75, 5), c = new Point(95, 50),
            d = new Point(75, 95), e = new Point(25, 95), f = new Point(5, 50);

        public Point p1 { get { return a; } set { Set(ref a, value); } }
        public Point p2 { get { return b; } set { Set(ref b, value); } }
        public Point p3 { get { return c; } set { Set(ref c, value); } }
        public Point p4 { get { return d; } set { Set(ref d, value); } }
        public Point p5 { get { return e; } set { Set(ref e, value); } }
        public Point p6 { get { return f; } set { Set(ref f, value); } }

        /// <summary>
        /// The fill goes first so the outline stays on top of it. A null brush means outline only.
        /// </summary>
        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            Point[] pts = { p1, p2, p3, p4, p5, p6 };
            if (brush != null)
                g.FillPolygon(brush, pts);
            g.DrawPolygon(pen, pts);
        }
    }

    // A pie slice from StartAngle sweeping SweepAngle degrees; the runtime binds angleName to SweepAngle.
    public class Pie : FilledShape
    {
        /// <summary>
        /// The default 90° sweep from 0° is the lower-right quarter.
        /// </summary>
        float start, sweep = 90;

        public float StartAngle { get { return start; } set { Set(ref start, value); } }
        public float SweepAngle { get { return sweep; } set { Set(ref sweep, value); } }
        public string angleName { get; set; }

        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            // A zero sweep draws nothing, not even the outline.
            if (SweepAngle == 0)
                return;
            if (brush != null)
                g.FillPie(brush, r.X, r.Y, r.Width, r.Height, StartAngle, SweepAngle);
            g.DrawPie(pen, r, StartAngle, SweepAngle);
        }
    }

    public class Ellipse : FilledShape
    {
        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            if (brush != null)
                g.FillEllipse(brush, r);
            g.DrawEllipse(pen, r);
        }
    }

    public class Rectangles : FilledShape
    {
        protected override void Draw(Graphics g, Pen pen, Brush brush, RectangleF r)
        {
            if (brush != null)
                g.FillRectangle(brush, r);
            g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
        }
    }
}
