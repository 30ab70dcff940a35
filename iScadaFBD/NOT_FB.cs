/*
 * Defines a one-input, one-output function block whose ports both carry DIGITAL values. The
 * constructor gets a name from the drawing area, sizes the block and creates input IN_D1 and
 * output OUT_D. Draw paints the background first and then both ports.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
    [Serializable]
    public class NOT_FB : FBObject
    {
        public NOT_FB(Point point, DrawArea drawArea)
        {
            ObjName = drawArea.CreateObjName();
            InCount = 1;
            OutCount = 1;
            int FB_W = GlobalParam.FBWidth;
            // With one port on each side the larger count is 1, so the spacing term is zero and
            // the height is 40 + nodeHeight.
            int FB_H = 40 + (GlobalParam.nodeHeight * Math.Max(InCount, OutCount)) + (GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1));	//模块高度:基础40,中间每个连接点8个位置,连接点之间间距为8
            FBRect = new Rectangle(point.X, point.Y, FB_W, FB_H);
            FBType = GlobalParam.FBType.NOT;

            for (int i = 1; i <= InCount; i++)	//输入端口
            {
                string label = ("IN_D" + i.ToString());
                InNodeObject InNode = new InNodeObject(FBRect, i, label);
                this.InNodeList.Add(InNode);

                InNode.ValueType = GlobalParam.ValueType.DIGITAL;		//端点与功能块之间的数据类型
            }

            OutNodeObject OutNode = new OutNodeObject(FBRect, 1, "OUT_D");	//输出端口 
            this.OutNodeList.Add(OutNode);
            OutNode.ValueType = GlobalParam.ValueType.DIGITAL;	//端点与功能块之间的数据类型
        }

        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);

            for (int i = 0; i < this.InNodeList.Count; i++)		//首先绘制输入连接点
            {
                InNodeObject inNode = (InNodeObject)InNodeList[i];
                // The block's rectangle is pushed into each port before drawing, so ports are
                // positioned against where the block is now, not where it was created.
                inNode.FBRect = this.FBRect;
                inNode.Draw(g, drawArea);
            }

            // Index 0 is the only output, added in the constructor.
            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            outNode.FBRect = this.FBRect;
            outNode.Draw(g, drawArea);
        }
    }
}
