/*
 * Lists the number prefixes of group PUR that the current user may use, with current number,
 * description and end number. Init defines the four bound columns. Load lists all rows on the
 * first request, then handles Session Event: "ShowAll" queries again and "Search" filters the
 * table cached in ViewState. A double-click stores the row's prefix as strPrefixID, sets
 * returnValue to 'SubmitForm' and closes the parent window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	public class purchase_pre_main : System.Web.UI.Page
	{
		#region   DataMember 
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion
	
		#region  	void prefix_choose_main_Init(object sender, System.EventArgs e)
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			#region  定义数据源的列
			// These names must match the columns that ShowAll selects, because DataField binds by
			// name.
			string[]    aColumnNames = new string[4] { "前缀" , "当前编号" , "说明" , "结束编号"};
			int                                           i;
			BoundColumn                             boundColumn;

			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			for (i = 0 ; i <= aColumnNames.GetUpperBound(0) ; i++)
			{
				boundColumn   = new BoundColumn();
				boundColumn.HeaderText = aColumnNames[i];
				boundColumn.DataField  = aColumnNames[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			#endregion
		}
		#endregion

		#region  	void ShowAll()
		private void ShowAll()
		{
			string[]    aShowFields;
			string      sPrefixID = null;			

			SqlDataReader   dreader;

			SqlCommand  cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;

			DataSet     objDataSet    = new DataSet();
			DataTable   dtbl;
			SqlDataAdapter    objDataAdapter    = new SqlDataAdapter();
			objDataAdapter.SelectCommand  = cmd;


			// Closing an already closed SqlConnection is allowed, so Close then Open always leaves
			// it newly open.
			sqlConnection1.Close();
			sqlConnection1.Open();

			int nTotalRecords = 0;
			cmd.CommandText   = "select  前缀  from  系统数据_单据用户  where  组别='PUR'" + 
				"and 用户帐号=@uid";
			cmd.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
			dreader = cmd.ExecuteReader();
			while (dreader.Read())
			{
				if (nTotalRecords == 0)
				{
					sPrefixID = dreader[0].ToString().Trim();
				}
				else
				{
					sPrefixID = sPrefixID + "," + dreader[0].ToString().Trim();
				}
				nTotalRecords = nTotalRecords + 1;
			}
			dreader.Close();
			// Clearing the uid parameter lets the same command carry the prefix parameters next.
			cmd.Parameters.Clear();

			sqlConnection1.Close();

			string   sPrefixIDAuthorize;
			int      i;
			int      j;

			if (sPrefixID != null)
			{
				string[] sPrefixIDList = sPrefixID.Split(new char[]{','});
				sPrefixIDAuthorize = " 前缀= @Prefix0" ;
				cmd.Parameters.Add(new SqlParameter("@Prefix0", sPrefixIDList[0]));
				for( j=1;j<=sPrefixIDList.GetUpperBound(0);j++)
				{
					sPrefixIDAuthorize = sPrefixIDAuthorize + " or 前缀=@Prefix" + j.ToString() ;
					cmd.Parameters.Add(new SqlParameter("@Prefix" + j.ToString(), sPrefixIDList[j]));
				}
			}
			else
			{
				return ;
			}

			aShowFields = new string[]{  "前缀" , "当前编号" , "说明" , "结束编号"};
			cmd.CommandText  = "select " + aShowFields[0] ;
			for ( i = 1 ; i<=aShowFields.GetUpperBound(0) ; i++)
			{
				cmd.CommandText = cmd.CommandText + "," + aShowFields[i];
			}
			cmd.CommandText   += string.Format(" from 系统数据_单据编号 where {0}",sPrefixIDAuthorize);

			sqlConnection1.Close();
			sqlConnection1.Open();

			// The adapter's SelectCommand is cmd, so Fill runs the prefix query with the
			// parameters that are still attached.
			objDataAdapter.Fill(objDataSet);
			dtbl = objDataSet.Tables[0];

			sqlConnection1.Close();
			
			DataGridPro1.DataSource             = dtbl;
			DataGridPro1.DataBind();

			// The table is kept in ViewState so that Search can filter it on postback without
			// another query.
			this.ViewState.Add("tblShowBom",dtbl);
		}
		#endregion
		#region  	void DataGridPro1_OnDblClick( ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex )
		/// <summary>
		/// Cell 0 of the double-clicked row is 前缀, the first bound column. It is stored as
		/// strPrefixID before the script closes the window.
		/// </summary>
		private void DataGridPro1_OnDblClick( ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex )
		{
			int   iRowIndex = iMouseDblClickedRowIndex;
			string sPrefixID = ((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[0].Text.Trim().ToString();
			Session.Add("strPrefixID",sPrefixID);
			

			string strScript;
		
            strScript  = "";
            strScript += "window.returnValue='SubmitForm';\n";
            strScript += "window.parent.close()";
            JSUtil.ExecuteStartup(this, strScript);
					
			return ;
		}
		#endregion	

		#region  	void ShowSearchResult()
		/// <summary>
		/// This filters a copy of the cached table, so ViewState keeps every row. A row stays if
		/// any of its columns contains EventArg. dt1 is the same object as dt, so after a removal i
		/// is stepped back to test the row that moved up; for example, rows A01 and B02 searched
		/// for "B" drop A01 and keep B02.
		/// </summary>
		void ShowSearchResult()
		{
			if (this.ViewState["tblShowBom"] == null)
				return ;
			DataTable dt             = ((DataTable)this.ViewState["tblShowBom"]).Copy();
			DataTable dt1            = dt;
			string SearchCriterion   = null;
			bool   bFind             = false;

			if (Session["EventArg"] !=null)
				SearchCriterion = Session["EventArg"].ToString();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				bFind   = false;
				for(int j=0;j<dt.Columns.Count;j++)
				{
					if (dt.Rows[i][j].ToString().IndexOf(SearchCriterion) != -1)
					{
						bFind = true;
						break;
					}
				}
				if (!bFind)
				{
					dt1.Rows.RemoveAt(i);
					i -- ;
				}
			}
			
			DataGridPro1.DataSource                 = dt1;
			DataGridPro1.DataBind();
		}
		#endregion	


		#region  	void Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region   权限部分
			if(Session["uid"] == null  || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion			
			// The double-click handler is attached on every request so it is present for
			// postbacks.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if ( ! IsPostBack )
			{
				DataGridPro1.szColumnsWidth     = "60,80,180,80";
				ShowAll();				
			}
			
	
			
			// Each handled Event is cleared so it runs once. Any other value is left in session.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case  "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case  "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					default:
						break;
				}
				return ;			
			}

		}
		#endregion
		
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
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion

		#region variables
		/// <summary>
		/// ShowAll closes this connection after each of its steps.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
	}
}
