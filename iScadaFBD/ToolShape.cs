/*
 * A mouse tool for the drawing area that shows a cross cursor while active. On mouse-up it sets
 * the area back to the POINTER block type, releases capture and repaints. Mouse moves convert the
 * device position to drawing coordinates, store it in lastPoint and repaint only while the left
 * button is held. AddNewObject and GetNormalizedRectangle are protected helpers for derived tools:
 * one makes a new object the only selection and captures the mouse, the other turns two corners
 * into a rectangle with non-negative size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace iScadaFBD
{
    public class ToolShape: Tool
    {
        private Cursor cursor;
        protected Cursor Cursor
		{
			get
			{
				return cursor;
			}
			set
			{
				cursor = value;
			}
		}
		private Point lastPoint = new Point(0,0);
		private Point startPoint = new Point(0,0);

        public ToolShape(DrawArea drawArea)
        {
            drawArea.Cursor= Cursors.Cross;
        }

        public override void OnMouseDown(DrawArea drawArea, System.Windows.Forms.MouseEventArgs e)
        {
			Point ptTemp = drawArea.ScalePoint(new Point(e.X,e.Y))[0]; //获取鼠标所点击的实际像素点

            drawArea.Cursor = Cursors.Cross;
        }

        public override void OnMouseMove(DrawArea drawArea, System.Windows.Forms.MouseEventArgs e)
        {
			Point ptTemp = drawArea.ScalePoint(new Point(e.X,e.Y))[0]; //由设备坐标转换为实际平面坐标

            drawArea.Cursor = Cursors.Cross;

            lastPoint.X=ptTemp.X;
            lastPoint.Y=ptTemp.Y;

            if (e.Button == MouseButtons.Left)
                drawArea.Refresh();
        }

        public override void OnMouseUp(DrawArea drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            // After any mouse-up, the active block type is POINTER again, whatever it was before.
            drawArea.ActivedFBType = GlobalParam.FBType.POINTER;
			
            drawArea.Capture = false;
            drawArea.Refresh();
        }

        protected void AddNewObject(DrawArea drawArea,DrawObject o)
		{
			// Clearing the selection first leaves the new object as the only one selected. Capture
			// keeps mouse events going to the area until OnMouseUp turns it off.
			drawArea.ObjList.UnselectAll();
			o.Selected=true;
			drawArea.ObjList.AddObject(o);
			drawArea.Capture = true;
            Cursor = Cursors.Default;
			drawArea.Refresh();			
		}

		//根据实际尺寸归整化矩形框大小
		protected Rectangle GetNormalizedRectangle(Point startPoint,Point lastPoint)
		{
			// The parameters hide the fields of the same names and are value copies, so swapping
			// them leaves the caller's points unchanged. Dragging from (50,80) to (10,20) gives X
			// 10, Y 20, width 40 and height 60.
			int tmpPoint;
			if(lastPoint.X < startPoint.X)
			{
				tmpPoint = startPoint.X;
				startPoint.X = lastPoint.X;
				lastPoint.X = tmpPoint;
			}
			if(lastPoint.Y < startPoint.Y)
			{
				tmpPoint = startPoint.Y;
				startPoint.Y = lastPoint.Y;
				lastPoint.Y = tmpPoint;
			}

			return new Rectangle(startPoint.X,startPoint.Y,
				lastPoint.X-startPoint.X,lastPoint.Y-startPoint.Y);
		}
    }
}
