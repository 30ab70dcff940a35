/*
 * Builds a block of the CMP type with two inputs, IN_D1 and IN_D2, and three outputs, GT, EQ and
 * LT; no value type is set on any node here. The three outputs make this block taller than the
 * two-input blocks. Unlike the single-output blocks, Draw loops over every output, giving each
 * node the current rectangle before drawing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// CMP功能块
	/// </summary>
	[Serializable]
    public class CMP_FB: FBObject
    {
        public CMP_FB(Point point, DrawArea drawArea)
        {
            //根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 2;
            OutCount = 3;

            //根据鼠标位置确定功能块所在矩形框的大小和位置
            int width = GlobalParam.FBWidth;
            // The three outputs set the size: the height is 40 + 3 * nodeHeight + 2 *
            // nodeDistance.
            int height = 40 + GlobalParam.nodeHeight * Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);
            FBRect = new Rectangle(point.X, point.Y, width, height);

            FBType = GlobalParam.FBType.CMP;

            //设置输入节点参数
            string strNodeName;
            for(int i = 1; i <= InCount; i++)
            {
                strNodeName = "IN_D" + i.ToString();
                InNodeObject objInNode = new InNodeObject(FBRect, i, strNodeName);
                InNodeList.Add(objInNode);
            }

            //设置输出节点参数
            OutNodeObject gtNode = new OutNodeObject(FBRect, 1, "GT");
            OutNodeList.Add(gtNode);
            OutNodeObject eqNode = new OutNodeObject(FBRect, 2, "EQ");
            OutNodeList.Add(eqNode);
            OutNodeObject ltNode = new OutNodeObject(FBRect, 3, "LT");
            OutNodeList.Add(ltNode);
        }

        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);
			
			//绘制输入节点
			for(int i = 0; i <InNodeList.Count; i++)
			{
				InNodeObject objInNode = (InNodeObject)InNodeList[i];
				objInNode.FBRect = FBRect;
				objInNode.Draw(g,drawArea);
			}
			//绘制输出节点
			for (int i = 0; i < OutNodeList.Count; i++)
			{
                OutNodeObject objOutNode = (OutNodeObject)OutNodeList[i];
				objOutNode.FBRect = FBRect;
				objOutNode.Draw(g,drawArea);
			}
        }
    }
}
