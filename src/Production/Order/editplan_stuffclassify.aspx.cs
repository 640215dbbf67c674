using System;

namespace brametra.Production.Order
{
	/// <summary>
	/// editplan_stuffclassify: 计划转生产订单按物料显示时的计划明细框。与 editplan_planmen 相同，只是
	/// editplan_left 选中行的列序为 物料编号,预测单号,预测行号,修改计划量。
	/// </summary>
	public class editplan_stuffclassify : editplan_planmen
	{
		public editplan_stuffclassify()
		{
			iSale=1;
			iSeq=2;
			iPart=0;
		}
	}
}
