using System;
using System.ComponentModel;
using System.Drawing;

namespace iScadaFBD
{
	/// <summary>
	/// 输入节点参数
	/// </summary>
	[Serializable]
    public class InNodeObject
    {
        private bool linked;            //连线控制，输入只允许一条连线
        private int upStream;           //计数器（定时、计数功能块的节拍数）
        private string nodeName;        //节点名称
        private GlobalParam.IO_Type ioType; //节点类型IO_INPUT  IO_OUTPUT
        private int nodeNo;             //节点序号
        private Rectangle fbRect;
        private GlobalParam.ValueType valueType;    //数值类型
        private string currentValue;        //当前值，""表示尚无数值
        private double sumError;        //PID累计偏差
        private double lastError;       //PID上次偏差
        private double prevError;       //PID上上次偏差

		//InNodeObject构造函数
		//输入参数：fb_rect-功能块所在的矩形；node_No-节点序号；node_Name-节点名称
        public InNodeObject(Rectangle fb_rect, int node_No, string node_Name)
		{
            IOType = GlobalParam.IO_Type.INPUT;    //0-INPUT
			NodeNo = node_No;
            NodeName = node_Name;
			Linked=false;
			fbRect = fb_rect;
            currentValue = "";
        }

		[Browsable(false)]
		public bool Linked
		{
			set { linked=value; }
			get { return linked; }
		}
        [Browsable(false)]
        public int UpStream
        {
            set { upStream = value; }
            get { return upStream; }
        }
		[Browsable(false)]
		public string NodeName
		{
			set { nodeName=value; }
			get { return nodeName; }
		}
		[Browsable(false)]
		public GlobalParam.IO_Type IOType
		{
			set { ioType=value; }
			get { return ioType; }
		}
		[Browsable(false)]
		public int NodeNo
		{
			set { nodeNo=value; }
			get { return nodeNo; }
		}
		[Browsable(false)]
		public Rectangle FBRect
		{
			set { fbRect = value; }
			get { return fbRect; }
		}
        [Browsable(false)]
        public GlobalParam.ValueType ValueType
        {
            set { valueType = value; }
            get { return valueType; }
        }
        [Browsable(false)]
        public string CurrentValue
        {
            set { currentValue = value; }
            get { return currentValue; }
        }
        [Browsable(false)]
        public double SumError
        {
            set { sumError = value; }
            get { return sumError; }
        }
        [Browsable(false)]
        public double LastError
        {
            set { lastError = value; }
            get { return lastError; }
        }
        [Browsable(false)]
        public double PrevError
        {
            set { prevError = value; }
            get { return prevError; }
        }

		/// <summary>
		/// Draws the node box on the block's left side, bevelled so a connected node looks pressed
		/// in, the left-aligned label, and the value in debug or online mode.
		/// </summary>
		public void Draw(Graphics g, DrawArea drawArea)
		{
			Pen pen = new Pen(Color.White, 1);
			SolidBrush brush=new SolidBrush(Color.FromArgb(208,208,208));
			Font font = new Font("Bold",6);
			SolidBrush fontBrush=new SolidBrush(Color.FromArgb(0,0,0));

			//绘制矩形窗
			g.DrawRectangle(pen,NodeRect());
			g.FillRectangle(brush,NodeRect());

            Point pt = GetPoint();
            Point corner1 = new Point(pt.X + GlobalParam.nodeWidth, pt.Y);
            Point corner2 = new Point(pt.X + GlobalParam.nodeWidth, pt.Y + GlobalParam.nodeHeight);
            Point corner3 = new Point(pt.X, pt.Y + GlobalParam.nodeHeight);

            // Linked is the stored flag set when a wire is attached, so the shading shows it.
            pen.Color = Linked ? Color.FromArgb(50, 50, 50) : Color.White;
            g.DrawLine(pen, pt, corner1);
            g.DrawLine(pen, pt, corner3);
            pen.Color = Linked ? Color.White : Color.FromArgb(50, 50, 50);
            g.DrawLine(pen, corner1, corner2);
            g.DrawLine(pen, corner2, corner3);

			//绘制描述语句和值
            g.DrawString(NodeName, font, fontBrush, FontRect(font.Height, 8));

            if (drawArea.RunMode == GlobalParam.RunMode.DEBUG || drawArea.RunMode == GlobalParam.RunMode.ONLINE)
            {
                DrawValue(g);
            }

			brush.Dispose();
			pen.Dispose();
			fontBrush.Dispose();
			font.Dispose();
		}

        /// <summary>
        /// Writes the current value in blue just to the left of the block, level with the node;
        /// nothing is drawn for an empty string.
        /// </summary>
        public void DrawValue(Graphics g)
        {
            int fontHeight = 8;
            if (currentValue.Length > 0)
            {
                Font font = new Font("Bold", fontHeight);
                SolidBrush fontBrush = new SolidBrush(Color.Blue);
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Far;
                int width = fontHeight * currentValue.Length;
                Rectangle rectText = new Rectangle(FBRect.Left - 1 - width, GetPoint().Y - 6, width, fontHeight + 8);
                g.DrawString(currentValue, font, fontBrush, rectText, stringFormat);
                font.Dispose();
                fontBrush.Dispose();
                stringFormat.Dispose();
            }
        }

        /// <summary>
        /// 鼠标位置是否在节点位置内
        /// </summary>
		public bool PointInNode(Point point)
		{
			return this.NodeRect().Contains(point);
		}

        /// <summary>
        /// 输入节点方框，在功能块左边
        /// </summary>
        public Rectangle NodeRect()
		{
			return new Rectangle(GetPoint().X, GetPoint().Y, GlobalParam.nodeWidth, GlobalParam.nodeHeight);
		}

        /// <summary>
        /// 输入节点文本区，从节点右侧开始
        /// </summary>
        private Rectangle FontRect(int fontHeight, int CharNo)
        {
            return new Rectangle(GetPoint().X + GlobalParam.nodeWidth + 1, GetPoint().Y, fontHeight * CharNo, fontHeight);
        }

		private Point GetPoint()
		{
			// The anchor is 5 pixels in from the left edge, rows 16 apart starting 20 below the top.
			return new Point(FBRect.Left + GlobalParam.OffsetToLeftRightBorder,
				FBRect.Y + 15 + 5 + 16 * (NodeNo - 1));
		}

        /// <summary>
        /// Returns the point where the connection line ends, on the block's left edge at the node's
        /// mid-height (the same point as FBObject.LinkInPoint).
        /// </summary>
        public Point LinkPoint()
        {
            return new Point(FBRect.Left, GetPoint().Y + 4);
        }
    }
}
