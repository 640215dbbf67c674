/*
 * Lists all work centres in a DataGridPro dialog and hands the chosen code back through
 * Session["sljProductionWkcenter"]. wkcenter01_Init wires the grid's double-click and
 * selection-changed handlers and builds its two bound columns, and Page_Load binds the data on the
 * first request. Selecting a row stores the code from its first cell. A double-click stores it
 * too, sets window.returnValue to "SubmitForm" and closes the dialog. The toolbar's confirm does
 * the same without touching the session value.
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

using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Print
{
	/// <summary>
	/// 工作中心选择：efficiency01 双击工作中心栏位时打开（wkcenter.aspx 的框架页），
	/// 所选行的工作中心编号放在 Session["sljProductionWkcenter"] 中交回。
	/// </summary>
	public class wkcenter01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	    protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!this.IsPostBack)
	        { 
	            // Data is bound only on the first request; later posts rely on the grid's own
	            // state.
	            BindData("SELECT 工作中心编号, 工作中心名称 FROM 基础信息_工作中心 ORDER BY 工作中心编号"); 
	        } 
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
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
			this.Init += new System.EventHandler(this.wkcenter01_Init);

		}
		#endregion

		#region "用户自定义事件处理器(DataGridPro)"
		/// <summary>
		/// 双击行时事件代码
		/// </summary>
		private void DblClicking(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string retString; 
		    // Nothing is stored unless a row is selected; the double-clicked indexes passed in are
		    // not used, only the first selected row.
		    if (DataGridPro1.SelectedItemCount==0)
		    {
		      return;
		     }
			int row=DataGridPro1.GetFirstSelectedItemIndex();
			if (row==-1)
			{
				return;
			}
			// array.
			retString = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0]);//您选择的行第i列的值
			// Session.Add replaces any value already stored under this key.
			Session.Add("sljProductionWkcenter", retString);
			// The returnValue asks the opener to resubmit and read the session value.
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
			// Storing the code on every selection change lets the toolbar confirm return the last
			// selected row without a double-click.
			Session.Add("sljProductionWkcenter", retString);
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

           myConnection.Open();
           myCommand.CommandText =SqlText ;
           try
           {
              // CloseConnection makes closing the reader close the connection too.
              DataGridPro1.DataSource = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
              DataGridPro1.DataBind();
           }
           catch(Exception err)
           {
              // On failure the full exception text is shown in a browser alert.
              JSUtil.Alert (this,err.ToString ());
           }
           myConnection.Close();            
        }

        #endregion
	    private void wkcenter01_Init(object sender, System.EventArgs e)
	    {
	        DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
	        DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
	        DataGridPro1.Top=50;
	        DataGridPro1.Height=0;
	        DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            // Each header is also the data field, so each entry must match a column name returned
            // by the select in Page_Load.
            string[] sGridColumns={"工作中心编号","工作中心名称"};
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
            // The cases match the sender's ToString text, which contains the button id; a button
            // whose text matches neither case does nothing.
            switch (sender.ToString())
            {
                case "ToolbarButton - btnConfirm":
                    {
                        JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");;
                        JSUtil.CloseWindow(this);//关闭本窗口
                        break;
                    }
                case "ToolbarButton - btnCancel":
                    {
                        // Cancel closes without setting returnValue, so the opener is not asked to
                        // resubmit.
                        JSUtil.CloseWindow(this);//关闭本窗口

                        break;
                    }
            }
       }
	}
}
