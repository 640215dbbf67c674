using System;

namespace brametra.Production.MaterielPrint
{
	/// <summary>
	/// 限额领料单的打印方式（printwant_frame 的 RadioButtonList1 序号）
	/// </summary>
	public enum Print
	{
		Product_subitem = 0,		//分项打印
		Product_SeqSubitem = 1		//顺序，分项打印
	}
}
