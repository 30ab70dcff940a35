/*
 * Builds a block of the COUNTER type with two inputs, IN_D and COUNTER, and one output, OUT_D,
 * without setting value types. The constructor names and sizes the block, then adds the nodes by
 * hand. Draw paints the background, then each input and the single output after refreshing their
 * copy of the block rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// COUNTER功能块
	/// </summary>
	[Serializable]
    public class COUNTER_FB: FBObject
    {
        public COUNTER_FB(Point point, DrawArea drawArea)
		{
			//根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 2;
            OutCount = 1;

			//根据鼠标位置确定功能块所在矩形框的大小和位置
			int width = GlobalParam.FBWidth;
			// Two inputs make the height 40 + 2 * nodeHeight + nodeDistance.
			int height = 40+GlobalParam.nodeHeight*Math.Max(InCount,OutCount)+GlobalParam.nodeDistance*(Math.Max(InCount,OutCount)-1);
			FBRect=new Rectangle(point.X,point.Y,width,height);

            FBType = GlobalParam.FBType.COUNTER;
			// The inputs are created one by one because their names differ; node numbers 1 and 2
			// set their order on the block.
			InNodeObject objINDNode = new InNodeObject(FBRect,1, "IN_D");
            InNodeList.Add(objINDNode);
			InNodeObject objValueNode = new InNodeObject(FBRect,2, "COUNTER");
            InNodeList.Add(objValueNode);
			OutNodeObject objOutNode = new OutNodeObject(FBRect,1,"OUT_D");
            OutNodeList.Add(objOutNode);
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
