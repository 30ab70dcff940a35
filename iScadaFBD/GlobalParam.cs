/*
 * Holds shared enums and layout constants for the diagram: the kinds of block, node, value,
 * drawing object and run mode, plus the pixel sizes the function block constructors use to size
 * each block.
 */
namespace iScadaFBD
{
	public class GlobalParam
	{
		public GlobalParam()
		{
		}

		// 功能块类型
		public enum FBType{ACT, AND, NOT, CND, CMP, OR, DC, RS, SR, TP,
							BFI, BFO, PEG, NEG, TON, TOF, AI, AO, DI, DO, 
							MAI, MAO, MDI, MDO, DI_IN, DO_OUT, AI_IN, AO_OUT, 		
							PI, CALC, PID, XFR, ADD, SUB, MUL, DIV, ABS, SQR,
		                    SIN, COS, TAN, COT, POW, LOG, COUNTER, TIMER, COMPOSITE, 
							GPC, MPC, FUZZY, NNET, SHAPE_RECTANGLE, SHAPE_LINE, POINTER};

		// 功能块输入输出结点
		public enum IO_Type{INPUT, OUTPUT}

		// 输入输出量类型
		public enum ValueType{DIGITAL, DIGITAL_WITH_STATUS, 
							  INT, INT_WITH_STATUS, 
							  DOUBLE, DOUBLE_WITH_STATUS, STRING}

		// 绘图物件类型
		public enum ObjectType{FunctionBlock, Connection, ShapeRectangle,
							   ShapeEllipse, ShapeLine, ShapeText}

		// 功能块运行模式
		public enum RunMode{EDIT, ONLINE, DEBUG}

		/// <summary>
		/// This is a static field, so one value is shared across the program; unlike the constants
		/// below, it can change.
		/// </summary>
		public static int order = 0;
		
		// 输入输出节点的长宽
		public const int nodeWidth = 8;
		/// <summary>
		/// Together with nodeDistance this sets block height: a block whose busier side has n nodes
		/// is 40 + 8n + 8(n-1) pixels tall, so three nodes give 80.
		/// </summary>
		public const int nodeHeight = 8;
		
		// FBObject边界
		public const int OffsetToLeftRightBorder = 5;
		public const int OffsetToTopBottomBorder = 15;
		
		// 结点间的距离
		public const int nodeDistance = 8;
		
		// 输出结点名字和结点的间隔
		public const int textOffsetToNode = 1;
		
		// 结点到连接点的距离
		public const int OffsetNodeToLine = 5;
		
		// 功能块的宽度
		public const int FBWidth = 100;
		public const int MaxFBWidth = 180;
		public const int MinFBWidth = 50;
		
		public const float PointToLine = 10.0f;

		public const int PointOffsetToNode = 50;
		public const int	offBorder = 15;
	}
}
