/*
 * Cell template that gives each DataGrid row a CheckBox whose state is looked up from the row's
 * column value. Binding finds the cell's value among the first elements of the given pairs and
 * sets Checked from the matching second element.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 程序自定义的模板CheckBox列类。
	/// </summary>
	public class CTemplateCheckboxColumn : ITemplate
	{
		public CheckBox chkBox;
		private string[,] _checkvalues;
		private string _sclname;

		/// <summary>
		/// 多选列列类的构造方法
		/// </summary>
		/// <param name="ColumnName">对应的数据库中的列名</param>
		/// <param name="CheckValues">被选中时代表的值与EditItemTemplate中的TemplateColumn中的ItemTemplate中Label的Text对应数组</param>
		public CTemplateCheckboxColumn(string ColumnName,string[,] CheckValues)
		{
			_sclname=ColumnName;
			_checkvalues=CheckValues;
		}
		public void InstantiateIn(Control container)
		{
			chkBox = new CheckBox();
			chkBox.DataBinding+=new EventHandler(OnDataBinding);
			container.Controls.Add(chkBox);
		}
		
		/// <summary>
		/// 模板列的成员事件的处理过程，实现将epage数据库中的数据绑定到相应的控件上的功能
		/// </summary>
		public void OnDataBinding(object sender, EventArgs e)
		{
			string unitvalue;
			// 定义默认情况下各个中文配套选项默认为否的
			Hashtable htCheckTable=new Hashtable();
			CheckBox objcheckbox= (CheckBox) sender;
			DataGridItem container=(DataGridItem) objcheckbox.NamingContainer;	
			//获得某一单元格的值			
			unitvalue= Convert.ToString(((DataRowView) container.DataItem)[_sclname]);
			for(int i=0;i<=_checkvalues.GetUpperBound(0);i++)
			{
				// Keys come from column 0 and values from column 1; a repeated key makes Add
				// throw, and the table is rebuilt for every row.
				htCheckTable.Add(_checkvalues[i,0],_checkvalues[i,1]);			
			}
			if(htCheckTable.ContainsKey(unitvalue))
			{
				// With pairs {{"1","True"},{"0","False"}}, a cell of "1" checks the box. A value
				// with no pair leaves Checked unchanged, and a second element that is not true or
				// false throws FormatException.
				objcheckbox.Checked=Convert.ToBoolean(htCheckTable[unitvalue]);
			}			
		}
	}
}
