/*
 * Builds a block of the AO_OUT type with one input, IN1, and one output, OUT, both typed DOUBLE,
 * and paints it. The constructor names the block through the draw area, sizes it and creates the
 * nodes from the same rectangle. Draw repaints the background, then hands each node the block's
 * current rectangle before drawing it, since the nodes keep their own copy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// AOUTPARAM功能块
	/// </summary>
	[Serializable]
    public class AOUTPARAM_FB: FBObject
    {
        public AOUTPARAM_FB(Point point, DrawArea drawArea)
		{
			//根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 1;
            OutCount = 1;

			//根据鼠标位置确定功能块所在矩形框的大小和位置
			int width = GlobalParam.FBWidth;
			// With one node on each side, the nodeDistance term is multiplied by zero, so the
			// height is 40 + nodeHeight.
			int height = 40+GlobalParam.nodeHeight*Math.Max(InCount,OutCount)+GlobalParam.nodeDistance*(Math.Max(InCount,OutCount)-1);
			FBRect=new Rectangle(point.X,point.Y,width,height);

            FBType = GlobalParam.FBType.AO_OUT;
			
			//设置输入节点参数
			string strNodeName;
			for(int i=1;i<=InCount;i++)
            {
				strNodeName="IN"+i.ToString();
                InNodeObject objInNode = new InNodeObject(FBRect, i, strNodeName);
                InNodeList.Add(objInNode);
                // The value type is set after the node is added; the list holds the same object,
                // so the change still applies.
                objInNode.ValueType = GlobalParam.ValueType.DOUBLE;
            }
			
			//设置输出节点参数
			OutNodeObject objOutNode=new OutNodeObject(FBRect,1,"OUT");
            OutNodeList.Add(objOutNode);
            objOutNode.ValueType = GlobalParam.ValueType.DOUBLE;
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
			OutNodeObject objOutNode = (OutNodeObject)OutNodeList[0];
			objOutNode.FBRect = FBRect;
			objOutNode.Draw(g,drawArea);
        }
    }
}
