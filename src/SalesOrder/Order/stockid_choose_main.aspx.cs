/*
 * Lists the rows of table 仓储库存_仓库编号 in a DataGridPro grid and lets the user pick one warehouse by
 * double-clicking it. The Init handler adds three bound columns on every request. Page_Load checks
 * the login, loads all rows on the first request, then acts on Session["Event"]: "ShowAll" reloads
 * and "Search" narrows the table kept in ViewState under "tblShowBom". A double-click stores
 * "code.name" in Session["strStockID"], sets the opener's return value to "SubmitForm" and closes
 * the parent window.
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

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// storeid_choose_main 的摘要说明。
	/// </summary>
	public class stockid_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			string[] strFieldName;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;

			DataSet ds = new DataSet();
			DataTable dt;
			SqlDataAdapter sda = new SqlDataAdapter();
			sda.SelectCommand = cmd;

			strFieldName = new string[3];
			strFieldName[0] = "仓库编号";
			strFieldName[1] = "仓库名称";
			strFieldName[2] = "负责人";
		

			// The select list reuses the grid's three DataField names, giving "select
			// 仓库编号,仓库名称,负责人 from  仓储库存_仓库编号". A field added here also needs a matching column in
			// stockid_choose_main_Init.
			cmd.CommandText = "select " + strFieldName[0];
			for(int i=1; i<=strFieldName.GetUpperBound(0); i++)
			{
				cmd.CommandText = cmd.CommandText + "," + strFieldName[i];
			}
			
			cmd.CommandText += " from  仓储库存_仓库编号  ";
			// Closing first means Open does not throw when an earlier step left the shared
			// connection open; Close on a closed connection does nothing.
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			sda.Fill(ds);
			dt = ds.Tables[0];	
			this.sqlConnection1.Close();	
			this.DataGridPro1.DataSource = dt;
			this.DataGridPro1.DataBind();
			// Keeping the table in ViewState lets a later "Search" postback filter it without
			// querying again.
			this.ViewState.Add("tblShowBom", dt);
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iMouseDblClickedRowIndexPrivate;
			string strStoreIDPrivate;
			iMouseDblClickedRowIndexPrivate = iMouseDblClickedRowIndex;
			// Cells 0 and 1 are the code and name columns, so a row holding "01" and "Main" is
			// stored as "01.Main".
			strStoreIDPrivate = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndexPrivate].Cells[0].Text.Trim().ToString() + "." + this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndexPrivate].Cells[1].Text.Trim().ToString();
			Session.Add("strStockID", strStoreIDPrivate);
			string script = "";
			script += "window.returnValue='SubmitForm';\n";
			script += "window.parent.close()";

			JSUtil.ExecuteStartup(this,script);
		}

		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;

			DataTable dtShowBomSearch = (DataTable)this.ViewState["tblShowBom"];
			string strToSearch=null;
			bool bIsToDelete=false;
			
			if(Session["EventArg"]!=null)
			{
				strToSearch = Session["EventArg"].ToString();
			}

			// A row is kept only if the text of some column contains the search string. The flag
			// becomes true at the first match, and rows without a match are removed from the table
			// object read from ViewState.
			for(int Row=0; Row<dtShowBomSearch.Rows.Count; Row ++)
			{				
				bIsToDelete = false;

				for(int j=0; j<dtShowBomSearch.Columns.Count; j++)
				{
					if (dtShowBomSearch.Rows[Row][j].ToString().IndexOf(strToSearch) != -1) 
					{
						bIsToDelete = true;
							break;
					}
				}

				if (bIsToDelete==false)
				{
					dtShowBomSearch.Rows.RemoveAt(Row);
					// RemoveAt shifts later rows up by one, so stepping back makes the next pass
					// test the row that moved into this slot. For example, with rows 0 to 2,
					// removing row 1 moves the old row 2 to index 1, which is tested next.
					Row--;
				}
			}

			this.DataGridPro1.DataSource = dtShowBomSearch;
			this.DataGridPro1.DataBind();
		}

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	
			// Event subscriptions are not kept between requests, so the double-click handler is
			// attached on every load, including postbacks.
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,150,200";
				this.ShowAll();
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						// Clearing the key keeps the same action from running again on the next
						// postback.
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
				}
			}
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
			this.Init += new System.EventHandler(this.stockid_choose_main_Init);

		}
		#endregion

		private void stockid_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] strFieldName;
			strFieldName = new string[3];
			strFieldName[0] = "仓库编号";
			strFieldName[1] = "仓库名称";
			strFieldName[2] = "负责人";
	
			System.Web.UI.WebControls.BoundColumn myBoundColumn;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			// Each column uses one name as both its header and its DataField, so it binds to the
			// result column of the same name from ShowAll. Because this runs in Init, the columns
			// exist before Load binds data on every request.
			for(int i=0;i<=strFieldName.GetUpperBound(0);i++)
			{
				myBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				myBoundColumn.HeaderText = strFieldName[i];
				myBoundColumn.DataField = strFieldName[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
