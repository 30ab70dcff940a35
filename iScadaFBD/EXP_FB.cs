/*
 * Builds a POW-typed block with two inputs, IN (DOUBLE) and BASE, and output terminals created in
 * a loop over OutCount. Draw paints the frame, then every input and every output, copying the
 * block's current rectangle into each terminal before drawing it so the terminals follow a moved
 * block.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	/// <summary>
	/// POW的参数功能块
	/// </summary>
	/// 
	[Serializable]
	public class EXP_FB : FBObject
	{
		#region ========== 构造方法 ==========

		public EXP_FB(Point point, DrawArea drawArea)
		{
			// 自动生成该功能块的名字
			ObjName = drawArea.CreateObjName();

			InCount = 2;
			OutCount = 1;

			// 计算大小
			int width = GlobalParam.FBWidth;
			// With two inputs the larger count is 2, giving a height of 40 + 2 x nodeHeight +
			// nodeDistance.
			int height = 40 + GlobalParam.nodeHeight * Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);

			// 初始化矩形
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 功能块的类型 
			FBType = GlobalParam.FBType.POW;

			// 初始化输入端子
			string netName;
			// 设置输入功能块名字 
			InNodeObject inputNode = new InNodeObject(FBRect, 1, "IN");
			InNodeList.Add(inputNode);
			inputNode.ValueType = GlobalParam.ValueType.DOUBLE;
			// BASE sits in terminal slot 2, below IN in slot 1; no value type is assigned to it
			// here.
			InNodeObject baseNode = new InNodeObject(FBRect, 2, "BASE");
			InNodeList.Add(baseNode);

			// 初始化输出端子
			for(int i=1; i<=OutCount; i++)
			{
				// With OutCount 1 the loop makes a single terminal named OUT_D1. A larger OutCount
				// adds OUT_D2 and so on, and the height above grows with it while the outputs
				// outnumber the inputs.
				netName = "OUT_D" + i.ToString();
				OutNodeObject tempOut = new OutNodeObject(FBRect, i, netName);
				OutNodeList.Add(tempOut);
			}
		}
		#endregion
		#region ========== 成员方法 ==========

		/// <summary>
		/// Draw的作用:1.绘制功能块矩形框及标题
		///            2.绘制输入端子
		///            3.绘制输出端子
		/// </summary>
		/// <param name="g">绘制对象</param>
		/// <param name="drawArea">底板类</param>
		public override void Draw(Graphics g, DrawArea drawArea)
		{
			// 绘制背景

			DrawBackground(InCount, OutCount, g);

			// 绘制输入端子

			for(int j=0; j<InNodeList.Count; j++)
			{
				InNodeObject tempObject = (InNodeObject)InNodeList[j];

				// 初始化节点的相关参数
				tempObject.FBRect = FBRect;

				tempObject.Draw(g, drawArea);
			}


			// 绘制输出端子 
			for(int j=0; j<OutNodeList.Count;j++)
			{
				OutNodeObject tempObject = (OutNodeObject)OutNodeList[j];

				tempObject.FBRect = FBRect;

				tempObject.Draw(g, drawArea);
			}

		}

		#endregion
	}
}
