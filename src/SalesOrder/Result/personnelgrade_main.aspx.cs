/*
 * Shows the header fields of one entry (year, salesperson code and name) and reacts to query
 * values posted by the left frame and the toolbar. A non-empty strLeft of "year;code" fills the
 * fields and locks them, and an empty strLeft clears them. Event=Add clears the fields and unlocks
 * them with the current year. Event=AddSave validates the input, checks whether rows already exist
 * for the pair and, if none do, stores the pair in Session "txtValue" and submits the below frame
 * with Event=AddSave. A PersonnalID session value, when present, fills the code field and is
 * removed after one use.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Drawing ; 
	using System.Configuration ; 
	using System.Data.SqlClient ; 
	using System.Web;
	using System.Web.UI ; 
	using System.Web.UI.WebControls ;
	using brametra.CustomControl ;
	

	/// <summary>
	/// personnelgrade_main 的摘要说明。
	/// </summary>
	public class personnelgrade_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtSalesID;
		protected System.Web.UI.WebControls.TextBox txtSalesName;
		protected System.Web.UI.WebControls.TextBox txtYear;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid redirects to the login page, and Response.End stops the
			// request.
			if (Session ["uid"] == null || Session ["uid"].ToString () =="")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx") ; 
				Response.End () ; 
				return ; 
			}
			
			///Put user code to initialize the page here
			
			if (! IsPostBack)
			{
				// On first load the fields start locked and empty.
				DisableAll () ; 
				SetNone () ; 
			}	
			if (Request.QueryString ["strLeft"] != null)
			{	
				if (Request.QueryString ["strLeft"].ToString ().Trim () == "")
				{		
					
					// Resets the form action so the strLeft value is not posted again.
					JSUtil .ExecuteBlock (this ,@"personnelgrade_main.action=""personnelgrade_main.aspx""") ; 
					SetNone () ; 
				}
				else 
				{
			
					JSUtil .ExecuteBlock (this ,@"personnelgrade_main.action=""personnelgrade_main.aspx""") ; 
					String str_Temp = Request.QueryString ["strLeft"] ;
					string [] strTemp = new string [2] ;						
					// Convert.ToChar(2) is the character with code 2, used as a second separator
					// next to ';'.
					char charTemp = Convert.ToChar (2) ;
					// "2004;S01" splits into {"2004","S01"}. SetValue reads elements 0 and 1, so
					// strLeft must contain a separator.
					strTemp = str_Temp .Split (';' ,charTemp) ; 
					ShowAll (strTemp) ;
				}
					
			}
			// Runs after strLeft handling, so an Event value can override what strLeft displayed.
			EventDealWith () ; 
			if (Session ["PersonnalID"] != null )
			{
				txtSalesID.Text = Session ["PersonnalID"].ToString ().Trim () ; 
				// Calls the change handler directly with nulls to validate the code and look up
				// the name. The session entry is then removed so it applies once.
				txtSalesID_TextChanged (null ,null) ; 
				Session.Remove ("PersonnalID") ; 
			}
		}
	
		private void EventDealWith () 
		{
			if (Request.QueryString ["Event"] != null )
			{
				switch (Request.QueryString ["Event"].ToString () )
				{					
					case "AddSave" :					
						JSUtil .ExecuteBlock (this ,@"personnelgrade_main.action=""personnelgrade_main.aspx""") ; 
						// On invalid input, InspectSaveData has already alerted and focused the
						// field.
						if (! InspectSaveData ())
						{
							return ; 
						}
						// Runs only after InspectSaveData accepted the year, and then parses it as
						// an int for the duplicate check.
						if (! InspectRepeatRecord (int.Parse (txtYear.Text.ToString ().Trim ()),txtSalesID.Text.ToString ().Trim ()))
						{
							string[] strTemp = {txtYear.Text.ToString ().Trim () ,txtSalesID.Text.ToString ().Trim ()} ;
							// Stores the pair as a string array {year, code} in session before the
							// below frame is submitted with Event=AddSave.
							Session.Add ("txtValue" ,strTemp) ; 
							JSUtil .ExecuteStartup (this ,String .Format ("parent.frames[\"frame_below\"].personnelgrade_below.action=\"personnelgrade_below.aspx?Event=AddSave\";" )) ; 
							JSUtil .SubmitForm (this ,"parent.frames[\"frame_below\"].personnelgrade_below") ; 	
						}
						else 
						{
							JSUtil .Alert (this ,"资料重复，请重新输入！") ; 
						}

						break ; 
					case "Add" :					
						JSUtil .ExecuteBlock (this ,@"personnelgrade_main.action=""personnelgrade_main.aspx""") ; 
						SetNone () ;
						EnabledAll () ; 
						// Clears the session Event entry when starting an add.
						Session ["Event"] = null ; 
						break ; 
					case "ShowAll" :					
						JSUtil .ExecuteBlock (this ,"personnelgrade_main.action=\"personnelgrade_main.aspx\"") ; 
						// Redisplays whatever the boxes currently hold, locked.
						string[] strTemp1 = {txtYear.Text.ToString ().Trim () ,txtSalesID.Text.ToString ().Trim ()} ;
						ShowAll (strTemp1) ; 
						break ; 
				
					default :
						break ; 
				}
			}
			
		}
		private void EnabledAll () 
		{
			txtSalesID .ReadOnly =false ; 
			txtSalesID .BackColor =Color.White; 
			// The name stays read-only in every mode because it is always filled from the code
			// lookup.
			txtSalesName .BackColor =Color.Silver ; 
			txtSalesName .ReadOnly = true ; 
			txtYear .ReadOnly =false ;
			txtYear .BackColor =Color.White; 
			// Takes the first four characters of the short date, which is the year only when the
			// culture's short date pattern starts with a four-digit year, for example "2004-05-06"
			// gives "2004".
			txtYear .Text =DateTime.Today .ToShortDateString ().Substring (0,4); 
		}

		private void DisableAll () 
		{
			txtSalesID .ReadOnly =true ; 
			txtSalesID .BackColor =Color .Silver ; 
			txtSalesName .BackColor =Color .Silver ; 
			txtSalesName .ReadOnly = true ; 
			txtYear .ReadOnly =true ; 
			txtYear .BackColor =Color .Silver ; 
		}

		private void SetNone () 
		{
			txtSalesID .Text = "" ; 
			txtSalesName .Text = "" ; 
			txtYear .Text = "" ; 
		}

		private void ShowAll (string [] strTemp) 
		{
			// Locks the fields, then fills them from the array.
			DisableAll () ; 
			SetValue (strTemp) ; 
		}
		private void SetValue (string [] strTemp)
		{
			txtYear .Text = strTemp [0] ;
			txtSalesID .Text = strTemp [1] ; 
			// The name comes from GNUtil using the trimmed code, not from the query string.
			txtSalesName .Text = GNUtil .GetSalesNameBySalesID (strTemp[1].Trim ()) ; 
		}

		private bool InspectSaveData () 
		{
 
			// Validation runs on the code first, then the year. The first failure alerts, focuses
			// and selects that field, and returns false.
			if (! IVUtil .InspectSalesID (txtSalesID .Text.ToString ().Trim ()) )
			{
				JSUtil .Alert (this ," 输入有误！") ; 
				JSUtil .ExecuteStartup (this ,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select();") ; 
				return false ; 
			}			
			if (! IVUtil .InspectYear (txtYear .Text.ToString ().Trim()) )
			{
				JSUtil .Alert (this ," 输入有误！") ; 
				JSUtil .ExecuteStartup (this ,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();") ; 
				return false ; 
			}	
			
			return true ; 
		
		}
		
		private bool InspectRepeatRecord (int iYear ,string strSalesID) 
		{
			// Returns true when the select reports at least one row. Any value below 1 counts as
			// no duplicate.
			bool isExists = false ; 

			// The year is formatted as an integer, and quotes in the code are doubled before the
			// code is placed inside the literal.
			string strSql = String .Format ("select  *  from   销售订单_人员分析  where 年={0} and  销售员='{1}'" , iYear,(strSalesID == null ? "" : strSalesID .Replace ("'" ,"''"))) ; 
			DBZenberia dbhx = new DBZenberia () ;			
			int iReturn = dbhx .ExecuteSelectCommand (strSql  , "销售订单_人员分析") ; 
			if (iReturn < 1 )
			{
				return isExists ; 
			}				
			return true ; 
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
			this.Init += new System.EventHandler(this.personnelgrade_main_Init_1);
		}
		#endregion

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// An empty year is accepted here. Only non-empty text is checked.
			if (txtYear.Text != "" )
			{
				if (! IVUtil.InspectYear(txtYear .Text.ToString().Trim()))
				{
					JSUtil .Alert (this ,"您输入的年份有误！") ; 
					JSUtil .ExecuteStartup (this ,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ") ; 
					return ; 
				}
			}
		}

		/// <summary>
		/// Also called from Page_Load with null arguments, which it does not use.
		/// </summary>
		private void txtSalesID_TextChanged(object sender, System.EventArgs e)
		{
	
			if (txtSalesID .Text != "")
			{
				if (! IVUtil .InspectSalesID (txtSalesID .Text.ToString ().Trim ()))
				{
					JSUtil .Alert (this ,"您输入的业务员编号有误！") ; 
					JSUtil .ExecuteStartup (this ,"window.document.all.txtSalesID.focus();\n window.document.all.txtSalesID.select(); ") ; 
					return ; 			
				}
				else 
				{
					txtSalesName .Text = GNUtil .GetSalesNameBySalesID (txtSalesID .Text.ToString ().Trim ()) ; 	
					// After a valid code, focus moves to the first input cell of the below frame.
					JSUtil .ExecuteStartup (this ,@"parent.frames[""frame_below""].personnelgrade_below.document.all['Row'+'0'+'Column'+'1'].focus();") ; 
				}
			
			}
			else 
			{
				// Clearing the code also clears the looked-up name.
				txtSalesName .Text = "" ; 
			}
		}

		private void personnelgrade_main_Init_1(object sender, System.EventArgs e)
		{
			// A double-click on the code box calls the client-side function dblClickSalesID.
			txtSalesID .Attributes .Add ("Ondblclick" ,"dblClickSalesID()") ;
			txtSalesID .Attributes .Add ("title" ,"双击选择") ; 
		}
	}
}
