/*
 * Manages the numbering records of one group in 系统数据_单据编号, all at level '2', and the users linked
 * to a prefix in 系统数据_单据用户. autonumber_main_Init builds the grid columns on every request.
 * Page_Load then re-attaches handlers, checks the login and loads the group named by the ID query
 * value. It also reruns field checks flagged by Onblur query values and runs the command left in
 * Session["Event"]. Rows are edited by writing raw <INPUT> HTML into grid cells and reading the
 * posted txt1–txt4 or t2–t4 values back from Request.Form, while ViewState carries the group, mode
 * flag, edited row and saved numbers between posts.
 */
namespace brametra.BaseInfo.SoftwareInfo 
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Xml.XPath;

	/// <summary>
	/// autonumber 的摘要说明。
	/// </summary>
	public class autonumber_main : System.Web.UI.Page 
	{
		/// <summary>
		/// Main connection for listing, inserting, updating and writing user rows; each method that
		/// uses it opens it and closes it itself, so the next method in the same request can open
		/// it again.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Second connection, used only by FillCheckBoxColumn: ShowAll calls ShowDataGrid, which
		/// calls FillCheckBoxColumn, while ShowAll's reader on sqlConnection1 is still open, and
		/// one connection cannot run a second command while a reader is open on it.
		/// </summary>
		private SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Reused table: ShowAll clears its rows and columns and defines the four columns again on
		/// every call, and their names must match the DataField values set in autonumber_main_Init.
		/// </summary>
		private DataTable dt = new DataTable();
		/// <summary>
		/// Grid whose columns come from autonumber_main_Init: cells 0–3 hold prefix, current
		/// number, end number and remark, cell 4 the disabled checkbox, cell 5 the default checkbox
		/// and cell 6 the setting button; every cell index in this class depends on that order.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Scratch row reused by ShowAll while it fills dt.
		/// </summary>
		private DataRow dr;

		// 生成字符串类型的 SQL 参数，空值按空字符串处理
		private static SqlParameter TextParameter(string name,string value)
		{
			// Every text parameter in this class is built here, so a null ViewState entry or form
			// value is sent as an empty string rather than as a null parameter value.
			return new SqlParameter(name,value==null ? "" : value);
		}

		// 单元格文字放入输入框的value前编码；空单元格的&nbsp;原样保留
		private static string EncodeCellText(string strText)
		{
			// A grid cell without data reports its text as &nbsp;; written unencoded into the
			// value attribute it stays an entity, whereas encoding it would put the literal
			// characters &nbsp; into the edit box.
			if(strText=="&nbsp;")
			{
				return strText;
			}
			// Any other cell text is HTML-encoded so quotes or angle brackets in a remark cannot
			// close the value attribute of the generated input.
			return HttpUtility.HtmlEncode(strText);
		}

		/// <summary>
		/// 禁用设置 缺省设置 按钮 click  事件触发的 函数
		/// </summary>
		private void Button_Click(object sender, System.EventArgs e)
		{
			// Array handed over through Session["ArrParameter"]: index 0 is the group ID, 1 the
			// prefix and 2 either IsAdding or NoAdding.
			string[] arrPara = new string[3];
			// Stays null unless the new-row branch below fills it, which is how the second branch
			// knows it must take the prefix from the clicked row.
			string  strTempPrefix = null;

			//新增记录时
			if(((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text.Trim().IndexOf("<INPUT")>=0)
			{
				// Reached when the last grid row's prefix cell holds the txt1 input that
				// ShowDataGrid writes for a new row; the prefix is then the posted txt1 value, and
				// an empty one stops the handler before anything is stored in Session.
				if(Request.Form["txt1"].ToString().Trim() == "")
				{
					JSUtil.Alert(this,"前缀不能为空！");
					return;
				}

				// Group ID kept in ViewState since the first load with an ID query value.
				arrPara[0] = (string)ViewState["ID"];                                 //组别参数
				strTempPrefix = Request.Form["txt1"].ToString().Trim();
				arrPara[1] = strTempPrefix;							                //前缀参数
				arrPara[2] = "IsAdding";                                              //标志参数
			}

			// The sender is the button made by TemplateButton, which adds it straight into the
			// cell, so its parent is the table cell and the cell's parent is the DataGridItem row.
			Button bt = (Button)sender;
			DataGridItem dgi = (DataGridItem)bt.Parent.Parent;

			//编辑记录时
			if(strTempPrefix == null)
			{
				// No new row is open, so the prefix is the plain text of the clicked row's first
				// cell; while a row is being added, the new row's prefix is used whichever row's
				// button was clicked.
				arrPara[0] = (string)ViewState["ID"];                                 //组别参数
                ((TableRow)(dgi)).Cells[0].Text.ToString().Trim();
				strTempPrefix = ((TableRow)(dgi)).Cells[0].Text.ToString().Trim();
				arrPara[1] = strTempPrefix;					                        //前缀参数
				arrPara[2] = "NoAdding";                                              //标志参数
			}

			// Session.Add overwrites any array from an earlier click, so only the latest click's
			// group, prefix and mode remain under that key.
			Session.Add("ArrParameter",arrPara);

			// Asks JSUtil.OpenDialog for proof_users_dialog.aspx at 380 by 280; the group, prefix
			// and mode travel only in the Session array stored above, since the URL carries no
			// query values.
			JSUtil.OpenDialog(this,"proof_users_dialog.aspx",380,280,"autonumber_main");
		}

		/// <summary>
		///  datagrid 中 添加 “禁用设置 缺省设置”按钮 click 响应事件
		/// </summary>
		private void AttatchButton_Click_Event()
		{
			// Click handlers on dynamically created buttons are not kept between requests, so
			// Page_Load calls this on every postback; it has to run before ASP.NET raises control
			// events, which happens after Load, or a click on a setting button would reach no
			// handler.
			Button bt;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Cell 6 is the TemplateButton column, and its first control is that button.
				bt = (Button)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Controls[0]);
				bt.Click += new EventHandler(Button_Click);
			}
		}

		// 添加或修改 时，判断禁用和缺省值是否只存在一个
		private void AttatchCheckBoxEvent()
		{
			// Counts checked boxes in cell 5 over all rows; a count above one means two rows would
			// be marked. Example: an existing row already checked plus the open row checked gives
			// 2, so the open row's box is cleared again.
			int iCount=0;

			// Runs only while an add or edit is open, marked by Session["Add_Edit"] holding IsAdd
			// or IsEdit.
			if(Session["Add_Edit"]!=null)
			{
				CheckBox ChkBox;

				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					//禁用
					ChkBox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Controls[0]);
					if(ChkBox.Checked)
						iCount++;
				}
				// One checked box or none is accepted without change.
				if(iCount > 1)
				{
					// After the alert the row being changed is redrawn from its posted values, so
					// what the user typed is kept on screen, and its own cell 5 box is unchecked.
					JSUtil.Alert(this,"缺省值只能有一个，若要改变缺省值，请先修改另外的一个记录。");

					//若是增加时缺省值只有一个
					if(Session["Add_Edit"].ToString() == "IsAdd")
					{
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
						// Unchecking the new row's own box brings the count back to one and leaves
						// the row that was marked before untouched.
						ChkBox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[5].Controls[0]);
						ChkBox.Checked = false;
					}

					//若是修改时缺省值只有一个
					if(Session["Add_Edit"].ToString() == "IsEdit")
					{
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
						// In edit mode the row is the one stored as EditRow by the selection
						// handler; only cells 1–3 are rewritten because an existing prefix is not
						// editable and serves as the key of the UPDATE.
						ChkBox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]]).Cells[5].Controls[0]);
						ChkBox.Checked = false;
					}
				}

				//要是增加记录时没有点击按钮返回到datagrid
				if((Session["Add_Edit"].ToString() == "IsAdd") && (!((bool)ViewState["FistShowDataGridPro"])))
				{
					int iLockID = DataGridPro1.theDataGrid.Items.Count;
					// The new row still counts as open while its prefix cell contains an input; on
					// later postbacks, with FistShowDataGridPro false, its four inputs are redrawn
					// from txt1–txt4 so a postback from another control, such as the auto-posting
					// cell 5 checkbox, keeps the typed text. The edited row gets the same
					// treatment from t2–t4 just below.
					if((DataGridPro1.theDataGrid.Items.Count > 0) && (((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[0].Text.IndexOf("<INPUT")>=0))
					{
						Request.Form["txt1"].ToString().Trim();
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
					}
				}

				// 要是修改时没有点击保存直接返回datagrid时
				if((Session["Add_Edit"].ToString() == "IsEdit") && 
					(!((bool)ViewState["FistShowDataGridPro"])) &&
					(DataGridPro1.theDataGrid.Items.Count > 0) &&
					(((TableRow)DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]]).Cells[1].Text.IndexOf("<INPUT")>=0))
				{
					((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
					((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
					((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
				}
			}

			// Set false after the first postback so later posts know the grid was already shown
			// once; Page_Load sets it to true only on a first load that carries an ID.
			ViewState["FistShowDataGridPro"] = false;
		}
 
		// 禁用和缺省 填充  ckecbox
		private void FillCheckBoxColumn()
		{
			// With no grid rows there is nothing to mark, so no connection is opened.
			if(DataGridPro1.theDataGrid.Items.Count == 0)
				return;

			// Position counter: the n-th row read is matched to the n-th grid item, which holds
			// only while this query and the one in ShowAll return rows in the same order; both use
			// the same filter and neither sorts.
			int iRow = 0;

			SqlCommand command = new SqlCommand();

			command.CommandText =
				"SELECT 禁用,缺省 FROM 系统数据_单据编号  WHERE  级数='2' AND 组别=@GroupID";
			command.Parameters.Add(TextParameter("@GroupID",(string)ViewState["ID"]));

			// sqlConnection2 is used here because ShowAll, the caller, still has its reader open
			// on sqlConnection1.
			command.Connection = sqlConnection2;
			sqlConnection2.Open();

			SqlDataReader dataReader=command.ExecuteReader();

			while(dataReader.Read())
			{	
				CheckBox chkbox;
				//禁用
				if(dataReader[0].ToString() == "Y")
				{	
					// A 禁用 value of Y checks the cell 4 box; any other value leaves the box as the
					// template created it, unchecked.
					chkbox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[4].Controls[0]);
					chkbox.Checked = true;
				}

				//缺省
				if(dataReader[1].ToString() == "Y")
				{
					// The 缺省 value follows the same rule for the cell 5 box.
					chkbox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[5].Controls[0]);
					chkbox.Checked = true;
				}

				// The blank row that ShowAll appends in add mode has no database row, so the loop
				// ends before reaching it.
				iRow = iRow + 1;
			}
			dataReader.Close();
			// The reader is closed first, then the connection, leaving sqlConnection2 free for the
			// next call.
			sqlConnection2.Close();
		}

		private void ShowDataGrid(DataTable dt)
		{
			// Binding comes first so the grid items exist before FillCheckBoxColumn and the add
			// and edit blocks look them up by index.
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();

			FillCheckBoxColumn();

			#region 添加

			// ShowAll has already read this flag to append a blank row; this block turns that last
			// row into empty inputs txt1–txt4 and then removes the flag, so a later rebind does
			// not open another row.
			if((string)ViewState["flag"]=="addrow")
			{
				ViewState.Remove("flag");

                ((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text =
                    "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt1\"  onblur=\"OnblurText1();\">";
                ((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text =
                    "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt2\"  onblur=\"OnblurText2();\">";
                ((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text =
                    "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt3\"  onblur=\"OnblurText3();\">";
                ((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text =
                    "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt4\">";
				// The templates create both checkboxes disabled; only the row being added or
				// edited has them enabled.
				CheckBox chkbox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[4].Controls[0]);
                chkbox.Enabled = true;
                chkbox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1]).Cells[5].Controls[0]);
                chkbox.Enabled = true;

				// Proof_ToolbarState is set to YES whenever a row is opened for input;
				// Add_Edit_Save removes it when a save is attempted.
				Session.Add("Proof_ToolbarState","YES");
			}
			#endregion

            #region 修改

            // SelectionRow holds the trimmed selection set by the Edit command from
            // DataGridSelection; when several rows were selected it is a comma list such as A,B,
            // matches no prefix, and no row becomes editable.
            if((string)ViewState["flag"]=="editrow")
			{
				ViewState.Remove("flag");

                for (int i=0 ;i <DataGridPro1.theDataGrid.Items.Count;i++)
                {
                    // Prefixes are compared trimmed and exactly.
                    if(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim()==(string)ViewState["SelectionRow"])
                    {
                        // The matched row's cells 1–3 become inputs t2–t4 prefilled with their
                        // current text: the numbers, which come from Int32 columns, unchanged, and
                        // the remark through EncodeCellText. The prefix cell stays plain text
                        // because Add_Edit_Save uses it as the key of the UPDATE.
                        ViewState.Remove("SelectionRow");

                        ((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[1].Text = 
                            string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text);
                        ((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[2].Text = 
                            string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text);
                        ((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[3].Text = 
                            string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",EncodeCellText(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text));
                        // Both checkboxes of the edited row are enabled, as in add mode.
                        CheckBox chkbox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Controls[0]);
                        chkbox.Enabled = true;
                        chkbox = (CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Controls[0]);
                        chkbox.Enabled = true;
						Session.Add("Proof_ToolbarState","YES");
						// The search stops at the first row with the matching prefix, so at most
						// one row is opened.
						return;
					}
				}
			}
			#endregion
		}
		
		/// <summary>
		/// datagrid 列表选择事件
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DataGridEX1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Called by DataGridPro1 when its selection changes; it records the edit row and its
			// numbers, then publishes the selected prefixes in Session["DataGridSelection"] and
			// submits the top frame's autonumber_top form.
			string strResValue="";
			int iSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// While a row is open for editing the stored row and numbers are left alone, so
			// selecting another row does not change which row a save writes to.
			if ((string)ViewState["flag"]!="editrow" && iSelectedItemIndex >=0)
			{
				//将选中的单元格值保存起来。
				ViewState.Add("EditRow",iSelectedItemIndex);
				ViewState.Remove("SaveCell2");
				ViewState.Remove("SaveCell3");
				// SaveCell2 and SaveCell3 keep the row's original current and end numbers, which
				// Edit_Judge and Add_Edit_Save write back into t2 and t3 when an edited value is
				// rejected; int.Parse gets digits here because ShowAll fills these cells from
				// Int32 columns.
				ViewState.Add("SaveCell2",int.Parse(((TableRow)DataGridPro1.theDataGrid.Items[iSelectedItemIndex]).Cells[1].Text.Trim()));
				ViewState.Add("SaveCell3",int.Parse(((TableRow)DataGridPro1.theDataGrid.Items[iSelectedItemIndex]).Cells[2].Text.Trim()));
			}

			//没有选择一项，则返回
			if(iSelectedItemIndex==-1)
			{
				// With nothing selected the old selection is removed from Session before the top
				// frame's form is submitted.
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
				return;
			}

			//已选择的项的代码值
			int iKeyFieldCellIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			strResValue=((TableRow)DataGridPro1.theDataGrid.Items[iSelectedItemIndex]).Cells[iKeyFieldCellIndex].Text.Trim();

			//继续解析被选择的信息
			iSelectedItemIndex=DataGridPro1.GetNextSelectedItemIndex();
			while(iSelectedItemIndex!=-1)
			{
				strResValue+=","+((TableRow)DataGridPro1.theDataGrid.Items[iSelectedItemIndex]).Cells[iKeyFieldCellIndex].Text.Trim();
				iSelectedItemIndex=DataGridPro1.GetNextSelectedItemIndex();	
			}
			// The joined list replaces any earlier one before the top frame's form is submitted.
			Session.Add("DataGridSelection",strResValue);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
		}
		
		/// <summary>
		/// 显示所有的记录数
		/// </summary>
		private void ShowAll(string ID)
		{
			// Loads every level-2 row of the given group into dt and shows it; in add mode one
			// blank row is appended so ShowDataGrid can turn it into inputs.
			SqlDataReader dataReader;
			SqlCommand command = new SqlCommand();

			command.CommandText =
				"SELECT	前缀,当前编号,结束编号,说明  FROM  系统数据_单据编号  WHERE  级数='2' AND 组别=@GroupID";
			command.Parameters.Add(TextParameter("@GroupID",ID));

			// The connection stays open until after ShowDataGrid returns, because the reader is
			// closed only then.
			sqlConnection1.Open();
			command.Connection = sqlConnection1;
			dataReader=command.ExecuteReader();

			// dt is a field reused across calls, so its rows and columns are cleared before the
			// four columns are defined again in grid order.
			dt.Clear();
			dt.Columns.Clear();
			dt.Columns.Add(new DataColumn("前缀",typeof(string)));
			dt.Columns.Add(new DataColumn("当前编号",typeof(Int32)));
			dt.Columns.Add(new DataColumn("结束编号",typeof(Int32)));
			dt.Columns.Add(new DataColumn("说明",typeof(string)));

			while(dataReader.Read())
			{
				dr=dt.NewRow();
				dr[0]=dataReader[0].ToString();
				// Current and end numbers go into Int32 columns; a NULL stored value becomes an
				// empty string here and Int32.Parse throws on it.
				dr[1]=Int32.Parse(dataReader[1].ToString());
				dr[2]=Int32.Parse(dataReader[2].ToString());
				dr[3]=dataReader[3].ToString();
				dt.Rows.Add(dr);
			}

			// The appended row is blank and always last, which is why all add-mode code addresses
			// Items.Count-1.
			if((string)ViewState["flag"]=="addrow")
			{
				dr=dt.NewRow();	
				dt.Rows.Add(dr);
			}
			// ShowDataGrid runs before the reader is closed, which is why FillCheckBoxColumn works
			// on sqlConnection2.
			ShowDataGrid(dt);

			dataReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 显示查询后的记录数
		/// </summary>
		private void ShowSearchResult()
		{
			// Filters the rows already in the grid instead of querying again: a row stays visible
			// when any of cells 0–3 contains Session["EventArg"] and is hidden otherwise; the next
			// rebind shows every row again.
			int i;
			int j;
			bool flagLIKE;			

			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				flagLIKE=false;
				for(j=0;j<4;j++)
				{
					// Case-sensitive substring test: with search text A1 a row with prefix XA12
					// stays and a row whose cells hold only B2 values is hidden. An empty search
					// text is found at index 0 in every cell, so nothing is hidden.
					if (((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text.Trim().IndexOf(Session["EventArg"].ToString())>=0)
					{
						flagLIKE=true;
						break;
					}
				}
				if(flagLIKE == false) 
					DataGridPro1.theDataGrid.Items[i].Visible=false;
			}
		}

		//Refresh解决在添加时返回前缀值为空或大于9的情况
		private void Refresh()
		{
			// Checks the new row's prefix txt1 for length 1 to 8 and for a clash with existing
			// prefixes. beforeSaveFlage is set false first so every early return reports failure,
			// and true only at the end. Page_Load calls this when the prefix field loses focus and
			// Add_Edit_Save calls it before inserting.
			ViewState.Add("beforeSaveFlage",false);

			// Empty prefix: the row is redrawn with empty inputs except the remark, which keeps
			// the posted txt4.
			if(Request.Form["txt1"].ToString().Trim().Length==0)
			{
				JSUtil.Alert(this,"前缀不可为空！");

				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
					"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt1\"  onblur=\"OnblurText1();\">";
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
					"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt2\"  onblur=\"OnblurText2();\">";
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
					"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt3\"  onblur=\"OnblurText3();\">";
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
					string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
				return;
			}
			else if(Request.Form["txt1"].ToString().Trim().Length<9)
			{
				// Valid length: the number inputs are preset to current 1 and an end value of
				// nines, 9 minus the prefix length of them, so prefix plus number fits in nine
				// characters; prefix AB gives seven nines, 9999999.
				string str=null;

				// At most eight nines, 99999999, which int.Parse below handles. On the save path
				// the insert still reads the posted txt2 and txt3, not these presets.
				for(int i=0;i<(9-Request.Form["txt1"].ToString().Trim().Length);i++)
				{
					str=str+"9";
				}
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
					string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
					string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
					string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",int.Parse(str));
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
					string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
			}
			else
			{
				// A prefix of nine or more characters is rejected like an empty one.
				JSUtil.Alert(this,"请输入长度小于9个字符的前缀！");

				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
					"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt1\"  onblur=\"OnblurText1();\">";
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
					"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt2\"  onblur=\"OnblurText2();\">";
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
					"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt3\"  onblur=\"OnblurText3();\">";
				((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
					string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
				return;
			}

			//判断输入的前缀值与原来的值是否相同
			if(DataGridPro1.theDataGrid.Items.Count > 1)
			{
				// Duplicate check against every row except the last, which is the new one:
				// prefixes are joined with ` and split again. Rows A and B give A`B`, split into
				// A, B and an empty string; the empty part cannot match because an empty txt1 was
				// rejected above.
				string strTempPrefix=null;
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count-1;i++)
				{
					strTempPrefix=strTempPrefix+((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.ToString().Trim()+"`";
				}

				bool flag=false;
				string[] tempArr=strTempPrefix.Split('`');
				for(int j=0;j<tempArr.Length;j++)
				{
					// Exact, case-sensitive comparison with the trimmed input.
					if(Request.Form["txt1"].ToString().Trim()==tempArr[j])
					{
						flag=true;
					}
				}
				if(flag==true)
				{
					// A duplicate clears the prefix and number inputs and keeps the remark, as for
					// an empty prefix.
					JSUtil.Alert(this,"前缀不能重复！");

					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
						"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt1\"  onblur=\"OnblurText1();\">";
					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
						"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt2\"  onblur=\"OnblurText2();\">";
					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
						"<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"\" name=\"txt3\"  onblur=\"OnblurText3();\">";
					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
					return;
				}
			}

			// Only an input that passed every check above reaches this line.
			ViewState.Add("beforeSaveFlage",true);
		}

		//解决界面返回后编号输入框中的不合法值
		private void Number_Judge(int iflag)
		{
			// Rechecks a number field of the new row after it loses focus: iflag 2 checks the
			// current number txt2, 3 the end number txt3. Each outcome rewrites all four input
			// cells of the last row, with the posted values or with a reset value for the rejected
			// field, so the rest of the typed row stays on screen.
			switch(iflag)
			{
				case 2:
				{
					// Empty current number: alert, and txt2 is reset to 1.
					if(Request.Form["txt2"].ToString().Trim().Length==0)
					{
						JSUtil.Alert(this,"当前编号不可为空！");

						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
						break;
					}
					else
					{
						// The raw value, not trimmed, is checked, so a leading or trailing space
						// fails the digit test below. The limit here is nine characters; the
						// tighter limit of 9 minus the prefix length named in the message is
						// applied by Add_Edit_Save.
						string strTemp = Request.Form["txt2"].ToString();
						if(strTemp.Length > 9)
						{
							JSUtil.Alert(this,"只能输入 1——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");
                            
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
							break;
						}
						else
						{
							// Any non-digit resets txt2 to 1; return is used because a break here
							// would only leave the for loop and fall through to the code that
							// writes the posted value back.
							for(int i=0;i<strTemp.Length;i++)
							{
								if(!((strTemp[i]>='0')&&(strTemp[i]<='9')))
								{
									JSUtil.Alert(this,"只能输入 1——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
									return;
								}
							}
						}

						// An end number already entered must not be smaller: current 50 with end
						// 20 resets txt2 to 1, while equal values pass here although an add save
						// rejects them. Nine digits at most keep int.Parse in range, since
						// 999999999 is below the Int32 limit.
						if((Request.Form["txt3"].ToString().Trim()!="")&&(int.Parse(strTemp)>int.Parse(Request.Form["txt3"].ToString().Trim())))
						{
							JSUtil.Alert(this,"当前编号必须小于结束编号！\n并且只能输入 1——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
							break;
						}
					}

					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
					((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
						string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
					break;
				}
				case 3:
				{
			
					// Reset value for txt3: nines, 9 minus the prefix length of them, so prefix
					// ABC gives 999999. With a prefix of nine or more characters the loop does not
					// run, strTemp1 stays null and string.Format writes an empty value.
					string strTemp1=null;
					for(int i=0;i<(9-Request.Form["txt1"].ToString().Trim().Length);i++)
					{
						strTemp1=strTemp1+"9";
					}

					// An empty end number is replaced by that nines value.
					if(Request.Form["txt3"].ToString().Trim().Length==0)
					{
						JSUtil.Alert(this,"结束编号不可为空！");

						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTemp1);
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
						break;
					}
					else
					{
						// As in case 2, the untrimmed value may have at most nine characters, all
						// digits; the message gives the current number's length as the lower
						// bound.
						string strTemp = Request.Form["txt3"].ToString();
						if(strTemp.Length > 9)
						{
							JSUtil.Alert(this,"只能输入 "+Request.Form["txt2"].ToString().Trim().Length+"——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTemp1);
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
							break;
						}
						else
						{
							for(int i=0;i<strTemp.Length;i++)
							{
								if(!((strTemp[i]>='0')&&(strTemp[i]<='9')))
								{
									JSUtil.Alert(this,"只能输入 "+Request.Form["txt2"].ToString().Trim().Length+"——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTemp1);
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
									return;
								}
							}

							// With a current number present, the end number is rejected when it is
							// smaller or has more digits than 9 minus the prefix length; prefix AB
							// allows seven digits, so 12345678 is reset to 9999999.
							if((Request.Form["txt2"].ToString().Trim()!="")&&((int.Parse(strTemp)<int.Parse(Request.Form["txt2"].ToString().Trim()))||(strTemp.Length>(9-Request.Form["txt1"].ToString().Trim().Length))))
							{
								JSUtil.Alert(this,"当前编号必须大于结束编号！\n并且只能输入 "+Request.Form["txt2"].ToString().Trim().Length+"——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTemp1);
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
								break;
							}
						}

						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[0].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count - 1])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));
					}
					break;
				}
			}
		}
		
		//解决界面返回后编号输入框中的不合法值
		private void Edit_Judge(int iCell,int SaveCell)
		{
			// Counterpart of Number_Judge for the row opened for editing at ViewState EditRow:
			// iCell 2 checks t2, 3 checks t3. SaveCell is the original value saved at selection
			// and replaces a rejected value instead of 1 or a nines default. The digit limit uses
			// the length of the row's prefix cell, as an existing prefix is not edited.
			switch(iCell)
			{
				case 2:
				{
					// An empty current number goes back to the saved original.
					if(Request.Form["t2"].ToString().Trim().Length==0)
					{
						JSUtil.Alert(this,"当前编号不可为空！");

						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",SaveCell);
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
						break;
					}
					else
					{
						// Untrimmed text with at most nine characters, all digits; a rejected
						// value is replaced by SaveCell.
						string strTemp = Request.Form["t2"].ToString();
						if(strTemp.Length > 9)
						{
							JSUtil.Alert(this,"只能输入 1——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");

							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",SaveCell);
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
							break;
						}
						else
						{
							for(int i=0;i<strTemp.Length;i++)
							{
								if(!((strTemp[i]>='0')&&(strTemp[i]<='9')))
								{
									JSUtil.Alert(this,"只能输入 1——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");

									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",SaveCell);
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
									return;
								}
							}

							// A current number above the end number goes back to the original:
							// current 500 with end 400 writes SaveCell into t2.
							if(int.Parse(strTemp)>int.Parse(Request.Form["t3"].ToString().Trim()))
							{
								JSUtil.Alert(this,"当前编号必须小于结束编号！\n并且只能输入 1——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");

								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",SaveCell);
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
								break;
							}
						}

						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

						break;
					}
				}
				case 3:
				{
					// An empty end number goes back to the saved original.
					if(Request.Form["t3"].ToString().Trim().Length==0)
					{
						JSUtil.Alert(this,"结束编号不可为空！");

						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",SaveCell);
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
						break;
					}
					else
					{
						// Same length and digit rules as for t2, with SaveCell written into t3 on
						// rejection.
						string strTemp = Request.Form["t3"].ToString();
						if(strTemp.Length > 9)
						{
							JSUtil.Alert(this,"只能输入 "+Request.Form["t2"].ToString().Trim().Length+"——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");

							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",SaveCell);
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
							break;
						}
						else
						{
							for(int i=0;i<strTemp.Length;i++)
							{
								if(!((strTemp[i]>='0')&&(strTemp[i]<='9')))
								{
									JSUtil.Alert(this,"只能输入 "+Request.Form["t2"].ToString().Trim().Length+"——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");

									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",SaveCell);
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
									return;
								}
							}

							// The end number is rejected when smaller than the current number or
							// longer than 9 minus the prefix length; with prefix ABCD the limit is
							// five digits, so 123456 is replaced by SaveCell.
							if((int.Parse(strTemp)<int.Parse(Request.Form["t2"].ToString().Trim()))||(strTemp.Length>(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)))
							{
								JSUtil.Alert(this,"当前编号必须大于结束编号！\n并且只能输入 "+Request.Form["t2"].ToString().Trim().Length+"——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");

								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",SaveCell);
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
								break;
							}
						}

						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
					}
					break;
				}
			}
		}

		/// <summary>
		/// Order matters: handlers are re-attached and the default count checked first, then the
		/// login, then the first-load display, the blur checks, the transfer of user-setting values
		/// and finally the Session command.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(IsPostBack)
			{
				// Runs before any rebind in this request, so the handlers attach to the grid items
				// restored from view state.
				AttatchButton_Click_Event();
				AttatchCheckBoxEvent();
			}

			// With no user ID in Session the browser is sent to PleaseLogin.aspx under the
			// application path.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			// The selection handler is a plain delegate subscription that is not kept between
			// requests, so it is added on every request.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridEX1_OnSelectionChanged);

			if(!IsPostBack)
			{
                // First load only: ResetDataGridColumnWidth is given 409, then the group named by
                // the ID query value is loaded.
                UIUtil.ResetDataGridColumnWidth(DataGridPro1, 409);

				if(Request.QueryString["ID"] !=null && Request.QueryString["ID"].ToString().Trim() != "")
				{
					// Marks the first display so the first postback skips the open-row redraw in
					// AttatchCheckBoxEvent.
					ViewState.Add("FistShowDataGridPro",true);
					string strID = Request.QueryString["ID"].ToString().Trim();
					ViewState.Remove("ID");
					ViewState.Add("ID",strID);
					// The group is kept in ViewState for this page and in Session under ClickTree,
					// and the top frame's autonumber_top form is submitted before the rows are
					// loaded.
					Session.Add("ClickTree",strID);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
					ShowAll(strID);
				}
			}

			#region 处理返回前可能会出现的不合法
			// Each blur check runs once: the script sets the form action back to this page with
			// the flag false, so the next ordinary submit does not repeat it. Onblur checks the
			// new prefix, Onblur2 and Onblur3 the new row's numbers.
			if(Request.QueryString["Onblur"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.autonumber_main.action=\"autonumber_main.aspx?Onblur=false\";");

				Refresh();
			}

			if(Request.QueryString["Onblur2"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.autonumber_main.action=\"autonumber_main.aspx?Onblur2=false\";");

				Number_Judge(2);
			}

			if(Request.QueryString["Onblur3"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.autonumber_main.action=\"autonumber_main.aspx?Onblur3=false\";");

				Number_Judge(3);
			}

			// Edited-row checks use the originals saved at selection and run only when the query
			// string does not also carry the matching Onfocus value set to true.
			if((Request.QueryString["Onblurt2"]=="true")&&(Request.QueryString["Onfocust2"]!="true"))
			{
				JSUtil.ExecuteBlock(this,"window.document.autonumber_main.action=\"autonumber_main.aspx?Onblurt2=false\";");

				Edit_Judge(2,(int)ViewState["SaveCell2"]);
			}

			if((Request.QueryString["Onblurt3"]=="true")&&(Request.QueryString["Onfocust3"]!="true"))
			{
				JSUtil.ExecuteBlock(this,"window.document.autonumber_main.action=\"autonumber_main.aspx?Onblurt3=false\";");

				Edit_Judge(3,(int)ViewState["SaveCell3"]);
			}
			#endregion

			#region 禁用设置 缺省 设置
			// Values left in Session by the user-setting step are moved into ViewState, where
			// Add_Edit_Save reads them, and removed from Session so they are taken only once.
			// SavePara is read as group, prefix and an action of Saving or Deleting.
			if(Session["SaveProofparameter"]!=null)
			{
				ViewState.Add("SavePara",Session["SaveProofparameter"]);
				ViewState.Add("Savedt",Session["SaveProof_dt"]);
				Session.Remove("SaveProof_dt");
				Session.Remove("SaveProofparameter");
			}

			// A delete request is copied second and so replaces a save request in SavePara;
			// DeleteStr holds the comma-separated accounts.
			if(Session["DeleteproofparameterArray"]!=null)
			{
				ViewState.Add("SavePara",Session["DeleteproofparameterArray"]);
				ViewState.Add("DeleteStr",Session["DeleteproofparaString"]);
				Session.Remove("DeleteproofparameterArray");
			}
			#endregion

			// Session["Event"] names one command; each case removes it before running, so a
			// refresh or the next postback does not repeat it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
					{
						Session.Remove("Event");

						string strID = (string)ViewState["ID"];
						ShowAll(strID);
						break;
					}
					// Add sets the addrow flag that ShowAll and ShowDataGrid read to append and
					// open a blank row.
					case "Add":
					{
						Session.Remove("Event");
						ViewState.Add("flag","addrow");
						ShowAll((string)ViewState["ID"]);
						break;
					}
					// Search works on the rows already in the grid and does not reload from the
					// database.
					case "Search":
					{
						Session.Remove("Event");
						ShowSearchResult();
						Session["Event"] = null;
						break;
					}
					// Edit takes the selection from DataGridSelection and reloads with the editrow
					// flag so ShowDataGrid opens that row.
					case "Edit":
					{
						Session.Remove("Event");
						ViewState.Add("SelectionRow",Session["DataGridSelection"].ToString().Trim());
						ViewState.Add("flag","editrow");
						ShowAll((string)ViewState["ID"]);
						break;
					}
					// Save runs the add or edit save chosen by Session["Add_Edit"].
					case "Save":
					{
						Session.Remove("Event");
						Add_Edit_Save();
						break;
					}
				}
			}
		}

		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches autonumber_main_Init before base.OnInit raises the Init
		/// event, so the grid columns are added in this same request; swapping the two calls would
		/// leave them out.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 需要调用 ASP.NET Web Form 设计器。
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
			this.Init += new EventHandler(autonumber_main_Init);
		}
		#endregion
		private void Before_Add_Edit_Save_Judge()
		{
			Request.Form["t2"].ToString();
		}
		/// <summary>
		/// Saves the open row. In add mode Refresh checks the prefix, the current and end numbers
		/// are checked against a limit of 9 minus the prefix length, and the row is inserted; in
		/// edit mode t2 and t3 get the same checks and the row is updated by prefix. A rejection
		/// sets KeepToolbar2, submits the top frame's form and returns before the database is
		/// touched.
		/// </summary>
		private void Add_Edit_Save()
		{
			// Nothing is saved unless an add or edit is open.
			if(Session["Add_Edit"]!=null)
			{
				Session.Remove("Proof_ToolbarState");

				#region 添加时保存
				if(Session["Add_Edit"].ToString()=="IsAdd")
				{
					// Refresh sets beforeSaveFlage; false means the prefix was empty, too long or
					// already used, and the row has been redrawn.
					Refresh();
					if(!((bool)ViewState["beforeSaveFlage"]))
					{
						Session.Add("KeepToolbar2","Yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
						return;
					}

					// Cell 4 gives the disabled flag strDay1 and cell 5 the default flag strDay2,
					// stored as Y or N.
					string strDay1="N";
					string strDay2="N";
					CheckBox chkbox = (CheckBox)(((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[4].Controls[0]);
					if(chkbox.Checked)
					{
						strDay1="Y";
					}
					else
						strDay1="N";

					chkbox = (CheckBox)(((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[5].Controls[0]);
					if(chkbox.Checked)
					{
						strDay2="Y";
					}
					else
						strDay2="N";

					SqlCommand command = new SqlCommand();

					//判断输入值是否合法
					if(Request.Form["txt2"].ToString()=="")
					{
						JSUtil.Alert(this,"当前编号不可为空！");
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

						Session.Add("KeepToolbar2","Yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
						return;
					}
					else
					{
						// The current number must be digits only and no longer than 9 minus the
						// prefix length; with prefix AB at most seven digits, so 12345678 is
						// rejected and txt2 goes back to 1.
						string strTempCurNumber = Request.Form["txt2"].ToString();
						if(strTempCurNumber.Length>(9-Request.Form["txt1"].ToString().Trim().Length))
						{
							JSUtil.Alert(this,"只能输入 1——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

							Session.Add("KeepToolbar2","Yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
							return;
						}
						else
						{
							// Any non-digit, a space included, rejects the value; return is used
							// because a break would only leave the loop.
							for(int i=0;i<strTempCurNumber.Length;i++)
							{
								if(!((strTempCurNumber[i]>='0')&&(strTempCurNumber[i]<='9')))
								{
									JSUtil.Alert(this,"只能输入 1——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",HttpUtility.HtmlEncode(Request.Form["txt3"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

									Session.Add("KeepToolbar2","Yes");
									JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
									return;
								}
							}
						}

						// Reset value for an empty or rejected end number: prefix AB gives
						// 9999999.
						string strTempEndNumber = "";
						for(int i=0;i<(9-Request.Form["txt1"].ToString().Trim().Length);i++)
						{
							strTempEndNumber=strTempEndNumber+"9";
						}

						if(Request.Form["txt3"].ToString().Trim().Length==0)
						{
							JSUtil.Alert(this,"结束编号不可为空！");

							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTempEndNumber);
							((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

							Session.Add("KeepToolbar2","Yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
							return;
						}
						else
						{
							// The end number has the same length and digit rules; its message
							// states the limit plus one, for example less than 8 for prefix AB.
							string strTempEndNumberInput = Request.Form["txt3"].ToString();
							if(strTempEndNumberInput.Length>(9-Request.Form["txt1"].ToString().Trim().Length))
							{
								JSUtil.Alert(this,"只能输入小于"+((9-Request.Form["txt1"].ToString().Trim().Length)+1)+" 位数字！并且要大于当前编号。");

								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTempEndNumber);
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

								Session.Add("KeepToolbar2","Yes");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
								return;
							}
							else
							{
								for(int i=0;i<strTempEndNumberInput.Length;i++)
								{
									if(!((strTempEndNumberInput[i]>='0')&&(strTempEndNumberInput[i]<='9')))
									{
										JSUtil.Alert(this,"只能输入小于"+((9-Request.Form["txt1"].ToString().Trim().Length)+1)+" 位数字！并且要大于当前编号。");

										((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
										((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">",HttpUtility.HtmlEncode(Request.Form["txt2"].ToString().Trim()));
										((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTempEndNumber);
										((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

										Session.Add("KeepToolbar2","Yes");
										JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
										return;
									}
								}
							}

							// The current number must be strictly below the end number, so equal
							// values are rejected here, unlike the blur check, which lets them
							// pass.
							if(int.Parse(Request.Form["txt2"].ToString())>=int.Parse(Request.Form["txt3"].ToString()))
							{
								JSUtil.Alert(this,"当前编号必须小于结束编号！\n并且只能输入 1——"+(9-Request.Form["txt1"].ToString().Trim().Length)+"位数字！");

								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[0].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 50px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt1\"  onblur=\"OnblurText1();\">",HttpUtility.HtmlEncode(Request.Form["txt1"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt2\"  onblur=\"OnblurText2();\">","1");
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt3\"  onblur=\"OnblurText3();\">",strTempEndNumber);
								((TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.theDataGrid.Items.Count-1])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"txt4\">",HttpUtility.HtmlEncode(Request.Form["txt4"].ToString().Trim()));

								Session.Add("KeepToolbar2","Yes");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
								return;
							}
						}

						// A blank remark leaves 说明 out of the INSERT, so the column gets whatever
						// the table gives a column not listed.
						if(Request.Form["txt4"].ToString().Trim()!="")
							command.CommandText = 
								"INSERT INTO 系统数据_单据编号(组别,级数,前缀,当前编号,说明,结束编号,缺省,禁用) VALUES (@GroupID,'2',@Prefix,@CurrentNumber,@Remark,@EndNumber,@IsDefault,@IsDisabled)";
						else
							command.CommandText = 
								"INSERT INTO 系统数据_单据编号(组别,级数,前缀,当前编号,结束编号,缺省,禁用) VALUES (@GroupID,'2',@Prefix,@CurrentNumber,@EndNumber,@IsDefault,@IsDisabled)";

						// @Remark is added in both cases; the numbers were checked above, so
						// int.Parse gets at most nine digits. @IsDefault takes strDay2 from cell 5
						// and @IsDisabled strDay1 from cell 4.
						command.Parameters.Add(TextParameter("@GroupID",(string)ViewState["ID"]));
						command.Parameters.Add(TextParameter("@Prefix",Request.Form["txt1"].ToString()));
						command.Parameters.Add(new SqlParameter("@CurrentNumber",int.Parse(Request.Form["txt2"].ToString())));
						command.Parameters.Add(TextParameter("@Remark",Request.Form["txt4"].ToString().Trim()));
						command.Parameters.Add(new SqlParameter("@EndNumber",int.Parse(Request.Form["txt3"].ToString())));
						command.Parameters.Add(TextParameter("@IsDefault",strDay2));
						command.Parameters.Add(TextParameter("@IsDisabled",strDay1));
					}

					// Opened only after every check passed, so a rejected row never opens the
					// connection.
					command.Connection = sqlConnection1;
					sqlConnection1.Open();
					try
					{
						command.ExecuteNonQuery();
					}
					catch (Exception ep)
					{
						// On failure the connection is closed, the add mode ends and the grid is
						// reloaded from the database; pending user changes in SavePara are not
						// applied.
						JSUtil.Alert(this,"增加记录出错，请重新再试！"+ep.Message);
						sqlConnection1.Close();

						//解决在返回datagrid时没有显示带有底色的刚输入的记录
						Session.Remove("Add_Edit");
						ShowAll((string)ViewState["ID"]);
						return;
					}
					sqlConnection1.Close();

					//解决在返回datagrid时没有显示带有底色的刚输入的记录
					Session.Remove("Add_Edit");
					// ShowAll reloads from the database so the new row appears as plain text, and
					// it closes sqlConnection1 before returning, which SaveUsers_Proof and
					// DeleteUsers_Proof need because they open it again.
					ShowAll((string)ViewState["ID"]);

					#region 保存单据用户
					// User changes are applied only after the record itself was written; index 2
					// of SavePara selects Saving or Deleting.
					if(ViewState["SavePara"]!=null)
					{
						if( ((string [])(ViewState["SavePara"]))[2]=="Saving")
						{
							SaveUsers_Proof((string [])(ViewState["SavePara"]));
						}

						if(((string [])(ViewState["SavePara"]))[2]=="Deleting")
						{
							DeleteUsers_Proof((string [])(ViewState["SavePara"]));
						}
					}
					return;
					#endregion
				}
				#endregion

				#region 修改时保存
				// Edit mode: the row index is EditRow, and rejected values go back to SaveCell2 or
				// SaveCell3.
				if(Session["Add_Edit"].ToString()=="IsEdit")
				{					
					//当前编号不可为空
					if(Request.Form["t2"].ToString().Trim()=="")
					{
						JSUtil.Alert(this,"当前编号不可为空！");
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",(int)ViewState["SaveCell2"]);
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
						((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
							string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));
						
						Session.Add("KeepToolbar2","Yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");		
						return;
					}
					else
					{
						string strTempCurNumber = Request.Form["t2"].ToString();
						// The prefix length comes from the row's first cell, since an existing
						// prefix is not edited.
						if(strTempCurNumber.Length>(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length))
						{
							JSUtil.Alert(this,"只能输入 1——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",(int)ViewState["SaveCell2"]);
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

							Session.Add("KeepToolbar2","Yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
							return;
						}
						else
						{
							for(int i=0;i<strTempCurNumber.Length;i++)
							{
								if(!((strTempCurNumber[i]>='0')&&(strTempCurNumber[i]<='9')))
								{
									JSUtil.Alert(this,"只能输入 1——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",(int)ViewState["SaveCell2"]);
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",HttpUtility.HtmlEncode(Request.Form["t3"].ToString().Trim()));
									((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
										string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

									Session.Add("KeepToolbar2","Yes");
									JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
									return;
								}
							}
						}

						//结束编号不可为空
						if(Request.Form["t3"].ToString().Trim().Length==0)
						{
							JSUtil.Alert(this,"结束编号不可为空！");
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",(int)ViewState["SaveCell3"]);
							((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
								string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

							Session.Add("KeepToolbar2","Yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
							return;
						}
						else
						{
							string strTempEndNumberInput = Request.Form["t3"].ToString();
							if(strTempEndNumberInput.Length>(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length))
							{
								JSUtil.Alert(this,"只能输入小于"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length+1)+"位数字！并且要大于当前编号。");
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",(int)ViewState["SaveCell3"]);
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

								Session.Add("KeepToolbar2","Yes");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
								return;
							}
							else
							{
								for(int i=0;i<strTempEndNumberInput.Length;i++)
								{
									if(!((strTempEndNumberInput[i]>='0')&&(strTempEndNumberInput[i]<='9')))
									{
										JSUtil.Alert(this,"只能输入 "+Request.Form["t2"].ToString().Trim().Length+"——"+(9-((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim().Length)+"位数字！");
								
										((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",HttpUtility.HtmlEncode(Request.Form["t2"].ToString().Trim()));
										((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",(int)ViewState["SaveCell3"]);
										((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
											string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

										Session.Add("KeepToolbar2","Yes");
										JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
										return;
									}
								}
							}

							//当前编号不可大于结束编号
							if(int.Parse(strTempEndNumberInput)<int.Parse(strTempCurNumber))
							{
								// Only an end number smaller than the current number is rejected,
								// so equal values pass in edit mode; both inputs go back to the
								// saved originals.
								JSUtil.Alert(this,"当前编号必须大于结束编号！");
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[1].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t2\"  onblur=\"Onblur2();\">",(int)ViewState["SaveCell2"]);
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[2].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 70px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t3\"  onblur=\"Onblur3();\">",(int)ViewState["SaveCell3"]);
								((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[3].Text = 
									string.Format("<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 225px; HEIGHT: 14pt; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: #99ccff\" type=\"text\" value=\"{0}\" name=\"t4\">",HttpUtility.HtmlEncode(Request.Form["t4"].ToString().Trim()));

								Session.Add("KeepToolbar2","Yes");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].autonumber_top");
								return;
							}
						}

                        string strDay3=null;
						string strDay4=null;

						// Cell 4 gives the disabled flag strDay3 and cell 5 the default flag
						// strDay4.
						CheckBox chkbox1 = (CheckBox)(((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[4].Controls[0]);
						if(chkbox1.Checked)
						{
							strDay3="Y";
						}
						else
							strDay3="N";

						chkbox1 = (CheckBox)(((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[5].Controls[0]);
						if(chkbox1.Checked)
						{
							strDay4="Y";
						}
						else
							strDay4="N";

						SqlCommand command = new SqlCommand();
					
						// A blank remark sets 说明 to NULL rather than keeping the stored text.
						if(Request.Form["t4"].ToString().Trim()!="")
							command.CommandText = 
								"UPDATE 系统数据_单据编号 SET 当前编号=@CurrentNumber,说明=@Remark,结束编号=@EndNumber,缺省=@IsDefault,禁用=@IsDisabled  WHERE 组别=@GroupID AND 级数='2'  AND 前缀=@Prefix";
						else
							command.CommandText = 
								"UPDATE 系统数据_单据编号 SET 当前编号=@CurrentNumber,说明=NULL,结束编号=@EndNumber,缺省=@IsDefault,禁用=@IsDisabled  WHERE 组别=@GroupID AND 级数='2'  AND 前缀=@Prefix";

						// Both numbers are digit-only text of at most nine characters here, within
						// Int32 range.
						command.Parameters.Add(new SqlParameter("@CurrentNumber",int.Parse(Request.Form["t2"].ToString())));
						command.Parameters.Add(TextParameter("@Remark",Request.Form["t4"].ToString().Trim()));
						command.Parameters.Add(new SqlParameter("@EndNumber",int.Parse(Request.Form["t3"].ToString())));
						command.Parameters.Add(TextParameter("@IsDefault",strDay4));
						command.Parameters.Add(TextParameter("@IsDisabled",strDay3));
						command.Parameters.Add(TextParameter("@GroupID",(string)ViewState["ID"]));
						// The row is found by group, level 2 and the prefix text of the edited
						// row's first cell.
						command.Parameters.Add(TextParameter("@Prefix",((TableRow)(DataGridPro1.theDataGrid.Items[(int)ViewState["EditRow"]])).Cells[0].Text.Trim()));

						command.Connection = sqlConnection1;
						sqlConnection1.Open();
						try
						{
							command.ExecuteNonQuery();
						}
						catch(Exception ex)
						{
							// On failure the edit mode ends and the grid is reloaded from the
							// database, so the typed values are dropped and user changes are not
							// applied.
							JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
							sqlConnection1.Close();

							Session.Remove("Add_Edit");
							ShowAll((string)ViewState["ID"]);
							return;
						}
						sqlConnection1.Close();

						Session.Remove("Add_Edit");
						ShowAll((string)ViewState["ID"]);
					}

					#region 保存单据用户
					// As in add mode, user changes follow the record update.
					if(ViewState["SavePara"]!=null)
					{
						if( ((string [])(ViewState["SavePara"]))[2]=="Saving")
						{
							SaveUsers_Proof((string [])(ViewState["SavePara"]));
						}

						if(((string [])(ViewState["SavePara"]))[2]=="Deleting")
						{
							DeleteUsers_Proof((string [])(ViewState["SavePara"]));
						}
					}
					return;
					#endregion
				}
				#endregion
			}

			// Reached only when Add_Edit is missing or holds neither IsAdd nor IsEdit.
			Session.Remove("Add_Edit");
		}

		/// <summary>
		/// Deletes one 系统数据_单据用户 row per account in the comma-separated DeleteStr, for group
		/// arrPara[0] and prefix arrPara[1]. A failing account only raises an alert, so the
		/// remaining accounts are still deleted.
		/// </summary>
		private void DeleteUsers_Proof(string [] arrPara)
		{
			string strSaveValue = (string)ViewState["DeleteStr"];

			string [] str = strSaveValue.Split(',');
			SqlCommand command = new SqlCommand();
			command.Connection = sqlConnection1;

			// The connection stays open across all deletes and is closed once after the loop.
			sqlConnection1.Open();
			for(int i=0;i<str.Length;i++)
			{				
				command.CommandText = "DELETE FROM 系统数据_单据用户 WHERE 组别=@GroupID  AND  前缀=@Prefix AND 用户帐号=@Account";
				// The same command is reused, so its parameters are cleared before each account is
				// bound.
				command.Parameters.Clear();
				command.Parameters.Add(TextParameter("@GroupID",arrPara[0]));
				command.Parameters.Add(TextParameter("@Prefix",arrPara[1]));
				command.Parameters.Add(TextParameter("@Account",str[i]));

				try
				{
					command.ExecuteNonQuery();
				}
				catch(Exception ey)
				{
					JSUtil.Alert(this,"删除系统数据_单据用户出错！"+ey.Message);
				}
			}
			sqlConnection1.Close();
		}
	
		/// <summary>
		/// Appends users for the group and prefix in arrPara from the table in ViewState["Savedt"].
		/// It counts the rows already stored and inserts table rows only from that index on, so the
		/// table must list the stored users first: with 2 stored and 4 table rows, rows 2 and 3 are
		/// inserted.
		/// </summary>
		private void SaveUsers_Proof(string [] arrPara)
		{
			int count=0;
			SqlCommand command = new SqlCommand();
			command.CommandText = "SELECT 用户帐号,员工姓名 FROM 系统数据_单据用户 WHERE 组别=@GroupID  AND  前缀=@Prefix" ;
			command.Parameters.Add(TextParameter("@GroupID",arrPara[0]));
			command.Parameters.Add(TextParameter("@Prefix",arrPara[1]));
			command.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader datareader=command.ExecuteReader();

			while(datareader.Read())
			{
				count++;
			}
			// The reader must be closed before the same connection runs the inserts.
			datareader.Close();

			DataTable dt1 = new DataTable();
			// Works on a copy, so the table held in ViewState is not changed here.
			dt1 = ((DataTable)ViewState["Savedt"]).Copy();
			string str5 = dt1.Rows[0][1].ToString().Trim();

			for(int i=count;i<dt1.Rows.Count;i++)
			{
				// The last table row is inserted only when it has an account and its name is not
				// &nbsp;; otherwise the method closes the connection and stops, so a trailing
				// empty row is not saved.
				if((i==(dt1.Rows.Count-1)))
				{
					if(((dt1.Rows[dt1.Rows.Count-1][0].ToString().Trim()!="" &&  dt1.Rows[dt1.Rows.Count-1][1].ToString().Trim()!="&nbsp;")))
						command.CommandText = "insert into 系统数据_单据用户(组别,级数,前缀,用户帐号,员工姓名) values (@GroupID,'2',@Prefix,@Account,@EmployeeName)";
					else
					{
						sqlConnection1.Close();
						return;
					}
				}
				else
					command.CommandText = "insert into 系统数据_单据用户(组别,级数,前缀,用户帐号,员工姓名) values (@GroupID,'2',@Prefix,@Account,@EmployeeName)";

				// The command is reused, so parameters are cleared before each row is bound.
				command.Parameters.Clear();
				command.Parameters.Add(TextParameter("@GroupID",arrPara[0]));
				command.Parameters.Add(TextParameter("@Prefix",arrPara[1]));
				command.Parameters.Add(TextParameter("@Account",dt1.Rows[i][0].ToString().Trim()));
				command.Parameters.Add(TextParameter("@EmployeeName",dt1.Rows[i][1].ToString().Trim()));

				try
				{
					command.ExecuteNonQuery();
				}
				catch (Exception ep)
				{
					// An insert failure stops the method, and rows after the failing one are not
					// inserted.
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ep.Message);
					sqlConnection1.Close();
					return;
				}
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Columns are added to DataGridPro1 on every request, before view state is loaded, so grid
		/// items restored on a postback find their columns and template controls.
		/// </summary>
		private void autonumber_main_Init(object sender, EventArgs e)
		{
			#region 添加datagrid的列
			if (!IsPostBack)
			{
				// First request: Session keys this page uses for selection and fields are cleared,
				// and the grid is set to full alignment.
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("Proof_ToolbarState");

				this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			//添加BoundColumn列
			BoundColumn boundColumn;
			// Header text and DataField use the same names, which must match the dt columns built
			// in ShowAll.
			string[] strArray=new string[]{"前缀","当前编号","结束编号","说明"};
			
			int i;
			for (i = 0; i < 4; i++)
			{
				boundColumn=new BoundColumn();
				boundColumn.HeaderText=strArray[i];
				boundColumn.DataField=strArray[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
				// KeyField is set to the prefix column name; the selection handler uses it to
				// collect prefixes.
				Session.Add("KeyField",strArray[0]);
			}

			//添加禁用列
			TemplateColumn tplCheckBoxColA = new TemplateColumn();
			tplCheckBoxColA.HeaderText = "禁用";
			tplCheckBoxColA.ItemTemplate = new TemplateCheckBoxA();
			// After the loop i is 4, so the disabled column lands at index 4, the default column
			// at 5 and the button column at 6, the cell indexes used throughout the page.
			this.DataGridPro1.theDataGrid.Columns.AddAt(i++,tplCheckBoxColA);

			//添加缺省列
			TemplateColumn tplCheckBoxColB = new TemplateColumn();
			tplCheckBoxColB.HeaderText = "缺省";
			tplCheckBoxColB.ItemTemplate = new TemplateCheckBoxB();
			this.DataGridPro1.theDataGrid.Columns.AddAt(i++,tplCheckBoxColB);

			//添加用户列
			TemplateColumn tplButtonCol = new TemplateColumn();
			tplButtonCol.HeaderText = "用户";
			tplButtonCol.ItemTemplate = new TemplateButton();
			this.DataGridPro1.theDataGrid.Columns.AddAt(i,tplButtonCol);
			#endregion
		}

		//禁用设置
		private class TemplateCheckBoxA : ITemplate
		{
			/// <summary>
			/// One template instance serves every row, so this field refers to the checkbox from
			/// the latest InstantiateIn call.
			/// </summary>
			public CheckBox ckSetA;

			/// <summary>
			/// Creates the disabled-flag checkbox disabled; ShowDataGrid enables it only in the row
			/// being added or edited.
			/// </summary>
			public void InstantiateIn(Control container)
			{
				ckSetA = new CheckBox();
				ckSetA.ID = "ckSetA";
				ckSetA.Enabled = false;
				container.Controls.Add(ckSetA);
			}
		}

		//缺省设置
		private class TemplateCheckBoxB : ITemplate
		{
			public CheckBox ckSetB;
			/// <summary>
			/// Default-flag checkbox, also created disabled until a row is opened.
			/// </summary>
			public void InstantiateIn(Control container)
			{
				ckSetB = new CheckBox();
				ckSetB.ID = "ckSetB";
				ckSetB.Enabled = false;
				// AutoPostBack makes a click post the page, which lets AttatchCheckBoxEvent check
				// that at most one row is marked in cell 5.
				ckSetB.AutoPostBack = true;
				container.Controls.Add(ckSetB);
			}
		}

		//设置用户单据（禁用设置 缺省设置）
		private class TemplateButton : ITemplate
		{
			public Button btn;
			/// <summary>
			/// Setting button; Button_Click reaches the row through Parent.Parent, which works only
			/// while the button stays a direct child of the cell.
			/// </summary>
			public void InstantiateIn(Control container)
			{
				btn = new Button();
				btn.ID = "btn";
				btn.Font.Size = FontUnit.Parse("9pt");				//字体大小
				btn.Height = Unit.Parse("16pt");					//高度
				btn.Width = Unit.Parse("28pt");						//宽度
				btn.Text = "设定";                                  //按钮文本
				container.Controls.Add(btn);

			}
		}
	}
}
