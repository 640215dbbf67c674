/*
 * Shows a selectable grid of rows from 生产控制_工序完工 and hands the first cell of the chosen row back
 * to the page that opened it as a dialog. The Init handler builds the grid columns, and Load then
 * fills them from the database on the first request only. Selecting a row stores that cell under
 * the session key "sljPubReturn". Double-clicking a row does the same, then sets
 * window.returnValue to "SubmitForm" and closes the dialog. The Confirm button sets the same
 * return value and closes the dialog.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
namespace brametra.Production.Print
{
	public class publicframe01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Binds only on the first request, and later postbacks run no query. The aliases
				// in this SELECT must equal the DataField names that publicframe01_Init gives the
				// columns, or binding finds no matching field.
				BindData("SELECT 单据编号, 单据行号, 生产订单号, 工序名称 FROM 生产控制_工序完工 ");
			}

			
		}
		//双击
		private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{ 
			// With nothing selected, or with no first selected index (-1), it returns without
			// touching the session. Otherwise it takes cell 0 of the first selected row and reads
			// it through the grid's GetCellValue.
			if (this.DataGridPro1.SelectedItemCount==0) return;
			//Get the code
			string strValue;
			strValue = null; 
			int i = this.DataGridPro1.GetFirstSelectedItemIndex();
			if(i==-1)return;
			TableCellCollection TableCells = null;
			TableRow TheRow ;
			TheRow = this.DataGridPro1.theDataGrid.Items[i];
			TableCells = TheRow.Cells;
			TableCell cell;
			cell = TableCells[0 ];
			strValue =this.DataGridPro1.GetCellValue(cell) ;
			// Session.Add replaces any earlier value under this key, so the last row picked wins.
			Session.Add("sljPubReturn", strValue);  
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
			
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{ 
			// Uses the same lookup as DblClicking but only records the value. The dialog stays
			// open until Confirm or Cancel.
			if (this.DataGridPro1.SelectedItemCount==0) return;
			//Get the code
			string strValue;
			strValue = null; 
			int i = this.DataGridPro1.GetFirstSelectedItemIndex();
			if(i==-1)return;
			TableCellCollection TableCells = null;
			TableRow TheRow ;
			TheRow = this.DataGridPro1.theDataGrid.Items[i];
			TableCells = TheRow.Cells;
			TableCell cell;
			cell = TableCells[0];
			strValue =this.DataGridPro1.GetCellValue(cell) ;
			Session.Add("sljPubReturn", strValue);  
		}
		private String[] Compare(String strText)//拆分SQL语句用
		{
			int tempN;
			String[] x;
			//用正则表达式找出select到from之间的语句
			Regex StartRe=new Regex("select",RegexOptions.IgnoreCase); //select开头
			Match StartMa=StartRe.Match(strText);
			Regex EndRe=new Regex("from",RegexOptions.IgnoreCase);//以from结尾
			Match EndMa=EndRe.Match(strText);
			String ss=strText.Substring(StartMa.Index+6,EndMa.Index-StartMa.Index-6);
			x=ss.Split(',');//通过，（逗号）把select到from之间的字符分成一个数组
			for (int i=0;i<x.Length ;i++ )
			{
				tempN=x[i].IndexOf(".");
				tempN=(tempN<0 ? 0:tempN);
				x[i]=x[i].Remove(0,tempN);//删除“.”
				x[i]=x[i].Trim('.').Trim();
				x[i].ToString();
			}
			return x;//返回代表各个字段（表）名的string类型的数组
		}
		private void BindData(String SqlText) {
			SqlConnection SqlConnObpaase = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand SqlComm = new SqlCommand(null, SqlConnObpaase);
			SqlConnObpaase.Open();
			SqlComm.CommandText = SqlText;
			try {
				// With CloseConnection, closing the reader also closes the connection. An
				// exception from Open above is not caught here; only failures while reading or
				// binding are shown, as an alert with the full exception text.
				DataGridPro1.DataSource = SqlComm.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind(); 
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,e.ToString());
			}
			SqlConnObpaase.Close();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent must run first: base.OnInit raises Init, and publicframe01_Init
			// is subscribed only inside InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.publicframe01_Init);

		}
		#endregion

		private void publicframe01_Init(object sender, System.EventArgs e)
		{
            this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (this.DataGridPro1_OnSelectionChanged); 
			this.DataGridPro1.Top=50; //非常重要，否则会影响左右分栏的位置,即使控件为空时,也要初始化位置
			this.DataGridPro1.Height=0; 
			this.DataGridPro1.Align= CustomControl.DataGridPro.GridAlign.Full;
			string[] s;			
			BoundColumn bColumn ;
			// Each name serves as both header and DataField, so it must match a column name
			// returned by the query in Page_Load.
			s = new String[] {"单据编号","单据行号","生产订单号","工序名称"}; 
			for (int j=0;j<s.Length;j++)
			{
				bColumn = new BoundColumn(); 
				bColumn.HeaderText= s[j];
				bColumn.DataField=  s[j] ; 
				this.DataGridPro1.theDataGrid.Columns.Add(bColumn);
			} 
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{	
			// The switch matches the button's string form. Cancel closes without setting
			// window.returnValue and leaves in session any value stored by an earlier selection.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnConfirm" :
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
					break ;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break ;
            }	
		}
		
				
				
	}
}
