/*
 * Defines a digital input block with no inputs and one output node, OUT_D, typed DIGITAL; Draw
 * paints only the background and that output.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	// 数字量输入
	[Serializable()] public class DINPARAM_FB:FBObject
	{
		public DINPARAM_FB(Point point, DrawArea drawArea):base()
		{
			// 初始化对象名称
			ObjName = drawArea.CreateObjName();
			
			// 初始化输入输出结点数目
			InCount = 0;
			OutCount = 1;
			
			// 确定功能块大小
			int width = GlobalParam.FBWidth;
			
			// InCount is 0 and OutCount is 1, so the larger count of 1 sets the height: 40 + 8 +
			// 8*0 = 48.
			int height = 40 + 
				GlobalParam.nodeHeight * Math.Max(InCount, OutCount) +
				GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);
			
			// 设置功能块位置
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 设置功能块类型
			FBType = GlobalParam.FBType.DI_IN;

			// 创建输出点列表
			OutNodeObject out1 = new OutNodeObject(FBRect, 1, "OUT_D");
			OutNodeList.Add(out1);
			out1.ValueType = GlobalParam.ValueType.DIGITAL;
		}
		
		public override void Draw(Graphics g, DrawArea drawArea)
		{
			DrawBackground(InCount, OutCount, g);

			// 绘制输出结点
			OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
			// The output is placed against the block's current rectangle before drawing.
			outNode.FBRect = FBRect;
			outNode.Draw(g, drawArea);
		}
	}
}
