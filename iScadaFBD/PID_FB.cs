using System;
using System.Drawing;

namespace iScadaFBD
{
	/// <summary>
	/// PID block: inputs PV (measured value), SP (setpoint), KP, KI, KD, one output OUT.
	/// The host computes it; the error sums are kept on the PV input node.
	/// </summary>
	[Serializable]
	public class PID_FB : FBObject
	{
		public PID_FB(Point point, DrawArea drawArea)
		{
			this.ObjName = drawArea.CreateObjName();
			InCount = 5;
			OutCount = 1;

			int width = GlobalParam.FBWidth;
			int height = 40 + GlobalParam.nodeHeight * System.Math.Max(InCount, OutCount) + GlobalParam.nodeDistance * (System.Math.Max(InCount, OutCount) - 1);
			this.FBRect = new Rectangle(point.X, point.Y, width, height);
			this.FBType = GlobalParam.FBType.PID;

			// 输入节点顺序：测量值、设定值、比例、积分、微分
			string[] names = { "PV", "SP", "KP", "KI", "KD" };
			for (int i = 1; i <= InCount; i++)
			{
				InNodeObject node = new InNodeObject(FBRect, i, names[i - 1]);
				InNodeList.Add(node);
				node.ValueType = GlobalParam.ValueType.DOUBLE;
			}

			OutNodeObject outNode = new OutNodeObject(FBRect, 1, "OUT");
			OutNodeList.Add(outNode);
			outNode.ValueType = GlobalParam.ValueType.DOUBLE;
		}

		public override void Draw(Graphics g, DrawArea drawArea)
		{
			DrawBackground(InCount, OutCount, g);
			for (int i = 0; i < InNodeList.Count; i++)
			{
				InNodeObject inNode = (InNodeObject)InNodeList[i];
				inNode.FBRect = this.FBRect;
				inNode.Draw(g, drawArea);
			}

			OutNodeObject outNode = (OutNodeObject)OutNodeList[0];
			outNode.FBRect = this.FBRect;
			outNode.Draw(g, drawArea);
		}
	}
}
