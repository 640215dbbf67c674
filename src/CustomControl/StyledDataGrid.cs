using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.CustomControl
{
	/// <summary>
	/// DataGridPro 的表格。Mono 的 DataGrid 把表格样式（ControlStyle，如页面在 Init 里设的 Width）的视图状态
	/// 存在第 10 项，读回时却把这一项当作自动生成的列（object[]）来读，回发时抛出 InvalidCastException。
	/// 这里读回前取出这一项，交给表格样式自己读。
	/// </summary>
	public class StyledDataGrid : DataGrid
	{
		protected override void LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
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
