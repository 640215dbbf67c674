/*
 * Lists the rows of 特征选项_选项关系 whose 选中选项 starts with the PdefineID query value, shows each pair in
 * DataGridPro1 with a three-choice radio list, and writes the chosen choice back to 选项关系. A digit
 * rule read from 系统数据_参数规则 fixes the required PdefineID length, and listing only happens for a
 * value of exactly that length. define_main_Init rebuilds the grid columns from
 * Session["ShowFields"] on every request. Page_Load then runs the action named in
 * Session["Event"], and every listing path ends by presetting and locking each radio list from the
 * stored 选项关系. Add_Name last appends option names to the code cells.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.ProductData.FeaturesOption
{
	public class define_main_color : System.Web.UI.Page
	{


		/// <summary>
		/// Column 0 holds 选中选项, column 1 holds 相关选项, and column 2 is the radio template column
		/// inserted by define_main_Init, so Cells[2].Controls[0] is always the row's
		/// RadioButtonList.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each row is [segment length, running total], with row 0 fixed at [0,0]. For a rule "223"
		/// the rows are [0,0],[2,2],[2,4],[3,7], and the last row's second value (7) is the code
		/// length every PdefineID check compares against.
		/// </summary>
		protected int[][] arrEncodeRule;
		/// <summary>
		/// Shared by GetEncodeRule_FLBH, the listing, search, filter and save methods. Each of them
		/// opens it and closes it again before returning.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Used only by Add_Name, which opens and closes it for each lookup.
		/// </summary>
		SqlConnection sqlConnection2=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Used only by AttatchRadioButtonListEvent, once per grid row.
        /// </summary>
        SqlConnection sqlConnection3 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Used only by the 默认关系 lookup in ShowSelected, which is closed before sqlConnection1 is
        /// opened.
        /// </summary>
        SqlConnection sqlConnection4 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// In ShowSelected, index 0 filters rows by the option's 默认关系 and index 1 lists every
		/// related row. ShowDataGrid checks its text for "精简显示".
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

		/// <summary>
		/// 给单选控件绑定事件。
		/// </summary>
		private void AttatchRadioButtonListEvent()
		{
			// Maps each row's stored 选项关系 onto its radio list and disables the list so it stays
			// read-only until an "Init" event. The mapping is "True" to index 0 (green), an empty
			// value to index 1 (gold), and "False" to index 2 (salmon).
			string strxxdbh_1="";
		    string strxxdbh_2="";
		    for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
		    {
		        strxxdbh_1=DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
		        strxxdbh_2=DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
		        
		        // A fresh command per row keeps the two parameters from piling up across
		        // iterations.
		        SqlCommand sqlcmd = new SqlCommand();
				sqlcmd.Connection = sqlConnection3;
				sqlConnection3.Open();
				sqlcmd.CommandText="SELECT  选项关系  FROM  特征选项_选项关系  WHERE  选中选项=@xxdbh1  AND  相关选项=@xxdbh2";
				sqlcmd.Parameters.Add(new SqlParameter("@xxdbh1", strxxdbh_1));
				sqlcmd.Parameters.Add(new SqlParameter("@xxdbh2", strxxdbh_2));
		    	SqlDataReader sqldrdr = sqlcmd.ExecuteReader();
		    			    	
		    	// When no relation row matches, the radio list keeps whatever selection it already
		    	// had and stays enabled.
		    	if (sqldrdr.Read())
		    	{
		    		if(sqldrdr[0].ToString().Equals("False"))
		    		{		
		    			RadioButtonList rbl_x = (RadioButtonList)(DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]);
		        		rbl_x.SelectedIndex=2;
		        		rbl_x.BackColor=Color.DarkSalmon;
		        		rbl_x.Enabled=false;
		        	}
		        	// The value is read through ToString, so a NULL column comes back as the empty
		        	// string and lands here.
		        	if(sqldrdr[0].ToString().Equals(""))
		    		{	
		        		RadioButtonList rbl_x = (RadioButtonList)(DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]);
		        		rbl_x.SelectedIndex=1;
		        		rbl_x.BackColor=Color.Gold;
		        		rbl_x.Enabled=false;
		        	}
		        	if(sqldrdr[0].ToString().Equals("True"))
		    		{	
		        		RadioButtonList rbl_x = (RadioButtonList)(DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]);
		        		rbl_x.SelectedIndex=0;
		        		rbl_x.BackColor=Color.DarkSeaGreen;
		        		rbl_x.Enabled=false;
		        	}
		    	}
		    
		    	sqldrdr.Close();		    			    		    	
		    	sqlConnection3.Close();
		    }
		}

        /// <summary>
        /// Reads the 设置值 text of the 参数编号 '234' row and turns each digit into one arrEncodeRule
        /// row. If no row is found the text is empty, only [0,0] is built, and the required code
        /// length becomes 0.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {
            string strEncodeRule = "";
            //数据连接
            sqlConnection1.Close();

            SqlCommand sqlcmd_EncodeRule = new SqlCommand();
            sqlcmd_EncodeRule.Connection=sqlConnection1;
            sqlcmd_EncodeRule.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
            
            sqlConnection1.Open();
            SqlDataReader sqldrdr_EncodeRule = sqlcmd_EncodeRule.ExecuteReader();
            if(sqldrdr_EncodeRule.Read())
            {
                strEncodeRule = sqldrdr_EncodeRule[0].ToString();
            }            
            arrEncodeRule = new int[strEncodeRule.Length + 1][];
            for(int i = 0; i < strEncodeRule.Length + 1; i++)
            {   
                arrEncodeRule[i] = new int[2];
            }
        
            arrEncodeRule[0][0] = 0;
            arrEncodeRule[0][1] = 0;

            for(int i = 1; i < strEncodeRule.Length + 1; i++)
            {
                // Subtracting '0' turns a digit character into its number, so '3' becomes 3.
                arrEncodeRule[i][0] = strEncodeRule[i - 1] - '0';
                // The running total adds this segment to the previous total.
                arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
            }
            sqldrdr_EncodeRule.Close();            
            sqlConnection1.Close();

        }

		private void ShowSelected_Enable()
		{
		    // Called by the "Init" event to make every row's radio list editable. Save_Changed
		    // disables each list again after writing it.
		    for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
		    {
		        RadioButtonList rbl_x = (RadioButtonList)(DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]);
		        rbl_x.Enabled=true;
		    }    
		}


		/// <summary>
		/// 在显示区域显示查询结果或浏览结果。
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The reader must stay open while DataBind runs, so callers close it only after this
			// returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			
			if (DataGridPro1.theDataGrid.Items.Count == 0)
			{
                    // With the reduced view selected, the alert suggests switching to "全部显示"
                    // instead.
                    if (RadioButtonList1.SelectedItem.Text == "精简显示")
                    {
                        string tips = null;
                        tips = "全部显示";
                        JSUtil.Alert(this, string.Format("没有与您选择的选项有关系的选项的“{0}”。\n请选择“{1}”。", RadioButtonList1.SelectedItem.Text, tips));
                    }
                    else
                    {
                        JSUtil.Alert(this, "没有与您选择的选项有关系的选项！");
                    }
			}
		    
			
		}


		/// <summary>
		/// 操作：按目录显示
		/// </summary>
		private void ShowSelected()
		{
		    // Reloads the rule on each call. It returns silently unless PdefineID is present and
		    // exactly as long as the rule's total.
		    GetEncodeRule_FLBH();
            if (Request.QueryString["PdefineID"] == null || Request.QueryString["PdefineID"].ToString().Trim().Length 
                != arrEncodeRule[arrEncodeRule.Length - 1][1])
            {
                return;
            }
            if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			// Session["ShowFields"] is filled by define_main_Init. Its entries become the SELECT
			// list in order.
			string[] piFlds = (string[])Session["ShowFields"];

			int i;
			
			// Lists every relation row whose 选中选项 begins with PdefineID. For example, "1234567"
			// matches "1234567" and any longer code with that prefix.
			if (RadioButtonList1.SelectedIndex == 1)
			{
				SqlDataReader sqldrdr;
                SqlCommand Sqlcmd = new SqlCommand();
                Sqlcmd.CommandText = "select " + piFlds[0];
			
                for (i = 1; i <= piFlds.GetUpperBound(0); i++)
                {
                    Sqlcmd.CommandText = Sqlcmd.CommandText + "," + piFlds[i];
                }            
    		    
			    if (Request.QueryString["PdefineID"].ToString().Trim().Length == arrEncodeRule[arrEncodeRule.Length - 1][1] )
			    {
			        Sqlcmd.CommandText += " from  特征选项_选项关系";
                    Sqlcmd.CommandText = Sqlcmd.CommandText + "  Where  选中选项  like   @PdefineID + '%'";
                    Sqlcmd.Parameters.Add(new SqlParameter("@PdefineID", Request.QueryString["PdefineID"].ToString()));
				}
				
				if (Session["OrderField"] != null)
				{
                    // The order field is appended as plain text, not as a parameter.
                    Sqlcmd.CommandText = Sqlcmd.CommandText + " order by " + Session["OrderField"].ToString();
				}
				
                sqlConnection1.Open();
                Sqlcmd.Connection = sqlConnection1;
			    sqldrdr = Sqlcmd.ExecuteReader();
				ShowDataGrid(sqldrdr);
				sqldrdr.Close();
                sqlConnection1.Close();
			}	
		    
			// Looks up the option's 默认关系 first, then keeps only related rows whose stored 选项关系
			// fits that default.
			if (RadioButtonList1.SelectedIndex == 0)
			{			
			    string strDefault=null;
			    
			    SqlDataReader sqldrdr_x;
                SqlCommand Sqlcmd_x = new SqlCommand();
                Sqlcmd_x.CommandText = "select 默认关系  from  特征选项_选项编号 where  选项编号=@PdefineID";
                Sqlcmd_x.Parameters.Add(new SqlParameter("@PdefineID", Request.QueryString["PdefineID"].ToString().Trim()));
                Sqlcmd_x.Connection = sqlConnection4;
                sqlConnection4.Open();    		
    		    sqldrdr_x=Sqlcmd_x.ExecuteReader();
  				if(sqldrdr_x.Read())
  				{
  				    strDefault=sqldrdr_x[0].ToString().Trim();
  				}
  				sqldrdr_x.Close();
  				sqlConnection4.Close();
                
                SqlDataReader sqldrdr;
                SqlCommand Sqlcmd = new SqlCommand();
                Sqlcmd.CommandText = "select " + piFlds[0];
			
                for (i = 1; i <= piFlds.GetUpperBound(0); i++)
                {
                    Sqlcmd.CommandText = Sqlcmd.CommandText + "," + piFlds[i];
                }            
            
                // No 默认关系 row means nothing is bound and the method returns before
                // AttatchRadioButtonListEvent runs.
                if(strDefault==null)
                    return;
				    
                // An empty default keeps rows with 选项关系 '0'.
                if (strDefault=="" && Request.QueryString["PdefineID"].ToString().Trim().Length 
				    == arrEncodeRule[arrEncodeRule.Length - 1][1] )
			    {
			        Sqlcmd.CommandText += " from  特征选项_选项关系";
                    Sqlcmd.CommandText = Sqlcmd.CommandText + "  Where  选中选项  like   @PdefineID + '%'" + "  and 选项关系='0'";
                    Sqlcmd.Parameters.Add(new SqlParameter("@PdefineID", Request.QueryString["PdefineID"].ToString()));
				}
				// A "True" default keeps rows with 选项关系 '1'.
				if (strDefault=="True" && Request.QueryString["PdefineID"].ToString().Trim().Length 
				    == arrEncodeRule[arrEncodeRule.Length - 1][1] )
			    {
			        Sqlcmd.CommandText += " from  特征选项_选项关系";
                    Sqlcmd.CommandText = Sqlcmd.CommandText + "  Where  选中选项  like   @PdefineID + '%'" + "  and 选项关系='1'";
                    Sqlcmd.Parameters.Add(new SqlParameter("@PdefineID", Request.QueryString["PdefineID"].ToString()));
				}
				// A "False" default keeps rows whose 选项关系 is NULL.
				if (strDefault=="False" && Request.QueryString["PdefineID"].ToString().Trim().Length 
				    == arrEncodeRule[arrEncodeRule.Length - 1][1] )
			    {
			        Sqlcmd.CommandText += " from  特征选项_选项关系";
                    Sqlcmd.CommandText = Sqlcmd.CommandText + "  Where  选中选项  like   @PdefineID + '%'" + "  and 选项关系 IS NULL";
                    Sqlcmd.Parameters.Add(new SqlParameter("@PdefineID", Request.QueryString["PdefineID"].ToString()));
				}
				
				if (Session["OrderField"] != null)
				{
				    Sqlcmd.CommandText = Sqlcmd.CommandText + " order by " + Session["OrderField"].ToString();				
				}
				
                sqlConnection1.Open();
                Sqlcmd.Connection = sqlConnection1;
			    sqldrdr = Sqlcmd.ExecuteReader();
				ShowDataGrid(sqldrdr);
				sqldrdr.Close();
                sqlConnection1.Close();
			}
            // Runs after either branch, so freshly bound rows get their stored choice and are
            // locked.
            AttatchRadioButtonListEvent();
		}


		/// <summary>
		/// 操作：当前表另存为...
		/// 目的：以另一张表的格式保存当前表的内容。
		/// 注意：这两张表的字段相同。
		/// </summary>
		private void Output()
		{
			// Copies the shown grid into a DataTable and leaves it in Session["dtOutputSrc"]. It
			// then writes script that opens Frame.aspx in a modal dialog with Output.aspx as its
			// source.
			if (DataGridPro1.theDataGrid.Items.Count == 0)
			{
				JSUtil.Alert(this, "无输出的表格对象。");
				return;
			}
			
			DataTable dt = DataGridPro1.GenSourceTable();

			dt.TableName = "特征选项_选项关系";
			Session["dtOutputSrc"] = dt;

			string strIncludeScript = "<script language=javascript>";

			strIncludeScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="
				+ Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", "
				+ "\"dialogArguments\", "
				+ "\"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			
			strIncludeScript += "</script>";
			
			// Response.Write puts the script into the response ahead of the page's own markup.
			Response.Write(strIncludeScript);	
		}


		/// <summary>
		/// 打印当前显示结果。
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			//下面的代码 负责准备 DataGrid 的显示结果。
			if (DataGridPro1.theDataGrid.Items.Count == 0 )
			{
				JSUtil.Alert(this, "无打印的表格对象。");
				return;
			}

			// Builds client script that sets SetColWidth and title1 and then calls a client-side
			// Print with the table name.
			string strIncludeScript = "<script language=javascript>";
			DataGridColumn gridColumn;
			string[] strArrSetColWidth = new string[theDataGrid.Columns.Count];
			int nSetColWidthCount = 0;
			for(int i = 0; i < theDataGrid.Columns.Count; i++)
			{
				gridColumn = theDataGrid.Columns[i];
				if(true == gridColumn.Visible)
				{
					// Only visible columns get an entry, each with width 100. Two visible columns
					// give "\"<col …/>\"+\"<col …/>\"" after the Join below.
					strArrSetColWidth[nSetColWidthCount++] = "\"<col colKey='" 
						+ gridColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			// Join uses only the first nSetColWidthCount slots, so the unused array slots left by
			// hidden columns are skipped.
			string strSetColWidth = string.Join("+", strArrSetColWidth, 0, nSetColWidthCount);
			strIncludeScript += "SetColWidth=" + strSetColWidth + ";\n";

			strIncludeScript += "title1=\"" + "特征选项_选项关系" + "\";\n";
			strIncludeScript += "Print(\"" + "特征选项_选项关系" + "\");";
			strIncludeScript += "</script>";
						
			// Registered under the key "_print", so the script is emitted once per request.
			RegisterStartupScript("_print", strIncludeScript);	
		}

        /// <summary>
        /// Searches every shown field for the text in Session["EventArg"], which must be set
        /// because ToString on a missing entry throws. A single parameter serves all the LIKE
        /// tests.
        /// </summary>
        private void ShowSearchResult()
        {
            SqlCommand Sqlcmd = new SqlCommand();
            Sqlcmd.Connection = sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			
			SqlDataReader sqldrdr;
			string[] piFlds = (string[])Session["ShowFields"];
            
			Sqlcmd.CommandText = "select " + piFlds[0];
			
			for (int i = 1; i <= piFlds.GetUpperBound(0); i++)
			{
				Sqlcmd.CommandText = Sqlcmd.CommandText + "," + piFlds[i];
			}

            Sqlcmd.CommandText += " from 特征选项_选项关系 ";
        
			// With fields 选中选项 and 相关选项, this builds "where 选中选项 like '%' + @EventArg + '%' or
			// 相关选项 like …". Each piece ends with a space so the next "or" stays separate.
			Sqlcmd.CommandText = Sqlcmd.CommandText + "where "
				+ piFlds[0] + " like '%' + @EventArg + '%' ";
			Sqlcmd.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));

			for (int i = 1; i <= piFlds.GetUpperBound(0); i++)
			{
				Sqlcmd.CommandText = Sqlcmd.CommandText + "or "
					+ piFlds[i] + " like '%' + @EventArg + '%' ";
			}

			if (Session["OrderField"] != null)
			{
				Sqlcmd.CommandText = Sqlcmd.CommandText + " order by " 
					+ Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			
			sqldrdr = Sqlcmd.ExecuteReader();
			
			ShowDataGrid(sqldrdr);
			sqldrdr.Close();
			sqlConnection1.Close();
		    AttatchRadioButtonListEvent();
        }


		/// <summary>
		/// 用于显示筛选后结果。
		/// </summary>
		private void ShowFilterResult()
		{
		    // Uses the text returned by DBUtil.ParameterizeFilter, given Session["EventArg"] and
		    // this command, as the WHERE clause.
		    SqlCommand Sqlcmd = new SqlCommand();
		    Sqlcmd.Connection = sqlConnection1;
		    
		    if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
            
			SqlDataReader sqldrdr;
			string[] piFlds = (string[])Session["ShowFields"];
            
			Sqlcmd.CommandText = "select " + piFlds[0];
			
			for (int i = 1; i <= piFlds.GetUpperBound(0); i++)
			{
				Sqlcmd.CommandText = Sqlcmd.CommandText + "," + piFlds[i];
			}

            Sqlcmd.CommandText += " from 特征选项_选项关系 ";
        
			Sqlcmd.CommandText = Sqlcmd.CommandText + "where "
				+ DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), Sqlcmd);

			if (Session["OrderField"] != null)
			{
				Sqlcmd.CommandText = Sqlcmd.CommandText + " order by " 
					+ Session["OrderField"].ToString();
			}
		    
			sqlConnection1.Open();
			
			// Only execution is guarded. A failing filter shows a format-error alert, closes the
			// connection and leaves the grid unbound.
			try
			{
			    sqldrdr =Sqlcmd.ExecuteReader();
			}
			catch
			{
			    JSUtil.Alert(this, "筛选字符串格式错误！");
			    sqlConnection1.Close();
			    return;
			}
			
			ShowDataGrid(sqldrdr);
			sqldrdr.Close();
			sqlConnection1.Close();
			AttatchRadioButtonListEvent();
		}
		
		/// <summary>
		/// 在列表前增加编码对应的名称；
		/// </summary>
		private void Add_Name()
		{
            // For each row, looks up 选项名称 for the codes in cells 0 and 1 and appends "，" plus the
            // name to the cell text. Save_Changed later cuts the text back to the code length.
            for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
		    {
		        for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count-1;j++)
		        {		        
		            // The body runs once for each column except the last, and each pass issues
		            // both lookups.
		            SqlCommand Sqlcmd_A = new SqlCommand();
                    Sqlcmd_A.Connection = sqlConnection2;
                    Sqlcmd_A.CommandText = "select 选项名称  from  特征选项_选项编号  where  选项编号=@xxbh";
                    Sqlcmd_A.Parameters.Add(new SqlParameter("@xxbh", DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim()));
                    sqlConnection2.Open();
			        SqlDataReader Sdr_A = Sqlcmd_A.ExecuteReader();
			        if(Sdr_A.Read())
			        {
  				        DataGridPro1.theDataGrid.Items[i].Cells[0].Text =
  				        DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim() + "，"+Sdr_A[0].ToString();
  			        }
			        Sdr_A.Close();
			        sqlConnection2.Close();
			     
			        SqlCommand Sqlcmd_B = new SqlCommand();
                    Sqlcmd_B.Connection = sqlConnection2;
                    Sqlcmd_B.CommandText = "select 选项名称  from  特征选项_选项编号  where  选项编号=@xxbh";
                    Sqlcmd_B.Parameters.Add(new SqlParameter("@xxbh", DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim()));
                    sqlConnection2.Open();
			        SqlDataReader Sdr_B = Sqlcmd_B.ExecuteReader();
			        if(Sdr_B.Read())
			        {
  				        DataGridPro1.theDataGrid.Items[i].Cells[1].Text =
  				        DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim() + "，"+Sdr_B[0].ToString();
  			        }
			        Sdr_B.Close();
			        sqlConnection2.Close();
			     
			     }		    
		    }
		
		}
		
		/// <summary>
		/// The order of steps is: load the rule, size the grid, check the login, handle first load
		/// or postback, run the pending Session["Event"], sync the top frame, and append the names.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			GetEncodeRule_FLBH();
			
            // A page size of 2000 shows up to 2000 relation rows on one page.
            DataGridPro1.theDataGrid.PageSize = 2000;
            DataGridPro1.PageSize = 2000;
			DataGridPro1.bAllowSelection = false;
			
            // Without a non-empty Session["uid"], the user is sent to PleaseLogin.aspx and
            // Response.End stops the rest of the page.
            if ((Session["uid"] == null) || ( Session["uid"].ToString() == "" ))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			if(!IsPostBack)
			{
				// The display choice stays disabled unless PdefineID has the required length.
				RadioButtonList1.Enabled=false;//不可用；
				// "BOOL" records whether an "Init" event made the lists editable. "rblst" holds
				// the display choice text so a later postback can detect a change.
				ViewState.Add("BOOL","False");
				ViewState.Add("rblst",RadioButtonList1.SelectedItem.Text.ToString().Trim());
				
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 66);
								
				if(Request.QueryString["PdefineID"]!=null)
        		{
            		if(Request.QueryString["PdefineID"].ToString().Trim().Length 
				    == arrEncodeRule[arrEncodeRule.Length - 1][1])
            		{
            		    RadioButtonList1.Enabled=true;//可用；
            		     ShowSelected();        			
            		}      			
            		else
            		    return;        	
        		}
		
			}
			else//第二次以后。
			{
				// This branch handles a postback with no pending action, typically raised by a
				// radio list's AutoPostBack or by RadioButtonList1.
				if(Session["Event"] == null && Request.QueryString["PdefineID"] != null)
				{
				    if(ViewState["BOOL"]!=null)
				    {
				        if(ViewState["BOOL"].ToString()!="")
				        {
				            // If editing was on and the display choice changed, the top frame's
				            // form is submitted. Edit mode is then cleared either way.
				            if(ViewState["BOOL"].ToString()=="True")
				            {
				                if(RadioButtonList1.SelectedItem.Text.Trim() != ViewState["rblst"].ToString())
				                {
				                    
				                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].define_top");//填充关系。
				                }
				                ViewState.Add("BOOL","False");
				            }
				        }
				        
				        // A changed display choice is stored and the list is rebuilt with the new
				        // filter.
				        if(RadioButtonList1.SelectedItem.Text.Trim() != ViewState["rblst"].ToString())
				        {
				            ViewState.Add("rblst",RadioButtonList1.SelectedItem.Text.ToString().Trim());
				            ShowSelected();
				        }
				    }
				    
				    // Recolours each row from its current selection, which may have just been
				    // changed by the user.
				    if(Request.QueryString["PdefineID"].ToString().Trim().Length 
				    == arrEncodeRule[arrEncodeRule.Length - 1][1])
                    {
				    for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				    {
		                RadioButtonList rbl_x = (RadioButtonList)(DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]);
		                if(rbl_x.SelectedIndex==2)
		                    rbl_x.BackColor=Color.DarkSalmon;
		                if(rbl_x.SelectedIndex==1)
		                    rbl_x.BackColor=Color.Gold;
		                if(rbl_x.SelectedIndex==0)
		                    rbl_x.BackColor=Color.DarkSeaGreen;
		            }   		        
		            }
				}
				else if(Request.QueryString["PdefineID"] != null &&
					Session["Event"] != null && 
					Session["Event"].ToString() != "Save" && Request.QueryString["PdefineID"].ToString().Trim().Length 
				    == arrEncodeRule[arrEncodeRule.Length - 1][1])
				{
					ShowSelected();
				}   				
			}
					
			//按钮处理事件。
			if(Session["Event"] != null)
			{
				// Each handled case clears Session["Event"] so the action runs only once. An
				// unmatched value is left in the session.
				switch(Session["Event"].ToString())
				{
                    case "Init":
                        // Unlocks every radio list for editing and marks edit mode in ViewState.
                        ShowSelected_Enable();
                        ViewState.Add("BOOL","True");
                        Session["Event"]=null;
                        break;
					case "ShowAll":
						ShowSelected();
						AttatchRadioButtonListEvent();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
					case "Print":
						// Print clears the event before building its script.
						Session["Event"] = null;
						Print(DataGridPro1.theDataGrid);
						break;
					case "Output":
						Output();
						Session["Event"] = null;
						break;
					case "Save":
						Save_Changed();
						Session["Event"] = null;
						break;
				}
			}
			
			//当当前列表改变后，填充关系页面跟随变动；
			if(Request.QueryString["PdefineID"] != null)
			{
				// When PdefineID differs from the one seen last, the top frame's form is
				// submitted. Session["strwmk"] then remembers the current value.
				if ((string)Session["strwmk"] != Request.QueryString["PdefineID"].ToString())
				{
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].define_top");//填充关系；
				}
				Session["strwmk"] = Request.QueryString["PdefineID"].ToString();
			}
		    // Runs on every request, after any rebinding done above.
		    Add_Name();//在列表前增加编码对应的名称；
		}

		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent must attach define_main_Init before base.OnInit raises Init, so the
		/// grid columns exist in time.
		/// </summary>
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.ID = "define_main_color";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.define_main_Init);
		}
		#endregion
		
		/// <summary>
		/// 保存修改。
		/// </summary>
		private void Save_Changed()
		{
            // Writes each row's radio choice back to 选项关系: index 0 writes 1, index 1 writes NULL,
            // and index 2 writes 0. These mirror the mapping in AttatchRadioButtonListEvent.
            GetEncodeRule_FLBH();//获得编码规则
        	
        	for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
        	{
        		string strXxdbh1 = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
		        string strXxdbh2 = DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
		        // Cutting to the rule's total length strips the "，name" suffix that Add_Name
		        // appended. A cell shorter than that length makes Substring throw.
		        strXxdbh1 = strXxdbh1.Substring(0,arrEncodeRule[arrEncodeRule.Length - 1][1]);
		        strXxdbh2 = strXxdbh2.Substring(0,arrEncodeRule[arrEncodeRule.Length - 1][1]);
		        RadioButtonList rbl_x = (RadioButtonList)(DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]);
			
				// A row with no selection leaves CommandText empty, so ExecuteNonQuery throws and
				// the catch below reports it.
				SqlCommand Sqlcmd = new SqlCommand();
        		sqlConnection1.Open();
        		Sqlcmd.Connection = sqlConnection1;
        		Sqlcmd.Parameters.Add(new SqlParameter("@xxdbh1", strXxdbh1));
        		Sqlcmd.Parameters.Add(new SqlParameter("@xxdbh2", strXxdbh2));
        		
		        if(rbl_x.SelectedIndex==0)
		        {
        		    Sqlcmd.CommandText="UPDATE 特征选项_选项关系 SET 选项关系=1 WHERE  选中选项=@xxdbh1  AND  相关选项=@xxdbh2";
		        }
		        if(rbl_x.SelectedIndex==1)
		        {
        		    Sqlcmd.CommandText="UPDATE 特征选项_选项关系 SET 选项关系=NULL  WHERE  选中选项=@xxdbh1  AND  相关选项=@xxdbh2";
		        }
		        if(rbl_x.SelectedIndex==2)
		        {
        		    Sqlcmd.CommandText="UPDATE 特征选项_选项关系 SET 选项关系=0  WHERE  选中选项=@xxdbh1  AND  相关选项=@xxdbh2";
		        }

		        
		        try
		        {
                    Sqlcmd.ExecuteNonQuery();
			    }
			    catch(Exception Se)
			    {
			        JSUtil.Alert(this, "更新数据库出错，请重新再试！"+Se.Message);
			        sqlConnection1.Close();
			        // The loop stops at the first failure, and rows already written stay updated.
			        break;
			    }

		        //写忠告日志。
                Sqlcmd.CommandText = "select 自动编号 from 特征选项_选项关系 where 选中选项=@xxdbh1  AND  相关选项=@xxdbh2";
        			        
		        // Reuses the same command and parameters to fetch the row's 自动编号 for the log
		        // entry.
		        SqlDataReader Drdr = Sqlcmd.ExecuteReader();
		        if(Drdr.Read())
		        {
                    DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 66, Drdr[0].ToString(), "更新选项关系文件成功！");
		        }
                Drdr.Close();
	            sqlConnection1.Close();		          
			
        		// Disabling the list ties in with ShowSelected_Enable: a row becomes editable
        		// again only after the next "Init".
        		rbl_x.Enabled=false;	
        	
        	}        
		}

		/// <summary>
		/// On first load, resets the session keys used for columns, sorting and selection. It sets
		/// both AllFields and ShowFields to the two code columns.
		/// </summary>
		private void define_main_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				DataGridPro1.Top = 22;
				DataGridPro1.Height = 0;
                DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
                DataGridPro1.PageSize = 2000;
				
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
    			Session.Remove("NoOrderFields");
                string[] strarrAllFields = {"选中选项",
                               "相关选项"};
                Session.Add("AllFields", strarrAllFields);
                Session.Add("ShowFields", strarrAllFields);
                Session.Add("KeyField", strarrAllFields[0]);
                Session.Add("NoOrderFields", "");
								
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			// 设置显示字段。
			DataGridPro1.bAllowSelection = false;
			
			// Runs on every request because columns added in code are not kept between requests.
			// They must exist again before the grid's state is restored.
			BoundColumn bc;
			string[] piFlds = (string[])Session["ShowFields"];
			//显示可选定的字段
			for (int i = 0; i <= piFlds.GetUpperBound(0); i++)
			{
				bc = new BoundColumn();
				bc.HeaderText = piFlds[i];
				bc.DataField = piFlds[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			// 添加一个计算列。
			TemplateColumn tc = new TemplateColumn();
			tc.HeaderText = "关系";
			tc.ItemTemplate = new TemplateRadioButtonList();
			// Index 2 needs at least two bound columns already present. With the two default
			// fields, the radio column ends up last, as Cells[2] assumes.
			DataGridPro1.theDataGrid.Columns.AddAt(2, tc);
		}

		/// <summary>
		/// Each grid row gets one RadioButtonList with ID "ckSet". It is the only control added,
		/// which is why callers read Controls[0].
		/// </summary>
		private class TemplateRadioButtonList : ITemplate
		{
			/// <summary>
			/// Holds only the list built by the most recent InstantiateIn call.
			/// </summary>
			public RadioButtonList ckSet;

			public void InstantiateIn(Control container) 
			{
				ckSet = new RadioButtonList();
				ckSet.ID = "ckSet";
				// AutoPostBack makes every choice change post back, and Page_Load handles that
				// postback.
				ckSet.AutoPostBack = true;
				ckSet.Font.Size = FontUnit.XSmall;
				
				// The item order fixes the indices the rest of the page relies on: 0 必选, 1 可选, 2
				// 不选.
				ckSet.Items.Add(new System.Web.UI.WebControls.ListItem("必选", "RBL1"));
				ckSet.Items.Add(new System.Web.UI.WebControls.ListItem("可选", "RBL2"));
				ckSet.Items.Add(new System.Web.UI.WebControls.ListItem("不选", "RBL3"));
				
				ckSet.RepeatDirection = RepeatDirection.Horizontal;
				
				container.Controls.Add(ckSet);
			}
		}
		
		/// <summary>
		/// Attached in InitializeComponent but empty. Changes to the display choice are detected in
		/// Page_Load through ViewState["rblst"] instead.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        
        }
	}
}
