/*
 * Shows the rows of one quality-inspection table in a single-select grid inside a frameset so the
 * user can pick one row. The Init handler rebuilds the grid's bound columns from
 * Session["ShowFields"], seeding two default columns on the first request. Page_Load checks login
 * and wires the grid events. On the first request it lists all rows; on a postback it runs the
 * query named by Session["Event"] and then clears that key. A single click resubmits the top
 * frame's form with the chosen key and description, while a double click stores them in
 * Session["thingNumber"] and closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
public class teststandard_main_choose_main : System.Web.UI.Page
{
  protected brametra.CustomControl.DataGridPro DataGridPro1;

	/// <summary>
	/// The three query methods share this one connection, and each opens and closes it around a
	/// single reader.
	/// </summary>
	protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	/// <summary>
	/// Each query method reloads this from Session["ShowFields"], so the SELECT list uses the same
	/// column names, in the same order, as the bound columns built at Init.
	/// </summary>
	protected string[] strs;

	/// <summary>
	/// This must run while the reader is still open, because DataBind reads the rows through it;
	/// callers close the reader only afterwards.
	/// </summary>
	private void ShowDataGrid(System.Data.SqlClient.SqlDataReader	dreader )
	{
	 		
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();

	}



	/// <summary>
	/// Runs on a single click; with multi-selection turned off at Init, the first selected index is
	/// the only selected row.
	/// </summary>
	private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection , int iMouseClickedRowIndex)
	{
 		string[] selectNumber=new string[2] ;
		int iSelectedRow;

		iSelectedRow =DataGridPro1.GetFirstSelectedItemIndex();

		// -1 means no row is selected, so the top frame is resubmitted with the literal marker
		// {*null*} in place of a value.
		if ( iSelectedRow == -1)
		{
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].teststandard_main_choose_top.action=\"teststandard_main_choose_top.aspx?SelectionNumber={*null*}\";\n"+
			" parent.frames[\"frame_top\"].teststandard_main_choose_top.submit()");
			return;
		}
		

		selectNumber[0] =((DataGridItem)DataGridPro1.theDataGrid.Items[iSelectedRow]).Cells[0].Text;
		// An empty cell renders as "&nbsp;", so it is stripped from the description; column 0 is
		// passed as it is.
		selectNumber[1] =((DataGridItem)DataGridPro1.theDataGrid.Items[iSelectedRow]).Cells[1].Text.Replace("&nbsp;","");

		// Example: key "A1" and description "x y" become "A1;x y", which Server.UrlEncode turns
		// into "A1%3bx+y" in the query string.
		JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].teststandard_main_choose_top.action=\"teststandard_main_choose_top.aspx?SelectionNumber="
			+Server.UrlEncode(selectNumber[0] + ";" +selectNumber[1]) + "\";\n"+
			" parent.frames[\"frame_top\"].teststandard_main_choose_top.submit()");

	}

	/// <summary>
	/// Runs on a double click; it takes both cells of the selected row, strips "&amp;nbsp;" from
	/// each, and ends the dialog.
	/// </summary>
	private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex ,int iMouseDblClickedColumnIndex)
	{
		string [] selectNumber=new string[2] ;
		int iSelectedRow;
		
        iSelectedRow =DataGridPro1.GetFirstSelectedItemIndex();

        selectNumber[0] =((DataGridItem)DataGridPro1.theDataGrid.Items[iSelectedRow]).Cells[0].Text;
		selectNumber[0] =selectNumber[0].Replace("&nbsp;","");
        selectNumber[1] =((DataGridItem)DataGridPro1.theDataGrid.Items[iSelectedRow]).Cells[1].Text;
		selectNumber[1] =selectNumber[1].Replace("&nbsp;","");

		// The two-element array stays in the session under "thingNumber" after this window closes.
		Session.Add("thingNumber",selectNumber);

		// A window opened with showModalDialog hands this returnValue back to its opener, which
		// receives "SubmitForm".
		JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
		JSUtil.CloseWindow(this);

	}

	/// <summary>
	/// Lists the distinct rows over all shown fields, with no condition and no ordering.
	/// </summary>
	private void ShowAll()
	{
 		SqlCommand mycommand = new SqlCommand();
		mycommand.Connection = sqlConnection1;

		if(Session["ShowFields"]==null)
		{	JSUtil.Alert(this,"显示字段为空！");
			return;
		}


		strs=(string[])Session["ShowFields"];
		

		mycommand.CommandText ="SELECT distinct  质量检验_检验水平." + strs[0];

		// GetUpperBound(0) is the last index, so this loop appends strs[1] through the end after
		// the first field; with the two defaults, both columns are selected.
		for(int i=1 ;i<=strs.GetUpperBound(0) ;i++)
		{
			mycommand.CommandText = mycommand.CommandText + ",质量检验_检验水平." + strs[i];
		}
		mycommand.CommandText = mycommand.CommandText + " from  质量检验_检验水平";

		sqlConnection1.Open();

		SqlDataReader	dreader = mycommand.ExecuteReader();
		ShowDataGrid(dreader);
		dreader.Close();
		sqlConnection1.Close();
	}

	private void ShowSearchResult()
	{
 		SqlCommand mycommand = new SqlCommand();
		mycommand.Connection = sqlConnection1;

		if(Session["ShowFields"]==null)
		{	JSUtil.Alert(this,"显示字段为空！");
			return;
		}


		strs=(string[])Session["ShowFields"];
		
	
		mycommand.CommandText ="SELECT distinct 质量检验_检验水平." + strs[0];

		for(int i=1 ;i<=strs.GetUpperBound(0) ;i++)
		{
			mycommand.CommandText = mycommand.CommandText + ",质量检验_检验水平." + strs[i];
		}

		mycommand.CommandText = mycommand.CommandText + " from 质量检验_检验水平";


		// Every shown field is tested against the same @EventArg pattern and joined with OR, so a
		// row matches if any column contains the text.
		mycommand.CommandText = mycommand.CommandText + " where 质量检验_检验水平." + strs[0] + " like @EventArg " ;

		for(int i=1 ;i<=strs.GetUpperBound(0) ;i++)
		{
			mycommand.CommandText = mycommand.CommandText + " or 质量检验_检验水平." + strs[i] + " like @EventArg " ;
		}

		// Wrapping the text in % makes LIKE match substrings; for example, "12" becomes "%12%".
		mycommand.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));


		// The order clause is applied only when OrderField is present in the session.
		if(Session["OrderField"]!=null)
		{
			mycommand.CommandText += " order by "+Session["OrderField"].ToString();
		}

		
		sqlConnection1.Open();

		SqlDataReader	dreader = mycommand.ExecuteReader();
		ShowDataGrid(dreader);
		dreader.Close();
		sqlConnection1.Close();
	}
	
	private void ShowFilterResult()
	{
 		SqlCommand mycommand = new SqlCommand();
		mycommand.Connection = sqlConnection1;


		if(Session["ShowFields"]==null)
		{	JSUtil.Alert(this,"显示字段为空！");
			return;
		}


		strs=(string[])Session["ShowFields"];
		

		mycommand.CommandText ="SELECT distinct 质量检验_检验水平." + strs[0];

		for(int i=1 ;i<=strs.GetUpperBound(0) ;i++)
		{
			mycommand.CommandText = mycommand.CommandText + ",质量检验_检验水平." + strs[i];
		}


		mycommand.CommandText = mycommand.CommandText + " from 质量检验_检验水平";
		
		// DBUtil.ParameterizeFilter is given the command so it can attach parameters, and the text
		// it returns follows the table-name prefix.
		mycommand.CommandText = mycommand.CommandText + "  where 质量检验_检验水平. " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), mycommand) ;
		


		if(Session["OrderField"]!=null)
		{
			mycommand.CommandText += " order by "+Session["OrderField"].ToString();
		}

		sqlConnection1.Open();

		SqlDataReader	dreader = mycommand.ExecuteReader();
		ShowDataGrid(dreader);
		dreader.Close();
		sqlConnection1.Close();
	}

	private void Page_Load(object sender, System.EventArgs e)
	{
		// 在此处放置用户代码以初始化页面
		if (Session["uid"] == null || Session["uid"].ToString() == "") 
		{
			// Response.End stops the rest of the request, so no handlers are wired and no query
			// runs for users who are not logged in.
			Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx") ;
			Response.End () ;
			return;
		}

		// Event handlers are not kept across postbacks, so they are attached again on every
		// request.
		DataGridPro1.functionSelectedIndexChangedEventHandler +=
			new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
		DataGridPro1.OnDblClick +=
			new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);



		if (!IsPostBack) 
		{
	 		ShowAll();	
 		}
		else
		{
			if(Session["Event"] != null )
			{
				
				// Event is cleared after each handled case, so a later postback such as a grid
				// click does not run the query again.
				switch(Session["Event"].ToString() )
				{
		 
					case "ShowAll"://点击"恢复"按钮时

				
						ShowAll();
						Session["Event"]=null;

	 					break ; 

					case "Search"://点击"搜索"按钮时
						
						ShowSearchResult();
						Session["Event"]=null;
						break ; 
						

					case "Filter"://点击"过滤"按钮时
						
						ShowFilterResult();
						Session["Event"]=null;
						break ; 


				}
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

		this.ID = "teststandard_main_choose_main";
		this.Load += new System.EventHandler(this.Page_Load);
		this.Init += new System.EventHandler(this.teststandard_main_choose_main_Init);

	}
	#endregion

	/// <summary>
	/// Init runs before Load, so the columns added here are in place before any data binding takes
	/// place.
	/// </summary>
	private void teststandard_main_choose_main_Init(object sender, System.EventArgs e)
	{
		DataGridPro1.functionSelectedIndexChangedEventHandler +=
			new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
		
		DataGridPro1.bAllowMultiSelection = false;
		

		if (!IsPostBack) 
		{
			// The column settings are reset on every first request, which discards values left in
			// the session from earlier use.
			Session.Remove("AllFields");
			Session.Remove("ShowFields");
			Session.Remove("OrderField");
			Session.Remove("NoOrderFields");

 			strs= new string[2] ;
			strs[0]="检验水平编号";
    		strs[1]="说明";
			Session.Add("AllFields",strs);
			Session.Add("ShowFields",strs);
			Session.Add("NoOrderFields","");

			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// These two widths match the two default columns.
			DataGridPro1.szColumnsWidth="100,160";

		}
			

		// Runs on every request, so a change to ShowFields in the session changes the grid's
		// columns on the next request.
		strs=(string[])Session["ShowFields"];	

		System.Web.UI.WebControls.BoundColumn MyBCol;
		for(int i=0; i<=strs.GetUpperBound(0); i++)
		{
			MyBCol=new System.Web.UI.WebControls.BoundColumn();
			// The header and the DataField are both the raw column name, which matches the names
			// the SELECT builds from the same array.
			MyBCol.HeaderText=strs[i];
			MyBCol.DataField=strs[i];
			DataGridPro1.theDataGrid.Columns.Add(MyBCol);
		}
		
		

	}
}
}
