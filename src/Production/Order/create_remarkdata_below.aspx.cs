/*
 * Drives the lower frame of a quote-remark editor: a grid of remark rows for one quote, read from
 * and written to 基础信息_单据备注 under bill type 'QUO'. The working table lives in ViewState under
 * "dtRemark". Other frames steer each request through one-shot Session flags that Page_Load reads
 * and removes, so one action runs per request. Adding a remark appends an empty row rendered as
 * raw INPUT fields named text0 to text3; Update keeps those fields filled until AddRow, SaveAddRow
 * and AddLog store the row. Editing runs EditRow, UpdateByEdit, then SaveEditRow, and deleting
 * rewrites the bill's rows, renumbered, inside one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	/// <summary>
	/// 生产管理 -》订单信息-》报价单备注录入
	/// </summary>
	public class create_remarkdata_below : System.Web.UI.Page
	{
		/// <summary>
		/// Rebuilt empty on every request. Page_Load gives it columns only on the first request;
		/// after that the live copy is the one stored in ViewState under "dtRemark".
		/// </summary>
		protected System.Data.DataTable dtRemark = new DataTable();
		/// <summary>
		/// Shared by every database method here. Each one calls Close before Open, so the
		/// connection can be reopened even if an earlier step left it open.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Set to -1 by AddRow when posted input fails validation; the save branch of Page_Load
		/// checks it and then skips SaveAddRow.
		/// </summary>
		protected int iFlag = 0;

		protected brametra.CustomControl.DataGridPro DataGridPro1;
	

		// get the BillID used by the remark (QuoteID padded to 9 characters, followed by "000")
		private string GetBillID(string strQuoteID)
		{
			// Pads the quote ID with spaces up to 9 characters and appends "000". For example,
			// "Q123" becomes "Q123" plus five spaces plus "000", 12 characters in all. An ID of 9
			// or more characters gets no padding, only the suffix.
			string strBillID = strQuoteID;

			int i = strBillID.Length;

			for(int j = i ;j < 9 ;j++)
			{
				strBillID += " ";
			}
            
			strBillID += "000";

			return strBillID;
		}
	

		/// <summary>
		/// Loads the remark rows of one quote, ordered by row number. It replaces the ViewState
		/// table and rebinds the grid only when at least one row comes back; with no rows the grid
		/// and ViewState keep what they held before.
		/// </summary>
		private void GetDataByQuoteID(string strQuoteID)
		{
			// 自动显示报价单备注
			System.Data.DataSet ds = new DataSet();

			// get the BillID used by the Remark
			string strBillID = GetBillID(strQuoteID);

			SqlDataAdapter objAdapter=new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			objAdapter.SelectCommand = cmd;

			// read the data from the table
			sqlConnection1.Close();
			sqlConnection1.Open();

			// The four selected columns match the names that Page_Load and
			// create_remarkdata_below_Init use, which lets later code find columns by header or
			// caption text.
			cmd.CommandText = string.Format(
				"select  {0}, {1}, {2}, {3}   from  基础信息_单据备注   where  单据种类='QUO'  and   单据号=@BillID   order by 行号 "
				,"行号", "行序", "标题", "备注");           
			cmd.Parameters.Add(new SqlParameter("@BillID", strBillID));

			// Fill leaves an already open connection open, so the Close below is still needed.
			objAdapter.Fill(ds);
         
			if((ds.Tables[0] != null)&&(ds.Tables[0].Rows.Count != 0))
			{
				dtRemark = ds.Tables[0];
				// Stored so that later postbacks work on the loaded rows without another query.
				ViewState.Add("dtRemark" , dtRemark);

				DataGridPro1.DataSource = dtRemark;
				DataGridPro1.DataBind();
			}

			sqlConnection1.Close();
		}


		// check the value of the row order
		private bool InspectRowOrder(string strTemp)
		{
			// Accepts up to four characters made of digits with at most one '.' that is neither
			// first nor last. "12.5" and "9999" pass; ".5", "5." and "1..2" fail, the last because
			// it has two dots. An empty string also passes, so callers check for emptiness before
			// calling.
			if(strTemp.Length <= 4)
			{
				int count = 0;
		
				for(int i = 0 ;i < strTemp.Length ;i++)
				{// check each character
					if((strTemp[i] > '9')||(strTemp[i] < '0') )
					{// the character is not a digit
						// Empty branch: a dot in an inner position is let through here, and the
						// dot count below limits it to one.
						if( (strTemp[i] == '.') && (i != 0) && (i < strTemp.Length - 1) )
				
						{// a '.' not at either end is allowed
							
						}
						else
						{
							return false;
						}
					}

					if( strTemp[i] == '.')
					{
						count++;
					}
				}


				if( count > 1)
				{
					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Re-renders the row being added after a postback. It rebinds the ViewState table, which
		/// puts back the row's stored values, then rewrites the last row's cells as INPUT fields
		/// carrying the posted text, HTML-encoded, so nothing typed is lost. Field names use the
		/// column index, so text1 is 行序; if text1 was not posted, the method does nothing.
		/// </summary>
		protected void Update()
		{
			System.Data.DataTable dtRelation = (System.Data.DataTable)ViewState["dtRemark"];
		
			if(dtRelation.Rows.Count == 0)
			{
				return;
			}
            
			if(Request.Form["text1"] == null)
				return;

			DataGridPro1.DataSource = dtRelation;
			DataGridPro1.DataBind();

			int count = dtRelation.Rows.Count;

			for(int i = 0 ;i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{

				if( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号" )
				{
					// The row-number field shows the row count, e.g. 4 when the table holds four
					// rows. Unlike the field AddRow writes, it is not disabled.
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\"  >"
                        ,i.ToString(),count.ToString());
				}
				else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
					&& (Request.Form["text" + i.ToString()].ToString().Trim() != "" ) )
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =

						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text" + i.ToString()].ToString().Trim()) );
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					// An empty posted value produces an empty field, not the bound value.
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString()
						);
				}
				else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
					&& (Request.Form["text" + i.ToString()].ToString().Trim() != "" ) )
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text" + i.ToString()].ToString().Trim()) );
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString()
						);
				}
				else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
					&& (Request.Form["text" + i.ToString()].ToString().Trim() != "" ) )
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form["text" + i.ToString()].ToString().Trim()) );
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[count-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >",i.ToString()
						);
				}
			}

		}

		/// <summary>
		/// Serves two calls. In save mode (ViewState "SaveAddRow" set) it validates the posted
		/// fields, copies them into the last table row, rebinds and stops. Otherwise it does the
		/// same copy for any row already being added, then appends a fresh empty row and renders it
		/// as input fields. A failed check alerts the user, re-renders the entry through Update and
		/// sets iFlag to -1.
		/// </summary>
		private void AddRow() // new record item row
		{// add the record item 
			bool bFlag = false;
			System.Data.DataTable dt = (System.Data.DataTable)ViewState["dtRemark"];
			int l = dt.Rows.Count;


			// Values are copied only when the table has rows and the add form was posted; when
			// text1 is absent, only the new row is appended.
			if( (l != 0) && (Request.Form["text1"] != null) )
			{
				for(int i = 0 ; i < DataGridPro1.theDataGrid.Columns.Count ;i++)
				{// inspect the record item 
					if( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					{

						// The row number is computed from the row count, not read from the post:
						// the last of four rows gets 4.
						dt.Rows[l-1][ "行号"] = l;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
					{
						// 行序 is required and must pass InspectRowOrder before Double.Parse, so the
						// parse only gets strings like "12" or "3.5".
						if((Request.Form["text" + i.ToString() ] == null) || (Request.Form["text" + i.ToString() ].ToString().Trim() == "") )
						{
							JSUtil.Alert(this," 行序不允许为空！"); 
							bFlag = true;
							break;
						}

						if(!InspectRowOrder(Request.Form["text" + i.ToString() ].ToString().Trim()) )
						{
							JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)"); 
							bFlag = true;
							break;
						}

						dt.Rows[l-1][ "行序"] =
							System.Double.Parse(
							Request.Form["text" + i.ToString() ].ToString().Trim() );

					}
					else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题" )
						&& (Request.Form["text" + i.ToString() ].ToString().Trim() != "") )
					{

						// Length limits apply to the trimmed text: at most 20 characters for 标题
						// and 50 for 备注. An empty 标题 or 备注 leaves that field of the row as it was.
						if(Request.Form["text" + i.ToString() ].ToString().Trim().Length > 20)
						{
							JSUtil.Alert(this," 您输入的标题过长！"); 
							bFlag = true;

							break;
						}

						dt.Rows[l-1][ "标题"] = Request.Form["text" + i.ToString() ].ToString().Trim();
					}
					else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注" )
						&& (Request.Form["text" + i.ToString() ].ToString().Trim() != "") )
					{

						if(Request.Form["text" + i.ToString() ].ToString().Trim().Length > 50)
						{
							JSUtil.Alert(this," 您输入的备注过长！"); 
							bFlag = true;

							break;
						}

						dt.Rows[l-1][ "备注"] = Request.Form["text" + i.ToString() ].ToString().Trim();
					}
				}
			}


			// After a failed check, the typed values are put back into the input fields, and iFlag
			// tells Page_Load not to save.
			if(bFlag == true)
			{
				Update();
				iFlag = -1;
				return;
			}

			// In save mode no new row is appended. The marker is removed and the filled-in table
			// is stored back for SaveAddRow.
			if( ViewState["SaveAddRow"] != null)
			{
				ViewState.Remove("SaveAddRow");

				ViewState.Add("dtRemark" , dt);
				DataGridPro1.DataSource = dt;
				DataGridPro1.DataBind();

				// Add the record item is finish!
				return ;
			}


			// add new item row
            DataRow newItemRow = dt.NewRow();

			// add the row item
			dt.Rows.Add(newItemRow);

			// Binding creates the grid item for the new row, which the loop below then turns into
			// input fields.
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();

			ViewState.Add("dtRemark" , dt);

			// reset reload control

			l = dt.Rows.Count;


			for(int i = 0 ; i < DataGridPro1.theDataGrid.Columns.Count ;i++)
			{				

				if( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
				{
					// The new row's number is shown in a disabled field; for a table that now has
					// five rows, it shows 5.
					DataGridPro1.theDataGrid.Items[l-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 46px; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">", i.ToString(),l.ToString()
						);
				}

				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序")
				{
					DataGridPro1.theDataGrid.Items[l-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 63px; \" type=\"text\"    name=\"text{0}\"  >", i.ToString()
						);
				}

				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[l-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 146px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString()
						);
				}

				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[l-1].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 290px; \" type=\"text\"   name=\"text{0}\"  >", i.ToString()
						);
				}
				
			}
			
			
		}
		/// <summary>
		/// Inserts only the last ViewState row, the one AddRow just filled, as a new remark for the
		/// quote held in ViewState "strRemarkQuoteID". Returns 0 on success. Returns -1 when that
		/// state is missing or the insert fails; on a failed insert the error is shown to the user.
		/// </summary>
		private int SaveAddRow()
		{
			if(ViewState["dtRemark"] == null)
			{
				return -1;
			}

			if(ViewState["strRemarkQuoteID"] == null)
			{
				return -1;
			}

			System.Data.DataTable dt = (System.Data.DataTable)ViewState["dtRemark"];
			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand();
			cmd.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			int l = dt.Rows.Count - 1;
			
			string strColumns = null;
			string strValues = null;

			// get the BillID used by the Remark
			string strBillID = GetBillID(ViewState["strRemarkQuoteID"].ToString());
			
			// AddLog reads this bill ID to find the inserted row.
			ViewState.Add("strBillID" ,strBillID);


			strColumns = "单据种类";
			strValues = "'QUO'";

			strColumns += ",单据号";
			strValues += ",@BillID";
			cmd.Parameters.Add(new SqlParameter("@BillID", strBillID));

			strColumns += ",组群码";
			strValues += ",'******'";

							
			// Each table column adds its caption as the column name and a parameter named @p plus
			// its index, so column order decides parameter names. 行号 and 行序 are passed as typed
			// values; other columns go as strings, where a DBNull value becomes an empty string.
			for(int i = 0 ;i < dt.Columns.Count; i++ )
			{
				if( (dt.Columns[i].Caption.ToString() == "行号")
					||(dt.Columns[i].Caption.ToString() == "行序"))
				{
					strColumns = strColumns + "," + dt.Columns[i].Caption.ToString();
					strValues = strValues + ",@p" + i.ToString();
					cmd.Parameters.Add(new SqlParameter("@p" + i.ToString(), dt.Rows[l][i]));
				}
				else
				{
					strColumns = strColumns + "," + dt.Columns[i].Caption.ToString();
					strValues = strValues + ",@p" + i.ToString();
					cmd.Parameters.Add(new SqlParameter("@p" + i.ToString(), dt.Rows[l][i].ToString()));
				}
			}
            
			cmd.CommandText = String.Format(
				" insert into  基础信息_单据备注({0}) values({1})"
				, strColumns, strValues);

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this , ("更新数据库出错，请重新再试！" + e.Message) ); 
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();

			return 0;
		}

        
		/// <summary>
		/// Writes the success log entry for the row just inserted. It looks up that row's 自动编号 by
		/// bill ID and row number and passes it to DBUtil.WriteLog. It needs "strBillID" to have
		/// been stored by SaveAddRow, and writes nothing when the lookup finds no row.
		/// </summary>
		private void AddLog()
		{
			if((ViewState["dtRemark"] == null)
				|| (ViewState["strBillID"] == null) )
			{
				return ;
			}

			System.Data.DataTable dt = (System.Data.DataTable)ViewState["dtRemark"];
			int l = dt.Rows.Count - 1;

			System.Data.SqlClient.SqlDataReader myreader;
			System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand();
			cmd.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			cmd.CommandText =

				"select  自动编号  from  基础信息_单据备注   where  单据种类='QUO'" +
				"and 单据号=@BillID and 行号=@RowNo";
			cmd.Parameters.Add(new SqlParameter("@BillID", ViewState["strBillID"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@RowNo", dt.Rows[l]["行号"].ToString()));

			myreader = cmd.ExecuteReader();
         
			if(myreader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress,
					285, myreader[0].ToString(), "增加报价单备注资料成功！");
			}

			myreader.Close();
			sqlConnection1.Close();

			return ;
	
		}
		/// <summary>
		/// Checks the login, then handles one-shot Session flags in a fixed order: a new quote ID,
		/// a delete request, saving an added row, saving an edit, then a named Event. Each branch
		/// removes its flag and returns. Only when no flag is set does it re-render the row being
		/// added or edited and handle Event=DeleteRow from the query string.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				// Response.End stops the request here, so nothing below runs without a user ID.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The handler is attached on every request because each request gets a new page
			// object.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if(!IsPostBack)
			{
				// default initial the value of the datagrid 

				// obtain the source relationship column above the specific DataTable Object
				dtRemark.Columns.Add(new System.Data.DataColumn("行号",typeof(int)));
				// Typed columns on the first request mean new rows take an int row number and a
				// double row order.
				dtRemark.Columns.Add(new System.Data.DataColumn("行序",typeof(double)));
				dtRemark.Columns.Add(new System.Data.DataColumn("标题",typeof(string)));
				dtRemark.Columns.Add(new System.Data.DataColumn("备注",typeof(string)));
				


				// Four widths, one per column, in the order the columns are added in
				// create_remarkdata_below_Init.
				DataGridPro1.szColumnsWidth = "50,65,150,300";

				ViewState.Add("dtRemark" , dtRemark);

				// the source for appointing data box
				DataGridPro1.DataSource = dtRemark;

				// Binding data box
				DataGridPro1.DataBind();
			}
			

			//
			// bind the DataGrid control
			//
			// store the QuoteID in ViewState and read its remarks automatically
			//
			if(Session["strRemarkQuoteID"] != null)
			{
				// The quote ID moves from Session to ViewState, so it is read once and then
				// travels with this page on postbacks.
				ViewState.Add("strRemarkQuoteID" , Session["strRemarkQuoteID"].ToString());

				Session.Remove("strRemarkQuoteID");
		

				GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());

				return;
			}
			else if(Session["strDeleteRow"] != null)
			{
				Session.Remove("strDeleteRow");

				if( (ViewState["iSelection"] == null)
					&& (ViewState["strDataGridSelection"] != null) )
				{
					// Asks for confirmation only when no row is being edited and a row is
					// selected. The call carries this page's URL with Event=DeleteRow, which the
					// query-string branch below handles.
					JSUtil.Confirm(this, "您确定要删除此记录项吗?"
						, "parent.frames[\"frame_main\"].create_remarkdata_below" , "create_remarkdata_below.aspx?Event=DeleteRow");
				}
				return;
			}
			else if(Session["strSaveAddRow"] != null)
			{
				Session.Remove("strSaveAddRow");

				iFlag = 0;

				// The marker puts AddRow in save mode, so it fills the last row instead of
				// appending another.
				ViewState.Add("SaveAddRow" , "yes");
				AddRow();

				// SaveAddRow runs only if AddRow's checks passed. On success, the log is written,
				// the top frame is submitted with a success flag in Session, the grid is reloaded
				// from the database and add mode ends. On failure, add mode stays on so the entry
				// is kept.
				if((iFlag != -1)&&(SaveAddRow() != -1))
				{
					AddLog();
					Session.Add("SaveSuccessEdit" , "yes");

					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_remarkdata_top");

					GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());

					ViewState.Remove("strAddRowEdit");
				}

				return;
			}
			else if( Session["strSaveEditRow"] != null)
			{
				Session.Remove("strSaveEditRow");


				// On success, edit mode ("iSelection") and the selection are cleared. The grid is
				// then reloaded from the database, so the saved values replace the input fields.
				if(SaveEditRow() != -1)
				{
					ViewState.Remove("iSelection");
					ViewState.Remove("strDataGridSelection");

					Session.Add("SaveSuccess" , "yes");

					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_remarkdata_top");

					GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
				}

				return;
			}
			else if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// Starts add mode; the ViewState marker makes later postbacks call Update, so
					// the new row keeps its input fields.
					case "strAddRowEdit":
					{
						ViewState.Add("strAddRowEdit" , "yes");
						AddRow();
						Session.Remove("Event");
						break;
					}
					// Leaving add mode reloads from the database, which drops the unsaved row when
					// the quote already has stored remarks.
					case "ShowByExitAddRow":
					{
						ViewState.Remove("strAddRowEdit");
						GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
						Session.Remove("Event");
						break;
					}
					// Opens the selected row for editing.
					case "strEditRow":
					{
						EditRow();
						Session.Remove("Event");
						break;
					}
					// Leaving edit mode clears the edit index and the selection, then reloads the
					// rows from the database.
					case "ShowByExitEditRow":
					{
						ViewState.Remove("iSelection");
						ViewState.Remove("strDataGridSelection");
						GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());
						Session.Remove("Event");
						break;
					}
					default:
					{
						break;
					}
				}

				return;
			}
			else if(ViewState["strAddRowEdit"] != null)
			{
				// In add mode with no flag set, keeps the typed values of the new row.
				Update();
            }

            // Runs on every request that gets this far, and does nothing unless a row is being
            // edited.
            UpdateByEdit();



			if( (Request.QueryString["Event"] != null) )
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "DeleteRow":
					{
						// Same conditions as the confirmation: no edit in progress and a row
						// selected.
						if((ViewState["iSelection"] == null)&&(ViewState["strDataGridSelection"] != null))
						{
							if((ViewState["strRemarkQuoteID"] != null) && (DeleteRow() != -1) )
							{
								GetDataByQuoteID(ViewState["strRemarkQuoteID"].ToString());

								// GetDataByQuoteID leaves ViewState untouched when the quote has
								// no rows left, so binding the ViewState table here covers that
								// case with the table DeleteRow already trimmed.
								DataGridPro1.DataSource = (System.Data.DataTable)ViewState["dtRemark"];
								DataGridPro1.DataBind();

								ViewState.Remove("strDataGridSelection");
                                // The selection is cleared and the top frame is told to disable
                                // its toolbar.
                                Session.Add("EnableToolbar", "false");
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_remarkdata_top");
							}
						}
						break;
					}
				}

			}
		

		}
     
		#region 代码:DataGridPro1_OnSelectionChanged         用户选择数据表格上的数据行／窗口刷新发出此事件
		// theDataGrid: the current data grid; arr_bSelection: the selection state of each row;
		// iMouseClickedRowIndex: the index of the row the user clicked (-1 if none).
		//
		// Stores the key of the clicked row in ViewState, enables the toolbar
		// and submits the top frame so that it refreshes.
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iLineNo = iMouseClickedRowIndex;
			string strReserveID = null;

			if( iLineNo != -1 )
			{
				// Cell 0 is the 行号 column, so the stored selection is the row number as displayed.
				// It is later matched against column 0 of the table and used as @RowNo.
				strReserveID =
					DataGridPro1.theDataGrid.Items[ iLineNo ].Cells[ 0 ].Text.ToString().Trim();

				ViewState.Add( "strDataGridSelection" , strReserveID );
				
			}

            // The toolbar is enabled and the top frame submitted even when no row was clicked
            // (index -1).
            Session.Add("EnableToolbar", "true");
            JSUtil.SubmitForm(this, "top.frames[\"frame_top\"].create_remarkdata_top");
			
		}
		#endregion

		/// <summary>
		/// Deletes the selected remark by rewriting the whole bill in one transaction. It deletes
		/// every 'QUO' row of the bill with the fixed group code, removes the selected row from the
		/// ViewState table, and inserts the remaining rows again numbered 1 to n. For rows 1, 2 and
		/// 3 with row 2 selected, old row 1 goes back as 1 and old row 3 as 2, keeping their 行序, 标题
		/// and 备注. Any failure rolls everything back and returns -1.
		/// </summary>
		private int DeleteRow()
		{
			System.Data.SqlClient.SqlCommand cmdData=new System.Data.SqlClient.SqlCommand();
			cmdData.Connection = sqlConnection1;

			string strBillID = GetBillID(ViewState["strRemarkQuoteID"].ToString());
			// Stored for the insert loop below, which reads the bill ID back from ViewState.
			ViewState.Add("strBillID" ,strBillID);

			sqlConnection1.Close();
			sqlConnection1.Open();

			System.Data.SqlClient.SqlTransaction tran = sqlConnection1.BeginTransaction();
			cmdData.Transaction = tran;

			cmdData.CommandText = "delete  基础信息_单据备注   where  单据种类='QUO'  and  组群码='******'  and   单据号=@BillID  ";
			cmdData.Parameters.Add(new SqlParameter("@BillID", strBillID));

			try
			{
				cmdData.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				tran.Rollback();
				JSUtil.Alert(this , ("备注资料删除出错！" + e.Message) ); 

				sqlConnection1.Close();

				return -1;
			}

			System.Data.DataTable dtRemarkTemp = (System.Data.DataTable)ViewState["dtRemark"];

			int i ;

			for(i = 0 ;i < dtRemarkTemp.Rows.Count; i++)
			{
				// Rows are matched on the string form of column 0 (行号), so "3" matches the row
				// numbered 3. If nothing matches, no row is removed and the rows are rewritten
				// unchanged.
				if(dtRemarkTemp.Rows[i][0].ToString().CompareTo(ViewState["strDataGridSelection"].ToString() ) == 0)
				{
					dtRemarkTemp.Rows.RemoveAt(i);
					break;
				}
			}





			if((dtRemarkTemp != null)&&(dtRemarkTemp.Rows.Count != 0) )
			{

				string strColumns = null;
				string strValues = null;
				// ll is the new row number; it starts at 1 and rises with each inserted row,
				// regardless of the old numbers.
				int ll = 1;
				
				for(int j = 0 ;j < dtRemarkTemp.Rows.Count; j++)
				{

					strColumns = null;
					strValues = null;
					// The command object is reused for each insert, so its parameters are cleared
					// first; the transaction set above stays on it.
					cmdData.Parameters.Clear();

					strColumns = "单据种类";
					strValues = "'QUO'";

					strColumns += ",单据号";
					strValues += ",@BillID";
					cmdData.Parameters.Add(new SqlParameter("@BillID", ViewState["strBillID"].ToString()));

					strColumns += ",组群码";
					strValues += ",'******'";

					for(int k = 0 ;k < dtRemarkTemp.Columns.Count; k++ )
					{
						if(dtRemarkTemp.Columns[k].Caption.ToString() == "行序")
						{
							strColumns = strColumns + "," + dtRemarkTemp.Columns[k].Caption.ToString();
							strValues = strValues + ",@p" + k.ToString();
							cmdData.Parameters.Add(new SqlParameter("@p" + k.ToString(), dtRemarkTemp.Rows[j][k]));
						}
						else if(dtRemarkTemp.Columns[k].Caption.ToString() == "行号")
						{
							strColumns += ",行号";
							strValues = strValues + ",@p" + k.ToString();
							cmdData.Parameters.Add(new SqlParameter("@p" + k.ToString(), ll));
						}
						else
						{
							strColumns = strColumns + "," + dtRemarkTemp.Columns[k].Caption.ToString();
							strValues = strValues + ",@p" + k.ToString();
							cmdData.Parameters.Add(new SqlParameter("@p" + k.ToString(), dtRemarkTemp.Rows[j][k].ToString()));
						}
					}

					cmdData.CommandText = String.Format(
						" insert into  基础信息_单据备注({0}) values({1})"
						, strColumns, strValues);

					try
					{
						cmdData.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this , ("更新数据库出错，请重新再试！" + e.Message) ); 
						tran.Rollback();
						sqlConnection1.Close();
						return -1;
					}

					ll++;
				}
			}

			// Commits only after the delete and every insert have succeeded; with no rows left, it
			// commits the delete alone.
			tran.Commit();
			DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 285, null, "备注资料删除成功！");

			sqlConnection1.Close();

			return 0;
		}

		/// <summary>
		/// Turns the selected row into an edit form. It finds the row's index by matching column 0
		/// against the stored selection and records it in ViewState "iSelection", which marks edit
		/// mode for Page_Load and UpdateByEdit. It then replaces the 行序, 标题 and 备注 cells with input
		/// fields prefilled from their current text; the row number stays read-only. Nothing
		/// happens if no row is selected or the selection is not in the table.
		/// </summary>
		private void EditRow()
		{
			string strIndex = null;
			int iSelection = -1;

			if(ViewState["strDataGridSelection"] == null)
			{
				return;
			}

			strIndex = ViewState["strDataGridSelection"].ToString();

			System.Data.DataTable dtTempRemark = (System.Data.DataTable)ViewState["dtRemark"];

			for(int i = 0 ;i < dtTempRemark.Rows.Count; i++)
			{
				if(dtTempRemark.Rows[i][0].ToString().CompareTo(strIndex) == 0)
				{
					iSelection = i;
					ViewState.Add("iSelection" , iSelection);
					break;
				}
			}

			if(iSelection == -1)
			{
				return;
			}

			for(int i = 0 ;i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序" )
				{
					// The cell text is decoded before being encoded into the value attribute, so
					// text the cell already holds in encoded form is not encoded twice.
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 63px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">"
                        ,i.ToString()
						,HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()))
						);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 146px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">"
                        ,i.ToString()
						,HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()))
						);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text =
						string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 290px;\" type=\"text\"  name=\"text{0}\"   value=\"{1}\">"
                        ,i.ToString()
						,HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()))
						);
				}
			}


		}

		/// <summary>
		/// While a row is in edit mode, puts the posted values back into that row's input fields
		/// after each postback, so edits survive round trips. A field posted empty or not posted is
		/// skipped, and its cell keeps whatever the grid restored. Values are not trimmed here.
		/// </summary>
		private void UpdateByEdit()
		{
			if( ViewState["iSelection"] == null)
			{
				return;
			}

			int iSelection = (int)ViewState["iSelection"];

			for(int i = 0 ;i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{

				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序"
					&& ( Request.Form["text" + i.ToString()] != null)
					&& ( Request.Form["text" + i.ToString()].ToString() != "") )
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text =
						string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:63px;\" type=\"text\"    name=\"text{0}\" value=\"{1}\">"
                        ,i.ToString(),HttpUtility.HtmlEncode(Request.Form["text" + i.ToString()].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题"
					&& ( Request.Form["text" + i.ToString()] != null)
					&& ( Request.Form["text" + i.ToString()].ToString() != "") )
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text =
						string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:146px;\" type=\"text\"    name=\"text{0}\" value=\"{1}\">"
                        ,i.ToString(),HttpUtility.HtmlEncode(Request.Form["text" + i.ToString()].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注"
					&& ( Request.Form["text" + i.ToString()] != null)
					&& ( Request.Form["text" + i.ToString()].ToString() != "") )
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text =
						string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH:290px;\" type=\"text\"    name=\"text{0}\" value=\"{1}\">"
                        ,i.ToString(),HttpUtility.HtmlEncode(Request.Form["text" + i.ToString()].ToString()));
				}


			}

		}

		/// <summary>
		/// Validates the edit form and updates the selected remark in place. 行序 is required and
		/// checked as in AddRow; 标题 and 备注 are optional and keep their stored values when left
		/// empty. Returns -1 with an alert on any failed check or database error, otherwise 0.
		/// </summary>
		private int SaveEditRow()
		{
			string strSetClause=null;
			string strRowOrder = null;
			string strTitle = null;
			string strRemark = null;
			
			if( (ViewState["strRemarkQuoteID"] == null)
				||(ViewState["strDataGridSelection"] == null) )
			{
				return -1;
			}

			
			for(int i = 0 ;i < DataGridPro1.theDataGrid.Columns.Count; i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行序" )
				{
					if( (Request.Form["text" + i.ToString()] == null)
						|| ( Request.Form["text" + i.ToString()].ToString().Trim() == "") )
					{
						JSUtil.Alert(this," 行序不允许为空！"); 
						return -1;
					}

					
					if(!InspectRowOrder(Request.Form["text" + i.ToString() ].ToString().Trim()) )
					{
						JSUtil.Alert(this," 您输入的行序有误！( 应为不大于4位的自然数)"); 
						return -1;
					}

					strRowOrder = Request.Form["text" + i.ToString() ].ToString().Trim();
					// 行序 comes first in grid order and is required, so the SET clause starts with
					// it and later parts get a leading comma, e.g. " 行序= @RowOrder, 备注= @Remark".
					strSetClause = strSetClause + " 行序= @RowOrder";
				}
				else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "标题")
					&& ( Request.Form["text" + i.ToString()] != null)
					&& ( Request.Form["text" + i.ToString()].ToString().Trim() != "") )
				{
					if(Request.Form["text" + i.ToString()].ToString().Trim().Length > 20)
					{
						JSUtil.Alert(this , " 您输入的标题过长！"); 
						return -1;
					}

					// Length is checked on the trimmed text, but the untrimmed text is stored.
					strTitle = Request.Form["text" + i.ToString()].ToString();
					strSetClause = strSetClause + ", 标题= @Title";
				}
				else if( (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
					&& ( Request.Form["text" + i.ToString()] != null)
					&& ( Request.Form["text" + i.ToString()].ToString().Trim() != "") )
				{
					if(Request.Form["text" + i.ToString()].ToString().Trim().Length > 50)
					{
						JSUtil.Alert(this , " 您输入的备注过长！"); 
						return -1;
					}

					strRemark = Request.Form["text" + i.ToString()].ToString();
					strSetClause = strSetClause + ", 备注= @Remark";
				}
	
			}

			// If no editable column was found, the clause stays null and the method returns 0
			// without touching the database.
			if(strSetClause != null)
			{
				System.Data.SqlClient.SqlCommand cmd=new System.Data.SqlClient.SqlCommand();
				cmd.Connection = sqlConnection1;

				string strBillID = GetBillID(ViewState["strRemarkQuoteID"].ToString());

				sqlConnection1.Close();
				sqlConnection1.Open();
				
				cmd.CommandText = string.Format(" update  基础信息_单据备注  set{0}  where  单据种类='QUO' and  单据号=@BillID and  行号=@RowNo ",
					strSetClause );
				cmd.Parameters.Add(new SqlParameter("@BillID", strBillID));
				// The row is addressed by the row number stored when it was selected.
				cmd.Parameters.Add(new SqlParameter("@RowNo", ViewState["strDataGridSelection"].ToString()));

				// Parameters are added only for the parts present in the SET clause.
				if(strRowOrder != null)
				{
					cmd.Parameters.Add(new SqlParameter("@RowOrder", strRowOrder));
				}

				if(strTitle != null)
				{
					cmd.Parameters.Add(new SqlParameter("@Title", strTitle));
				}

				if(strRemark != null)
				{
					cmd.Parameters.Add(new SqlParameter("@Remark", strRemark));
				}

				try
				{
					cmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 285, null, "修改报价记录项成功！");
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message ); 
					sqlConnection1.Close();
					return -1;
				}

				sqlConnection1.Close();
			}

			return 0;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 如果调用 CODEGEN，则需要该调用。
			//
			InitializeComponent();
			// InitializeComponent must run first, because base.OnInit raises Init and
			// create_remarkdata_below_Init has to be attached by then.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_remarkdata_below_Init);

		}
		#endregion

		/// <summary>
		/// Sets up the grid during Init: single-row selection, full alignment and four bound
		/// columns whose header text and data field share one name. Their order fixes the column
		/// indices 0 to 3, and so the form field names text0 to text3. The header names are what
		/// the other methods here match on.
		/// </summary>
		private void create_remarkdata_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;

			System.Web.UI.WebControls.BoundColumn MyBoundColumn;
			string[] DataColumn = {"行号","行序","标题","备注"};

			DataGridPro1.Align =  brametra.CustomControl.DataGridPro.GridAlign.Full;


			for (int i = 0; i <= DataColumn.GetUpperBound(0); i++)
			{
				MyBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				MyBoundColumn.HeaderText = DataColumn[i];
				MyBoundColumn.DataField = DataColumn[i];
				DataGridPro1.theDataGrid.Columns.Add(MyBoundColumn);
			}

		}

	}
}
