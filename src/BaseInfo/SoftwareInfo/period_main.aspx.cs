/*
 * Stores and edits accounting periods in table 系统数据_系统期间, keyed by a module code and a year, with
 * up to thirteen rows each holding a month number, a start date and an end date. Page_Load is the
 * dispatcher: it reads a selection or a command (Add, Edit, Save, Delete, Quit) that other frames
 * leave in Session, and query-string flags posted by the grid's double-click and blur handlers.
 * Add_period and edit_periods render 13 rows of text inputs named startN and endN. JudgeInput and
 * Judge_Date check one cell as the user edits it, and Save_period re-checks every row before
 * writing. Between requests the module and year, the edit mode and the row and column being edited
 * are carried in ViewState keys ArrPara, Add_Edit, HS and iDate, and the module's display name is
 * mapped to a short code before any SQL runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// 期间设置页面。
	/// </summary>
	public class period_main : System.Web.UI.Page
	{
        /// <summary>
        /// One connection per page instance, shared by every query method here. Each method opens
        /// it just before its commands and closes it afterwards. SqlConnection.Open throws on a
        /// connection that is already open, so each method must leave it closed before another one
        /// opens it again, as ShowAll does after a save.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Web.UI.WebControls.TextBox TextBox1;
        /// <summary>
        /// Shown only in Add mode. Save_period maps its selected item's text, not its value, to a
        /// module code, and it is reset to the first item when Add mode ends.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txt_Year;
        /// <summary>
        /// Shows the module display name of the current selection; it is cleared after a delete, or
        /// on quit when no selection is remembered.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_ID;
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Button1 and Button2 are enabled only by the Add command; every other path that sets them
        /// disables them.
        /// </summary>
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;
        /// <summary>
        /// Scratch row reused by Add_period and edit_periods while filling dt.
        /// </summary>
        private System.Data.DataRow dr;
        /// <summary>
        /// Created fresh with each page instance, so the columns that Add_period or edit_periods
        /// add exist only for the current request. Running both in one request would add the same
        /// column names twice, which DataTable rejects.
        /// </summary>
        private System.Data.DataTable dt=new System.Data.DataTable();

        /// <summary>
        /// Binds the reader's rows, then rewrites every cell outside the first column by parsing
        /// its text as a date and printing it as a short date. The columns after the month column
        /// must therefore hold parsable date text, or DateTime.Parse throws. The reader is read to
        /// its end here and left for the caller to close.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
			// Items.Count is the number of bound rows, so an empty result leaves nothing to
			// reformat.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(j!=0)
					{
						// Column 0 holds the month number and is left as bound; only the start and
						// end columns are reformatted.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim()).ToShortDateString().ToString();
					}
				}
			}
		}

		/// <summary>
		/// Binds an in-memory table as it is, without the date reformatting that ShowDataGrid
		/// applies, because the cells are overwritten with inputs right after.
		/// </summary>
		private void ShowDataGridPro(System.Data.DataTable dt)
		{
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Loads and shows the saved periods for one selection. strPara[0] is a module display name
		/// and strPara[1] the year as text. Any name other than the five listed leaves moduleId
		/// null, and the query then runs with an empty code. The connection is open only for the
		/// read and is closed after the grid has consumed the reader.
		/// </summary>
		private void ShowAll(string[] strPara)
		{
			string moduleId=null;
			// These ifs are not chained, so every comparison runs, but the five names differ and
			// at most one matches.
			if(strPara[0]=="销售订单系统")
			{
				moduleId="SAS";
			}
			if(strPara[0]=="仓储库存系统")
			{
				moduleId="INV";
			}
			if(strPara[0]=="应收帐款系统")
			{
				moduleId="ACR";
			}
			if(strPara[0]=="应付帐款系统")
			{
				moduleId="ACP";
			}
			if(strPara[0]=="票据现金系统")
			{
				moduleId="NMS";
			}
			SqlDataReader dreader;
			SqlCommand cmd_exeDreader=new SqlCommand();
			cmd_exeDreader.CommandText ="select 月份,开始日期,结束日期";
			cmd_exeDreader.CommandText +=" from 系统数据_系统期间 where 系统编号=@sysId and 年度=@year";
			cmd_exeDreader.Parameters.Add(new SqlParameter("@sysId",moduleId==null?"":moduleId));
			cmd_exeDreader.Parameters.Add(new SqlParameter("@year",strPara[1]));
			sqlConnection1.Open();
            cmd_exeDreader.Connection =sqlConnection1;
			dreader=cmd_exeDreader.ExecuteReader();
			ShowDataGrid(dreader);
			// The reader is closed before the connection, once ShowDataGrid has read every row.
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Leaves Add or Edit mode. If a selection is remembered in ViewState ArrPara, the grid is
		/// reloaded from the database, which drops any unsaved input. Otherwise the form is cleared
		/// and the grid hidden. Both paths set Session renew and submit the period_left form of the
		/// left frame.
		/// </summary>
		private void Quit()
		{
			DropDownList1.SelectedIndex=0;
			DropDownList1.Visible=false;
			if(ViewState["ArrPara"]!=null)
			{
				txt_ID.Visible=true;
				txt_Year.Enabled=false;
				Button1.Enabled=false;
				Button2.Enabled=false;
				// Removing iDate and Add_Edit means a later picker result or blur post is no
				// longer handled as an edit, because those branches in Page_Load need Add_Edit.
				ViewState.Remove("iDate");
				ViewState.Remove("Add_Edit");
				
				ShowAll((string[]) ViewState["ArrPara"]);

			}
			else
			{
				txt_ID.Visible=true;
				txt_ID.Text="";
				txt_Year.Enabled=false;
				txt_Year.Text="";
				Button1.Enabled=false;
				Button2.Enabled=false;
				DataGridPro1.Visible=false;
			}
			// Session renew is set before the left frame's form is submitted.
			Session.Add("renew","renew");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].period_left");
		}

		/// <summary>
		/// Runs on every request. Without a session uid the user is sent to the login page. A
		/// pending DataGridSelection in Session takes priority over everything else and shows that
		/// selection read-only. Otherwise a first load resets the form, and a post back is handled
		/// in this order: picker request, blur check, a command in Session Event, then a picked
		/// value in Session mySelectedData. The picker and blur branches return once handled; a
		/// command is followed by the picked-value check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Ends the request so that nothing below runs for a user who is not logged in.
				Response.End();
			}

			if(Session["DataGridSelection"]!=null)
			{
				// Split on commas, so an input of name,year gives strPara[0] the name and
				// strPara[1] the year.
				string[] strPara=Session["DataGridSelection"].ToString().Split(',');
				// Kept in ViewState so Quit, Delete_period and the Edit save can still find the
				// module and year on later post backs, after the Session entry is removed below.
				ViewState.Add("ArrPara",strPara);
				ShowAll(strPara);
				DataGridPro1.Visible=true;
				txt_ID.Text=strPara[0];
				txt_Year.Text=strPara[1];
				txt_ID.Visible=true;
				DropDownList1.Visible=false;
				txt_ID.Enabled=false;
				txt_Year.Enabled=false;
				// Removed so that later post backs fall through to the command and editing
				// branches instead of reloading this selection every time.
				Session.Remove("DataGridSelection");
			}
			else
			{
				if(!IsPostBack)
				{
					ViewState.Remove("iDate");
					ViewState.Remove("Add_Edit");
					ViewState.Remove("end");
					ViewState.Remove("begin");
					// A first load shows an empty, read-only form until a selection or an Add
					// command arrives.
					txt_ID.Visible=true;
					txt_ID.Enabled=false;
					DropDownList1.Visible=false;
					txt_Year.Enabled=false;
					Button1.Enabled=false;
					Button2.Enabled=false;
					DataGridPro1.bAllowSelection=false;
					UIUtil.ResetDataGridColumnWidth(DataGridPro1,434);
				}
				else
				{
					// A post back with Startdb=true and a row index in RW asks for the date
					// picker. iDate 1 marks the start column and HS the row, so the picked value
					// handled further down lands in that row's start cell.
					if(Request.QueryString["Startdb"]=="true")
					{
						ViewState.Add("iDate",1);
						// Convert.ToInt32 turns a missing RW into 0, the first row; non-numeric
						// text throws.
						ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
						// These scripts point the form action back at period_main.aspx with the
						// flags set to false, so the next post back doesn't enter these branches
						// again. The dialog is then opened and the method returns, leaving command
						// handling for a later request.
						JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Startbl=false\";");
						JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Startdb=false\";");
						JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx",350,250,"period_main");
						return;
					}

					// A blur on a typed start date posts Startbl=true. The value is checked only
					// while adding or editing, and JudgeInput then tests the row's start input
					// against its end and against every other row.
					if(Request.QueryString["Startbl"]=="true")
					{
						ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
						if(ViewState["Add_Edit"]!=null)
						{
							// The Edit and Add branches do the same work; any other Add_Edit value
							// falls through to the later branches.
							if((string)ViewState["Add_Edit"]=="Edit")
							{
								ViewState.Add("iDate",1);
								JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Startbl=false\";");
								// The posted form must contain start{HS}, because ToString on a
								// missing field throws; the text is trimmed before parsing.
								JudgeInput(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim());
								return;
							}
							else
							{
								if((string)ViewState["Add_Edit"]=="Add")
								{
									ViewState.Add("iDate",1);
									JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Startbl=false\";");
									JudgeInput(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim());
									return;
								}
							}
						}
					}

					// Same as the start picker, but iDate 2 sends the picked value to the end
					// column.
					if(Request.QueryString["Enddb"]=="true")
					{
						ViewState.Add("iDate",2);
						ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
						JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Endbl=false\";");
						JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Enddb=false\";");
						JSUtil.OpenDialog(this,"SelectStockData_dialog.aspx",350,250,"period_main");
						return;
					}

                    // A blur on an end input; JudgeInput receives the row's trimmed end text.
                    if (Request.QueryString["Endbl"] == "true")
					{
						ViewState.Add("HS",Convert.ToInt32(Request.QueryString["RW"]));
						if(ViewState["Add_Edit"]!=null)
						{
							if((string)ViewState["Add_Edit"]=="Edit")
							{
								ViewState.Add("iDate",2);
								JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Endbl=false\";");
								JudgeInput(Request.Form["end"+(int)ViewState["HS"]].ToString().Trim());
								return;
							}
							else
							{
								if((string)ViewState["Add_Edit"]=="Add")
								{
									ViewState.Add("iDate",2);
									JSUtil.ExecuteBlock(this,"window.document.period_main.action=\"period_main.aspx?Endbl=false\";");
									JudgeInput(Request.Form["end"+(int)ViewState["HS"]].ToString().Trim());
									return;
								}
							}
						}
					}

					// Each case clears Session Event so the same command is not replayed on the
					// next post back. After the switch, processing goes on into the picked-value
					// check below.
					if(Session["Event"]!=null)//经过添加、修改、删除、保存、退出oper
					{
						switch(Session["Event"].ToString())
						{
							// Add enters Add mode and shows 13 blank rows from Add_period, with
							// the drop-down and year box enabled.
							case "Add":
								ViewState.Add("Add_Edit","Add");
								DataGridPro1.Visible=true;
								DropDownList1.Visible=true;
								txt_Year.Enabled=true;
								// Prefilled with the server's current year, which Save_period
								// later requires every entered date to match.
								txt_Year.Text=System.DateTime.Now.Year.ToString();
								Button1.Enabled=true;
								Button2.Enabled=true;
								Add_period();				
								Session["Event"]=null; //清零 Session 
								break;
							case "Save":
								Session.Remove("Event"); //清零 Session 
								Save_period(); 
								break;  
							case "Edit":
								// Edit keeps the remembered module and year; edit_periods refills
								// the inputs from the table that GenSourceTable returns.
								ViewState.Add("Add_Edit","Edit");
								Session.Remove("Event"); //清零 Session
								edit_periods();
								break;
							case "Quit":
								ViewState.Remove("Add_Edit");
								Session.Remove("Event"); //清零 Session 
								Quit();
								break;
							case "Delete":
								Session.Remove("Event"); //清零 Session 
								Delete_period();
								break;
						}
					}

					// A date picked in the dialog arrives in Session mySelectedData and is written
					// into the cell that the earlier picker request chose: iDate 1 means cell 1,
					// the start, and iDate 2 means cell 2, the end, of row HS. ViewState iDate and
					// HS must already be set, because the int casts fail on a missing entry.
					if(Session["mySelectedData"]!=null)
					{
						if(ViewState["Add_Edit"]!=null)
						{
							if((string)ViewState["Add_Edit"]=="Edit")
							{
								if((int)ViewState["iDate"]==1)
								{
									ViewState.Remove("begin");
									// The input is rendered again with the picked value
									// HTML-encoded and the same name start{HS}, so the next post
									// carries it. The value is also kept in ViewState begin, and
									// the Session entry is removed so the value is used once.
									DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Session["mySelectedData"].ToString())+"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
									ViewState.Add("begin",Session["mySelectedData"].ToString());
									Session.Remove("mySelectedData");
									// Judge_Date checks the picked start against this row's posted
									// end and against the other rows; on failure it empties this
									// input again.
									Judge_Date((string)ViewState["begin"]);
								}
								if((int)ViewState["iDate"]==2)
								{
									ViewState.Remove("end");
									// Same as the start case, for the end column; the value is
									// kept in ViewState end.
									DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Session["mySelectedData"].ToString())+"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
									ViewState.Add("end",Session["mySelectedData"].ToString());
									Session.Remove("mySelectedData");
									Judge_Date((string)ViewState["end"]);
								}
							}
							else
							{
								// Add mode handles the picked value exactly as Edit mode does.
								if((string)ViewState["Add_Edit"]=="Add")
								{
									if((int)ViewState["iDate"]==1)
									{
										ViewState.Remove("begin");
										DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Session["mySelectedData"].ToString())+"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
										ViewState.Add("begin",Session["mySelectedData"].ToString());
										Session.Remove("mySelectedData");
										Judge_Date((string)ViewState["begin"]);
									}
									if((int)ViewState["iDate"]==2)
									{
										ViewState.Remove("end");
										DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Session["mySelectedData"].ToString())+"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
										ViewState.Add("end",Session["mySelectedData"].ToString());
										Session.Remove("mySelectedData");
										Judge_Date((string)ViewState["end"]);
									}
								}
							}
						}
					}
				}
			}
		}

		#region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load and period_main_Init before base.OnInit raises
        /// the Init event, so period_main_Init runs in this same request. Calling base first would
        /// raise Init before its handler is attached.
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.period_main_Init);
		}
		#endregion

		/// <summary>
		/// Prepares a blank entry grid. A three-column table of 13 empty rows is bound, then each
		/// row's cells are overwritten with its month number, i+1, and two text inputs named
		/// start{i} and end{i}. Save_period, JudgeInput and Judge_Date read the values back from
		/// Request.Form under these same names and indexes, so row 0 is month 1 and row 12 is month
		/// 13.
		/// </summary>
		private void Add_period()
        {
			dt.Columns.Add(new System.Data.DataColumn("月份",typeof(System.Int32)));
			dt.Columns.Add(new System.Data.DataColumn("开始日期",typeof(string)));
			dt.Columns.Add(new System.Data.DataColumn("结束日期",typeof(string)));

			// The count of 13 must match the loop below, which indexes Items 0 through 12
			// directly.
			for(int i=0;i<13;i++)
			{
				dr=dt.NewRow();
				dt.Rows.Add(dr);
			}

			ShowDataGridPro(dt);
			for(int i=0;i<13;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[0].Text=Convert.ToString(i+1);
				// The blur and double-click handlers get the row index i; Page_Load treats the
				// posted RW value as this row index when it fills ViewState HS.
				DataGridPro1.theDataGrid.Items[i].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+i+"\" onblur=\"Startblur("+i+");\" ondblclick=\"StartDatedbClick("+i+");\" title=\"双击选择。\">";
				DataGridPro1.theDataGrid.Items[i].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+i+"\" onblur=\"Endblur("+i+");\" ondblclick=\"EndDatedbClick("+i+");\" title=\"双击选择。\">";
			}
		}

		/// <summary>
		/// Deletes every period row for the remembered module and year, then resets the form.
		/// ViewState ArrPara must hold a selection, because strPara[0] is read right away. An
		/// unknown display name leaves moduleId null, which is sent as an empty code. A database
		/// error is shown with its message, and the reset below still runs.
		/// </summary>
		private void Delete_period()
        {
			SqlCommand cmd_delete;
			string moduleId=null;
			string[] strPara=(string[])ViewState["ArrPara"];
			// The chained else-ifs give the same name-to-code mapping as ShowAll.
			if(strPara[0]=="销售订单系统")
			{
				moduleId="SAS";
			}
			else
			{
				if(strPara[0]=="仓储库存系统")
				{
					moduleId="INV";

				}
				else
				{
					if(strPara[0]=="应收帐款系统")
					{
						moduleId="ACR";
					}
					else
					{
						if(strPara[0]=="应付帐款系统")
						{
							moduleId="ACP";
						}
						else
						{
							if(strPara[0]=="票据现金系统")
							{
								moduleId="NMS";
							}
						}
					}
				}
			}

			cmd_delete=new SqlCommand();
			cmd_delete.Connection=sqlConnection1;

			sqlConnection1.Open();
			cmd_delete.CommandText="delete from 系统数据_系统期间 where 系统编号=@sysId and 年度=@year";
			cmd_delete.Parameters.Add(new SqlParameter("@sysId",moduleId==null?"":moduleId));
			// The year comes from the trimmed text box, not from ArrPara.
			cmd_delete.Parameters.Add(new SqlParameter("@year",txt_Year.Text.Trim()));
			try
			{
				cmd_delete.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"删除系统数据_系统期间出错！"+exp.Message);
			}
			// Placed after the try, so the connection is closed whether or not the delete failed.
			sqlConnection1.Close();

			Session.Remove("DataGridSelection_period_top");
			txt_ID.Visible=true;
			txt_ID.Text="";
			txt_Year.Enabled=false;
			txt_Year.Text="";
			Button1.Enabled=false;
			Button2.Enabled=false;
			DataGridPro1.Visible=false;
			Session.Add("renew","renew");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].period_left");
		}

		/// <summary>
		/// Writes the grid according to ViewState Add_Edit and does nothing when no mode is set.
		/// Add inserts a new year after checking that none exists; Edit replaces the year's rows
		/// inside a transaction. Both first check every row: it needs both dates or neither, the
		/// start no later than the end, both in the year typed in txt_Year, and no endpoint inside
		/// another row's range. Afterwards the grid is reloaded read-only from the database, and
		/// the left and top frames' forms are submitted.
		/// </summary>
		private void Save_period()
        {
			if(ViewState["Add_Edit"]!=null)
			{
				Session.Remove("DataGridSelection_period_top");
				if((string)ViewState["Add_Edit"]=="Add")
				{
					SqlCommand cmd_add;
					SqlDataReader dreader;
					string moduleId=null;

					//前为显示的编号，后为确定的系统编号
					if(DropDownList1.SelectedItem.Text=="销售订单系统")
					{
						moduleId="SAS";
					}
					else
					{
						if(DropDownList1.SelectedItem.Text=="仓储库存系统")
						{
							moduleId="INV";

						}
						else
						{
							if(DropDownList1.SelectedItem.Text=="应收帐款系统")
							{
								moduleId="ACR";
							}
							else
							{
								if(DropDownList1.SelectedItem.Text=="应付帐款系统")
								{
									moduleId="ACP";
								}
								else
								{
									if(DropDownList1.SelectedItem.Text=="票据现金系统")
									{
										moduleId="NMS";
									}
									else
									{
										// Any other drop-down text stops the save before any query
										// runs.
										JSUtil.Alert(this,"您必须选择系统编号！");
										return;
									}
								}
							}
						}
					}

					cmd_add=new SqlCommand();
					cmd_add.Connection=sqlConnection1;
					// Any existing row for this module and year blocks the insert, so Add never
					// adds to a year that already has periods; those go through Edit or Delete.
					cmd_add.CommandText="select 系统编号,年度,开始日期,结束日期,月份 from 系统数据_系统期间"+
						" where 系统编号=@sysId and 年度=@year";
					cmd_add.Parameters.Add(new SqlParameter("@sysId",moduleId));
					cmd_add.Parameters.Add(new SqlParameter("@year",txt_Year.Text));
					sqlConnection1.Open();		
					dreader=cmd_add.ExecuteReader();
					// One row is enough to decide. The reader and the connection are closed on
					// both paths before going on.
					if(dreader.Read())
					{
						JSUtil.Alert(this,"此年度的期间已经存在。若需要请修改或删除后重建。");
						dreader.Close();
						sqlConnection1.Close();
						return;
					}
					dreader.Close();
					sqlConnection1.Close();

					// Overlap check: for each complete row j, its start and then its end are
					// tested against every other complete row's inclusive range. Example: row 0
					// ends on the 31st and row 1 starts on that same 31st. With j at 0, the end of
					// row 0 falls inside row 1's range, and the alert names row 2, the k side.
					for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
					{
						// Every row index must have start and end fields in the post, or ToString
						// throws. Rows with only one date are skipped here and rejected by the
						// passes below.
						if(Request.Form["start"+j].ToString()!="" && Request.Form["end"+j].ToString()!="")
						{
							DateTime startTime;
							DateTime endTime;
							try
							{
								startTime=DateTime.Parse(Request.Form["start"+j].ToString());
								endTime=DateTime.Parse(Request.Form["end"+j].ToString());
							}
							catch
							{
								// Rows are reported as j+1, the one-based row number the user
								// sees.
								JSUtil.Alert(this,"您输入的日期格式错误！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。\n"+"第"+(j+1)+"行");
								return;
							}

							for(int i=0;i<2;i++)
							{
								DateTime tempTime;
								if(i==0)
								{
									tempTime=startTime;
								}
								else
								{
									tempTime=endTime;
								}

								for(int k=0;k<DataGridPro1.theDataGrid.Items.Count;k++)
								{
									DateTime stime;
									DateTime etime;
									if(k!=j && Request.Form["start"+k].ToString()!="" && Request.Form["end"+k].ToString()!="")
									{
										try
										{
											stime=DateTime.Parse(Request.Form["start"+k].ToString());
											etime=DateTime.Parse(Request.Form["end"+k].ToString());
										}
										catch
										{
											JSUtil.Alert(this,"您输入的日期格式错误！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。\n"+"第"+(k+1)+"行");
											return;
										}
										if((tempTime>=stime)&&(tempTime<=etime))
										{
											JSUtil.Alert(this,"出现系统设定期间重复。（第"+(k+1)+"行）");
											return;
										}
									}
								}							
							} //end for i
						} // end if

					} // end for j

					// Every row is checked for missing dates, order and year in a first pass and
					// inserted in a second, so a row that fails leaves nothing stored.
					int mY=0;
                    // Both passes run the same checks. In pass 0 the continue skips the insert, so
                    // inserts happen only in pass 1. Each insert opens and closes the shared
                    // connection for its own command. The catch's break leaves the row loop, and
                    // since pass 1 is the last pass, control goes on to the refresh below.
                    for (int pass = 0; pass < 2; pass++)
                    for (mY = 0; mY < DataGridPro1.theDataGrid.Items.Count; mY++)
                    {
                        // A row with exactly one date is rejected. Rows with neither date are
                        // skipped, so their month numbers get no stored row.
                        if ((Request.Form["start" + mY].ToString() != "") && (Request.Form["end" + mY].ToString() == ""))
                        {
                            JSUtil.Alert(this, "开始日期或结束日期不能为空！（第" + (mY + 1) + "行）"); return;
                        }
                        else if ((Request.Form["start" + mY].ToString() == "") && (Request.Form["end" + mY].ToString() != ""))
                        {
                            JSUtil.Alert(this, "开始日期或结束日期不能为空！（第" + (mY + 1) + "行）"); return;
                        }
                        else if (Request.Form["start" + mY].ToString() != "" && Request.Form["end" + mY].ToString() != "")
                        {
                            DateTime stime;
                            DateTime etime;
                            try
                            {
                                stime = DateTime.Parse(Request.Form["start" + mY].ToString());
                                etime = DateTime.Parse(Request.Form["end" + mY].ToString());
                            }
                            catch { JSUtil.Alert(this, "您输入的日期格式错误！\n" + "请双击选择或输入，若输入\n" + "其格式为：year-month-day。\n" + "第" + (mY + 1) + "行"); return; }
                            // Equal start and end dates pass, so a one-day period is allowed.
                            if (stime > etime) { JSUtil.Alert(this, "开始日期必须小于或等于结束日期！\n" + "请双击选择或输入，若输入\n" + "其格式为：year-month-day。\n" + "第" + (mY + 1) + "行"); return; }
                            // The year test compares strings, and txt_Year is not trimmed here, so
                            // it must hold exactly what DateTime.Year prints, with no spaces or
                            // leading zeros.
                            if ((stime.Year.ToString() != txt_Year.Text) || (etime.Year.ToString() != txt_Year.Text)) { JSUtil.Alert(this, "第" + (mY + 1) + "行的开始日期或结束日期中的年份必须与设定的年份相同！"); return; }
                            if (pass == 0) continue;

                            cmd_add = new SqlCommand();
                            cmd_add.Connection = sqlConnection1;
                            sqlConnection1.Open();
                            cmd_add.CommandText = "insert into 系统数据_系统期间" +
                            "(系统编号,年度,月份,开始日期,结束日期) values (@sysId,@year,@month,@startDate,@endDate)";
                            cmd_add.Parameters.Add(new SqlParameter("@sysId", moduleId));
                            cmd_add.Parameters.Add(new SqlParameter("@year", txt_Year.Text));
                            // The month is the row index plus one, so row 4 is stored as month 5,
                            // whatever dates it holds.
                            cmd_add.Parameters.Add(new SqlParameter("@month", mY + 1));
                            cmd_add.Parameters.Add(new SqlParameter("@startDate", DateTime.Parse(Request.Form["start" + mY].ToString())));
                            cmd_add.Parameters.Add(new SqlParameter("@endDate", DateTime.Parse(Request.Form["end" + mY].ToString())));
                            try
                            {
                                cmd_add.ExecuteNonQuery();
                            }
                            catch (Exception excep)
                            {
                                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + excep.Message);
                                sqlConnection1.Close();
                                break;
                            }
                            sqlConnection1.Close();
                        }
                    }
                   
                   Session.Add("renew","renew");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].period_left"); 

					string[] m_arrPara=new string[2];
					// Read from the drop-down before its selection is reset below, so the reload
					// shows the module just saved.
					m_arrPara[0]=DropDownList1.SelectedItem.Text;
					m_arrPara[1]=txt_Year.Text;
					ShowAll(m_arrPara);
					
					txt_ID.Text=m_arrPara[0];
					DropDownList1.SelectedIndex=0;
					DropDownList1.Visible=false;
					txt_Year.Enabled=false;
					
					Button1.Enabled=false;
					Button2.Enabled=false;
					// Leaving Add mode here stops later picker results and blur posts from being
					// handled as edits.
					ViewState.Remove("Add_Edit");

					//刷新母窗口
					Session.Add("thequitbuttonflage","true");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].period_top"); 
				}
				else
				{
					if((string)ViewState["Add_Edit"]=="Edit")
					{
						// First check for Edit: any row with at least one date must have both, and
						// they must parse, be in order and lie in txt_Year's year. Fully empty
						// rows are allowed and end up with no stored row.
						for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
						{
							if(Request.Form["start"+i].ToString()!="" || Request.Form["end"+i].ToString()!="")
							{
								if(Request.Form["start"+i].ToString()=="" || Request.Form["end"+i].ToString()=="")
								{
									JSUtil.Alert(this,"开始日期或结束日期不能为空！（第"+(i+1)+"行）");
									return;
								}
								try
								{
									DateTime stime=DateTime.Parse(Request.Form["start"+i].ToString());
									DateTime etime=DateTime.Parse(Request.Form["end"+i].ToString());
									// Equal dates pass, as in Add.
									if(stime>etime)
									{
										JSUtil.Alert(this,"开始日期必须小于或等于结束日期！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。\n"+"第"+(i+1)+"行");
										return;
									}
									if(stime.Year.ToString()!=txt_Year.Text || etime.Year.ToString()!=txt_Year.Text)
									{
										JSUtil.Alert(this,"第"+(i+1)+"行的开始日期或结束日期中的年份必须与设定的年份相同！");
										return;
									}
								}
								catch
								{
									JSUtil.Alert(this,"您输入的日期格式错误！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。\n"+"第"+(i+1)+"行");
									return;
								}

							}
						}

                        // Same inclusive overlap rule as in Add. DateTime.Parse runs without a try
                        // here because the loop above has already returned on any row whose dates
                        // fail to parse.
                        for (int x = 0; x < DataGridPro1.theDataGrid.Items.Count; x++) 
                        { //检查设定的期间是否有重迭
                            if (Request.Form["start" + x].ToString() != "" && Request.Form["end" + x].ToString() != "")
                            {
                                for (int j = 0; j < 2; j++)
                                {
                                    DateTime tempTime;

                                    if (j == 0)
                                    {
                                        tempTime = DateTime.Parse(Request.Form["start" + x].ToString());
                                    }
                                    else
                                    {
                                        tempTime = DateTime.Parse(Request.Form["end" + x].ToString());
                                    }

                                    for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
                                    {
                                        if (i != x && Request.Form["start" + i].ToString() != "" && Request.Form["end" + i].ToString() != "" && tempTime >= DateTime.Parse(Request.Form["start" + i].ToString()) && tempTime <= DateTime.Parse(Request.Form["end" + i].ToString()))
                                        { JSUtil.Alert(this, "出现系统设定期间重复。（第" + (i + 1) + "行）"); return; }
                                    }
                                }
                            }
                        }

						// The module comes from the remembered selection, not from the drop-down,
						// so an edit keeps the periods under the same module.
						string moduleId=null;
						if(((string[])ViewState["ArrPara"])[0]=="销售订单系统")
						{
							moduleId="SAS";
						}
						else if(((string[])ViewState["ArrPara"])[0]=="仓储库存系统")
						{
							moduleId="INV";

						}
						else if(((string[])ViewState["ArrPara"])[0]=="应收帐款系统")
						{
							moduleId="ACR";
						}
						else if(((string[])ViewState["ArrPara"])[0]=="应付帐款系统")
						{
							moduleId="ACP";
						}
						else if(((string[])ViewState["ArrPara"])[0]=="票据现金系统")
						{							
							moduleId="NMS";
						}

						
						SqlCommand cmd_delete=new SqlCommand();
						cmd_delete.Connection=sqlConnection1;

						sqlConnection1.Open();
						// The delete and every insert share one transaction, and the year's rows
						// are replaced as a whole, including months left empty in the grid. If an
						// insert fails, the rollback restores the rows that the delete removed.
						SqlTransaction tran=sqlConnection1.BeginTransaction();
						cmd_delete.Transaction=tran;
						cmd_delete.CommandText="delete from 系统数据_系统期间 where 系统编号=@sysId and 年度=@year";
						cmd_delete.Parameters.Add(new SqlParameter("@sysId",moduleId==null?"":moduleId));
						cmd_delete.Parameters.Add(new SqlParameter("@year",txt_Year.Text.Trim()));
						try
						{
							cmd_delete.ExecuteNonQuery();
						}
						catch(Exception exp)
						{
							JSUtil.Alert(this,"删除系统数据_系统期间出错！"+exp.Message);
						}
						// Set by a failed insert so that the commit below is skipped once the
						// rollback has ended the transaction.
						bool failed=false;


						for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
						{
							if(Request.Form["start"+i].ToString()!="" && Request.Form["end"+i].ToString()!="")
							{
								SqlCommand cmd_modify=new SqlCommand();
								cmd_modify.Connection=sqlConnection1;
								cmd_modify.Transaction=tran;
                                cmd_modify.CommandText = "insert into 系统数据_系统期间" +
                                "(系统编号,年度,月份,开始日期,结束日期) values (@sysId,@year,@month,@startDate,@endDate)";
                                cmd_modify.Parameters.Add(new SqlParameter("@sysId", moduleId == null ? "" : moduleId));
                                cmd_modify.Parameters.Add(new SqlParameter("@year", txt_Year.Text));
                                // Month numbers follow the grid row, so every edit save renumbers
                                // the stored rows from their grid position.
                                cmd_modify.Parameters.Add(new SqlParameter("@month", i + 1));
                                cmd_modify.Parameters.Add(new SqlParameter("@startDate", DateTime.Parse(Request.Form["start" + i].ToString())));
                                cmd_modify.Parameters.Add(new SqlParameter("@endDate", DateTime.Parse(Request.Form["end" + i].ToString())));
                                
                                try
                                {
                                    cmd_modify.ExecuteNonQuery();
                                }
                                catch (Exception excep)
                                {
                                    JSUtil.Alert(this, "修改数据库出错，请重新再试！" + excep.Message);
                                    tran.Rollback();
                                    failed=true;
                                    break;
                                }
							}
						}
						if(!failed)
						{
							tran.Commit();
						}
						// Reached on both the commit path and the rollback path, so the connection
						// is closed either way.
						sqlConnection1.Close();
						
						Session.Add("renew","renew");
						Session.Add("left_not_submit_top","yes"); // 传值yes给left页面，使得left页面不自动提交
						//不更新左边窗口中的树结构，从而当前打开的form不会自动关闭。
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].period_left"); 

						// The grid is reloaded from the database, so after the save it shows
						// whatever the commit or rollback left.
						string[] m_arrPara=new string[2];
						m_arrPara[0]=((string[])ViewState["ArrPara"])[0];
						m_arrPara[1]=txt_Year.Text;
						ShowAll(m_arrPara);

						txt_ID.Text=m_arrPara[0];
						DropDownList1.SelectedIndex=0;
						DropDownList1.Visible=false;
						txt_Year.Enabled=false;
						
						Button1.Enabled=false;
						Button2.Enabled=false;
						ViewState.Remove("Add_Edit");

						//刷新母窗口
						Session.Add("thequitbuttonflage","true");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].period_top"); 
					}
				}
			}     
		}

		/// <summary>
		/// Checks a typed value after a blur on row HS, where iDate tells which side was edited: 1
		/// for the start, 2 for the end. It checks in turn that strDate parses, that the row's
		/// posted start is not after its posted end, and that strDate lies in no other complete
		/// row's inclusive range. On a failure it alerts, renders the edited input empty and
		/// returns false. On success it renders both inputs with their posted values and returns
		/// true.
		/// </summary>
		private bool JudgeInput(string strDate)
        {
			try
			{
				DateTime.Parse(strDate);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。");
				// After a parse failure only the edited side is emptied; the other side keeps its
				// posted value, HTML-encoded.
				if((int)ViewState["iDate"]==1)
				{
					DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
					DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Request.Form["end"+(int)ViewState["HS"]].ToString().Trim())+"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
				}
				if((int)ViewState["iDate"]==2)
				{
					DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim())+"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
					DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
				}
				return false;
			}

			// The order test runs only when both sides of the row are filled, so a half-filled row
			// passes it. Example: a start on the 20th and an end on the 10th of the same month
			// make Compare return more than zero, and an edited start is cleared while the end
			// keeps its value.
			if(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim()!="" && Request.Form["end"+(int)ViewState["HS"]].ToString().Trim()!="")
			{
				DateTime stime;
				DateTime etime;
				stime=Convert.ToDateTime(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim());
				etime=Convert.ToDateTime(Request.Form["end"+(int)ViewState["HS"]].ToString().Trim());
				if(DateTime.Compare(stime,etime)>0)
				{
					if((int)ViewState["iDate"]==1)
					{
						JSUtil.Alert(this,"开始日期必须小于或等于结束日期！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。");
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Request.Form["end"+(int)ViewState["HS"]].ToString().Trim())+"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
						return false;
					}
					if((int)ViewState["iDate"]==2)
					{
						JSUtil.Alert(this,"结束日期必须大于或等于开始日期！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。");
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim())+"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
						return false;
					}
				}
			}

            
			// The bounds are inclusive, so a typed date equal to another row's start or end counts
			// as a repeat. Rows with a missing date are skipped.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(i!=(int)ViewState["HS"] && Request.Form["start"+i].ToString()!="" && Request.Form["end"+i].ToString()!="" && DateTime.Parse(strDate)>=DateTime.Parse(Request.Form["start"+i].ToString()) && DateTime.Parse(strDate)<=DateTime.Parse(Request.Form["end"+i].ToString()))
				{
					JSUtil.Alert(this,"出现系统设定期间重复。");
					if((int)ViewState["iDate"]==1)
					{
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
					}
					if((int)ViewState["iDate"]==2)
					{
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
					}
					return false;
				}
			}

			// Both inputs are rendered again with the posted, trimmed, HTML-encoded values, so the
			// row shows what the user typed in the response.
			DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Request.Form["start"+(int)ViewState["HS"]].ToString().Trim())+"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
			DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+Server.HtmlEncode(Request.Form["end"+(int)ViewState["HS"]].ToString().Trim())+"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
			return true;
		}

		/// <summary>
		/// Checks a date returned by the picker, which has already been written into row HS,
		/// against the other side of that row and against every other row, using iDate to know
		/// which side it is. Other rows are read from this request's posted form. On failure only
		/// the edited input is emptied and false is returned; true means every check passed.
		/// </summary>
		private bool Judge_Date(string date)
        {
			try
			{
				DateTime.Parse(date);
			}
			catch
			{
				JSUtil.Alert(this,"您输入的日期格式错误！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。");
				if((int)ViewState["iDate"]==1)
				{
					DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
				}
				if((int)ViewState["iDate"]==2)
				{
					DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
				}
				return false;
			}

			// Start side: if the row's posted end is filled and the picked start is after it, the
			// start input is emptied. An empty end skips this test.
			if((int)ViewState["iDate"]==1 && Request.Form["end"+(int)ViewState["HS"]].ToString()!="" && DateTime.Parse(date)>DateTime.Parse(Request.Form["end"+(int)ViewState["HS"]].ToString()))
			{
				JSUtil.Alert(this,"开始日期必须小于或等于结束日期！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。");
				DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
				return false;
			}

			// End side: a picked end before the posted start is emptied; an end equal to the start
			// passes.
			if((int)ViewState["iDate"]==2 && Request.Form["start"+(int)ViewState["HS"]].ToString()!="" && DateTime.Parse(date)<DateTime.Parse(Request.Form["start"+(int)ViewState["HS"]].ToString()))
			{
				JSUtil.Alert(this,"结束日期必须大于或等于开始日期！\n"+"请双击选择或输入，若输入\n"+"其格式为：year-month-day。");
				DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
				return false;
			}

			// Same inclusive overlap rule as JudgeInput, comparing the picked date with every
			// other complete row.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
                if (i != (int)ViewState["HS"] && Request.Form["start" + i].ToString() != "" && Request.Form["end" + i].ToString() != "" && DateTime.Parse(date) >= DateTime.Parse(Request.Form["start" + i].ToString()) && DateTime.Parse(date) <= DateTime.Parse(Request.Form["end" + i].ToString()))
				{
					JSUtil.Alert(this,"出现系统设定期间重复。");
					if((int)ViewState["iDate"]==1)
					{
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+(int)ViewState["HS"]+"\" onblur=\"Startblur("+(int)ViewState["HS"]+");\" ondblclick=\"StartDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
					}
					if((int)ViewState["iDate"]==2)
					{
						DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+(int)ViewState["HS"]+"\" onblur=\"Endblur("+(int)ViewState["HS"]+");\" ondblclick=\"EndDatedbClick("+(int)ViewState["HS"]+");\" title=\"双击选择。\">";
					}
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Turns the grid into inputs prefilled with existing periods. It reads the rows of
		/// GenSourceTable's table, taking column 0 as a month number and columns 1 and 2 as dates,
		/// before the grid is rebound to 13 blank rows. Each grid row i then gets the dates of the
		/// source row whose month is i+1, or empty inputs if none matches. Example: a source row
		/// with month 3 fills grid row 2, and a month outside 1 to 13 matches no grid row and is
		/// not shown.
		/// </summary>
		private void edit_periods()
        {
			System.Data.DataTable paras=new System.Data.DataTable();
			// Taken before the grid is rebound to the blank table below.
			paras=DataGridPro1.GenSourceTable();

			//建DataTable
			dt.Columns.Add(new System.Data.DataColumn("月份",typeof(System.Int32)));
			dt.Columns.Add(new System.Data.DataColumn("开始日期",typeof(string)));
			dt.Columns.Add(new System.Data.DataColumn("结束日期",typeof(string)));
			//加13行

			for(int i=0;i<13;i++)
			{
				dr=dt.NewRow();
				dt.Rows.Add(dr);
			}
			//将DataTable显示在dataitem中

			ShowDataGridPro(dt);
			//塞值
			for(int i=0;i<13;i++)
			{
				bool bAdd=true;
				// The inner loop stops at the first source row with a matching month, so a
				// repeated month shows only its first row; Int32.Parse throws on a month that is
				// not a number.
				for(int j=0;j<paras.Rows.Count;j++)
				{
					if(i==Int32.Parse(paras.Rows[j][0].ToString())-1)
					{
						bAdd=false;
						DataGridPro1.theDataGrid.Items[i].Cells[0].Text=Convert.ToString(i+1);
						// Dates are printed with ToShortDateString in the server culture, and
						// DateTime.Parse must read them back the same way when the form is saved.
						DataGridPro1.theDataGrid.Items[i].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+DateTime.Parse(paras.Rows[j][1].ToString()).ToShortDateString()+"\" name=\"start"+i+"\" onblur=\"Startblur("+i+");\" ondblclick=\"StartDatedbClick("+i+");\" title=\"双击选择。\">";
						DataGridPro1.theDataGrid.Items[i].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\""+DateTime.Parse(paras.Rows[j][2].ToString()).ToShortDateString()+"\" name=\"end"+i+"\" onblur=\"Endblur("+i+");\" ondblclick=\"EndDatedbClick("+i+");\" title=\"双击选择。\">";
						break;
					}
				}
				// Months with no saved row still get empty inputs so they can be filled during the
				// edit.
				if(bAdd)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[0].Text=Convert.ToString(i+1);
					DataGridPro1.theDataGrid.Items[i].Cells[1].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"start"+i+"\" onblur=\"Startblur("+i+");\" ondblclick=\"StartDatedbClick("+i+");\" title=\"双击选择。\">";
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 110px; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"end"+i+"\" onblur=\"Endblur("+i+");\" ondblclick=\"EndDatedbClick("+i+");\" title=\"双击选择。\">";
				}
			}
		}

		/// <summary>
		/// Runs on Init for every request, before Page_Load. It sets the grid's layout. On a first
		/// load it removes Session keys such as DataGridSelection, so a first load never takes the
		/// selection branch in Page_Load; on post backs they are kept. The three bound columns are
		/// added on every request, post backs included.
		/// </summary>
		private void period_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Bottom;
			DataGridPro1.Top=40;
			DataGridPro1.Height=0;
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				// Full replaces the Bottom alignment only on a first load.
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}

			//-----show fields----------
			System.Web.UI.WebControls.BoundColumn fieldName;
			// These field names match the columns that ShowAll selects and that Add_period and
			// edit_periods build, so DataField binding works for both the reader and the in-memory
			// table.
			string[] strFields=new string[3]{"月份","开始日期","结束日期"};               
			for(int i=0;i<3;i++)
			{
				fieldName=new System.Web.UI.WebControls.BoundColumn();
				fieldName.HeaderText=strFields[i];
				fieldName.DataField=strFields[i];
				DataGridPro1.theDataGrid.Columns.Add(fieldName);
				// Set inside the loop but always to the first field name, so KeyField ends up
				// naming the month column.
				Session.Add("KeyField",strFields[0]);
			}
		}
	}
}
