/*
 * Specializes the inherited purchase-edit detail page by supplying the job name and quantity index
 * it works with.
 */
using System;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockplan2_main 的摘要说明：锁定计划修改的详细页（见 editpurchase_main）。
	/// </summary>
	public class lockplan2_main : editpurchase_main
	{
		protected override string JobName
		{
			get { return "lockplan2"; }
		}

		protected override int QtyIndex
		{
			get { return 8; }
		}
	}
}
