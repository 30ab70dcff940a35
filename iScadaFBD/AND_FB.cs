/*
 * Builds a block of the AND type with two digital inputs, IN_D1 and IN_D2, and one digital output,
 * OUT_D. The block is sized from the larger of its node counts and has its top-left corner at the
 * given point. Draw paints the shared background first. It then copies the block's current
 * rectangle into each node before drawing it, because each node holds its own Rectangle value and
 * is positioned from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
	/// <summary>
	/// AND功能块
	/// </summary>
	[Serializable]
    public class AND_FB: FBObject
    {
        public AND_FB(Point point, DrawArea drawArea)
		{
			//根据鼠标拖动位置确定矩形框（包围盒）
            ObjName = drawArea.CreateObjName();
            InCount = 2;
            OutCount = 1;

			//根据鼠标位置确定功能块所在矩形框的大小和位置
			int width = GlobalParam.FBWidth;
			// With two inputs and one output, the larger count is 2, so the height is 40 + 2 *
			// nodeHeight + nodeDistance.
			int height = 40+GlobalParam.nodeHeight*Math.Max(InCount,OutCount)+GlobalParam.nodeDistance*(Math.Max(InCount,OutCount)-1);
			FBRect=new Rectangle(point.X,point.Y,width,height);

            FBType = GlobalParam.FBType.AND;
			
			//设置输入节点参数
			string strNodeName;
			for(int i=1;i<=InCount;i++)
            {
				strNodeName="IN_D"+i.ToString();
                InNodeObject objInNode = new InNodeObject(FBRect, i, strNodeName);
                InNodeList.Add(objInNode);
                objInNode.ValueType = GlobalParam.ValueType.DIGITAL;
            }
			
			//设置输出节点参数
			OutNodeObject objOutNode=new OutNodeObject(FBRect,1,"OUT_D");
            OutNodeList.Add(objOutNode);
            objOutNode.ValueType = GlobalParam.ValueType.DIGITAL;
        }

        public override void Draw(Graphics g, DrawArea drawArea)
		{
            DrawBackground(InCount, OutCount, g);
			
			//绘制输入节点
			for(int i = 0; i <InNodeList.Count; i++)
			{
				InNodeObject objInNode = (InNodeObject)InNodeList[i];
				objInNode.FBRect = FBRect;
				// Each node must receive the rectangle before it draws, or it is drawn where the
				// block was when the node was created.
				objInNode.Draw(g,drawArea);
			}
			//绘制输出节点
			OutNodeObject objOutNode = (OutNodeObject)OutNodeList[0];
			objOutNode.FBRect = FBRect;
			objOutNode.Draw(g,drawArea);
        }
    }
}
