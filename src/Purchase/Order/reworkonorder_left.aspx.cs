/*
 * Lists orders in a selectable grid and drives two detail frames from it. A row selection stores
 * the first cell's order number in the SelectData box and reposts both main frames with it as
 * leftkey. Page_Load acts as a dispatcher: it reruns a query whose bounds arrive once through
 * Session and are kept in ViewState, and it acts on a ShowAll or Delete value left in
 * Session["Event"]. All database work goes through one connection field, opened and closed inside
 * each method.
 */
using System;
using System.Data; 
using System.Data.SqlClient; 
using System.Web; 
using System.Web.SessionState; 
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 
using System.Configuration;

using brametra.CustomControl;

namespace brametra.Purchase.Order 
{
	/// <summary>
	/// reworkonorder_left 的摘要说明。
	/// </summary>
	public class reworkonorder_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by ShowAll, ShowQueryResult and Delete; on their normal path each opens it and
		/// closes it before returning, so only one command uses it at a time.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			SqlCommand sqlCommand = new SqlCommand("CG_reworkonorder_left_showall", sqlConnection1);
			sqlCommand.CommandType = CommandType.StoredProcedure;

			sqlCommand.Connection.Open();
			SqlDataReader theReader = sqlCommand.ExecuteReader();

			// The grid is bound straight to the open reader, so it reads all rows before the
			// reader and connection are closed below.
			DataGridPro1.DataSource = theReader;
			DataGridPro1.DataBind();

			theReader.Close();
			sqlCommand.Connection.Close();
		}
		
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, 
			bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Any selection change cancels a pending action.
			Session["Event"] = null;
			if (DataGridPro1.SelectedItemCount == 0) 
			{
				Session.Remove("DataGridSelectionleft");
				return;
			}
			string tempstring;
			int i;

			i = DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 is the first bound column, 采购订单号, so the key passed on is the order number of
			// the first selected row.
			tempstring = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);

			// Kept in SelectData so the next postback can send the key back. Page_Load clears the
			// box, but selection events run after Load, so the value set here is the one rendered.
			SelectData.Text = tempstring.Trim();
			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main1\"].reworkonorder_main1.action=\"reworkonorder_main1.aspx?leftkey={0}\";",tempstring));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].reworkonorder_main1");

			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main2\"].reworkonorder_main2.action=\"reworkonorder_main2.aspx?leftkey={0}\";",tempstring));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].reworkonorder_main2");
		}

		private void ShowQueryResult(string strs1, string strs2)
		{
			SqlCommand sqlCommand = new SqlCommand("CG_reworkonorder_left_query", sqlConnection1);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			// The timeout is raised to 360 seconds for the query procedure.
			sqlCommand.CommandTimeout = 360;

			// Empty bounds become "0": with strs1 "" and strs2 "120", the procedure gets @startnum
			// "0" and @endnum "120". Both are typed as nvarchar of length 9.
			sqlCommand.Parameters.Add("@startnum", SqlDbType.NVarChar,9);
			if(strs1.Equals(""))
				sqlCommand.Parameters["@startnum"].Value = "0";
			else
				sqlCommand.Parameters["@startnum"].Value = strs1;

			sqlCommand.Parameters.Add("@endnum", SqlDbType.NVarChar,9);
			if(strs2.Equals(""))
				sqlCommand.Parameters["@endnum"].Value = "0";
			else
				sqlCommand.Parameters["@endnum"].Value = strs2;

			sqlCommand.Connection.Open();
			SqlDataReader theReader = sqlCommand.ExecuteReader();

			DataGridPro1.DataSource = theReader;
			DataGridPro1.DataBind();

			theReader.Close();
			sqlCommand.Connection.Close();		
		}

		/// <summary>
		/// 删除
		/// </summary>
		private bool Delete(string strs1)
		{
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Both deletes run in one transaction, so rows leave both tables or neither.
			SqlTransaction sqlTransaction = sqlConnection1.BeginTransaction();
			sqlCommand.Transaction = sqlTransaction;

			sqlCommand.Parameters.Add("@orderno", SqlDbType.NVarChar).Value = strs1;
			// Rows of 采购进货_订单子表 are deleted first, then those of 采购进货_订单主表, reusing the same
			// command and @orderno parameter.
			sqlCommand.CommandText = "delete from 采购进货_订单子表 where 采购订单号=@orderno";
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ax)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ax.Message);
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				return false;
			}

			sqlCommand.CommandText = "delete from 采购进货_订单主表 where 采购订单号=@orderno";
			try
			{
				sqlCommand.ExecuteNonQuery();
				sqlTransaction.Commit();

				// The log write follows Commit inside the same try.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,186,null,string.Format("采购订单删除成功！（{0}）",strs1));

			}
			catch(Exception ax)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ax.Message);
				// After Commit the transaction's Connection is null, so if WriteLog throws,
				// Rollback is skipped and false is returned while the deletion stays committed.
				if(sqlTransaction.Connection != null)
					sqlTransaction.Rollback();
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "") 	
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				ShowAll();
			}
			// Query bounds come through Session only once: they are copied to ViewState and
			// cleared, so later postbacks reuse them from ViewState. On a first load this runs
			// after ShowAll, and this later binding is what shows.
			if(Session["myQueryCondition1"] != null && Session["myQueryCondition2"] != null)
			{
				ViewState["myQueryCondition1"] = Session["myQueryCondition1"].ToString();//开始编号
				ViewState["myQueryCondition2"] = Session["myQueryCondition2"].ToString();//截至编号

				Session["myQueryCondition1"] = null;
				Session["myQueryCondition2"] = null;
				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
			}
			
			if(Session["Event"] != null)
			{
				string sessionEvent = Session["Event"].ToString();
				switch (sessionEvent)
				{
					case "ShowAll":
						Session["Event"] = null;
                        // A refresh keeps an active query: stored bounds rerun it, otherwise all
                        // rows are listed.
                        if (ViewState["myQueryCondition1"] != null && ViewState["myQueryCondition2"] != null) 
						{
							ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
						}
						else
						{
							ShowAll();
						}
						break;
					case "Delete":
						Session["Event"] = null;
						// SelectData still holds the key posted back from the earlier selection,
						// because it is only cleared at the end of this method.
						if(Delete(SelectData.Text.ToString().Trim()).Equals(true))
						{
							if(ViewState["myQueryCondition1"] != null && ViewState["myQueryCondition2"] != null) 
							{
								ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
							}
							else
							{
								ShowAll();
							}
							// After a delete, both main frames are reposted with an empty leftkey.
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main1\"].reworkonorder_main1.action=\"reworkonorder_main1.aspx?leftkey=\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].reworkonorder_main1");
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main2\"].reworkonorder_main2.action=\"reworkonorder_main2.aspx?leftkey=\";");
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].reworkonorder_main2");


						}
						break;
					default:
						break;
				}
			}
			// Cleared on every load so a key is not reused by a later event; a selection handler
			// running after Load can set it again.
			SelectData.Text = "";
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
			this.Init += new System.EventHandler(this.reworkonorder_left_Init);
		}
		#endregion

		/// <summary>
		/// Runs at Init, before view state and postback events, so the columns and handlers exist
		/// on every request.
		/// </summary>
		private void reworkonorder_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			string[] arr_strTemp = {"采购订单号","输入日期","状态"};
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i = 0; i <= arr_strTemp.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc = new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText = arr_strTemp[i];
				// DataField equals the header text, so the procedures must return columns with
				// exactly these names.
				bc.DataField = arr_strTemp[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
