/*
 * Serves a left-frame list that shows ten columns in a DataGridPro grid, filled either by
 * CG_lockplan2_left_showall or by CG_lockplan2_left_query with a number range. Page_Load requires
 * a logged-in Session["uid"], shows all rows on the first visit and applies query conditions
 * passed in myQueryCondition1 and 2. It then handles the Session["Event"] values "ShowAll" and
 * "Update", and Update first writes a new quantity with UpdateNum. Selecting a row packs its cells
 * into Session["lockplan2_leftkey"] and submits the form in frame_main.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockplan2_left 的摘要说明。
	/// </summary>
	public class lockplan2_left : System.Web.UI.Page
	{
		/// <summary>
		/// This connection is shared by ShowAll, ShowQueryResult and UpdateNum, and each of them
		/// opens and closes it within its own call.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region//Tool Function

		/// <summary>
		/// The grid binds straight to the reader, so DataBind must finish before the reader and
		/// connection are closed.
		/// </summary>
		private void ShowAll()
		{
			SqlDataReader sqldr;
			
			SqlCommand lockplanCommand = new SqlCommand("CG_lockplan2_left_showall", sqlConnection1);
			lockplanCommand.CommandType = CommandType.StoredProcedure;
			
			lockplanCommand.Connection.Open();
			sqldr = lockplanCommand.ExecuteReader();

			DataGridPro1.DataSource = sqldr;
			DataGridPro1.DataBind();

			sqldr.Close();
			lockplanCommand.Connection.Close();
		}
 
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}
		/// <summary>
		/// Session["Event"] is cleared even when nothing is selected. Only the first selected row
		/// is used.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"]=null;	
			if(DataGridPro1.SelectedItemCount == 0)
			{
				return;
			}
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			// The array order differs from the grid column order. For example, [1] takes cell 5
			// (warehouse) and [2] takes cell 4 (the due date), and indexes 0 to 7 follow the order
			// of UpdateNum's WHERE parameters.
			string[] mylockplankey1 = new String[10];
			mylockplankey1[0]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.ToString().Trim();
			mylockplankey1[1]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Text.ToString().Trim();
			mylockplankey1[2]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text.ToString().Trim();
			mylockplankey1[3]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Text.ToString().Trim();
			mylockplankey1[4]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.ToString().Trim();
			mylockplankey1[5]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text.ToString().Trim();
			mylockplankey1[6]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[7].Text.ToString().Trim();
			mylockplankey1[7]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[8].Text.ToString().Trim();
			mylockplankey1[8]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text.ToString().Trim();
			mylockplankey1[9]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[9].Text.ToString().Trim();

			Session.Add("lockplan2_leftkey",mylockplankey1);
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].lockplan2_main.action=\"lockplan2_main.aspx\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan2_main");
		}
		
		/// <summary>
		/// A blank bound is sent as "0", the same as in ShowAll's callers. Values go to
		/// NVarChar(20) parameters.
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2)
		{
					
			SqlDataReader sqldr;
			
			SqlCommand cmd = new SqlCommand("CG_lockplan2_left_query", sqlConnection1);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandTimeout = 360;

			cmd.Parameters.Add("@startnum",SqlDbType.NVarChar,20);
			if(strs1.Equals(""))
			{
				cmd.Parameters["@startnum"].Value = "0";
			}
			else
			{
				cmd.Parameters["@startnum"].Value = strs1;
			}

			cmd.Parameters.Add("@endnum",SqlDbType.NVarChar,20);
			if(strs2.Equals(""))
			{	
				cmd.Parameters["@endnum"].Value = "0";
			}
			else
			{
				cmd.Parameters["@endnum"].Value = strs2;
			}

			cmd.Connection.Open();
			sqldr = cmd.ExecuteReader();
			
			DataGridPro1.DataSource = sqldr;
			DataGridPro1.DataBind();

			sqldr.Close();
			cmd.Connection.Close();
			
		}
	
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a uid the request is redirected to PleaseLogin.aspx. Response.End stops it
			// there, so nothing below runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!IsPostBack)//关键，否则不是第一次进来的话，会丢失状态
			{
				ShowAll();
			}	
			
			// The conditions move from Session into ViewState and are then cleared from Session.
			// Later ShowAll or Update postbacks rerun the same query, while a new query only
			// arrives through Session. On a first visit with conditions set, ShowAll runs and this
			// query then rebinds the grid.
			if(Session["myQueryCondition1"] != null && Session["myQueryCondition2"] != null)
			{
				this.ViewState["myQueryCondition1"] = Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"] = Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"] = null;
				Session["myQueryCondition2"] = null;

				ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// Refreshes the grid and keeps the current query if ViewState holds one.
					case "ShowAll":
						Session["Event"]=null;
						
						if(this.ViewState["myQueryCondition1"] != null && this.ViewState["myQueryCondition2"] != null)
						{
							ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						break;
					// Event is cleared first. float.Parse and the array cast throw if mycrdqty or
					// myupdatedata is missing or malformed. UpdateNum's result is ignored, so the
					// grid refreshes even after a failed update.
					case "Update":
						Session["Event"]=null;
						UpdateNum(float.Parse(Session["mycrdqty"].ToString()),(string[])Session["myupdatedata"]);
						Session["mycrdqty"]=null;
						Session["myupdatedata"]=null;
						if(this.ViewState["myQueryCondition1"] != null && this.ViewState["myQueryCondition2"] != null)
						{
							ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						break;
					default:
						break;
				}	
				
			}
		

		}
		
		/// <summary>
		/// Sets the revised planned quantity in 计划管理_供需主表 on rows whose eight key columns equal
		/// myarray[0..7], bound as NVarChar. On failure it alerts and returns false, closing the
		/// connection on both paths; an exception from Open is not caught.
		/// </summary>
		private bool UpdateNum(float x,string[] myarray)
		{
			SqlCommand mycmd = new SqlCommand();
			mycmd.Connection= sqlConnection1;
			mycmd.CommandText = "update 计划管理_供需主表 set 修改计划量=@qty  WHERE (物料编号 = @material) AND (仓库编号 = @warehouse) AND (供需日期 =@date) AND (优先级别 = @priority) AND (预测单号 = @forecastno) AND (预测行号 = @forecastrow) AND (审核单号 = @auditno) AND (审核行号 = @auditrow)";
			mycmd.Parameters.Add("@qty",SqlDbType.Real).Value = x;
			mycmd.Parameters.Add("@material",SqlDbType.NVarChar).Value = myarray[0];
			mycmd.Parameters.Add("@warehouse",SqlDbType.NVarChar).Value = myarray[1];
			mycmd.Parameters.Add("@date",SqlDbType.NVarChar).Value = myarray[2];
			mycmd.Parameters.Add("@priority",SqlDbType.NVarChar).Value = myarray[3];
			mycmd.Parameters.Add("@forecastno",SqlDbType.NVarChar).Value = myarray[4];
			mycmd.Parameters.Add("@forecastrow",SqlDbType.NVarChar).Value = myarray[5];
			mycmd.Parameters.Add("@auditno",SqlDbType.NVarChar).Value = myarray[6];
			mycmd.Parameters.Add("@auditrow",SqlDbType.NVarChar).Value = myarray[7];
			sqlConnection1.Open();	
			try
			{
				mycmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();	
			return true;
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
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.lockplan2_left_Init);

		}
		#endregion

		/// <summary>
		/// Hooks the grid handlers and builds the columns on every request; dynamically added
		/// BoundColumns must be rebuilt each time. Each DataField equals its caption, so the
		/// procedures must return columns with exactly these names. This caption order fixes the
		/// cell indexes used in DataGridPro1_OnSelectionChanged.
		/// </summary>
		private void lockplan2_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			BoundColumn bc1;
			string[] mycolcaption_1 = {"物料编号","销售订单号码","行号","未规划数量","预交日期","仓库编号","优先级别","审核单号","审核行号","低位代码"}; 
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0;i<=mycolcaption_1.GetUpperBound(0);i++)
			{
				bc1=new BoundColumn();
				bc1.HeaderText = mycolcaption_1[i];
				bc1.DataField=mycolcaption_1[i];
				DataGridPro1.theDataGrid.Columns.Add(bc1);				
			}
		}
	}
}
