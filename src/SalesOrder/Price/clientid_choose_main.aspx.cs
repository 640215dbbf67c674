/*
 * Lists customers with their department name in a grid for picking one. The query result is cached
 * in ViewState so a search filters that copy in memory instead of querying again. The top frame
 * signals "ShowAll" or "Search" through Session["Event"] and passes the search text in
 * Session["EventArg"]; each event is handled once and then cleared. Double-clicking a row stores
 * its code and short name in Session["strClientID"] and closes the dialog.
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

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// clientid_choose_main 的摘要说明。
	/// </summary>
	public class clientid_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			// The alias names the department column 分管部门, the same DataField that the grid column
			// added in Init binds to.
			string[]  strzShowFields= {"客户编号","客户名称","客户简称","基础信息_部门编号.部门名称 as 分管部门","地区编号"};
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			SqlDataAdapter myAdapter = new SqlDataAdapter();
			myAdapter.SelectCommand = myCommand;
			DataSet myDataSet = new DataSet();

			//挂起datatable以便提交
			DataTable myTable;

			myCommand.CommandText="select " + strzShowFields[0];
			for (int i = 1; i<= strzShowFields.GetUpperBound(0); i++)
			{                
				myCommand.CommandText =  myCommand.CommandText + "," + strzShowFields[i];
			}
			// The inner join leaves out customers whose department code has no match in 基础信息_部门编号.
			myCommand.CommandText += " FROM 基础信息_客户档案 INNER JOIN " + 
				" 基础信息_部门编号 ON" + 
				" 基础信息_客户档案.分管部门 = 基础信息_部门编号.部门编号 " + 
				" ";
			
			sqlConnection1.Close();
			sqlConnection1.Open();
			myAdapter.Fill(myDataSet);
			myTable = myDataSet.Tables[0];
			sqlConnection1.Close();
			
			DataGridPro1.DataSource  = myTable;
			DataGridPro1.DataBind();
			
			// The full result is kept under "tblShowBom" for ShowSearchResult.
			this.ViewState.Add("tblShowBom",myTable);
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int i;

			i = iMouseDblClickedRowIndex;
			
				
			// Joins column 0 (code) and column 2 (short name) with " . " between them.
			string strClientID = DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim().ToString()
				+ " . " + DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim().ToString();
			Session.Add("strClientID",strClientID);

			string strSubmitJava;

			//返回值标记为submitform,便于区分
			strSubmitJava= "";
			strSubmitJava = strSubmitJava + "window.returnValue='SubmitForm';\n";
			strSubmitJava = strSubmitJava + "window.parent.close()";

			JSUtil.ExecuteStartup(this,strSubmitJava);
		}

		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;

			DataTable  myTable;
			// A copy is filtered, so the cached table keeps all rows for the next search.
			myTable=((DataTable)this.ViewState["tblShowBom"]).Copy();

			string szFilterValue=null;
			if (Session["EventArg"]!=null)
			{
				szFilterValue=Session["EventArg"].ToString();
			}

			bool bContainFilterValue=false;

			// A row stays if any column's text contains the search text. The j-- after RemoveAt
			// re-checks the row that moved into position j.
			for(int j=0;j<myTable.Rows.Count;j++) 
			{ 
				bContainFilterValue=false;

				for(int i=0;i<myTable.Columns.Count;i++)
				{ 
					if(myTable.Rows[j][i].ToString().IndexOf(szFilterValue)!=-1)
					{
						bContainFilterValue=true;
						break;
					}
				}

				if(bContainFilterValue==false)
				{
					myTable.Rows.RemoveAt(j); 
					j--; 
				} 
			}

			DataGridPro1.DataSource=myTable;
			DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Attached on every request, postbacks included, so double-clicks are handled.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!IsPostBack)
			{ 
				string szColumnsWidth;
				
				szColumnsWidth = "100,150,100,80,100";
				
				DataGridPro1.szColumnsWidth = szColumnsWidth;
				
				ShowAll();

			}

			// The event is set to null after handling, so it does not run again on the next load.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
				}
			}
	    }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(clientid_choose_main_Init);

		}
		#endregion

		private void clientid_choose_main_Init(object sender, EventArgs e)
		{

			string[]  strzShowFields= {"客户编号","客户名称","客户简称","分管部门","地区编号"};

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Only one row can be selected at a time.
			DataGridPro1.bAllowMultiSelection = false;

			for(int i=0; i <= strzShowFields.GetUpperBound(0); i++)
			{
				BoundColumn myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = strzShowFields[i];
				myBoundColumn.DataField = strzShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
