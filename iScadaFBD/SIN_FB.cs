/*
 * Builds a block of the SIN type with one input, IN, and one output, OUT, and leaves their value
 * types unset. The constructor names and sizes the block and creates both nodes from its
 * rectangle. Draw paints the background, then gives each node the block's current rectangle before
 * drawing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// SIN功能块
	/// </summary>
	[Serializable]
    public class SIN_FB: FBObject
    {
        public SIN_FB(Point point, DrawArea drawArea)
		{
			//根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 1;
            OutCount = 1;

			//根据鼠标位置确定功能块所在矩形框的大小和位置
			int width = GlobalParam.FBWidth;
			// One node on each side gives a height of 40 + nodeHeight.
			int height = 40+GlobalParam.nodeHeight*Math.Max(InCount,OutCount)+GlobalParam.nodeDistance*(Math.Max(InCount,OutCount)-1);
			FBRect=new Rectangle(point.X,point.Y,width,height);

            FBType = GlobalParam.FBType.SIN;
			// Node number 1 places the input in the first slot, level with the single output.
			InNodeObject objINNode = new InNodeObject(FBRect,1, "IN");
            InNodeList.Add(objINNode);
		
			OutNodeObject objOutNode = new OutNodeObject(FBRect,1,"OUT");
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
