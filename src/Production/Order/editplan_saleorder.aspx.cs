using System;

namespace brametra.Production.Order
{
	/// <summary>
	/// editplan_saleorder: 计划转生产订单按销售订单显示时的计划明细框。与 editplan_planmen 相同，只是
	/// editplan_left 选中行的列序为 预测单号,预测行号,物料编号,修改计划量。
	/// </summary>
	public class editplan_saleorder : editplan_planmen
	{
		public editplan_saleorder()
		{
			iSale=0;
			iSeq=1;
			iPart=2;
		}
	}
}
