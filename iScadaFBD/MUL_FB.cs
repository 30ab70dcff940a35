/*
 * Defines a two-input, one-output function block that is placed on the drawing area at a given
 * point. The constructor gets a name from the drawing area and sizes the rectangle from the larger
 * port count. It then creates the numbered input ports and a single output port, all typed DOUBLE.
 * Draw paints the block background first and then each port over it.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
    [Serializable]
    public class MUL_FB : FBObject
    {
        public MUL_FB(Point point, DrawArea drawArea)
        {
            ObjName = drawArea.CreateObjName();
            InCount = 2;
            OutCount = 1;
            int FB_W = GlobalParam.FBWidth;
            // The height grows with the larger port count: with two inputs it is 40 + 2 ×
            // nodeHeight + 1 × nodeDistance.
            int FB_H = 40 + (GlobalParam.nodeHeight * Math.Max(InCount, OutCount)) + (GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1));	//模块高度:基础40,中间每个连接点8个位置,连接点之间间距为8
            FBRect = new Rectangle(point.X, point.Y, FB_W, FB_H);
            FBType = GlobalParam.FBType.MUL;

            for (int i = 1; i <= InCount; i++)	//输入端口
            {
                string label = "IN" + i.ToString();
                InNodeObject InNode = new InNodeObject(FBRect, i, label);
                this.InNodeList.Add(InNode);

                InNode.ValueType = GlobalParam.ValueType.DOUBLE;
            }

            OutNodeObject OutNode = new OutNodeObject(FBRect, 1, "OUT");	//输出端口 
            this.OutNodeList.Add(OutNode);
            OutNode.ValueType = GlobalParam.ValueType.DOUBLE;	//端点与功能块之间的数据类型
        }

        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);

            for (int i = 0; i < this.InNodeList.Count; i++)		//首先绘制输入连接点
            {
                InNodeObject inNode = (InNodeObject)InNodeList[i];
                // Each port gets the block's current rectangle on every draw, so ports follow the
                // block after it is moved.
                inNode.FBRect = this.FBRect;
                inNode.Draw(g, drawArea);
            }

            // Only output index 0 is drawn, since the constructor creates exactly one output.
            OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
            outNode.FBRect = this.FBRect;
            outNode.Draw(g, drawArea);
        }
    }
}
