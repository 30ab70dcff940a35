/*
 * Defines a two-input division block. The constructor builds double-typed inputs IN1 and IN2 and a
 * double output OUT, and sizes the rectangle from the larger node count. Draw paints the
 * background, every input, then the single output.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	[Serializable()]public class DIV_FB:FBObject
	{
		public DIV_FB(Point point, DrawArea drawArea):base()
		{
			// 初始化对象名称
			ObjName = drawArea.CreateObjName();
			
			// 初始化输入输出结点数目
			InCount = 2;
			OutCount = 1;
			
			// 确定功能块大小
			int width = GlobalParam.FBWidth;
			// Two inputs give 40 + 8*2 + 8*1 = 64 pixels, and each further node on the busier side
			// adds 16.
			int height = 40 + GlobalParam.nodeHeight*Math.Max(InCount, OutCount) 
				+ GlobalParam.nodeDistance*(Math.Max(InCount, OutCount) - 1);
			
			// 设置输入输出结点以及功能块基准点
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 设置功能块类型
			FBType = GlobalParam.FBType.DIV;
			
			// 输出输入节点名称
			string inNodeName;
			// 创建输入点列表
			for(int i=1; i<=InCount; i++) 
			{
				// Node names and numbers start at 1 (IN1, IN2), while InNodeList indexes start at
				// 0.
				inNodeName = "IN" + i.ToString();
				InNodeObject inNode = new InNodeObject(FBRect, i, inNodeName);
				InNodeList.Add(inNode);
				inNode.ValueType = GlobalParam.ValueType.DOUBLE;
			}

			// 创建输出点列表
			// OUT1
			OutNodeObject out1 = new OutNodeObject(FBRect, 1, "OUT");
			OutNodeList.Add(out1);
			out1.ValueType = GlobalParam.ValueType.DOUBLE;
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
