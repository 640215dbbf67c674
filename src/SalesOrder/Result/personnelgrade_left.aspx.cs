/*
 * Lists the distinct year and salesperson pairs from the analysis table, joined to employee names,
 * in a selectable grid, and drives the sibling main, below and top frames from that list.
 * Selecting a row copies the year and salesperson code into SelectFirstData and SelectSecondData
 * and submits the other frames with strLeft set to "year;code". An Event query value of Delete
 * removes every row for the stored pair, rebinds the grid and submits main and below with an empty
 * strLeft. An Event value of ShowAll only rebinds. Each request first needs a non-empty uid in
 * session, or it is sent to the login page.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Data ; 
	using System.Configuration ; 
	using System.Data.SqlClient ; 
	using System.Web.UI ; 
	using System.Web.UI.WebControls ;
	using brametra.CustomControl ; 

	/// <summary>
	/// personnelgrade_left 的摘要说明。
	/// </summary>
	public class personnelgrade_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		/// <summary>
		/// Built from the app setting for each page instance. In the shown code only Delete opens
		/// it.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);		

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid counts as not logged in.
			if (Session ["uid"] == null || Session ["uid"].ToString () =="")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx") ; 
				// Response.End stops the request after the redirect. The return keeps the rest of
				// Page_Load from running if control ever comes back.
				Response.End () ; 
				return ; 
			}
			
			///Put user code to initialize the page here
			if (! IsPostBack )
			{
				// The grid is bound here only on the first GET. On postbacks it is rebound only
				// when an Event value asks for it.
				ShowAll () ;  			
			}	
			// Attached on every request, because event subscriptions are not kept across round
			// trips.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro .delegateSelectedIndexChangedEventHandler (DataGridPro1_OnSelectionChanged );
			EventDealWith () ; 
			// Cleared after EventDealWith, so a Delete in this request still reads the pair posted
			// back from the previous selection. The pair is then dropped unless a selection
			// handler later in the request sets it again.
			SelectFirstData.Text = "" ; 
			SelectSecondData.Text = "" ; 
		}
		
		private void EventDealWith () 
		{
			if (Request.QueryString ["Event"] != null )
			{
				switch (Request.QueryString ["Event"].ToString () )
				{
					case "Delete" :					
						// Resets the form action to the bare page, so the next post does not carry
						// Event=Delete again.
						JSUtil .ExecuteBlock (this ,"personnelgrade_left.action=\"personnelgrade_left.aspx\"") ; 
						// With both boxes empty, the parameters are empty strings and only rows
						// whose year and salesperson equal "" match.
						if (Delete ())
						{
							ShowAll () ; 
							// An empty strLeft makes the main page clear its fields, because its
							// Page_Load calls SetNone for a blank strLeft.
							JSUtil .ExecuteStartup (this ,String .Format ("parent.frames[\"frame_main\"].personnelgrade_main.action=\"personnelgrade_main.aspx?strLeft={0}\";" ,"")) ; 
							JSUtil .SubmitForm (this ,"parent.frames[\"frame_main\"].personnelgrade_main") ; 							
							JSUtil .ExecuteStartup (this ,String .Format ("parent.frames[\"frame_below\"].personnelgrade_below.action=\"personnelgrade_below.aspx?strLeft={0}\";" ,"")) ; 
							JSUtil .SubmitForm (this ,"parent.frames[\"frame_below\"].personnelgrade_below") ; 		
						}
						break ; 		
					case "ShowAll" :					
						JSUtil .ExecuteBlock (this ,"personnelgrade_left.action=\"personnelgrade_left.aspx\"") ;
						ShowAll () ; 
						break ; 	
					default :
						break ; 
				}
			}
		}
			
		/// <summary>
		/// Deletes every row for the selected year and salesperson, taken from SelectFirstData and
		/// SelectSecondData. Returns false and shows an alert if the command fails, after closing
		/// the connection.
		/// </summary>
		private bool Delete () 
		{
			SqlCommand cmd = new SqlCommand () ;		
			cmd .Connection = sqlConnection1 ; 		
			sqlConnection1 .Open () ; 		
			// Both keys are bound as NVarChar parameters, the year included, taken straight from
			// the two text boxes.
			cmd .CommandText = "delete from 销售订单_人员分析 where  年=@Year and 销售员=@SalesID" ; 				
			cmd .Parameters .Add ("@Year" ,SqlDbType .NVarChar) .Value = SelectFirstData.Text ; 
			cmd .Parameters .Add ("@SalesID" ,SqlDbType .NVarChar) .Value = SelectSecondData.Text ; 
			try 
			{
				cmd.ExecuteNonQuery () ; 
				// Logged only when ExecuteNonQuery did not throw.
				DBUtil .WriteLog (Session ["uid"].ToString (),Request .UserHostAddress ,310,null,"删除表“销售订单_人员分析”中记录成功！") ; 				
			}
			catch (Exception Err) 				
			{
				JSUtil .Alert (this ,"删除记录出错，请重试！" + Err .Message) ; 
				sqlConnection1 .Close () ; 
				return false ; 
			}
			sqlConnection1 .Close () ; 
			return true ; 
		}

		private void ShowAll () 
		{
			// DISTINCT collapses the several rows a pair may have into one grid line. The inner
			// join leaves out salespeople with no matching employee record. The aliases must equal
			// the DataField names set in personnelgrade_left_Init.
			string strSql = " SELECT distinct 销售订单_人员分析.年 AS 年度, 销售订单_人员分析.销售员 AS 业务员编号,基础信息_员工编号.员工姓名 AS 姓名 " + 		
				" FROM 销售订单_人员分析 INNER JOIN 基础信息_员工编号 ON " + 
				" 销售订单_人员分析.销售员 = 基础信息_员工编号.其它编号 ORDER BY 销售订单_人员分析.年, 销售订单_人员分析.销售员 " ; 
			DBZenberia dbhx = new DBZenberia () ;			
			dbhx.ExecuteSelectCommand (strSql  , "销售订单_人员分析") ;	
			ShowDataGrid (dbhx .theDataSet .Tables ["销售订单_人员分析"]) ;

		}
		private void ShowDataGrid (DataTable DT)
		{
			DataGridPro1 .DataSource = DT ; 
			DataGridPro1 .DataBind () ; 
		}
		
		/// <summary>
		/// Fires when the grid selection changes. It publishes the chosen pair to the other frames.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] strTemp = new string [3] ; 
				
			// With nothing selected, the pair is cleared and no frame is resubmitted.
			if (DataGridPro1 .SelectedItemCount == 0)
			{
				SelectFirstData.Text = "" ; 
				SelectSecondData.Text = "" ; 
				return ; 
			}	
			// When several rows are selected, only the first one is used.
			int iSelectedIndex = DataGridPro1 .GetFirstSelectedItemIndex () ; 
			// The top page reads this flag, enables Edit and Delete, then sets it to null.
			Session.Add ("Toolbar","btnEditDelete") ; 
			// Cells 0 and 1 are the year and salesperson code, following the column order built in
			// personnelgrade_left_Init.
			strTemp [0] = DataGridPro1 .GetCellValue (DataGridPro1 .theDataGrid .Items [iSelectedIndex].Cells [0]); 
			strTemp [1] = DataGridPro1 .GetCellValue (DataGridPro1 .theDataGrid .Items [iSelectedIndex].Cells [1]); 
			SelectFirstData.Text = strTemp [0].Trim () ; 
			SelectSecondData.Text = strTemp [1].Trim () ; 
			// Each part is URL-encoded separately. Year 2004 and code S01 give strLeft=2004;S01,
			// which the main page splits on ';'.
			JSUtil .ExecuteStartup (this ,String .Format ("parent.frames[\"frame_main\"].personnelgrade_main.action=\"personnelgrade_main.aspx?strLeft={0};{1}\";" ,Server .UrlEncode (strTemp [0]) ,Server .UrlEncode (strTemp [1]))) ; 
			JSUtil .SubmitForm (this ,"parent.frames[\"frame_main\"].personnelgrade_main") ; 	
			JSUtil .ExecuteStartup (this ,String .Format ("parent.frames[\"frame_below\"].personnelgrade_below.action=\"personnelgrade_below.aspx?strLeft={0};{1}\";" ,Server .UrlEncode (strTemp [0]) ,Server .UrlEncode (strTemp [1]))) ; 
			JSUtil .SubmitForm (this ,"parent.frames[\"frame_below\"].personnelgrade_below") ; 	
			// The top frame is submitted last so that it sees the Toolbar flag set above.
			JSUtil .SubmitForm (this ,"parent.frames[\"frame_top\"].personnelgrade_top") ; 	
			
		}
		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.personnelgrade_left_Init);
		}
		#endregion

		private void personnelgrade_left_Init(object sender, System.EventArgs e)
		{
			// Each header text also serves as the DataField, so these three strings must match the
			// SQL column aliases.
			string[] strDataGridHeader = {"年度","业务员编号","姓名"} ; 
			BoundColumn theBoundColumn ; 
			DataGridPro1 .Align =DataGridPro .GridAlign .Full  ; 
			// GetUpperBound(0) is 2 here, so three bound columns are added. This happens in Init,
			// before Page_Load binds data.
			for (int i = 0 ; i <= strDataGridHeader.GetUpperBound (0) ; i++) 
			{		
				theBoundColumn = new BoundColumn () ; 
				theBoundColumn .HeaderText = strDataGridHeader [i] ; 
				theBoundColumn .DataField = strDataGridHeader [i] ; 
				DataGridPro1 .theDataGrid .Columns .Add (theBoundColumn) ; 
			}	
		}

	}
}
