/*
 * Runs the shared editpurchase_main page under job name editpurchase2, which selects its session
 * key and frame.
 */
using System;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// editpurchase2_main 的摘要说明：储备件订货统计的详细页（见 editpurchase_main）。
	/// </summary>
	public class editpurchase2_main : editpurchase_main
	{
		protected override string JobName
		{
			get { return "editpurchase2"; }
		}
	}
}
