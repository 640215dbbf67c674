/*
 * Shows the reason codes in a DataGridPro pick list and hands the chosen 原因码 back to the window
 * that opened this page. The Init handler wires the grid's click and double-click events and adds
 * the two bound columns, and Page_Load then fills the grid on the first request only. A click
 * stores the first selected row's first cell in Session["sljQualityReason"]. A double click or the
 * confirm button also sets window.returnValue to "SubmitForm" and closes the window, while cancel
 * only closes it and leaves any value an earlier click stored.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;

namespace brametra.Quality.Report
{
	/// <summary>
	/// sysreason01 的摘要说明。
	/// </summary>
	public class sysreason01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected DataGridPro DataGridPro1;
		
		
		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent runs before base.OnInit because base.OnInit raises Init, and
		/// sysreason01_Init must already be attached by then.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
	
	
		private void InitializeComponent()
		{
		    //该方法指定事件函数
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.sysreason01_Init);

		}
		#endregion
		
		//页面第一次启动事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query runs only on the first request, so postbacks from clicks and toolbar
			// buttons do not reload the list.
			if(!this.IsPostBack)
				BindData("SELECT 原因码, 说明 FROM 基础信息_原因码表");
		}


		//页面启动和初始化事件
		private void sysreason01_Init(object sender, System.EventArgs e)
		{
		    //指定DataGridPro控件的函数
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DblClicking);
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);


			//设置下拉列表窗口的位置
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;

			//定义iDB数据窗口要显示的列及顺序
			System.Web.UI.WebControls.BoundColumn bColumn;
			string[]  strShowFields;
			strShowFields = new string[]{"原因码","说明"};
			// GetUpperBound(0) is the last index, so the loop covers every name; each name is both
			// header and data field, so it must match a column of the SELECT in Page_Load.
			for(int i = 0;i <= strShowFields.GetUpperBound(0);i++)
			{
				bColumn = new System.Web.UI.WebControls.BoundColumn();
				bColumn.HeaderText = strShowFields[i].ToString();
				bColumn.DataField =  strShowFields[i].ToString();
				DataGridPro1.theDataGrid.Columns.Add(bColumn);
			}

		}

		//鼠标双击响应函数
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,
		    int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{

			// With nothing selected, or no first selected index (-1), the session is left
			// untouched and the window stays open.
			if (DataGridPro1.SelectedItemCount == 0) return;
			string strReasonCode;
			int iRowIndex = DataGridPro1.GetFirstSelectedItemIndex();

			if (iRowIndex == -1) return;
			// Only cell 0, the 原因码 column in the order set in Init, is taken from the first
			// selected row; the clicked row and column arguments are not used.
			strReasonCode = DataGridPro1.GetCellValue(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[0]);

			// Session.Add replaces an earlier value under the same key, so the latest pick wins.
			Session.Add("sljQualityReason", strReasonCode);   //将页面值保存在变量Session["sljQualityReason"]中

			//向客户端传送脚本，设置窗体父对象访问属性
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
			//向客户端传送脚本，在客户端关闭此窗体
			JSUtil.CloseWindow(this);
		}

		// DataGrid选行变化控件里的函数，目的是鼠标点一下选中相应的变量
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,
			bool[] arr_bSelection,int iMouseClickedRowIndex)
		{

			// Same checks and the same value as DblClicking, but the window stays open so the user
			// can still change the pick.
			if (DataGridPro1.SelectedItemCount == 0) return;

			string strReasonCode;
			int iRowIndex = DataGridPro1.GetFirstSelectedItemIndex();

			if (iRowIndex == -1) return;
			strReasonCode = DataGridPro1.GetCellValue(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[0]);

			Session.Add("sljQualityReason", strReasonCode);
		}

		//查询结果显示出来
		private void BindData(string SqlText)
		{
			// Open runs outside the try, so a connection failure propagates instead of raising the
			// alert; ExecuteReader uses CloseConnection, so closing the reader also closes the
			// connection.
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null, myConnection);
			myConnection.Open();
			myCommand.CommandText = SqlText;
			try
			{
				DataGridPro1.DataSource = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(System.Exception er)
			{
    			//向客户端传送脚本，显示出错信息
				JSUtil.Alert(this, er.ToString());
			}
			myConnection.Close();
		}

		//工具栏菜单函数
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The cases match the text that the clicked ToolbarButton returns from ToString, which
			// is "ToolbarButton - " followed by the button id.
			string strEvent = sender.ToString();

			switch(strEvent)
			{
				case("ToolbarButton - btnConfirm"):
					//向客户端传送脚本，设置窗体父对象访问属性
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
					//向客户端传送脚本，在客户端关闭此窗体
					JSUtil.CloseWindow(this);
					break;
				case("ToolbarButton - btnCancel"):
					//向客户端传送脚本，在客户端关闭此窗体
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
