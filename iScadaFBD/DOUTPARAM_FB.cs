/*
 * Builds a DO_OUT block with one DIGITAL input IN_D1 and one DIGITAL output OUT_D, sized from the
 * larger terminal count. Draw paints the frame and then every input and the single output.
 */
using System;
using System.Drawing;

namespace iScadaFBD
{
	/// <summary>
	/// DO 的参数功能块
	/// </summary>
	/// 
	[Serializable]
	public class DOUTPARAM_FB : FBObject
	{
		#region ========== 构造方法 ==========

		public DOUTPARAM_FB(Point point, DrawArea drawArea)//数据输出地址及名字赋值
		{
			//编号
			ObjName = drawArea.CreateObjName();

			//输入个数初始化
			InCount = 1;
            //输出个数初始化
			OutCount = 1;

			//大小计算
			int width = GlobalParam.FBWidth;
			// Both counts are 1, so the height is 40 + nodeHeight and the nodeDistance term drops
			// out.
			int height = 40 + GlobalParam.nodeHeight * Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (Math.Max(InCount, OutCount) - 1);

            //功能块矩形初始化
			FBRect = new Rectangle(point.X, point.Y, width, height);

            //功能块类型初始化为DO_OUT
			FBType = GlobalParam.FBType.DO_OUT;

            //端子名字
			string netName;

            //输入端子初始化
			for(int i=1; i<=InCount; i++)
			{
                //设置输入端子的名字为IN_D加序号
				netName = "IN_D" + i.ToString();
                //创建输入端子
				InNodeObject temp = new InNodeObject(FBRect, i, netName);
                //input端子加入inNodeList
				InNodeList.Add(temp);
                //设置输入端子的数值类型为数字量
				temp.ValueType = GlobalParam.ValueType.DIGITAL;
			}
            //输出端子初始化

			//设置输出端子名字
            OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT_D");
			//output端子加入outNodeList
            OutNodeList.Add(outNode);
            // The type is set after the terminal is already in OutNodeList; the list holds the
            // same object, so the setting still applies to it.
            outNode.ValueType = GlobalParam.ValueType.DIGITAL;
		}
		#endregion

		#region ========== 成员方法 ==========
		/// <summary>
		/// 绘制DO功能块及其输入、输出端子
		/// </summary>
		/// <param name="g">绘制对象</param>
		/// <param name="drawArea">底板类</param>
		public override void Draw(Graphics g, DrawArea drawArea)
		{
			// 绘制背景
			DrawBackground(InCount, OutCount, g);
			//绘制输入端子
			for(int j=0; j<InNodeList.Count; j++)
			{
				// Each terminal holds its own copy of the block rectangle, since Rectangle is a
				// value type. Refreshing it before drawing keeps the terminals on the block after
				// it has moved.
				InNodeObject temp = (InNodeObject)InNodeList[j];

				// 初始化节点的相关参数
				temp.FBRect = FBRect;

				temp.Draw(g, drawArea);
			}
			//绘制输出端子
			OutNodeObject tempOutObject = (OutNodeObject)OutNodeList[0];
			// The output is read from index 0 only, which matches the single terminal the
			// constructor adds.
			tempOutObject.FBRect = FBRect;
			tempOutObject.Draw(g, drawArea);
		}
		#endregion
	}
}
