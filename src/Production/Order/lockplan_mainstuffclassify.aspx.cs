using System;

namespace brametra.Production.Order
{
	/// <summary>
	/// lockplan_mainstuffclassify: 按物料编号显示时的锁定计划明细框。与 lockplan_main 相同，只是
	/// lockplan_leftstuffclassify 选中行的列序为 物料编号,预测单号,预测行号,修改计划量。
	/// </summary>
	public class lockplan_mainstuffclassify : lockplan_main
	{
		public lockplan_mainstuffclassify()
		{
			iPart=0;
			iSale=1;
			iSeq=2;
			strLeftForm="lockplan_leftstuffclassify";
		}
	}
}
