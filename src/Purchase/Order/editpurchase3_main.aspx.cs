/*
 * Runs the shared editpurchase_main page under job name editpurchase3, which selects its session
 * key and frame.
 */
using System;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// editpurchase3_main 的摘要说明：储备件需求规划的详细页（见 editpurchase_main）。
	/// </summary>
	public class editpurchase3_main : editpurchase_main
	{
		protected override string JobName
		{
			get { return "editpurchase3"; }
		}
	}
}
