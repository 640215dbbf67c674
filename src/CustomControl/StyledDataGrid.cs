using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.CustomControl
{
	/// <summary>
	/// DataGridPro 的表格。Mono 的 DataGrid 把表格样式（ControlStyle，如页面在 Init 里设的 Width）的视图状态
	/// 存在第 10 项，读回时却把这一项当作自动生成的列（object[]）来读，回发时抛出 InvalidCastException。
	/// 这里读回前取出这一项，交给表格样式自己读。
	/// 第 2 项是列的视图状态：Mono 按当前列数逐项读取，页面回发时加的列比上次多就抛出 IndexOutOfRangeException
	/// （如 PlanManage/MrpManage/planedit_down 由 ROP 换到 MRP）；列数不同时与 .NET 一样不读列的状态。
	/// </summary>
	public class StyledDataGrid : DataGrid
	{
		protected override void LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			if (states != null && states.Length > 1 && states[1] is object[] && ((object[])states[1]).Length != Columns.Count)
				states[1] = null;
			if (states != null && states.Length > 9 && states[9] != null && !(states[9] is object[]))
			{
				object styleState = states[9];
				states[9] = null;
				base.LoadViewState(states);
				((IStateManager)ControlStyle).LoadViewState(styleState);
				return;
			}
			base.LoadViewState(savedState);
		}
	}
}
