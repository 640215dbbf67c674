/*
 * Lists approved production order lines and lets the user close open lines or reopen closed ones;
 * Session["location"] picks the mode, and a missing value counts as closing. onoff_main_Init
 * rebuilds the grid columns on every request, with the checkbox template column at index 7.
 * Page_Load then runs the branch that matches the query string (db, bl) or the session keys
 * mySelectedData, PressRadioButtonList and Event; these are set by dialogs and by the top frame.
 * Each branch reloads the grid through ShowAll_UnClose or ShowAll_ReOpen, recolors rows by
 * checkbox state and rewrites the close-date column. Save_Renew_Off writes the checked rows back
 * to 生产控制_已审订单 and tells the top frame to refresh.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web;

namespace brametra.Production.Order
{
	public class onoff_main : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection is shared by every query on the page. Each method opens it, runs its
        /// commands and closes it, so a method must never be entered while another still has it
        /// open, or Open would throw.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Check_Clicked(System.Object sender, System.EventArgs e)
        {
            CheckBox check = (CheckBox)sender;
            DataGridItem datagriditem = (DataGridItem)check.Parent.Parent;
            check.ForeColor = Color.Red;
        }

        private void AttatchCheckBoxEvent()
        {
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                bool checked1 = check.Checked;
            }
        }

        /// <summary>
        /// Binds the reader, then rewrites the bound cells per row. In close mode the checkbox
        /// caption becomes 关闭否 and the three date columns are cut to short dates. In reopen mode
        /// the caption becomes 还原否 and only the start date is cut.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            // DataBind reads the whole forward-only reader here, so callers may close it only
            // after this method returns.
            DataGridPro1.DataSource = dreader;
            DataGridPro1.DataBind();
            CheckBox check;
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                // Both sides test Session["location"] for null first. An absent location is
                // treated exactly like 关闭生产订单, the same rule used everywhere else on the page.
                if (Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
                {
                    // Cell 7 holds the CheckBox created by TemplateCheckBox, because
                    // onoff_main_Init inserts the template column at index 7.
                    check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                    check.Text = "关闭否";
                    for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                    {
                        // Empty cells render as "&nbsp;", so both forms are skipped before
                        // DateTime.Parse, which would throw on them.
                        if (DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim() != "" && DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim() != "&nbsp;")
                        {
                            switch (j)        //修改显示日期的格式
                            {
                                // In close mode the checkbox column at 7 pushes the bound fields
                                // right. So 4 is 预开工日, 8 is 关闭日期 and 9 is 原始日期. For example, a
                                // value of 2020-03-05 00:00:00 in cell 8 becomes the short date
                                // text in the server culture.
                                case 4:
                                    DataGridPro1.theDataGrid.Items[i].Cells[j].Text = DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[j].Text).ToShortDateString();
                                    break;
                                case 8:
                                    DataGridPro1.theDataGrid.Items[i].Cells[j].Text = DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[j].Text).ToShortDateString();
                                    break;
                                case 9:
                                    DataGridPro1.theDataGrid.Items[i].Cells[j].Text = DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[j].Text).ToShortDateString();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else if (Session["location"].ToString() == "还原生产订单")
                {
                    check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                    check.Text = "还原否";
                    for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                    {
                        // The reopen grid has only seven bound columns plus the checkbox, so 预开工日
                        // at index 4 is its only date column.
                        if (DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim() != "" && DataGridPro1.theDataGrid.Items[i].Cells[j].Text.Trim() != "&nbsp;" && j == 4)   //修改显示日期的格式
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[j].Text).ToShortDateString();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the lines still open for closing: type other than 'P' and status neither '9' nor
        /// '0', ordered by order number and line. The nine selected fields match, in order, the
        /// nine bound columns built in onoff_main_Init.
        /// </summary>
        private void ShowAll_UnClose()
        {
            // ViewState["bAllowSelection"] must already exist, since the cast fails on null.
            // Page_Load adds it on the first request, and every event branch sets it before
            // calling here.
            if ((bool)ViewState["bAllowSelection"] == true)
            {
                DataGridPro1.bAllowSelection = true;
            }
            else
            {
                DataGridPro1.bAllowSelection = false;
            }

            SqlCommand sqlCommand1 = new SqlCommand();            
            sqlCommand1.CommandText = "SELECT 生产控制_已审订单.生产订单号, 生产控制_已审订单.行号, 生产控制_已审订单.物料编号, 物料档案_基本档案.物料名称, 生产控制_已审订单.预开工日, 生产控制_已审订单.生产数量, 生产控制_已审订单.完工数量, 生产控制_已审订单.关闭日期, 生产控制_已审订单.原始日期 FROM 生产控制_已审订单, 物料档案_基本档案 WHERE 物料档案_基本档案.物料编号 = 生产控制_已审订单.物料编号 and (类型 <> 'P') AND (状态 <> '9'and 状态<>'0') ORDER BY 生产订单号 ASC, 行号 ASC"; 
            sqlCommand1.Connection = sqlConnection1;
            sqlConnection1.Open();
            SqlDataReader dreader = sqlCommand1.ExecuteReader();
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();
        }

        /// <summary>
        /// Loads the closed lines, status '9' or '0', using only the seven fields that the reopen
        /// column layout binds.
        /// </summary>
        private void ShowAll_ReOpen()
        {
            if ((bool)ViewState["bAllowSelection"] == true)
            {
                DataGridPro1.bAllowSelection = true;
            }
            else
            {
                DataGridPro1.bAllowSelection = false;
            }

            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.CommandText = "SELECT 生产控制_已审订单.生产订单号, 生产控制_已审订单.行号, 生产控制_已审订单.物料编号, 物料档案_基本档案.物料名称, 生产控制_已审订单.预开工日, 生产控制_已审订单.生产数量, 生产控制_已审订单.完工数量 FROM 生产控制_已审订单, 物料档案_基本档案 WHERE 物料档案_基本档案.物料编号 = 生产控制_已审订单.物料编号 and (类型 <> 'P') AND (状态 = '9'or 状态='0')  ORDER BY 生产订单号 ASC, 行号 ASC"; 
            sqlCommand1.Connection = sqlConnection1;
            sqlConnection1.Open();
            SqlDataReader dreader = sqlCommand1.ExecuteReader();
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();
        }	
					
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string theSelectFile;
			string []theSelectFileParts;
			int selIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// With nothing selected, the selection is dropped from the session and the top frame's
			// form is submitted so the toolbar can react. All rows then return to their unselected
			// look.
			if(selIndex == -1)
			{
                Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].onoff_top");
                Renew_DataGrid_Color();
                return;
			}

            theSelectFile = DataGridPro1.theDataGrid.Items[selIndex].Cells[0].Text + DataGridPro1.theDataGrid.Items[selIndex].Cells[1].Text;

			// GetFirstSelectedItemIndex and GetNextSelectedItemIndex act as an iterator over the
			// selected rows, and -1 marks the end.
			selIndex = DataGridPro1.GetNextSelectedItemIndex();
			while(selIndex != -1)
			{
                theSelectFile = theSelectFile + "," + DataGridPro1.theDataGrid.Items[selIndex].Cells[0].Text + DataGridPro1.theDataGrid.Items[selIndex].Cells[1].Text;
				selIndex = DataGridPro1.GetNextSelectedItemIndex();
			}

			theSelectFileParts = theSelectFile.Split(new Char[] {','});
			DataGrid_Color(theSelectFileParts);

            Change_Date();
		}

        /// <summary>
        /// Marks each row whose order and line key appears in str. Such a row is checked, its
        /// checkbox turns red, its first cell turns gray and its other cells go transparent. Every
        /// other row is unchecked, its checkbox turns blue and it gets the alternating background.
        /// </summary>
        private void DataGrid_Color(string[] str)
        {
            for (int j = 0; j < DataGridPro1.theDataGrid.Items.Count; j++)
            {
                // tm stays true until some key matches this row, and it decides which of the two
                // styles the row gets.
                bool tm = true;
                for (int k = 0; k < str.Length; k++)
                {
                    string theselect = DataGridPro1.theDataGrid.Items[j].Cells[0].Text + DataGridPro1.theDataGrid.Items[j].Cells[1].Text;
                    if (theselect == str[k])                //双击选择的记录，要突出显示
                    {
                        CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[j].Cells[7].Controls[0];
                        check.ForeColor = Color.Red;
                        check.Checked = true;
                        tm = false;
                        DataGridPro1.theDataGrid.Items[j].Cells[0].ForeColor = Color.FromName("WindowText");
                        DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor = Color.Gray;
                        for (int i = 1; i < DataGridPro1.theDataGrid.Columns.Count; i++)
                        {
                            DataGridPro1.theDataGrid.Items[j].Cells[i].ForeColor = Color.FromName("WindowText");
                            DataGridPro1.theDataGrid.Items[j].Cells[i].BackColor = Color.Transparent;
                        }
                    }
                }
                if (tm)                                     //不是双击的记录，保持原有的样式不变
                {
                    CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[j].Cells[7].Controls[0];
                    check.ForeColor = Color.Blue;
                    check.Checked = false;
                    // The parity is taken on the 1-based row number: j = 1, the second row, gives
                    // InfoBackground, and j = 0 gives Window.
                    if ((j + 1) % 2 == 0)
                        DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor = Color.FromName("InfoBackground");
                    else
                        DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor = Color.FromName("Window");
                    for (int i = 1; i < DataGridPro1.theDataGrid.Columns.Count; i++)
                    {
                        if ((j + 1) % 2 == 0)
                            DataGridPro1.theDataGrid.Items[j].Cells[i].BackColor = Color.FromName("InfoBackground");
                        else
                            DataGridPro1.theDataGrid.Items[j].Cells[i].BackColor = Color.FromName("Window");
                    }
                }
            }
        }

        /// <summary>
        /// Unchecks every row and restores the default text color and alternating background on
        /// every cell, including cell 0, which DataGrid_Color grays.
        /// </summary>
        private void Renew_DataGrid_Color()
        {
            CheckBox check;
            for (int j = 0; j < DataGridPro1.theDataGrid.Items.Count; j++)
            {
                check = (CheckBox)DataGridPro1.theDataGrid.Items[j].Cells[7].Controls[0];
                check.Checked = false;
                check.ForeColor = Color.Blue;
                for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
                {
                    DataGridPro1.theDataGrid.Items[j].Cells[i].ForeColor = Color.FromName("WindowText");
                    if ((j + 1) % 2 == 0)
                        DataGridPro1.theDataGrid.Items[j].Cells[i].BackColor = Color.FromName("InfoBackground");
                    else
                        DataGridPro1.theDataGrid.Items[j].Cells[i].BackColor = Color.FromName("Window");
                }
            }
        }

        //数据输出
        private void Output()
        {
            // The table built from the grid is handed to the output page through
            // Session["dtOutputSrc"]. Its name follows the same mode rule as the rest of the page.
            DataTable oTable = DataGridPro1.GenSourceTable();
            if (Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
                oTable.TableName = "生产控制_未关闭生产订单";
            else if (Session["location"].ToString() == "还原生产订单")
                oTable.TableName = "生产控制_已关闭生产订单";
            Session["dtOutputSrc"] = oTable;
            string strBase = "<script language=javascript>";
            strBase += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            strBase += "</script>";
            // The script is written straight into the response, so the dialog opens when the
            // browser runs this page's output.
            Response.Write(strBase);
        }

		/// <summary>
		/// Runs after onoff_main_Init has rebuilt the columns. The branches run in order, and the
		/// db, bl and mySelectedData branches return early, so at most one of them runs and the
		/// rest of the method is skipped on those requests.
		/// </summary>
		void Page_Load(object sender, System.EventArgs e)
		{
            // The handler is attached on every request, because event wiring is not kept between
            // requests.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {               
                // Users without a session user id are sent to the login page before any grid work
                // runs.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!IsPostBack)
            {
                // Sets the defaults that later casts depend on. bAllowSelection must exist before
                // ShowAll_UnClose or Change_Date read it.
                ViewState.Add("bAllowSelection", false);
                ViewState.Add("Currentiy_UserID",  Session["uid"].ToString().Trim());

                ShowAll_UnClose();

            }

            //选择重排日期
            if (Request.QueryString["db"] == "true")
            {
                // db=true comes from a double-click on a close-date box. The clicked row index RW
                // is kept in ViewState["HS"] so it survives until the date dialog posts back, and
                // the form action is rewritten so the next submit does not re-enter this branch.
                JSUtil.ExecuteBlock(this, "window.document.onoff_main.action=\"onoff_main.aspx?db=false\";");
                JSUtil.ExecuteBlock(this, "window.document.onoff_main.action=\"onoff_main.aspx?bl=false\";");
                ViewState.Add("HS", Convert.ToInt32(Request.QueryString["RW"]));
                JSUtil.OpenDialog(this, "SelectStockData_dialog.aspx", 300, 220, "onoff_main");
                return;
            }

            // bl=true comes from a blur on a close-date box. A pending Save is dropped so the save
            // does not run with an unchecked date. The box for row HS, posted as date{HS}, is then
            // validated by Judge_Date.
            if (Request.QueryString["bl"] == "true")				//用于日期的失去焦点事件
            {							//中文日期的数据检查
                if (Session["Event"] != null && Session["Event"].ToString() == "Save")
                {
                    Session.Remove("Event");
                }
                JSUtil.ExecuteBlock(this, "window.document.onoff_main.action=\"onoff_main.aspx?bl=false\";");
                ViewState.Add("HS", Convert.ToInt32(Request.QueryString["RW"]));
                Judge_Date(Request.Form[string.Format("date{0}", (int)ViewState["HS"])].ToString());
                return;
            }

            // The date chosen in the dialog is written back into row HS as an input box. Its name
            // date{HS} and its handlers match those made by BoundTextColumn, so the next post
            // carries the new value. HtmlEncode keeps the value from breaking the attribute.
            if (Session["mySelectedData"] != null)
            {
                														//以下改成和文本框的对应一样
                DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[8].Text = "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: lightyellow\" type=\"text\" value=\"" + Server.HtmlEncode(Session["mySelectedData"].ToString()) + "\" name=\"date" + (int)ViewState["HS"] + "\" onblur=\"Dateblur(" + (int)ViewState["HS"] + ");\" ondblclick=\"DatedbClick(" + (int)ViewState["HS"] + ");\" title=\"双击选择。\">";

                Session.Remove("mySelectedData");
                return;
            }

			// After a mode switch in the top frame, the grid is reloaded for the new location in
			// read-only mode and the switch flag is consumed.
			if(IsPostBack && Session["location"] != null && Session["PressRadioButtonList"] != null)		
			{
                switch(Session["location"].ToString())
				{
                    case "关闭生产订单":						//表明现在位于关闭生产订单页面,显示未关闭生产订单列表
                        Session.Remove("PressRadioButtonList");
                        ViewState.Add("bAllowSelection", false);
                        ShowAll_UnClose();
                        Renew_DataGrid_Color();
						break;
                    case "还原生产订单":						//表明现在位于还原生产订单页面，显示关闭生产订单列表
                        Session.Remove("PressRadioButtonList");
                        ViewState.Add("bAllowSelection", false);
                        ShowAll_ReOpen();
                        Renew_DataGrid_Color();
						break;
					default:
						break;
				}
			}

			// Session["Event"] carries the toolbar command for this post. Each case clears it so a
			// later postback does not run the command again.
			if(Session["Event"] != null)
			{
                switch(Session["Event"].ToString())
				{
					case "Quit":								//选择quit取消所选的生产订单
                        ViewState.Add("bAllowSelection", false);
                        if (Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
                        {
                            ShowAll_UnClose();
                        }
                        else if (Session["location"].ToString() == "还原生产订单")
                        {
                            ShowAll_ReOpen();
                        }
                        Session["Event"] = null;
                         Renew_DataGrid_Color();
						break;
					// Save writes first and then reloads. The writes read the checkboxes and
					// posted date boxes of the grid as it stands before the reload.
					case "Save":
                        Session["Event"] = null;
                        Save_Renew_Off();
                        ViewState.Add("bAllowSelection", false);
						if(Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
						{
							ShowAll_UnClose();
                        }
                        else if (Session["location"].ToString() == "还原生产订单")
                        {
							ShowAll_ReOpen();
                        }
                        Renew_DataGrid_Color();
						break;
					// Edit sets bAllowSelection to true before reloading, so the grid allows
					// selection. In close mode BoundTextColumn turns the close dates into editable
					// boxes, and Editing_Orders enables the checkboxes in both modes.
					case "Edit":								//选择edit功能可以进行对某个字段的编辑
                        ViewState.Add("bAllowSelection", true);
						if(Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
						{
							ShowAll_UnClose();
							BoundTextColumn();
                        }
                        else if (Session["location"].ToString() == "还原生产订单")
                        {
							ShowAll_ReOpen();
                        }
                        Editing_Orders();
                        Session["Event"] = null;
						break;
                    case "Output":
                        Output();
                        Session["Event"] = null;
                        break;
					default:
						break;
				}
			}

            // Reapplies the checked or unchecked look to every row from each checkbox's current
            // Checked value, using the same styles as DataGrid_Color.
            if (DataGridPro1.theDataGrid.Items.Count > 0)
            {
                for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                    if (check.Checked)
                    {
                        check.ForeColor = Color.Red;
                        DataGridPro1.theDataGrid.Items[i].Cells[0].ForeColor = Color.FromName("WindowText");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor = Color.Gray;
                        for (int j = 1; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].ForeColor = Color.FromName("WindowText");
                            DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.Transparent;
                        }

                    }
                    else
                    {
                        check.ForeColor = Color.Blue;
                        if ((i + 1) % 2 == 0)
                            DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor = Color.FromName("InfoBackground");
                        else
                            DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor = Color.FromName("Window");
                        for (int j = 1; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                        {
                            if ((i + 1) % 2 == 0)
                                DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.FromName("InfoBackground");
                            else
                                DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.FromName("Window");
                        }
                    }
                }
            }
            // Runs on every full load so that, while editing, the date boxes match the checkboxes.
            Change_Date();
		}	

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.onoff_main_Init);
        }

        /// <summary>
        /// Item template for column 7. The checkbox starts disabled until Editing_Orders enables
        /// it, and AutoPostBack makes each toggle post the form. ckSet holds only the checkbox from
        /// the most recent InstantiateIn call.
        /// </summary>
        private class TemplateCheckBox : ITemplate
        {
            public CheckBox ckSet;
            public void InstantiateIn(Control container)
            {
                ckSet = new System.Web.UI.WebControls.CheckBox();
                ckSet.ID = "ckSet";
                ckSet.ForeColor = System.Drawing.Color.Blue;
                ckSet.Enabled = false;
                ckSet.AutoPostBack = true;
                container.Controls.Add(ckSet);
            }
        }

        /// <summary>
        /// Enables every row's checkbox so the user can tick lines. It is called only from the Edit
        /// branch.
        /// </summary>
        private void Editing_Orders()
        {
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                check.Enabled = true;
            }
        }

        //日期检查和修改关闭日期
        //判断日期是否合法
        private void Judge_Date(string strDate)
        {
            try
            {
                DateTime tmdate = DateTime.Parse(strDate);
            }
            catch
            {
                JSUtil.Alert(this, "您输入的关闭日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
                DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[8].Text = "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: lightyellow\" type=\"text\" value=\"" + DateTime.Parse("1900-01-01").ToShortDateString() + "\" name=\"date" + (int)ViewState["HS"] + "\" onblur=\"Dateblur(" + (int)ViewState["HS"] + ");\" ondblclick=\"DatedbClick(" + (int)ViewState["HS"] + ");\" title=\"双击选择。\">";
                return;
            }
            DataGridPro1.theDataGrid.Items[(int)ViewState["HS"]].Cells[8].Text = "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: lightyellow\" type=\"text\" value=\"" + Server.HtmlEncode(strDate) + "\" name=\"date" + (int)ViewState["HS"] + "\" onblur=\"Dateblur(" + (int)ViewState["HS"] + ");\" ondblclick=\"DatedbClick(" + (int)ViewState["HS"] + ");\" title=\"双击选择。\">";
        }

        //设置生产控制 关闭生产订单的关闭日期可编辑
        private void BoundTextColumn()
        {
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                DataGridPro1.theDataGrid.Items[i].Cells[8].Text = "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: lightyellow\" type=\"text\" value=\"" + DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[8].Text).ToShortDateString() + "\" name=\"date" + i + "\" onblur=\"Dateblur(" + i + ");\" ondblclick=\"DatedbClick(" + i + ");\" title=\"双击选择。\">";
            }
        }

        /// <summary>
        /// Works only while editing. In close mode, each unchecked row's box is reset to the
        /// 1900-01-01 placeholder. A checked row whose box still holds the placeholder gets today's
        /// date, so a freshly ticked row defaults to today.
        /// </summary>
        private void Change_Date()
        {
            if (DataGridPro1.theDataGrid.Items.Count > 0)
            {
                for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                    if (check.Checked)
                    {
                        if ((bool)ViewState["bAllowSelection"] == true && (Session["location"] == null || Session["location"].ToString() == "关闭生产订单"))//允许修改时查看是否有新的输入
                        {
                            // The placeholder is compared as the box shows it (the short date of
                            // 1900-01-01, as BoundTextColumn renders it).
                            if (Request.Form["date" + i].ToString() == DateTime.Parse("1900-01-01").ToShortDateString())//无日期值输入时，默认为当天
                                DataGridPro1.theDataGrid.Items[i].Cells[8].Text = "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: lightyellow\" type=\"text\" value=\"" + DateTime.Now.ToShortDateString() + "\" name=\"date" + i + "\" onblur=\"Dateblur(" + i + ");\" ondblclick=\"DatedbClick(" + i + ");\" title=\"双击选择。\">";
                        }
                    }
                    else
                    {
                        if ((bool)ViewState["bAllowSelection"] == true)
                        {
                            if (Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
                            {
                                //改成本系统默认的值
                                DataGridPro1.theDataGrid.Items[i].Cells[8].Text = "<INPUT style=\"FONT-SIZE: 9pt; WIDTH: 100%;  HEIGHT: 100%; BORDER-TOP-STYLE: none; BORDER-BOTTOM: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BACKGROUND-COLOR: lightyellow\" type=\"text\" value=\"" + DateTime.Parse("1900-01-01").ToShortDateString() + "\" name=\"date" + i + "\" onblur=\"Dateblur(" + i + ");\" ondblclick=\"DatedbClick(" + i + ");\" title=\"双击选择。\">";
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// In close mode, each checked row is closed: status becomes '9' and the posted date{i}
        /// becomes its close date. In reopen mode, each checked row gets status '5' and the
        /// 1900-1-1 close date. Both then set RenewToolbar and submit the top frame. Any row
        /// updated before a failure stays updated, because each update runs on its own.
        /// </summary>
        private void Save_Renew_Off()
        {
            if (Session["location"] == null || Session["location"].ToString() == "关闭生产订单")
            {
                SqlCommand command = new SqlCommand();
                command.Connection = sqlConnection1;
                sqlConnection1.Open();
                for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                    if (check.Checked == true)
                    {
                        bool isReported = false;
                        // Reads 原始日期 for a still-open line. The status and 1900-1-1 close-date
                        // conditions match the ones in the update below.
                        command.CommandText = "SELECT 原始日期 FROM 生产控制_已审订单 WHERE 生产订单号 = @OrderNo AND 行号 = @LineNo AND 状态 <> '9' AND 关闭日期 = '1900-1-1'";
                        // The parameters are cleared for each row. Without this, the @OrderNo and
                        // @LineNo of earlier rows would stay on the reused command.
                        command.Parameters.Clear();
                        command.Parameters.Add("@OrderNo", SqlDbType.NVarChar).Value = DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim();
                        command.Parameters.Add("@LineNo", SqlDbType.NVarChar).Value = DataGridPro1.theDataGrid.Items[i].Cells[1].Text.Trim();

                        SqlDataReader dReader = command.ExecuteReader();
                        if (dReader.Read())
                        {
                            // A NULL column gives DBNull, whose ToString is empty, so a missing
                            // 原始日期 sets isReported. The update then also stores the close date as
                            // the original date.
                            if (dReader[0].ToString() == "")
                                isReported = true;
                            else
                                isReported = false;
                        }
                        dReader.Close();

                        if (isReported)
                            command.CommandText = "UPDATE 生产控制_已审订单 SET 状态 = '9', 关闭日期 = @CloseDate, 原始日期 = @CloseDate WHERE 生产订单号 = @OrderNo AND 行号 = @LineNo AND 状态 <> '9' AND 关闭日期 = '1900-1-1'";
                        else
                            command.CommandText = "UPDATE 生产控制_已审订单 SET 状态 = '9', 关闭日期 = @CloseDate WHERE 生产订单号 = @OrderNo AND 行号 = @LineNo AND 状态 <> '9' AND 关闭日期 = '1900-1-1'";
                        // @CloseDate is added only after the SELECT has run, so the SELECT goes
                        // out with just the order and line parameters. The posted date{i} must
                        // parse, or DateTime.Parse throws outside the try.
                        command.Parameters.Add("@CloseDate", SqlDbType.DateTime).Value = DateTime.Parse(Request.Form["date" + i].ToString());
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e.Message);
                            sqlConnection1.Close();
                            return;
                        }
                    }
                }
                sqlConnection1.Close();

                Session.Add("RenewToolbar", "Yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].onoff_top");
            }
            else if (Session["location"].ToString() == "还原生产订单")
            {
                SqlCommand command = new SqlCommand();
                command.Connection = sqlConnection1;
                sqlConnection1.Open();
                
                for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    CheckBox check = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[7].Controls[0];
                    if (check.Checked == true)
                    {
                        command.CommandText = "UPDATE 生产控制_已审订单 SET 状态 = '5', 关闭日期 = '1900-1-1' WHERE 生产订单号 = @OrderNo AND 行号 = @LineNo AND 状态 = '9'";
                        command.Parameters.Clear();
                        command.Parameters.Add("@OrderNo", SqlDbType.NVarChar).Value = DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim();
                        command.Parameters.Add("@LineNo", SqlDbType.NVarChar).Value = DataGridPro1.theDataGrid.Items[i].Cells[1].Text.Trim();

                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e.Message);
                            sqlConnection1.Close();
                            return;
                        }
                    }
                }
                sqlConnection1.Close();

                Session.Add("RenewToolbar", "Yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].onoff_top");
            }
        }

        /// <summary>
        /// On a double-click, the clicked row's order and line numbers are stored in
        /// Session["DataGridSelectionRow"] and the detail dialog is opened.
        /// </summary>
        private void DblclickRowId(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
        {
            string[] sel = {DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim(),
                               DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim()};

            Session.Add("DataGridSelectionRow", sel);

            JSUtil.OpenDialog(this, "detailed_production_order_dialog.aspx", 500, 330, "auditing_main");
        }

        //更改重排日期时添加初始化页面
        private void onoff_main_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowId);
            // This holds on the first request and on any postback whose location is close or
            // missing. A reopen postback is the only case that skips it and uses the block below.
            if ((!IsPostBack) || (Session["location"] != null && Session["location"].ToString() == "关闭生产订单") || Session["location"] == null)
            {
                if (!IsPostBack)
                {
                    // A fresh visit clears the page's session keys left from an earlier use, sets
                    // the layout and gives the nine bound columns their widths.
                    Session.Remove("location");
                    Session.Remove("DataGridSelection");
                    Session.Remove("AllFields");
                    Session.Remove("ShowFields");
                    Session.Remove("KeyField");
                    Session.Remove("OrderField");
                    Session.Remove("NoOrderFields");
                    DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
                    RegisterHiddenField("HiddenFlag", Request["HiddenFlag"]);
                    DataGridPro1.szColumnsWidth = "75,40,70,200,70,70,70,70,70";
                }
                for (int i = 0; i < 9; i++)
                {
                    string[] arrColumnName = {"生产订单号", "行号", "物料编号", "物料名称", "预开工日", "生产数量","完工数量" ,"关闭日期", "原始日期"}; 
                    BoundColumn boundc = new BoundColumn();
                    // Index 8 binds 原始日期 but is headed 原始关闭日期. DataField always takes the name
                    // from the array.
                    if (i == 8)
                        boundc.HeaderText = "原始关闭日期";
                    else
                        boundc.HeaderText = arrColumnName[i];
                    boundc.DataField = arrColumnName[i];
                    DataGridPro1.theDataGrid.Columns.Add(boundc);
                    Session.Add("KeyField", arrColumnName[0]);
                }

                TemplateColumn btnColumn = new TemplateColumn();
                btnColumn.HeaderText = "关闭否";
                btnColumn.ItemTemplate = new TemplateCheckBox();
                // Inserting at index 7 puts the checkbox before 关闭日期 and 原始日期, and every fixed
                // cell index on the page depends on this position.
                DataGridPro1.theDataGrid.Columns.AddAt(7, btnColumn);

            }

            if (Session["location"] != null && Session["location"].ToString() == "还原生产订单" && IsPostBack)
            {
                // Clears any columns already present, then rebuilds the seven-column reopen
                // layout. The checkbox goes at index 7, after the last bound column.
                DataGridPro1.theDataGrid.Columns.Clear();
                for (int i = 0; i < 7; i++)
                {
                    string[] arrColumnName = { "生产订单号", "行号", "物料编号", "物料名称", "预开工日", "生产数量", "完工数量" };
                    BoundColumn boundc = new BoundColumn();
                    boundc.HeaderText = arrColumnName[i];
                    boundc.DataField = arrColumnName[i];
                    DataGridPro1.theDataGrid.Columns.Add(boundc);
                    Session.Add("KeyField", arrColumnName[0]);
                }

                TemplateColumn btnColumn = new TemplateColumn();
                btnColumn.HeaderText = "还原否";
                btnColumn.ItemTemplate = new TemplateCheckBox();
                DataGridPro1.theDataGrid.Columns.AddAt(7, btnColumn);
            }
        }
	}

}
