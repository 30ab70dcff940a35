/*
 * Builds a block of the PI type that has no inputs and a single output, OUT, typed INT. Its Draw
 * has no input loop: it paints the background, refreshes the output's copy of the block rectangle
 * and draws it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// PI功能块
	/// </summary>
	[Serializable]
    public class PI_FB : FBObject
    {
        public PI_FB(Point point, DrawArea drawArea)
        {
            //根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 0;
            OutCount = 1;

            //根据鼠标位置确定功能块所在矩形框的大小和位置
            int width = GlobalParam.FBWidth;
            // Even with no inputs, Math.Max takes 1 from the output, so the height is 40 +
            // nodeHeight.
            int height = 40 + GlobalParam.nodeHeight * Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);
            FBRect = new Rectangle(point.X, point.Y, width, height);

            FBType = GlobalParam.FBType.PI;

            //设置输出节点参数
            OutNodeObject objOutNode = new OutNodeObject(FBRect, 1, "OUT");
            OutNodeList.Add(objOutNode);
            objOutNode.ValueType = GlobalParam.ValueType.INT;
        }

        public override void Draw(Graphics g, DrawArea drawArea)
        {
            DrawBackground(InCount, OutCount, g);
			
			//绘制输出节点
			OutNodeObject objOutNode = (OutNodeObject)OutNodeList[0];
			// The output positions itself from this rectangle, so it must be set before drawing.
			objOutNode.FBRect = FBRect;
			objOutNode.Draw(g,drawArea);
        }
    }
}
