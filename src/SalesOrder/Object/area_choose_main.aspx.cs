/*
 * Lists region categories (code and name) in a single-selection grid so the user can pick one. On
 * the first load it shows all categories; on later requests Session["Event"] can ask for the full
 * list again or for a search on Session["EventArg"], and the event is cleared after it is handled.
 * A single click stores the chosen code in Session["Selection"] and resubmits the top frame's
 * form. A double click stores it in Session["AreaID"], sets the window's returnValue and closes
 * the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// area_choose_main 的摘要说明。
	/// </summary>
	public class area_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll and ShowSearchResult, and each of them opens it and closes it after
		/// binding.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Column names set up in area_choose_main_Init, used both as the grid's bound fields and
		/// as the columns the search queries.
		/// </summary>
		protected string[] strs;


		protected brametra.CustomControl.DataGridPro DataGridPro1;



		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}


			// Grid event handlers are attached again on every request, because delegates do not
			// survive between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//for double click event dealing----
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			//to optimize the speed ,this page should be loaded only once
			if (!Page.IsPostBack)
			{
				ShowAll();
			}

			// The event is reset to null after handling, so each requested ShowAll or Search runs
			// only once.
			if (Session["Event"]!=null)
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
				}
			}
			

		}

		#region -----ShowSearchResult--------
		private void ShowSearchResult()
		{
			SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			myCommand.CommandText="SELECT "+strs[0];
			for (int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+strs[i];
			}
			myCommand.CommandText=myCommand.CommandText+"  from 基础信息_地区分类 where "+strs[0]+" like @EventArg";
			for (int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+"  or "+strs[i]+" like @EventArg";
			}
			myCommand.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));

			this.sqlConnection1.Open();
			SqlDataReader dataReader=myCommand.ExecuteReader();
			
			// The grid must bind before the reader is closed, because it reads its rows directly
			// from the open reader.
			ShowDataGrid(dataReader);	
			dataReader.Close();
			this.sqlConnection1.Close();	
		}

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		#endregion

		

		#region-----------ShowAll-------
		/// <summary>
		/// Lists every category ordered by code.
		/// </summary>
		private void ShowAll()
		{			

			SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			myCommand.CommandText="SELECT 分类编号 , 地区名称 FROM 基础信息_地区分类 ORDER BY 分类编号";
			

			this.sqlConnection1.Open();
			SqlDataReader dataReader=myCommand.ExecuteReader();
			
			ShowDataGrid(dataReader);	
			dataReader.Close();
			this.sqlConnection1.Close();	
		}
		#endregion

		#region--------DataGrid的属性-----
		
		//our method for handle the selectionChanging event of our DataGridPro
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strTableID;
			// Returns -1 when nothing is selected; the selection is then cleared and the top frame
			// is still resubmitted so it can react.
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex(); //get first selected row index
			if (iIndex==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].area_choose_top");
				return;
			}

			strTableID=((DataGridItem)DataGridPro1.theDataGrid.Items[iIndex]).Cells[0].Text;
			// Removes &nbsp;, which appears in place of empty cell text, so that an empty cell
			// gives an empty code.
			strTableID=strTableID.Replace("&nbsp;","");

		
			Session.Add("Selection",strTableID);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].area_choose_top");
		}
	

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string strTableID;
			// The grid allows only one row to be selected, and this handler uses the first
			// selected row rather than the clicked row index.
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex(); 
		
			strTableID=((DataGridItem)DataGridPro1.theDataGrid.Items[iIndex]).Cells[0].Text;
			strTableID=strTableID.Replace("&nbsp;","");
			
			Session.Add("AreaID",strTableID);

			// Sets returnValue to "SubmitForm" before closing the window, so the page that opened
			// it can tell that a region was chosen.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init +=new EventHandler(area_choose_main_Init);
		}


		#endregion



		/// <summary>
		/// Runs during Init, before Page_Load. It sets single selection, column widths of 60 and
		/// 180, and full width, then adds one bound column for each of the code and name fields.
		/// </summary>
		private void area_choose_main_Init(object sender, EventArgs e)
		{
			//allow multiselect=false
			DataGridPro1.bAllowMultiSelection=false;
			//column widths
			DataGridPro1.szColumnsWidth="60,180";
			//allign to the full window
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;



			strs=new string[2]{"分类编号","地区名称"};
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn column=new BoundColumn();
				column.HeaderText=strs[i];
				column.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(column);		//把栏目添到gird中
			}
		}



	}
}
