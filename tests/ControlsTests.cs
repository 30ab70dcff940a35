/*
 * Creates Library's WinForms controls without a form, sets their properties, and checks what they
 * draw or hold. It covers AlarmList rows kept per alarm id, isVisible taking effect only at
 * runtime for Lable, PictureBox and Ellipse, Switch's two pictures, Curve's rolling window of
 * points, Pie's filled sector, and Date's clock text. Render draws a control into a bitmap of the
 * control's own size with DrawToBitmap, so single pixels can be checked. No size is set on any
 * control, so the pixel positions used rely on each control's default size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Library;
using Xunit;
using PictureBox = Library.PictureBox;

namespace Tests
{
    public class ControlsTests
    {
        static Bitmap Render(Control c)
        {
            Bitmap b = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
            return b;
        }

        // The runtime calls AddToList on every evaluation of an alarm condition.
        [Fact]
        public void AlarmListKeepsOneRowPerAlarmId()
        {
            AlarmList a = new AlarmList { AlarmBackColor = Color.Yellow };
            // When the condition is not active, no row is added.
            a.AddToList("7", "T1", "t0", "desc", "high", false);
            Assert.Empty(a.Items);
            a.AddToList("7", "T1", "t1", "desc", "high", true);
            // A repeated activation with the same id adds no row and keeps the first time, t1.
            a.AddToList("7", "T1", "t2", "desc", "high", true);
            Assert.Single(a.Items);
            // The row holds the five given values plus a sixth status cell, 报警.
            Assert.Equal(new[] { "7", "T1", "t1", "desc", "high", "报警" }, Cells(a.Items[0]));
            Assert.Equal(Color.Yellow, a.Items[0].BackColor);
            // A deactivation updates the same row in place: the time becomes t3, the status
            // becomes 恢复, and AlarmBackColor is dropped.
            a.AddToList("7", "T1", "t3", "desc", "high", false);
            Assert.Single(a.Items);
            Assert.Equal("t3", a.Items[0].SubItems[2].Text);
            Assert.Equal("恢复", a.Items[0].SubItems[5].Text);
            Assert.NotEqual(Color.Yellow, a.Items[0].BackColor);
            a.AddToList("8", "T2", "t4", "d2", "low", true);
            Assert.Equal(2, a.Items.Count);
            // A new id adds a second row, placed at the top.
            Assert.Equal("8", a.Items[0].Text);
        }

        static string[] Cells(ListViewItem row)
        {
            string[] s = new string[row.SubItems.Count];
            for (int i = 0; i < s.Length; i++)
                s[i] = row.SubItems[i].Text;
            return s;
        }

        // Design time ignores isVisible; OpenOneForm sets isRuntime then copies isVisible, and the
        // runtime's visibility binding then sets isVisible.
        [Fact]
        public void IsVisibleHidesOnlyAtRuntime()
        {
            Lable l = new Lable();
            // Each setter is passed as a lambda, so one Check serves all three types through
            // Control alone.
            Check(l, v => l.isRuntime = v, v => l.isVisible = v);
            PictureBox p = new PictureBox();
            Check(p, v => p.isRuntime = v, v => p.isVisible = v);
            Ellipse e = new Ellipse();
            Check(e, v => e.isRuntime = v, v => e.isVisible = v);
        }

        static void Check(Control c, Action<bool> isRuntime, Action<bool> isVisible)
        {
            // Before isRuntime is set, isVisible false leaves the control shown.
            isVisible(false);
            Assert.True(c.Visible);
            // Setting isRuntime applies the isVisible value already stored, so the control hides
            // at once.
            isRuntime(true);
            Assert.False(c.Visible);
            isVisible(true);
            Assert.True(c.Visible);
            isVisible(false);
            Assert.False(c.Visible);
        }

        [Fact]
        public void SwitchShowsPicture1InFrontAndFlips()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ControlsTests");
            Directory.CreateDirectory(dir);
            // Writes two 8×8 PNGs, one red and one blue, into a temp folder for the two picture
            // paths.
            string red = Path.Combine(dir, "on.png"), blue = Path.Combine(dir, "off.png");
            foreach (string f in new[] { red, blue })
                using (Bitmap b = new Bitmap(8, 8))
                {
                    using (Graphics g = Graphics.FromImage(b))
                        g.Clear(f == red ? Color.Red : Color.Blue);
                    b.Save(f, ImageFormat.Png);
                }
            Switch s = new Switch { Path1 = red, Path2 = blue };
            Assert.True(s.bHavePic1 && s.bHavePic2);
            // With infront at its default, picture 1 (red) fills the sampled pixel.
            Assert.Equal(Color.Red.ToArgb(), Render(s).GetPixel(30, 30).ToArgb());
            // Flipping infront brings picture 2 (blue) to the front.
            s.infront = !s.infront;
            Assert.Equal(Color.Blue.ToArgb(), Render(s).GetPixel(30, 30).ToArgb());
            // A path to a missing file clears bHavePic2, and nothing is drawn: the pixel stays
            // fully transparent.
            s.Path2 = Path.Combine(dir, "missing.png");
            Assert.False(s.bHavePic2);
            Assert.Equal(0, Render(s).GetPixel(30, 30).A);
        }

        [Fact]
        public void CurveKeepsTheLastCurveSizePoints()
        {
            Curve c = new Curve { CurveSize = 3 };
            c.AddPoint(1);
            c.AddPoint(2.5f);
            // points grows one value at a time until it holds CurveSize values.
            Assert.Equal(new[] { 1f, 2.5f }, c.points);
            c.AddPoint(3);
            c.AddPoint(4);
            // Once full, the oldest value is dropped first; CurrentValue is the latest one added.
            Assert.Equal(new[] { 2.5f, 3f, 4f }, c.points);
            Assert.Equal(4f, c.CurrentValue);
            // Drawing a full buffer must not throw.
            Render(c).Dispose();
        }

        // The runtime binds angleName to SweepAngle and FillColorName to FillColor.
        [Fact]
        public void PieSweepsSweepAngleInFillColor()
        {
            Pie p = new Pie { FillColor = Color.Lime, StartAngle = 0, SweepAngle = 90 };
            Bitmap b = Render(p);
            // GDI+ angles run clockwise from the positive x axis, so a sweep from 0° to 90° covers
            // (70,70) and leaves (70,30) transparent.
            Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(70, 70).ToArgb());
            Assert.Equal(0, b.GetPixel(70, 30).A);
            // A full 360° sweep covers (70,30) as well, now drawn in the new FillColor.
            p.SweepAngle = 360f;
            p.FillColor = Color.Red;
            Assert.Equal(Color.Red.ToArgb(), Render(p).GetPixel(70, 30).ToArgb());
        }

        // The runtime never sets a Date's text.
        [Fact]
        public void DateKeepsTheCurrentTime()
        {
            using (Date d = new Date())
            {
                // The text is cleared so the loop can tell when the control's own timer has
                // written it again.
                d.Text = "";
                DateTime end = DateTime.Now.AddSeconds(5);
                // Pumps messages for up to 5 s, because the text is set only while the message
                // loop runs.
                while (d.Text == "" && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                // The text must parse as a DateTime within 3 s of now.
                Assert.True((DateTime.Now - DateTime.Parse(d.Text)).TotalSeconds < 3);
            }
        }
    }
}
