/*
 * Builds a LOG-typed block with inputs IN (DOUBLE) and BASE and one DOUBLE output OUT, sized for
 * two terminal rows. Draw paints the frame, every input from the list and only the first output,
 * copying the block's current rectangle into each terminal before drawing it.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	/// <summary>
	/// LOG的参数功能块
	/// </summary>
	/// 
	[Serializable]
	public class LOG_FB : FBObject
	{
		#region ========== 构造方法 ==========

		public LOG_FB(Point point, DrawArea drawArea)
		{
			// 自动生成该功能块的名字
			ObjName = drawArea.CreateObjName();

			InCount = 2;
			OutCount = 1;

			// 计算大小
			int width = GlobalParam.FBWidth;
			// Max(2, 1) is 2, so the height is 40 + 2 x nodeHeight + nodeDistance.
			int height = 40 + GlobalParam.nodeHeight * Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);

			// 初始化矩形
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 功能块的类型 
			FBType = GlobalParam.FBType.LOG;

			// 初始化输入端子
		
			// 设置输入功能块名字 
			InNodeObject inputNode = new InNodeObject(FBRect, 1, "IN");
			InNodeList.Add(inputNode);
			inputNode.ValueType = GlobalParam.ValueType.DOUBLE;
			// BASE takes terminal slot 2, the row under IN; no value type is assigned to it here.
			InNodeObject baseNode = new InNodeObject(FBRect, 2, "BASE");
			InNodeList.Add(baseNode);

			// 初始化输出端子
			OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT");
			OutNodeList.Add(outNode);
			outNode.ValueType = GlobalParam.ValueType.DOUBLE;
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
			//画功能块矩形（标题与矩形）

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

			OutNodeObject tempOutObject = (OutNodeObject)OutNodeList[0];

			// The output is read from index 0 only, which matches the single output the
			// constructor adds.
			tempOutObject.FBRect = FBRect;

			tempOutObject.Draw(g, drawArea);


		}

		#endregion
	}
}
