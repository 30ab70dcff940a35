/*
 * Holds a straight segment between two points, with a color, and supports hit testing, drawing,
 * cursor choice and moving along one axis. The constructor classifies the segment as vertical or
 * horizontal from its end points. Move relies on that stored direction, while GetCursor calls
 * GetDirection, which works it out again from the current points. Moving stays off until MovedAble
 * is set, since a bool field starts false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// Line图元类
	/// </summary>
	[Serializable]
    public class Line
	{
		//直线的方向类型
		public enum Direction:int
		{
			VERTICAL = 0,
			HORIZONTAL = 1,
		}

		private Point startPoint;

		public Point StartPoint
		{
			get
			{
				return startPoint;
			}
			set
			{
				startPoint = value;
			}
		}
		private Point endPoint;

		public Point EndPoint
		{
			get
			{
				return endPoint;
			}
			set
			{
				endPoint = value;
			}
		}

		private Color color;

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}
		private Direction lineDirection;
		private bool movedAble;//线条是否可以移动

		public bool MovedAble
		{
			get
			{
				return movedAble;
			}
			set
			{
				movedAble = value;
			}
		}

		//构造函数
		public Line(Point start_Point, Point end_Point)
		{
			startPoint = start_Point;
			endPoint = end_Point;

			// Each check allows a difference of up to 1 pixel. If both hold, as for a very short
			// segment, the horizontal test runs second and wins. If neither holds, the field keeps
			// its default, VERTICAL, which is the enum value 0.
			if(Math.Abs(start_Point.X - end_Point.X) <= 1)
				lineDirection = Direction.VERTICAL;
			if(Math.Abs(start_Point.Y - end_Point.Y) <= 1)
				lineDirection = Direction.HORIZONTAL;

			Color = Color.Black;
		}

		//移动线条
		public void Move(int deltaX, int deltaY)
		{
			// Both end points shift, along the axis across the line, so a horizontal line moves up
			// or down and a vertical one moves sideways, staying parallel.
			if(!movedAble)return;

			if(lineDirection == Direction.HORIZONTAL)
			{
				startPoint.Y += deltaY;
				endPoint.Y += deltaY;
			}
			if(lineDirection == Direction.VERTICAL)
			{
				startPoint.X += deltaX;
				endPoint.X += deltaX;
			}
		}

		//鼠标是否靠近该线
		public bool PointNearLine(Point point)
		{
			// Zero-size rectangles at each end are grown by 3 on every side and merged, so the hit
			// area is the segment's bounding box padded by 3. For a line from (10,50) to (100,50),
			// it covers x from 7 up to 103 and y from 47 up to 53.
			Rectangle rectStart = new Rectangle(startPoint.X, startPoint.Y, 0, 0);
			Rectangle rectEnd = new Rectangle(endPoint.X, endPoint.Y, 0, 0);

			//上述矩形膨胀一定的冗余量
			Size size = new Size(3,3);
			rectStart.Inflate(size);
			rectEnd.Inflate(size);
			//合并矩形，判断是否包含了鼠标位置点
			return Rectangle.Union(rectStart, rectEnd).Contains(point);
		}

		//画线
		public void Draw(Graphics g)
		{
			Pen pen=new Pen(Color,1);
			g.DrawLine(pen,startPoint,endPoint);
			pen.Dispose();
		}
		
		//获取鼠标靠近线的光标类型
		public Cursor GetCursor(Point point)
		{
			// A line that cannot move always shows the default cursor. Otherwise the resize cursor
			// points across the line, along the axis Move shifts it.
			if(!movedAble) return Cursors.Default;
			switch( GetDirection() )
			{
				case Direction.HORIZONTAL:
					return Cursors.SizeNS;
				case Direction.VERTICAL:
					return Cursors.SizeWE;
			}
			return Cursors.Default;
		}

		public Direction GetDirection()
		{
			// Here only exactly equal Y values count as horizontal, unlike the 1-pixel tolerance
			// in the constructor.
			if(startPoint.Y == endPoint.Y) return Direction.HORIZONTAL;
			else return Direction.VERTICAL;
		}
	}
}
