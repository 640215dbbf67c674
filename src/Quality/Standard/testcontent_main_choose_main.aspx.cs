/*
 * A selection grid that lists 检验内容编号 and 说明 from 质量检验_检验内容. The Init handler fills strs, and strs
 * drives both the grid's bound columns and every SELECT list. Page_Load checks the login, wires
 * the grid events, shows all rows on the first request, and then runs the action named in
 * Session["Event"] ("ShowAll", "Search" or "Filter"), clearing the key afterwards. A single click
 * sends the selected pair to the top frame's form. A double click stores the pair in
 * Session["thingNumber"] and closes the window with the return value "SubmitForm".
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace brametra.Quality.Standard
{
	public class testcontent_main_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// The reader is bound directly, so callers close it only after DataBind returns.
		/// </summary>
		private void ShowDataGrid( SqlDataReader dataReader )
		{
			DataGridPro1.DataSource=dataReader;	
			DataGridPro1.DataBind();	
		}

		//本函数实现单击一次选择相应的编号
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] strNumber= new string[2];
			
			// Multi-selection is off, so the first selected index is the only selection, or -1
			// when there is none.
			int iSelectedRowIndex=DataGridPro1.GetFirstSelectedItemIndex();

			if(iSelectedRowIndex==-1)
			{
				// With no row selected, the top frame receives the marker {*null*} in place of a
				// number.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_main_choose_top.action=\"testcontent_main_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].testcontent_main_choose_top.submit()");
      		    return;
			}

			strNumber[0]=((TableRow)DataGridPro1.theDataGrid.Items[iSelectedRowIndex]).Cells[0].Text;
			strNumber[1]=((TableRow)DataGridPro1.theDataGrid.Items[iSelectedRowIndex]).Cells[1].Text;

			// Both cell texts are joined with ";" and URL-encoded, so A01 and 外观 are sent as the
			// encoded form of A01;外观.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_main_choose_top.action=\"testcontent_main_choose_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber[0]+";"+strNumber[1])+"\";\n parent.frames[\"frame_top\"].testcontent_main_choose_top.submit()");
 		
		
		}

		//本函数实现双击选择相应的编号
		private void DataGridPro1_OnDblClick( ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string[] strNumber= new string[2];

			int iSelectedRowIndex=DataGridPro1.GetFirstSelectedItemIndex();
			strNumber[0]=((TableRow)DataGridPro1.theDataGrid.Items[iSelectedRowIndex]).Cells[0].Text;
			// Empty cells render as "&nbsp;", which is removed here before the values are stored.
			strNumber[0]=strNumber[0].Replace("&nbsp;","");

			strNumber[1]=((TableRow)DataGridPro1.theDataGrid.Items[iSelectedRowIndex]).Cells[1].Text;
			strNumber[1]=strNumber[1].Replace("&nbsp;","");

			// Stores a two-element array of the number and the description.
			Session.Add("thingNumber",strNumber);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);

		
		}
		
		
		private void ShowAll()		
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;

			// With the current strs this gives SELECT 检验内容编号,说明.
			myCommand.CommandText="SELECT "+strs[0];

			for(int i=1;i<=strs.GetUpperBound(0);i++)
			   myCommand.CommandText+=","+strs[i];

			myCommand.CommandText+="  from 质量检验_检验内容";

			sqlConnection1.Open();
			SqlDataReader myDataReader;
			myDataReader=myCommand.ExecuteReader();
			ShowDataGrid(myDataReader);
			myDataReader.Close();
			sqlConnection1.Close();
		}
		private void ShowSearchResult()		
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;

			myCommand.CommandText="SELECT "+strs[0];

			for(int i=1;i<=strs.GetUpperBound(0);i++)
				myCommand.CommandText+=","+strs[i];

			// Builds one "like" test per column, joined by or, with every test sharing the single
			// parameter.
			myCommand.CommandText+="  from 质量检验_检验内容 where  "+strs[0]+" like @EventArg";

			for( int i=1;i<=strs.GetUpperBound(0);i++)
				myCommand.CommandText+="  or "+strs[i]+" like @EventArg";

			// Wrapped in % so a substring matches anywhere; for example, A0 becomes %A0%.
			myCommand.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";

			sqlConnection1.Open();
			SqlDataReader myDataReader;
			myDataReader=myCommand.ExecuteReader();
			ShowDataGrid(myDataReader);
			myDataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()		
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;

			myCommand.CommandText="SELECT "+strs[0];

			for(int i=1;i<=strs.GetUpperBound(0);i++)
				myCommand.CommandText+=","+strs[i];

			// EventArg holds the clause text from the filter dialog; ParameterizeFilter adds its
			// parameters to myCommand and returns the condition text.
			myCommand.CommandText+="  from 质量检验_检验内容 where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myCommand);

			sqlConnection1.Open();
			SqlDataReader myDataReader;
			myDataReader=myCommand.ExecuteReader();
			ShowDataGrid(myDataReader);
			myDataReader.Close();
			sqlConnection1.Close();
		}

	
	
		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// The handlers are attached on every request because delegate subscriptions are not
			// kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);	
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);	
		

			if (!Page.IsPostBack)
			{
				// On a first request with an event pending, this binding is replaced by the
				// event's own binding below.
				ShowAll();
			}
			

		
			// Each handled key is cleared so it runs once; an unrecognised value is left in
			// Session untouched.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
					   ShowAll();
					   Session["Event"]=null;
					  break;
					case "Search":
					 ShowSearchResult();
					 Session["Event"]=null;
					 break;
					case "Filter":
					 ShowFilterResult();
					 Session["Event"]=null;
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
			this.Init += new System.EventHandler(this.testcontent_main_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Column names in display order, assigned in the Init handler before Page_Load uses them.
		/// </summary>
		protected string [] strs;

		private void testcontent_main_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			// Two widths, one for each entry in strs.
			DataGridPro1.szColumnsWidth = "120,200";
			
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			strs=new string[]{"检验内容编号","说明"};

			// The columns are added on every request, postbacks included, so the grid has them
			// before data is bound in Page_Load.
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn att= new BoundColumn();

				att.HeaderText = strs[i];
				att.DataField = strs[i];

				DataGridPro1.theDataGrid.Columns.Add(att);
			}

		}
	}
}
