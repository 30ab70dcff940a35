/*
 * Hosts the function-block diagram canvas as a WinForms user control. It owns the block
 * collection, the zoom factor, the grid and scroll settings, and the passing state of a selection
 * frame and of a wire being dragged. Mouse events go to one of two Tool objects chosen from the
 * activated block type, and those tools write the frame and wire state back through public
 * properties that Paint draws. In edit mode a drop builds a block of the activated type at the
 * zoom- and scroll-corrected point, gives it the next execution order and selects it. Keys select
 * all, delete and nudge the selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Printing;
using System.ComponentModel;


namespace iScadaFBD
{
	public class DrawArea : System.Windows.Forms.UserControl
	{
		#region ==========全局变量==========
		/// <summary>
		/// Block type chosen for the next drop. It also picks the mouse tool, serves as the name
		/// prefix in CreateObjName, and is put back to POINTER after each drop in edit mode.
		/// </summary>
		private GlobalParam.FBType			activedFBType;		//活动功能块类型
		private System.ComponentModel.IContainer components = null; //Designer用来构造控件树的容器

		/// <summary>
		/// Index 0 holds the pointer tool and index 1 the shape tool, matching the values ToolType
		/// returns.
		/// </summary>
		private Tool[] tools;				// 工具类数组	
		/// <summary>
		/// Drawn by DrawNetSelection only while drawNetRectangle is true; both are set from outside
		/// through their properties.
		/// </summary>
		private System.Drawing.Rectangle	netRectangle;		//框选矩形变量
		private bool						drawNetRectangle = false;	//框选矩形标志
		/// <summary>
		/// Drops, Delete, the Ctrl+C/V refresh and the W/A/S/D moves only act when this is EDIT.
		/// </summary>
		private GlobalParam.RunMode				runMode;	//系统运行方式： 编辑模式、执行模式 
		private System.Collections.ArrayList orderList;	// 排序集合
		/// <summary>
		/// Both wire ends are drawn after Paint's scroll translation, so they are in the same
		/// coordinates as the blocks.
		/// </summary>
		private System.Drawing.Point		connectStartPoint;	//托端子点
		private System.Drawing.Point		connectEndPoint;	//另一个端子点
		private ObjList						objList;		//底板上功能块集合
		/// <summary>
		/// Decides how DrawNetLine routes the preview: OUTPUT leaves the start point to the right,
		/// anything else to the left.
		/// </summary>
		private GlobalParam.IO_Type				startNodeType;	//托端子类型
		private bool						drawLine = false;	//功能块端子画线标志
		private int							clipWidth = 500;	//可见区域宽
		private int							clipHeight = 500;	//可见区域高
		private bool						showGrid;			//显示网格标志
		/// <summary>
		/// Cell size passed to ControlPaint.DrawGrid when showGrid is set.
		/// </summary>
		private System.Drawing.Size			gridSize = new System.Drawing.Size(10, 10);	//网格大小

		//记录显示放大因子m_Scalef的变量
		private float m_Scalef = 1;

		#endregion
		#region ==========构造方法==========

		/// <summary>
		/// Designer settings are applied first. Initial then creates the block list and the tools
		/// and sets the edit run mode.
		/// </summary>
		public DrawArea()
		{
			//
			// 必需的设计器支持

			//
			InitializeComponent();

			//
			// 在 InitializeComponent() 调用之后添加任何构造函数代码
			//
			Initial();
		}
		#endregion

		#region ========== SET GET ==========
		// 属性
		public GlobalParam.FBType ActivedFBType
		{
			get
			{
				return activedFBType;
			}
			set
			{
				activedFBType = value;
			}
		}


		// 排序集合
		public ArrayList OrderList
		{
			get
			{
				return orderList;
			}
			set
			{
				orderList = value;
			}

		}

		// 功能块集合
		public ObjList ObjList
		{
			get
			{
				return objList;
			}
			set
			{
				objList = value; 
			}
		}

		//框出矩形区域
		public Rectangle NetRectangle
		{
			get
			{
				return netRectangle;
			}
			set
			{
				netRectangle = value;
			}
		}

		//显示框选矩形
		public bool DrawNetRectangle
		{
			get
			{
				return drawNetRectangle;
			}
			set
			{
				drawNetRectangle = value;
			}
		}

		//显示连线
		public bool DrawLine
		{
			get
			{
				return drawLine;
			}
			set
			{
				drawLine = value;
			}
		}

		// 连线起点
		public System.Drawing.Point ConnectStartPoint
		{
			get
			{
				return connectStartPoint;
			}
			set
			{
				connectStartPoint = value;
			}
		}

		// 连线终点
		public System.Drawing.Point ConnectEndPoint
		{
			get
			{
				return connectEndPoint;
			}
			set
			{
				connectEndPoint = value;
			}
		}

		//标识所选节点是输入还是输出端子
		public GlobalParam.IO_Type StartNodeType
		{
			get
			{
				return startNodeType;
			}
			set
			{
				startNodeType = value;
			}
		}

		public GlobalParam.RunMode RunMode
		{
			get
			{
				return runMode;
			}
			set
			{
				runMode = value;
			}
		}

		public int ClipHeight
		{
			get
			{
				return clipHeight;
			}
			set
			{
				clipHeight = value;
			}

		}

		public int ClipWidth
		{
			get
			{
				return clipWidth;
			}
			set
			{
				clipWidth = value;
			}
		}

		public bool ShowGrid
		{
			get
			{
				return showGrid;
			}
			set
			{
				showGrid = value; 
			}
		}

		public Size GridSize
		{
			get
			{
				return gridSize;
			}
			set
			{
				gridSize = value; 
			}
		}

		/// <summary>
		/// Zoom factor, used as PageScale in Paint and ScalePoint and as the divisor of the scroll
		/// offset in both. They must see the same value for mouse points to land on the drawn
		/// blocks.
		/// </summary>
		public float M_Scalef
		{
			get
			{
				return m_Scalef;
			}
			set
			{
				m_Scalef = value;
			}
		}

		#endregion

	// 进行工具类的选择
	private int ToolType(MouseEventArgs e)
		{
			// 选择工具
			if( activedFBType == GlobalParam.FBType.SHAPE_RECTANGLE ||
				activedFBType == GlobalParam.FBType.SHAPE_LINE      )
			{
				// The shape tool handles only the two shape types. Every other activated type,
				// including POINTER and all block types, goes to the pointer tool at index 0.
				return 1;
			}
			return 0;
		}

		#region ========== 事件响应 ==========

		//重绘，在该代码中指定要绘制的对象，添加新功能块，需要在该处添加调用
		private void DrawArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A Pixel page unit with PageScale M_Scalef makes one drawing unit equal M_Scalef
			// device pixels; for example, at 2 a 10-unit line covers 20 pixels.
			e.Graphics.PageUnit = GraphicsUnit.Pixel;
			e.Graphics.PageScale = M_Scalef;
			SolidBrush  brush = new SolidBrush(Color.White); 

			e.Graphics.FillRectangle(brush, ClientRectangle);
			if(showGrid)
			{
				// The grid is drawn before the translation below, so it is not shifted by the
				// scroll position.
				ControlPaint.DrawGrid(e.Graphics, ClientRectangle, gridSize, BackColor);
			}
			// Blocks, frame and wire preview are shifted by the scroll position, as ScalePoint assumes.
			e.Graphics.TranslateTransform(AutoScrollPosition.X / M_Scalef, AutoScrollPosition.Y / M_Scalef);
			//画功能块
			if(objList != null)
			{
				// Blocks are drawn first, so the selection frame and the wire preview appear on
				// top of them.
				ObjList.Draw(e.Graphics, this);
			}
			DrawNetSelection(e.Graphics);
			DrawNetLine(e.Graphics);

			brush.Dispose();
		}
		
		//鼠标左键按下时交给当前工具处理
		private void DrawArea_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only the left button reaches the tools, and the tool index is recomputed from
			// activedFBType on every event.
			if( e.Button == MouseButtons.Left ) 
			tools[ToolType(e)].OnMouseDown(this, e);
		}        
		
		//鼠标移动时交给当前工具处理，其他按键时恢复默认光标
		private void DrawArea_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Moves with no button held also reach the tool, not only drags with the left button.
			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.None)
			{
				tools[ToolType(e)].OnMouseMove(this, e);				
			}
			else
			{
				// A drag with any other button reaches no tool and only resets the cursor.
				Cursor = Cursors.Default; 
			}
		}

		//鼠标左键抬起时交给当前工具处理
		private void DrawArea_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left ) 
				tools[ToolType(e)].OnMouseUp(this, e);
		}

		// 定义放置类型
		private void DrawArea_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only text payloads are accepted. DragDrop never reads the payload and builds the
			// block from activedFBType instead.
			if (e.Data.GetDataPresent(DataFormats.Text))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None; 
		}

		//定义双击事件
		private void DrawArea_DoubleClick(object sender, System.EventArgs e)
		{

		}

		// 放置功能块的控制方法
		//拖曳事件，用于将工具箱中的各类功能块放置并初始化，在该处需要添加新功能块的初始化
		private void DrawArea_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Outside EDIT the drop is ignored entirely, and activedFBType keeps its value.
			if(RunMode == GlobalParam.RunMode.EDIT)
			{
				// 计算鼠标位置
				Point pt = new Point(e.X, e.Y);
				// 得到功能块的位置
				pt = this.PointToClient(pt);
				// 根据缩放因子对鼠标位置进行缩放映射
				pt = ScalePoint(pt)[0];

				
				//根据选择条件判断放置的是什么特定类型的功能块，初始化该类的实例
				switch(activedFBType)
				{
						// AND
					case GlobalParam.FBType.AND :
					{
						// Every case takes the same steps. The constructor names the block from
						// activedFBType via CreateObjName. The old selection is cleared, the block
						// is added, the shared GlobalParam.order counter is incremented and its
						// value becomes the execution order, and the block is selected. For
						// example, with order at 3 this block gets ExecuteOrder 4.
						AND_FB fb = new AND_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						// Clearing first leaves the new block as the only selection, so Delete and
						// the W/A/S/D moves act on it alone.
						objList.AddObject(fb);

						// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// OR
					case GlobalParam.FBType.OR :
					{
						OR_FB fb = new OR_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// PI
					case GlobalParam.FBType.PI :
					{
						PI_FB fb = new PI_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// SQR
					case GlobalParam.FBType.SQR :
					{
						SQR_FB fb = new SQR_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// POW
					case GlobalParam.FBType.POW :
					{
						EXP_FB fb = new EXP_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);
							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// CMP
					case GlobalParam.FBType.CMP :
					{
						CMP_FB fb = new CMP_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// ABS
					case GlobalParam.FBType.ABS :
					{
						ABS_FB fb = new ABS_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// TON
					case GlobalParam.FBType.TON :
					{
						TON_FB fb = new TON_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							//设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// TOF
					case GlobalParam.FBType.TOF :
					{
						TOF_FB fb = new TOF_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// TIMER
					case GlobalParam.FBType.TIMER :
					{
						TIMER_FB fb = new TIMER_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// SR
					case GlobalParam.FBType.SR :
					{
						COS_FB fb = new COS_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// COUNTER
					case GlobalParam.FBType.COUNTER :
					{
						COUNTER_FB fb = new COUNTER_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

						// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// LOG
					case GlobalParam.FBType.LOG :
					{
						LOG_FB fb = new LOG_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// SIN
					case GlobalParam.FBType.SIN :
					{
						SIN_FB fb = new SIN_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// DI
					case GlobalParam.FBType.DI :
					{
						DI_FB fb = new DI_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// DO
					case GlobalParam.FBType.DO :
					{
						DO_FB fb = new DO_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// DI  对话框
					case GlobalParam.FBType.DI_IN :
					{
						DINPARAM_FB fb = new DINPARAM_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// DO 对话框
					case GlobalParam.FBType.DO_OUT :
					{
						DOUTPARAM_FB fb = new DOUTPARAM_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// AI 对话框
					case GlobalParam.FBType.AI_IN :
					{
						AINPARAM_FB fb = new AINPARAM_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// AO 对话框
					case GlobalParam.FBType.AO_OUT :
					{
						AOUTPARAM_FB fb = new AOUTPARAM_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// ADD
					case GlobalParam.FBType.ADD :
					{
						ADD_FB fb = new ADD_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// SUB
					case GlobalParam.FBType.SUB :
					{
						SUB_FB fb = new SUB_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);
							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// MUL
					case GlobalParam.FBType.MUL :
					{
						MUL_FB fb = new MUL_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// DIV
					case GlobalParam.FBType.DIV :
					{
						DIV_FB fb = new DIV_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// AI
					case GlobalParam.FBType.AI :
					{
						AI_FB fb = new AI_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// AO
					case GlobalParam.FBType.AO :
					{
						AO_FB fb = new AO_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

						// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// NOT
					case GlobalParam.FBType.NOT :
					{
						NOT_FB fb = new NOT_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// COS
					case GlobalParam.FBType.COS :
					{
						COS_FB fb = new COS_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);
							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;
						// PID
					case GlobalParam.FBType.PID :
					{
						PID_FB fb = new PID_FB(pt, this);

						// clear all selection
						objList.UnselectAll();
						objList.AddObject(fb);

							// 设置执行顺序
						GlobalParam.order++;
						fb.ExecuteOrder = GlobalParam.order;

						fb.Selected = true;

					}
						break;

					// An unlisted type adds nothing, but activedFBType is still reset to POINTER
					// and the canvas repaints.
					default:
						break;
				}

				//重置activedFBType为光标类型
				activedFBType = GlobalParam.FBType.POINTER;

				// 刷新
				Refresh();
			}
		}

		#endregion

		#region ========== 成员方法 ==========

		//初始化功能块集合、控件样式及工具
		protected void Initial()
		{
			// The list must exist before any drop or key press, because both call into it without
			// a null check.
			ObjList = new ObjList();

			orderList = new ArrayList();
			
			//描绘控件的样式
			SetStyle(ControlStyles.ContainerControl | 
						ControlStyles.UserPaint |    
						ControlStyles.Selectable	 |  
						ControlStyles.UserMouse|
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.DoubleBuffer, true);

			//初始化tools为一个工具类数组（长度为2）
			tools = new Tool[2];
			
			//初始化该框架中功能快的具体类型
			ActivedFBType = GlobalParam.FBType.POINTER;

			//初始化tools每一项为相应类型的实例
			tools[0] = new ToolPointer();
			// ToolShape is given this control at creation, while ToolPointer gets the control as
			// an argument on each mouse event.
			tools[1] = new ToolShape(this);
			//设置运行方式为编辑方式
			runMode = GlobalParam.RunMode.EDIT;		}

		//创建名字
		public string CreateObjName()
		{
			//自动生成该功能块的名字
			int i = 1;
			// The scan restarts after every hit, so the result is the lowest number not in use,
			// whatever order the list is in. Example: with AND2 and AND1 stored, the result is AND3.
			for(int j=0; j<=this.ObjList.Count()-1; j++)
			{
				// Candidates are the activated type's enum name plus a number, such as AND1, so
				// only names with that prefix can collide.
				if(this.ObjList[j].ObjName == ActivedFBType.ToString()+i.ToString())
				{
					i ++;
					// Setting -1 lets the loop's j++ restart the scan at index 0 with the new
					// candidate.
					j = -1;
				}
			}

			// With an empty list the name ends in 1. Because the prefix comes from ActivedFBType,
			// block constructors have to run before DragDrop resets it to POINTER.
			return ActivedFBType.ToString()+i.ToString();
		}

		//画框选矩形
		public void DrawNetSelection(System.Drawing.Graphics  g)
		{
			// The frame state is written by the tools through DrawNetRectangle and NetRectangle;
			// nothing is drawn unless the flag is set.
			if(!DrawNetRectangle)
				return;
			ControlPaint.DrawFocusRectangle(g, NetRectangle,Color.Black, Color.Transparent);
		}

		//绘制正在拖动的连线
		public void DrawNetLine(System.Drawing.Graphics g)
		{
			//绘制连线首先判断是否在绘制状态
			if(!DrawLine)
				return;
			
			//绘制连线
			Pen pen = new Pen(Color.Black, 1);
			//判断是输出端子还是输入端子连线
			if(StartNodeType == GlobalParam.IO_Type.OUTPUT)
			{
				//如果起点的x坐标小于终点的x坐标
				if(connectStartPoint.X <  connectEndPoint.X)
				{
					//取得中间值
					int middlePointX = (connectStartPoint.X +  connectEndPoint.X)/2;

					//连接起点和第一个中间点
					g.DrawLine(pen, connectStartPoint, 
						   new Point(middlePointX, connectStartPoint.Y));

					//连接两个中间点
					g.DrawLine(pen, new Point(middlePointX, connectStartPoint.Y),
						   new Point(middlePointX, connectEndPoint.Y));

					//链接终点和第二个中间点
					g.DrawLine(pen, new Point(middlePointX, connectEndPoint.Y),
						   new Point(connectEndPoint.X, connectEndPoint.Y));
				}
				// 如果起点x坐标不小于终点x坐标
				else
				{
					//求出y轴方向中间值
					int middlePointY = (connectStartPoint.Y +  connectEndPoint.Y)/2;

					//求出起点到第一个中间点的连接
					g.DrawLine(pen, connectStartPoint, 
						   new Point(connectStartPoint.X + 15, 
						   connectStartPoint.Y));
					//求出第一个中间点到第二个中间点（y轴方向中间值）的连接
					g.DrawLine(pen, new Point(connectStartPoint.X + 15, 
						   connectStartPoint.Y),
						   new Point(connectStartPoint.X + 15, 
						   middlePointY));

					//求出第二个中间点到第三个中间点的连接
					g.DrawLine(pen, new Point(connectStartPoint.X + 15, 
						   middlePointY),
						   new Point(connectEndPoint.X - 15,
						   middlePointY));

					//求出第三个中间点到第四个中间点的连接
					g.DrawLine(pen, new Point(connectEndPoint.X - 15, 
						   middlePointY),
						   new Point(connectEndPoint.X - 15, 
						   connectEndPoint.Y));
					//求出第四个中间点到终点的连接
					g.DrawLine(pen, new Point(connectEndPoint.X - 15, 
						   connectEndPoint.Y),
						   connectEndPoint);

				}
			}
			//输入端子连线
			else
			{
				// Input-side wires mirror the output case. The three-segment elbow is used when
				// the end lies left of the start. Otherwise the wire steps 15 units left from the
				// start, runs at the average Y, and enters the end from 15 units to its right.
				// Output wires do the same with the directions swapped.
				if(connectStartPoint.X >  connectEndPoint.X)
				{
					// Start (200,50) and end (100,150) give a middle x of 150, so the path runs
					// (200,50), (150,50), (150,150), (100,150).
					int middlePointX = (connectStartPoint.X +  connectEndPoint.X)/2;

					g.DrawLine(pen, connectStartPoint, 
						   new Point(middlePointX, connectStartPoint.Y));

					g.DrawLine(pen, new Point(middlePointX, connectStartPoint.Y),
						   new Point(middlePointX, connectEndPoint.Y));

					g.DrawLine(pen, new Point(middlePointX, connectEndPoint.Y),
						   new Point(connectEndPoint.X, connectEndPoint.Y));
				}
				else
				{
					//求出y轴方向中间值
					int middlePointY = (connectStartPoint.Y +  connectEndPoint.Y)/2;

					//求出起点到第一个中间点的连接
					g.DrawLine(pen, connectStartPoint, 
						   new Point(connectStartPoint.X - 15, 
						   connectStartPoint.Y));
					//求出第一个中间点到第二个中间点（y轴方向中间值）的连接
					g.DrawLine(pen, new Point(connectStartPoint.X - 15, 
						   connectStartPoint.Y),
						   new Point(connectStartPoint.X - 15, 
						   middlePointY));

					//求出第二个中间点到第三个中间点的连接
					g.DrawLine(pen, new Point(connectStartPoint.X - 15, 
						   middlePointY),
						   new Point(connectEndPoint.X + 15,
						   middlePointY));

					//求出第三个中间点到第四个中间点的连接
					g.DrawLine(pen, new Point(connectEndPoint.X + 15, 
						   middlePointY),
						   new Point(connectEndPoint.X + 15, 
						   connectEndPoint.Y));
					//求出第四个中间点到终点的连接
					g.DrawLine(pen, new Point(connectEndPoint.X + 15, 
						   connectEndPoint.Y),
						   connectEndPoint);
				}
			}
			//释放资源
			pen.Dispose();
		}

		//上下左右移动功能块
		public void MoveDown()
		{
			// 下移1像素
			int dx = 0;
			int dy = 1;

			// Walks the selection from last to first, giving each selected block's Move the same
			// 1-unit offset.
			for(int j=ObjList.SelectionCount-1;j>=0; j--)
			{
				ObjList.GetSelectedObject(j).Move(dx, dy);
			}

			// The repaint shows the new positions at once, so holding a key moves the blocks step
			// by step.
			this.Refresh();

		}

		public void MoveUp()
		{
			// 上移1像素
			int dx = 0;
			int dy = -1;

			for(int j=ObjList.SelectionCount-1;j>=0; j--)
			{
				ObjList.GetSelectedObject(j).Move(dx, dy);
			}

			this.Refresh();

		}

		public void MoveLeft()
		{
			// 左移1像素
			int dx = -1;
			int dy = 0;

			for(int j=ObjList.SelectionCount-1;j>=0; j--)
			{
				ObjList.GetSelectedObject(j).Move(dx, dy);
			}

			this.Refresh();

		}

		public void MoveRight()
		{
			// 右移1像素
			int dx = 1;
			int dy = 0;

			for(int j=ObjList.SelectionCount-1;j>=0; j--)
			{
				ObjList.GetSelectedObject(j).Move(dx, dy);
			}

			this.Refresh();

		}
		//缩放时根据缩放因子计算点位置的方法
		public Point[] ScalePoint(Point mousePoint)
		{
			// Returns the block-space point under a client-space mouse point as (mouse -
			// AutoScrollPosition) / M_Scalef. Example: zoom 2, scrolled 100 pixels right
			// (AutoScrollPosition.X = -100), mouse at (50,10): the offset gives (150,10) and the
			// Device-to-Page step gives (75,5). Paint then draws block x 75 at (75 - 50) x 2 = 50
			// pixels, under the mouse.
			Graphics scaleGraphics = this.CreateGraphics();
			//进行偏移和缩放变换
			scaleGraphics.TranslateTransform(this.AutoScrollPosition.X / M_Scalef, this.AutoScrollPosition.Y / M_Scalef);
			scaleGraphics.PageUnit = GraphicsUnit.Pixel;
			scaleGraphics.PageScale = M_Scalef;
			Size scrollOffset = new Size(this.AutoScrollPosition);
			Point[] mappedPoints = new Point[1];
			// AutoScrollPosition is zero or negative, so subtracting it adds the scrolled
			// distance.
			mappedPoints[0] = new Point(mousePoint.X - scrollOffset.Width, mousePoint.Y - scrollOffset.Height);
			// Device to Page undoes the PageScale zoom, dividing each coordinate by M_Scalef.
			scaleGraphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Page, System.Drawing.Drawing2D.CoordinateSpace.Device, mappedPoints);
			// A new Graphics is made on every call, so it is released here.
			scaleGraphics.Dispose();
			// TransformPoints works on arrays, so a one-element array is returned and callers take
			// index 0.
			return mappedPoints;
		}

		private void DrawArea_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//Crtl+A按钮框选所有
			if(e.Control && e.KeyCode == Keys.A)
			{
				// Ctrl+A is handled before the run-mode check, so it selects all in any mode.
				objList.SelectAll();
				Refresh();
			}

			//如果在编辑状态
			if(runMode == GlobalParam.RunMode.EDIT)
			{
				//Ctrl+C 刷新
				if(e.Control && e.KeyCode == Keys.C)
				{
					Refresh();
				}

				//Ctrl+V 刷新
				if(e.Control && e.KeyCode == Keys.V)
				{
					Refresh();
				}

				//Delete键删除选中的功能块
				if(e.KeyCode == Keys.Delete)
				{
					// Removes every selected block, including one just dropped, since a drop
					// leaves only the new block selected.
					ObjList.DeleteSelection();

					Refresh();
				}
		 
				//w、a、s、d键上下左右移动功能块
				if(!e.Control)
				{
					// Skipping this while Ctrl is held keeps Ctrl+A, which also arrives as Keys.A,
					// from moving the selection left.
					switch(e.KeyCode)
					{
						case Keys.S:
							MoveDown();
							break;
						case Keys.W:
							MoveUp();
							break;
						case Keys.A:
							MoveLeft();
							break;
						case Keys.D:
							MoveRight();
							break;
					}
				}
				// Repaints after any key in edit mode, even one that changed nothing.
				Refresh();
			}
		}

		#endregion

		#region ========== Component Designer generated code ==========
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// 
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here. When disposing is false, managed
			// objects are left to their own cleanup.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			//
			// DrawArea
			//
			this.SuspendLayout();
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(1024, 1024);
			this.BackColor = System.Drawing.Color.White;
			this.Name = "DrawArea";
			this.Size = new System.Drawing.Size(1024, 1024);
			this.DoubleClick += new System.EventHandler(this.DrawArea_DoubleClick);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawArea_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawArea_MouseMove);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.DrawArea_DragDrop);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawArea_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawArea_MouseUp);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.DrawArea_DragEnter);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DrawArea_KeyDown);
			this.ResumeLayout( false );
		}
		#endregion

		#endregion
	
	}
}
