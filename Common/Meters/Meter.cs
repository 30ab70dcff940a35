// A round dial meter: a scale from MinValue to MaxValue over 270 degrees, in ScaleDivisions
// labelled divisions of ScaleSubDivisions steps each, and a needle at Value. ViewGlass adds a
// glass shine over the dial. The runtime feeds Value from the variable named by ScaleName.
using System;
using System.Drawing;
using Library.Base;

namespace Meters
{
    public class Meter : HmiControl
    {
        Color body = Color.WhiteSmoke, needle = Color.Red, scale = Color.Black;
        bool glass = true;
        double min, max = 100, val;
        int divisions = 10, subDivisions = 5;

        public Color BodyColor { get { return body; } set { Set(ref body, value); } }
        public Color NeedleColor { get { return needle; } set { Set(ref needle, value); } }
        public bool ViewGlass { get { return glass; } set { Set(ref glass, value); } }
        public Color ScaleColor { get { return scale; } set { Set(ref scale, value); } }
        public double MinValue { get { return min; } set { Set(ref min, value); } }
        public double MaxValue { get { return max; } set { Set(ref max, value); } }
        public int ScaleDivisions { get { return divisions; } set { Set(ref divisions, value); } }
        public int ScaleSubDivisions { get { return subDivisions; } set { Set(ref subDivisions, value); } }
        public double Value { get { return val; } set { Set(ref val, value); } }
        public string ScaleName { get; set; }
        public bool bHaveAction { get; set; }

        protected override Size DefaultSize { get { return new Size(150, 150); } }

        protected override void Draw(Graphics g)
        {
            // The 2 px margin keeps the dial outline inside the control.
            float cx = Width / 2f, cy = Height / 2f, r = Math.Min(cx, cy) - 2;
            // The point at fraction f of the scale (0 = lower left, 1 = lower right), k radii out.
            Func<double, double, PointF> at = (f, k) =>
            {
                // The angle runs from 225° down to -45°, and y is negated because screen y grows
                // downward. f = 0 gives lower left, 0.5 the top and 1 lower right.
                double a = (225 - 270 * f) * Math.PI / 180;
                return new PointF(cx + (float)(k * r * Math.Cos(a)), cy - (float)(k * r * Math.Sin(a)));
            };
            using (Brush b = new SolidBrush(BodyColor))
                g.FillEllipse(b, cx - r, cy - r, 2 * r, 2 * r);
            // Zero or negative counts are raised to 1. The defaults give 10 × 5 = 50 steps, so 51
            // marks; every 5th is longer (from 0.72 radii) and labelled.
            int sub = Math.Max(1, ScaleSubDivisions), n = Math.Max(1, ScaleDivisions) * sub;
            using (Pen pen = new Pen(ScaleColor))
            using (Brush b = new SolidBrush(ScaleColor))
            {
                g.DrawEllipse(pen, cx - r, cy - r, 2 * r, 2 * r);
                for (int i = 0; i <= n; i++)
                {
                    double f = (double)i / n;
                    g.DrawLine(pen, at(f, i % sub == 0 ? 0.72 : 0.8), at(f, 0.88));
                    if (i % sub == 0)
                        DrawCentred(g, (MinValue + (MaxValue - MinValue) * f).ToString("0.##"), b, at(f, 0.58));
                }
                DrawCentred(g, Value.ToString("0.##"), b, new PointF(cx, cy + r / 2));
            }
            // When MaxValue is not above MinValue the needle rests at the start. Out-of-range
            // values pin to the ends: 150 on 0..100 gives 1.5, which is clamped to 1.
            double v = MaxValue > MinValue ? (Value - MinValue) / (MaxValue - MinValue) : 0;
            using (Pen pen = new Pen(NeedleColor, 3))
                g.DrawLine(pen, new PointF(cx, cy), at(Math.Max(0, Math.Min(1, v)), 0.8));
            using (Brush b = new SolidBrush(NeedleColor))
                g.FillEllipse(b, cx - 5, cy - 5, 10, 10);
            if (ViewGlass)
                using (Brush b = new SolidBrush(Color.FromArgb(60, Color.White)))
                    g.FillEllipse(b, cx - 0.8f * r, cy - 0.92f * r, 1.6f * r, r);
        }

        /// <summary>
        /// Centres the text on p using its measured size.
        /// </summary>
        void DrawCentred(Graphics g, string s, Brush b, PointF p)
        {
            SizeF sz = g.MeasureString(s, Font);
            g.DrawString(s, Font, b, p.X - sz.Width / 2, p.Y - sz.Height / 2);
        }
    }
}
