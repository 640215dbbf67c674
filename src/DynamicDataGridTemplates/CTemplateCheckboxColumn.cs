/*
 * Template for a DataGrid column that puts one CheckBox in each cell. On data binding, each box is
 * checked from the boolean field _sColName of its row's DataRowView.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace brametra.DynamicDataGridTemplates
{
	
	public class CTemplateCheckboxColumn : ITemplate
	{
		string _sColName;
		public CTemplateCheckboxColumn(string sName)
		{
			_sColName = sName;
		}

		public void InstantiateIn(Control container)
		{
			CheckBox cb = new CheckBox();
			cb.DataBinding += new EventHandler(this.OnDataBinding);
			container.Controls.Add(cb); 
		}
		public void OnDataBinding(object sender, EventArgs e)
		{
			CheckBox cbItem = (CheckBox) sender;
			DataGridItem containerItem = (DataGridItem)cbItem.NamingContainer;
			// Requires the grid's data items to be DataRowView rows and the field to hold a bool;
			// a DBNull value makes the cast throw.
			cbItem.Checked = (bool)((System.Data.DataRowView)containerItem.DataItem)[_sColName];
		}
	}
}
