/*
 * Lists purchase orders in a grid, filled by stored procedures with either every order or an
 * order-number range, and lets the user select or delete one. Selecting a row stores its order
 * number in SelectData and re-submits the forms in two sibling frames with that number as leftkey.
 * Page_Load checks the login and loads all orders on the first request. It then reruns a range
 * query handed over through Session and acts once on a Session "Event" value: "ShowAll" refreshes
 * the grid, and "Delete" removes the order held in SelectData and clears both frames.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Security.Cryptography;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.ReportSource;
	using CrystalDecisions.Shared;
	using brametra.CustomControl;	

	public class lockonorder_left : System.Web.UI.Page
	{
		protected TextBox SelectData;
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance, shared by all methods; each method opens it and closes
		/// it again before returning.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//-------总覽---------
		private void ShowAll()
		{
			SqlCommand ShowAll = new SqlCommand("CG_lockonorder_left_showall",sqlConnection1);
			ShowAll.CommandType = CommandType.StoredProcedure;
			ShowAll.Connection.Open();
			// The reader is bound directly, so DataBind must consume it before it and the
			// connection are closed.
			SqlDataReader dr = ShowAll.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			ShowAll.Connection.Close();
		}
		private void DataGridPro1_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string ls_vou;
			//--设置Session("Event")的原因是，由get到post时，先触发get后触发post
			//--再从get或post中为Session("Event")赋值时，如果不设置为null先
			//--为null的话，可能会造成混乱
			Session["Event"] = null;

			// With nothing selected, only the stored selection key is dropped; both frames keep
			// their current content.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelectionleft");
			}
			else
			{
				// Only the first selected row is used. Cell 0 is the order-number column, the
				// first column built in lockonorder_left_Init.
				int li_first = DataGridPro1.GetFirstSelectedItemIndex();
				System.Web.UI.WebControls.DataGridItem dgi = DataGridPro1.theDataGrid.Items[li_first];
				
				ls_vou=DataGridPro1.GetCellValue(dgi.Cells[0]);
				SelectData.Text = ls_vou.Trim();
				
				// The URL gets the untrimmed cell value, while SelectData above gets the trimmed
				// one.
				JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main1\"].lockonorder_main1.action=\"lockonorder_main1.aspx?leftkey={0}\";",ls_vou)); 
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].lockonorder_main1");

				JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main2\"].lockonorder_main2.action=\"lockonorder_main2.aspx?leftkey={0}\";",ls_vou)); 
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].lockonorder_main2");
			}
		}
		//------查询-------

		private void ShowQueryResult(string strs1, string strs2)
		{
			SqlDataReader dr;
			SqlCommand ShowQueryResult = new SqlCommand("CG_lockonorder_left_query",sqlConnection1);
			ShowQueryResult.CommandType = CommandType.StoredProcedure;
			// The timeout is 360 seconds, compared with the 30-second default used by ShowAll.
			ShowQueryResult.CommandTimeout=360;

			ShowQueryResult.Parameters.Add("@startnum",SqlDbType.VarChar,9);
			// An empty bound is sent as "0". For example, ("", "120") sends @startnum "0" and
			// @endnum "120". Both parameters are VarChar(9), so longer text is cut to nine
			// characters.
			if(strs1.Equals(""))
			{
				ShowQueryResult.Parameters["@startnum"].Value ="0";
			}
			else
			{
				ShowQueryResult.Parameters["@startnum"].Value=strs1;
			}

			ShowQueryResult.Parameters.Add("@endnum",SqlDbType.VarChar,9);
			if(strs2.Equals(""))
			{
				ShowQueryResult.Parameters["@endnum"].Value ="0";
			}
			else
			{
				ShowQueryResult.Parameters["@endnum"].Value=strs2;
			}

			ShowQueryResult.Connection.Open();
			dr = ShowQueryResult.ExecuteReader() ;

			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			ShowQueryResult.Connection.Close();
		}
		
		private bool Delete(string strs1)
		{
			//---创建Command
			SqlCommand Command = new SqlCommand();

			//---连接数据库
			Command.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Both deletes share one transaction, so an order is removed with all of its lines or
			// not at all.
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			Command.Transaction = tran;

			// Detail lines go first, then the header row with the same order number.
			Command.CommandText ="delete from 采购进货_订单子表 where 采购订单号=@orderno";
			Command.Parameters.Add(new SqlParameter("@orderno", strs1));
			try
			{
				Command.ExecuteNonQuery();
			}
			catch(System.Exception err)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！"+err.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return false;
			}

			// Reuses the command and its @orderno parameter, so only the text changes. If this
			// step fails, the transaction is rolled back, so the lines stay.
			Command.CommandText ="delete from 采购进货_订单主表 where 采购订单号=@orderno";
			try
			{
				Command.ExecuteNonQuery();
				tran.Commit();
			}
			catch(System.Exception err)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！"+err.Message);
				// The transaction's Connection is null once it has completed, so Rollback is only
				// tried while it is still active.
				if(tran.Connection != null) tran.Rollback();
				sqlConnection1.Close();
				return false;
			}

			// The log entry is written only after both deletes are committed. An exception
			// raised while logging does not change the result of the completed delete.
			try
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,Convert.ToInt32("186"),null,string.Format("采购订单删除成功！（{0}）",strs1));
			}
			catch(System.Exception)
			{
			}

			sqlConnection1.Close();
			return true;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id in the session, the request is sent to the login page and no data
			// is loaded.
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				ShowAll();
			}

			if(Session["myQueryCondition1"] !=null && Session["myQueryCondition2"] !=null) //--由主档画面过来
			{

				// The conditions are moved into ViewState and removed from Session. They apply
				// once on arrival but still drive the later refreshes after ShowAll and Delete on
				// this page.
				ViewState["myQueryCondition1"] =Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"] =Session["myQueryCondition2"].ToString();

				Session["myQueryCondition1"] =null;
				Session["myQueryCondition2"] =null;

				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
			}

			// Each branch clears Session["Event"] first, so the action runs only once.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{    
					case "ShowAll":
						Session["Event"] =  null;
						if(ViewState["myQueryCondition1"] !=null && ViewState["myQueryCondition2"] != null)
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						break;
					case "Delete":
						Session["Event"] =  null;

						// SelectData holds the order number set when a row was last selected; the
						// grid is refreshed only if the delete succeeded.
						if(Delete(SelectData.Text.ToString().Trim()).Equals(true))
						{
							if(ViewState["myQueryCondition1"] !=null && ViewState["myQueryCondition2"] != null)
							{
								ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
							}
							else
							{
								ShowAll();
							}
	
							// An empty leftkey re-submits both frames without an order, so they no
							// longer show the deleted one.
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main1\"].lockonorder_main1.action=\"lockonorder_main1.aspx?leftkey=\";"); 
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].lockonorder_main1");

							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].lockonorder_main2.action=\"lockonorder_main2.aspx?leftkey=\";"); 
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].lockonorder_main2");
						}
						break;
				}
			}

			// Cleared on every load, so a stale order number is never reused by a later Delete.
			SelectData.Text="";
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
			this.Init += new System.EventHandler(this.lockonorder_left_Init);

		}
		#endregion


		/// <summary>
		/// Wires the grid events and builds three bound columns on every request. Each DataField
		/// equals its header, so both stored procedures must return columns with exactly these
		/// names.
		/// </summary>
		private void lockonorder_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			BoundColumn Col;
			string[] strParam3 = {"采购订单号", "输入日期", "状态"};
			
			DataGridPro1.Align  = DataGridPro.GridAlign.Full;

			// GetUpperBound(0) is 2 here, so i runs 0, 1, 2 and one column is added for each name.
			for (int i=0; i<=strParam3.GetUpperBound(0); i++)
			{
				Col = new BoundColumn();
				Col.HeaderText=strParam3[i];
				Col.DataField=strParam3[i];
				DataGridPro1.theDataGrid.Columns.Add(Col);
			}
		}
	}
}
