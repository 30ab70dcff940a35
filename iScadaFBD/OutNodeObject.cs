/*
 * Describes one output connector: its name, number, value type, bound variable, connection count
 * and current value, with drawing and hit testing. Its position comes only from the stored block
 * rectangle and the node number, through GetPoint, so the owning block must refresh FBRect before
 * calling Draw. Draw renders the node square, a bevel that flips when ConnectionCount is above
 * zero, the name to the left and, in debug or online mode, the value outside the block's right
 * edge. LinkPoint gives the point where wires attach, nudged by the connection count.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// 输出节点参数
	/// </summary>
	[Serializable]
    public class OutNodeObject
    {
        private string owner;           //归属的变量名（挂接变量）
        private bool linked;            //连线控制，输出允许多线连接
        private string downStream;      //下游连接数
        private string nodeName;        //节点名称
        private GlobalParam.IO_Type ioType; //节点类型IO_INPUT  IO_OUTPUT
        private int nodeNo;             //节点序号
        private Rectangle fbRect;
        private GlobalParam.ValueType valueType;    //数值类型
        /// <summary>
        /// Linked is derived from this count on every Draw, so setting Linked directly holds only
        /// until the next repaint.
        /// </summary>
        private int connectionCount = 0; //连接数量
        private string currentValue;        //当前值

		//OutNodeObject构造函数
		//输入参数：fb_rect-功能块所在的矩形；node_No-节点序号；node_Name-节点名称
        public OutNodeObject(Rectangle fb_rect, int node_No, string node_Name)
		{
            IOType = GlobalParam.IO_Type.OUTPUT;    //1-OUTPUT
			NodeNo = node_No;
            NodeName = node_Name;
			Linked=false;    
			fbRect = fb_rect;
            // A new node's ConnectionCount is still 0 here, so this leaves Linked false.
            if (ConnectionCount > 0) linked = true;
            // The value starts as the text "0", so DrawValue has something to show before any
            // update.
            currentValue = "0";
            Owner = "";
        }
		
        [System.ComponentModel.Category("关联变量"), Description("对象关联的变量：为数字时认为是直接输入的值，为字符串时认为是物理变量"), Browsable(true)]
        public string Owner
        {
            set
            {
                owner = value;
            }
            get
            {
                return owner;
            }
        }

		[Browsable(false)]
		public bool Linked
		{
			set
			{
				linked=value;
			}
			get
			{
				return linked;
			}
		}
        [Browsable(false)]
        public string DownStream
        {
            set
            {
                downStream = value;
            }
            get
            {
                return downStream;
            }
        }
		[Browsable(false)]
		public string NodeName
		{
			set
			{
				nodeName=value;
			}
			get
			{
				return nodeName;
			}
		}

		[Browsable(false)]
		public GlobalParam.IO_Type IOType
		{
			set
			{
				ioType=value;
			}
			get
			{
				return ioType;
			}
		}

		[Browsable(false)]
		public int NodeNo
		{
			set
			{
				nodeNo=value;
			}
			get
			{
				return nodeNo;
			}
		}

		/// <summary>
		/// Owner and FBRect are the only two properties left visible in the property grid; all the
		/// others are marked Browsable(false).
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("对象的位置与尺寸")]
		[System.ComponentModel.Category("位置尺寸")]
		public Rectangle FBRect
		{
			set
			{
				fbRect = value;
			}
			get
			{
				return fbRect;
			}
		}

		[Browsable(false)]
		public int ConnectionCount
		{
			set
			{
				connectionCount = value;
			}
			get
			{
				return connectionCount;
			}
		}
        [Browsable(false)]
        public GlobalParam.ValueType ValueType
        {
            set
            {
                valueType = value;
            }
            get
            {
                return valueType;
            }
        }
        [Browsable(false)]
        public string CurrentValue
        {
            set
            {
                currentValue = value;
            }
            get
            {
                return currentValue;
            }
        }

		public void Draw(Graphics g, DrawArea drawArea)
		{
			Pen pen = new Pen(Color.White, 1);
			SolidBrush brush=new SolidBrush(Color.FromArgb(208,208,208));
			Font font = new Font("Bold",6);
			SolidBrush fontBrush=new SolidBrush(Color.FromArgb(0,0,0));

			//绘制矩形窗
			g.DrawRectangle(pen,NodeRect());
			g.FillRectangle(brush,NodeRect());
			
			//绘制输出节点三角形
            Point arrow1;  //红外底黑
            Point arrow2;  //绿外左白
            Point arrow3;  //蓝外顶灰

            // Together with GetPoint, these points give the square's top-left, top-right,
            // bottom-right and bottom-left corners.
            arrow1 = new Point(GetPoint().X + GlobalParam.nodeWidth, GetPoint().Y);
            arrow2 = new Point(GetPoint().X + GlobalParam.nodeWidth, GetPoint().Y + GlobalParam.nodeHeight);
            arrow3 = new Point(GetPoint().X, GetPoint().Y+GlobalParam.nodeHeight);

            // Linked is recomputed here from ConnectionCount on every paint.
            if (ConnectionCount > 0)
            {
                Linked = true;
            }
            else
            {
                Linked = false;
            }

            // A connected node is drawn with dark top and left edges and white right and bottom
            // edges, so it looks pressed in. An unconnected node is drawn the other way round and
            // looks raised.
            if (Linked)
            {
                pen.Color = Color.FromArgb(50, 50, 50);
                g.DrawLine(pen, GetPoint(), arrow1);
                g.DrawLine(pen, GetPoint(), arrow3);
                pen.Color = Color.White;
                g.DrawLine(pen, arrow1, arrow2);
                g.DrawLine(pen, arrow2, arrow3);
            }
            else
            {
                pen.Color = Color.White;
                g.DrawLine(pen, GetPoint(), arrow1);
                g.DrawLine(pen, GetPoint(), arrow3);
                pen.Color = Color.FromArgb(50, 50, 50);
                g.DrawLine(pen, arrow1, arrow2);
                g.DrawLine(pen, arrow2, arrow3);
            }

			//绘制描述语句和值**************	
			StringFormat stringFormat=new StringFormat();
			stringFormat.Alignment = StringAlignment.Far;

            // The name is right-aligned in a box eight font heights wide that ends at the node
            // square's left edge.
            g.DrawString(NodeName, font, fontBrush, FontRect(font.Height, 8), stringFormat);
            
            // Values appear only in DEBUG and ONLINE modes.
            if (drawArea.RunMode == GlobalParam.RunMode.DEBUG || drawArea.RunMode == GlobalParam.RunMode.ONLINE)
            {
                DrawValue(g);
            }

			brush.Dispose();
			pen.Dispose();
			fontBrush.Dispose();
			font.Dispose();
			stringFormat.Dispose();
		}

        public void DrawValue(Graphics g)
        {
            int fontHeight = 8;
            // An empty value draws nothing and creates no drawing objects.
            if (currentValue.Length > 0)
            {
                Font font = new Font("Bold", fontHeight);
                SolidBrush fontBrush = new SolidBrush(Color.Blue);
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
				try
				{
					// The text box starts 1 pixel right of the block and 6 pixels above the node's
					// top, 8 pixels wide per character and 16 high. For the value "12.5" it is 32
					// wide.
					Rectangle rectText = new Rectangle(FBRect.Right+1, GetPoint().Y-6,
						fontHeight * currentValue.Length, fontHeight + 8);
					g.DrawString(currentValue, font, fontBrush, rectText, stringFormat);
				}
				catch{}
				font.Dispose();
				fontBrush.Dispose();
				stringFormat.Dispose();
            }

        }
        
        /// <summary>
        /// 鼠标位置是否在节点位置内
        /// </summary>
        /// <param name="point">鼠标位置</param>
        /// <returns>选中节点或不选中</returns>
		public bool PointInNode(Point point)
		{
			return this.NodeRect().Contains(point);
		}

		/// <summary>
		/// 根据鼠标位置判断光标显示状态
		/// </summary>
		/// <param name="point">鼠标位置</param>
		/// <returns></returns>
		public Cursor GetCursor(Point point)
		{
			if(this.PointInNode(point))
				return System.Windows.Forms.Cursors.Cross;
			else
				return System.Windows.Forms.Cursors.Default;
		}

        /// <summary>
        /// 绘制输出节点方框，在功能块右边
        /// </summary>
        /// <returns>在功能块右侧绘制</returns>
        public Rectangle NodeRect()
		{
			// The square is nodeWidth by nodeHeight with its top-left at GetPoint. PointInNode and
			// GetCursor therefore test this same square, and Contains excludes its right and
			// bottom edges.
			return new Rectangle(GetPoint().X, GetPoint().Y, GlobalParam.nodeWidth, GlobalParam.nodeHeight);
		}

        /// <summary>
        /// 输出节点进行文本输出
        /// </summary>
        /// <param name="fontHeight">字体高度</param>
        /// <param name="CharNo">字符数</param>
        /// <returns></returns>
        private Rectangle FontRect(int fontHeight, int CharNo)
        {
            // The -1 and +1 cancel, so the box's right edge falls exactly at the node's X.
            return new Rectangle(GetPoint().X-fontHeight * CharNo - 1 + 1,
                GetPoint().Y, fontHeight * CharNo, fontHeight);
        }
		private Point GetPoint()
		{
            Point pt = new Point();
			// X places the node's right side OffsetToLeftRightBorder inside the block's right
			// edge. Y is 20 below the block's top plus 16 for each node before this one, so node 3
			// of a block at Y = 100 lands at 152.
			pt.X = FBRect.Right-GlobalParam.nodeWidth-GlobalParam.OffsetToLeftRightBorder;
            pt.Y = FBRect.Y + 15 + 5 + 16 * (NodeNo - 1);

			return pt;
		}

        public Point LinkPoint()
        {
            // Wires attach at the block's right edge, 4 pixels below the node's top.
            int count = ConnectionCount;
            Point centrePoint = new Point(0, 0);
            Point offsetPoint = new Point(0, 0);
            centrePoint.X = FBRect.Right;
            offsetPoint.X = FBRect.Right;
            centrePoint.Y = GetPoint().Y + 4;

            // The count picks a vertical nudge that alternates around that centre: 1 gives 0, 2
            // gives -1, 3 gives +1, and so on up to 7, which gives +3. A count of 0 or above 7
            // uses the centre. With the right edge at 300 and the node top at 120, a count of 2
            // gives (300, 123).
            switch (count)
            {
                case 1:
                    offsetPoint.Y = centrePoint.Y;
                    break;
                case 2:
                    offsetPoint.Y = centrePoint.Y - 1;
                    break;
                case 3:
                    offsetPoint.Y = centrePoint.Y + 1;
                    break;
                case 4:
                    offsetPoint.Y = centrePoint.Y - 2;
                    break;
                case 5:
                    offsetPoint.Y = centrePoint.Y + 2;
                    break;
                case 6:
                    offsetPoint.Y = centrePoint.Y - 3;
                    break;
                case 7:
                    offsetPoint.Y = centrePoint.Y + 3;
                    break;
                default:
                    offsetPoint.Y = centrePoint.Y;
                    break;
            }
            return offsetPoint;
        }
    }
}
