// Picture controls: RotaryImage shows the picture of Path turned by angle; Switch shows the
// picture of Path1 while infront is true and that of Path2 otherwise. Each picture fills Rect
// (the whole control when Rect is empty); a missing file shows a blank placeholder.
using System.Drawing;
using Library.Base;

namespace Library
{
    public class RotaryImage : HmiControl
    {
        Image pic = Blank;
        string path;
        Rectangle rect;
        float turn;

        public bool bHavePic { get; set; }
        public Rectangle Rect { get { return rect; } set { Set(ref rect, value); } }
        public string Path { get { return path; } set { path = value; bHavePic = LoadImage(ref pic, value); Invalidate(); } }
        // Degrees, clockwise.
        public float angle { get { return turn; } set { Set(ref turn, value); } }
        public bool bHaveAction { get; set; }
        public string rotateName { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }

        protected override Size DefaultSize { get { return new Size(100, 100); } }

        protected override void Draw(Graphics g)
        {
            Rectangle r = Rect.IsEmpty ? ClientRectangle : Rect;
            g.TranslateTransform(r.X + r.Width / 2f, r.Y + r.Height / 2f);
            g.RotateTransform(angle);
            g.DrawImage(pic, -r.Width / 2f, -r.Height / 2f, r.Width, r.Height);
        }
    }

    public class Switch : HmiControl
    {
        Image pic1 = Blank, pic2 = Blank;
        string path1, path2;
        Rectangle rect;
        bool front = true;

        public bool bHavePic1 { get; set; }
        public bool bHavePic2 { get; set; }
        // The values that the two positions stand for.
        public string value1 { get; set; }
        public string value2 { get; set; }
        public Rectangle Rect { get { return rect; } set { Set(ref rect, value); } }
        public string Path1 { get { return path1; } set { path1 = value; bHavePic1 = LoadImage(ref pic1, value); Invalidate(); } }
        public string Path2 { get { return path2; } set { path2 = value; bHavePic2 = LoadImage(ref pic2, value); Invalidate(); } }
        public bool infront { get { return front; } set { Set(ref front, value); } }
        public bool bHaveAction { get; set; }
        public string LinkName { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }

        protected override Size DefaultSize { get { return new Size(60, 60); } }

        protected override void Draw(Graphics g)
        {
            g.DrawImage(infront ? pic1 : pic2, Rect.IsEmpty ? ClientRectangle : Rect);
        }
    }
}
