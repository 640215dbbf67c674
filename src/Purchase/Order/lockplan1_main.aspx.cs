using System;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockplan1_main 的摘要说明：锁定计划的详细页（见 editpurchase_main）。
	/// </summary>
	public class lockplan1_main : editpurchase_main
	{
		protected override string JobName
		{
			get { return "lockplan1"; }
		}
	}
}
