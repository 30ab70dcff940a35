/*
 * Defines a timer block with two inputs, IN and TIME, and one output, OUT. The constructor sizes
 * the rectangle and adds the nodes in that order. Draw paints the background, each input, then the
 * single output.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	[Serializable()]public class TIMER_FB:FBObject
	{
		public TIMER_FB(Point point, DrawArea drawArea):base()
		{
			// 初始化对象名称
			ObjName = drawArea.CreateObjName();
			
			// 初始化输入输出结点数目
			InCount = 2;
			OutCount = 1;
			
			// 确定功能块大小
			int width = GlobalParam.FBWidth;
			// Two inputs give 40 + 8*2 + 8*1 = 64 pixels.
			int height = 40 + GlobalParam.nodeHeight*Math.Max(InCount, OutCount) 
				+ GlobalParam.nodeDistance*(Math.Max(InCount, OutCount) - 1);
			
			// 设置输入输出结点以及功能块基准点
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 设置功能块类型
			FBType = GlobalParam.FBType.TIMER;
			
			// 输出输入节点名称
			string inNodeName;

			// 创建输入点列表
			// IN1
			inNodeName = "IN";
			InNodeObject in1 = new InNodeObject(FBRect, 1, inNodeName);
			InNodeList.Add(in1);

			// TIME
			inNodeName = "TIME";
			// TIME is node number 2, so it sits at index 1 of InNodeList, and a connection ending
			// on it records toNode as 1.
			InNodeObject timeNode = new InNodeObject(FBRect, 2, inNodeName);
			InNodeList.Add(timeNode);

			// 创建输出点列表
			// OUT1
			OutNodeObject out1 = new OutNodeObject(FBRect, 1, "OUT");
			OutNodeList.Add(out1);
		}
		
		public override void Draw(Graphics g, DrawArea drawArea)
		{
			DrawBackground(InCount, OutCount, g);
			
			// 绘制输入结点
			for(int i = 0; i < InNodeList.Count; i++) 
			{
				InNodeObject inNode = (InNodeObject)InNodeList[i];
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
