/*
 * Lists rows of 基础信息_客户档案 in a single-select grid for a pick dialog and passes the picked row's
 * first-column value on through session. The first view shows every row. On later loads Page_Load
 * reads Session["Event"], set by other frames, then either shows all rows again or runs a LIKE
 * search over every listed column, and clears the key. A single click stores the value under
 * "Selection" and resubmits the top frame so it can enable its confirm button. A double click
 * stores it under "ClientID" and closes the dialog.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Web.UI;
	
	public class client_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// Column names filled in client_choose_main_Init. They serve as both the grid's DataFields
		/// and the SELECT list, so index 0 is the column read back from Cells[0] on selection.
		/// </summary>
		protected string [] strs ;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by ShowAll and ShowSearchResult; each opens it, binds the grid and closes it
		/// within one call.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 函数
		private void ShowSearchResult()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;	
			myCommand.CommandText="SELECT " + strs[0];

			// GetUpperBound(0) is the last index, so indexes 1 to 4 are appended after the first
			// column.
			for(int i=1;i<= strs.GetUpperBound(0);i++)
				myCommand.CommandText=myCommand.CommandText+","+strs[i];
			myCommand.CommandText=myCommand.CommandText+"  from 基础信息_客户档案 where "+strs[0]+" like @EventArg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
				myCommand.CommandText=myCommand.CommandText+"  or "+strs[i]+" like @EventArg";
			// One parameter serves every OR clause, so the search text is bound only once.
			myCommand.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));

			sqlConnection1.Open();
			SqlDataReader dataReader;
			dataReader=myCommand.ExecuteReader();
			// The grid reads from the open reader during DataBind, so the reader and connection
			// are closed only after binding returns.
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
			
		}
		
			private void ShowDataGrid(SqlDataReader dataReader)
			{
				DataGridPro1.DataSource=dataReader;
				DataGridPro1.DataBind();
			}

			/// <summary>
			/// Same column list as the search but with no WHERE clause; used on the first view and
			/// for the "ShowAll" event.
			/// </summary>
			private void ShowAll()
			{
				SqlCommand myCommand=new SqlCommand();
				myCommand.Connection=sqlConnection1;	
				myCommand.CommandText="SELECT " + strs[0];

				for(int i=1;i<=strs.GetUpperBound(0);i++)
					myCommand.CommandText=myCommand.CommandText+","+strs[i];
				myCommand.CommandText=myCommand.CommandText+ "  from 基础信息_客户档案 ";

				sqlConnection1.Open();
				SqlDataReader dataReader;
				dataReader=myCommand.ExecuteReader();
				ShowDataGrid(dataReader);
				dataReader.Close();
				sqlConnection1.Close();
			}
			#endregion
		#region 事件
		/// <summary>
		/// With nothing selected (index -1), "Selection" is cleared. Either way the top frame's
		/// form is resubmitted, and its Page_Load enables or disables the confirm button from that
		/// session value.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strTemp;

			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if (-1 == iIndex)
			{
				Session["Selection"]=null;				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].client_choose_top");
				return;
			}
			strTemp=(DataGridPro1.theDataGrid.Items[iIndex].Cells[0]).Text;
			// An empty bound cell renders as "&nbsp;", which is removed so an empty cell gives "".
			strTemp=strTemp.Replace("&nbsp;","");
			Session.Add("Selection",strTemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].client_choose_top");
		}

		/// <summary>
		/// Uses the first selected row rather than the clicked row index. It sets
		/// window.returnValue to "SubmitForm" before closing, which is the same result the top
		/// frame's confirm button gives.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string strTemp;

		    int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
		    strTemp=(DataGridPro1.theDataGrid.Items[iIndex].Cells[0]).Text;
			strTemp=strTemp.Replace("&nbsp;","");
			Session.Add("ClientID",strTemp);
			
		    //将代码写到客户端
		    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
		    JSUtil.CloseWindow(this);
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Handlers on the control do not survive between requests, so they are attached on
			// every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if(!this.Page.IsPostBack)
			{
				ShowAll();
			}
			//事件处理
			if( Session["Event"] != null )
			{
				// Each handled event is set to null so a later postback of this frame does not
				// repeat it. Unknown values stay in session untouched.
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
					
					default:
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
			this.Init +=new EventHandler(client_choose_main_Init);
		}

		/// <summary>
		/// Runs during Init because InitializeComponent subscribes it inside OnInit before
		/// base.OnInit raises the event. The columns are rebuilt on every request this early,
		/// before view state and posted data are restored to the grid.
		/// </summary>
		private void client_choose_main_Init(object sender, EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection=false;
			this.DataGridPro1.szColumnsWidth="60,180";
			this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			strs=new string[5];
			strs[0]="客户编号";
			strs[1]="客户名称";
			strs[2]="客户简称";
			strs[3]="分管部门";
			strs[4]="状态";
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = strs[i];
				column.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
		#endregion
	}
}
