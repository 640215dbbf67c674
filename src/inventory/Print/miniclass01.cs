/*
 * Lists commodity codes from 物料档案_商品代码 in a DataGridPro and returns the chosen 商品代码 through
 * Session["sljInventoryMinclass"]. miniclass01_Init, attached to Init, wires the grid's click and
 * double-click handlers and adds the columns. Page_Load binds data on the first request only, and
 * the toolbar confirms or cancels. A single click only records the code, while a double click
 * records it, sets window.returnValue to "SubmitForm" and closes the window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CommonUtility;
using brametra.CommonUtility.BelvodexClass;
using brametra.CustomControl;

namespace brametra.Inventory.Print
{
	/// <summary>
	/// miniclass01 的摘要说明。
	/// </summary>
	public class miniclass01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks skip the query; only the first request reads the table.
			if(!IsPostBack)
			{
				BindData("SELECT 商品代码, 代码名称 FROM 物料档案_商品代码");
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.miniclass01_Init);

		}
		#endregion
//////////////////////////////////////////////////////////////////////////////////////////
		#region DataGridPro的相关操作
		//双击事件的处理方法
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// A double click with no selected row, or with GetFirstSelectedItemIndex returning -1,
			// returns early. The window stays open and Session keeps whatever code was stored
			// before.
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			string strFirstSelectedItem;
			int iFirstSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if (iFirstSelectedItemIndex==-1)
			{
				return;
			}
			
			//输入
			strFirstSelectedItem=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0]); //Get the contents of the cell. 0 means Column0
			// The code is read from Cells[0], which holds 商品代码 because that column is added first
			// in miniclass01_Init.
			Session.Add("sljInventoryMinclass",strFirstSelectedItem);
			//处理
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";"); //返回给调用窗口一个值
			JSUtil.CloseWindow(this); //关闭窗口
		}
		//单击事件的处理方法
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool []arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			string strFirstSelectedItem;
			int iFirstSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if (iFirstSelectedItemIndex==-1)
			{
				return;
			}

			strFirstSelectedItem=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0]); //Get the contents of the cell. 0 means Column0
			// Clicking overwrites the same session key on every selection, so after several clicks
			// only the last selected code remains for Confirm to return.
			Session.Add("sljInventoryMinclass",strFirstSelectedItem);
		}
		#endregion
///////////////////////////////////////////////////////////////////////////////////////////
		#region 绑定数据
		//绑定数据
		private void BindData(string SqlText)
		{
			SqlConnection objConn= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand objComm=new SqlCommand(null,objConn);
			objConn.Open();
			objComm.CommandText=SqlText;
			string strMessage;
			try
			{
				// With CommandBehavior.CloseConnection, closing the reader also closes the
				// connection. The explicit Close after the try block runs on success and after an
				// error has been shown through JSUtil.Alert.
				DataGridPro1.DataSource=objComm.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch (Exception eBindData)
			{
				strMessage=eBindData.ToString();
				JSUtil.Alert(this,strMessage);
			}
			objConn.Close();
		}
		#endregion
////////////////////////////////////////////////////////////////////////////////////////////
		#region 按钮事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				// Confirm does not read the grid; it signals "SubmitForm" and relies on the code
				// already placed in Session by a click. Cancel only closes the window.
				case "ToolbarButton - btnConfirm":
					//确认
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";"); //返回给调用窗口一个值
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnCancel":
					//取消
					JSUtil.CloseWindow(this);
					break;

			}
		}
		#endregion

		//重置DataGridPRO1控件的内容
		private void miniclass01_Init(object sender, System.EventArgs e)
		{

			//代理DataGridPro1的事件
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DblClicking);//双击事件处理方法	
			// These handlers are attached in the Init phase on every request, before Page_Load and
			// before any postback event is raised, so clicks on a posted-back page reach
			// DblClicking and DataGridPro1_OnSelectionChanged.
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged); //单击事件处理方法,DataGridPro1的内置事件，不是按钮来触发的。

			//Figure Gridding Attributes 
			DataGridPro1.Top=50; DataGridPro1.Height=0; DataGridPro1.Align=DataGridPro.GridAlign.Full;
			
			//Figure Grid Fields Attributes
			String[] columnList={"商品代码", "代码名称"};//SQL语句或存储过在应返回的结果数据集的字段
			// The header and DataField use the same names, which must match the columns returned
			// by the SELECT in Page_Load; the first entry must stay 商品代码 because the click
			// handlers read Cells[0].
			for(int i=0;i<columnList.Length;i++)
			{
				BoundColumn theColumn=new BoundColumn();
				theColumn.HeaderText=columnList[i];
				theColumn.DataField=columnList[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);				
			}
		}
	}
}
