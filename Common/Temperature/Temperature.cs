// A thermometer from 0 to 100 °C: while running (bRun, set by the runtime) its column rises to
// Value. The runtime feeds Value from the variable named by ScaleName.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Temperature
{
    public class Temperature : UserControl
    {
        const float Min = 0, Max = 100;
        float val;
        bool run;

        public Temperature()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override Size DefaultSize { get { return new Size(70, 200); } }

        /// <summary>
        /// Both setters repaint, so runtime updates show at once.
        /// </summary>
        public float Value { get { return val; } set { val = value; Invalidate(); } }
        public bool bRun { get { return run; } set { run = value; Invalidate(); } }
        public string ScaleName { get; set; }
        public bool bHaveAction { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float tube = Math.Max(6, Width / 6f), bulb = 2 * tube, x = Width / 3f - tube / 2;
            float top = Font.Height, bottom = Height - bulb - 4, bulbTop = Height - bulb - 2;
            // A control too short for the tube draws nothing at all.
            if (bottom <= top)
                return;
            // While not running the column stays at the bottom. The fraction is clamped, so values
            // outside 0..100 pin to the ends; 50 puts it halfway between top and bottom.
            float level = bottom - (bottom - top) * (run ? Math.Max(0, Math.Min(1, (val - Min) / (Max - Min))) : 0);
            g.FillRectangle(Brushes.White, x, top, tube, bottom - top);
            // The column reaches one pixel past bulbTop, which lies 2 px below bottom, so it joins
            // the bulb without a gap.
            g.FillRectangle(Brushes.Red, x, level, tube, bulbTop - level + 1);
            g.FillEllipse(Brushes.Red, x - tube / 2, bulbTop, bulb, bulb);
            g.DrawRectangle(Pens.Gray, x, top, tube, bottom - top);
            g.DrawEllipse(Pens.Gray, x - tube / 2, bulbTop, bulb, bulb);
            using (Brush b = new SolidBrush(ForeColor))
                for (int i = 0; i <= 10; i++)
                {
                    // Eleven ticks, one every 10 °C, with long ones at 0, 50 and 100 and labels
                    // every 20 °C.
                    float y = bottom - (bottom - top) * i / 10;
                    g.DrawLine(Pens.Black, x + tube, y, x + tube + (i % 5 == 0 ? 8 : 4), y);
                    if (i % 2 == 0)
                        g.DrawString((Min + (Max - Min) * i / 10) + "℃", Font, b, x + tube + 9, y - Font.Height / 2f);
                }
        }
    }
}
