using System;

namespace brametra.Production.Order
{
	/// <summary>
	/// editlockorder_leftson: 锁定订单维护的锁定订单列表（子件修改）。与 editlockorder_leftmother
	/// 相同，选中行（生产订单号,行号,母件物料编号,生产数量）交给主框的 editlockorder_son。
	/// </summary>
	public class editlockorder_leftson : editlockorder_leftmother
	{
		public editlockorder_leftson()
		{
			strMainForm="editlockorder_son";
		}
	}
}
