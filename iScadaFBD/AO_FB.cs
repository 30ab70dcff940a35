/*
 * Builds a block of the AO type with one input, IN1, and one output, OUT, both typed DOUBLE, and
 * draws it. The constructor gets a name from the draw area, sizes the rectangle from the node
 * counts and creates the nodes from that rectangle. Draw paints the background, then refreshes
 * each node's copy of the block rectangle before drawing it, so the nodes follow the block when it
 * moves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// AO功能块
	/// </summary>
	[Serializable]
    public class AO_FB: FBObject
    {
        public AO_FB(Point point, DrawArea drawArea)
		{
			//根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 1;
            OutCount = 1;

			//根据鼠标位置确定功能块所在矩形框的大小和位置
			int width = GlobalParam.FBWidth;
			// With one input and one output, Math.Max gives 1, so the height is 40 + nodeHeight
			// and no gap is added.
			int height = 40+GlobalParam.nodeHeight*Math.Max(InCount,OutCount)+GlobalParam.nodeDistance*(Math.Max(InCount,OutCount)-1);
			FBRect=new Rectangle(point.X,point.Y,width,height);

            FBType = GlobalParam.FBType.AO;
			
			//设置输入节点参数
			string strNodeName;
			for(int i=1;i<=InCount;i++)
            {
				strNodeName="IN"+i.ToString();
                // Node number 1 places this input in the first slot; the loop runs only once
                // because InCount is 1.
                InNodeObject objInNode = new InNodeObject(FBRect,i,strNodeName);
                InNodeList.Add(objInNode);
                objInNode.ValueType = GlobalParam.ValueType.DOUBLE;
            }
			
			//设置输出节点参数
			OutNodeObject objOutNode=new OutNodeObject(FBRect,1,"OUT");
            OutNodeList.Add(objOutNode);
            // The output passes the analog input on, so both are typed double.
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
