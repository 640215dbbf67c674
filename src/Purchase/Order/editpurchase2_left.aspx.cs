/*
 * Lists records in a DataGridPro grid with twelve columns built at init. The first request shows
 * the full list. Query criteria left in Session move into ViewState, so later refreshes keep
 * filtering by them. A Session["Event"] of ShowAll or Update triggers a refresh, and Update first
 * writes a new quantity through UpdateNum. Selecting a row stores ten of its cell values in
 * Session and submits the main-frame form.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// Summary description for editpurchase2_left.
	/// </summary>
	public class editpurchase2_left : System.Web.UI.Page
	{	
		/// <summary>
		/// This one connection is shared by the reads and writes below; each method opens and
		/// closes it itself.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected DataGridPro DataGridPro1;

		/// <summary>
		/// Binds the open reader straight to the grid, so the reader must stay open until DataBind
		/// finishes, and only then is the connection closed.
		/// </summary>
		private void ShowAll()
		{
			SqlDataReader dr;
			SqlCommand mysqlcmd = new SqlCommand("CG_editpurchase2_showall",sqlConnection1);
			
			mysqlcmd.CommandType = CommandType.StoredProcedure;

			mysqlcmd.Connection.Open();
			dr = mysqlcmd.ExecuteReader();
			DataGridPro1.DataSource = dr;
			DataGridPro1.DataBind();
			dr.Close();
			mysqlcmd.Connection.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{				
		}

		/// <summary>
		/// Clears Session["Event"] even when nothing is selected. Only the first selected row is
		/// used.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"] = null;
			if(DataGridPro1.SelectedItemCount == 0)
			{
				return;
			}

			int iSelectedIndex;
			iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			string[] mykeys = new string[10];
			// Cell indices follow the column order built in editpurchase2_left_Init. Slots 0 to 7
			// take 物料编号, 仓库编号, 供需日期, 优先级别, 销售订单号, 行号, 审核单号 and 审核行号, which match @key0 to @key7 in
			// UpdateNum. Slot 8 holds 低位代码 and slot 9 holds 未规划数量.
			mykeys[0]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0].Text.ToString().Trim();
			mykeys[1]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[6].Text.ToString().Trim();
			mykeys[2]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[7].Text.ToString().Trim();
			mykeys[3]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[8].Text.ToString().Trim();
			mykeys[4]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[1].Text.ToString().Trim();
			mykeys[5]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[2].Text.ToString().Trim();
			mykeys[6]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[9].Text.ToString().Trim();
			mykeys[7]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[10].Text.ToString().Trim();
			mykeys[8]= DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[11].Text.ToString().Trim();
			mykeys[9] = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[3].Text.ToString().Trim();

			Session.Add("editpurchase2_leftkey",mykeys);

			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].editpurchase2_main.action=\"editpurchase2_main.aspx\";");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].editpurchase2_main");				
		}

		private void ShowQueryResult(string strs1, string strs2)
		{
			SqlDataReader dr;

			SqlCommand mysqlcmd = new SqlCommand("CG_editpurchase2_query",sqlConnection1);
			mysqlcmd.CommandType = CommandType.StoredProcedure;
			mysqlcmd.CommandTimeout = 360;
			mysqlcmd.Parameters.Add("@num1",SqlDbType.NVarChar,20);
			if (strs1.Equals(""))
			{
				mysqlcmd.Parameters["@num1"].Value ="0";
			}
			else
			{
				mysqlcmd.Parameters["@num1"].Value = strs1;
			}

			mysqlcmd.Parameters.Add("@num2",SqlDbType.NVarChar,20);		
			if (strs2.Equals(""))
			{
				mysqlcmd.Parameters["@num2"].Value ="0";
			}
			else
			{
				mysqlcmd.Parameters["@num2"].Value = strs2;
			}
			
			mysqlcmd.Connection.Open();
			dr = mysqlcmd.ExecuteReader();
			DataGridPro1.DataSource = dr;
			DataGridPro1.DataBind();
			dr.Close();
			mysqlcmd.Connection.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Users without a uid in Session are sent to the login page before any data is read.
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");                 
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				ShowAll();
			}

			// The criteria are copied into ViewState and removed from Session. A new query is then
			// applied once, and later postbacks still reuse it.
			if (Session["myQueryCondition1"] != null && Session["myQueryCondition2"] != null)
			{
				ViewState["myQueryCondition1"] = Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"] = Session["myQueryCondition2"].ToString();
			
				Session["myQueryCondition1"] = null;
				Session["myQueryCondition2"] =null;

				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
			}


			// Each handled event clears Session["Event"] first, so one event is acted on once; an
			// unknown value is left in place.
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"] = null;
						if (ViewState["myQueryCondition1"] != null && ViewState["myQueryCondition2"] != null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						break;
					case "Update":
						Session["Event"] = null;
						// Expects Session["mycrdqty"] to hold text that float.Parse accepts and
						// Session["myupdatedata"] to hold a string array of at least eight keys.
						// The result of UpdateNum is not checked, and the grid is refreshed either
						// way.
						UpdateNum(float.Parse(Session["mycrdqty"].ToString()),(string[])Session["myupdatedata"]);
						Session["mycrdqty"] = null;
						Session["myupdatedata"] = null;
						if (ViewState["myQueryCondition1"] != null && ViewState["myQueryCondition2"] != null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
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
		/// Sets 修改计划量 to x on rows that match all eight keys, with a null key sent as "". A failure
		/// shows the error text in an alert, closes the connection and returns false.
		/// </summary>
		private bool UpdateNum(float x, string[] myarray)
		{
			SqlCommand sqlcmd = new System.Data.SqlClient.SqlCommand();
			sqlcmd.Connection = sqlConnection1;
				
		
			sqlcmd.CommandText = "update 计划管理_供需主表 set 修改计划量=@qty  WHERE (物料编号 = @key0) AND (仓库编号 = @key1) AND (供需日期 =@key2) AND (优先级别 = @key3) AND (预测单号 = @key4) AND (预测行号 = @key5) AND (审核单号 = @key6) AND (审核行号 = @key7)";
			sqlcmd.Parameters.Add("@qty",SqlDbType.Real).Value = x;
			for(int i=0;i<8;i++)
			{
				sqlcmd.Parameters.Add("@key"+i.ToString(),SqlDbType.NVarChar).Value = myarray[i] == null ? "" : myarray[i];
			}
		
			
			sqlConnection1.Open();
			try
			{
				sqlcmd.ExecuteNonQuery();			
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return false;
			}
			
			sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// Uses the same eight-key match as UpdateNum but deletes the matching rows. The connection
		/// is opened before the command is built.
		/// </summary>
		private bool DeleteRow(string[] myarray)
		{
			SqlCommand sqlcmd = new System.Data.SqlClient.SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			
			sqlConnection1.Open();
		
			sqlcmd.CommandText = "DELETE FROM 计划管理_供需主表 WHERE (物料编号 = @key0) AND (仓库编号 = @key1) AND (供需日期 =@key2) AND (优先级别 = @key3) AND (预测单号 = @key4) AND (预测行号 = @key5) AND (审核单号 = @key6) AND (审核行号 = @key7)";
			for(int i=0;i<8;i++)
			{
				sqlcmd.Parameters.Add("@key"+i.ToString(),SqlDbType.NVarChar).Value = myarray[i] == null ? "" : myarray[i];
			}
		
			try
			{
				sqlcmd.ExecuteNonQuery();			
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return false;
			}
			
			sqlConnection1.Close();
			return true;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(editpurchase2_left_Init);
		}
		#endregion

		/// <summary>
		/// Runs at init, so the columns exist before any binding. Each header and data field uses
		/// the column name, and this order fixes the cell indices read in
		/// DataGridPro1_OnSelectionChanged.
		/// </summary>
		private void editpurchase2_left_Init(object sender, EventArgs e)
		{
			this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			BoundColumn mybdc; 
			string[] mybuycolumn={"物料编号","销售订单号","行号","未规划数量","预交日期","计划员","仓库编号",
									 "供需日期","优先级别","审核单号","审核行号","低位代码"};
			
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0;i<= mybuycolumn.GetUpperBound(0);i++)
			{
				mybdc = new BoundColumn();
				mybdc.HeaderText = mybuycolumn[i];
				mybdc.DataField = mybuycolumn[i];
				DataGridPro1.theDataGrid.Columns.Add(mybdc);
			}
			// Sets a fixed grid width of 1100 so that all twelve columns have room.
			DataGridPro1.theDataGrid.Width = 1100;
		}
	}
}
