/*
 * Defines a function block with one input and one output. The constructor sizes the rectangle from
 * the node count and builds input IN1, typed as double, plus output OUT_D. Draw paints the
 * background and then each node against the block's current rectangle.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	// 绝对值功能块
	[Serializable()] public class ABS_FB:FBObject
	{
		public ABS_FB(Point point, DrawArea drawArea):base()
		{
			// 初始化对象名称
			ObjName = drawArea.CreateObjName();
			
			// 初始化输入输出结点数目
			InCount = 1;
			OutCount = 1;
			
			// 确定功能块大小
			int width = GlobalParam.FBWidth;
			// With one node on each side, the height is 40 + 8*1 + 8*0 = 48 pixels.
			int height = 40 + GlobalParam.nodeHeight*Math.Max(InCount, OutCount) 
				+ GlobalParam.nodeDistance*(Math.Max(InCount, OutCount) - 1);
			
			// 设置输入输出结点以及功能块基准点
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 设置功能块类型
			FBType = GlobalParam.FBType.ABS;
			
			// 输出输入节点名称
			string inNodeName;
			// 创建输入点列表
			for(int i=1; i<=InCount; i++) 
			{
				inNodeName = "IN" + i.ToString();
				InNodeObject inNode = new InNodeObject(FBRect, i, inNodeName);
				InNodeList.Add(inNode);
				inNode.ValueType = GlobalParam.ValueType.DOUBLE;
			}

			// 创建输出点列表
			// OUT1
			OutNodeObject out1 = new OutNodeObject(FBRect, 1, "OUT_D");
			OutNodeList.Add(out1);
		}
		
		public override void Draw(Graphics g, DrawArea drawArea)
		{
			DrawBackground(InCount, OutCount, g);
			
			// 绘制输入结点
			for(int i = 0; i < InNodeList.Count; i++) 
			{
				InNodeObject inNode = (InNodeObject)InNodeList[i];
				// Each node keeps its own FBRect value, which is refreshed here so the node is
				// placed against the block's current position and size.
				inNode.FBRect = FBRect;
				inNode.Draw(g, drawArea);
			}				

			// 绘制输出结点
			OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
			outNode.FBRect = FBRect;
			outNode.Draw(g, drawArea);
		}
	}
}
