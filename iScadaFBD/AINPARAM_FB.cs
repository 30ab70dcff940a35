/*
 * Defines a block with no inputs and one DOUBLE output named OUT, typed AI_IN. The constructor
 * names, sizes and places it at the drop point, and Draw paints the frame, then the output
 * terminal with the block's current rectangle.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	/// <summary>
	/// AI 的参数功能块
	/// </summary>
	/// 
	[Serializable]
	public class AINPARAM_FB : FBObject
	{
		#region ========== 构造方法 ==========

		public AINPARAM_FB(Point point, DrawArea drawArea)
		{
			// 自动生成该功能块的名字
			ObjName = drawArea.CreateObjName();

			InCount = 0;
			OutCount = 1;

			// 计算大小
			int width = GlobalParam.FBWidth;
			// With InCount 0 and OutCount 1 the larger count is 1, so the height is 40 +
			// nodeHeight and the nodeDistance term is zero.
			int height = 40 + GlobalParam.nodeHeight * Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);

			// 初始化矩形
			FBRect = new Rectangle(point.X, point.Y, width, height);
			
			// 功能块的类型 
			FBType = GlobalParam.FBType.AI_IN;

			// 初始化输出端子
			OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT");
			OutNodeList.Add(outNode);
			outNode.ValueType = GlobalParam.ValueType.DOUBLE;
		}
		#endregion

		#region ========== 成员方法 ==========

		public override void Draw(Graphics g, DrawArea drawArea)
		{
			// 画功能块矩形（标题与矩形）
			DrawBackground(InCount, OutCount, g);

			// 画输出端子点及输出端连线
			OutNodeObject tempObject = (OutNodeObject)OutNodeList[0];
			tempObject.FBRect = FBRect;
			tempObject.Draw(g, drawArea);
		}
		#endregion
	}
}
