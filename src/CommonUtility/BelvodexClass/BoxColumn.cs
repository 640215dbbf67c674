/*
 * Cell template that puts a borderless, transparent TextBox in every DataGrid cell it is
 * instantiated into. Each box gets the BoxColumn.htc behavior on load and takes its text from the
 * bound row's named column during data binding. Before rendering, each box registers the hidden
 * fields sljRowIndex and sljColIndex, both starting at -1.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 自定义的DataGrid中的列的布局，每一单元都为一个TextBox。
	/// </summary>
	public class BoxColumn  : ITemplate
	{
		private string _sColName;
		public TextBox Box;
		public BoxColumn(string ColumnName)
		{
			_sColName=ColumnName;
		}
		public void InstantiateIn(Control container)
		{
			Box = new TextBox();
			Box.Attributes.Add("style","BACKGROUND-COLOR: transparent;PADDING-RIGHT: 0px; PADDING-LEFT: 0px; Z-INDEX: 103; PADDING-BOTTOM: 0px;  BORDER-TOP-STYLE: none; PADDING-TOP: 0px; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; POSITION: static; width=100%;height=100%;BORDER-BOTTOM-STYLE: none");
			Box.PreRender += new EventHandler(PreRendering);
			Box.DataBinding += new EventHandler(OnDataBinding);
			Box.Load +=new EventHandler(OnLoading);
			// add box to column's controls collection
			container.Controls.Add(Box);
		}
		public void PreRendering(object sender,EventArgs e)
		{
			Box.Page.RegisterHiddenField("sljRowIndex","-1");  
			Box.Page.RegisterHiddenField("sljColIndex","-1");  
		}
		public void OnLoading(object sender,EventArgs e)
		{
			Box.Style.Add("behavior","url(" + Box.Page.Request.ApplicationPath+ "/CommonUtility/BelvodexClass/BoxColumn.htc)");	
		}
		public void OnDataBinding(object sender, EventArgs e)
		{
			// The cast requires the column to hold a string, so a number or DBNull value makes it
			// throw InvalidCastException.
			Box.Text=(string)System.Web.UI.DataBinder.Eval(((DataGridItem)Box.NamingContainer).DataItem,_sColName);
		} 
	}
}
