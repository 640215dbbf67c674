/*
 * Lists orders in a selectable grid and keeps the detail frames in step with the selected row.
 * Page_Load checks the login, fills the grid with all rows or with a remembered query, and then
 * carries out any action queued in Session["Event"]. Selecting a row stores its key in the
 * SelectData box and posts both main frames with that key. Deleting removes the order's detail
 * rows and then its master row in one transaction.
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
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	public class reworkorder_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	

		/// <summary>
		/// Binds straight to an open reader, so the connection must stay open until DataBind
		/// finishes and is closed only afterwards.
		/// </summary>
		private void ShowAll()
		{   
			SqlCommand myCommand = new SqlCommand("CG_reworkorder_left_showall",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Connection.Open();
			SqlDataReader dr = myCommand.ExecuteReader();
			DataGridPro1.DataSource = dr;
			DataGridPro1.DataBind();
			dr.Close();
			myCommand.Connection.Close();
		}


		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}


		/// <summary>
		/// Any selection clears a queued action so it cannot run against the newly chosen row.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			Session["Event"]=null;
			if (this.DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelectionleft");
				return;
			}
			int iItemRowIndex;
			String strkey;
			iItemRowIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 holds the order number, because Init adds that column first.
			strkey=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iItemRowIndex].Cells[0]);
		
			// SelectData carries the key to the next postback, where a Delete reads it.
			SelectData.Text=strkey.Trim();
			JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main1\"].reworkorder_main1.action=\"reworkorder_main1.aspx?leftkey={0}\";",strkey));     
		    JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].reworkorder_main1");	
			JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main2\"].reworkorder_main2.action=\"reworkorder_main2.aspx?leftkey={0}\";",strkey));     
		    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].reworkorder_main2");	
		}
		private void ShowQueryResult(string strs1,string strs2)
		{   
			SqlCommand myCommand = new SqlCommand("CG_reworkorder_left_query",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.CommandTimeout=360;
			myCommand.Parameters.Add("@startnum",System.Data.SqlDbType.NVarChar,9);
			// Empty bounds are sent as "0", the same way the query dialog probes for rows.
			if(strs1.Equals(""))
			{	myCommand.Parameters["@startnum"].Value="0";}
			else
			{   myCommand.Parameters["@startnum"].Value=strs1;}
			myCommand.Parameters.Add("@endnum",System.Data.SqlDbType.NVarChar,9);
			if(strs2.Equals(""))
			{	myCommand.Parameters["@endnum"].Value="0";}
			else
			{   myCommand.Parameters["@endnum"].Value=strs2;}
			myCommand.Connection.Open();
			SqlDataReader dr = myCommand.ExecuteReader();
			DataGridPro1.DataSource = dr;
			DataGridPro1.DataBind();
			dr.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// Runs both deletes in one transaction: detail rows go first, then the master row. A
		/// failure in either step rolls back, shows an alert and returns false.
		/// </summary>
		private bool Delete(string strs1)
		{
			System.Data.SqlClient.SqlCommand cmdDelDetail = new System.Data.SqlClient.SqlCommand();
			cmdDelDetail.Connection=sqlConnection1;
			cmdDelDetail.Parameters.Add("@ordernum",System.Data.SqlDbType.NVarChar).Value=strs1;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlTransaction tranDel = sqlConnection1.BeginTransaction();
			cmdDelDetail.Transaction=tranDel;
			//删除订单子表
			cmdDelDetail.CommandText="delete from 采购进货_订单子表 where 采购订单号=@ordernum";
			try
			{
				cmdDelDetail.ExecuteNonQuery();
			}
			catch(Exception e1)
			{
				tranDel.Rollback();
				JSUtil.Alert(this, "更新数据库出错，请重新再试！"+e1.Message);
				sqlConnection1.Close();
				return false;
			}
			//删除订单主表
			cmdDelDetail.CommandText="delete from 采购进货_订单主表 where 采购订单号=@ordernum";
			try
			{
				cmdDelDetail.ExecuteNonQuery();
				//记入log
				brametra.DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,186,null,"采购订单删除成功！（"+strs1+"）");
				tranDel.Commit();
			}
			catch(Exception e)
			{
				tranDel.Rollback();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty user ID sends the request to the login page before any data
			// access happens.
			if(Session["uid"] == null ||Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				ShowAll();
			}
			// Query conditions are moved from Session into ViewState, so they are applied only
			// once from Session but stay with this page across later postbacks.
			if(Session["myQueryCondition1"] != null && Session["myQueryCondition2"] != null)
			{
				
				this.ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				//从查询页面返回后
				ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
			}
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"]=null;
						// Refresh uses the remembered query if there is one and otherwise shows
						// all rows. For example, after a query for orders "1" to "5", a ShowAll
						// event keeps that filtered range.
						if(this.ViewState["myQueryCondition1"] != null && this.ViewState["myQueryCondition2"] != null)
						{
							ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
						}
						else
						{	ShowAll();}
						break;
					case "Delete":
						Session["Event"]=null;
						// Reads SelectData here, before it is cleared at the end of Page_Load.
						if(Delete(SelectData.Text.ToString().Trim()).Equals(true))
						{
							if(this.ViewState["myQueryCondition1"] != null && this.ViewState["myQueryCondition2"] != null)
							{
								ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),this.ViewState["myQueryCondition2"].ToString());
							}
							else
							{	ShowAll();}
							// After a delete, both detail frames are posted with an empty key so
							// they no longer show the removed order.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].reworkorder_main1.action=\"reworkorder_main1.aspx?leftkey=\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].reworkorder_main1");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main2\"].reworkorder_main2.action=\"reworkorder_main2.aspx?leftkey=\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].reworkorder_main2");
						}
						break;
					default:
						break;
				}
			}
			// Clearing the key on every load means a Delete event is acted on only if a row was
			// selected in the page that was posted.
			SelectData.Text="";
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
			this.Init += new System.EventHandler(this.reworkorder_left_Init);

		}
		#endregion
        
		
        private void reworkorder_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			System.Web.UI.WebControls.BoundColumn boundcolumn1;
			// Each name is used as both the header text and the data field, so the stored
			// procedures must return columns with exactly these names.
			string[] strArrayDataGrid = new string[]{"采购订单号","输入日期","状态"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i =0;i <=strArrayDataGrid.GetUpperBound(0);i++)
			{
				boundcolumn1 = new System.Web.UI.WebControls.BoundColumn();
				boundcolumn1.HeaderText = strArrayDataGrid[i];
				boundcolumn1.DataField = strArrayDataGrid[i];
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn1);
			}
		}
	}
}
