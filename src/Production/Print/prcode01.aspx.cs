/*
 * Shows operations from 工艺路线_工序隶属 in a grid inside a picker dialog. It returns the first cell of
 * the chosen row as a single string in Session["sljProductionPrcode"]. Columns and handlers are
 * added in prcode01_Init on every request, and data is bound only on the first load. A selection
 * change stores the value. A double click stores it and closes the dialog with returnValue
 * "SubmitForm". The confirm button closes with that value and relies on the stored choice.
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
	public class prcode01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	    protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!this.IsPostBack)
	        { 
	            // The two selected names must match the DataField names that prcode01_Init adds.
	            BindData("SELECT 工序编号, 工序名称 FROM 工艺路线_工序隶属"); 
	        } 
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// prcode01_Init runs only because InitializeComponent attaches it before base.OnInit
			// raises Init.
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
			this.Init += new System.EventHandler(this.prcode01_Init);

		}
		#endregion

		#region "用户自定义事件处理器(DataGridPro)"
		/// <summary>
		/// 双击行时事件代码
		/// </summary>
		private void DblClicking(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Unlike the order pickers, this returns a single string (cell 0) rather than an
			// array.
			string retString; 
		    if (DataGridPro1.SelectedItemCount==0)
		    {
		      return;
		     }
			int row=DataGridPro1.GetFirstSelectedItemIndex();
			if (row==-1)
			{
				return;
			}
			retString = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0]);//您选择的行第i列的值
			// Stored under sljProductionPrcode, the key that efficiency01 clears in its EndCode
			// and StartCode result cases. Session.Add replaces an earlier value.
			Session.Add("sljProductionPrcode", retString);
			// The return value is set before closing so the opener receives "SubmitForm".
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
			string retString;
            // Leaves any earlier stored code untouched when nothing is selected.
            if (DataGridPro1.SelectedItemCount==0)
            {
              return;
             }
			int row=DataGridPro1.GetFirstSelectedItemIndex();
			if (row==-1)
			{
				return;
			}
			retString = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0]);//您选择的行第i列的值
			// Records the choice without closing, so btnConfirm can finish the dialog.
			Session.Add("sljProductionPrcode", retString);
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

           // A failure in Open is not caught here because it happens before the try.
           myConnection.Open();
           myCommand.CommandText =SqlText ;
           try
           {
              // CommandBehavior.CloseConnection closes the connection with the reader. The Close
              // below also covers the exception path.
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
	    private void prcode01_Init(object sender, System.EventArgs e)
	    {
	        DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
	        DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
	        DataGridPro1.Top=50;
	        DataGridPro1.Height=0;
	        DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            string[] sGridColumns={"工序编号","工序名称"};
            // Each name serves as both header and DataField, so the column order here decides
            // which value cell 0 holds.
            for(int i=0;i<sGridColumns.Length ;i++)
            {
                BoundColumn boundcolumn =new BoundColumn ();
                boundcolumn.HeaderText =sGridColumns[i];
                boundcolumn.DataField =sGridColumns[i];
                DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
            }	    
	    }
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            switch (sender.ToString())
            {
                case "ToolbarButton - btnConfirm":
                    {
                        // Confirm uses the value already stored by the last selection change and
                        // does not read the grid itself.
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
	}
}
