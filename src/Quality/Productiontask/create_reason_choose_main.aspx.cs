/*
 * Shows the rows of the reason code table in a single-select grid for a picker made of frames, and
 * reports the picked code to the page in the top frame. Init builds the grid columns and the
 * column list `strs` before Load runs, because every query is built from `strs`. Load checks the
 * login, attaches the grid handlers and reloads the grid on first view or when Session "Event"
 * asks for it. A single click sends the code, or the `{*null*}` marker when nothing is selected,
 * to the top frame's query string. A double click stores the code under Session "thingNumber" and
 * closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// Summary description for create_reason_choose_main.
	/// </summary>
	public class create_reason_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Database column names in display order. They serve as the grid headers and bound fields,
		/// the select list, and the columns searched by ShowSearchResult.
		/// </summary>
		protected string[] strs;
		
		private void ShowDataGrid(DataTable DT)
		{

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Does not return the code directly. It points the top frame's form at its own page with
		/// SelectionNumber in the query string and submits it, so that page can enable or disable
		/// its confirm button.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
	
			string strID;
			int intSelectedIndex;
			intSelectedIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// With nothing selected the `{*null*}` marker is sent instead of an empty value,
			// because the top page ignores an empty SelectionNumber but clears its stored number
			// on the marker.
			if (intSelectedIndex==-1)
			{
				JSUtil.ExecuteBlock(this,
				"parent.frames[\"frame_top\"].create_reason_choose_top.action=\"create_reason_choose_top.aspx?SelectionNumber={*null*}\";\n "
				+" parent.frames[\"frame_top\"].create_reason_choose_top.submit()");
				return;
			}
			strID=DataGridPro1.theDataGrid.Items[intSelectedIndex].Cells[0].Text.ToString();
			
		
			// The code is URL-encoded so characters such as "&" or spaces keep the query string
			// intact.
			JSUtil.ExecuteBlock(this,
				"parent.frames[\"frame_top\"].create_reason_choose_top.action=\"create_reason_choose_top.aspx?SelectionNumber="
				+Server.UrlEncode(strID)+
				"\";\n "
				+" parent.frames[\"frame_top\"].create_reason_choose_top.submit()");
	


	   }
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string strID;
			int intSelectedIndex;
			intSelectedIndex=DataGridPro1.GetFirstSelectedItemIndex();

			strID=DataGridPro1.theDataGrid.Items[intSelectedIndex].Cells[0].Text.ToString();
			// Uses the same Session key that the top page's confirm button fills. The opener then
			// reads the code from "thingNumber" once the window returns "SubmitForm".
			Session.Add("thingNumber",strID);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this); 
		}

		private void ShowAll()
		{
			string strSql;

			// Joins every name in `strs` with commas. With the two names set in Init this gives
			// "Select  原因码,说明  from  基础信息_原因码表".
			strSql="Select  "+strs[0];
			
			for (int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
			strSql=strSql+"  from  基础信息_原因码表 ";

			
			DBZenberia mydb=new DBZenberia();
			mydb.ExecuteSelectCommand(strSql,"基础信息_原因码表");
			ShowDataGrid(mydb.theDataSet.Tables["基础信息_原因码表"]);
	


		}
		private void ShowSearchResult()
		{
			string strSql;

			strSql="Select  "+strs[0];
			
			for (int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
			// Every column is tested with LIKE against Session "EventArg", and the tests are
			// joined with OR. Single quotes are doubled first. For the argument "ab" the filter
			// reads "( 原因码 like '%ab%' or 说明 like '%ab%' )". "EventArg" must be set whenever
			// "Event" is "Search".
			strSql=strSql+"  from 基础信息_原因码表 where  ( "
				+strs[0]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			for (int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+" or  "
					+strs[i]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			}
			strSql=strSql+")";
		
			DBZenberia mydb=new DBZenberia();
			mydb.ExecuteSelectCommand(strSql,"基础信息_原因码表");
			ShowDataGrid(mydb.theDataSet.Tables["基础信息_原因码表"]);

		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Handlers attached in code last only for the current request, so they are attached
			// again on every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new
				brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new
				brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!this.IsPostBack)
			{
				ShowAll();
			}
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Clearing the event keeps a later postback, such as a selection click,
						// from running the query again.
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_reason_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs before Page_Load on every request. The bound columns are added each time so the
		/// grid has them before any rebinding. "80,200" gives one width for each of the two
		/// columns, in order.
		/// </summary>
		private void create_reason_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="80,200";
			if(!IsPostBack)
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			strs=new string[]
					{
						"原因码",
						"说明"
					};

			//显示数据域
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn col;

				col=new BoundColumn();
				col.HeaderText=strs[i];
				col.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(col);				
			}
		}
	}
}
