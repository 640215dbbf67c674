/*
 * Shows the rows of 物料档案_设计分类 (columns 设计分类 and 备注) in a grid for picking one entry. The first
 * load lists every row. Later requests list all rows, or run a LIKE search on the text in Session
 * EventArg, when Session Event is ShowAll or Search, and Event is cleared after use. Selecting a
 * row stores its first cell in Session Selection and resubmits the form in frame_top.
 * Double-clicking stores it as Session ClassID, sets the window's return value and closes the
 * window.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// class_choose_main 的摘要说明。
	/// </summary>
	public class class_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// Column names used both in the select lists and as the grid's bound fields. They are
		/// filled in class_choose_main_Init.
		/// </summary>
		protected string[] strs;
		protected CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection (ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowSearchResult()
		{
			//处理字符串
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText = "SELECT " + strs[0];
			SqlDataReader dataReader;
			
			for( int i = 1; i <= strs.GetUpperBound(0); i++ )
			{
				cmd.CommandText = cmd.CommandText + "," + strs[i];
			}									

			cmd.CommandText = cmd.CommandText + "  from 物料档案_设计分类 where " + strs[0] + " like '%' + @EventArg + '%'";
			for( int i = 1; i <= strs.GetUpperBound(0); i++ )
			{
				cmd.CommandText = cmd.CommandText + "  or " + strs[i] + " like '%' + @EventArg + '%'";
			}
			// Session EventArg must be set, since calling ToString on a missing value throws.
			cmd.Parameters.Add( new SqlParameter( "@EventArg", Session["EventArg"].ToString() ) );
			sqlConnection1.Open();
			dataReader = cmd.ExecuteReader();
			ShowDataGrid( dataReader );
			dataReader.Close();
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// Binds straight from the open reader, so callers must call it before closing the reader
		/// and the connection.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();				   
		}
		
		private void ShowAll()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText = "SELECT " + strs[0];
			SqlDataReader dataReader;
			for( int i = 1; i <= strs.GetUpperBound(0); i++ )
			{
				cmd.CommandText = cmd.CommandText + "," + strs[i];
			}									
			cmd.CommandText = cmd.CommandText + "  from 物料档案_设计分类 ";
			sqlConnection1.Open();
			dataReader = cmd.ExecuteReader();
			ShowDataGrid( dataReader );
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex )
		{
			// -1 means no row is selected. Selection is then cleared, but the top frame's form is
			// still resubmitted.
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			if( iRow == -1 )
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm( this, "parent.frames[\"frame_top\"].class_choose_top" );
				return;
			}
			else
			{
				string strValue = DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text;
				// Empty grid cells render as &nbsp;, which is removed so an empty cell gives "".
				strValue = strValue.Replace("&nbsp;","");
				Session.Add( "Selection", strValue );
				JSUtil.SubmitForm( this, "parent.frames[\"frame_top\"].class_choose_top" );
			}
		}

		private void DataGridPro1_OnDblClick( ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex )
		{	
			// Uses the first selected row, not the double-clicked index passed in.
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();	
		
			string strValue = DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text;
			strValue = strValue.Replace("&nbsp;","");
			Session.Add( "ClassID", strValue );

			JSUtil.ExecuteBlock( this, "window.returnValue=\"SubmitForm\"" );
			JSUtil.CloseWindow( this );
		}
	    
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// Handlers are attached on every request, because each request gets a new page
			// instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler (this.DataGridPro1_OnDblClick);

			if( this.Page.IsPostBack==false )
			{							
				ShowAll();
			}

			
			// Event is cleared after use so a later postback does not repeat the listing. On a
			// first load with ShowAll set, the rows are queried twice.
			if( Session["Event"] != null )
			{
				switch( Session["Event"].ToString() )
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.class_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Load on every request. It adds one bound column per strs entry, and sets
		/// Align only on the first load.
		/// </summary>
		private void class_choose_main_Init(object sender, EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth = "60,180";
			if( this.Page.IsPostBack==false )
			{					
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			strs = new string[2];
			strs[0] = "设计分类";
			strs[1] = "备注";
			
			for( int i = 0; i <= strs.GetUpperBound(0); i++ )
			{
				BoundColumn Bc = new BoundColumn();
				Bc.HeaderText = strs[i];
				Bc.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add( Bc );
			}
		}
	}
}
