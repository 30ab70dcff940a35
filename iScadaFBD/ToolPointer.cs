/*
 * Turns mouse events into diagram edits. A press picks one mode: resize through a handle, drag a
 * connection segment, draw a link from a node, move objects, or drag a selection rectangle.
 * Left-button moves carry out that mode, and the release finishes it. The handlers share state
 * through fields, so they rely on arriving in down, move, up order. GetEndNode completes a link
 * from the recorded output and input node.
 */
using System.Windows.Forms;
using System.Drawing;

namespace iScadaFBD
{
	public class ToolPointer : Tool
	{
		// 选择模式
		private enum SelectionMode {None, NetSelection, Move, Size, Link, MoveLine};

		private DrawObject	resizedObject;		// 处理大小的对象
		private int resizedObjectHandle;		// 处理大小对象的句柄

		private SelectionMode selectMode = SelectionMode.None;	// 当前模式
		private Point lastPoint = new Point(0, 0);			// 前一个鼠标点击点
		private Point startPoint = new Point(0,0);			// 选择框起始点位置
		
		// 连接相关量
		private FBObject fromFB = null;
		private FBObject toFB = null;
		/// <summary>
		/// fromNode indexes fromFB.OutNodeList and toNode indexes toFB.InNodeList. A null block
		/// with -1 means that end is not chosen yet.
		/// </summary>
		private int fromNode = -1;
		private int toNode = -1;
		
		// 移动有向线段的起始点和终点
		private Connection moveConnection = null;
		/// <summary>
		/// Holds the segment index from GetMoveLineIndex at press time, which is handed back to
		/// MoveLine on each drag step.
		/// </summary>
		private int moveLineIndex = -1;
		public ToolPointer()
		{
		}

		// 响应鼠标按下事件
		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			// ScalePoint returns an array; its first point is the press in diagram coordinates,
			// and every hit test below uses it.
			Point scaledPoint = drawArea.ScalePoint(new Point(e.X, e.Y))[0];

			// Each branch below runs only while no earlier one has claimed the press, giving the
			// order: resize, segment move, link, move, rubber band.
			selectMode = SelectionMode.None;
			
			int count = drawArea.ObjList.SelectionCount;
			for(int i = count - 1; i >= 0; i--) 
			{
				DrawObject o = drawArea.ObjList.GetSelectedObject(i);
				
				// A positive result means a resize handle; further down, 0 counts as a hit on the
				// body.
				int handle = o.HitTest(scaledPoint);
				if (handle > 0)
				{
					selectMode = SelectionMode.Size;
					resizedObject = o;
					resizedObjectHandle = handle;

					drawArea.ObjList.UnselectAll();
					o.Selected = true;
					break;
				}
			}
			
			if (selectMode == SelectionMode.None)
			{
				moveConnection = null;

				DrawObject hitObject = drawArea.ObjList.GetSelectedObject(scaledPoint);
				if (hitObject != null)
				{
					if (hitObject.ObjectType == GlobalParam.ObjectType.Connection) //Connection
					{
						Connection c = (Connection)drawArea.ObjList.GetSelectedObject(scaledPoint);
						// Only an already selected connection can have a segment dragged; an
						// unselected one falls through and gets selected by the move branch.
						if (c.Selected == true)
						{
							if (c.GetSelectedLine(scaledPoint) != null)
							{
						
							// A segment that cannot move leaves the mode at None, so the press
							// goes on to the node and move tests.
							if (c.GetSelectedLine(scaledPoint).MovedAble == true)
							{
								selectMode = SelectionMode.MoveLine;
								moveConnection = c;
								moveLineIndex = c.GetMoveLineIndex(scaledPoint);
							}
							else
							{
								moveConnection = null;
								moveLineIndex = -1;
							}
							}
						}
					}
				}
			}

			if (selectMode == SelectionMode.None)
			{
				GetStartNode(drawArea, scaledPoint);
			}
			
			if (selectMode == SelectionMode.None)
			{		
			// 测试是否点击在对象上
			int objectCount = drawArea.ObjList.Count();
			DrawObject fb = null;
			// Searches from the end of the list, so later-added objects are hit before earlier
			// ones.
			for(int i = objectCount - 1; i >= 0; i--) 
			{
				if(drawArea.ObjList[i].HitTest(scaledPoint) == 0) 
				{
					fb = drawArea.ObjList[i];
					break;
				}
			}
			// 如果有对象被选中
			if(fb != null)
			{		
				selectMode = SelectionMode.Move;
				
				// Without Ctrl, pressing an unselected object replaces the selection. Pressing an
				// already selected object keeps the group, so every selected object moves
				// together.
				if((Control.ModifierKeys & Keys.Control) == 0 && !fb.Selected)
					drawArea.ObjList.UnselectAll();

				fb.Selected = true;

				if (fb.ObjectType == GlobalParam.ObjectType.Connection)//Connection
				{
					drawArea.Cursor = Cursors.Default;
				}
				else
				{
					drawArea.Cursor = Cursors.SizeAll;
				}
			}
			}
			// 否则需要绘制选择框啦
			if(selectMode == SelectionMode.None) // nothing selected?
			{
				// Pressing empty space without Ctrl clears the selection; with Ctrl the current
				// selection is kept.
				if((Control.ModifierKeys & Keys.Control) == 0)
					drawArea.ObjList.UnselectAll();

				selectMode = SelectionMode.NetSelection;
				drawArea.DrawNetRectangle = true;
			}

			// 进行数据初始化
			lastPoint.X = scaledPoint.X;
			lastPoint.Y = scaledPoint.Y;
			startPoint.X = scaledPoint.X;
			startPoint.Y = scaledPoint.Y;

			// Capture keeps move and release events coming to the drawing area while the button is
			// held.
			drawArea.Capture = true;
			drawArea.NetRectangle = GetNormalizedRectangle(startPoint, lastPoint);
			
			// 画图
			drawArea.Refresh();
		}

		// 响应鼠标移动事件
		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			Point scaledPoint = drawArea.ScalePoint(new Point(e.X, e.Y))[0];

			// No button held: only the hover cursor is updated; node hover beats the other
			// cursors, and a resize handle beats a selected connection's line cursor.
			if(e.Button == MouseButtons.None)
			{
				Cursor c = null;

				// 检测改变大小块的光标
				for(int i = drawArea.ObjList.Count()-1; i >= 0; i--)
				{
					int handle = drawArea.ObjList[i].HitTest(scaledPoint);
					if(handle > 0)
					{
						c = drawArea.ObjList[i].GetHandleCursor(handle);
						break;
					}
				}

				// 检测Connection移动块的光标
				for(int i = drawArea.ObjList.Count() - 1; i >= 0; i--)
				{
					DrawObject hitObject = drawArea.ObjList[i];
					if(hitObject.ObjectType == GlobalParam.ObjectType.Connection) //Connection
					{
						Connection connection = (Connection)drawArea.ObjList[i];

						// GetMoveLineCursor never returns null. The first selected connection
						// therefore fills c with either a segment cursor or the default, and later
						// connections change nothing.
						if(connection.Selected == true && c == null)
						{
							c = GetMoveLineCursor(drawArea, scaledPoint);
						}
					}
				}

				if (PointInNode(drawArea, scaledPoint))
				{
					c = Cursors.Cross;
				}

				// 设置光标
				if(c == null)
					c = Cursors.Default;
				drawArea.Cursor = c;
				
				// 仅处理鼠标左键移动事件
			}
			else if(e.Button == MouseButtons.Left)
			{
				// 进行数据初始化
				int mx = scaledPoint.X - lastPoint.X;
				int my = scaledPoint.Y - lastPoint.Y;

				lastPoint.X = scaledPoint.X;
				lastPoint.Y = scaledPoint.Y;

				// 设置大小改变
				if(selectMode == SelectionMode.Size)
				{
					if (resizedObject != null) 
					{
						resizedObject.MoveHandleTo(scaledPoint, resizedObjectHandle);
						drawArea.Refresh();
					}
				}

				if(selectMode == SelectionMode.Move)
				{
					int selectCount = drawArea.ObjList.SelectionCount;
					for(int i = selectCount-1; i >= 0; i--)
					{
						// Every selected object shifts by the same delta, so a multi-selection
						// keeps its layout.
						drawArea.ObjList.GetSelectedObject(i).Move(mx, my);
					}  

					DrawObject hitObject = drawArea.ObjList.GetSelectedObject(scaledPoint);
					if (hitObject != null)
					{
						if (hitObject.ObjectType != GlobalParam.ObjectType.Connection)
						{
							drawArea.Cursor = Cursors.SizeAll;
						}
					}

					drawArea.Refresh();
				}

				// 设置连线
				if(selectMode == SelectionMode.Link)
				{
					drawArea.DrawLine = true;

					// Cross marks a node where the link could end; Hand is shown anywhere else.
					if (PointInNode(drawArea, scaledPoint))
					{
						drawArea.Cursor = Cursors.Cross;
					}
					else
					{
						drawArea.Cursor = Cursors.Hand;
					}

					drawArea.ConnectEndPoint = new Point(scaledPoint.X, scaledPoint.Y);
					drawArea.Refresh();
				}

				// 设置有向线段的起始点和终点
				if(selectMode == SelectionMode.MoveLine)
				{
					if(moveConnection != null)
					{
						moveConnection.MoveLine(scaledPoint, moveLineIndex);
					}

					drawArea.Refresh();
				}
				
				// 设置选择框
				if(selectMode == SelectionMode.NetSelection)
				{
					// lastPoint already holds the current point here, so the rectangle spans from
					// the press to the pointer in any direction.
					drawArea.NetRectangle = GetNormalizedRectangle(startPoint, lastPoint);
					drawArea.Refresh();
				}
			}
		}

		// 响应鼠标释放事件
		public override void OnMouseUp(DrawArea drawArea, MouseEventArgs e)
		{
			Point scaledPoint = drawArea.ScalePoint(new Point(e.X, e.Y))[0];

			if (selectMode == SelectionMode.Link)
			{
				// Looks up the node under the release point and creates the connection if both
				// ends are now known.
				GetEndNode(drawArea, scaledPoint);
			}

			// 处理被一个选择框盖住的所有对象
			if(selectMode == SelectionMode.NetSelection)
			{
				drawArea.ObjList.SelectInRectangle(drawArea.NetRectangle);
				selectMode = SelectionMode.None;
				drawArea.DrawNetRectangle = false;
			}

			// 规范化被改变大小的对象
			if (resizedObject != null) 
			{
				resizedObject.Normalize();
				resizedObject = null;
			}

			// 重置参数
			selectMode = SelectionMode.None;
			drawArea.DrawLine = false;
			
			drawArea.Refresh();
		}

		/// <summary>
		/// Point is a struct, so the swaps change only these parameter copies, not the fields of
		/// the same name. For example, start (50,80) and last (20,30) give Rectangle(20, 30, 30,
		/// 50).
		/// </summary>
		protected Rectangle GetNormalizedRectangle(Point startPoint, Point lastPoint)
		{
			// 确保起始点左键在终点的左边
			if(lastPoint.X < startPoint.X)
			{
				int q = startPoint.X;
				startPoint.X = lastPoint.X;
				lastPoint.X = q;
			}
			
			// 确保起始点坐标总在终点的上边
			if(lastPoint.Y < startPoint.Y)
			{
				int q = startPoint.Y;
				startPoint.Y = lastPoint.Y;
				lastPoint.Y = q;
			}
			
			//返回规范化的矩形
			return new Rectangle(startPoint.X, startPoint.Y, lastPoint.X - startPoint.X, 
				lastPoint.Y - startPoint.Y);
		}

		protected Cursor GetMoveLineCursor(DrawArea drawArea, Point point) 
		{
			DrawObject hitObject = drawArea.ObjList.GetSelectedObject(point);
			if (hitObject != null)
			{
				if (hitObject.ObjectType == GlobalParam.ObjectType.Connection)
				{
					Connection connection = (Connection)drawArea.ObjList.GetSelectedObject(point);
					if (connection.Selected == true)
					{
						return connection.GetMoveCursor(point);
					}
				}
			}

			return Cursors.Default;
		}

		/// <summary>
		/// Returns true when the point lies on any output or input node of the function block under
		/// it, and false for other objects or empty space.
		/// </summary>
		protected bool PointInNode(DrawArea drawArea, Point point)
		{
			DrawObject hitObject = drawArea.ObjList.GetSelectedObject(point);
			if (hitObject != null)
			{
				if (hitObject.ObjectType == GlobalParam.ObjectType.FunctionBlock)
				{
					FBObject fb = (FBObject)drawArea.ObjList.GetSelectedObject(point);
					if (fb != null)
					{
						for(int i=0; i<fb.OutNodeList.Count; i++)
						{
							OutNodeObject outNode = (OutNodeObject)fb.OutNodeList[i];
							if (outNode.PointInNode(point))
							{
								return true;
							}
						}

						for(int i=0; i<fb.InNodeList.Count; i++)
						{
							InNodeObject inNode = (InNodeObject)fb.InNodeList[i];
							if (inNode.PointInNode(point))
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Fills one end of the pending link: an output node sets fromFB and fromNode, and an input
		/// node sets toFB and toNode, so a link can be dragged in either direction. Either case
		/// also sets Link mode and the start point for the line.
		/// </summary>
		protected void GetStartNode(DrawArea drawArea, Point point)
		{
			DrawObject hitObject = drawArea.ObjList.GetSelectedObject(point);
			if (hitObject != null)
			{
				if (hitObject.ObjectType == GlobalParam.ObjectType.FunctionBlock)
				{
					FBObject fb = (FBObject)drawArea.ObjList.GetSelectedObject(point);
					if (fb != null)
					{
						for(int i=0; i<fb.OutNodeList.Count; i++)
						{
							OutNodeObject outNode = (OutNodeObject)fb.OutNodeList[i];
							if (outNode.PointInNode(point))
							{
								fromFB = fb;
								fromNode = i;

								selectMode = SelectionMode.Link;
								drawArea.StartNodeType = GlobalParam.IO_Type.OUTPUT;
								drawArea.ConnectStartPoint = outNode.LinkPoint();
								break;
							}
						}

						for(int i=0; i<fb.InNodeList.Count; i++)
						{
							InNodeObject inNode = (InNodeObject)fb.InNodeList[i];
							if (inNode.PointInNode(point))
							{
								toFB = fb;
								toNode = i;

								selectMode = SelectionMode.Link;
								drawArea.StartNodeType = GlobalParam.IO_Type.INPUT;
								drawArea.ConnectStartPoint = inNode.LinkPoint();
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills the other end from the release point and builds the link only when both ends are
		/// known. For example, dragging from output 0 of block A to the second input of block B
		/// gives fromFB = A, fromNode = 0, toFB = B, toNode = 1. Releasing off a node, or on a node
		/// of the same kind as the start, leaves one end missing, and nothing is built.
		/// </summary>
		protected void GetEndNode(DrawArea drawArea, Point point)
		{
			DrawObject hitObject = drawArea.ObjList.GetSelectedObject(point);
			if (hitObject != null)
			{
				if (hitObject.ObjectType == GlobalParam.ObjectType.FunctionBlock)
				{
					FBObject fb = (FBObject)drawArea.ObjList.GetSelectedObject(point);
					if (fb != null)
					{
						for(int i=0; i<fb.OutNodeList.Count; i++)
						{
							OutNodeObject outNode = (OutNodeObject)fb.OutNodeList[i];
							if (outNode.PointInNode(point))
							{
								fromFB = fb;
								fromNode = i;
								
								break;
							}
						}

						for(int i=0; i<fb.InNodeList.Count; i++)
						{
							InNodeObject inNode = (InNodeObject)fb.InNodeList[i];
							if (inNode.PointInNode(point))
							{
								toFB = fb;
								toNode = i;

								break;
							}
						}
					}
				}
			}

			if (fromFB != null && fromNode >= 0 && toFB != null && toNode >= 0)
			{
				OutNodeObject outNode = (OutNodeObject)fromFB.OutNodeList[fromNode];
				InNodeObject inNode = (InNodeObject)toFB.InNodeList[toNode];
				// An input accepts only one connection; an output may feed several, counted by
				// ConnectionCount.
				if (inNode.Linked == true)
				{
					string s = toFB.ObjName+"/"+inNode.NodeName+" 已经被连线!";
					MessageBox.Show(s, "Error", 
						MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
				}
				else
				{
					outNode.ConnectionCount += 1;
					
					outNode.Linked = true;
					inNode.Linked = true;
					
					
					Connection connection = new Connection(fromFB, fromNode, toFB, toNode, drawArea);

					// 保存Connection对象
					fromFB.AttachConnections.Add(connection);
					toFB.AttachConnections.Add(connection);

					drawArea.ObjList.AddObject(connection);
				}
			}
			
			// Both ends are cleared after every attempt, whether it succeeded or not, so the next
			// drag starts fresh.
			fromFB = null;
			toFB = null;
			fromNode = -1;
			toNode = -1;
		}

		public void CheckConnection()
		{
			// 修改有向线段和连接结点信息
			if (fromFB != null)
			{
				// fromNode must be a valid index into fromFB's outputs whenever fromFB is
				// non-null; GetStartNode and GetEndNode keep this by always setting or clearing
				// the two together.
				OutNodeObject outNodeObject = (OutNodeObject)fromFB.OutNodeList[fromNode];
			}

			if (toFB != null)
			{
				InNodeObject inNodeObject = (InNodeObject)toFB.InNodeList[toNode];
			}
		}
	}
}
