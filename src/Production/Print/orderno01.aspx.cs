/*
 * Shows process tasks from 生产控制_任务工序 in a grid inside a picker dialog. It returns the chosen row's
 * order number and line number as a two-element string array in Session["sljProductionOrder"].
 * Columns and handlers are set up in orderno01_Init on every request, and data is bound only on
 * the first load. A selection change stores the choice. A double click stores it and closes with
 * returnValue "SubmitForm". The confirm button closes with the same value and relies on the stored
 * choice.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Configuration;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

using System.Data.Sql;
using System.Data.SqlTypes;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Print
{
	public class orderno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	    protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!this.IsPostBack)
	        { 
	            // 生产订单行号 is aliased to 行号 so that it binds to the 行号 column declared in
	            // orderno01_Init. The table is read without a filter.
	            BindData("SELECT 生产订单号, 生产订单行号 as 行号, 工序名称, 工序号, 生产数量, 完工日期, 物料编号 FROM 生产控制_任务工序"); 
	        } 
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// orderno01_Init is attached inside InitializeComponent, before base.OnInit raises
			// Init, which is what makes it run.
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
			this.Init += new System.EventHandler(this.orderno01_Init);

		}
		#endregion
        #region "用户自定义事件处理器(Toolbar)"
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	    {
	        switch (sender.ToString())
	        {
	            case "ToolbarButton - btnConfirm":
	                {
	                    // Confirm sets the return value without reading the grid. It relies on the
	                    // choice that DataGridPro1_OnSelectionChanged already stored.
	                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");;
	                    JSUtil.CloseWindow(this);//关闭本窗口
	                    break;
	                }
	            case "ToolbarButton - btnCancel":
	                {
	                    JSUtil.CloseWindow(this);//关闭本窗口

	                    break;
	                }
	        }
	   }

	    #endregion
	    private void orderno01_Init(object sender, System.EventArgs e)
	    {
	        // Runs on every request, first load and postbacks alike, because it is raised from
	        // Init.
	        DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
	        DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
	        DataGridPro1.Top=50;
	        DataGridPro1.Height=0;
	        DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
	        string[] sGridColumns={"生产订单号","行号","工序名称","工序号","生产数量","完工日期","物料编号"};
	        // Header text and DataField are the same name, so each entry must match a column name
	        // returned by the SELECT in Page_Load.
	        foreach(string column in sGridColumns)
	        {
	            BoundColumn boundcolumn =new BoundColumn ();
	            boundcolumn.HeaderText =column;
	            boundcolumn.DataField =column;
	            DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
	        }	    
	    }
	    #region "用户自定义事件处理器(DataGridPro)"
		/// <summary>
		/// 双击行时事件代码
		/// </summary>
		private void DblClicking(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string[] retString = new string[2];
            // Returns with the session unchanged when nothing is selected or no first selected
            // index is found.
            if (DataGridPro1.SelectedItemCount==0)
            {
              return;
             }
			int row=DataGridPro1.GetFirstSelectedItemIndex();
			if (row==-1)
			{
				return;
			}
			// Cells 0 and 1 hold the order number and line number, following the column order set
			// in orderno01_Init.
			retString[0] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0]);//您选择的行第i列的值
			retString[1] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[1]);//您选择的行第i列的值
			// The pair goes under sljProductionOrder, the same key that efficiency01 clears in its
			// StartId and EndId result cases.
			Session.Add("sljProductionOrder", retString);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");//设置对话框返回参数
			JSUtil.CloseWindow(this);
		}
		#endregion
		#region "用户自定义事件处理器(DataGridPro)"
		/// <summary>
		/// 选择行改变时事件代码
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] retString = new string[2];
            if (DataGridPro1.SelectedItemCount==0)
            {
              return;
             }
			int row=DataGridPro1.GetFirstSelectedItemIndex();
			if (row==-1)
			{
				return;
			}
			retString[0] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0]);//您选择的行第i列的值
			retString[1] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[1]);//您选择的行第i列的值
			// Only records the choice, replacing any earlier one, and leaves the dialog open.
			Session.Add("sljProductionOrder", retString);
		}
		#endregion
		#region 自定义函数 BindData
		//绑定数据源
        private void BindData(string SqlText)
        {
           SqlConnection myConnection;
           SqlCommand myCommand;
           myConnection=new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
           myCommand=new SqlCommand(null,myConnection);

           // Open runs before the try, so a connection failure propagates rather than being shown
           // as an alert.
           myConnection.Open();
           myCommand.CommandText =SqlText ;
           try
           {
              // The reader closes the connection when it is closed. The Close below also runs
              // after a caught exception.
              DataGridPro1.DataSource = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
              DataGridPro1.DataBind();
           }
           catch(Exception err)
           {
              JSUtil.Alert (this,err.ToString ());
           }
           myConnection.Close();            
        }

        #endregion
	}
}
