/*
 * Defines the drawable objects of a function block diagram editor and the geometry they share.
 * DrawObject holds selection, colour, pen width, the bounding rectangle, name, kind and numeric
 * ID, and supplies default handle, hit-test and move behaviour that the subclasses override.
 * FBObject turns FBRect into a box with a header band, a name label inside, a type label above and
 * an execution-order label at the bottom, and places connection points at fixed vertical steps
 * along its left and right edges. The concrete blocks build their input and output nodes in their
 * constructors and, on every Draw, hand those nodes the block's current rectangle before drawing
 * them. Connection routes a wire from a source block's output point to a target block's input
 * point as five segments whose bends are held in Mid0–Mid2, and re-reads its end points from the
 * attached blocks each time it draws or a segment is dragged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
    /// <summary>
    /// 绘图对象的基类
    /// </summary>
    [Serializable]
    public abstract class DrawObject
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        bool selected = false;
        /// <summary>
        /// Read by DrawTracker and both HitTest overrides: handles are painted and hit-tested only
        /// while this is true.
        /// </summary>
        [Browsable(false)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        Color color;
        /// <summary>
        /// Per-object colour; Initialize fills it from the shared LastUsedColor.
        /// </summary>
        [Browsable(false)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        /// <summary>
        /// Static, so one value is shared by every drawing object; Initialize copies it into the
        /// instance's color.
        /// </summary>
        private static Color lastUsedColor = Color.Black;
        [Browsable(false)]
        public static Color LastUsedColor
        {
            get { return lastUsedColor; }
            set { lastUsedColor = value; }
        }

        /// <summary>
        /// 线宽
        /// </summary>
        int penWidth = 1;
        [Browsable(false)]
        public int PenWidth
        {
            get { return penWidth; }
            set { penWidth = value; }
        }
        /// <summary>
        /// Static like lastUsedColor; Initialize copies it into penWidth.
        /// </summary>
        private static int lastUsedPenWidth = 1;
        [Browsable(false)]
        public static int LastUsedPenWidth
        {
            get { return lastUsedPenWidth; }
            set { lastUsedPenWidth = value; }
        }

        /// <summary>
        /// FB对象的尺寸
        /// </summary>
        Rectangle fbRect;
        /// <summary>
        /// Among the function block types here this is the only property left visible to a property
        /// grid; every other one is marked Browsable(false). Callers replace the whole Rectangle,
        /// because Rectangle is a value type and its parts cannot be assigned through the property.
        /// </summary>
        [Browsable( true), Description("对象的位置与尺寸"),
         Category("位置尺寸")]
        public Rectangle FBRect
        {
            get { return fbRect; }
            set { fbRect = value; }
        }

        /// <summary>
        /// FB对象的名称
        /// </summary>
        string objName;
        [Browsable(false)]
        public string ObjName
        {
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        GlobalParam.ObjectType objectType;
        [Browsable(false)]
        public GlobalParam.ObjectType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        /// <summary>
        /// 该对象在工作区的唯一ID
        /// </summary>
        uint id;
        /// <summary>
        /// Filled by GenerateID; see there for how the value is built.
        /// </summary>
        [Browsable(false)]
        public uint ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 在指定的环境中绘制对象
        /// </summary>
        public virtual void Draw(Graphics g, DrawArea drawArea)
        {
            
        }

        /// <summary>
        /// 得到对象被选中后控制柄的个数
        /// </summary>
        [Browsable(false)]
        public virtual int HandleCount
        {
            // With zero handles the loop in DrawTracker paints nothing and the handle loops in
            // HitTest never run.
            get { return 0; }
        }

        /// <summary>
        /// 得到对象的控制柄坐标
        /// </summary>
        public virtual Point GetHandle(int handleNumber)
        {
            return new Point(0, 0);
        }

        /// <summary>
        /// 得到对象的控制柄所在的矩形
        /// </summary>
        public virtual Rectangle GetHandleRectangle(int handleNumber)
        {
            Point point = GetHandle(handleNumber);
            // Centres a 7×7 square on the handle point: a handle at (100, 50) gives a rectangle
            // starting at (97, 47), covering x 97–103 and y 47–53.
            return new Rectangle(point.X - 3, point.Y - 3, 7, 7);
        }

        /// <summary>
        /// 绘制被选中对象的所有控制柄
        /// </summary>
        public virtual void DrawTracker(Graphics g, DrawArea drawArea)
        {
            // Unselected objects get no handles at all.
            if (!Selected) return;

            SolidBrush brush = new SolidBrush(Color.Black);
            // Handles are painted black while the drawing area has focus and gray otherwise.
            if (drawArea.Focused)
            {
                brush.Color = Color.Black;
            }
            else
            {
                brush.Color = Color.Gray;
            }
            // Handles are numbered from 1 to HandleCount, the same numbering GetHandle,
            // GetHandleCursor, MoveHandleTo and HitTest use.
            for (int i = 1; i <= HandleCount; i++)
            {
                g.FillRectangle(brush, this.GetHandleRectangle(i));
            }
            brush.Dispose();
        }

        /// <summary>
        /// 命中测试，基类不命中，返回-1
        /// </summary>
        public virtual int HitTest(Point point)
        {
            // -1 means a miss; the overrides return 0 for a hit on the body and a positive handle
            // number for a hit on a handle.
            return -1;
        }

        /// <summary>
        /// 点是否处于对象的区域内部
        /// </summary>
        public virtual bool PointInObject(Point point)
        {
            return false;
        }

        /// <summary>
        /// 如果鼠标移到某控制柄上时，鼠标光标的形状
        /// </summary>
        public virtual Cursor GetHandleCursor(int handleNumber)
        {
            return Cursors.Default;
        }

        /// <summary>
        /// 对象是否在指定的区域内部
        /// </summary>
        public virtual bool IntersectsWith(Rectangle rectangle)
        {
            return false;
        }

        /// <summary>
        /// 移动对象
        /// </summary>
        public virtual void Move(int deltaX, int deltaY)
        {
            
        }

        /// <summary>
        /// 移动对象的某个控制柄到新的位置
        /// </summary>
        public virtual void MoveHandleTo(Point point, int handleNumber)
        {
            
        }

        /// <summary>
        /// 如果新创建了对象，将对象的矩形归一化
        /// </summary>
        public virtual void Normalize()
        {

        }

        /// <summary>
        /// 对象被创建后，用上次绘图工具栏设置的颜色和线宽设置对象的颜色和线宽
        /// </summary>
        protected void Initialize()
        {
            // Copies the shared static values into this object, so it takes whatever colour and
            // width were last stored in LastUsedColor and LastUsedPenWidth.
            this.color = lastUsedColor;
            this.penWidth = lastUsedPenWidth;
        }
        /// <summary>
        /// One generator for all objects, so objects made within the same clock tick get different IDs.
        /// </summary>
        private static readonly Random idRandom = new Random();

        /// <summary>
        /// 产生object ID
        /// </summary>
        public void GenerateID(GlobalParam.ObjectType type)
        {
            int newID, typeCode;
            // Next(10000, 100000) returns 10000 through 99999, always five digits, so it fills
            // exactly the five low decimal places left free by multiplying typeCode by 100000.
            int randomPart = idRandom.Next(10000, 100000);
            switch (type)
            {
                case GlobalParam.ObjectType.FunctionBlock:
                    typeCode = 211;
                    break;
                case GlobalParam.ObjectType.Connection:
                    typeCode = 212;
                    break;
                default:
                    typeCode = 244;
                    break;
            }
            // Example: a function block with randomPart 12345 gets 211*100000 + 12345 = 21112345.
            // The largest possible value, 244*100000 + 99999 = 24499999, fits in int, so the cast
            // to uint keeps it, and ID / 100000 gives back the type code.
            newID = typeCode*100000 + randomPart;
            this.id = (uint)newID;
        }
    }

    /// <summary>
    /// FB对象的基类
    /// </summary>
    [Serializable]
    public abstract class FBObject : DrawObject
    {
        /// <summary>
        /// FB类型
        /// </summary>
        GlobalParam.FBType fbType;
        [Browsable(false)]
        public GlobalParam.FBType FBType
        {
            get { return fbType; }
            set { fbType = value; }
        }

        /// <summary>
        /// 输入端口数量
        /// </summary>
        int inCount;
        /// <summary>
        /// Used by DrawBackground and the subclass constructors to size the block; setting it does
        /// not add or remove nodes in InNodeList.
        /// </summary>
        [Browsable(false)]
        public int InCount
        {
            get { return inCount; }
            set { inCount= value; }
        }

        /// <summary>
        /// 输出端口数量
        /// </summary>
        int outCount;
        [Browsable(false)]
        public int OutCount
        {
            get { return outCount; }
            set { outCount = value; }
        }

        /// <summary>
        /// FB的执行次序
        /// </summary>
        int executeOrder;
        /// <summary>
        /// Printed as "#" followed by the number at the bottom of the block.
        /// </summary>
        [Browsable(false)]
        public int ExecuteOrder
        {
            get { return executeOrder; }
            set { executeOrder = value; }
        }

        /// <summary>
        /// 输入连接点列表
        /// </summary>
        ArrayList inNodeList;
        /// <summary>
        /// Holds InNodeObject instances in port order; the subclasses' Draw methods cast each
        /// element to InNodeObject.
        /// </summary>
        [Browsable(false)]
        public ArrayList InNodeList
        {
            get { return inNodeList; }
            set { inNodeList = value; }
        }

        /// <summary>
        /// 输出连接点列表
        /// </summary>
        ArrayList outNodeList;
        [Browsable(false)]
        public ArrayList OutNodeList
        {
            get { return outNodeList; }
            set { outNodeList = value; }
        }

        /// <summary>
        /// 附着的所有连接线
        /// </summary>
        ArrayList attachConnections;
        [Browsable(false)]
        public ArrayList AttachConnections
        {
            get { return attachConnections; }
            set { attachConnections = value; }
        }

        /// <summary>
        /// Runs before every subclass constructor body, so the node lists exist when AI_FB, ADD_FB
        /// and the others add their nodes, and every block gets the FunctionBlock kind and an ID
        /// from 21110000 to 21199999.
        /// </summary>
        public FBObject()
        {
            ObjectType = GlobalParam.ObjectType.FunctionBlock;

            inNodeList = new ArrayList();
            outNodeList = new ArrayList();

            attachConnections = new ArrayList();

            this.GenerateID(GlobalParam.ObjectType.FunctionBlock);
            
        }

        /// <summary>
        /// 用背景颜色绘制FB图块
        /// </summary>
        /// <param name="InNo">输入的数量</param>
        /// <param name="OutNo">输出的数量</param>
        public void DrawBackground(int InNo, int OutNo, Graphics g)
        {
            // Inset by one pixel on each side so the black outer frame drawn on FBRect stays
            // visible around the gray face.
            Rectangle rect = new Rectangle(FBRect.X + 1, FBRect.Y + 1, FBRect.Width - 2, FBRect.Height - 2);
            Pen pen = new Pen(Color.Black, 1);
            
            SolidBrush brush = new SolidBrush(Color.FromArgb(208, 208, 208));

            Font f = new Font("Bold", 7);

            SolidBrush textBrush = new SolidBrush(Color.Brown);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            
            // Drawing order matters: black frame, white inset outline, then the fill, with bevel
            // and band lines drawn afterwards so they stay on top of the fill.
            g.DrawRectangle(pen, FBRect);

            pen.Color = Color.White;
            g.DrawRectangle(pen, rect);
            g.FillRectangle(brush, rect);

            // Y of the line under the port area: 25 px below the inset top plus the height of the
            // taller port column, minus 2. Relative to FBRect.Top this is 24 + ports, while the
            // constructors make the block 40 + ports high, so 16 px remain between this line and
            // FBRect.Bottom for the order label.
            int Midline = rect.Top +15+10 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1) - 2;

            // White top and left edges with dark gray bottom and right edges give the face a
            // raised bevel.
            g.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
            g.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
            pen.Color = Color.FromArgb(100, 100, 100);
            g.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
            g.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);
 
            pen.Color = Color.FromArgb(100, 100, 100);
            // Header divider 15 px below the inset top, with a white line one pixel lower as its
            // highlight; the same pair is drawn again at Midline.
            g.DrawLine(pen, rect.Left, rect.Top + 15, rect.Right - 1, rect.Top + 15);
            g.DrawLine(pen, rect.Left, Midline, rect.Right - 1, Midline);
            pen.Color = Color.White;
            g.DrawLine(pen, rect.Left, rect.Top + 15 + 1, rect.Right - 1, rect.Top + 15 + 1);
            g.DrawLine(pen, rect.Left, Midline + 1, rect.Right - 1, Midline + 1);

            // Name inside the header band, type label above the block; both boxes are eight font
            // heights wide and centred on the block.
            g.DrawString(ObjName, f, textBrush, FontRect(f.Height, 8), sf);
            g.DrawString(FBType.ToString(), f, textBrush, FBTypeRect(f.Height, 8), sf);
            int x = FBRect.Left + FBRect.Width / 2;
            // Order label box, same width and centring, its bottom one pixel above FBRect.Bottom.
            Rectangle orderRect = new Rectangle(x - f.Height * 8 / 2, FBRect.Bottom - f.Height-1, f.Height * 8, f.Height);
            textBrush.Color = Color.Blue;

            g.DrawString("#" + ExecuteOrder.ToString(), f, textBrush, orderRect, sf);

            pen.Dispose();
            brush.Dispose();
            f.Dispose();
            sf.Dispose();
            textBrush.Dispose();
        }
        /// <summary>
        /// FB对象可以改变尺寸，定义对象需要的控制柄
        /// </summary>
        public override int HandleCount
        {
            get
            {
                // Four corner handles, numbered clockwise from the top-left as GetHandle shows.
                return 4;
            }
        }

        /// <summary>
        /// 定义控制柄的坐标
        /// </summary>
        public override Point GetHandle(int handleNumber)
        {
            // A number outside 1–4 falls through and yields the top-left corner.
            int x = FBRect.X;
            int y = FBRect.Y;

            switch (handleNumber)
            {
                case 1:
                    x = FBRect.X;
                    y = FBRect.Y;
                    break;
                case 2:
                    x = FBRect.Right;
                    y = FBRect.Y;
                    break;
                case 3:
                    x = FBRect.Right;
                    y = FBRect.Bottom;
                    break;
                case 4:
                    x = FBRect.X;
                    y = FBRect.Bottom;
                    break;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// FB对象命中测试
        /// </summary>
        public override int HitTest(Point point)
        {
            // Handles are tested before the body, so a click on a corner handle of a selected
            // block returns the handle number even though the point may also lie inside FBRect.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (this.GetHandleRectangle(i).Contains(point)) return i;
                }
            }

            if (PointInObject(point)) return 0;
            return -1;
        }
    
        /// <summary>
        /// FB对象容器命中测试
        /// </summary>
        public override bool PointInObject(Point point)
        {
            // Rectangle.Contains includes the left and top edges but excludes the right and bottom
            // ones.
            return FBRect.Contains(point);
        }

        /// <summary>
        /// FB对象控制柄的鼠标光标类型
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Handles 1 and 3 lie on the top-left to bottom-right diagonal and 2 and 4 on the
            // other, hence the two diagonal resize cursors.
            switch (handleNumber)
            {
                case 1:
                    return Cursors.SizeNWSE;
                case 2:
                    return Cursors.SizeNESW;
                case 3:
                    return Cursors.SizeNWSE;
                case 4:
                    return Cursors.SizeNESW;
                default:
                    return Cursors.Default;
            }
        }

        /// <summary>
        /// FB对象是否与选择区域相交
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // True only when the selection rectangle contains the whole block; a partial overlap
            // does not count.
            return rectangle.Contains(FBRect);
        }
        
        /// <summary>
        /// 用鼠标设置或绘制图形
        /// </summary>
        protected void SetRectangle(int x, int y, int width, int height)
        {
            FBRect = new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// 移动对象
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            // Keeps the size and shifts the origin. The node objects keep their own copies of the
            // old rectangle until the block's next Draw hands them the new one.
            FBRect = new Rectangle(FBRect.X + deltaX, FBRect.Y + deltaY, FBRect.Width, FBRect.Height);
        }

        /// <summary>
        /// 移动FB对象的控制柄
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Only the right edge can move: handles 2 and 3 set it to the pointer's X, while
            // handles 1 and 4 leave the rectangle as it was. Top and bottom never change, so the
            // height set from the port count is kept.
            int left = FBRect.Left;
            int top = FBRect.Top;
            int right = FBRect.Right;
            int bottom = FBRect.Bottom;
            switch (handleNumber)
            {
                case 1:
                    break;
                case 2:
                    // The new width must lie strictly between MinFBWidth and MaxFBWidth; otherwise
                    // right keeps its old value and the block keeps its width.
                    if (point.X - left > GlobalParam.MinFBWidth && point.X - left < GlobalParam.MaxFBWidth)
                        right = point.X;
                    break;
                case 3:
                    if (point.X - left > GlobalParam.MinFBWidth && point.X - left < GlobalParam.MaxFBWidth)
                        right = point.X;
                    break;
                case 4:
                    break;
            }
            SetRectangle(left, top, right - left, bottom - top);
        }
        /// <summary>
        /// 描绘FB功能块的名称
        /// </summary>
        private Rectangle FontRect(int fontHeight, int CharNo)
        {
            // Box fontHeight*CharNo wide centred on the block's middle X, 3 px below the top,
            // inside the 15 px header band.
            int x = FBRect.Left + FBRect.Width / 2;
            return new Rectangle(x - fontHeight * CharNo / 2, FBRect.Top+3, fontHeight * CharNo, fontHeight);
        }
        /// <summary>
        /// 描绘FB类型
        /// </summary>
        private Rectangle FBTypeRect(int fontHeight, int CharNo)
        {
            int x = FBRect.Left + FBRect.Width / 2;
            // Its top is one font height above FBRect.Top, so the type label sits just outside and
            // above the block.
            return new Rectangle(x - fontHeight * CharNo / 2, FBRect.Top - fontHeight, fontHeight * CharNo, fontHeight);
        }

        /// <summary>
        /// 得到连接线的终点坐标
        /// </summary>
        public Point LinkInPoint(int InNo)
        {
            // Input Y is FBRect.Y + 24 + 16*InNo: port 1 lands at Y+40, port 2 at Y+56. Ports are
            // numbered from 1 by the constructors.
            return new Point(FBRect.X, FBRect.Y + 15 + 5 + 16 * InNo + 4);
        }

        /// <summary>
        /// 得到连接线的起点坐标
        /// </summary>
        public Point LinkOutPoint(int OutNo)
        {
            // Same vertical steps as LinkInPoint, but on the right edge for outputs.
            return new Point(FBRect.Right, FBRect.Y + 15 + 5 + 16 * OutNo + 4);
        }
    }

    /// <summary>
    /// FB模拟输入块
    /// </summary>
    [Serializable]
    public class AI_FB : FBObject
    {
        /// <summary>
        /// Builds an input block with no inputs and one DOUBLE output named OUT; with one port the
        /// height is 40 + nodeHeight. The name is taken from drawArea.CreateObjName.
        /// </summary>
        public AI_FB(Point point, DrawArea drawArea) 
        {
            this.ObjName = drawArea.CreateObjName();

            InCount = 0;
            OutCount = 1;
            
            int width = GlobalParam.FBWidth;
            // Math.Max picks the taller port column; nodeDistance only goes between ports, hence
            // the minus one.
            int height = 40 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1);
            
            this.FBRect = new Rectangle(point.X, point.Y, width, height);
            this.FBType = GlobalParam.FBType.AI;

            // The node receives a copy of FBRect as it is at this point; Draw refreshes that copy.
            OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT");
            OutNodeList.Add(outNode);
            outNode.ValueType = GlobalParam.ValueType.DOUBLE;
        }
        
        /// <summary>
        /// Assumes OutNodeList holds an OutNodeObject at index 0, as the constructor ensures.
        /// </summary>
        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);

            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            // Needed before each draw because Rectangle is a value type: the node's copy does not
            // follow Move or MoveHandleTo on the block.
            outNode.FBRect = this.FBRect;
            outNode.Draw(g,drawArea);
        }
    }

    /// <summary>
    /// FB相加功能块
    /// </summary>
    [Serializable]
    public class ADD_FB : FBObject
    {
        /// <summary>
        /// Two DOUBLE inputs named IN1 and IN2 on ports 1 and 2 plus one DOUBLE output OUT; the
        /// height is 40 + 2*nodeHeight + nodeDistance.
        /// </summary>
        public ADD_FB(Point point, DrawArea drawArea)
        {
            this.ObjName = drawArea.CreateObjName();
            InCount = 2;
            OutCount = 1;
            
            int width = GlobalParam.FBWidth;
            int height = 40 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1);
           
            this.FBRect = new Rectangle(point.X, point.Y, width, height);
            this.FBType = GlobalParam.FBType.ADD;
            
            //绘制连接点
            string name;
            // Port numbers start at 1 to match the numbering LinkInPoint spaces 16 px apart.
            for (int i = 1; i <= InCount; i++)
            {
                name = "IN" + i.ToString();
                InNodeObject node = new InNodeObject(FBRect, i,name);
                InNodeList.Add(node);
                node.ValueType = GlobalParam.ValueType.DOUBLE;
            }

            OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT");
            OutNodeList.Add(outNode);
            outNode.ValueType = GlobalParam.ValueType.DOUBLE;
        }
        /// <summary>
        /// Background first, so the nodes paint on top of the face.
        /// </summary>
        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);
            //对每个输入连接节点，绘制连接节点
            for (int i = 0; i<InNodeList.Count; i++)
            {
                InNodeObject inNode = (InNodeObject)InNodeList[i];
                inNode.FBRect = this.FBRect;
                inNode.Draw(g,drawArea);
            }

            //输出连接点
            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            outNode.FBRect = this.FBRect;
            outNode.Draw(g,drawArea);
        }
    }
    /// <summary>
    /// FB数字输入块
    /// </summary>
    [Serializable]
    public class DI_FB : FBObject
    {
        /// <summary>
        /// Digital counterpart of AI_FB: no inputs and one output named OUT_D with the DIGITAL
        /// value type.
        /// </summary>
        public DI_FB(Point point, DrawArea drawArea)
        {
            this.ObjName = drawArea.CreateObjName();
            InCount = 0;
            OutCount = 1;
            
            //绘制FB外框
            int width = GlobalParam.FBWidth;
            int height = 40 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1);
            this.FBRect = new Rectangle(point.X, point.Y, width, height);
            this.FBType = GlobalParam.FBType.DI;
            //绘制连接点
            OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT_D");
            OutNodeList.Add(outNode);
            outNode.ValueType = GlobalParam.ValueType.DIGITAL ;
        }
        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);
            //输出连接点
            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            outNode.FBRect = this.FBRect;
            outNode.Draw(g, drawArea);
        }
    }
    /// <summary>
    /// FB余弦功能块
    /// </summary>
    [Serializable]
    public class COS_FB : FBObject
    {
        /// <summary>
        /// One input IN and one output OUT; this constructor does not set the nodes' ValueType.
        /// </summary>
        public COS_FB(Point point, DrawArea drawArea)
        {
            this.ObjName = drawArea.CreateObjName();
            InCount = 1;
            OutCount = 1;

            //绘制FB外框
            int width = GlobalParam.FBWidth;
            int height = 40 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1);
            this.FBRect = new Rectangle(point.X, point.Y, width, height);
            this.FBType = GlobalParam.FBType.COS;
            InNodeObject inNode = new InNodeObject(FBRect, 1, "IN");
            InNodeList.Add(inNode);

            OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT");
            OutNodeList.Add(outNode);
        }
        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);
            //输入连接点
            for (int i = 0; i < InNodeList.Count; i++)
            {

                InNodeObject inNode = (InNodeObject)InNodeList[i];
                inNode.FBRect = this.FBRect;
                inNode.Draw(g,drawArea);
            }

            //输出连接点
            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            outNode.FBRect = this.FBRect;
            outNode.Draw(g, drawArea);
        }
    }
    /// <summary>
    /// FB延时断开功能块
    /// </summary>
    [Serializable]
    public class TOF_FB : FBObject
    {
        /// <summary>
        /// Port 1 is IN_D and port 2 is TIME, with one output OUT_D; two inputs make the block as
        /// tall as ADD_FB.
        /// </summary>
        public TOF_FB(Point point, DrawArea drawArea)
        {
            this.ObjName = drawArea.CreateObjName();
            InCount = 2;
            OutCount = 1;

            //绘制FB外框
            int width = GlobalParam.FBWidth;
            int height = 40 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1);
            this.FBRect = new Rectangle(point.X, point.Y, width, height);
            this.FBType = GlobalParam.FBType.TOF;
            InNodeObject inNode = new InNodeObject(FBRect, 1, "IN_D");
            InNodeList.Add(inNode);

            InNodeObject inTm = new InNodeObject(FBRect, 2, "TIME");
            InNodeList.Add(inTm);

            OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT_D");
            OutNodeList.Add(outNode);
        }
        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);
            //输入连接点
            for (int i = 0; i < InNodeList.Count; i++)
            {
                InNodeObject inNode = (InNodeObject)InNodeList[i];
                inNode.FBRect = this.FBRect;
                inNode.Draw(g,drawArea);
            }

            //输出连接点
            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            outNode.FBRect = this.FBRect;
            outNode.Draw(g, drawArea);
        }
    }
    /// <summary>
    /// Abstract base for mouse-driven editing tools; every handler is empty, so a subclass
    /// overrides only the events it reacts to and the others do nothing.
    /// </summary>
    public abstract class Tool
    {
        /// <summary>
        /// 点击左键，如果对象出现，绘图区将调用该方法
        /// </summary>
        public virtual void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
        {
            
        }
        /// <summary>
        /// 按住鼠标左键移动，如果对象出现，绘图区将调用该方法
        /// </summary>
        public virtual void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
        {
            
        }
        /// <summary>
        /// 放开鼠标左键，如果对象出现，绘图区将调用该方法
        /// </summary>
        public virtual void OnMouseUp(DrawArea drawArea, MouseEventArgs e)
        {
            
        }
    }

    /// <summary>
    /// 用于FB之间的逻辑连接
    /// </summary>
    [Serializable]
    public class Connection : DrawObject
    {
        /// <summary>
        /// 连线的起点坐标
        /// </summary>
        Point startPoint;

        /// <summary>
        /// 连线的终点坐标
        /// </summary>
        Point endPoint;

        /// <summary>
        /// 一条连线起点可以在一个FB功能块上或空白处
        /// </summary>
        FBObject attachFromFB;

        /// <summary>
        /// 一条连线终点可以在一个FB功能块上或空白处
        /// </summary>
        FBObject attachToFB;

        /// <summary>
        /// 一条连线终点可以在一个FB功能块的输入端口上或不在端口上
        /// </summary>
        int attachToNode;

        /// <summary>
        /// 一条连线起点可以在一个FB功能块的输出端口上或不在端口上
        /// </summary>
        int attachFromNode;

        /// <summary>
        /// 每条连接线有5个线段
        /// </summary>
        ArrayList lineList;

        /// <summary>
        /// 线段横向或竖向的中点坐标
        /// </summary>
        int mid0;
        /// <summary>
        /// Mid0 is the X of the first vertical run in both routes; Mid1, the Y of the horizontal
        /// middle run, and Mid2, the X of the second vertical run, are used only by the detour
        /// route.
        /// </summary>
        public int Mid0
        {
            get { return mid0; }
            set { mid0 = value; }
        }
        int mid1;
        public int Mid1
        {
            get { return mid1; }
            set { mid1 = value; }
        }
        int mid2;
        public int Mid2
        {
            get { return mid2; }
            set { mid2 = value; }
        }

        /// <summary>
        /// flagA set means the next draw that finds start left of end re-centres mid0 between them;
        /// flagB set means the next draw that finds start at or right of end recomputes all three
        /// bends. Each route clears its own flag and sets the other's, so dragged bends survive
        /// redraws while the route stays the same and are reset when it switches.
        /// </summary>
        bool flagA = false;
        bool flagB = false;

        public FBObject AttachFromFB
        {
            get { return attachFromFB; }
            set { attachFromFB = value; }
        }
        public FBObject AttachToFB
        {
            get { return attachToFB; }
            set { attachToFB = value; }
        }
        public int AttachFromNode
        {
            get { return attachFromNode; }
            set { attachFromNode = value; }
        }
        public int AttachToNode
        {
            get { return attachToNode; }
            set { attachToNode = value; }
        }
        /// <summary>
        /// The source block must not be null: its FBRect is read in every branch, and the target's
        /// FBRect is also read when the blocks differ and start is not left of end.
        /// </summary>
        public Connection(FBObject attach_FromFB, int attach_FromNode,
                          FBObject attach_ToFB, int attach_ToNode, DrawArea drawArea)
        {
            lineList = new ArrayList();

            this.ObjectType = GlobalParam.ObjectType.Connection;

            attachFromFB = attach_FromFB;
            attachFromNode = attach_FromNode;

            attachToFB = attach_ToFB;
            attachToNode = attach_ToNode;

            // startPoint is still (0, 0) here, which GetStartPoint returns if the source has no
            // output nodes or the node index is negative.
            startPoint = GetStartPoint(attachFromFB, attachFromNode);
            endPoint = GetEndPoint(attachToFB, attachToNode);

            if (attachFromFB != attachToFB)
            {
                // Direct route: mid0 starts at the source's centre X, but flagA makes the first
                // ActiveLine replace it with the midpoint of the two end X values.
                if (startPoint.X < endPoint.X)
                {
                    mid0 = ( attachFromFB.FBRect.Right+attachFromFB.FBRect .Left)/2;
                    this.flagA = true;
                    this.flagB = false;
                }
                // Detour when the output is not left of the input: out 15 px right of the source,
                // across midway between source bottom and target top, down to 15 px left of the
                // target. flagB makes the first ActiveLine recompute these from the end points, so
                // mid1 becomes the midpoint of the two end Y values.
                if (startPoint.X >= endPoint.X)
                {
                    mid0 = attachFromFB.FBRect.Right + 15;
                    mid1 = (attachFromFB.FBRect.Bottom + attachToFB.FBRect.Top) / 2;
                    mid2 = attachToFB.FBRect.Left - 15;
                    this.flagA = false;
                    this.flagB = true;
                }
            }
            else
            {
                // Same block at both ends: the wire leaves to the right, passes 15 px above the
                // block and comes back in from the left. Both flags stay false, and since the
                // output X (Right) exceeds the input X (Left) for a block of positive width,
                // ActiveLine takes the detour branch and keeps these bends.
                mid0 = attachFromFB.FBRect.Right + 15;
                mid1 = attachFromFB.FBRect.Top - 15;
                mid2 = attachFromFB.FBRect.Left - 15;
            }
            // AddLine appends five segments per call; the constructor calls it once, giving the
            // five entries ActiveLine indexes.
            AddLine();
        }
        /// <summary>
        /// 在drawArea中显示Connection
        /// </summary>
        public override void Draw(Graphics g, DrawArea drawArea)
        {
            // Draw recomputes every segment's points before painting; see ActiveLine.
            ActiveLine(g);
        }

        /// <summary>
        /// 刷新线上点的位置
        /// </summary>
        private void ActiveLine(Graphics g)
        {
            //开始计算Connection的起点和端点坐标
            startPoint = GetStartPoint(attachFromFB, attachFromNode);
            // End points are re-read from the attached blocks on every draw, so the wire follows
            // blocks that moved; for an unattached end the stored point is kept.
            endPoint = GetEndPoint(attachToFB, attachToNode);

            //从集合中取出Connection的各个segment
            Line lineA = (Line)lineList[0];//起
            // Only the outer ends of segments A and E come from the blocks; every inner point
            // comes from mid0–mid2 below.
            lineA.StartPoint = startPoint;
            Line lineB = (Line)lineList[1];
            Line lineC = (Line)lineList[2];
            Line lineD = (Line)lineList[3];
            Line lineE = (Line)lineList[4];//末
            lineE.EndPoint = endPoint;

            // Direct route. Example: start (200, 100), end (400, 180) with flagA set gives mid0 =
            // 300, so A runs (200,100)–(300,100), C (300,100)–(300,180) and E (300,180)–(400,180).
            // B and D collapse to points at the bends, and only C is marked movable.
            if (startPoint.X < endPoint.X)
            {
                if (flagA)
                {
                    mid0 = (startPoint.X + endPoint.X) / 2;
                    this.flagA = false;
                }
                this.flagB = true;

                lineA.MovedAble = false;
                lineA.EndPoint = new Point(mid0, startPoint.Y);

                lineB.MovedAble = false;
                lineB.StartPoint = new Point(mid0, startPoint.Y);
                lineB.EndPoint = new Point(mid0, startPoint.Y);

                lineC.MovedAble = true;
                lineC.StartPoint = new Point(mid0, startPoint.Y);
                lineC.EndPoint = new Point(mid0, endPoint.Y);

                lineD.MovedAble = false;
                lineD.StartPoint = new Point(mid0, endPoint.Y);
                lineD.EndPoint = new Point(mid0, endPoint.Y);

                lineE.MovedAble = false;
                lineE.StartPoint = new Point(mid0, endPoint.Y);
            }
            else
            {
                // Detour route. Example: start (400, 100), end (200, 180) with flagB set gives
                // mid0 = 415, mid1 = 140, mid2 = 185: A goes right to x 415, B down to y 140, C
                // left to x 185, D down to y 180 and E right to the input. B, C and D are movable.
                if (flagB)
                {
                    mid0 = startPoint.X + 15;
                    mid1 = (startPoint.Y + endPoint.Y) / 2;
                    mid2 = endPoint.X - 15;
                    this.flagB = false;
                }
                this.flagA = true;

                lineA.MovedAble = false;
                lineA.EndPoint = new Point(mid0, startPoint.Y);

                lineB.MovedAble = true;
                lineB.StartPoint = new Point(mid0, startPoint.Y);
                lineB.EndPoint = new Point(mid0, mid1);

                lineC.MovedAble = true;
                lineC.StartPoint = new Point(mid0, mid1);
                lineC.EndPoint = new Point(mid2, mid1);

                lineD.MovedAble = true;
                lineD.StartPoint = new Point(mid2, mid1);
                lineD.EndPoint = new Point(mid2, endPoint.Y);

                lineE.MovedAble = false;
                lineE.StartPoint = new Point(mid2, endPoint.Y);
            }

            //绘制各线段
            for (int i = 0; i < lineList.Count; i++)
            {
                // Segments are painted in list order only after every point has been set.
                Line li = (Line)lineList[i];
                li.Draw(g);
            }
        }
        /// <summary>
        /// 增减线条
        /// </summary>
        public void AddLine()
        {
            Point point1 = new Point(0, 0);
            Point point2 = new Point(0, 0);
            // Builds the same five segments ActiveLine repositions, in the same order and with the
            // same MovedAble flags, so indexes 0–4 mean A–E here, in ActiveLine and in MoveLine.
            if (startPoint.X < endPoint.X)
            {
                point1 = new Point(startPoint.X, startPoint.Y);
                point2 = new Point(mid0, startPoint.Y);
                Line l0 = new Line(point1, point2);
                l0.MovedAble = false;
                lineList.Add(l0);
                point1 = new Point(mid0, startPoint.Y);
                point2 = new Point(mid0, startPoint.Y);
                Line l1 = new Line(point1, point2);
                l1.MovedAble = false;
                lineList.Add(l1);
                point1 = new Point(mid0, startPoint.Y);
                point2 = new Point(mid0, endPoint.Y);
                Line l2 = new Line(point1, point2);
                l2.MovedAble = true;
                lineList.Add(l2);
                point1 = new Point(mid0, endPoint.Y);
                point2 = new Point(mid0, endPoint.Y);
                Line l3 = new Line(point1, point2);
                l3.MovedAble = false;
                lineList.Add(l3);
                point1 = new Point(mid0, endPoint.Y);
                point2 = new Point(endPoint.X, endPoint.Y);
                Line l4 = new Line(point1, point2);
                l4.MovedAble = false;
                lineList.Add(l4);
            }
            else
            {
                point1 = new Point(startPoint.X, startPoint.Y);
                point2 = new Point(mid0, startPoint.Y);
                Line l0 = new Line(point1, point2);
                l0.MovedAble = false;
                lineList.Add(l0);
                point1 = new Point(mid0, startPoint.Y);
                point2 = new Point(point1.X, mid1);
                Line l1 = new Line(point1, point2);
                l1.MovedAble = true;
                lineList.Add(l1);
                point1 = new Point(mid0, mid1);
                point2 = new Point(mid2, mid1);
                Line l2 = new Line(point1, point2);
                l2.MovedAble = true;
                lineList.Add(l2);
                point1 = new Point(mid2, mid1);
                point2 = new Point(mid2, endPoint.Y);
                Line l3 = new Line(point1, point2);
                l3.MovedAble = true;
                lineList.Add(l3);
                point1 = new Point(mid2, endPoint.Y);
                point2 = new Point(endPoint.X, endPoint.Y);
                Line l4 = new Line(point1, point2);
                l4.MovedAble = false;
                lineList.Add(l4);
            }
        }
        /// <summary>
        /// Connection对象可以改变尺寸，定义对象需要的控制柄
        /// </summary>
        public override int HandleCount
        {
            get
            {
                // Handle 1 is the start point, handle 2 the end point.
                return 2;
            }
        }

        /// <summary>
        /// 定义控制柄的坐标
        /// </summary>
        public override Point GetHandle(int handleNumber)
        {
            // Any number other than 1 returns the end point.
            if (handleNumber == 1)
            {
                return startPoint;
            }
            else
            {
                return endPoint;
            }
        }
        /// <summary>
        /// Connection对象命中测试
        /// </summary>
        public override int HitTest(Point point)
        {
            // Same order as the block version: handles of a selected wire first, then the
            // segments, then -1.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (this.GetHandleRectangle(i).Contains(point)) return i;
                }
            }

            if (PointInObject(point)) return 0;
            return -1;
        }

        /// <summary>
        /// Connection对象容器命中测试
        /// </summary>
        public override bool PointInObject(Point point)
        {
            bool isSelected = false;
            // A null list counts as no hit.
            if (lineList == null) return false;
            for (int i = 0; i < lineList.Count; i++)
            {
                Line lin = (Line)lineList[i];
                // The loop does not stop at a hit; the result is true if any segment reports the
                // point near it.
                isSelected = isSelected || lin.PointNearLine(point);
            }
            return isSelected;
        }

        /// <summary>
        /// Connection对象是否与选择区域相交
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Caught by a selection rectangle only when both end points lie inside it; bends
            // outside are not checked.
            return rectangle.Contains(startPoint) && rectangle.Contains(endPoint);
        }

        /// <summary>
        /// 移动Connection对象的控制柄
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Stores the new end point, but the next ActiveLine or MoveLine overwrites it with the
            // block's port point when that end is attached, so the change lasts only for an
            // unattached end.
            if (handleNumber == 1)
            {
                startPoint = point;
            }
            else
            {
                endPoint = point;
            }
        }

        /// <summary>
        /// 移动鼠标光标
        /// </summary>
        public Cursor GetMoveCursor(Point point)
        {
            // Takes the cursor from the first segment near the point, or the default cursor when
            // none is near.
            if (GetSelectedLine(point) != null)
            {
                return GetSelectedLine(point).GetCursor(point);
            }
            else
            {
                return Cursors.Default;
            }           
        }

        /// <summary>
        /// 获取点到线距离小于5的线条标识
        /// </summary>
        public int GetMoveLineIndex(Point point)
        {
            // Returns the first index in list order, so where segments meet the lower index wins;
            // -1 when none is near.
            for (int i = 0; i < lineList.Count; i++)
            {
                Line lin = (Line)lineList[i];
                if (lin.PointNearLine(point))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取点到线距离小于5的线条实例
        /// </summary>
        public Line GetSelectedLine(Point point)
        {
            for (int i = 0; i < lineList.Count; i++)
            {
                Line lin = (Line)lineList[i];
                if (lin.PointNearLine(point))
                {
                    return lin;
                }
            }
            return null;
        }

        /// <summary>
        /// 移动Connection对象,点选终点或起点的情况会在Area中判断
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            // Moves the bends only; the end points come from the attached blocks. In the direct
            // route only mid0 is drawn, and switching to the detour recomputes mid1 and mid2
            // because flagB is set, so there deltaY has no visible effect.
            this.mid0 = mid0 + deltaX;
            this.mid1 = mid1 + deltaY;
            this.mid2 = mid2 + deltaX;
        }

        /// <summary>
        /// 鼠标移动Connection对象的线条
        /// </summary>
        public void MoveLine(Point point, int lineIndex)
        {
            // End points are refreshed first so the route test below matches what ActiveLine will
            // draw.
            startPoint = GetStartPoint(attachFromFB, attachFromNode);
            endPoint = GetEndPoint(attachToFB, attachToNode);
            // Direct route: dragging A, the zero-length B or C sets Mid0, moving the single
            // vertical run to the pointer's X; D and E are ignored.
            if (startPoint.X < endPoint.X)
            {
                switch (lineIndex)
                {
                    case 0:
                        {
                            Mid0 = point.X;
                            break;
                        }
                    case 1:
                        {
                            Mid0 = point.X;
                            break;
                        }
                    case 2:
                        {
                            Mid0 = point.X;
                            break;
                        }
                    case 3:
                        {
                            break;
                        }
                    case 4:
                        {
                            break;
                        }
                }
            }
            else
            {
                // Detour: A or B set Mid0, C sets Mid1 to the pointer's Y, D sets Mid2, and E is
                // ignored. Example: dragging C to y 200 in the detour example moves the horizontal
                // run from y 140 to 200; the flags are untouched, so the next draw keeps it.
                switch (lineIndex)
                {
                    case 0:
                        {
                            Mid0 = point.X;
                            break;
                        }
                    case 1:
                        {
                            Mid0 = point.X;
                            break;
                        }
                    case 2:
                        {
                            Mid1 = point.Y;
                            break;
                        }
                    case 3:
                        {
                            Mid2 = point.X;
                            break;
                        }
                    case 4:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 计算起始坐标
        /// </summary>
        public Point GetStartPoint(FBObject fromFB, int fromNode) 
        {
            // Returns the source's output point when the block is non-null, has at least one
            // output node and fromNode is not negative; the loop returns on its first pass, and
            // fromNode is not compared with the list's size. Otherwise the stored startPoint is
            // returned unchanged.
            if (fromFB != null)
            {
                for (int i = 0; i < fromFB.OutNodeList.Count; i++)
                {
                    if (fromNode >= 0)
                    {
                        return fromFB.LinkOutPoint(fromNode); 
                    }
                }
            }
            return startPoint;
        }

        /// <summary>
        /// 计算结束坐标
        /// </summary>
        public Point GetEndPoint(FBObject toFB, int toNode)
        {
            // Mirror of GetStartPoint for the target's input side: needs a non-null block, at
            // least one input node and toNode not negative, else the stored endPoint is returned.
            if (toFB != null)
            {
                for (int i = 0; i < toFB.InNodeList.Count; i++)
                {
                    if (toNode >= 0)
                    {
                       return toFB.LinkInPoint(toNode);
                    }
                }
            }
            return endPoint;
        }
    }

}
