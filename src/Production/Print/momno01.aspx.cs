/*
 * Shows production orders from 生产控制_已审订单 in a grid inside a picker dialog. It returns the chosen
 * row's first two cells, the order number and line number, as a two-element string array in
 * Session["sljProductionMom"]. Columns and handlers are set up in momno01_Init on every request,
 * while data is bound only on the first load. A selection change stores the choice. A double click
 * stores it and closes the dialog with returnValue "SubmitForm". The confirm button closes with
 * the same return value and relies on what a click already stored.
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
	public class momno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	    protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!this.IsPostBack)
	        { 
	            // Rows are limited to 类型 '0' or '2' and to 状态 other than '0' or '9'. The selected
	            // column names must match the DataField names added in momno01_Init.
	            BindData("SELECT 生产订单号, 行号, 物料编号, 库存单位, 生产数量, 预完工日, 生产部门 FROM 生产控制_已审订单 WHERE (类型 IN ('0', '2')) AND (状态 NOT IN ('0', '9'))"); 
	        } 
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// momno01_Init is attached in InitializeComponent, which runs before base.OnInit
			// raises Init. Reversing the order would leave the grid without columns or handlers.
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
            this.Init += new System.EventHandler(this.momno01_Init);
		}
		#endregion

		#region "用户自定义事件处理器(DataGridPro)"
		/// <summary>
		/// 双击行时事件代码
		/// </summary>
		private void DblClicking(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string[] retString = new string[2];
            // Returns without touching the session when nothing is selected or the first selected
            // index is -1, so any earlier stored choice stays.
            if (DataGridPro1.SelectedItemCount==0)
            {
              return;
             }
			int row=DataGridPro1.GetFirstSelectedItemIndex();
			if (row==-1)
			{
				return;
			}
			// Cells 0 and 1 are the order number and line number because they follow the column
			// order set in momno01_Init.
			retString[0] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0]);//您选择的行第i列的值
			retString[1] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[1]);//您选择的行第i列的值
			// Session.Add replaces any earlier value stored under this key, so only the latest
			// choice is kept.
			Session.Add("sljProductionMom", retString);
			// The return value is set before the window closes, so the opener receives
			// "SubmitForm".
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
			// Unlike a double click, this only records the choice and leaves the dialog open for
			// btnConfirm.
			Session.Add("sljProductionMom", retString);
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

           // Open is outside the try, so a connection failure propagates instead of becoming an
           // alert.
           myConnection.Open();
           myCommand.CommandText =SqlText ;
           try
           {
              // With CommandBehavior.CloseConnection, the reader owns the connection. The explicit
              // Close below also covers the case where ExecuteReader or DataBind threw.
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
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            switch (sender.ToString())
            {
                case "ToolbarButton - btnConfirm":
                    {
                        // Confirm reads nothing from the grid. The choice it confirms is whatever
                        // the last selection change stored in the session.
                        JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");;
                        JSUtil.CloseWindow(this);//关闭本窗口
                        break;
                    }
                case "ToolbarButton - btnCancel":
                    {
                        // Cancel closes without a return value, and any choice already stored by a
                        // click stays in the session.
                        JSUtil.CloseWindow(this);//关闭本窗口

                        break;
                    }
            }
       }
	    private void momno01_Init(object sender, System.EventArgs e)
	    {
	        DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
	        DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
	        DataGridPro1.Top=50;
	        DataGridPro1.Height=0;
	        DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            string[] sGridColumns={"生产订单号","行号","物料编号","库存单位","生产数量","预完工日","生产部门"};
            // Each header also serves as the DataField, so renaming a column here needs the same
            // change in the SELECT in Page_Load.
            for(int i=0;i<sGridColumns.Length ;i++)
            {
                BoundColumn boundcolumn =new BoundColumn ();
                boundcolumn.HeaderText =sGridColumns[i];
                boundcolumn.DataField =sGridColumns[i];
                DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
            }	    
	    }
	}
}
