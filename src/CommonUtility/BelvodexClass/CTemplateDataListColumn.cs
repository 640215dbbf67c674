/*
 * Cell template that puts a full-width DropDownList in each DataGrid row, fills it from text/value
 * pairs and preselects the item matching the row's column value. With auto-postback, changing a
 * list calls a client function that writes the cell's column and row into two hidden fields and
 * submits the form, so the page can locate the list in the grid. The hidden fields and the script
 * are registered from each list's PreRender, but the onchange hook is attached only when
 * auto-postback is set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 程序自定义的模板列类。
	/// </summary>
	public class CTemplateDataListColumn : ITemplate
	{
		public DropDownList drpSet;
		private string _sclname;
		/// <summary>
		/// These are the defaults left by the two-argument constructor: no client postback and a
		/// visible list.
		/// </summary>
		private bool _bAutoPostBack=false;
		private string[,] _arrayTextValue;
		private bool _bVisible=true;
		/// <summary>
		/// 模板列的构造方法
		/// </summary>
		/// <param name="ColumnName">栏位名称</param>
		/// <param name="TextValueValue">一个二维数组，规定了下拉框中的信息，第一列为下拉框中显示的中文名称，第二列为下拉框对应的代码，对应数据库中的信息</param>
		public CTemplateDataListColumn(string ColumnName,string[,] TextValueValue)
		{
			_sclname=ColumnName;
			_arrayTextValue=TextValueValue;
		}
		/// <summary>
		/// 模板列的构造方法
		/// </summary>
		/// <param name="ColumnName">栏位名称</param>
		/// <param name="TextValueValue">一个二维数组，规定了下拉框中的信息，第一列为下拉框中显示的中文名称，第二列为下拉框对应的代码，对应数据库中的信息</param>
		/// <param name="AutoPostBack">激发的事件来执行页面的回发，和属性{IsTemplateSelectedChanging}配套使用可以实现不知道值的情况下通过得到当前行和列，从而确定下拉框处于datagrid的具体位置，进而得到其中的列值得功能。</param>
		public CTemplateDataListColumn(string ColumnName,string[,] TextValueValue,bool AutoPostBack)
		{
			_bAutoPostBack=AutoPostBack;
			_sclname=ColumnName;
			_arrayTextValue=TextValueValue;
		}

		/// <summary>
		/// 模板列的构造方法
		/// </summary>
		/// <param name="ColumnName">栏位名称</param>
		/// <param name="TextValueValue">一个二维数组，规定了下拉框中的信息，第一列为下拉框中显示的中文名称，第二列为下拉框对应的代码，对应数据库中的信息</param>
		/// <param name="AutoPostBack">激发的事件来执行页面的回发，和属性{IsTemplateSelectedChanging}配套使用可以实现不知道值的情况下通过得到当前行和列，从而确定下拉框处于datagrid的具体位置，进而得到其中的列值得功能。</param>
		/// <param name="Visible">此列是否可见</param>
		public CTemplateDataListColumn(string ColumnName,string[,] TextValueValue,bool AutoPostBack,bool Visible)
		{
			_bAutoPostBack=AutoPostBack;
			_sclname=ColumnName;
			_arrayTextValue=TextValueValue;
			_bVisible=Visible;
		}
		public void InstantiateIn(Control container)
		{
			drpSet = new DropDownList();
			drpSet.Attributes.Add("style","Z-INDEX:0; CLEAR: both; DISPLAY: inline;MARGIN: -1px; POSITION: static; width=100%;height=100%;BACKGROUND-COLOR:transparent;");
			// GetUpperBound(0) is the last pair index, so every pair becomes one item, in order,
			// and a zero-row array gives -1 and an empty list. For example,
			// {{"Yes","Y"},{"No","N"}} shows Yes and No with the values Y and N.
			for(int i=0;i<=_arrayTextValue.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.ListItem item=new System.Web.UI.WebControls.ListItem();
				item.Text=_arrayTextValue[i,0];
				item.Value=_arrayTextValue[i,1];
				drpSet.Items.Add(item);
			}
			drpSet.DataBinding+=new EventHandler(OnDataBinding);
			drpSet.PreRender+=new EventHandler(OnTemplateSelectedChanging);
			if(_bAutoPostBack)
			{
				drpSet.Attributes.Add("onchange","drpTemplateSelectedChange()");
			}
			// An invisible list is not rendered, which leaves its cell empty.
			drpSet.Visible=_bVisible;
			container.Controls.Add(drpSet);
		}
		
		/// <summary>
		/// 事件方法，防止重复执行，多加一个隐藏文本域防止重复执行代码。
		/// </summary>
		public void OnTemplateSelectedChanging(object sender,EventArgs e)
		{
			drpSet.Page.RegisterHiddenField("drpITemplateRowIndex","");  
			drpSet.Page.RegisterHiddenField("drpITemplateColIndex","");  
			// The script is registered under the key "_change", so it appears once however many
			// lists run this. cellIndex is posted as the column as it stands, and rowIndex minus
			// one discounts the table's first row, so the first row below a header posts 0.
			string js="<script language=javascript> \n<!--\n";
			js+="function drpTemplateSelectedChange()\n";
			js+="{\n";
			js+="\t ";
			js+="  \t{\n";
			js+="\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex ;\n";
			js+="\t\t\tvar RowIndex=event.srcElement.parentElement.parentElement.rowIndex-1;\n";
			js+="          document.all.drpITemplateColIndex.value=ColumnIndex;\n";
			js+="          document.all.drpITemplateRowIndex.value=RowIndex;\n";
			js+="\t\t\tdocument.forms[0].submit(); \n";
			js+="\t\t}\n";
			js+="}\n";
			js+="//-->\n</script>\n";
			drpSet.Page.RegisterStartupScript("_change",js);
		}
		
		/// <summary>
		/// 模板列的成员事件的处理过程，实现将epage数据库中的数据绑定到相应的控件上的功能
		/// </summary>
		public void OnDataBinding(object sender, EventArgs e)
		{			
			string unitvalue;
			DropDownList objsel= (DropDownList) sender;
			DataGridItem container=(DataGridItem) objsel.NamingContainer;	

			//获得某一单元格的值			
			unitvalue= Convert.ToString(((DataRowView) container.DataItem)[_sclname]);
			ListItem MyListItem;
			// The match is by value, not text: a cell holding "N" selects No from the example
			// pairs. With no match, FindByValue returns null and the list keeps its default first
			// item.
			MyListItem=drpSet.Items.FindByValue(unitvalue);
			if(MyListItem!=null)
			MyListItem.Selected=true;
		}
	}
}
