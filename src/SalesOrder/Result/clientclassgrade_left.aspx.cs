/*
 * Lists every distinct year, client ID, product class and currency combination from 销售订单_客户商品 in a
 * grid for the left frame. Selecting a row copies its four values into the Select*Data boxes,
 * passes them as strLeft to the main and below frames, and reloads the top frame with the Toolbar
 * session flag set. An Event=Delete request deletes the rows matching the four posted values,
 * rebinds the grid and blanks the other two frames.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// clientclassgrade_left 的摘要说明。
	/// </summary>
	public class clientclassgrade_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected System.Web.UI.WebControls.TextBox SelectFourthData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened and closed only within Delete; ShowAll reads through DBZenberia instead.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Checks login, binds the grid only on first load, and hooks the selection event on every
		/// request. The Event query is handled before the four boxes are cleared, so Delete still
		/// reads the values posted with this request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ( Session["uid"]==null||Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				this.ShowAll();
			}
			
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//完全响应事件的处理
			//删除记录的处理
			this.EventDealWith();
			SelectFirstData.Text="";SelectSecondData.Text="";
			SelectThirdData.Text="";SelectFourthData.Text="";
		}

		/// <summary>
		/// A missing or unrecognised Event value does nothing.
		/// </summary>
		private void EventDealWith()
		{

			if(Request.QueryString["Event"]!=null)
			{
	
				switch(Request.QueryString["Event"].ToString())
				{

					case "Delete" :
						// Emits script that points this form back at the bare page URL, so later
						// submits no longer carry Event=Delete.
						JSUtil.ExecuteBlock(this,"clientclassgrade_left.action=\"clientclassgrade_left.aspx\"");
						if(this.Delete())
						{
							this.ShowAll();

							// An empty strLeft makes clientclassgrade_main clear its boxes, so the
							// deleted row is no longer shown there.
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].clientclassgrade_main.action=\"clientclassgrade_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientclassgrade_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].clientclassgrade_below.action=\"clientclassgrade_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientclassgrade_below");
						}

						break;
					case "ShowAll" :

						JSUtil.ExecuteBlock(this,"clientclassgrade_left.action=\"clientclassgrade_left.aspx\"");
						this.ShowAll();
						
						break;	
				
				}
			}

		}


	

		/// <summary>
		/// Deletes the rows matching all four values through named parameters. It returns false and
		/// alerts the error text when the command throws. Otherwise it returns true, even when no
		/// row matched, and the connection is closed either way.
		/// </summary>
		private bool Delete()
		{
			SqlCommand cCommand = new SqlCommand();
			cCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			cCommand.CommandText ="delete from 销售订单_客户商品 where  年=@Year and 客户编号=@ClientID and 商品代码=@ProductClass and 货币名称=@Currency";
			cCommand.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			cCommand.Parameters.Add(new SqlParameter("@ClientID",SelectSecondData.Text));
			cCommand.Parameters.Add(new SqlParameter("@ProductClass",SelectThirdData.Text));
			cCommand.Parameters.Add(new SqlParameter("@Currency",SelectFourthData.Text));
			
			try
			{
				cCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,310, null, "删除表“销售订单_客户商品”中记录成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！"+ex.Message);
				return false;
			}
			finally
			{
				this.sqlConnection1.Close();
			}
			
			return true;
		}
		
		private void ShowAll()
		{
			string[] arrSelectFiled = new string[4];

			// These aliases must equal the DataField names set in clientclassgrade_left_Init, or
			// the bound columns find no data. 客户编号 already matches, so it needs no alias.
			arrSelectFiled[0] = "销售订单_客户商品.年  as   年度";
			arrSelectFiled[1] = "销售订单_客户商品.客户编号";
			arrSelectFiled[2] = "销售订单_客户商品.商品代码  as  产品类别";
			arrSelectFiled[3] = "销售订单_客户商品.货币名称  as  币别";

			string strSqlCommand="";
			// GetUpperBound(0) is 3, so the loop appends entries 1 to 3 each after a comma: select
			// distinct f0,f1,f2,f3.
			strSqlCommand="select distinct " + arrSelectFiled[0];
			for(int i=1;i<= arrSelectFiled.GetUpperBound(0);i++)
			{
				strSqlCommand=strSqlCommand + "," + arrSelectFiled[i];
			}

			strSqlCommand += "  from  销售订单_客户商品 order by 销售订单_客户商品.年,销售订单_客户商品.客户编号,销售订单_客户商品.商品代码,销售订单_客户商品.货币名称";

			DBZenberia dbhx_tempLeft = new DBZenberia();

			// The table name passed here is the key used to read the result back from theDataSet.
			dbhx_tempLeft.ExecuteSelectCommand(strSqlCommand,"销售订单_客户商品");

			//调用ShowDataGrid函数显示记录
			this.ShowDataGrid(dbhx_tempLeft.theDataSet.Tables["销售订单_客户商品"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
		
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();

		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{	
			string[] SelectedValue = new string[4];

			// With nothing selected, the boxes are cleared and the other frames are left
			// unchanged.
			if(this.DataGridPro1.SelectedItemCount==0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				SelectFourthData.Text = "";
				return;
			}

			int i= this.DataGridPro1.GetFirstSelectedItemIndex();
			// Read by clientclassgrade_top, which is submitted at the end of this method and
			// enables Edit and Delete when it sees this flag.
			Session.Add("Toolbar","btnEditDelete");
			// Cells are read by position, in the order the columns were added at Init: year,
			// client, product class, currency.
			SelectedValue[0] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			SelectedValue[1] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[1]);
			SelectedValue[2] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[2]);
			SelectedValue[3] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[3]);

			
			SelectFirstData.Text = SelectedValue[0].Trim();
			SelectSecondData.Text = SelectedValue[1].Trim();
			SelectThirdData.Text = SelectedValue[2].Trim();
			SelectFourthData.Text = SelectedValue[3].Trim();
			// The values are joined with ';' and URL-encoded as strLeft; clientclassgrade_main
			// splits them back on ';'.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].clientclassgrade_main.action=\"clientclassgrade_main.aspx?strLeft="+Server.UrlEncode(SelectedValue[0] +";" + SelectedValue[1] +";"+SelectedValue[2] +";"+SelectedValue[3])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientclassgrade_main");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientclassgrade_below.action=\"clientclassgrade_below.aspx?strLeft="+Server.UrlEncode(SelectedValue[0] +";" + SelectedValue[1] +";"+SelectedValue[2] +";"+SelectedValue[3])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientclassgrade_below");
			
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientclassgrade_top");
		}




		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.clientclassgrade_left_Init);

		}
		#endregion

		/// <summary>
		/// Builds the four bound columns at Init, before any DataBind. Each header text is also
		/// used as its data field.
		/// </summary>
		private void clientclassgrade_left_Init(object sender, System.EventArgs e)
		{
			// 在Init事件中产生下面代码
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			string[] strArrColumnsName = new string[4];
			strArrColumnsName[0] ="年度";
			strArrColumnsName[1] ="客户编号";
			strArrColumnsName[2] ="产品类别";
			strArrColumnsName[3] ="币别";

			BoundColumn bc;
			for(int i=0;i<= strArrColumnsName.GetUpperBound(0);i++)
			{
				bc= new BoundColumn();
				bc.HeaderText=strArrColumnsName[i];
				bc.DataField =strArrColumnsName[i];//表中的字段

				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
